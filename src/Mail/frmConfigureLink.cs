/*
 * Edits the hyperlink setting stored in row ID 1 of CONFIG_MAIL. Load reads it into the text box,
 * OK writes it back and closes with DialogResult OK, and Cancel closes without writing.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace Mail
{
	/// <summary>
	/// The hyperlink external mails carry (CONFIG_MAIL.EXT_MAIL_HYPERLINK): OK saves it, Cancel leaves it
	/// </summary>
	public class frmConfigureLink : System.Windows.Forms.Form
	{
		private Shared.Tools oTools;
		private Label lblHyperlink;
		private TextBox txtHyperlink;
		private Button btnOk;
		private Button btnCancel;

		public frmConfigureLink(ref Shared.Tools roTools)
		{
			InitializeComponent();
			oTools = roTools;
		}

		private void frmConfigureLink_Load(object sender, EventArgs e)
		{
			DataSet oDs = null;
			string sErr = "";
			if (oTools.GetData(oTools.Native, new string[] { "*,SELECT EXT_MAIL_HYPERLINK FROM CONFIG_MAIL WHERE ID = 1" }, ref oDs, ref sErr) < 0)
			{
				MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// With no row ID 1 the box stays empty; OK then updates zero rows and still closes,
			// because ExecuteSQL returns 1 whatever the row count.
			if (oDs.Tables[0].Rows.Count > 0)
				txtHyperlink.Text = oDs.Tables[0].Rows[0]["EXT_MAIL_HYPERLINK"].ToString();
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			string sErr = "";
			string[] sStatus = null;
			// CompileSQL doubles single quotes, so a quote in the link stays inside the N''
			// literal.
			if (oTools.ExecuteSQL(oTools.Native, new string[] { "UPDATE CONFIG_MAIL SET EXT_MAIL_HYPERLINK = N'" + oTools.CompileSQL(txtHyperlink.Text) + "' WHERE ID = 1" }, ref sStatus, ref sErr) < 0)
			{
				MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// Set only after the update succeeds; on failure the message shows and the dialog
			// stays open.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void InitializeComponent()
		{
			this.lblHyperlink = new Label();
			this.txtHyperlink = new TextBox();
			this.btnOk = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.lblHyperlink.AutoSize = true;
			this.lblHyperlink.Location = new System.Drawing.Point(12, 15);
			this.lblHyperlink.Name = "lblHyperlink";
			this.lblHyperlink.Text = "Hyperlink in external mails:";
			this.txtHyperlink.Location = new System.Drawing.Point(12, 35);
			this.txtHyperlink.MaxLength = 500;
			this.txtHyperlink.Name = "txtHyperlink";
			this.txtHyperlink.Size = new System.Drawing.Size(436, 20);
			this.txtHyperlink.TabIndex = 0;
			this.btnOk.Location = new System.Drawing.Point(292, 70);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new EventHandler(this.btnOk_Click);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(373, 70);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(460, 105);
			this.Controls.Add(this.lblHyperlink);
			this.Controls.Add(this.txtHyperlink);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmConfigureLink";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Configure Hyperlink";
			this.Load += new EventHandler(this.frmConfigureLink_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
