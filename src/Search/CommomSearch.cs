/*
 * Lets the user pick users from USER_MSTR in a checked list and merges the choice into the
 * caller's table by setting each row's ROW_STATUS. List item i matches user row i because both
 * follow the query order, and caller rows are found by trimmed login name. After the merge each
 * caller row has a status and all changes are accepted.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Search
{
	/// <summary>
	/// The client's searches; the Mail module uses the user search only.
	/// </summary>
	public class CommomSearch
	{
		private Shared.Tools oTools;

		public CommomSearch(ref Shared.Tools roTools)
		{
			oTools = roTools;
		}

		/// <summary>
		/// Lists the users with the rows of roDs not marked 'D' ticked. OK: newly ticked users are added with
		/// ROW_STATUS 'N', unticked rows get 'D', kept rows keep their status or get 'O'; returns 1.
		/// Cancel returns -1 with rsErr empty. The forms ask for a multiple choice (bSingleSelect false).
		/// </summary>
		public int Get_SelectUsers(ref DataSet roDs, ref string rsErr, bool bSingleSelect, object oFilter)
		{
			DataSet oDsUsers = null;
			rsErr = "";
			try
			{
				if (oTools.GetData(oTools.Native, new string[] { "*,SELECT LOGIN_NAME, USER_NAME FROM USER_MSTR ORDER BY USER_NAME" }, ref oDsUsers, ref rsErr) < 0)
					return -1;
				// roDs must already hold a table with LOGIN_NAME and USER_NAME columns; ROW_STATUS
				// is added if missing.
				DataTable oDt = roDs.Tables[0];
				if (!oDt.Columns.Contains("ROW_STATUS"))
					oDt.Columns.Add("ROW_STATUS", typeof(string));

				using (frmSelectUsers oForm = new frmSelectUsers())
				{
					foreach (DataRow oUser in oDsUsers.Tables[0].Rows)
					{
						DataRow oRow = FindRow(oDt, oUser["LOGIN_NAME"].ToString());
						// A user is pre-ticked when the caller's table has a row for them that is
						// not marked "D".
						oForm.clbUsers.Items.Add(oUser["USER_NAME"] + " (" + oUser["LOGIN_NAME"] + ")", oRow != null && oRow["ROW_STATUS"].ToString() != "D");
					}
					// Cancel leaves the rows as they were, apart from a ROW_STATUS column that may
					// have been added.
					if (oForm.ShowDialog() != DialogResult.OK)
						return -1;

					for (int i = 0; i < oDsUsers.Tables[0].Rows.Count; i++)
					{
						DataRow oUser = oDsUsers.Tables[0].Rows[i];
						DataRow oRow = FindRow(oDt, oUser["LOGIN_NAME"].ToString());
						bool bTicked = oForm.clbUsers.GetItemChecked(i);
						// Examples: a ticked user with no row is added as "N"; a "D" row ticked
						// again becomes "O"; an "N" row that stays ticked keeps "N"; any row
						// unticked becomes "D".
						if (oRow == null && bTicked)
						{
							oRow = oDt.NewRow();
							oRow["LOGIN_NAME"] = oUser["LOGIN_NAME"].ToString();
							oRow["USER_NAME"] = oUser["USER_NAME"].ToString();
							oRow["ROW_STATUS"] = "N";
							oDt.Rows.Add(oRow);
						}
						else if (oRow != null && !bTicked)
							oRow["ROW_STATUS"] = "D";
						else if (oRow != null && oRow["ROW_STATUS"].ToString() == "D")
							oRow["ROW_STATUS"] = "O";
					}
				}
				// Rows never set above, including those whose login is not in USER_MSTR, get "O"
				// if they have no status.
				foreach (DataRow oRow in oDt.Rows)
				{
					if (oRow["ROW_STATUS"] == DBNull.Value)
						oRow["ROW_STATUS"] = "O";
				}
				// AcceptChanges leaves every row Unchanged, so callers must read ROW_STATUS rather
				// than RowState to see what changed.
				roDs.AcceptChanges();
			}
			catch (Exception ex)
			{
				rsErr = ex.Message;
				oTools.ErrorLog(ex.ToString(), ex.Message, "Get_SelectUsers", "CommomSearch", "Search");
				return -1;
			}
			return 1;
		}

		private static DataRow FindRow(DataTable oDt, string sLogin)
		{
			foreach (DataRow oRow in oDt.Rows)
			{
				// Only the stored login is trimmed before comparing; the first match wins.
				if (oRow["LOGIN_NAME"].ToString().Trim() == sLogin)
					return oRow;
			}
			return null;
		}

		/// <summary>
		/// The user search dialog: every user with a check box
		/// </summary>
		internal class frmSelectUsers : Form
		{
			internal CheckedListBox clbUsers;
			internal Button btnOk;
			internal Button btnCancel;

			public frmSelectUsers()
			{
				InitializeComponent();
			}

			private void InitializeComponent()
			{
				this.clbUsers = new CheckedListBox();
				this.btnOk = new Button();
				this.btnCancel = new Button();
				this.SuspendLayout();
				//
				// clbUsers
				//
				this.clbUsers.Name = "clbUsers";
				this.clbUsers.CheckOnClick = true;
				this.clbUsers.IntegralHeight = false;
				this.clbUsers.Location = new Point(12, 12);
				this.clbUsers.Size = new Size(296, 250);
				this.clbUsers.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				this.clbUsers.TabIndex = 0;
				//
				// btnOk
				//
				this.btnOk.Name = "btnOk";
				this.btnOk.Text = "OK";
				this.btnOk.DialogResult = DialogResult.OK;
				this.btnOk.Location = new Point(152, 272);
				this.btnOk.Size = new Size(75, 25);
				this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
				this.btnOk.TabIndex = 1;
				//
				// btnCancel
				//
				this.btnCancel.Name = "btnCancel";
				this.btnCancel.Text = "Cancel";
				this.btnCancel.DialogResult = DialogResult.Cancel;
				this.btnCancel.Location = new Point(233, 272);
				this.btnCancel.Size = new Size(75, 25);
				this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
				this.btnCancel.TabIndex = 2;
				//
				// frmSelectUsers
				//
				this.AcceptButton = this.btnOk;
				this.CancelButton = this.btnCancel;
				this.ClientSize = new Size(320, 309);
				this.Controls.Add(this.clbUsers);
				this.Controls.Add(this.btnOk);
				this.Controls.Add(this.btnCancel);
				this.MinimizeBox = false;
				this.MaximizeBox = false;
				this.ShowInTaskbar = false;
				this.StartPosition = FormStartPosition.CenterScreen;
				this.Name = "frmSelectUsers";
				this.Text = "Select Users";
				this.ResumeLayout(false);
			}
		}
	}
}
