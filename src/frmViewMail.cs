/*
 * Shows one stored internal mail read-only and lets the user reply, reply to all, or open an
 * attachment. The Load handler runs FormLoad, which first runs GetMailDetails to query the mail's
 * sender, recipients, attachments, subject and message into data sets and fields, then
 * ShowMailDetails to copy them into the text boxes and bind the attachment list. The mail ID given
 * to the constructor is the key for every query and for both reply calls. Each worker method logs
 * a failure and rethrows it with only its message, and the event handlers catch it and show it in
 * a message box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;


using Shared;
using Utilities;


namespace Mail 
{
	/// <summary>
	/// Form that displays an internal mail with its recipients and attachments.
	/// </summary>
	public class frmViewMail : System.Windows.Forms.Form
	{
		//Declarations
		private int iMailID = 0;
		/// <summary>
		/// The four queries sent in one GetData call; their result tables come back into odsMail in
		/// this same order, which GetMailDetails relies on by index.
		/// </summary>
		private string[] sSql;
		private Shared.Tools oTools;
		/// <summary>
		/// Created anew on each reply or reply-all click rather than in the constructor.
		/// </summary>
		private Functions oMailFunctions;
		/// <summary>
		/// Receives all four query results: table 0 sender, 1 recipients, 2 attachments, 3 subject
		/// and message.
		/// </summary>
		private System.Data.DataSet odsMail = new System.Data.DataSet();
		/// <summary>
		/// Each of these three sets holds a single copied table taken from odsMail, so Tables[0] is
		/// the only table they are read through.
		/// </summary>
		private System.Data.DataSet odsTo = new System.Data.DataSet();
		private System.Data.DataSet odsCC = new System.Data.DataSet();
		private System.Data.DataSet odsAttach = new System.Data.DataSet();

		private System.Windows.Forms.GroupBox gbMailDetails;
		private System.Windows.Forms.Label lblSubject;
		private System.Windows.Forms.TextBox txtCC;
		private System.Windows.Forms.TextBox txtSubject;
		private System.Windows.Forms.TextBox txtTo;
		private DevExpress.XtraTreeList.TreeList xtlAttachments;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcDOC_DESCRIPTION;
		private System.Windows.Forms.TextBox txtMessage;
		private System.Windows.Forms.ContextMenuStrip cmnuDelete;
		private System.Windows.Forms.ToolStripMenuItem deleteAttachmentToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem insertAttachmentToolStripMenuItem;
		private System.Windows.Forms.ToolStripComboBox toolStripComboBox_Priority;
		private System.Windows.Forms.ToolStrip tsmail;
		private System.Windows.Forms.ToolStripComboBox toolStripComboBox_Priority1;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcFILETYPE_ID;
		private System.Windows.Forms.ToolStripButton tsbtnSend;
		private System.Windows.Forms.ToolStripButton tsbtnAttach;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox riicFileType;
        private System.Windows.Forms.ImageList imlFileType;
		private string sSubject = "";
		private string sMessage = "";
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton tsbClose;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.SplitContainer splitContainer2;
		/// <summary>
		/// Shared error text: GetData and UpdateDocDetailsForAttachments write into it by
		/// reference, and a non-empty value after the attachment update is treated as failure.
		/// </summary>
		private string ErrorOnFailure = "";
		private DevExpress.XtraTreeList.Columns.TreeListColumn tclDoc_no;
		private System.Windows.Forms.ToolStripMenuItem ViewAttachmentToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton tsbtnReply;
        private System.Windows.Forms.ToolStripButton tsbtnReplyAll;
        private System.Windows.Forms.ToolStripButton tsbtnForward;
        private System.Windows.Forms.Label lblCC;
        private System.Windows.Forms.Label lblTo;
		/// <summary>
		/// Return code of the last data or viewer call; a negative value means failure.
		/// </summary>
		private int iRet = 0;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public frmViewMail()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
        /// <param name="roTools">Reference to Tools class</param>
        /// <param name="MailID">ID of the mail to display</param>
		public frmViewMail(ref Shared.Tools roTools, int MailID)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Kept by reference so the queries, messages, logging and helper objects all use the
			// caller's Tools instance; the parameterless constructor leaves it null.
			oTools	= roTools;
			iMailID = MailID;
		}

        #region Events

        /// <summary>
        /// Handles the onLoad event for this form.
        /// Calls a Private method FormLoad and initialises the form customisations
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmViewMail_Load(object sender, System.EventArgs e)
        {
            // A failure here leaves the form open with empty fields; the message is shown as
            // information rather than closing the form.
            try
            {
                this.FormLoad();

                // Runs after the mail is loaded, handing this form to the manager under the
                // executing module's file name and the form's name.
                Shared.CWEIManager oEIManager = null;
                object oForm = null;
                oEIManager = new Shared.CWEIManager(ref oTools);
                oForm = this;
                string sError = string.Empty;
                oEIManager.Initialise(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref oForm, ref sError);
            }
            catch (System.Exception Ex)
            {
                // Logging is wrapped in its own try so a logging failure cannot hide the original
                // message shown next.
                try { this.oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Mail"); }
                catch { }
                System.Windows.Forms.MessageBox.Show(Ex.Message, this.oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Handle the onClick Event of the tsbtnReply Button.
        /// Calls a Private method ReplyMail
        /// </summary>
        /// <param name="sender">Indicates the sender</param>
        /// <param name="e"></param>
        private void tsbtnReply_Click(object sender, System.EventArgs e)
        {
            try
            {
                // ReplyMail closes this form only when the reply call succeeds, so on error the
                // user stays on the mail.
                this.ReplyMail();
            }
            catch (System.Exception ex)
            {
                try { this.oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Mail"); }
                catch { }
                System.Windows.Forms.MessageBox.Show(ex.Message, this.oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Handles the onClick event of the tsbtnReplyAll Button.
        /// Calls the ReplyAll Method.
        /// </summary>
        /// <param name="sender">Indicates the sender</param>
        /// <param name="e"></param>
        private void tsbtnReplyAll_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Same pattern as Reply: the form closes only if the reply-all call returns
                // without throwing.
                this.ReplyAll();
            }
            catch (System.Exception ex)
            {
                try { this.oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Mail"); }
                catch { }
                System.Windows.Forms.MessageBox.Show(ex.Message, this.oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Handles the onClick event of the ViewAttachment MenuItem
        /// Calls a Private Method ViewAttachment
        /// </summary>
        /// <param name="sender">Indicates the Sender</param>
        /// <param name="e"></param>
        private void ViewAttachmentToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Reached from the attachment list's context menu; an empty selection comes back here
            // as an exception and is shown as a message.
            try { this.ViewAttachment(); }
            catch (System.Exception Ex)
            {
                try { this.oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Mail"); }
                catch { }
                System.Windows.Forms.MessageBox.Show(Ex.Message, this.oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }            
        }

        #endregion Events
		
		/// <summary>
		/// Handles the OnLoad Event
		/// Calls Methods GetMailDetails and ShowMailDetails
		/// </summary>
		private void FormLoad()
		{
			// Re-initialise the return value..
			this.iRet = -1;
			
			// Order matters: ShowMailDetails reads the data sets and the subject and message
			// fields that GetMailDetails fills, and would fail on an empty odsTo if run first.
			try
			{
				this.GetMailDetails();
				this.ShowMailDetails();
			}
			catch (System.Exception Ex)
			{
				try { this.oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Mail");	}
				catch {}

				// Rethrows only the message text; the full exception was already logged just
				// above.
				throw new System.Exception(Ex.Message);
			}
		}	
		
		/// <summary>
		/// Display the details fo the mail
		/// </summary>
		private void ShowMailDetails() 		
		{
			try
			{
				// Text is appended, not replaced, so each row adds its value plus a semicolon;
				// rows "a" and "b" give "a;b;". Running this twice would list every name again.
				foreach (DataRow oDR in this.odsTo.Tables[0].Rows)
					this.txtTo.Text = this.txtTo.Text + oDR["MAILFROM"].ToString().Trim() + ";";

				// The CC box lists only recipients stored with MAIL_MODE = 1 by the second query.
				foreach (DataRow oDR in this.odsCC.Tables[0].Rows)
					this.txtCC.Text = this.txtCC.Text + oDR["MAIL_TO"].ToString().Trim() + ";";
					
				// Stored text uses bare line feeds, which a Windows TextBox does not break on, so
				// each becomes CR LF; in the subject each line feed becomes a comma to keep it on
				// one line.
				this.txtMessage.Text = this.sMessage.Replace("\n", "\r\n");
				this.txtSubject.Text = this.sSubject.Replace("\n", ",");
	
				frmInternalMail frmMail = new frmInternalMail(ref oTools);
				// The attachment set is passed through the update again here before binding; its
				// outcome lands in ErrorOnFailure but is not checked in this method.
				frmMail.UpdateDocDetailsForAttachments(ref this.odsAttach, ref this.ErrorOnFailure);

				// Binding uses IDOC_ID as the key, the column ViewAttachment later reads from the
				// selected node.
				this.xtlAttachments.DataSource = this.odsAttach.Tables[0].DefaultView;	
				this.xtlAttachments.KeyFieldName = "IDOC_ID";
			}
			catch (System.Exception Ex)
			{
				try { this.oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Mail");	}
				catch {}

				throw new System.Exception(Ex.Message);
			}
		}

		/// <summary>
		/// Reads the sender, recipients, attachments, subject and message of the mail
		/// </summary>
		public void GetMailDetails()
		{
			// Mail IDs below 1 are rejected before any query; the parameterless constructor leaves
			// the ID at 0, so a form built that way fails here.
			if (this.iMailID < 1)
			{
				throw new Exception(oTools.GetMessage("No Mail ID..", 1000086, true));
			}

			try
			{
				sSql = new string[4];
				// The ID is an int, so concatenating it can only add digits to the text; the same
				// ID is used in all four queries.
				sSql[0] = "*,SELECT MAIL_FROM AS MAILFROM FROM MAIL_BOX WHERE  (MAIL_ID =" + iMailID + ")";
				sSql[1] = "*,SELECT MAIL_TO  FROM MAIL_RECIPIENTS WHERE  (MAIL_ID =" + iMailID + ") and (MAIL_MODE = 1)";
				sSql[2] = "*,SELECT IDOC_ID, REV_NO FROM MAIL_ATTACHMENTS WHERE (MAIL_ID =" + iMailID + ")";
				sSql[3] = "*,SELECT SUBJECT, MESSAGE, MAIL_FROM FROM MAIL_BOX WHERE (MAIL_ID =" + iMailID + ")";

				// A negative return means the batch failed and ErrorOnFailure holds the reason,
				// which becomes the exception message.
				this.iRet = oTools.GetData(oTools.Native, sSql, ref odsMail, ref this.ErrorOnFailure);
	
				if (this.iRet < 0)	
					throw new Exception(this.ErrorOnFailure);
			
				// Copy is needed because a DataTable can belong to only one DataSet; adding
				// odsMail's own table here would throw.
				this.odsTo.Tables.Add(odsMail.Tables[0].Copy());
				this.odsCC.Tables.Add(odsMail.Tables[1].Copy());
				this.odsAttach.Tables.Add(odsMail.Tables[2].Copy());
				// The attachment table is renamed before the set is passed to
				// UpdateDocDetailsForAttachments.
				this.odsAttach.Tables[0].TableName		= "ATTACHMENTS";
				// Only the first row of the fourth result is read; if the mail ID matches no row,
				// Rows[0] throws and the catch below reports it.
				this.sSubject		= odsMail.Tables[3].Rows[0]["SUBJECT"].ToString();
				this.sMessage		= odsMail.Tables[3].Rows[0]["MESSAGE"].ToString();

				frmInternalMail frmMail = new frmInternalMail(ref oTools);
				frmMail.UpdateDocDetailsForAttachments(ref this.odsAttach, ref this.ErrorOnFailure);
				// Checked with Trim so a message of only spaces counts as success.
				if (this.ErrorOnFailure.Trim() != "")
				{
					throw new System.Exception(this.ErrorOnFailure);
				}
			}

			catch (System.Exception Ex)
			{
				try { this.oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Mail");	}
				catch {}

				throw new System.Exception(Ex.Message);
			}
		}
		
		/// <summary>
		/// Calls the Mail Function Reply Mail
		/// Responsible for composing the Reply Mail
		/// </summary>		
		private void ReplyMail()
		{
			try
			{
				// A fresh Functions object is built on each call, using this form's Tools
				// reference.
				this.oMailFunctions = new Functions (ref this.oTools);
				this.oMailFunctions.ReplyMail(iMailID);
				// Closing follows the reply call, so this view form is gone once the reply has
				// been started.
				this.Close();
			}
			catch (System.Exception Ex)
			{
				try { this.oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Mail");	}
				catch {}

				throw new System.Exception(Ex.Message);
			}
		}

		/// <summary>
		/// Calls the Mail Function ReplyAll Mail
		/// Responsible for composing the ReplyAll Mail
		/// </summary>	
		private void ReplyAll()
		{
			try
			{
				// Mirrors ReplyMail but passes the mail ID to ReplyAllMail instead.
				this.oMailFunctions = new Functions (ref this.oTools);
				this.oMailFunctions.ReplyAllMail(iMailID);
				this.Close();
			}
			catch (System.Exception Ex)
			{
				try { this.oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Mail");	}
				catch {}

				throw new System.Exception(Ex.Message);
			}
		}

		/// <summary>
		/// View the selected Attachment.
        /// Invokes the relevant tool and/or Plugin interface
		/// </summary>
		private void ViewAttachment()
		{
            // Filled by the viewer calls; after a failed call it holds the error text that is
            // thrown below.
            string sTempFile = "";
            Document.DocumentTools DocTools = new Document.DocumentTools(ref this.oTools);
            Utilities.DocumentTools SendDocTools = new Utilities.DocumentTools(ref this.oTools);

			try
			{
				// The list allows multi-select, but only the first selected node is opened.
				if (xtlAttachments.Selection.Count == 0)
				{
					throw new Exception(oTools.GetMessage("no attachment is selected", 1000087, true));
				}

                // The same ID is checked against each of three document types in turn; whichever
                // checks match call their viewer, and when none match iRet keeps whatever value it
                // held before.
                if (SendDocTools.GetDocumentType(int.Parse(this.xtlAttachments.Selection[0]["IDOC_ID"].ToString()), Shared.Enumerators.Document.DocumentType.ASSOCIATED) == Shared.Enumerators.Document.DocumentType.ASSOCIATED)
                {
                    this.iRet = SendDocTools.View_Associated(int.Parse(this.xtlAttachments.Selection[0]["IDOC_ID"].ToString()), ref sTempFile);
                }
                if (SendDocTools.GetDocumentType(int.Parse(this.xtlAttachments.Selection[0]["IDOC_ID"].ToString()), Shared.Enumerators.Document.DocumentType.EXTERNAL) == Shared.Enumerators.Document.DocumentType.EXTERNAL)
                {
                    this.iRet = SendDocTools.View_File(int.Parse(this.xtlAttachments.Selection[0]["IDOC_ID"].ToString()), ref sTempFile);
                }
                if (SendDocTools.GetDocumentType(int.Parse(this.xtlAttachments.Selection[0]["IDOC_ID"].ToString()), Shared.Enumerators.Document.DocumentType.INTERNAL) == Shared.Enumerators.Document.DocumentType.INTERNAL)
                {
                    // Internal documents go through the Document viewer with both extra arguments
                    // set to -1, while associated and external ones use the Utilities viewer.
                    this.iRet = DocTools.View(int.Parse(this.xtlAttachments.Selection[0]["IDOC_ID"].ToString()), ref sTempFile, -1, -1);
                }

                // A negative result from whichever viewer ran last is turned into an exception
                // carrying sTempFile as its message.
                if (this.iRet < 0)
                {
                    throw new System.Exception(sTempFile);
                }
			}
			catch (System.Exception Ex)
			{
				try { this.oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Mail");	}
				catch {}
				throw new System.Exception(Ex.Message);
			}
		}

        /// <summary>
        /// Handles the onClick event of the tsbClose button.
        /// Closes the form
        /// </summary>
        /// <param name="sender">Indicates the sender (in this case the 'tsbClose' object</param>
        /// <param name="e"></param>
        private void tsbClose_Click(object sender, System.EventArgs e)
        {
            // Closing raises Dispose through the form's normal shutdown; no data is saved from
            // this read-only view.
            this.Close();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// components may be null when no designer component was registered, hence the
				// check before disposing it.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmViewMail));
            this.gbMailDetails = new System.Windows.Forms.GroupBox();
            this.lblCC = new System.Windows.Forms.Label();
            this.lblTo = new System.Windows.Forms.Label();
            this.lblSubject = new System.Windows.Forms.Label();
            this.txtCC = new System.Windows.Forms.TextBox();
            this.txtSubject = new System.Windows.Forms.TextBox();
            this.txtTo = new System.Windows.Forms.TextBox();
            this.xtlAttachments = new DevExpress.XtraTreeList.TreeList();
            this.tlcFILETYPE_ID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.riicFileType = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.imlFileType = new System.Windows.Forms.ImageList();
            this.tclDoc_no = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcDOC_DESCRIPTION = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.cmnuDelete = new System.Windows.Forms.ContextMenuStrip();
            this.deleteAttachmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertAttachmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ViewAttachmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.toolStripComboBox_Priority = new System.Windows.Forms.ToolStripComboBox();
            this.tsmail = new System.Windows.Forms.ToolStrip();
            this.tsbtnReply = new System.Windows.Forms.ToolStripButton();
            this.tsbtnReplyAll = new System.Windows.Forms.ToolStripButton();
            this.tsbtnForward = new System.Windows.Forms.ToolStripButton();
            this.tsbtnSend = new System.Windows.Forms.ToolStripButton();
            this.tsbtnAttach = new System.Windows.Forms.ToolStripButton();
            this.toolStripComboBox_Priority1 = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbClose = new System.Windows.Forms.ToolStripButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.gbMailDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtlAttachments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riicFileType)).BeginInit();
            this.cmnuDelete.SuspendLayout();
            this.tsmail.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbMailDetails
            // 
            this.gbMailDetails.Controls.Add(this.lblCC);
            this.gbMailDetails.Controls.Add(this.lblTo);
            this.gbMailDetails.Controls.Add(this.lblSubject);
            this.gbMailDetails.Controls.Add(this.txtCC);
            this.gbMailDetails.Controls.Add(this.txtSubject);
            this.gbMailDetails.Controls.Add(this.txtTo);
            resources.ApplyResources(this.gbMailDetails, "gbMailDetails");
            this.gbMailDetails.Name = "gbMailDetails";
            this.gbMailDetails.TabStop = false;
            // 
            // lblCC
            // 
            resources.ApplyResources(this.lblCC, "lblCC");
            this.lblCC.Name = "lblCC";
            // 
            // lblTo
            // 
            resources.ApplyResources(this.lblTo, "lblTo");
            this.lblTo.Name = "lblTo";
            // 
            // lblSubject
            // 
            resources.ApplyResources(this.lblSubject, "lblSubject");
            this.lblSubject.Name = "lblSubject";
            // 
            // txtCC
            // 
            resources.ApplyResources(this.txtCC, "txtCC");
            this.txtCC.Name = "txtCC";
            this.txtCC.ReadOnly = true;
            // 
            // txtSubject
            // 
            this.txtSubject.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.txtSubject, "txtSubject");
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.ReadOnly = true;
            // 
            // txtTo
            // 
            resources.ApplyResources(this.txtTo, "txtTo");
            this.txtTo.Name = "txtTo";
            this.txtTo.ReadOnly = true;
            // 
            // xtlAttachments
            // 
            this.xtlAttachments.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {this.tlcFILETYPE_ID,
            this.tclDoc_no,
            this.tlcDOC_DESCRIPTION});
            this.xtlAttachments.ContextMenuStrip = this.cmnuDelete;
            resources.ApplyResources(this.xtlAttachments, "xtlAttachments");
            this.xtlAttachments.ImageIndexFieldName = "FOLDER_ID";
            this.xtlAttachments.Name = "xtlAttachments";
            this.xtlAttachments.OptionsBehavior.PopulateServiceColumns = true;
            this.xtlAttachments.OptionsMenu.EnableColumnMenu = false;
            this.xtlAttachments.OptionsMenu.EnableFooterMenu = false;
            this.xtlAttachments.OptionsSelection.MultiSelect = true;
            this.xtlAttachments.OptionsView.ShowButtons = false;
            this.xtlAttachments.OptionsView.ShowRoot = false;
            this.xtlAttachments.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.riicFileType});
            this.toolTip1.SetToolTip(this.xtlAttachments, resources.GetString("xtlAttachments.ToolTip"));
            // 
            // tlcFILETYPE_ID
            // 
            resources.ApplyResources(this.tlcFILETYPE_ID, "tlcFILETYPE_ID");
            this.tlcFILETYPE_ID.ColumnEdit = this.riicFileType;
            this.tlcFILETYPE_ID.FieldName = "FILETYPE_ID";
            this.tlcFILETYPE_ID.Name = "tlcFILETYPE_ID";
            this.tlcFILETYPE_ID.OptionsColumn.AllowEdit = false;
            this.tlcFILETYPE_ID.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcFILETYPE_ID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // riicFileType
            // 
            resources.ApplyResources(this.riicFileType, "riicFileType");
            this.riicFileType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("riicFileType.Buttons"))))});
            this.riicFileType.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riicFileType.Items"), resources.GetObject("riicFileType.Items1"), ((int)(resources.GetObject("riicFileType.Items2")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riicFileType.Items3"), resources.GetObject("riicFileType.Items4"), ((int)(resources.GetObject("riicFileType.Items5")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riicFileType.Items6"), resources.GetObject("riicFileType.Items7"), ((int)(resources.GetObject("riicFileType.Items8")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riicFileType.Items9"), resources.GetObject("riicFileType.Items10"), ((int)(resources.GetObject("riicFileType.Items11")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riicFileType.Items12"), resources.GetObject("riicFileType.Items13"), ((int)(resources.GetObject("riicFileType.Items14")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("riicFileType.Items15"), resources.GetObject("riicFileType.Items16"), ((int)(resources.GetObject("riicFileType.Items17"))))});
            this.riicFileType.LargeImages = this.imlFileType;
            this.riicFileType.Name = "riicFileType";
            this.riicFileType.SmallImages = this.imlFileType;
            // 
            // imlFileType
            // 
            this.imlFileType.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlFileType.ImageStream")));
            this.imlFileType.TransparentColor = System.Drawing.Color.Transparent;
            this.imlFileType.Images.SetKeyName(0, "Reports.ICO");
            this.imlFileType.Images.SetKeyName(1, "NOTE11.ICO");
            // 
            // tclDoc_no
            // 
            resources.ApplyResources(this.tclDoc_no, "tclDoc_no");
            this.tclDoc_no.FieldName = "DOC_NO";
            this.tclDoc_no.Name = "tclDoc_no";
            this.tclDoc_no.OptionsColumn.AllowEdit = false;
            this.tclDoc_no.OptionsColumn.ReadOnly = true;
            // 
            // tlcDOC_DESCRIPTION
            // 
            resources.ApplyResources(this.tlcDOC_DESCRIPTION, "tlcDOC_DESCRIPTION");
            this.tlcDOC_DESCRIPTION.FieldName = "DOC_DESCRIPTION";
            this.tlcDOC_DESCRIPTION.Name = "tlcDOC_DESCRIPTION";
            this.tlcDOC_DESCRIPTION.OptionsColumn.AllowEdit = false;
            this.tlcDOC_DESCRIPTION.OptionsColumn.AllowMove = false;
            this.tlcDOC_DESCRIPTION.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcDOC_DESCRIPTION.OptionsColumn.AllowSort = false;
            this.tlcDOC_DESCRIPTION.OptionsColumn.ReadOnly = true;
            this.tlcDOC_DESCRIPTION.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // cmnuDelete
            // 
            this.cmnuDelete.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteAttachmentToolStripMenuItem,
            this.insertAttachmentToolStripMenuItem,
            this.ViewAttachmentToolStripMenuItem});
            this.cmnuDelete.Name = "cmnuDelete";
            resources.ApplyResources(this.cmnuDelete, "cmnuDelete");
            // 
            // deleteAttachmentToolStripMenuItem
            // 
            this.deleteAttachmentToolStripMenuItem.Name = "deleteAttachmentToolStripMenuItem";
            resources.ApplyResources(this.deleteAttachmentToolStripMenuItem, "deleteAttachmentToolStripMenuItem");
            // 
            // insertAttachmentToolStripMenuItem
            // 
            this.insertAttachmentToolStripMenuItem.Name = "insertAttachmentToolStripMenuItem";
            resources.ApplyResources(this.insertAttachmentToolStripMenuItem, "insertAttachmentToolStripMenuItem");
            // 
            // ViewAttachmentToolStripMenuItem
            // 
            this.ViewAttachmentToolStripMenuItem.Name = "ViewAttachmentToolStripMenuItem";
            resources.ApplyResources(this.ViewAttachmentToolStripMenuItem, "ViewAttachmentToolStripMenuItem");
            this.ViewAttachmentToolStripMenuItem.Click += new System.EventHandler(this.ViewAttachmentToolStripMenuItem_Click);
            // 
            // txtMessage
            // 
            this.txtMessage.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.txtMessage, "txtMessage");
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ReadOnly = true;
            // 
            // toolStripComboBox_Priority
            // 
            this.toolStripComboBox_Priority.Items.AddRange(new object[] {
            resources.GetString("toolStripComboBox_Priority.Items"),
            resources.GetString("toolStripComboBox_Priority.Items1"),
            resources.GetString("toolStripComboBox_Priority.Items2")});
            this.toolStripComboBox_Priority.Name = "toolStripComboBox_Priority";
            resources.ApplyResources(this.toolStripComboBox_Priority, "toolStripComboBox_Priority");
            // 
            // tsmail
            // 
            this.tsmail.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnReply,
            this.tsbtnReplyAll,
            this.tsbtnForward,
            this.tsbtnSend,
            this.tsbtnAttach,
            this.toolStripComboBox_Priority1,
            this.toolStripSeparator1,
            this.tsbClose});
            resources.ApplyResources(this.tsmail, "tsmail");
            this.tsmail.Name = "tsmail";
            this.tsmail.TabStop = true;
            // 
            // tsbtnReply
            // 
            this.tsbtnReply.Image = global::Mail.Properties.Resources.Reply;
            resources.ApplyResources(this.tsbtnReply, "tsbtnReply");
            this.tsbtnReply.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnReply.Name = "tsbtnReply";
            this.tsbtnReply.Click += new System.EventHandler(this.tsbtnReply_Click);
            // 
            // tsbtnReplyAll
            // 
            this.tsbtnReplyAll.Image = global::Mail.Properties.Resources.Reply_All;
            resources.ApplyResources(this.tsbtnReplyAll, "tsbtnReplyAll");
            this.tsbtnReplyAll.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnReplyAll.Name = "tsbtnReplyAll";
            this.tsbtnReplyAll.Click += new System.EventHandler(this.tsbtnReplyAll_Click);
            // 
            // tsbtnForward
            // 
            resources.ApplyResources(this.tsbtnForward, "tsbtnForward");
            this.tsbtnForward.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnForward.Name = "tsbtnForward";
            // 
            // tsbtnSend
            // 
            resources.ApplyResources(this.tsbtnSend, "tsbtnSend");
            this.tsbtnSend.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnSend.Name = "tsbtnSend";
            // 
            // tsbtnAttach
            // 
            resources.ApplyResources(this.tsbtnAttach, "tsbtnAttach");
            this.tsbtnAttach.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnAttach.Name = "tsbtnAttach";
            // 
            // toolStripComboBox_Priority1
            // 
            this.toolStripComboBox_Priority1.Items.AddRange(new object[] {
            resources.GetString("toolStripComboBox_Priority1.Items"),
            resources.GetString("toolStripComboBox_Priority1.Items1"),
            resources.GetString("toolStripComboBox_Priority1.Items2")});
            this.toolStripComboBox_Priority1.Name = "toolStripComboBox_Priority1";
            resources.ApplyResources(this.toolStripComboBox_Priority1, "toolStripComboBox_Priority1");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tsbClose
            // 
            resources.ApplyResources(this.tsbClose, "tsbClose");
            this.tsbClose.Name = "tsbClose";
            this.tsbClose.Click += new System.EventHandler(this.tsbClose_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitContainer1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.txtMessage);
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.gbMailDetails);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.xtlAttachments);
            // 
            // frmViewMail
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tsmail);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmViewMail";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmViewMail_Load);
            this.gbMailDetails.ResumeLayout(false);
            this.gbMailDetails.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtlAttachments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riicFileType)).EndInit();
            this.cmnuDelete.ResumeLayout(false);
            this.tsmail.ResumeLayout(false);
            this.tsmail.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
