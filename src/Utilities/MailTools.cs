using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Nucleus.Client.SystemFramework;

namespace Utilities
{
	/// <summary>
	/// Recipient lists and the sending of internal mails
	/// </summary>
	public class MailTools
	{
		/// <summary>
		/// Folder a recipient's row gets when none of their mail rules names the sender.
		/// </summary>
		private const int iInbox = 1;
		/// <summary>
		/// MAIL_SETTINGS_USR operation id. A user with ENABLE_INT_MAIL 0 for it is dropped from the
		/// recipients in SendMail.
		/// </summary>
		private const int iInternalMail = 3;

		private Shared.Tools oTools;

		/// <summary>The MAIL_ID of the mail SendMail stored last</summary>
		public int iMail_ID = 0;

		public MailTools(ref Shared.Tools roTools)
		{
			oTools = roTools;
		}

		#region " Recipient lists "

		/// <summary>
		/// Rebuilds roDs from a typed list: each login name or user's mail id becomes a row (LOGIN_NAME, USER_NAME,
		/// ROW_STATUS 'O'); the other entries are joined into rsNoneUsers with ';'.
		/// </summary>
		public int ValidateLoginAndMailIdInList(string sList, ref DataSet roDs, ref string rsNoneUsers, int iMailMode, string sField, bool bShowMessage, ref string rsErr)
		{
			DataSet oDsUsers = new DataSet();
			// Cleared first, so a failure returns -1 with an empty list. roDs is replaced only at
			// the end, so on failure the caller keeps their own.
			rsNoneUsers = "";
			try
			{
				if (new CacheManager(ref oTools).GetFromCache("USER_MASTER", ref oDsUsers, ref rsErr) < 0)
					return -1;
				DataTable oDt = new DataTable();
				oDt.Columns.Add("LOGIN_NAME", typeof(string));
				oDt.Columns.Add("USER_NAME", typeof(string));
				oDt.Columns.Add("ROW_STATUS", typeof(string));
				foreach (string sEntry in SplitList(sList))
				{
					DataRow oUser = FindUser(oDsUsers.Tables[0], sEntry);
					if (oUser == null)
						rsNoneUsers = rsNoneUsers.Length == 0 ? sEntry : rsNoneUsers + ";" + sEntry;
					else if (oDt.Select("LOGIN_NAME = '" + oTools.CompileSQL(oUser["LOGIN_NAME"].ToString()) + "'").Length == 0)
						oDt.Rows.Add(oUser["LOGIN_NAME"].ToString(), oUser["USER_NAME"].ToString(), "O");
				}
				roDs = new DataSet();
				roDs.Tables.Add(oDt);
				// The rows are left Unchanged, so a caller's GetChanges sees none of them as
				// added.
				roDs.AcceptChanges();
			}
			catch (Exception ex)
			{
				rsErr = ex.Message;
				oTools.ErrorLog(ex.ToString(), ex.Message, "ValidateLoginAndMailIdInList", "MailTools", "Utilities");
				return -1;
			}
			return 1;
		}

