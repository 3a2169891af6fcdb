/*
 * Decides whether a login holds one access right on one object. The login name goes through
 * oTools.CompileSQL, and an administrator passes at once. Anyone else needs at least one
 * OBJECT_RIGHTS row matching the object type, id, login and right, with the enum values written
 * into the query by name.
 */
using System;
using System.Data;

namespace WSecurity
{
	public class CSecurity
	{
		public enum SecurityAccess { PRINT, SHARE_MONO }

		private Shared.Tools oTools;

		public CSecurity(ref Shared.Tools roTools)
		{
			oTools = roTools;
		}

		/// <summary>
		/// true when the login is an administrator or an OBJECT_RIGHTS row grants the access on the object; else false with rsErr
		/// </summary>
		public bool SM_CheckSecurity(Shared.NucleusEnumerators.Nucleus_Objects eObject, int iObjectId, string sLoginName, SecurityAccess eAccess, ref string rsErr)
		{
			DataSet oDs = null;
			string sMsg = "";
			string sLogin = oTools.CompileSQL(sLoginName);
			// Only a result of 1 passes: 0 and -1 both fall through to the rights query, and the
			// message in sMsg is dropped.
			if (new Tools(ref oTools).GetAdminAccess(sLogin, ref sMsg) == 1)
				return true;
			string sSQL = "*,SELECT COUNT(*) AS ICOUNT FROM OBJECT_RIGHTS WHERE OBJECT_TYPE = N'" + eObject + "' AND OBJECT_ID = " + iObjectId
				+ " AND LOGIN_NAME = N'" + sLogin + "' AND ACCESS_RIGHT = N'" + eAccess + "'";
			if (oTools.GetData(oTools.Native, new string[] { sSQL }, ref oDs, ref rsErr) < 0)
				return false;
			if (Convert.ToInt32(oDs.Tables[0].Rows[0]["ICOUNT"].ToString()) > 0)
				return true;
			rsErr = oTools.GetMessage("The user " + sLoginName + " has no " + eAccess + " right on the " + eObject.ToString().ToLower() + " " + iObjectId + ".", 2065006, true);
			return false;
		}
	}
}
