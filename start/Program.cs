/*
 * Checks the command line, confirms that the login exists in USER_MSTR and builds one Shared.Tools
 * for it, then opens the Mail form the verb names. Most verbs show a form modally through
 * ShowAndDispose. The compose verbs that take arguments first read rows to prefill the form, and
 * "settings" runs a host window with an embedded settings page. Main returns 2 for a bad command
 * line, 1 when a lookup fails and 0 after the form has closed.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Mail;

namespace Start
{
	/// <summary>
	/// The host's part, as the WRENCH client does it: signs the login in, creates Tools and opens a form of the
	/// Mail module.   WRENCH.exe --login NAME VERB [ARGS]
	/// </summary>
	static class Program
	{
		private const string sUsage = "usage: WRENCH.exe --login NAME compose | compose-to LOGIN... | compose-documents IDOC... | compose-mom MOM_ID"
			+ " | view MAIL_ID | display MAIL_ID | add-folder | rules | settings | notifications | my-notifications";

		[STAThread]
		internal static int Main(string[] args)
		{
			string sErr = "";
			DataSet oDs = null;
			// At least "--login NAME VERB" is needed; for {"--login","NAME","view","12"}, sArgs
			// below becomes {"12"}.
			if (args.Length < 3 || args[0] != "--login")
			{
				Console.Error.WriteLine(sUsage);
				return 2;
			}
			Application.EnableVisualStyles();
			Shared.Tools oTools = new Shared.Tools(args[1]);

			// the sign-in stand-in: a login of USER_MSTR
			if (oTools.GetData(oTools.Native, new string[] { "*,SELECT LOGIN_NAME FROM USER_MSTR WHERE LOGIN_NAME = N'" + oTools.CompileSQL(args[1]) + "'" }, ref oDs, ref sErr) < 0 || oDs.Tables[0].Rows.Count == 0)
			{
				Console.Error.WriteLine("Unknown login " + args[1] + " " + sErr);
				return 1;
			}
			string[] sArgs = new string[args.Length - 3];
			Array.Copy(args, 3, sArgs, 0, sArgs.Length);

			switch (args[2])
			{
				case "compose":
					ShowAndDispose(new frmNewMail(ref oTools));
					break;
				case "compose-to":
					oDs = null;
					// Each login is quoted for SQL and joined into the IN list, so {"a","b"} gives
					// IN (N'a',N'b'); the columns match the rows ValidateLoginAndMailIdInList
					// builds.
					if (oTools.GetData(oTools.Native, new string[] { "*,SELECT LOGIN_NAME, USER_NAME, 'O' AS ROW_STATUS FROM USER_MSTR WHERE LOGIN_NAME IN (N'" + string.Join("',N'", Array.ConvertAll(sArgs, oTools.CompileSQL)) + "')" }, ref oDs, ref sErr) < 0)
					{
						Console.Error.WriteLine(sErr);
						return 1;
					}
					ShowAndDispose(new frmNewMail(ref oTools, "", "", oDs));
					break;
				case "compose-documents":
					oDs = null;
					// Each IDOC must parse as an int and goes unquoted into the list, so 5 7 gives
					// IN (5,7); REV_NO is the column name SendMail reads from attachment rows.
					if (oTools.GetData(oTools.Native, new string[] { "*,SELECT IDOC_ID, INT_REV_NO AS REV_NO FROM DOC_INFO WHERE IDOC_ID IN (" + string.Join(",", Array.ConvertAll(sArgs, int.Parse)) + ")" }, ref oDs, ref sErr) < 0)
					{
						Console.Error.WriteLine(sErr);
						return 1;
					}
					// The form serves only to complete the attachment rows in oDs and is disposed
					// at once.
					using (frmInternalMail oInternal = new frmInternalMail(ref oTools))
						oInternal.UpdateDocDetailsForAttachments(ref oDs, ref sErr);
					ShowAndDispose(new frmNewMail(ref oTools, oDs, "", ""));
					break;
				case "compose-mom":
					frmNewMail oMom = new frmNewMail(ref oTools);
					// Both fields are set after construction and before the form is shown.
					oMom.iFromMom = 1;
					oMom.iMomId = int.Parse(sArgs[0]);
					ShowAndDispose(oMom);
					break;
				case "view":
					ShowAndDispose(new frmViewMail(ref oTools, int.Parse(sArgs[0])));
					break;
				case "display":
					ShowAndDispose(Display(ref oTools, int.Parse(sArgs[0])));
					break;
				case "add-folder":
					frmAddFolder oAdd = new frmAddFolder(ref oTools);
					oAdd.ShowDialog();
					// The dialog's results are read after it closes but before Dispose.
					Console.WriteLine("FolderName=" + oAdd.FolderName + " GFolderID=" + oAdd.GFolderID);
					oAdd.Dispose();
					break;
				case "rules":
					ShowAndDispose(new frmMsgRule(ref oTools));
					break;
				case "settings":
					// the main window: while a window runs modally, Mono disables every other Form, the page inside it too
					Application.Run(SettingsHost(ref oTools));
					break;
				case "notifications":
				case "my-notifications":
					oDs = null;
					// Both notification verbs read the same CONFIG_MAIL row; a missing row ends
					// with exit code 1.
					if (oTools.GetData(oTools.Native, new string[] { "*,SELECT ALLOW_INTERNAL_MAIL, ALLOW_EXTERNAL_MAIL, ALLOW_SMS FROM CONFIG_MAIL WHERE ID = 1" }, ref oDs, ref sErr) < 0 || oDs.Tables[0].Rows.Count == 0)
					{
						Console.Error.WriteLine("No mail configuration " + sErr);
						return 1;
					}
					DataRow oRow = oDs.Tables[0].Rows[0];
					// "my-notifications" passes 1,0 and the current login; "notifications" passes
					// 0,1 and leaves the login unset.
					bool bMine = args[2] == "my-notifications";
					frmExternalMailConfigure oNotify = new frmExternalMailConfigure(ref oTools, Flag(oRow[0]), Flag(oRow[1]), Flag(oRow[2]), bMine ? 1 : 0, bMine ? 0 : 1);
					if (bMine)
						oNotify.sCurrentLoginName = oTools.LoginName;
					ShowAndDispose(oNotify);
					break;
				default:
					Console.Error.WriteLine(sUsage);
					return 2;
			}
			return 0;
		}

		/// <summary>
		/// Shows the form and disposes it once it has closed, as the forms do with the dialogs they open
		/// </summary>
		private static void ShowAndDispose(Form oForm)
		{
			oForm.ShowDialog();
			oForm.Dispose();
		}

		private static int Flag(object oValue)
		{
			// Only the text "1" counts: "True" or a DBNull ("") gives 0.
			return oValue.ToString() == "1" ? 1 : 0;
		}

		/// <summary>
		/// A mail opened from the workspace: read as frmViewMail reads it, shown read-only
		/// </summary>
		internal static Form Display(ref Shared.Tools oTools, int iMailID)
		{
			DataSet oDs = null;
			string sErr = "";
			// GetData names these tables Table, Table1, Table2, Table3, and the indexes below
			// depend on this order; only CC recipients (MAIL_MODE 1) are read.
			string[] sSQL = new string[] {
				"*,SELECT MAIL_FROM AS MAILFROM FROM MAIL_BOX WHERE MAIL_ID = " + iMailID,
				"*,SELECT MAIL_TO, MAIL_TO AS LOGIN_NAME, USER_NAME FROM MAIL_RECIPIENTS LEFT JOIN USER_MSTR ON LOGIN_NAME = MAIL_TO WHERE MAIL_ID = " + iMailID + " AND MAIL_MODE = 1",
				"*,SELECT IDOC_ID, REV_NO FROM MAIL_ATTACHMENTS WHERE MAIL_ID = " + iMailID,
				"*,SELECT SUBJECT, MESSAGE FROM MAIL_BOX WHERE MAIL_ID = " + iMailID };
			if (oTools.GetData(oTools.Native, sSQL, ref oDs, ref sErr) < 0)
				throw new Exception(sErr);
			DataSet oDsTo = new DataSet(), oDsCC = new DataSet(), oDsAttach = new DataSet();
			oDsTo.Tables.Add(oDs.Tables[0].Copy());
			oDsCC.Tables.Add(oDs.Tables[1].Copy());
			oDsAttach.Tables.Add(oDs.Tables[2].Copy());
			// An unknown MAIL_ID leaves this table empty, and Rows[0] then throws.
			DataRow oMail = oDs.Tables[3].Rows[0];
			return new frmNewMail(ref oTools, oDsTo, oDsCC, oDsAttach, oMail["SUBJECT"].ToString(), oMail["MESSAGE"].ToString(), iMailID, 1);
		}

		/// <summary>
		/// The host's settings window: the mail settings page and Save, which runs the page's statements
		/// </summary>
		private static Form SettingsHost(ref Shared.Tools roTools)
		{
			// C# forbids using a ref parameter inside an anonymous method, so the Click handler
			// uses this local instead.
			Shared.Tools oTools = roTools;
			Form oHost = new Form();
			oHost.Text = "Settings - Mail";
			oHost.ClientSize = new System.Drawing.Size(640, 600);
			frmMailSettings oSettings = new frmMailSettings(ref oTools);
			// A Form must stop being top-level before Controls.Add accepts it as a child.
			oSettings.TopLevel = false;
			oSettings.FormBorderStyle = FormBorderStyle.None;
			oSettings.Dock = DockStyle.Fill;
			Button btnSave = new Button();
			btnSave.Text = "Save";
			btnSave.Dock = DockStyle.Bottom;
			btnSave.Click += delegate
			{
				ArrayList oSQL = new ArrayList();
				string sErr = "";
				string[] sStatus = null;
				// The || short-circuits, so ExecuteSQL runs only when the page built its
				// statements, and they all run in one transaction.
				if (oSettings.GetQueryForExecution(ref oSQL, ref sErr) < 0 || oTools.ExecuteSQL(oTools.Native, (string[])oSQL.ToArray(typeof(string)), ref sStatus, ref sErr) < 0)
					MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				else
					MessageBox.Show("Settings saved.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			};
			// Docking lays out the last-added control first, so the button takes the bottom strip
			// and the page fills the rest.
			oHost.Controls.Add(oSettings);
			oHost.Controls.Add(btnSave);
			// A child form stays hidden until shown, even inside a visible host.
			oSettings.Show();
			return oHost;
		}
	}
}
