using System;
using System.Data;

namespace Mail
{
	/// <summary>
	/// Mail functions the view form calls: reply and reply to all
	/// </summary>
	public class Functions
	{
		private Shared.Tools oTools;

		public Functions(ref Shared.Tools roTools)
		{
			oTools = roTools;
		}

		/// <summary>
		/// Opens the reply to the mail: addressed to its sender, subject "RE: ", the original quoted below
		/// </summary>
		public void ReplyMail(int iMailID)
		{
			this.Reply(iMailID, false);
		}

		/// <summary>
		/// Opens the reply to the mail as ReplyMail, with every other recipient of the mail in CC
		/// </summary>
		public void ReplyAllMail(int iMailID)
		{
			this.Reply(iMailID, true);
		}

		/// <summary>
		/// Loads the mail and shows frmNewMail's reply constructor modally
		/// </summary>
		private void Reply(int iMailID, bool bAll)
		{
			DataSet oDs = null;
			DataSet oDsTo = new DataSet();
			DataSet oDsCC = new DataSet();
			string sErr = "";
			try
			{
				string[] sSql = new string[2];
				sSql[0] = "*,SELECT MAIL_FROM AS MAILFROM, SUBJECT, MESSAGE, MAIL_DATE FROM MAIL_BOX WHERE (MAIL_ID =" + iMailID + ")";
				sSql[1] = "*,SELECT MAIL_TO FROM MAIL_RECIPIENTS WHERE (MAIL_ID =" + iMailID + ") AND (MAIL_TO <> N'" + oTools.CompileSQL(oTools.LoginName) + "') ORDER BY MAIL_MODE, MAIL_TO";
				if (oTools.GetData(oTools.Native, sSql, ref oDs, ref sErr) < 0)
					throw new Exception(sErr);

				oDsTo.Tables.Add(oDs.Tables[0].DefaultView.ToTable(false, "MAILFROM"));
				if (bAll)
					oDsCC.Tables.Add(oDs.Tables[1].Copy());

				DataRow oMail = oDs.Tables[0].Rows[0];
				string sSubject = "RE: " + oMail["SUBJECT"].ToString();
				string sMessage = "\n\n\n----- Original message -----\nFrom: " + oMail["MAILFROM"].ToString()
					+ "\nSent: " + oMail["MAIL_DATE"].ToString()
					+ "\nSubject: " + oMail["SUBJECT"].ToString()
					+ "\n\n" + oMail["MESSAGE"].ToString();

				frmNewMail frmReply = new frmNewMail(ref oTools, oDsTo, oDsCC, new DataSet(), sSubject, sMessage, iMailID);
				frmReply.ShowDialog();
				frmReply.Dispose();
			}
			catch (System.Exception Ex)
			{
				try { this.oTools.ErrorLog(Ex.ToString(), Ex.Message, bAll ? "ReplyAllMail" : "ReplyMail", "Functions", "Mail"); }
				catch {}

				throw new System.Exception(Ex.Message);
			}
		}
	}
}
