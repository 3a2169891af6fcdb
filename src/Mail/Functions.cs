using System;
using System.Data;

namespace Mail
{
	public class Functions
	{
		private Shared.Tools oTools;

		public Functions(ref Shared.Tools roTools)
		{
			oTools = roTools;
		}

		public void ReplyMail(int iMailID)
		{
			throw new NotImplementedException();
		}

		public void ReplyAllMail(int iMailID)
		{
			throw new NotImplementedException();
		}
	}
}
