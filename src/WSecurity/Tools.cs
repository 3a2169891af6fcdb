using System;
using System.Data;

namespace WSecurity
{
	public class Tools
	{
		private Shared.Tools oTools;

		public Tools(ref Shared.Tools roTools)
		{
			oTools = roTools;
		}

		/// <summary>
		/// 1 when USER_MSTR marks the login (given as the caller compiled it for SQL) an administrator, else 0 with the message; -1 on error
		/// </summary>
		public int GetAdminAccess(string sLoginName, ref string rsMsg)
		{
			DataSet oDs = null;
			if (oTools.GetData(oTools.Native, new string[] { "*,SELECT IS_ADMIN FROM USER_MSTR WHERE LOGIN_NAME = N'" + sLoginName + "'" }, ref oDs, ref rsMsg) < 0)
				return -1;
			if (oDs.Tables[0].Rows.Count > 0 && oDs.Tables[0].Rows[0]["IS_ADMIN"].ToString() == "1")
				return 1;
			rsMsg = "The login " + sLoginName + " has no administrator access.";
			return 0;
		}
	}
}
