/*
 * Dialog in which the logged-in user names a new mail folder. Update checks the trimmed name
 * against the user's own folders and against fixed folders, takes the table-wide highest FOLDER_ID
 * plus one as the new id, and inserts the row. It then sets FolderName and GFolderID and hides the
 * form; Cancel sets them to an empty string and 0 and closes it. The Shared.Tools instance from
 * the constructor serves for localisation, queries, messages and error logging.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace Mail
{
	public class frmAddFolder : System.Windows.Forms.Form
	{
		private Shared.Tools oTools = null;
		private string sFolderName;
		private DataSet oDs;

		private int iRet;
		private int iFolderID;

		/// <summary>
		/// Id of the folder this dialog created, exposed through GFolderID; 0 after Cancel.
		/// </summary>
		private int gFolderID;

		/// <summary>
		/// Query batch for oTools; queries sent to GetData here start with "*," and statements sent
		/// to ExecuteSQL do not.
		/// </summary>
		private string[] sSQL;
		private string[] sStatus;
		private string sErr;
		private System.Windows.Forms.TextBox txtFolderName;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnUpdate;
		private System.Windows.Forms.Label lblFolderName;

		public string FolderName
		{
			get
			{
				return sFolderName;
			}
			set
			{
				sFolderName = value;
			}
		}
		public int GFolderID
		{
			get
			{
				return gFolderID;
			}

			set
			{
				gFolderID = value;
			}
		}

		// Required designer variable.
		private System.ComponentModel.Container components = null;

		public frmAddFolder(ref Shared.Tools roTools)
		{
			InitializeComponent();
			oTools = roTools;

		}

		/// <summary>
		/// A result other than 1 from CWEIManager.Initialise is ignored. A failure while logging is
		/// swallowed so the message box still appears.
		/// </summary>
		private void frmAddFolder_Load(object sender, System.EventArgs e)
		{
			try
			{
				oTools.Localize(this, Shared.Enumerators.FormID.Hotfolder_02);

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
				catch (Exception)
				{
				}
				MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_1004"), 1000088, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAddFolder));
			this.lblFolderName = new System.Windows.Forms.Label();
			this.txtFolderName = new System.Windows.Forms.TextBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnUpdate = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblFolderName
			// 
			resources.ApplyResources(this.lblFolderName, "lblFolderName");
			this.lblFolderName.Name = "lblFolderName";
			// 
			// txtFolderName
			// 
			resources.ApplyResources(this.txtFolderName, "txtFolderName");
			this.txtFolderName.Name = "txtFolderName";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnUpdate
			// 
			resources.ApplyResources(this.btnUpdate, "btnUpdate");
			this.btnUpdate.Name = "btnUpdate";
			this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
			// 
			// frmAddFolder
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.txtFolderName);
			this.Controls.Add(this.lblFolderName);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnUpdate);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAddFolder";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.frmAddFolder_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion		
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				FolderName ="" ;
				GFolderID = 0 ;
				this.Close();
			}
			
			catch(Exception ex)
			{
				try
				{
					oTools.ErrorLog(ex.ToString(),ex.Message, "btnCancel_Click", this.Name, "Mail");
				}
				catch (Exception)
				{
				}
			}
		}

		private void btnUpdate_Click(object sender, System.EventArgs e)
		{
			try
			{
				// When CompileSQL yields an empty string for the trimmed text, the else branch
				// shows M_78 and nothing is written.
				if(oTools.CompileSQL(txtFolderName.Text.Trim())!="")
				{
					iRet = -1;
					sSQL =new string[3];
					oDs = new DataSet();
					// Three queries in one batch; their results are read back as Tables[0], [1]
					// and [2] in this order.
					sSQL[0] ="*,SELECT count(FOLDER_NAME) FROM MAIL_FOLDER_MSTR where FOLDER_NAME =  N'" + oTools.CompileSQL(txtFolderName.Text.Trim().ToString()) +"' and CREATED_BY =  N'"+ oTools.CompileSQL(oTools.LoginName.Trim().ToString()) +"'";
					sSQL[1] ="*,SELECT ISNULL(max(FOLDER_ID),0) FROM MAIL_FOLDER_MSTR ";
					sSQL[2] ="*,SELECT count(FOLDER_NAME) FROM MAIL_FOLDER_MSTR where FOLDER_NAME =  N'" + oTools.CompileSQL(txtFolderName.Text.Trim().ToString()) +"'  and  IS_FIXED=1";
				
					iRet = oTools.GetData(oTools.Native,sSQL,ref oDs,ref sErr);
					if (iRet < 0)
					{
						throw new System.Exception(sErr);
					}

					// A folder of this name already created by this login: warn and stop before
					// any insert.
					if(Convert.ToInt32(oDs.Tables[0].Rows[0][0].ToString())!=0)
					{
						MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_884"), 1000010, true) + Environment.NewLine + sErr, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
						return;
					}
					// The name matches a fixed folder, whoever created it: also refused.
					if(Convert.ToInt32(oDs.Tables[2].Rows[0][0].ToString())!=0)
					{
						MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_884"), 1000010, true) + Environment.NewLine + sErr, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
						return;
					}
				

					// ISNULL already turns an empty table into 0, giving id 0+1 = 1; a highest id
					// of 7 gives 8.
					if(oDs.Tables[1].Rows[0][0] == System.DBNull.Value)
					{
						iFolderID=1;
					}
					else
					{
						iFolderID= Convert.ToInt32(oDs.Tables[1].Rows[0][0].ToString())+1;
					}

					sSQL =new string[1];
					// New folders are always stored with IS_FIXED 0 and the current login as
					// CREATED_BY.
					sSQL[0] = "INSERT INTO MAIL_FOLDER_MSTR (FOLDER_ID, FOLDER_NAME, IS_FIXED, CREATED_BY)" +
						"VALUES ("+iFolderID+", N'"+oTools.CompileSQL(txtFolderName.Text.Trim())+"',"+ 0 +", N'"+ oTools.CompileSQL(oTools.LoginName)+"')";

					iRet =oTools.ExecuteSQL(oTools.Native, sSQL,ref sStatus,ref sErr);

					if (iRet <0)
					{
						throw new System.Exception(sErr);
					}	
					FolderName = txtFolderName.Text.Trim() ;
					GFolderID = iFolderID ;
					// Hides rather than closes, after FolderName and GFolderID have been set to
					// the new folder.
					this.Hide();
				}
				else
				{
					MessageBox.Show(WMsg.MsgManager.GetMessage("M_78"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}

			}

			catch (Exception e1)
			{
				try
				{
					oTools.ErrorLog(e1.ToString(),e1.Message, "", this.Name, "Mail");
				}
				catch (Exception)
				{
				}
				MessageBox.Show(WMsg.MsgManager.GetMessage("M_987") + e1.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}
	
	}

}
