/*
 * Drives the folder dialog, the mail rule form and the Tools data calls against a database rebuilt
 * by Db.Reset at the start of each test. Reset returns a Tools object for the given login, and the
 * forms take that object by ref. Each form is shown with Ui.Show so that its Load has run. Named
 * controls are found and clicked inside Ui.Run, which returns the texts of the message boxes
 * raised. Outcomes are checked on the form and again by querying the tables through Db.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Mail;
using Xunit;

namespace Tests
{
	public class AddFolderTests
	{
		/// <summary>
		/// The Tools object goes back through out because the test later reads from the same
		/// login's connection.
		/// </summary>
		private frmAddFolder Open(out Shared.Tools oTools)
		{
			oTools = Db.Reset("alice");
			return Ui.Show(new frmAddFolder(ref oTools));
		}

		[Fact]
		public void NewFolderIsStoredWithTheNextIdAndHandedBack()
		{
			Shared.Tools oTools;
			frmAddFolder oForm = Open(out oTools);
			Ui.Find<TextBox>(oForm, "txtFolderName").Text = "Projects";
			// An empty list of message texts means the add raised no warning.
			var oTexts = Ui.Run(() => Ui.Find<Button>(oForm, "btnUpdate").PerformClick());
			Assert.Empty(oTexts);
			Assert.Equal("Projects", oForm.FolderName);
			// The refusal test counts five folders after inserting one, so the sample data holds
			// four and the next id is 5.
			Assert.Equal(5, oForm.GFolderID);
			DataTable oDt = Db.Query("SELECT FOLDER_NAME, IS_FIXED, CREATED_BY FROM MAIL_FOLDER_MSTR WHERE FOLDER_ID = 5");
			Assert.Equal(new object[] { "Projects", 0, "alice" }, oDt.Rows[0].ItemArray);
		}

		[Fact]
		public void EmptyOrExistingNamesAreRefused()
		{
			Shared.Tools oTools;
			frmAddFolder oForm = Open(out oTools);
			// The row is inserted after Load has run. The later refusal of "Mine" shows that the
			// duplicate check sees rows added after the form opened.
			Db.Exec("INSERT INTO MAIL_FOLDER_MSTR VALUES (5, 'Mine', 0, 'alice')");
			TextBox txtName = Ui.Find<TextBox>(oForm, "txtFolderName");
			Button btnAdd = Ui.Find<Button>(oForm, "btnUpdate");
			txtName.Text = "  ";
			Assert.Equal(new[] { WMsg.MsgManager.GetMessage("M_78") }, Ui.Run(() => btnAdd.PerformClick()));
			// "Inbox" is never inserted here, so it comes from the sample data. StartsWith allows
			// text that follows the catalog message.
			foreach (string sName in new[] { "Mine", "Inbox" })
			{
				txtName.Text = sName;
				Assert.StartsWith(WMsg.MsgManager.GetMessage("M_884"), Ui.Run(() => btnAdd.PerformClick()).Single());
			}
			// Five rows, the four sample folders plus the insert, show that no refused name was
			// stored.
			Assert.Equal(5L, Db.Scalar("SELECT count(*) FROM MAIL_FOLDER_MSTR"));
			Assert.Null(oForm.FolderName);
		}
	}

	public class RuleTests
	{
		[Fact]
		public void RulesAreListedAddedAndRemoved()
		{
			Shared.Tools oTools = Db.Reset("alice");
			// Columns are rule id, FROM_LOGIN, CREATED_BY and FOLDER_ID. Only rule 1 and folder 5
			// belong to the current login.
			Db.Exec("INSERT INTO MAIL_FOLDER_MSTR VALUES (5, 'Projects', 0, 'alice'), (6, 'Other', 0, 'bob');" +
				"INSERT INTO MAIL_RULES VALUES (1, 'carol', 'alice', 5), (2, 'alice', 'bob', 6)");
			frmMsgRule oForm = Ui.Show(new frmMsgRule(ref oTools));
			var xtlRules = Ui.Find<DevExpress.XtraTreeList.TreeList>(oForm, "xtlMailRuleDetails");
			Assert.Equal(1, xtlRules.Nodes.Count);
			ComboBox cmbFolder = Ui.Find<ComboBox>(oForm, "cmbFolder");
			Assert.Equal(new[] { "Projects" }, cmbFolder.Items.Cast<DataRowView>().Select(r => r["FOLDER_NAME"].ToString()));

			// The new rule takes the folder selected in cmbFolder, whose only entry is folder 5.
			Ui.Find<ComboBox>(oForm, "cmbFromUser").SelectedValue = "bob";
			Button btnAdd = Ui.Find<Button>(oForm, "btnAdd");
			Assert.Empty(Ui.Run(() => btnAdd.PerformClick()));
			Assert.Equal(2, xtlRules.Nodes.Count);
			Assert.Equal(5, Db.Scalar("SELECT FOLDER_ID FROM MAIL_RULES WHERE FROM_LOGIN = 'bob' AND CREATED_BY = 'alice'"));

			// A second rule for the same sender is refused, and the table keeps its three rows.
			Assert.Equal(new[] { "User is already assigned to a folder." }, Ui.Run(() => btnAdd.PerformClick()));
			Assert.Equal(3L, Db.Scalar("SELECT count(*) FROM MAIL_RULES"));

			// both rows selected, the second focused: the first selected leaves the list and the table
			DataGridView oGrid = (DataGridView)xtlRules.Controls[0];
			// CurrentCell must be a visible cell, so the first visible cell of row 1 is used.
			oGrid.CurrentCell = oGrid.Rows[1].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			oGrid.Rows[0].Selected = true;
			// Yes answers the confirmation. Single() shows that this box, starting with the M_229
			// text, is the only one raised.
			var oTexts = Ui.Run(() => Ui.Find<Button>(oForm, "btnRemove").PerformClick(), DialogResult.Yes);
			Assert.StartsWith(WMsg.MsgManager.GetMessage("M_229"), oTexts.Single());
			Assert.Equal(new[] { "bob" }, xtlRules.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().Select(n => n["FROM_LOGIN"].ToString()));
			Assert.Equal("bob", Db.Scalar("SELECT FROM_LOGIN FROM MAIL_RULES WHERE CREATED_BY = 'alice'"));
			oForm.Close();
		}
	}

	public class ToolsTests
	{
		[Fact]
		public void SqlServerStatementsRunThroughTheStandIn()
		{
			Shared.Tools oTools = Db.Reset("admin");
			string[] sStatus = null;
			string sErr = "";
			// These statements are written in SQL Server syntax: IF EXISTS/ELSE, N'' literals and
			// doubled quotes. The second value puts N' and ISNULL( inside quotes, and it must come
			// back unchanged.
			string[] sSQL = {
				"IF NOT EXISTS (SELECT 1 FROM MAIL_RULES WHERE RULE_ID = 9) INSERT INTO MAIL_RULES VALUES (9, N'o''neil', N'N''x ISNULL(', 1) ELSE UPDATE MAIL_RULES SET FOLDER_ID = 2",
				"IF EXISTS (SELECT 1 FROM MAIL_RULES WHERE RULE_ID = 9) UPDATE MAIL_RULES SET FOLDER_ID = 3 WHERE RULE_ID = 9" };
			// ExecuteSQL returns 1 on success and fills one status entry per statement. The second
			// statement moves rule 9 from folder 1 to folder 3.
			Assert.Equal(1, oTools.ExecuteSQL(oTools.Native, sSQL, ref sStatus, ref sErr));
			Assert.Equal(2, sStatus.Length);
			DataSet oDs = null;
			// Each entry is "name,query". The "*" table is read by index and "RULES" by name.
			// ISNULL yields FOLDER_ID 3, and OUTER APPLY counts folders with an id above 3. That
			// count is a bigint, hence 1L.
			Assert.Equal(1, oTools.GetData(oTools.Native, new[] {
				"*,SELECT FROM_LOGIN, CREATED_BY, ISNULL(NULL, FOLDER_ID) AS F FROM MAIL_RULES",
				"RULES,SELECT R.RULE_ID, X.N FROM MAIL_RULES R OUTER APPLY (SELECT count(*) N FROM MAIL_FOLDER_MSTR WHERE FOLDER_ID > R.FOLDER_ID) X" }, ref oDs, ref sErr));
			Assert.Equal(new object[] { "o'neil", "N'x ISNULL(", 3 }, oDs.Tables[0].Rows[0].ItemArray);
			Assert.Equal(new object[] { 9, 1L }, oDs.Tables["RULES"].Rows[0].ItemArray);
		}

		[Fact]
		public void GetDataGivesANewDataSetEachCallAndTheErrorOnBadSql()
		{
			Shared.Tools oTools = Db.Reset("admin");
			string sErr = "";
			DataSet oDs = null;
			oTools.GetData(oTools.Native, new[] { "*,SELECT 1", "*,SELECT 2" }, ref oDs, ref sErr);
			DataSet oFirst = oDs;
			Assert.Equal(2, oFirst.Tables.Count);
			// The ref argument already holds the first DataSet, yet a new one comes back and the
			// old one keeps its two tables.
			oTools.GetData(oTools.Native, new[] { "*,SELECT 3" }, ref oDs, ref sErr);
			Assert.NotSame(oFirst, oDs);
			Assert.Single(oDs.Tables.Cast<DataTable>());
			Assert.Equal(2, oFirst.Tables.Count);

			string[] sStatus = null;
			// A row that must survive the failing batch below.
			Db.Exec("INSERT INTO MAIL_RULES VALUES (1, 'bob', 'admin', 1)");
			Assert.Equal(-1, oTools.GetData(oTools.Native, new[] { "*,SELECT * FROM NO_SUCH_TABLE" }, ref oDs, ref sErr));
			Assert.Contains("no_such_table", sErr);
			// The DELETE runs before the failing INSERT, yet one row remains, so the batch is
			// undone as a whole.
			Assert.Equal(-1, oTools.ExecuteSQL(oTools.Native, new[] { "DELETE FROM MAIL_RULES", "INSERT INTO NO_SUCH_TABLE VALUES (1)" }, ref sStatus, ref sErr));
			Assert.Equal(1L, Db.Scalar("SELECT count(*) FROM MAIL_RULES"));
		}
	}
}
