using System;
using System.Data;

namespace Mail
{
	public class frmInternalMail : System.Windows.Forms.Form
	{
		private Shared.Tools oTools;

		public frmInternalMail(ref Shared.Tools roTools)
		{
			oTools = roTools;
		}

		public string UpdateDocDetailsForAttachments(ref DataSet roDs, ref string rsErr)
		{
			throw new NotImplementedException();
		}
	}
}
