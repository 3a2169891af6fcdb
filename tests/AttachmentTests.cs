/*
 * Drives the compose form's attachment handling end to end: files picked through the open-file
 * dialog, documents picked from the document list, deletion, sending and viewing. Each test opens
 * a new compose form through Compose and clicks its menu items with a handler that answers the
 * dialog that opens. It then checks the attachment list read from the xtlAttachments tree, or the
 * DOC_INFO and MAIL_ATTACHMENTS rows written when the mail is sent. ChooseFile and ChooseDocuments
 * build handlers that return false for any form that is not their dialog, and act and return true
 * otherwise. All tests write their files into the shared directory sDir.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Mail;
using Xunit;

namespace Tests
{
	public class AttachmentTests
	{
		/// <summary>
		/// Scratch directory under the system temp path, shared by every test; files written here
		/// are not removed, so later tests overwrite them by name.
		/// </summary>
		private static readonly string sDir = Path.Combine(Path.GetTempPath(), "wrench-attach");

		private static frmNewMail Compose(string sLogin)
		{
			// The tools object for the login comes first, and sDir is created before the form so
			// that tests can write files there at once.
			Shared.Tools oTools = Db.Reset(sLogin);
			Directory.CreateDirectory(sDir);
			return Ui.Show(new frmNewMail(ref oTools));
		}

		/// <summary>Mono's open-file dialog: types the path into the file name box and presses Open</summary>
		private static Func<Form, bool> ChooseFile(string sPath)
		{
			return oForm =>
			{
				// Only forms whose type is nested in CommonDialog are handled, because the
				// reflection below depends on that dialog's private fields.
				if (oForm.GetType().DeclaringType != typeof(CommonDialog))
					return false;
				// The form's private owner field is the FileDialog itself. Typing the path into
				// its fileNameComboBox and clicking openSaveButton accepts the path as typed
				// input. If a field name is absent, GetField returns null and GetValue throws
				// NullReferenceException.
				object oDialog = oForm.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(oForm);
				((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(oDialog)).Text = sPath;
				((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(oDialog)).PerformClick();
				return true;
			};
		}

		/// <summary>The document choice: ticks the given DOC_NOs and presses OK (none: Cancel)</summary>
		private static Func<Form, bool> ChooseDocuments(params string[] sDocNos)
		{
			return oForm =>
			{
				// A form with no clbDocuments control anywhere in its tree is not the document
				// choice, so it is left alone.
				if (oForm.Controls.Find("clbDocuments", true).Length == 0)
					return false;
				CheckedListBox clbDocuments = Ui.Find<CheckedListBox>(oForm, "clbDocuments");
				for (int i = 0; i < clbDocuments.Items.Count; i++)
					clbDocuments.SetItemChecked(i, sDocNos.Any(s => clbDocuments.Items[i].ToString().StartsWith(s + " ")));
				// With no DOC_NOs the dialog is cancelled rather than confirmed with nothing
				// ticked.
				Ui.Find<Button>(oForm, sDocNos.Length > 0 ? "btnOk" : "btnCancel").PerformClick();
				return true;
			};
		}

		private static string[] Listed(Form oForm, string sField)
		{
			// One field from each top-level node, in node order. Convert.ToString turns DBNull
			// into an empty string, so empty fields compare as "".
			return Ui.Find<TreeList>(oForm, "xtlAttachments").Nodes.Cast<TreeListNode>().Select(n => Convert.ToString(n[sField])).ToArray();
		}

		private static void Select(Form oForm, string sDescription)
		{
			// The tree's first child control is used as a DataGridView, and rows are matched
			// through their bound DataRowView. Single throws when the description matches no row
			// or several rows.
			DataGridView grid = (DataGridView)Ui.Find<TreeList>(oForm, "xtlAttachments").Controls[0];
			DataGridViewRow oRow = grid.Rows.Cast<DataGridViewRow>().Single(r => ((DataRowView)r.DataBoundItem)["DOC_DESCRIPTION"].ToString() == sDescription);
			// CurrentCell must be a visible cell. ClearSelection comes after it so that oRow ends
			// up as the only selected row.
			grid.CurrentCell = oRow.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			grid.ClearSelection();
			oRow.Selected = true;
		}

		private static void Send(frmNewMail oForm)
		{
			Ui.Find<TextBox>(oForm, "txtTo").Text = "bob";
			Ui.Find<TextBox>(oForm, "txtSubject").Text = "Attachments";
			// The send must yield exactly this one message; any extra refusal or question makes
			// the assertion fail.
			Assert.Equal(new[] { Ui.Msg("M_1971", 1000029) }, Ui.Click(oForm, "tsbtnSend"));
		}

		private static int[] SentAttachments()
		{
			// IDOC_IDs attached to the newest mail, sorted ascending, so the expected arrays do
			// not depend on insertion order.
			return Db.Query("SELECT IDOC_ID FROM MAIL_ATTACHMENTS WHERE MAIL_ID = (SELECT MAX(MAIL_ID) FROM MAIL_BOX) ORDER BY IDOC_ID").Rows.Cast<DataRow>().Select(r => (int)r[0]).ToArray();
		}

		[Fact]
		public void FileIsAttachedCheckedStoredOnSendAndOpensForTheRecipient()
		{
			frmNewMail oForm = Compose("alice");
			// The size limit is set after the form opens. big.txt has 1,100,000 bytes, which is
			// over 1 MB whether that is counted as 1,000,000 or as 1,048,576 bytes.
			Db.Exec("UPDATE SYS_CONFIG SET MAX_FILE_SIZE_MB = 1");
			string sExe = Path.Combine(sDir, "setup.exe"), sBig = Path.Combine(sDir, "big.txt"), sFile = Path.Combine(sDir, "notes.txt");
			File.WriteAllText(sExe, "x");
			File.WriteAllText(sBig, new string('x', 1100000));
			File.WriteAllText(sFile, "Meeting notes");

			// Both attach routes are exercised (tsbtnAttach and fileToolStripMenuItem). Each
			// refused file leaves the list empty.
			Assert.Contains("The file type .EXE is restricted.", Ui.Click(oForm, "tsbtnAttach", ChooseFile(sExe)).Single());
			Assert.Equal(new[] { "The file exceeds the allowed size of 1 MB." }, Ui.Click(oForm, "fileToolStripMenuItem", ChooseFile(sBig)));
			Assert.Empty(Listed(oForm, "DOC_DESCRIPTION"));
			Assert.Empty(Ui.Click(oForm, "tsbtnAttach", ChooseFile(sFile)));
			Assert.Equal(new[] { "notes.txt" }, Listed(oForm, "DOC_DESCRIPTION"));
			Assert.Equal(new[] { sFile }, Listed(oForm, "FILE_PATH"));

			Send(oForm);
			// Sending stores the picked file as a new document: exactly one DOC_INFO row above
			// IDOC_ID 4. Its FILE_ID 105 is also the name of the copy in the vault folder.
			Assert.Equal(new object[] { 5, "notes.txt", ".TXT", 105, "EXTERNAL" },
				Db.Query("SELECT IDOC_ID, DOC_DESCRIPTION, FILE_TYPE, FILE_ID, DOC_TYPE FROM DOC_INFO WHERE IDOC_ID > 4").Rows.Cast<DataRow>().Single().ItemArray);
			Assert.Equal("Meeting notes", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vault", "105")));
			Assert.Equal(new[] { 5 }, SentAttachments());

			// bob reads it: the attachment is described from DOC_INFO and opens under its own name
			Shared.Tools oBob = new Shared.Tools("bob");
			frmViewMail oView = Ui.Show(new frmViewMail(ref oBob, (int)Db.Scalar("SELECT MAX(MAIL_ID) FROM MAIL_BOX")));
			Assert.Equal(new[] { "4" }, Listed(oView, "FILETYPE_ID"));
			// Any earlier temp copy is deleted so that the check sees the file written by this
			// view.
			File.Delete(Path.Combine(Path.GetTempPath(), "notes.txt"));
			Assert.Empty(Ui.Click(oView, "ViewAttachmentToolStripMenuItem"));
			Ui.AssertViewed(Path.Combine(Path.GetTempPath(), "notes.txt"), "Meeting notes");
			oView.Close();
		}

		[Fact]
		public void WrenchDocumentsAreChosenWithTheirFileTypeAndAssociatedFiles()
		{
			frmNewMail oForm = Compose("alice");
			// A cancelled choice adds nothing and shows nothing.
			Assert.Empty(Ui.Click(oForm, "existingFromWrenchToolStripMenuItem", ChooseDocuments()));
			Assert.Empty(Listed(oForm, "IDOC_ID"));

			// A refused document leaves the list unchanged.
			Assert.Equal(new[] { "The user alice has no SHARE_MONO right on the document 4. [2065006]" },
				Ui.Click(oForm, "existingFromWrenchToolStripMenuItem", ChooseDocuments("DOC-004")));
			Assert.Empty(Listed(oForm, "IDOC_ID"));

			// DOC-002 is distributed as its associated (specter) file, DOC-002-S
			Assert.Empty(Ui.Click(oForm, "existingFromWrenchToolStripMenuItem", ChooseDocuments("DOC-001", "DOC-002")));
			// DOC-002 is listed first as IDOC_ID 3, its associated file. DOC-001 is second with
			// its own IDOC_ID 1.
			Assert.Equal(new[] { "3", "1" }, Listed(oForm, "IDOC_ID"));
			Assert.Equal("4", Listed(oForm, "FILETYPE_ID")[1]);
			Assert.Equal("DOC-001", Listed(oForm, "DOC_NO")[1]);
			oForm.Close();
		}

		[Fact]
		public void AnAdminNeedsNoRightsButADocumentWithoutConfigurationIsRefused()
		{
			frmNewMail oForm = Compose("admin");
			Assert.Empty(Ui.Click(oForm, "existingFromWrenchToolStripMenuItem", ChooseDocuments("DOC-004")));
			// Clearing GENO_KEY on document 1 makes DOC-001 refused even for admin. DOC-004 from
			// the earlier choice stays the only entry.
			Db.Exec("UPDATE DOC_INFO SET GENO_KEY = NULL WHERE IDOC_ID = 1");
			Assert.Equal(new[] { Ui.Msg("M_5667", 1000034) },
				Ui.Click(oForm, "existingFromWrenchToolStripMenuItem", ChooseDocuments("DOC-001")));
			Assert.Equal(new[] { "4" }, Listed(oForm, "IDOC_ID"));
			oForm.Close();
		}

		[Fact]
		public void DeletedAttachmentLeavesTheListAndIsNotSent()
		{
			frmNewMail oForm = Compose("alice");
			Ui.Click(oForm, "existingFromWrenchToolStripMenuItem", ChooseDocuments("DOC-001", "DOC-002"));
			Select(oForm, "Pump specification");
			Assert.Equal(new[] { Ui.Msg("M_688", 1000064) },
				Ui.Click(oForm, "deleteAttachmentToolStripMenuItem", null, DialogResult.No));
			Assert.Equal(2, Listed(oForm, "IDOC_ID").Length);
			Ui.Click(oForm, "deleteAttachmentToolStripMenuItem", null, DialogResult.Yes);
			Assert.Equal(new[] { "3" }, Listed(oForm, "IDOC_ID"));

			// of two files not yet sent, only the chosen one goes
			foreach (string sName in new[] { "a.txt", "b.txt" })
			{
				File.WriteAllText(Path.Combine(sDir, sName), sName);
				Assert.Empty(Ui.Click(oForm, "fileToolStripMenuItem", ChooseFile(Path.Combine(sDir, sName))));
			}
			Select(oForm, "b.txt");
			Ui.Click(oForm, "deleteAttachmentToolStripMenuItem", null, DialogResult.Yes);
			Assert.Equal(new[] { "Valve drawing (specter file)", "a.txt" }, Listed(oForm, "DOC_DESCRIPTION"));
			Send(oForm);
			// Only a.txt is sent, stored as the new document 5, together with the remaining
			// document 3.
			Assert.Equal(new[] { 3, 5 }, SentAttachments());
		}

		[Fact]
		public void ViewOpensDocumentsAsTheViewFormDoesAndUnsentFilesFromTheirPath()
		{
			frmNewMail oForm = Compose("alice");
			string sFile = Path.Combine(sDir, "draft.txt");
			File.WriteAllText(sFile, "Draft");
			Ui.Click(oForm, "existingFromWrenchToolStripMenuItem", ChooseDocuments("DOC-001", "DOC-002"));
			Ui.Click(oForm, "fileToolStripMenuItem", ChooseFile(sFile));
			// Old temp copies are deleted so the checks see copies made by this form. Documents
			// open in temp under their DOC_NO plus file type, and an unsent file opens from its
			// own path.
			foreach (string sName in new[] { "DOC-001.TXT", "DOC-002-S.TXT" })
				File.Delete(Path.Combine(Path.GetTempPath(), sName));

			Select(oForm, "Pump specification");
			Assert.Empty(Ui.Click(oForm, "ViewAttachmentToolStripMenuItem"));
			Ui.AssertViewed(Path.Combine(Path.GetTempPath(), "DOC-001.TXT"), File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vault", "101")));
			Select(oForm, "Valve drawing (specter file)");
			Assert.Empty(Ui.Click(oForm, "ViewAttachmentToolStripMenuItem"));
			Ui.AssertViewed(Path.Combine(Path.GetTempPath(), "DOC-002-S.TXT"), File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vault", "103")));
			Select(oForm, "draft.txt");
			Assert.Empty(Ui.Click(oForm, "ViewAttachmentToolStripMenuItem"));
			Ui.AssertViewed(sFile, "Draft");
			oForm.Close();
		}
	}
}
