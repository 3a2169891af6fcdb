/*
 * Opens a stored mail in frmViewMail and checks the fields, the attachment list, and which toolbar
 * and menu commands are visible. It also views an attachment, which is copied out of the vault and
 * handed to the viewer. Reply and Reply All open frmNewMail through Ui.Click, and SendReply
 * answers that form. The workspace display path is covered as well. The sent mail, the original's
 * recipient rows and the read status are checked through Db queries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Mail;
using Xunit;

namespace Tests
{
	public class ViewMailTests
	{
		/// <summary>Answers the reply form: notes its To, CC, subject and message, then clicks Send</summary>
		private static Func<Form, bool> SendReply(string[] rsSeen)
		{
			// rsSeen[0] gets To, CC and subject joined by "|", and rsSeen[1] gets the editor's
			// HTML.
			return oForm =>
			{
				// Returning false for other windows lets Ui.Run handle them on a later tick.
				if (!(oForm is frmNewMail))
					return false;
				rsSeen[0] = Ui.Find<TextBox>(oForm, "txtTo").Text + "|" + Ui.Find<TextBox>(oForm, "txtCC").Text + "|" + Ui.Find<TextBox>(oForm, "txtSubject").Text;
				rsSeen[1] = Ui.Find<WrenchEditorControl.LAMBEditor>(oForm, "lambEditor").DocumentText;
				// after this answer returns, so that Ui.Run's timer is free to answer the "Mail sent" box
				oForm.BeginInvoke((Action)(() => Ui.Find<ToolStripButton>(oForm, "tsbtnSend").PerformClick()));
				return true;
			};
		}

		[Fact]
		public void MailIsShownWithItsAttachmentsAndOnlyTheHandledCommands()
		{
			Shared.Tools oTools = Db.Reset("alice");
			frmViewMail oForm = Ui.Show(new frmViewMail(ref oTools, 1));
			Assert.Equal("admin;", Ui.Find<TextBox>(oForm, "txtTo").Text);
			Assert.Equal("bob;", Ui.Find<TextBox>(oForm, "txtCC").Text);
			Assert.Equal("Pump specification", Ui.Find<TextBox>(oForm, "txtSubject").Text);
			// The text box keeps the message's CRLF line breaks.
			Assert.Equal("Hello Alice,\r\nplease review the attached specification.\r\nRegards", Ui.Find<TextBox>(oForm, "txtMessage").Text);
			TreeListNode oNode = Ui.Find<TreeList>(oForm, "xtlAttachments").Nodes.Cast<TreeListNode>().Single();
			Assert.Equal(new[] { "DOC-001", "Pump specification" }, new[] { oNode["DOC_NO"].ToString(), oNode["DOC_DESCRIPTION"].ToString() });

			// the layout shows only what has a handler
			string[] sShown = Ui.Find<ToolStrip>(oForm, "tsmail").Items.Cast<ToolStripItem>().Where(i => i.Visible).Select(i => i.Name).ToArray();
			// The separator is listed as well, since it is still visible.
			Assert.Equal(new[] { "tsbtnReply", "tsbtnReplyAll", "toolStripSeparator1", "tsbClose" }, sShown);
			// Available is used because it reports an item's own visibility even while the context
			// menu is not shown.
			Assert.Equal(new[] { "ViewAttachmentToolStripMenuItem" }, Ui.Find<ContextMenuStrip>(oForm, "cmnuDelete").Items.Cast<ToolStripItem>().Where(i => i.Available).Select(i => i.Name));
			oForm.Close();

			frmViewMail oNone = null;
			// Mail id 0 raises one message with id 1000086 and leaves the fields empty.
			Assert.Equal(new[] { "No Mail ID.. [1000086]" }, Ui.Run(() => oNone = Ui.Show(new frmViewMail(ref oTools, 0))));
			Assert.Equal("", Ui.Find<TextBox>(oNone, "txtSubject").Text);
			oNone.Close();
		}

		[Fact]
		public void AttachmentIsCopiedOutOfTheVaultAndOpenedWithTheViewer()
		{
			Shared.Tools oTools = Db.Reset("alice");
			string sTemp = Path.Combine(Path.GetTempPath(), "DOC-001.TXT");
			// Any old copy is deleted so that AssertViewed must find a file written by this click.
			File.Delete(sTemp);
			frmViewMail oForm = Ui.Show(new frmViewMail(ref oTools, 1));
			Assert.Empty(Ui.Click(oForm, "ViewAttachmentToolStripMenuItem"));
			// The copy must match vault file 101 byte for byte as text, and the viewer log must
			// list its path.
			Ui.AssertViewed(sTemp, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vault", "101")));
			oForm.Close();

			// a mail without attachments: nothing is selected
			Db.Exec("DELETE FROM MAIL_ATTACHMENTS");
			oForm = Ui.Show(new frmViewMail(ref oTools, 1));
			// With no attachment rows, the command reports message 1000087 instead of opening
			// anything.
			Assert.Equal(new[] { "no attachment is selected [1000087]" }, Ui.Click(oForm, "ViewAttachmentToolStripMenuItem"));
			oForm.Close();
		}

		[Fact]
		public void ReplyGoesToTheSenderAndReplyAllToTheOthersAndTheOriginalIsMarkedReplied()
		{
			Shared.Tools oTools = Db.Reset("alice");
			string[] sSeen = new string[2];
			frmViewMail oForm = Ui.Show(new frmViewMail(ref oTools, 1));
			// The "Mail sent" box is the only one raised, and sending disposes the viewer.
			Assert.Equal(new[] { "Mail sent. [1000029]" }, Ui.Click(oForm, "tsbtnReply", SendReply(sSeen)));
			Assert.True(oForm.IsDisposed);
			Assert.Equal("admin;||RE: Pump specification", sSeen[0]);
			// The editor gets blank <BR> lines, then the original's header and its body with <BR>
			// line breaks.
			Assert.Matches(@"^(<BR>)+----- Original message -----<BR>From: admin<BR>.*<BR>Hello Alice,<BR>please review", sSeen[1]);
			DataRow oReply = Db.Query("SELECT MAIL_FROM, SUBJECT, MESSAGE FROM MAIL_BOX WHERE MAIL_ID = 2").Rows[0];
			Assert.Equal(new object[] { "alice", "RE: Pump specification" }, new[] { oReply[0], oReply[1] });
			// The stored message uses \n where the editor showed <BR>.
			Assert.Contains("----- Original message -----\nFrom: admin\n", oReply[2].ToString());
			Assert.EndsWith("\nHello Alice,\nplease review the attached specification.\nRegards", oReply[2].ToString());
			// Each recipient appears as MAIL_TO,MAIL_MODE,MAIL_STATUS,FOLDER_ID,EXT_MAIL_PENDING.
			// The reply goes to the original sender alone, with mode 0.
			Assert.Equal("admin,0,0,1,0", Db.Recipients(2));
			// On the original mail, the replier's row is expected at status 3, while the other
			// recipient's row stays 0.
			Assert.Equal("alice,0,3,1,0 bob,1,0,1,0", Db.Recipients(1));

			// bob replies to all: alice, the other recipient, is in CC; bob himself is not
			Shared.Tools oBob = new Shared.Tools("bob");
			oForm = Ui.Show(new frmViewMail(ref oBob, 1));
			Assert.Equal(new[] { "Mail sent. [1000029]" }, Ui.Click(oForm, "tsbtnReplyAll", SendReply(sSeen)));
			// The reply's CC holds the other recipient of the original. In mail 3 that CC row has
			// mode 1.
			Assert.Equal("admin;|alice;|RE: Pump specification", sSeen[0]);
			Assert.Equal("admin,0,0,1,0 alice,1,0,1,0", Db.Recipients(3));
		}

		[Fact]
		public void MailDisplayedFromTheWorkspaceIsReadOnlyAndBecomesRead()
		{
			Shared.Tools oTools = Db.Reset("alice");
			// as the workspace opens it: start/Program.cs Display
			frmNewMail oForm = null;
			// Display builds the form, and opening it raises no message box.
			Assert.Empty(Ui.Run(() => oForm = (frmNewMail)Ui.Show(Start.Program.Display(ref oTools, 1))));

			Assert.Equal(new[] { "admin;", "bob;", "Pump specification" }, new[] { "txtTo", "txtCC", "txtSubject" }.Select(s => Ui.Find<TextBox>(oForm, s).Text));
			Assert.True(Ui.Find<TextBox>(oForm, "txtSubject").ReadOnly);
			Assert.StartsWith("Hello Alice,<BR>please review", Ui.Find<WrenchEditorControl.LAMBEditor>(oForm, "lambEditor").DocumentText);
			Assert.False(Ui.Find<ToolStripButton>(oForm, "tsbtnSend").Visible);
			// Send and Attach are hidden, so the mail cannot be changed from here.
			Assert.False(Ui.Find<ToolStripButton>(oForm, "tsbtnAttach").Visible);
			Assert.Equal(new[] { "Pump specification" }, Ui.Find<TreeList>(oForm, "xtlAttachments").Nodes.Cast<TreeListNode>().Select(n => n["DOC_DESCRIPTION"].ToString()));
			DataTable oDt = Db.Query("SELECT MAIL_TO, MAIL_STATUS, DATE_READ FROM MAIL_RECIPIENTS WHERE MAIL_ID = 1 ORDER BY MAIL_TO");
			// Rows are ordered by MAIL_TO, so row 0 is the viewing login's. Its status becomes 1,
			// and DATE_READ is set to a full date and time.
			Assert.Equal(1, oDt.Rows[0]["MAIL_STATUS"]);
			Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$", oDt.Rows[0]["DATE_READ"].ToString());
			// The other recipient's row is untouched: status 0 and no read date.
			Assert.Equal(new object[] { "bob", 0, DBNull.Value }, oDt.Rows[1].ItemArray);
			oForm.Close();
		}
	}
}
