/*
 * Form listing the logged-in user's mail rules, each sending mail from one sender login to one of
 * the user's non-fixed folders, and letting the user add or remove rules. Load runs FillGrid,
 * GetUserDetails and GetFolderDetails in that order and stops at the first negative result. Most
 * helpers return 1 on success, or -1 with the message in their ref string, and log exceptions
 * instead of rethrowing them. Add checks the two combos, refuses a sender who already has a rule
 * to a folder of this user, takes the highest RULE_ID plus one, inserts, and appends a matching
 * row to the grid's data. Remove deletes the first selected node's rule in the database, then
 * removes that node. The fields iRet, sSQL, sErr and oDs are shared by all methods and overwritten
 * by each call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Mail
{
	public class frmMsgRule : System.Windows.Forms.Form
	{
		private Shared.Tools oTools;
		private DataSet oDs;
		/// <summary>
		/// Data behind the tree list. FillGrid loads it, and btnAdd appends rows to its first table
		/// so the grid shows a new rule without a reload.
		/// </summary>
		private DataSet oDsMailRuleDetails;
		private string[] sSQL;
		private string[] sStatus;
		private int iRet;
		/// <summary>
		/// Filled by GetRuleID and then used in both the INSERT and the new grid row.
		/// </summary>
		private int iNewRuleId;
		private string sErr;
		/// <summary>
		/// Error text for the Load chain; the button handlers use sErr instead.
		/// </summary>
		private string rsErr;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cmbFromUser;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnClose;
		private DevExpress.XtraTreeList.TreeList xtlMailRuleDetails;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn3;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn4;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn5;
		private System.Windows.Forms.ComboBox cmbFolder;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.GroupBox groupBox1;


		// Required designer variable.
		private System.ComponentModel.Container components = null;

		public frmMsgRule(ref Shared.Tools roTools)
		{
			InitializeComponent();
			oTools = roTools;
		}

		/// <summary>
		/// An exception or a negative step result ends the chain. Its message is shown only if not
		/// empty.
		/// </summary>
		private void frmMsgRule_Load(object sender, System.EventArgs e)
		{
			iRet = -1;
			try
			{

				iRet = FillGrid(ref rsErr);
				if (iRet < 0)
				{
					throw new Exception(rsErr);
				}

				iRet = GetUserDetails(ref rsErr);
				if (iRet < 0)
				{
					throw new Exception(rsErr);
				}

				iRet = GetFolderDetails(ref rsErr);
				if (iRet < 0)
				{
					throw new Exception(rsErr);
				}

				Shared.CWEIManager oCWEIManager = null;
				object oForm = null;
				oCWEIManager = new Shared.CWEIManager(ref oTools);
				oForm = this;
				string errorMessage = string.Empty;

				if (oCWEIManager.Initialise(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref oForm, ref errorMessage) != 1)
				{
					// Call failed
				}
			}
			catch (Exception ex)
			{
				try
				{
					oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Mail");
				}
				catch (Exception) { }
				iRet = -1;
				rsErr = ex.Message;
			}

			if (iRet < 0)
			{
				if (rsErr != "")
				{
					MessageBox.Show(rsErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
		}

		private int FillGrid(ref string rsErr)
		{
			sSQL = new string[1];
			iRet = -1;
			oDs = new DataSet();
			try
			{
				// The selected column names match the FieldName of each tree list column, so the
				// grid binds by name.
				sSQL[0] = "*,SELECT MAIL_FOLDER_MSTR.FOLDER_NAME,MAIL_RULES.FROM_LOGIN,MAIL_RULES.CREATED_BY, MAIL_RULES.RULE_ID, MAIL_FOLDER_MSTR.FOLDER_ID " +
				"FROM MAIL_RULES INNER JOIN MAIL_FOLDER_MSTR ON MAIL_RULES.FOLDER_ID = MAIL_FOLDER_MSTR.FOLDER_ID " +
				"WHERE (MAIL_RULES.CREATED_BY =  N'" + oTools.CompileSQL(oTools.LoginName.ToString()) + "')";

				iRet = oTools.GetData(
				   oTools.Native,
				   sSQL,
				   ref oDsMailRuleDetails,
				   ref sErr);

				if (iRet < 0)
				{
					iRet = -1;
					throw new Exception(sErr);
				}
				xtlMailRuleDetails.DataSource = oDsMailRuleDetails.Tables[0].DefaultView;
				xtlMailRuleDetails.KeyFieldName = "RULe_ID";
			}

			catch (Exception e1)
			{
				try
				{
					oTools.ErrorLog(e1.ToString(), e1.Message, "", this.Name, "Mail");
				}
				catch (Exception) { }
				rsErr = e1.Message;
				iRet = -1;
				return iRet;
			}
			iRet = 1;
			return iRet;
		}

		private int GetUserDetails(ref string rsErr)
		{
			sSQL = new string[1];
			oDs = new DataSet();

			iRet = -1;

			try
			{
				// DisplayMember and ValueMember are both LOGIN_NAME, so the combo's Text and
				// SelectedValue hold the same login.
				sSQL[0] = "*,SELECT LOGIN_NAME, USER_NAME FROM USER_MSTR ORDER BY USER_NAME";

				iRet = oTools.GetData ( 
					oTools.Native,
					sSQL,
					ref oDs,
					ref sErr);
				if (iRet < 0)
				{
					throw new System.Exception( oTools.GetMessage("Error in getting User Details", 1000036, true) + sErr);
				}
				cmbFromUser.DataSource = oDs.Tables[0] ;
				cmbFromUser.DisplayMember = "LOGIN_NAME";
				cmbFromUser.ValueMember = "LOGIN_NAME";
			}
			catch (Exception e)
			{
				try
				{
					oTools.ErrorLog(e.ToString(), e.Message, "", this.Name, "Mail");
				}
				catch (Exception) { }
				iRet = -1;
				rsErr =e.Message;
				return iRet;
			}
			iRet = 1;
			return iRet;
		}

		private int GetFolderDetails(ref string rsErr)
		{
			sSQL = new string[1];
			iRet = -1;
			oDs = new DataSet();

			try
			{
				// Only non-fixed folders owned by this login are offered. FOLDER_ID is the combo
				// value that btnAdd writes into the rule.
				sSQL[0] ="*,SELECT FOLDER_NAME, FOLDER_ID FROM MAIL_FOLDER_MSTR " +
									"WHERE (IS_FIXED = 0) AND (CREATED_BY = N'"+ oTools.CompileSQL(oTools.LoginName)+"')";

				iRet = oTools.GetData ( 
					oTools.Native,
					sSQL,
					ref oDs,
					ref rsErr);
				if (iRet < 0)
				{
					throw new System.Exception( oTools.GetMessage("Error in getting Folder Details", 1000037, true) + rsErr);

				}
				cmbFolder.DataSource = oDs.Tables[0] ;
				cmbFolder.DisplayMember = "FOLDER_NAME";
				cmbFolder.ValueMember = "FOLDER_ID";
			}
			catch (Exception e)
			{
				try
				{
					oTools.ErrorLog(e.ToString(), e.Message, "", this.Name, "Mail");
				}
				catch (Exception) { }
				rsErr = e.Message;
				iRet = -1;
				return iRet;
			}

			iRet = 1;
			return iRet;
		}

		/// <summary>
		/// The next id is the highest RULE_ID over all rules plus one: an empty table gives 0+1 =
		/// 1, a maximum of 12 gives 13. Unlike the other helpers it passes on GetData's own result,
		/// not 1.
		/// </summary>
		private int GetRuleID(ref int iNewRuleId, ref string sErr)
		{
			sSQL = new string[1];
			iRet = -1;

			try
			{
				sSQL[0] = "*,SELECT ISNULL(max(RULE_ID),0) FROM MAIL_RULES ";
				iRet = oTools.GetData ( 
					oTools.Native,
					sSQL,
					ref oDs,
					ref sErr);

				if (iRet < 0)
				{
					throw new System.Exception( oTools.GetMessage("Error in getting new Rule ID", 1000038, true) + sErr);
				}

				if (oDs.Tables[0].Rows[0][0] == System.DBNull.Value)
				{
					iNewRuleId = 1;
				}
				else
				{
					iNewRuleId = Convert.ToInt32(oDs.Tables[0].Rows[0][0].ToString()) + 1;
				}
			}

			catch (Exception e1)
			{
				try
				{
					oTools.ErrorLog(e1.ToString(), e1.Message, "", this.Name, "Mail");
				}
				catch (Exception) { }
				sErr = e1.Message;
				iRet = -1;
			}
			return iRet;
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.Close();
			}

			catch (Exception ex)
			{
				try
				{
					oTools.ErrorLog(ex.ToString(), ex.Message, "btnClose_Click", this.Name, "Mail");
				}
				catch (Exception) { }
			}
		}

		/// <summary>
		/// Every failure comes out through sErr, and the block at the end shows it once.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			sSQL = new string[1];
			sStatus = new string[1];
			iRet = -1;
			sErr = "";

			try
			{

				//Check if  combo box value is present
				if (cmbFromUser.Text == "" || cmbFolder.Text == "")
				{
					iRet = -1;
					sErr = WMsg.MsgManager.GetMessage("M_6683");
					if (sErr != "")
					{
						MessageBox.Show(sErr, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
					}
					return;
				}

				//Check if user is already assigned to another folder
				int Reccount = 0;
				// Runs before an id is taken, so a refused sender leaves MAIL_RULES untouched.
				iRet = CheckUserAssignedToAnotherFolder(ref Reccount, ref sErr);
				if (iRet < 0)
				{
					throw new System.Exception(sErr);
				}

				// A sender may have only one rule per owner's folders; the error path shows this
				// text.
				if (Reccount > 0)
				{
					throw new System.Exception("User is already assigned to a folder.");
				}

				//Get Rule ID
				iRet = GetRuleID(ref iNewRuleId, ref sErr);
				if (iRet < 0)
				{
					throw new Exception(sErr);
				}

				//Insert Mail Rule
				sSQL[0] = "INSERT INTO MAIL_RULES (FROM_LOGIN, CREATED_BY, RULE_ID, FOLDER_ID) " +
				   "VALUES ( N'" + oTools.CompileSQL(cmbFromUser.SelectedValue.ToString()) +
				   "', N'" + oTools.CompileSQL(oTools.LoginName) +
				   "'," + iNewRuleId + "," + Convert.ToInt32(cmbFolder.SelectedValue.ToString()) + ")";

				// The row values come from SelectedValue, so the login and folder id are those of
				// the chosen items, not their displayed text.
				iRet = oTools.ExecuteSQL(
					oTools.Native,
					sSQL,
					ref sStatus,
					ref sErr);

				if (iRet == -1)
				{
					throw new Exception(sErr);
				}

				//Update the Grid
				DataRow dr = oDsMailRuleDetails.Tables[0].NewRow();
				// Column names match the FillGrid query so the new row lines up with loaded ones.
				dr["FOLDER_NAME"] = cmbFolder.Text.Trim().ToString();
				dr["FROM_LOGIN"] = cmbFromUser.Text.Trim().ToString();
				dr["CREATED_BY"] = oTools.LoginName;
				dr["RULE_ID"] = iNewRuleId;
				dr["FOLDER_ID"] = Convert.ToInt32(cmbFolder.SelectedValue.ToString());

				oDsMailRuleDetails.Tables[0].Rows.Add(dr);
				// Marks the appended row as unchanged, since it is already in the database.
				oDsMailRuleDetails.AcceptChanges();
				xtlMailRuleDetails.Refresh();
				iRet = 1;
			}
			catch (Exception e1)
			{
				try
				{
					oTools.ErrorLog(e1.ToString(), e1.Message, "", this.Name, "Mail");
				}
				catch (Exception) { }
				sErr = e1.Message;
				iRet = -1;
			}
			// iRet stays -1 on every failure; an empty message shows no box.
			if (iRet < 0 && sErr != "")
			{
				MessageBox.Show(sErr, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
			}
		}


		/// <summary>
		/// Counts rules whose FROM_LOGIN equals the chosen sender and whose folder was created by
		/// this login. Text can stand for the login because both combo members are LOGIN_NAME.
		/// Reccount keeps the caller's value when no row comes back.
		/// </summary>
		private int CheckUserAssignedToAnotherFolder(ref int Reccount, ref string sErr)
		{
			iRet = -1;
			DataSet oDs = new DataSet();
			try
			{

				sSQL = new string[1];
				sSQL[0] = "*, " +
									"SELECT count(*) FROM MAIL_RULES INNER JOIN MAIL_FOLDER_MSTR ON " +
									"MAIL_RULES.FOLDER_ID = MAIL_FOLDER_MSTR.FOLDER_ID " +
									"WHERE (MAIL_FOLDER_MSTR.CREATED_BY =  N'" + oTools.CompileSQL(oTools.LoginName) + "')" +
									"AND (MAIL_RULES.FROM_LOGIN =  N'" + oTools.CompileSQL(cmbFromUser.Text.ToString()) + "')";

				iRet = oTools.GetData (
					oTools.Native,
					sSQL,
					ref oDs,
					 ref sErr);

				if (iRet < 0) throw new Exception(sErr);
				if (oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
				{
					Reccount = Convert.ToInt32(oDs.Tables[0].Rows[0][0].ToString()) ;
				}

				iRet = 1;
			}
			catch (Exception e1)
			{
				try
				{
					oTools.ErrorLog(e1.ToString(), e1.Message, "", this.Name, "Mail");
				}
				catch (Exception) { }
				iRet = -1;
				sErr = e1.Message;
				return iRet;
			}
			return iRet;
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			try
			{
				// An empty selection raises a localised message, which the end of the handler
				// shows.
				if (xtlMailRuleDetails.Selection.Count == 0)
				{
					throw new Exception(oTools.GetMessage("No items selected for deletion."
						, 1000041, true));
				}

				// Button2 makes No the default answer, so pressing Enter deletes nothing.
				if (MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_229")
					, 1000042, true), oTools.ApplicationName
					, System.Windows.Forms.MessageBoxButtons.YesNo
					, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					sSQL = new string[1];
					sStatus = new string[1];
					sSQL[0] = "DELETE FROM MAIL_RULES WHERE (RULE_ID = " + Convert.ToInt32(xtlMailRuleDetails.Selection[0]["RULE_ID"].ToString()) + ")";
					iRet = oTools.ExecuteSQL(oTools.Native, sSQL, ref sStatus, ref sErr);

					if (iRet == -1)
					{
						throw new Exception(oTools.GetMessage("Error in removing mail rule"
							, 1000043, true) + sErr);
					}

					//Update Grid
					xtlMailRuleDetails.DeleteNode(xtlMailRuleDetails.Selection[0]);

					// Ends any edit in progress so the grid shows the removed node.
					xtlMailRuleDetails.EndCurrentEdit();
					xtlMailRuleDetails.Refresh();
				}
				// Also reached when the user answers No, which counts as success and shows
				// nothing.
				iRet = 1;
			}

			catch (Exception e1)
			{
				try
				{
					oTools.ErrorLog(e1.ToString(), e1.Message, "", this.Name, "Mail");
				}
				catch (Exception) { }
				sErr = e1.Message;
				iRet = -1;
			}
			if (iRet < 0 && sErr != "")
			{
				MessageBox.Show(sErr, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
			}
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMsgRule));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.cmbFromUser = new System.Windows.Forms.ComboBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.xtlMailRuleDetails = new DevExpress.XtraTreeList.TreeList();
			this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn3 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn4 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn5 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.cmbFolder = new System.Windows.Forms.ComboBox();
			this.btnRemove = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			((System.ComponentModel.ISupportInitialize)(this.xtlMailRuleDetails)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// cmbFromUser
			// 
			this.cmbFromUser.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFromUser.FormattingEnabled = true;
			resources.ApplyResources(this.cmbFromUser, "cmbFromUser");
			this.cmbFromUser.Name = "cmbFromUser";
			// 
			// btnAdd
			// 
			resources.ApplyResources(this.btnAdd, "btnAdd");
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnClose
			// 
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.Name = "btnClose";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// xtlMailRuleDetails
			// 
			this.xtlMailRuleDetails.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1,
            this.treeListColumn2,
            this.treeListColumn3,
            this.treeListColumn4,
            this.treeListColumn5});
			resources.ApplyResources(this.xtlMailRuleDetails, "xtlMailRuleDetails");
			this.xtlMailRuleDetails.Name = "xtlMailRuleDetails";
			this.xtlMailRuleDetails.OptionsBehavior.Editable = false;
			this.xtlMailRuleDetails.OptionsSelection.MultiSelect = true;
			this.xtlMailRuleDetails.OptionsView.ShowRoot = false;
			// 
			// treeListColumn1
			// 
			resources.ApplyResources(this.treeListColumn1, "treeListColumn1");
			this.treeListColumn1.FieldName = "FOLDER_NAME";
			this.treeListColumn1.Name = "treeListColumn1";
			// 
			// treeListColumn2
			// 
			resources.ApplyResources(this.treeListColumn2, "treeListColumn2");
			this.treeListColumn2.FieldName = "FROM_LOGIN";
			this.treeListColumn2.Name = "treeListColumn2";
			// 
			// treeListColumn3
			// 
			resources.ApplyResources(this.treeListColumn3, "treeListColumn3");
			this.treeListColumn3.FieldName = "CREATED_BY";
			this.treeListColumn3.Name = "treeListColumn3";
			// 
			// treeListColumn4
			// 
			resources.ApplyResources(this.treeListColumn4, "treeListColumn4");
			this.treeListColumn4.FieldName = "RULE_ID";
			this.treeListColumn4.Name = "treeListColumn4";
			// 
			// treeListColumn5
			// 
			resources.ApplyResources(this.treeListColumn5, "treeListColumn5");
			this.treeListColumn5.FieldName = "FOLDER_ID";
			this.treeListColumn5.Name = "treeListColumn5";
			// 
			// cmbFolder
			// 
			this.cmbFolder.DisplayMember = "FOLDER_NAME";
			this.cmbFolder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFolder.FormattingEnabled = true;
			resources.ApplyResources(this.cmbFolder, "cmbFolder");
			this.cmbFolder.Name = "cmbFolder";
			this.cmbFolder.ValueMember = "FOLDER_ID";
			// 
			// btnRemove
			// 
			resources.ApplyResources(this.btnRemove, "btnRemove");
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.cmbFolder);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.cmbFromUser);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// frmMsgRule
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.xtlMailRuleDetails);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnAdd);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmMsgRule";
			this.Load += new System.EventHandler(this.frmMsgRule_Load);
			((System.ComponentModel.ISupportInitialize)(this.xtlMailRuleDetails)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