		/// <summary>
		/// Rebuilds roDsTo as the recipient list of the To and CC texts (LOGIN_NAME, MAIL_MODE 0 To, 1 CC). A user's
		/// login or mail id gives the login; another mail address is an external recipient when CONFIG_MAIL allows
		/// external mail; any other entry is refused: -1 with rsErr naming the entries.
		/// </summary>
		public int ValidateLoginAndMailId(ref DataSet roDsTo, string sTo, string sCC, string sBCC, bool bAllowMailId, bool bCheckExternal, ref string rsErr)
		{
			DataSet oDsUsers = new DataSet();
			DataSet oDsConfig = null;
			string sUnknown = "";
			string sExternal = "";
			// Must start empty: the refusal below tests rsErr's length, so text left by the caller
			// would refuse valid recipients.
			rsErr = "";
			try
			{
				if (new CacheManager(ref oTools).GetFromCache("USER_MASTER", ref oDsUsers, ref rsErr) < 0)
					return -1;
				if (oTools.GetData(oTools.Native, new string[] { "*,SELECT ISNULL(ALLOW_EXTERNAL_MAIL, 0) AS ALLOW_EXTERNAL_MAIL FROM CONFIG_MAIL WHERE ID = 1" }, ref oDsConfig, ref rsErr) < 0)
					return -1;
				// No CONFIG_MAIL row with ID 1, or a null flag, means external mail is not
				// allowed.
				bool bExternalAllowed = oDsConfig.Tables[0].Rows.Count > 0 && Convert.ToInt32(oDsConfig.Tables[0].Rows[0][0].ToString()) == 1;

				DataTable oDt = new DataTable();
				oDt.Columns.Add("LOGIN_NAME", typeof(string));
				oDt.Columns.Add("MAIL_MODE", typeof(int));
				// The index is the MAIL_MODE stored: 0 To, 1 CC.
				string[] sLists = new string[] { sTo, sCC };
				for (int iMode = 0; iMode < sLists.Length; iMode++)
				{
					foreach (string sEntry in SplitList(sLists[iMode]))
					{
						string sLogin = sEntry;
						DataRow oUser = FindUser(oDsUsers.Tables[0], sEntry);
						if (oUser != null)
							sLogin = oUser["LOGIN_NAME"].ToString();
						else if (!Regex.IsMatch(sEntry, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
						{
							sUnknown = sUnknown.Length == 0 ? sEntry : sUnknown + ", " + sEntry;
							continue;
						}
						else if (!bExternalAllowed)
						{
							sExternal = sExternal.Length == 0 ? sEntry : sExternal + ", " + sEntry;
							continue;
						}
						// To is read before CC, so a login in both stays in To (mode 0). A user's
						// login and mail id also give only one row.
						if (oDt.Select("LOGIN_NAME = '" + oTools.CompileSQL(sLogin) + "'").Length == 0)
							oDt.Rows.Add(sLogin, iMode);
					}
				}
				// Unknown and disallowed entries are reported together, one line each, and nothing
				// is built then. roDsTo is replaced only on success.
				if (sUnknown.Length > 0)
					rsErr = "These recipients are not WRENCH users: " + sUnknown + ".";
				if (sExternal.Length > 0)
					rsErr = (rsErr.Length > 0 ? rsErr + Environment.NewLine : "") + "External mail is not allowed: " + sExternal + ".";
				if (rsErr.Length > 0)
					return -1;
				roDsTo = new DataSet();
				roDsTo.Tables.Add(oDt);
				roDsTo.AcceptChanges();
			}
			catch (Exception ex)
			{
				rsErr = ex.Message;
				oTools.ErrorLog(ex.ToString(), ex.Message, "ValidateLoginAndMailId", "MailTools", "Utilities");
				return -1;
			}
			return 1;
		}

		private static List<string> SplitList(string sList)
		{
			List<string> oEntries = new List<string>();
			// Both ';' and ',' separate, and blanks are dropped: "bob; ,carol" gives bob and
			// carol. A null list throws; both callers catch that and return -1.
			foreach (string sEntry in sList.Split(';', ','))
			{
				if (sEntry.Trim().Length > 0)
					oEntries.Add(sEntry.Trim());
			}
			return oEntries;
		}

		/// <summary>
		/// The user whose login or mail id the entry is (without regard to case), else null
		/// </summary>
		private DataRow FindUser(DataTable oDtUsers, string sEntry)
		{
			string sValue = oTools.CompileSQL(sEntry);
			// Login is tried first, so an entry that is one user's login and another's mail id
			// finds the login's owner. Several users with the same mail id give the first.
			DataRow[] oRows = oDtUsers.Select("LOGIN_NAME = '" + sValue + "'");
			if (oRows.Length == 0)
				oRows = oDtUsers.Select("EMAIL_ID = '" + sValue + "'");
			return oRows.Length > 0 ? oRows[0] : null;
		}

		#endregion

		#region " Send "

		/// <summary>
		/// Stores the mail in one transaction: MAIL_BOX, a MAIL_RECIPIENTS row per recipient of oDsTo (filed in the
		/// folder the recipient's rule names for the sender, else the Inbox; recipients whose internal mail is
		/// disabled get none; addresses that are not users are external, pending) and a MAIL_ATTACHMENTS row per
		/// attachment (IDOC_ID, REV_NO). Sets iMail_ID; returns 1, or -1 with rsErr.
		/// </summary>
		public int SendMail(string sFrom, DataSet oDsTo, string sSubject, string sMessage, DataSet oDsAttach, int iPriority, string sObjectType, int iObjectId, Shared.Enumerators.Mail.ExternalMailList eList, ref string rsErr)
		{
			DataSet oDs = null;
			DataSet oDsUsers = new DataSet();
			string[] sStatus = null;
			string sDate = "";
			rsErr = "";
			try
			{
				if (new CacheManager(ref oTools).GetFromCache("USER_MASTER", ref oDsUsers, ref rsErr) < 0)
					return -1;
				string sSender = oTools.CompileSQL(sFrom);
				// Table 0 holds the next MAIL_ID (1 on an empty MAIL_BOX). Table 1 holds the rules
				// naming the sender, keyed by recipient in CREATED_BY. Table 2 holds the users
				// with internal mail disabled.
				string[] sQuery = new string[] {
					"*,SELECT ISNULL(MAX(MAIL_ID), 0) + 1 AS MAIL_ID FROM MAIL_BOX",
					"*,SELECT CREATED_BY, FOLDER_ID FROM MAIL_RULES WHERE FROM_LOGIN = N'" + sSender + "'",
					"*,SELECT LOGIN_NAME FROM MAIL_SETTINGS_USR WHERE OPERATION_ID = " + iInternalMail + " AND ENABLE_INT_MAIL = 0" };
				if (oTools.GetData(oTools.Native, sQuery, ref oDs, ref rsErr) < 0)
					return -1;
				if (oTools.GetDate(ref sDate, ref rsErr) < 0)
					return -1;
				int iNewMailId = Convert.ToInt32(oDs.Tables[0].Rows[0]["MAIL_ID"].ToString());

				List<string> oSQL = new List<string>();
				oSQL.Add("INSERT INTO MAIL_BOX (MAIL_ID, MAIL_FROM, SUBJECT, MESSAGE, PRIORITY, MAIL_DATE, OBJECT_TYPE, OBJECT_ID) VALUES ("
					+ iNewMailId + ", N'" + sSender + "', N'" + oTools.CompileSQL(sSubject) + "', N'" + oTools.CompileSQL(sMessage) + "', "
					+ iPriority + ", N'" + sDate + "', N'" + oTools.CompileSQL(sObjectType) + "', " + iObjectId + ")");

				foreach (DataRow oRow in oDsTo.Tables[0].Rows)
				{
					string sTo = oRow["LOGIN_NAME"].ToString();
					string sValue = oTools.CompileSQL(sTo);
					// A recipient not in USER_MASTER is an external address, stored with
					// EXT_MAIL_PENDING 1.
					int iExternal = oDsUsers.Tables[0].Select("LOGIN_NAME = '" + sValue + "'").Length == 0 ? 1 : 0;
					// Only users are dropped for disabled internal mail, and silently. If every
					// recipient is dropped, MAIL_BOX still gets the mail with no recipients.
					if (iExternal == 0 && oDs.Tables[2].Select("LOGIN_NAME = '" + sValue + "'").Length > 0)
						continue;
					int iFolder = iInbox;
					DataRow[] oRule = oDs.Tables[1].Select("CREATED_BY = '" + sValue + "'");
					// The first matching rule wins.
					if (oRule.Length > 0)
						iFolder = Convert.ToInt32(oRule[0]["FOLDER_ID"].ToString());
					oSQL.Add("INSERT INTO MAIL_RECIPIENTS (MAIL_ID, MAIL_TO, MAIL_MODE, MAIL_STATUS, FOLDER_ID, EXT_MAIL_PENDING) VALUES ("
						+ iNewMailId + ", N'" + sValue + "', " + Convert.ToInt32(oRow["MAIL_MODE"].ToString()) + ", 0, " + iFolder + ", " + iExternal + ")");
				}

				if (oDsAttach != null && oDsAttach.Tables.Count > 0)
				{
					foreach (DataRow oRow in oDsAttach.Tables[0].Rows)
					{
						oSQL.Add("INSERT INTO MAIL_ATTACHMENTS (MAIL_ID, IDOC_ID, REV_NO) VALUES (" + iNewMailId + ", "
							+ Convert.ToInt32(oRow["IDOC_ID"].ToString()) + ", " + (oRow["REV_NO"].ToString() == "" ? "0" : oRow["REV_NO"].ToString()) + ")");
					}
				}

				if (oTools.ExecuteSQL(oTools.Native, oSQL.ToArray(), ref sStatus, ref rsErr) < 0)
					return -1;
				// Set only after every statement ran, so a failed send leaves the previous id.
				iMail_ID = iNewMailId;
			}
			catch (Exception ex)
			{
				rsErr = ex.Message;
				oTools.ErrorLog(ex.ToString(), ex.Message, "SendMail", "MailTools", "Utilities");
				return -1;
			}
			return 1;
		}

		#endregion
	}
}
