/*
 * Exercises the mail settings page, the hyperlink dialog and the notification window, which sets
 * operation flags for each module. OpenSettings hosts the page inside a window as the host program
 * does, and Save runs the page's statements through ExecuteSQL. Click raises a check-cell click on
 * the grid inside a TreeList, and Back reads the colour that a cell shows. Row and RowOf find an
 * operation's node by OPERATION_ID. Dialogs opened by a button are answered through Ui.Run's
 * callback. Each result is checked in the tables and again after reopening.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Mail;
using Xunit;

namespace Tests
{
	public class SettingsTests
	{
		// the host's settings window (start/Program.cs): the page inside a window
		private static frmMailSettings OpenSettings(Shared.Tools oTools)
		{
			Form oHost = new Form();
			frmMailSettings oSettings = new frmMailSettings(ref oTools);
			// A form must stop being top-level before it can be added to another control's
			// Controls.
			oSettings.TopLevel = false;
			oHost.Controls.Add(oSettings);
			// A child form stays hidden until Show, so its Load would not run without this call.
			oSettings.Show();
			Ui.Show(oHost);
			return oSettings;
		}

		// the host's Save: the page's statements through ExecuteSQL
		private static void Save(frmMailSettings oSettings, Shared.Tools oTools)
		{
			ArrayList oSQL = new ArrayList();
			string sErr = "";
			string[] sStatus = null;
			// GetQueryForExecution fills the list and returns 1. ToArray(typeof(string)) turns it
			// into the string[] that ExecuteSQL takes, and sErr becomes the assertion message if
			// the statements fail.
			Assert.Equal(1, oSettings.GetQueryForExecution(ref oSQL, ref sErr));
			Assert.True(oTools.ExecuteSQL(oTools.Native, (string[])oSQL.ToArray(typeof(string)), ref sStatus, ref sErr) == 1, sErr);
		}

		private static string[] Texts(Control oForm, params string[] sNames)
		{
			return sNames.Select(s => Ui.Find<Control>(oForm, s).Text).ToArray();
		}

		// a click on a check cell of the TreeList (the grid's CellContentClick)
		private static void Click(TreeList xtl, string sColumn, int iRow)
		{
			// The cast expects the TreeList's first child control to be a DataGridView.
			DataGridView oGrid = (DataGridView)xtl.Controls[0];
			// OnCellContentClick is protected, so reflection raises CellContentClick for the
			// column and row without a mouse position on screen.
			typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(oGrid, new object[] { new DataGridViewCellEventArgs(oGrid.Columns[sColumn].Index, iRow) });
		}

		// the colour a cell shows (a corner of it, beside the check box)
		private static int Back(TreeList xtl, string sColumn, int iRow)
		{
			DataGridView oGrid = (DataGridView)xtl.Controls[0];
			// false asks for the whole cell rectangle even where scrolling cuts it off.
			Rectangle oCell = oGrid.GetCellDisplayRectangle(oGrid.Columns[sColumn].Index, iRow, false);
			using (Bitmap oShot = new Bitmap(oGrid.Width, oGrid.Height))
			{
				// The whole grid is drawn off screen. The pixel 3 px in from the cell's top-left
				// corner gives the cell's background rather than the check box.
				oGrid.DrawToBitmap(oShot, new Rectangle(Point.Empty, oGrid.Size));
				return oShot.GetPixel(oCell.X + 3, oCell.Y + 3).ToArgb();
			}
		}

		// the check values of an operation's row, and its place in the list (the queries have no ORDER BY)
		private static object[] Row(TreeList xtl, int iOperation, params string[] sFields)
		{
			// If the operation is missing, RowOf gives -1 and ElementAt throws.
			TreeListNode oNode = xtl.Nodes.Cast<TreeListNode>().ElementAt(RowOf(xtl, iOperation));
			// Convert.ToInt32 makes the values equal to boxed ints whatever type the column holds.
			return sFields.Select(s => (object)Convert.ToInt32(oNode[s])).ToArray();
		}

		private static int RowOf(TreeList xtl, int iOperation)
		{
			return xtl.Nodes.Cast<TreeListNode>().ToList().FindIndex(n => Convert.ToInt32(n["OPERATION_ID"]) == iOperation);
		}

		[Fact]
		public void MailSettingsAreShownChangedAndSaved()
		{
			Shared.Tools oTools = Db.Reset("admin");
			// EXT_MAIL_EXPIRY_DAYS is set to NULL; the page is then expected to show 1 for it.
			Db.Exec("UPDATE SYS_CONFIG SET DOC_REV_MAIL_MESSAGE = 'Document <DOC_NO> was revised.';" +
				"UPDATE CONFIG_MAIL SET FONT = 'DejaVu Sans', FONT_STYLE = 'Regular', FONT_SIZE = '9', AUTO_MAIL_DEL_DAYS = 30, EXT_MAIL_EXPIRY_DAYS = NULL");
			frmMailSettings oForm = null;
			// Opening the page raises no message box.
			Assert.Empty(Ui.Run(() => oForm = OpenSettings(oTools)));
			string[] sFont = new[] { "txtFontName", "txtFontStyle", "txtFontSize" };
			Assert.Equal("Document <DOC_NO> was revised.", Ui.Find<TextBox>(oForm, "txtMailOnDocumentRevision").Text);
			Assert.Equal(new[] { "DejaVu Sans", "Regular", "9" }, Texts(oForm, sFont));
			Assert.Equal(30m, Ui.Find<NumericUpDown>(oForm, "nuDeleteMails").Value);
			Assert.Equal(1m, Ui.Find<NumericUpDown>(oForm, "nuExtMailExpiryDays").Value);
			CheckBox chkInternal = Ui.Find<CheckBox>(oForm, "chkAllowInternalMail"), chkExternal = Ui.Find<CheckBox>(oForm, "chkAllowExternalMail"),
				chkSms = Ui.Find<CheckBox>(oForm, "chkAllowSMS");
			Button btnConfigure = Ui.Find<Button>(oForm, "btnConfigExternal");
			// The order is internal, external and SMS checked, then external enabled, then
			// Configure enabled.
			Assert.Equal(new[] { true, false, false, true, true }, new[] { chkInternal.Checked, chkExternal.Checked, chkSms.Checked, chkExternal.Enabled, btnConfigure.Enabled });

			// the boxes enable and disable each other
			chkExternal.Checked = true;
			// Unchecking internal mail clears and disables the external box and disables
			// Configure.
			chkInternal.Checked = false;
			Assert.Equal(new[] { false, false, false }, new[] { chkExternal.Checked, chkExternal.Enabled, btnConfigure.Enabled });
			// SMS alone is enough to enable Configure again.
			chkSms.Checked = true;
			Assert.True(btnConfigure.Enabled);
			chkInternal.Checked = true;
			// With internal mail back on, external mail can be enabled and checked again.
			chkExternal.Checked = true;
			Assert.True(chkExternal.Enabled);

			// Configure opens the system-wide notification settings
			Form oOpened = null;
			// The callback records the dialog and cancels it. Returning true tells Ui.Run the
			// dialog was answered.
			Ui.Run(() => btnConfigure.PerformClick(), DialogResult.OK, oDialog =>
			{
				oOpened = oDialog;
				Ui.Find<Button>(oDialog, "btncancel").PerformClick();
				return true;
			});
			Assert.IsType<frmExternalMailConfigure>(oOpened);

			// Clear empties the font boxes, Browse fills them from the font dialog
			Ui.Find<Button>(oForm, "btnClearFont").PerformClick();
			Assert.Equal(new[] { "", "", "" }, Texts(oForm, sFont));
			// Until three list boxes exist, the callback returns false, and Ui.Run offers the
			// dialog again on a later tick. Ordering by Left takes the lists as family, style and
			// size.
			Assert.Empty(Ui.Run(() => Ui.Find<Button>(oForm, "btnBrowseFont").PerformClick(), DialogResult.OK, oDialog =>
			{
				ListBox[] oLists = oDialog.Controls.OfType<ListBox>().OrderBy(l => l.Left).ToArray();
				if (oLists.Length != 3)
					return false;
				oLists[0].SelectedItem = "DejaVu Serif";
				oLists[1].SelectedItem = "Bold";
				oLists[2].SelectedItem = "12";
				// The OK button is found by its text, since the font dialog is not built from the
				// project's forms.
				oDialog.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
				return true;
			}));
			Assert.Equal(new[] { "DejaVu Serif", "Bold", "12" }, Texts(oForm, sFont));

			Ui.Find<TextBox>(oForm, "txtMailOnDocumentRevision").Text = "Revised: <DOC_NO>";
			Ui.Find<NumericUpDown>(oForm, "nuExtMailExpiryDays").Value = 14;
			Ui.Find<CheckBox>(oForm, "chkDeleteMail").Checked = true;
			// Both toggled boxes and the new expiry days go to the database only through this
			// Save.
			Save(oForm, oTools);
			// Disposing the host window also disposes the page inside it.
			oForm.Parent.Dispose();
			Assert.Equal("Revised: <DOC_NO>", Db.Scalar("SELECT DOC_REV_MAIL_MESSAGE FROM SYS_CONFIG"));
			Assert.Equal(new object[] { 1, 1, 1, 14, "DejaVu Serif", "Bold", "12" },
				Db.Query("SELECT ALLOW_INTERNAL_MAIL, ALLOW_EXTERNAL_MAIL, ALLOW_SMS, EXT_MAIL_EXPIRY_DAYS, FONT, FONT_STYLE, FONT_SIZE FROM CONFIG_MAIL").Rows[0].ItemArray);
			// Checking chkDeleteMail pushes the page's 30 days into USER_MSTR; four rows are
			// expected to carry it.
			Assert.Equal(4L, Db.Scalar("SELECT count(*) FROM USER_MSTR WHERE AUTO_MAIL_DEL_DAYS = 30"));

			// Reopening checks that Load reads back every saved value.
			oForm = OpenSettings(oTools);
			Assert.Equal("Revised: <DOC_NO>", Ui.Find<TextBox>(oForm, "txtMailOnDocumentRevision").Text);
			Assert.Equal(new[] { "DejaVu Serif", "Bold", "12" }, Texts(oForm, sFont));
			Assert.Equal(14m, Ui.Find<NumericUpDown>(oForm, "nuExtMailExpiryDays").Value);
			Assert.True(Ui.Find<CheckBox>(oForm, "chkAllowExternalMail").Checked && Ui.Find<CheckBox>(oForm, "chkAllowSMS").Checked);
			oForm.Parent.Dispose();
		}

		[Fact]
		public void HyperlinkIsShownSavedOnOkAndKeptOnCancel()
		{
			Shared.Tools oTools = Db.Reset("admin");
			Db.Exec("UPDATE CONFIG_MAIL SET EXT_MAIL_HYPERLINK = 'http://wrench.example/mail'");
			frmMailSettings oForm = OpenSettings(oTools);
			Button btnHyperlink = Ui.Find<Button>(oForm, "btnConfigureHyperlink");
			string sShown = null;
			// The callback ignores other windows. It records the text the dialog showed, types a
			// new one and presses the named button.
			Func<string, string, Func<Form, bool>> Answer = (sText, sButton) => oDialog =>
			{
				if (!(oDialog is frmConfigureLink))
					return false;
				TextBox txtHyperlink = Ui.Find<TextBox>(oDialog, "txtHyperlink");
				sShown = txtHyperlink.Text;
				txtHyperlink.Text = sText;
				Ui.Find<Button>(oDialog, sButton).PerformClick();
				return true;
			};
			// The link is written by the dialog's OK alone, with no Save of the page, and the
			// embedded quote is stored as typed.
			Assert.Empty(Ui.Run(() => btnHyperlink.PerformClick(), DialogResult.OK, Answer("http://wrench.example/o'mail", "btnOk")));
			Assert.Equal("http://wrench.example/mail", sShown);
			Assert.Equal("http://wrench.example/o'mail", Db.Scalar("SELECT EXT_MAIL_HYPERLINK FROM CONFIG_MAIL WHERE ID = 1"));

			// Cancel leaves the stored link alone, and the dialog shows the value saved by the
			// previous OK.
			Assert.Empty(Ui.Run(() => btnHyperlink.PerformClick(), DialogResult.OK, Answer("changed", "btnCancel")));
			Assert.Equal("http://wrench.example/o'mail", sShown);
			Assert.Equal("http://wrench.example/o'mail", Db.Scalar("SELECT EXT_MAIL_HYPERLINK FROM CONFIG_MAIL WHERE ID = 1"));
			oForm.Parent.Dispose();
		}

		[Fact]
		public void SystemNotificationsFollowTheRulesAndAreStoredByAnAdminOnly()
		{
			Shared.Tools oTools = Db.Reset("admin");
			frmExternalMailConfigure oForm = Ui.Show(new frmExternalMailConfigure(ref oTools, 1, 1, 0, 0, 1));
			ComboBox cboModule = Ui.Find<ComboBox>(oForm, "cboModuleName");
			Assert.Equal(new[] { "Mail", "Document", "Transmittal", "Minutes of Meeting" }, cboModule.Items.Cast<DataRowView>().Select(r => r["MODULE_NAME"].ToString()));
			// Choosing module 2 reloads the list with that module's two operations.
			cboModule.SelectedValue = 2;
			TreeList xtl = Ui.Find<TreeList>(oForm, "xtlActionPoint");
			string[] sCells = new[] { "SEND_INTR_MAIL", "SEND_MAIL", "IMMEDIATE_EXT_MAIL_REQD" };
			Assert.Equal(new[] { "Document Released", "Document Revised" }, xtl.Nodes.Cast<TreeListNode>().Select(n => n["OPERATION_NAME"].ToString()).OrderBy(n => n));
			// Every flag of operation 10 starts at 2, the greyed state.
			Assert.Equal(new object[] { 2, 2, 2 }, Row(xtl, 10, sCells));

			// internal mail off (grayed -> unchecked) turns external mail off; external on turns internal on
			Click(xtl, "tcIntrSendMail", RowOf(xtl, 10));
			Assert.Equal(new object[] { 0, 0, 0 }, Row(xtl, 10, sCells));
			Click(xtl, "tcSendMail", RowOf(xtl, 10));
			// Turning external mail on forces internal mail to 1 and leaves immediate mail at 0.
			Assert.Equal(new object[] { 1, 1, 0 }, Row(xtl, 10, sCells));
			Click(xtl, "tcApplyPrefix", RowOf(xtl, 10));
			Ui.Find<TextBox>(oForm, "txtPrefix").Text = "DMS :";
			// Apply stores the flags for both operations and the prefix into CONFIG_MAIL.
			// Operation 11 keeps its 2s, and ENABLE_SMS of operation 10 stays 2.
			Assert.Empty(Ui.Run(() => Ui.Find<Button>(oForm, "btnApply").PerformClick()));
			string sStored = "SELECT OPERATION_ID, MODULE_ID, ENABLE_INT_MAIL, ENABLE_EXT_MAIL, IMMEDIATE_EXT_MAIL_REQD, ENABLE_SMS, ENABLE_SUBJECT_PREFIX FROM MAIL_SETTINGS_SYS ORDER BY 1";
			Assert.Equal(new[] { "10 2 1 1 0 2 1", "11 2 2 2 2 2 2" }, Db.Query(sStored).Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)));
			Assert.Equal("DMS :", Db.Scalar("SELECT SUBJECT_PREFIX FROM CONFIG_MAIL"));

			// the settings are not stored: OK says so and keeps the window, and the prefix stays as it was
			Db.Exec("ALTER TABLE MAIL_SETTINGS_USR RENAME TO MSU");
			Ui.Find<TextBox>(oForm, "txtPrefix").Text = "X :";
			Assert.Contains("mail_settings_usr", Ui.Run(() => Ui.Find<Button>(oForm, "btnOk").PerformClick()).Single());
			Assert.True(oForm.Visible);
			Assert.Equal("DMS :", Db.Scalar("SELECT SUBJECT_PREFIX FROM CONFIG_MAIL"));
			// The table name is restored so that the next OK can succeed.
			Db.Exec("ALTER TABLE MSU RENAME TO MAIL_SETTINGS_USR");

			// The click moves external mail of operation 10 from 1 to 2, the value stored below.
			Click(xtl, "tcSendMail", RowOf(xtl, 10));
			Assert.Empty(Ui.Run(() => Ui.Find<Button>(oForm, "btnOk").PerformClick()));
			// A successful OK hides the window.
			Assert.False(oForm.Visible);
			Assert.Equal(new[] { "10 2 1 2 0 2 1", "11 2 2 2 2 2 2" }, Db.Query(sStored).Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)));

			// a login that is not an admin sees them read-only
			Shared.Tools oAlice = new Shared.Tools("alice");
			oForm = Ui.Show(new frmExternalMailConfigure(ref oAlice, 1, 1, 0, 0, 1));
			Ui.Find<ComboBox>(oForm, "cboModuleName").SelectedValue = 2;
			xtl = Ui.Find<TreeList>(oForm, "xtlActionPoint");
			Click(xtl, "tcSendMail", RowOf(xtl, 10));
			// The click left the stored values 1, 2, 0 unchanged.
			Assert.Equal(new object[] { 1, 2, 0 }, Row(xtl, 10, sCells));
			Assert.False(Ui.Find<Button>(oForm, "btnApply").Enabled || Ui.Find<Button>(oForm, "btnOk").Enabled);
			oForm.Close();

			// the start without a mail configuration says so and opens nothing
			Db.Exec("DELETE FROM CONFIG_MAIL");
			// Main is expected to return 1 here.
			Assert.Equal(1, Start.Program.Main(new[] { "--login", "admin", "notifications" }));
		}

		[Fact]
		public void MyNotificationsHonourTheSystemAndAreStoredForTheLoginOnly()
		{
			Shared.Tools oTools = Db.Reset("alice");
			// System rows: operation 10 has external mail 0, so it is off system-wide, and
			// operation 11 has every flag at 2. The user row belongs to another login.
			Db.Exec("INSERT INTO MAIL_SETTINGS_SYS VALUES (10, 'Document Released', 2, 1, 0, 0, 2, 2), (11, 'Document Revised', 2, 2, 2, 2, 2, 2);" +
				"INSERT INTO MAIL_SETTINGS_USR VALUES ('bob', 11, 1, 1, 1)");
			frmExternalMailConfigure oForm = new frmExternalMailConfigure(ref oTools, 1, 1, 0, 1, 0);
			// The login is set before Ui.Show so that it is in place when Load runs.
			oForm.sCurrentLoginName = "alice";
			Ui.Show(oForm);
			Ui.Find<ComboBox>(oForm, "cboModuleName").SelectedValue = 2;
			TreeList xtl = Ui.Find<TreeList>(oForm, "xtlActionPoint");
			string[] sCells = new[] { "SEND_INTR_MAIL", "SEND_MAIL", "SYS_ENABLE_EXT_MAIL" };
			Assert.Equal(2, xtl.Nodes.Count);
			// The login has no user rows, so both operations show 2 for its own mail flags, and
			// operation 10 shows the system's 0 for external mail.
			Assert.Equal(new[] { new object[] { 2, 2, 0 }, new object[] { 2, 2, 2 } }, new[] { Row(xtl, 10, sCells), Row(xtl, 11, sCells) });

			Click(xtl, "tcIntrSendMail", RowOf(xtl, 11));
			// Internal off takes external off with it, while the system column keeps its 2.
			Assert.Equal(new object[] { 0, 0, 2 }, Row(xtl, 11, sCells));

			// external mail of "Document Released" is off system-wide: greyed, and a click changes nothing
			Assert.Equal(Color.LightGray.ToArgb(), Back(xtl, "tcSendMail", RowOf(xtl, 10)));
			Assert.NotEqual(Color.LightGray.ToArgb(), Back(xtl, "tcIntrSendMail", RowOf(xtl, 10)));
			Click(xtl, "tcSendMail", RowOf(xtl, 10));
			Assert.Equal(new object[] { 2, 2, 0 }, Row(xtl, 10, sCells));

			// OK writes a row per operation for this login alone. The other login's row keeps 1 1
			// 1.
			Assert.Empty(Ui.Run(() => Ui.Find<Button>(oForm, "btnOk").PerformClick()));
			Assert.Equal(new[] { "alice 10 2 2 2", "alice 11 0 0 2", "bob 11 1 1 1" },
				Db.Query("SELECT * FROM MAIL_SETTINGS_USR ORDER BY 1, 2").Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)));
		}
	}
}
