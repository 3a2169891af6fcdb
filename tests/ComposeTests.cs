/*
 * Covers composing and sending a mail: recipients typed or picked, validation refusals, external
 * and disabled recipients, users or documents passed in through the constructors,
 * minutes-of-meeting mail, and help. Each test starts from the state that Db.Reset returns for the
 * login, opens frmNewMail, fills its controls, clicks tsbtnSend and checks the messages that were
 * shown. It then checks the rows stored for MAIL_ID 2, the first mail sent after the reset.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Mail;
using Xunit;

namespace Tests
{
	public class ComposeTests
	{
		/// <summary>
		/// Answers the user search: notes which users were ticked, ticks exactly the given ones, clicks OK
		/// </summary>
		private static Func<Form, bool> Pick(string[] rsTicked, params string[] sLogins)
		{
			// The currently ticked items are recorded in rsTicked[0], joined with ';', before
			// anything changes. An item is ticked only when its text ends with "(login)", so "Bob
			// Stone (bob)" matches "bob".
			return oDialog =>
			{
				CheckedListBox clbUsers = Ui.Find<CheckedListBox>(oDialog, "clbUsers");
				rsTicked[0] = string.Join(";", clbUsers.CheckedItems.Cast<string>());
				for (int i = 0; i < clbUsers.Items.Count; i++)
					clbUsers.SetItemChecked(i, sLogins.Any(s => clbUsers.Items[i].ToString().EndsWith("(" + s + ")")));
				Ui.Find<Button>(oDialog, "btnOk").PerformClick();
				return true;
			};
		}

		[Fact]
		public void ComposedMailIsStoredForTypedAndPickedRecipientsInTheirFolders()
		{
			Shared.Tools oTools = Db.Reset("alice");
			Db.Exec("INSERT INTO MAIL_FOLDER_MSTR VALUES (5, 'From Alice', 0, 'carol'); INSERT INTO MAIL_RULES VALUES (1, 'alice', 'carol', 5)");
			frmNewMail oForm = Ui.Show(new frmNewMail(ref oTools));
			TextBox txtTo = Ui.Find<TextBox>(oForm, "txtTo");
			TextBox txtCC = Ui.Find<TextBox>(oForm, "txtCC");
			string[] sTicked = new string[1];

			txtTo.Text = "BOB@example.com";
			// The typed address comes into the picker already ticked as Bob Stone (bob). After OK,
			// the picked logins replace the typed text.
			Assert.Empty(Ui.Run(() => Ui.Find<Button>(oForm, "btnTo").PerformClick(), DialogResult.OK, Pick(sTicked, "bob", "admin")));
			Assert.Equal("Bob Stone (bob)", sTicked[0]);
			Assert.Equal("bob;admin", txtTo.Text);
			Assert.Empty(Ui.Run(() => Ui.Find<Button>(oForm, "btnCC").PerformClick(), DialogResult.OK, Pick(sTicked, "carol")));
			Assert.Equal("carol", txtCC.Text);

			Ui.Find<TextBox>(oForm, "txtSubject").Text = "Pump test";
			Ui.Find<WrenchEditorControl.LAMBEditor>(oForm, "lambEditor").Controls[0].Text = "Hello,\r\nthe <pump> & valve run.";
			Ui.Find<ToolStripComboBox>(oForm, "toolStripComboBox_Priority1").SelectedItem = "High Priority";
			// Sending closes the form and sets OperationStatus to 1. The \r\n typed into the
			// editor is stored in MESSAGE as \n.
			Assert.Equal(new[] { Ui.Msg("M_1971", 1000029) }, Ui.Click(oForm, "tsbtnSend"));
			Assert.True(oForm.IsDisposed);
			Assert.Equal(1, oForm.OperationStatus);

			DataRow oMail = Db.Query("SELECT * FROM MAIL_BOX WHERE MAIL_ID = 2").Rows[0];
			Assert.Equal(new object[] { "alice", "Pump test", "Hello,\nthe <pump> & valve run.", 1, "MAIL", 0, 1 },
				new[] { "MAIL_FROM", "SUBJECT", "MESSAGE", "PRIORITY", "OBJECT_TYPE", "OBJECT_ID", "MAIL_ORIGIN" }.Select(c => oMail[c]));
			Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$", oMail["MAIL_DATE"].ToString());
			// carol's entry carries 5, the folder of the rule inserted above, where the others
			// carry 1.
			Assert.Equal("admin,0,0,1,0 bob,0,0,1,0 carol,1,0,5,0", Db.Recipients(2));
		}

		[Fact]
		public void NothingIsSentWithoutRecipientOrSubjectOrToUnknownEntries()
		{
			Shared.Tools oTools = Db.Reset("alice");
			frmNewMail oForm = Ui.Show(new frmNewMail(ref oTools));
			// With no recipient the send is refused before any other check.
			Assert.StartsWith(Ui.Msg("M_3334", 1000028), Ui.Click(oForm, "tsbtnSend").Single());

			Ui.Find<TextBox>(oForm, "txtTo").Text = "bob";
			// With a recipient but no subject, the question is answered No, and nothing is sent.
			Assert.Equal(new[] { Ui.Msg("M_7643", 1000023) }, Ui.Click(oForm, "tsbtnSend", null, DialogResult.No));

			Ui.Find<TextBox>(oForm, "txtSubject").Text = "Hi";
			Ui.Find<TextBox>(oForm, "txtCC").Text = "zed, someone@outside.org";
			// A single refusal names both the unknown login and the address. The form stays open,
			// and MAIL_BOX keeps only its one row from the reset.
			string sRefusal = Ui.Click(oForm, "tsbtnSend").Single();
			Assert.Contains("zed", sRefusal);
			Assert.Contains("someone@outside.org", sRefusal);
			Assert.False(oForm.IsDisposed);
			Assert.Equal(1L, Db.Scalar("SELECT count(*) FROM MAIL_BOX"));
			oForm.Close();

			// an error string left from before does not refuse valid recipients
			DataSet oDsTo = null;
			string sErr = "earlier";
			// A non-empty sErr passed in does not stop bob from validating with result 1.
			Assert.Equal(1, new Utilities.MailTools(ref oTools).ValidateLoginAndMailId(ref oDsTo, "bob", "", "", true, true, ref sErr));
		}

		[Fact]
		public void AddressesGoOutWhenAllowedAndDisabledRecipientsAreNamedAndSkipped()
		{
			Shared.Tools oTools = Db.Reset("alice");
			// External mail is allowed, so the address goes out, and the settings row inserted for
			// bob makes him skipped. The note naming him comes before the success message.
			Db.Exec("UPDATE CONFIG_MAIL SET ALLOW_EXTERNAL_MAIL = 1; INSERT INTO MAIL_SETTINGS_USR VALUES ('bob', 3, 0, 1, 0)");
			frmNewMail oForm = Ui.Show(new frmNewMail(ref oTools));
			Ui.Find<TextBox>(oForm, "txtTo").Text = "bob; someone@outside.org";
			Ui.Find<TextBox>(oForm, "txtCC").Text = "carol";
			Ui.Find<TextBox>(oForm, "txtSubject").Text = "Hi";
			var oTexts = Ui.Click(oForm, "tsbtnSend");
			Assert.Equal(2, oTexts.Count);
			Assert.StartsWith("Mail is not delivered to bob\n", oTexts[0]);
			Assert.Equal(Ui.Msg("M_1971", 1000029), oTexts[1]);
			Assert.Equal("carol,1,0,1,0 someone@outside.org,0,0,1,1", Db.Recipients(2));
		}

		[Fact]
		public void MailToGivenUsersHasThemInTo()
		{
			Shared.Tools oTools = Db.Reset("alice");
			DataSet oDs = null;
			string sErr = "";
			oTools.GetData(oTools.Native, new[] { "*,SELECT LOGIN_NAME, USER_NAME, 'O' AS ROW_STATUS FROM USER_MSTR WHERE LOGIN_NAME IN ('bob', 'carol') ORDER BY LOGIN_NAME" }, ref oDs, ref sErr);
			// The user DataSet fills To as "bob;carol;", keeping the trailing separator.
			frmNewMail oForm = Ui.Show(new frmNewMail(ref oTools, "", "", oDs));
			Assert.Equal("bob;carol;", Ui.Find<TextBox>(oForm, "txtTo").Text);
			Ui.Find<TextBox>(oForm, "txtSubject").Text = "Hi";
			Assert.Equal(new[] { Ui.Msg("M_1971", 1000029) }, Ui.Click(oForm, "tsbtnSend"));
			Assert.Equal("bob,0,0,1,0 carol,0,0,1,0", Db.Recipients(2));
		}

		[Fact]
		public void MailWithDocumentsListsAndStoresThem()
		{
			Shared.Tools oTools = Db.Reset("alice");
			DataSet oDs = null;
			string sErr = "";
			oTools.GetData(oTools.Native, new[] { "*,SELECT IDOC_ID, INT_REV_NO AS REV_NO FROM DOC_INFO WHERE IDOC_ID IN (1, 2) ORDER BY IDOC_ID" }, ref oDs, ref sErr);
			// Document details are filled in before the form receives the set; the stored REV_NO
			// values are 0 and 1.
			new frmInternalMail(ref oTools).UpdateDocDetailsForAttachments(ref oDs, ref sErr);
			frmNewMail oForm = Ui.Show(new frmNewMail(ref oTools, oDs, "Documents", ""));
			var xtlAttachments = Ui.Find<DevExpress.XtraTreeList.TreeList>(oForm, "xtlAttachments");
			Assert.Equal(new[] { "DOC-001", "DOC-002" }, xtlAttachments.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().Select(n => n.GetValue("DOC_NO").ToString()));
			Ui.Find<TextBox>(oForm, "txtTo").Text = "bob";
			Assert.Equal(new[] { Ui.Msg("M_1971", 1000029) }, Ui.Click(oForm, "tsbtnSend"));
			Assert.Equal("1,0 2,1", string.Join(" ", Db.Query("SELECT IDOC_ID, REV_NO FROM MAIL_ATTACHMENTS WHERE MAIL_ID = 2 ORDER BY IDOC_ID")
				.Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray))));
		}

		[Fact]
		public void MinutesOfMeetingAreSentQuietlyAsTheMeetingsMail()
		{
			Shared.Tools oTools = Db.Reset("alice");
			frmNewMail oForm = new frmNewMail(ref oTools);
			// The meeting fields are set before Show. No message is shown, and the mail is stored
			// with OBJECT_TYPE MOM and OBJECT_ID 7.
			oForm.iFromMom = 1;
			oForm.iMomId = 7;
			Ui.Show(oForm);
			Ui.Find<TextBox>(oForm, "txtTo").Text = "bob";
			Ui.Find<TextBox>(oForm, "txtSubject").Text = "Minutes";
			Assert.Empty(Ui.Click(oForm, "tsbtnSend"));
			Assert.Equal(1, oForm.OperationStatus);
			Assert.Equal(new object[] { "MOM", 7 }, Db.Query("SELECT OBJECT_TYPE, OBJECT_ID FROM MAIL_BOX WHERE MAIL_ID = 2").Rows[0].ItemArray);
			Assert.Equal("bob,0,0,1,0", Db.Recipients(2));
		}

		[Fact]
		public void HelpOpensTheModulesHelpPage()
		{
			Shared.Tools oTools = Db.Reset("alice");
			frmNewMail oForm = Ui.Show(new frmNewMail(ref oTools));
			// Help opens Mail.html under the output's Help folder; its text must equal the source
			// page four levels up.
			Assert.Empty(Ui.Run(() => Ui.Find<ToolStripButton>(oForm, "tsbHelp").PerformClick()));
			string sPage = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help", "Mail.html");
			Ui.AssertViewed(sPage, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../src/Help/Mail.html")));
			oForm.Close();
		}
	}
}
