using System;
using System.Data;

namespace Utilities
{
	public class MailTools
	{
		private Shared.Tools oTools;
		public int iMail_ID = 0;

		public MailTools(ref Shared.Tools roTools)
		{
			oTools = roTools;
		}

		public int ValidateLoginAndMailIdInList(string sList, ref DataSet roDs, ref string rsNoneUsers, int iMailMode, string sField, bool bShowMessage, ref string rsErr)
		{
			throw new NotImplementedException();
		}

		public int ValidateLoginAndMailId(ref DataSet roDsTo, string sTo, string sCC, string sBCC, bool bAllowMailId, bool bCheckExternal, ref string rsErr)
		{
			throw new NotImplementedException();
		}

		public int SendMail(string sFrom, DataSet oDsTo, string sSubject, string sMessage, DataSet oDsAttach, int iPriority, string sObjectType, int iObjectId, Shared.Enumerators.Mail.ExternalMailList eList, ref string rsErr)
		{
			throw new NotImplementedException();
		}
	}
}
