/*
 * Runs a Windows Forms window for writing a new internal mail, answering one, or reading one
 * read-only. Each constructor sets the mode and fills the To, CC and attachment DataSets. It shows
 * the body both in a plain text box and in an HTML file under the user's local app data folder,
 * which the LAMB editor loads. On Load the recipient sets get a LOGIN_NAME column and their names
 * are listed in the To and CC boxes, and the To and CC buttons pass those sets through the user
 * search and back. Attachments come from the document store or from disk through
 * GetFileForAttachment, and tsbtnSend_Click checks recipients, stores disk files as documents and
 * sends through MailTools. Almost every method writes the shared iRet and sErr fields, and
 * OperationStatus changes to 1 only after a send succeeds.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO; 
using System.Text;
using Shared;
using WMsg;
using Nucleus.Client.SystemFramework;
using NucleusServer.Utilities;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using WSecurity;
using Tools = Shared.Tools;


namespace Mail
{
    /// <summary>
    /// Form for composing, replying to and viewing internal mails.
    /// </summary>
    public class frmNewMail : System.Windows.Forms.Form
    {
        #region DECLARATIONS

        #region " VARIABLES "
		
		/// <summary>
		/// Returns iOperationStatus, which starts at 0. Only tsbtnSend_Click sets it to 1, and only
		/// on the paths where the mail was sent.
		/// </summary>
		public int OperationStatus
			{
			get
				{
				return iOperationStatus;
				}
			}


        /// <summary>
        /// Public switch set by the caller. When it is 1 and the form is not in reply mode,
        /// tsbtnSend_Click sends the mail as a MOM object linked to iMomId. When it is 0,
        /// tsbtnSend_Click shows the final confirmation box after sending.
        /// </summary>
        public int iFromMom = 0;

        #region " NEW OBJECTS "
        /// <summary>
        /// Tool object handed in by reference to every constructor. All database, cache,
        /// localisation, help and message calls in this form go through it, so it must be set
        /// before anything else runs.
        /// </summary>
        private Tools oTools;

        /// <summary>
        /// Created in frmNewMail_Load. btnTo_Click and btnCC_Click call Get_SelectUsers on it, so
        /// they depend on Load having run first.
        /// </summary>
        private Search.CommomSearch oCommonSearch;
        /// <summary>
        /// Replaced with a fresh CacheManager in several methods just before each USER_MASTER
        /// lookup. No cache state is carried between calls through this field.
        /// </summary>
        private CacheManager oCacheManager;
        /// <summary>
        /// Created lazily by the To and CC button handlers and then reused. tsbtnSend_Click
        /// declares a local MailTools with the same name, so sending never touches this instance.
        /// </summary>
        private Utilities.MailTools oMailTools;
        #endregion

        #region " HELPERS "
        /// <summary>
        /// Scratch table used only by UpdateDatasetFormat to build each LOGIN_NAME/USER_NAME table
        /// before adding it to a DataSet.
        /// </summary>
        private System.Data.DataTable oDtable;
        private System.Data.DataSet oDs;       
        /// <summary>
        /// One-element SQL batches for ExecuteSQL are rebuilt here before each UPDATE. sStatus is
        /// the matching status array that ExecuteSQL fills.
        /// </summary>
        private string[] sSQL;
        private string[] sStatus;

        /// <summary>
        /// Shared error text. Several paths show it only when it is not empty, so text left over
        /// from an earlier call can appear later. tsbtnSend_Click and fileToolStripMenuItem_Click
        /// clear it before they start.
        /// </summary>
        private string sErr;
        /// <summary>
        /// Shared return code written by most methods, including GetPriority, GetFileForAttachment
        /// and UpdateDatasetWithCacheValue. A value read after any of those calls reflects the last
        /// method that ran, not the caller's earlier step.
        /// </summary>
        private int iRet;
        private System.Data.DataTable oDtAttachments;
        /// <summary>
        /// Attachment rows bound to xtlAttachments. Three constructors replace this instance with
        /// the caller's DataSet, so rows added or deleted here change the caller's object too.
        /// </summary>
        private System.Data.DataSet oDsAttachments = new DataSet();
        private System.Data.DataSet oDsTemp = new DataSet();

        /// <summary>
        /// To recipients. Load needs Tables[0] to exist (it creates one when the set is empty) with
        /// a LOGIN_NAME column. ROW_STATUS 'D' marks rows that are dropped when the search result
        /// is read back.
        /// </summary>
        private System.Data.DataSet oDsTo = new DataSet();
        /// <summary>
        /// Copy of the To set taken at the start of each btnTo_Click, before validation or search
        /// changes oDsTo.
        /// </summary>
        private System.Data.DataSet oDsToCopy = new DataSet();
        /// <summary>
        /// CC recipients. Load removes the signed-in user's row from it. An empty CC box replaces
        /// it with a new DataSet in btnCC_Click.
        /// </summary>
        private System.Data.DataSet oDsCC = new DataSet();

        /// <summary>
        /// Reusable column reference. Each use assigns a new DataColumn before adding it, because
        /// an ADO.NET column can belong to only one table and adding the same instance to a second
        /// table throws.
        /// </summary>
        private System.Data.DataColumn oDcol = new DataColumn();

        /// <summary>
        /// Set to 1 by the two reply constructors, the view constructor and the attachment
        /// constructor. It makes Load bind the attachment tree, and it sends tsbtnSend_Click down
        /// the reply branch, which drops rows whose LOGIN_NAME is empty.
        /// </summary>
        private int isReplyMail = 0;
        /// <summary>
        /// Id of the mail being answered or viewed. After a send, a value above 0 moves that mail
        /// to status 3 for the current user. New attachment rows copy it into MAIL_ID when that
        /// column exists.
        /// </summary>
        private int iReplyForMailID = 0;
        private int iMailID = 0;
        /// <summary>
        /// Source mode for GetFileForAttachment. The menu handlers set 0 to pick from the document
        /// store and 1 to pick a disk file. At -1 that method only prepares the attachment columns.
        /// </summary>
        private int iWrenchDoc = -1;
        /// <summary>
        /// Running serial number for attachment rows. When GetFileForAttachment first adds SL_NO it
        /// numbers existing rows from 1, and it increments this value before each new row. With two
        /// existing rows: they get 1 and 2, the counter ends at 3, and the next file gets 4.
        /// </summary>
        private Int32 iSlNo = 0;

        private int iOperationStatus=0;

        /// <summary>
        /// Object id passed to SendMail when iFromMom is 1. It is tied to Nucleus_Objects.MOM and
        /// ExternalMailList.MOM.
        /// </summary>
        public int iMomId = 0;

        private System.ComponentModel.IContainer components = null;
        #endregion

        #region " CONTROLS "

        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button btnTo;
        private System.Windows.Forms.Label lblSubject;
        private System.Windows.Forms.TextBox txtCC;
        private System.Windows.Forms.TextBox txtSubject;
        private System.Windows.Forms.TextBox txtTo;
        private System.Windows.Forms.Button btnCC;
        private TreeList xtlAttachments;
        private System.Windows.Forms.TextBox txtMessage;
        private System.Windows.Forms.ContextMenuStrip cmnuDelete;
        private System.Windows.Forms.ToolStripMenuItem deleteAttachmentToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertAttachmentToolStripMenuItem;
        private ToolStripComboBox toolStripComboBox_Priority;
        private ToolStrip tsmail;
        private ToolStripComboBox toolStripComboBox_Priority1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcDOC_DESCRIPTION;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcFILETYPE_ID;
        private ToolStripButton tsbtnSend;
        private ToolStripButton tsbtnAttach;
        private RepositoryItemImageComboBox riicFileType;
        private ImageList imlFileType;
        private ToolTip toolTip1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tsbClose;
        private System.Windows.Forms.Panel panel1;

        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tclDoc_no;
        private ToolStripMenuItem ViewAttachmentToolStripMenuItem;
        private ToolStripMenuItem existingFromWrenchToolStripMenuItem;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripButton tsbHelp;
        private WrenchEditorControl.LAMBEditor lambEditor;
        #endregion

        #endregion

        #region New

        /// <summary>
        /// Reply constructor. roDsTo needs a Tables[0] with a MAILFROM column, because
        /// UpdateDatasets copies MAILFROM into LOGIN_NAME, so the To list becomes the senders of
        /// the mail being answered. roDsCC must not be null. Both reply constructors mark the form
        /// as a reply to Mailid.
        /// </summary>
        public frmNewMail(ref Tools roTools,
                            System.Data.DataSet roDsTo,
                            System.Data.DataSet roDsCC,
                            System.Data.DataSet roDsAttach,
                            string Subject,
                            string sMessage, int Mailid)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            oTools = roTools;
            oDsTo = roDsTo;
            oDsCC = roDsCC;

            // Runs after oTools is assigned, because UpdateDatasets reads the USER_MASTER cache
            // through it to fill USER_NAME for every To row.
            UpdateDatasets();

            oDsAttachments = roDsAttach;

            // Turns a multi-line subject into one line: each LF becomes a comma and CRs are
            // removed. For example "Re: Plan\r\nQ3" becomes "Re: Plan,Q3".
            txtSubject.Text = Subject.Replace("\n", ",").Replace("\r", "");
            // Normalises line breaks in three steps: remove CRs, give the text box CRLF pairs,
            // then turn LFs into <BR> for the HTML copy. For example "Hi\r\nBob" appears as
            // "Hi\r\nBob" in txtMessage and as "Hi<BR>Bob" in the HTML file.
            sMessage = sMessage.Replace("\r", "");
            txtMessage.Text = sMessage.Replace("\n", "\r\n");
            sMessage = sMessage.Replace("\n", "<BR>");

            // Clears the editor before it is pointed at the newly written file, so no earlier body
            // stays visible.
            lambEditor.DocumentText = string.Empty;
            // Removes the WrenchHtmlMailContent folder left by an earlier form. Only its top-level
            // files are deleted first, and Directory.Delete without the recursive flag needs the
            // folder to be empty after that.
            if (System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
            {
                DirectoryInfo di = new DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                foreach (FileInfo file in di.GetFiles())
                {
                    file.Delete();
                }
                Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
            }

            // Recreates the folder so that WriteAllText below has a place to write
            // HtmlMailContent.html.
            if (!System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                System.IO.Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");

            if (System.IO.File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html"))
                System.IO.File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");

            // Writes the message, passed through ReplaceTags with false, as the HTML body file.
            // tsbtnSend_Click later calls the same ReplaceTags with true on the editor's text when
            // it builds the outgoing body.
            System.IO.File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(sMessage, false, ref sErr));
            // The editor loads its content from this path. What the user edits, and what
            // tsbtnSend_Click reads from DocumentText, starts from this file.
            lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";



            isReplyMail = 1;
            iReplyForMailID = Mailid;

            // The window title shows the one-line subject. An empty subject keeps the title from
            // the resources.
            if (Subject != "")
            {
                this.Text = Subject.Replace("\n", ",").Replace("\r", "");
            }
        }
        /// <summary>
        /// Read-only view of a received mail. It hides send, attach, priority and attachment
        /// insert/delete, disables the To and CC buttons, and shows the sender as the To entry.
        /// After the content is loaded, it marks the mail as read for the signed-in user. A failure
        /// there is thrown out of the constructor, so the caller gets an exception instead of a
        /// form.
        /// </summary>
        public frmNewMail(ref Tools roTools,System.Data.DataSet roDsTo,
                            System.Data.DataSet roDsCC,
                            System.Data.DataSet roDsAttach,
                            string Subject,
                            string sMessage, int Mailid, int MailDisplayFromWS)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            oTools = roTools;
            oDsTo = roDsTo;
            tsbtnSend.Visible = false;
            tsbtnAttach.Visible = false;
            toolStripComboBox_Priority1.Visible = false;
            btnTo.Enabled = false;
            btnCC.Enabled = false;
            this.Text = "Mail Details";
            deleteAttachmentToolStripMenuItem.Visible = false;
            insertAttachmentToolStripMenuItem.Visible = false;

            // Adds LOGIN_NAME and ROW_STATUS when missing, because the loop below writes both and
            // Load later reads LOGIN_NAME to build the To text.
            if (!oDsTo.Tables[0].Columns.Contains("LOGIN_NAME"))
            {
                oDcol = new DataColumn();
                oDcol.ColumnName = "LOGIN_NAME";
                oDcol.DataType = System.Type.GetType("System.String");
                oDsTo.Tables[0].Columns.Add(oDcol);

            }
            if (!oDsTo.Tables[0].Columns.Contains("ROW_STATUS"))
            {
                oDcol = new DataColumn();
                oDcol.ColumnName = "ROW_STATUS";
                oDcol.DataType = System.Type.GetType("System.String");
                oDsTo.Tables[0].Columns.Add(oDcol);
                oDsTo.AcceptChanges();
            }

            // Every row takes its sender from MAILFROM and gets ROW_STATUS "O". Load marks as 'D'
            // only rows whose LOGIN_NAME is still blank after this.
            foreach (DataRow row in oDsTo.Tables[0].Rows)
            {
                row["LOGIN_NAME"] = row["MAILFROM"].ToString();
                row["ROW_STATUS"] = "O";
            }
            oDsTo.AcceptChanges();

            oDsCC = roDsCC;
            oDsAttachments = roDsAttach;
            txtSubject.Text = Subject;

            txtMessage.Text = sMessage.Replace("\n", "\r\n");
            sMessage = sMessage.Replace("\n", "<BR>");

            lambEditor.DocumentText = string.Empty;
            if (System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
            {
                DirectoryInfo di = new DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                foreach (FileInfo file in di.GetFiles())
                {
                    file.Delete();
                }
                Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
            }

            if (!System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                System.IO.Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");

            if (System.IO.File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html"))
                System.IO.File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");

            System.IO.File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(sMessage, false, ref sErr));
            lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";

            // Both boxes become read-only, which matches the hidden send controls: nothing typed
            // here can be sent from this form.
            txtMessage.ReadOnly = true;
            txtSubject.ReadOnly = true;
            isReplyMail = 1;
            iReplyForMailID = Mailid;

            // A new frmInternalMail is created only to call UpdateDocDetailsForAttachments. It
            // receives oDsAttachments by reference before Load binds that set to the tree.
            frmInternalMail frm = new frmInternalMail(ref oTools);
            frm.UpdateDocDetailsForAttachments(ref oDsAttachments, ref sErr);

            string sdate = "";
            // Fetches the date through oTools.GetDate. It is written as DATE_READ below. The
            // return code is not checked before the update runs.
            iRet = oTools.GetDate(ref sdate, ref sErr);


            sSQL = new string[1];//to change the status to read after viewing the mail
            // The WHERE clause limits the change to this mail and to the row whose MAIL_TO is the
            // signed-in login, so other recipients keep their own status and read date.
            sSQL[0] = "UPDATE MAIL_RECIPIENTS SET MAIL_STATUS = " + 1 + ", DATE_READ =  N'" + oTools.CompileSQL(sdate) + "' WHERE (MAIL_ID =" + Mailid + " ) and  (MAIL_TO = N'" + oTools.CompileSQL(oTools.LoginName) + "')";

            // A negative result turns sErr into an exception thrown from the constructor, before
            // the form is shown.
            iRet = oTools.ExecuteSQL(oTools.Native, sSQL, ref sStatus, ref sErr);
            if (iRet < 0)
            {

                throw new Exception(sErr);
            }
        }
        #endregion

        #region Reply New
        #region "Constructor"
        /// <summary>
        /// Opens a new mail addressed to the given recipients.
        /// </summary>
        /// <param name="roTools">Tools object refer Tools class</param>
        /// <param name="Subject">string containing Subject of the mail</param>
        /// <param name="sMessage">string containing the message of the mail</param>
        /// <param name="oDsApprove">dataset that contains the to-recipients</param>
        public frmNewMail(ref  Tools roTools, string Subject, string sMessage,DataSet oDsApprove)
        {
            //
            // Required for Windows Form Designer support
            //

            InitializeComponent();
            // Constructor for a mail to a prepared list. oDsApprove becomes the To set as it is,
            // with no MAILFROM copy. isReplyMail stays 0, so sending takes the non-reply branch,
            // and the CC set keeps its empty initial DataSet.
            oTools = roTools;

            // The caller's rows must already carry LOGIN_NAME values, since Load marks blank ones
            // with ROW_STATUS 'D' and lists the others in the To box.
            oDsTo = oDsApprove;



            txtSubject.Text = Subject.Replace("\n", ",").Replace("\r", "");

            
            sMessage = sMessage.Replace("\r", "");
            txtMessage.Text = sMessage.Replace("\n", "\r\n");
            sMessage = sMessage.Replace("\n", "<BR>");

            lambEditor.DocumentText = string.Empty;
            if (System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
            {
                DirectoryInfo di = new DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                foreach (FileInfo file in di.GetFiles())
                {
                    file.Delete();
                }
                Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
            }

            if (!System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                System.IO.Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");

            if (System.IO.File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html"))
                System.IO.File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");

            System.IO.File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(sMessage, false, ref sErr));
            lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";


            if (Subject != "")
            {
                this.Text = Subject.Replace("\n", ",").Replace("\r", "");
            }
        }


        /// <summary>
        /// Plain new mail. Only oTools is stored. The To, CC and attachment sets keep their empty
        /// field initialisers, and Load adds a To table with just a LOGIN_NAME column.
        /// </summary>
        public frmNewMail(ref Tools roTools)
        {
            InitializeComponent();
            oTools = roTools;
        }

        /// <summary>
        /// Opens a new mail with the given attachments.
        /// </summary>
        /// <param name="roTools"></param>
        /// <param name="roDsAttach"></param>
        /// <param name="Subject"></param>
        public frmNewMail(ref Tools roTools,
                            System.Data.DataSet roDsAttach,
                            string Subject,
                            string sMessage)
        {
            //
            // Required for Windows Form Designer support
            //


            InitializeComponent();
            // Constructor for a new mail that starts with attachments. The caller's attachment set
            // is kept by reference. Recipients start empty, and isReplyMail is set below so that
            // Load binds the attachment tree.
            oTools = roTools;
            oDsAttachments = roDsAttach;

            txtSubject.Text = Subject.Replace("\n", ",").Replace("\r", "");

            sMessage = sMessage.Replace("\r", "");
            txtMessage.Text =  sMessage.Replace("\n", "\r\n");
            sMessage = sMessage.Replace("\n", "<BR>");

            lambEditor.DocumentText = string.Empty;

            if (System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
            {
                DirectoryInfo di = new DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                foreach (FileInfo file in di.GetFiles())
                {
                    file.Delete();
                }
                Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
            }

            if (!System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                System.IO.Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");

            if (System.IO.File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html"))
                System.IO.File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");

            System.IO.File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(sMessage, false, ref sErr));
            lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";


            // Marks the form as a reply only so that attachments are shown and the reply send
            // branch is used. iReplyForMailID stays 0, so no earlier mail gets the replied status
            // after sending.
            isReplyMail = 1;
            if (Subject != "")
            {
                this.Text = Subject.Replace("\n", ",").Replace("\r", "");
            }
        }
        #endregion
        #endregion
        #region "Form Load"
        /// <summary>
        /// Prepares the form after construction: localises it, creates the search helper, binds
        /// attachments in reply mode, and puts the To and CC names into their text boxes. Any
        /// exception here is caught and reported with the M_1004 text plus sErr. The exception's
        /// own message is not shown.
        /// </summary>
        private void frmNewMail_Load(object sender, System.EventArgs e)
        {
            oTools.Localize(this, Shared.Enumerators.FormID.MAIL_NEW);

            oCommonSearch = new Search.CommomSearch(ref oTools);



            // Only forms marked as replies bind the attachment tree here, and only when the
            // attachment set already has a table. New mails get their binding when
            // GetFileForAttachment adds the first row.
            if (isReplyMail == 1 && oDsAttachments.Tables.Count > 0)
            {
                xtlAttachments.DataSource = oDsAttachments.Tables[0].DefaultView;
                xtlAttachments.KeyFieldName = "idoc_id";

            }
            try
            {
                // This local oDcol hides the field of the same name for the rest of Load.
                DataColumn oDcol;
                DataTable Dt = new DataTable();
                oDcol = new DataColumn();
                oDcol.ColumnName = "LOGIN_NAME";
                oDcol.DataType = System.Type.GetType("System.String");
                // An empty To set gets a new table whose only column is LOGIN_NAME, so the loops
                // below always have a Tables[0] to read.
                if (oDsTo.Tables.Count > 0)
                {
                    if (!oDsTo.Tables[0].Columns.Contains("LOGIN_NAME"))
                    {
                        oDsTo.Tables[0].Columns.Add(oDcol);
                    }
                }
                else
                {
                    Dt.Columns.Add(oDcol);
                    oDsTo.Tables.Add(Dt);
                }
                oDsTo.AcceptChanges();

                #region "To"

                // Rows with a blank LOGIN_NAME get ROW_STATUS 'D', which the To search result
                // handling later filters out. Writing that cell needs a ROW_STATUS column, and
                // without one the exception goes to the catch below.
                foreach (DataRow dRow in oDsTo.Tables[0].Rows)
                {
                    if (dRow["LOGIN_NAME"].ToString().Trim() == "")
                    {
                        dRow["ROW_STATUS"] = "D";
                    }
                }
                oDsTo.AcceptChanges();

                if (oDsTo != null && oDsTo.Tables.Count > 0 && oDsTo.Tables[0].Rows.Count > 0)
                {
                    txtTo.Text = "";

                    // Each row adds its LOGIN_NAME followed by ';', so rows ann and bob give
                    // "ann;bob;" with the trailing separator kept.
                    for (int i = 0; i < oDsTo.Tables[0].Rows.Count; i++)
                    {
                        txtTo.Text = txtTo.Text + oDsTo.Tables[0].Rows[i]["LOGIN_NAME"].ToString() + ";";
                    }
                    oDsTo.AcceptChanges();

                }
                #endregion
                #region "CC"

                // A new DataColumn is needed here because the one created for the To table may
                // already belong to it and cannot be added to the CC table.
                oDcol = new DataColumn();
                oDcol.ColumnName = "LOGIN_NAME";
                oDcol.DataType = System.Type.GetType("System.String");
                if (oDsCC.Tables.Count > 0)
                {
                    if (!oDsCC.Tables[0].Columns.Contains("LOGIN_NAME"))
                    {
                        oDsCC.Tables[0].Columns.Add(oDcol);
                    }
                }
                oDsCC.AcceptChanges();

                // Replaces CC login and user names with the cached USER_MASTER values. A thrown
                // error reaches the catch, and a -1 result is turned into an exception here.
                iRet = UpdateDatasetWithCacheValue(ref oDsCC, ref sErr);

                if (iRet < 0)
                {
                    throw new Exception(sErr);
                }

                txtCC.Text = "";
                if (oDsCC != null && oDsCC.Tables.Count > 0 && oDsCC.Tables[0].Rows.Count > 0)
                {
                    // Removes the signed-in user's row from CC, so that user is not listed as a
                    // copy recipient. Only the first matching row is removed.
                    DataRow[] oDr = oDsCC.Tables[0].Select("LOGIN_NAME='" + oTools.LoginName + "'");

                    if (oDr != null && oDr.Length > 0)
                    {
                        oDsCC.Tables[0].Rows.Remove(oDr[0]);
                    }
                    if (oDsCC.Tables[0].Rows.Count > 0)
                    {
                        txtCC.Text = "";

                        for (int i = 0; i < oDsCC.Tables[0].Rows.Count; i++)
                        {
                            // The CC text is built from the first column, not from LOGIN_NAME. The
                            // value is then copied into LOGIN_NAME, so both columns match when the
                            // set reaches the user search.
                            txtCC.Text = txtCC.Text + oDsCC.Tables[0].Rows[i][0].ToString() + ";";

                            //for changes in searchuser.cs sql syntax
                            oDsCC.Tables[0].Rows[i]["LOGIN_NAME"] = oDsCC.Tables[0].Rows[i][0].ToString();
                        }
                    }
                }
                #endregion

                Shared.CWEIManager oCWEIMgr = null;
                object oTempCaller = null;
                string sTempErr = String.Empty;
                oCWEIMgr = new Shared.CWEIManager(ref oTools);
                oTempCaller = this;
                // Hands the executing module's file name, this form's name and the form itself to
                // a CWEIManager. Its error text goes into sTempErr.
                oCWEIMgr.Initialise(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref oTempCaller, ref sTempErr);


            }
            catch (Exception ex)
            {
                // The message adds sErr after the M_1004 text rather than the exception's message.
                MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_1004"), 1000016, true) + Environment.NewLine + sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            }
        }
        #endregion

        #region Searching For TO
        /// <summary>
        /// Validates the entered login names and mail ids of the To list and opens the user search
        /// with them. The selected users are written back to the To text box.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTo_Click(object sender, System.EventArgs e)
        {
            // Runs when the To button is clicked. It turns the typed To text into rows, passes
            // them to the user search, and writes the chosen login names back with ';' between
            // them. Typed text that ValidateLoginAndMailIdInList returns in sNoneUser is put back
            // after the names: rows ann and bob with leftover "zed" give "ann;bob;zed". Any
            // exception shows its message and closes the whole form, so the draft is lost.
            System.Data.DataSet oDsUsers = new System.Data.DataSet();
            DataRow oRow;
            string sNoneUser = string.Empty;
            oCacheManager = new CacheManager(ref oTools);
            oDsToCopy = oDsTo.Copy();
            iRet = -1;
            try
            {
                #region " V8.5 "
                // Validation runs only when both the box and its CompileSQL result are non-empty.
                // It rebuilds oDsTo from the typed list, with "To" and 0 as the list markers.
                if (txtTo.Text != string.Empty && oTools.CompileSQL(txtTo.Text.ToString()) != string.Empty)
                {
                    if (oMailTools == null)
                        oMailTools = new Utilities.MailTools(ref oTools);
                    if (oMailTools.ValidateLoginAndMailIdInList(txtTo.Text.ToString(), ref oDsTo, ref sNoneUser, 0, "To", false, ref sErr) == -1)
                        throw new Exception(sErr);
                }
                else
                    if (oDsTo != null && oDsTo.Tables.Count > 0 && oDsTo.Tables[0].Rows.Count > 0)
                    {
                        // An empty box clears the To rows, so the search receives no existing
                        // recipients.
                        oDsTo.Tables[0].Clear();
                    }

                // The search and the cache lookup below read LOGIN_NAME and USER_NAME, so both
                // columns are added if missing.
                if (!oDsTo.Tables[0].Columns.Contains("LOGIN_NAME"))
                {
                    oDcol = new DataColumn();
                    oDcol.ColumnName = "LOGIN_NAME";
                    oDcol.DataType = System.Type.GetType("System.String");
                    oDsTo.Tables[0].Columns.Add(oDcol);
                    oDsTo.AcceptChanges();
                }

                if (!oDsTo.Tables[0].Columns.Contains("USER_NAME"))
                {
                    oDcol = new DataColumn();
                    oDcol.ColumnName = "USER_NAME";
                    oDcol.DataType = System.Type.GetType("System.String");
                    oDsTo.Tables[0].Columns.Add(oDcol);
                    oDsTo.AcceptChanges();
                }

                // Setting this key throws when LOGIN_NAME holds duplicates or nulls. That
                // exception reaches the catch, which closes the form.
                oDsTo.Tables[0].PrimaryKey = new DataColumn[] { oDsTo.Tables[0].Columns["LOGIN_NAME"] };

                // Rows.Find needs a primary key on the cached user table, so LOGIN_NAME is set as
                // its key before the lookup. Logins not found in the cache keep an empty
                // USER_NAME.
                oCacheManager.GetFromCache("USER_MASTER", ref oDsUsers, ref sErr);
                oDsUsers.Tables[0].PrimaryKey = new DataColumn[] { oDsUsers.Tables[0].Columns["LOGIN_NAME"] };
                foreach (DataRow oDr in oDsTo.Tables[0].Rows)
                {
                    oRow = oDsUsers.Tables[0].Rows.Find(oDr["LOGIN_NAME"].ToString().Trim());
                    if (oRow != null)
                    {
                        oDr["USER_NAME"] = oRow["USER_NAME"].ToString().Trim();
                    }
                }
                oDsTo.AcceptChanges();
                // The search edits oDsTo in place. A -1 result leaves the box as it was and
                // returns, with a message only when sErr has text.
                iRet = oCommonSearch.Get_SelectUsers(ref oDsTo, ref sErr, false, null);
                if (iRet == -1)
                {
                    if (sErr != string.Empty && sErr.Length > 0)
                        MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_4297"), 1000017, true) + Environment.NewLine + sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // No rows left after the search: the box keeps only the unmatched typed text, and
                // the handler ends without rebuilding the table.
                if (oDsTo.Tables[0].Rows.Count == 0)
                {
                    if (sNoneUser != string.Empty)
                        txtTo.Text = sNoneUser.ToString();
                    else
                        txtTo.Text = "";
                    iRet = -1;
                    return;
                }
                txtTo.Text = "";
                //For Removing Deleted Rows
                int iCount = oDsTo.Tables[0].Rows.Count;
                // Keeps only rows whose ROW_STATUS is not 'D'. The table is rebuilt only if the
                // filter hid at least one row.
                oDsTo.Tables[0].DefaultView.RowFilter = "ROW_STATUS<>'D'";
                DataView dv = oDsTo.Tables[0].DefaultView;
                DataTable dt = dv.ToTable();
                int itmpCount = dt.Rows.Count;
                if (itmpCount < iCount)
                {
                    // ToTable returns a separate table, so Tables[0] has to be removed and
                    // replaced. With two tables, the second is copied first, both are removed
                    // (removing index 0 twice), and then they are added back in the original
                    // order.
                    if (oDsTo.Tables.Count == 2)
                    {
                        DataTable dtTemp = oDsTo.Tables[1].Copy();
                        oDsTo.Tables.Remove(oDsTo.Tables[0]);
                        oDsTo.Tables.Remove(oDsTo.Tables[0]);
                        oDsTo.AcceptChanges();
                        oDsTo.Tables.Add(dt);
                        oDsTo.Tables.Add(dtTemp);
                        oDsTo.AcceptChanges();
                    }
                    else
                        if (oDsTo.Tables.Count == 1)
                        {
                            oDsTo.Tables.Remove(oDsTo.Tables[0]);
                            oDsTo.AcceptChanges();
                            oDsTo.Tables.Add(dt);
                            oDsTo.AcceptChanges();
                        }

                }
                // Joins the remaining login names with ';' and then removes the trailing
                // separator, so rows ann and bob give "ann;bob".
                for (int i = 0; i < oDsTo.Tables[0].Rows.Count; i++)
                {
                    txtTo.Text = txtTo.Text + oDsTo.Tables[0].Rows[i]["LOGIN_NAME"].ToString() + ";";
                }
                //Removing the separator at last
                if (!txtTo.Text.ToString().Equals(""))
                {
                    string str = txtTo.Text.ToString();
                    txtTo.Text = str.Substring(0, str.Length - 1);
                }
                if (sNoneUser != string.Empty && !txtTo.Text.ToString().Equals(""))
                {
                    txtTo.Text = txtTo.Text + ";" + sNoneUser.ToString();
                }
                else if (sNoneUser != string.Empty)
                    txtTo.Text += sNoneUser.ToString();
                iRet = 1;
                #endregion


            }
            catch (Exception ex)
            {
                // Any failure, including a duplicate-key error, shows the message and closes the
                // form.
                MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_1025"), 1000019, true) + Environment.NewLine + ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.Close();
            }

        }
        #endregion

        #region Searching CC
        /// <summary>
        /// Validates the entered login names and mail ids of the CC list and opens the user search
        /// with them. The selected users are written back to the CC text box.
        /// </summary>        
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCC_Click(object sender, System.EventArgs e)
        {

            // Runs when the CC button is clicked, following the same sequence as btnTo_Click for
            // the CC list. An empty box starts a new DataSet, forwarded mails take LOGIN_NAME from
            // MAILFROM, and reply sets take it from MAIL_TO. Errors are shown with sErr, and
            // unlike the To handler this one does not close the form.
            iRet = -1;
            oCacheManager = new CacheManager(ref oTools);

            string sNoneUser = string.Empty;

            try
            {
                #region " V8.5 "
                if (txtCC.Text != string.Empty && oTools.CompileSQL(txtCC.Text.ToString()) != string.Empty)
                {

                    if (oMailTools == null)
                        oMailTools = new Utilities.MailTools(ref oTools);

                    // Validates the typed CC list into oDsCC, with 1 and "CC" as the list markers.
                    // Text not matched comes back in sNoneUser.
                    if (oMailTools.ValidateLoginAndMailIdInList(txtCC.Text.ToString(), ref oDsCC, ref sNoneUser, 1, "CC", false, ref sErr) == -1)
                        throw new Exception(sErr);
                }
                else
                    oDsCC = new DataSet();

                // A new or empty set gets a table, so the column checks and Tables[0] reads below
                // always have one.
                if (oDsCC.Tables.Count == 0)
                {
                    DataTable dt = new DataTable();
                    oDsCC.Tables.Add(dt);
                    oDsCC.AcceptChanges();
                }

                if (!oDsCC.Tables[0].Columns.Contains("LOGIN_NAME"))
                {
                    oDcol = new DataColumn();
                    oDcol.ColumnName = "LOGIN_NAME";
                    oDcol.DataType = System.Type.GetType("System.String");
                    oDsCC.Tables[0].Columns.Add(oDcol);
                    oDsCC.AcceptChanges();
                }

                if (!oDsCC.Tables[0].Columns.Contains("USER_NAME"))
                {
                    oDcol = new DataColumn();
                    oDcol.ColumnName = "USER_NAME";
                    oDcol.DataType = System.Type.GetType("System.String");
                    oDsCC.Tables[0].Columns.Add(oDcol);
                    oDsCC.AcceptChanges();
                }

                if (oDsCC.Tables[0].Rows.Count > 0)
                {
                    #region " For Forward Mails"
                    // For sets that carry MAILFROM, each row's LOGIN_NAME is replaced with the
                    // sender login.
                    if (oDsCC.Tables[0].Columns.Contains("MAILFROM"))
                    {
                        foreach (DataRow oDr in oDsCC.Tables[0].Rows)
                        {
                            oDr["LOGIN_NAME"] = oDr["MAILFROM"];
                            oDsCC.AcceptChanges();
                        }
                    }

                    #endregion


                    #region " For Reply Mails"
                    // Runs after the MAILFROM copy, so when a set has both columns, a non-empty
                    // MAIL_TO wins. A row with MAIL_TO "bob" and MAILFROM "ann" ends with
                    // LOGIN_NAME "bob".
                    if (oDsCC.Tables[0].Columns.Contains("MAIL_TO"))
                    {
                        foreach (DataRow oDr in oDsCC.Tables[0].Rows)
                        {
                            if (oDr["MAIL_TO"].ToString() != "")
                            {
                                oDr["LOGIN_NAME"] = oDr["MAIL_TO"];
                                oDsCC.AcceptChanges();
                            }
                        }
                    }

                    #endregion
                }


                System.Data.DataSet oDsUsers = new System.Data.DataSet();
                DataRow oRow;
                oCacheManager.GetFromCache("USER_MASTER", ref oDsUsers, ref sErr);
                oDsUsers.Tables[0].PrimaryKey = new DataColumn[] { oDsUsers.Tables[0].Columns["LOGIN_NAME"] };

                // Fills USER_NAME from the cached user master for each CC login it finds. The
                // lookup key is trimmed, and logins not found keep their current USER_NAME.
                foreach (DataRow oDr in oDsCC.Tables[0].Rows)
                {

                    oRow = oDsUsers.Tables[0].Rows.Find(oDr["LOGIN_NAME"].ToString().Trim());

                    if (oRow != null)
                    {
                        oDr["USER_NAME"] = oRow["USER_NAME"].ToString().Trim();

                    }
                }
                oDsTo.AcceptChanges();

                // The primary key on LOGIN_NAME is set just before the search. Duplicate or null
                // logins throw here and go to the catch.
                oDsCC.Tables[0].PrimaryKey = new DataColumn[] { oDsCC.Tables[0].Columns["LOGIN_NAME"] };
                // A -1 from the search with error text is raised as an exception, whose catch
                // shows sErr. Without error text, the handler just returns and the CC box is
                // unchanged.
                iRet = oCommonSearch.Get_SelectUsers(ref oDsCC, ref sErr, false, null);
                if (iRet == -1)
                {
                    if (sErr.Trim().Length > 0)
                        throw new Exception(oTools.GetMessage("Unable to open user Search.", 1000020, true) + Environment.NewLine + sErr);
                    return;

                }
                txtCC.Text = "";
                //For Removing Deleted Rows
                
                oDsCC.Tables[0].DefaultView.RowFilter = "ROW_STATUS<>'D'";

                // Unlike the To handler, the CC table is always rebuilt from the filtered view,
                // whether or not any row was marked 'D'.
                DataTable dt1 = oDsCC.Tables[0].DefaultView.ToTable(); 
                oDsCC.Tables.Remove(oDsCC.Tables[0]);
                oDsCC.AcceptChanges();
                oDsCC.Tables.Add(dt1);
                oDsCC.AcceptChanges(); 


                txtCC.Text = "";
                for (int i = 0; i < oDsCC.Tables[0].Rows.Count; i++)
                {
                    // Besides 'D' rows, rows with an empty LOGIN_NAME are also left out of the CC
                    // text.
                    if (oDsCC.Tables[0].Rows[i]["ROW_STATUS"].ToString() != "D" && oDsCC.Tables[0].Rows[i]["LOGIN_NAME"].ToString() != "")
                    {
                        txtCC.Text = txtCC.Text + oDsCC.Tables[0].Rows[i]["LOGIN_NAME"].ToString() + ";";
                    }


                    
                }


                //Removing the separator at last
                if (!txtCC.Text.ToString().Equals(""))
                {
                    // The text is trimmed before the last character is removed, so the character
                    // removed is the final ';' even if whitespace followed it.
                    string str = txtCC.Text.ToString().Trim();
                    txtCC.Text = str.Substring(0, str.Length - 1);
                }
                if (sNoneUser != string.Empty && !txtCC.Text.ToString().Equals(""))
                {
                    txtCC.Text = txtCC.Text + ";" + sNoneUser.ToString();
                }
                else if (sNoneUser != string.Empty)
                    txtCC.Text += sNoneUser.ToString();
                iRet = 1;
                #endregion

            }
            catch (Exception ex)
            {
                MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_1025"), 1000021, true) + Environment.NewLine + sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            }

        }
        #endregion

        #region "Sending Mail with Attachment"
        #region " tsbtnSend_Click "
        /// <summary>
        /// Send the Mail to all users identified
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbtnSend_Click(object sender, System.EventArgs e)
        {
            // Runs when Send is clicked, and works in order: check the boxes and subject, check
            // the caches, validate recipients, upload disk attachments, read the priority, check
            // recipients' mail settings, send, and update the stored mail and the answered mail.
            // Every exit through EndSend resets the cursor and shows sErr when it has text. Some
            // paths return directly or close the form before reaching it.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            System.Data.DataSet oDsUsers = new DataSet();
            string sEmailMsg = "";
            iRet = -1;
            sErr = "";
            try
            {
                Utilities.DocumentTools oDm = new Utilities.DocumentTools(ref oTools);
                #region " V8.5 "
                #region " Mail Validations "
                // Both boxes must be empty to trigger the warning. One non-empty box is enough to
                // continue.
                if (txtTo.Text == string.Empty && oTools.CompileSQL(txtTo.Text.ToString()) == string.Empty)
                {
                    if (txtCC.Text == string.Empty && oTools.CompileSQL(txtCC.Text.ToString()) == string.Empty)
                    {
                        MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_3334"), 1000028, true) + Environment.NewLine + sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        iRet = -1;
                        goto EndSend;
                    }
                }
                // A blank subject needs a Yes. Any other answer puts focus on the subject and
                // stops without a message, because sErr is still empty.
                if (txtSubject.Text.ToString().Trim() == "")
                {
                    //Do you want to continue sending the mail without a subject
                    if (MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_7643"), 1000023, true), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) != DialogResult.Yes)
                    {
                        txtSubject.Focus();
                        goto EndSend;
                    }
                }
                #endregion


                System.Data.DataSet oDsSysConfig = new DataSet();

                CacheManager oCacheManager = new CacheManager(ref oTools);

                // These two cache reads act as gates: a -1 from either replaces sErr with its own
                // text and stops the send.
                iRet = oCacheManager.GetFromCache("USER_MASTER", ref oDsUsers, ref sErr);

                if (iRet == -1)
                {
                    sErr = oTools.GetMessage(MsgManager.GetMessage("M_5702"), 1000024, true);
                    goto EndSend;
                }

                iRet = oCacheManager.GetFromCache("SYS_CONFIG", ref oDsSysConfig, ref sErr);

                if (iRet == -1)
                {
                    sErr = oTools.GetMessage(MsgManager.GetMessage("M_5680"), 1000025, true);
                    goto EndSend;

                }


                // This local MailTools hides the field of the same name. Its iMail_ID after
                // SendMail is the id used to update MAIL_BOX below.
                Utilities.MailTools oMailTools = new Utilities.MailTools(ref oTools);

                // Validates the To and CC text together into oDsTo, which is then the only
                // recipient set passed to SendMail. oDsCC is not passed, so CC entries reach the
                // send only through what this call writes into oDsTo.
                if (oMailTools.ValidateLoginAndMailId(ref oDsTo, txtTo.Text, txtCC.Text, "", true, true, ref sErr) == -1)
                    throw new Exception(sErr);

                // The body comes from the editor's current DocumentText, trimmed and passed
                // through ReplaceTags with true, not from txtMessage.
                sEmailMsg = oTools.ReplaceTags(lambEditor.DocumentText.Trim(),true, ref sErr);
                if (oDsAttachments != null && oDsAttachments.Tables.Count > 0 && oDsAttachments.
                   Tables[0].Rows.Count > 0 && oDsAttachments.Tables[0].Columns.Contains("WRENCH_DOC"))
                {
                    foreach (DataRow dr in oDsAttachments.Tables[0].Rows)
                    {
                        int iIdoc = 0;
                        int iIsWrenchDoc = 0;
                        // TryParse gives 0 for DBNull or non-numeric values, so such rows are
                        // treated as document-store attachments and are not uploaded.
                        Int32.TryParse(dr["WRENCH_DOC"].ToString(), out iIsWrenchDoc);
                        if (iIsWrenchDoc == 1)
                        {
                            if (oDsAttachments.Tables[0].Columns.Contains("FILE_PATH"))
                            {
                                if (dr["FILE_PATH"].ToString().Length > 0)
                                {
                                    string sFilePath = dr["FILE_PATH"].ToString();
                                    // Rows that point to a disk file are stored as DOCUMENT_FILE
                                    // documents, and the new id replaces IDOC_ID before SendMail
                                    // reads the attachment set. A failure shows sErr and returns
                                    // right away, so nothing is sent.
                                    iRet = oDm.Add_File(ref iIdoc, sFilePath, ref sErr, Shared.NucleusEnumerators.Document.DocumentType.DOCUMENT_FILE);
                                    if (iRet == (int)Constants.FunctionReturn.SUCCESS)
                                    {
                                        dr["IDOC_ID"] = iIdoc;
                                    }
                                    else
                                    {
                                        MessageBox.Show(sErr, oTools.ApplicationName,
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    oDsAttachments.AcceptChanges();
                }

                // Reads Tables[0] directly, so the To set must have a table here. Load guarantees
                // this when it created one for an empty set.
                if (oDsTo != null && oDsTo.Tables[0].Rows.Count > 0)
                {

                  

                    iRet = -1;
                    int iMailPriority = 0;
                    iRet = GetPriority(ref iMailPriority, ref sErr);
                    if (iRet == -1)
                    {
                        goto EndSend;
                    }

                    #region Check Mail Setting
                    string sLoginNames = "";
                    string sDisabledUsers = "";
                    // Builds a quoted IN list from every To login, each passed through CompileSQL.
                    // For ann and bob the list is 'ann','bob'.
                    foreach (DataRow dRow in oDsTo.Tables[0].Rows)
                        sLoginNames = sLoginNames.Length == 0 ? "'" + oTools.CompileSQL(dRow["LOGIN_NAME"].ToString()) + "'" : sLoginNames + ",'" + oTools.CompileSQL(dRow["LOGIN_NAME"].ToString()) + "'";
                    string[] sSQLSettings = new string[1];
                    // Reads the internal and external mail flags for those logins where
                    // OPERATION_ID = 3. The "*," prefix is part of the batch format passed to
                    // oTools.GetData.
                    sSQLSettings[0] = @"*,SELECT LOGIN_NAME, ENABLE_INT_MAIL, ENABLE_EXT_MAIL FROM MAIL_SETTINGS_USR 
                                WHERE LOGIN_NAME IN (" + sLoginNames + ") AND OPERATION_ID = 3";
                    DataSet oDsMailSetting = new DataSet();
                    oTools.GetData(oTools.Native, sSQLSettings, ref oDsMailSetting, ref sErr);
                    if (oDsMailSetting != null && oDsMailSetting.Tables.Count > 0)
                    {
                        // Recipients with ENABLE_INT_MAIL=0 are listed in one warning. Sending
                        // stops only when the number of such rows equals the number of To rows.
                        // With ann, bob and cy in To and ann and bob disabled, the warning names
                        // "ann, bob" and sending continues with oDsTo unchanged.
                        DataRow[] oDrs = oDsMailSetting.Tables[0].Select("ENABLE_INT_MAIL=0");
                        if (oDrs != null && oDrs.Length > 0)
                        {
                            for (int iRow = 0; iRow < oDrs.Length; iRow++)
                                sDisabledUsers = sDisabledUsers.Length == 0 ? oDrs[iRow]["LOGIN_NAME"].ToString() : sDisabledUsers + ", " + oDrs[iRow]["LOGIN_NAME"].ToString();
                            MessageBox.Show(MsgManager.GetMessage("M_1615") + sDisabledUsers + "\nsince internal mail is disabled for recipient(s).", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            if (oDrs.Length == oDsTo.Tables[0].Rows.Count)
                                return;
                        }
                    }
                    #endregion

                    if (isReplyMail == 1)
                    {

                        // The filter matches empty strings only. Rows whose LOGIN_NAME is null do
                        // not match and stay in the set.
                        DataRow[] oDrNull = oDsTo.Tables[0].Select("LOGIN_NAME=''");
                        foreach (DataRow oDr in oDrNull)
                        {
                            oDsTo.Tables[0].Rows.Remove(oDr);
                        }
                        oDsTo.AcceptChanges();
                        iRet = oMailTools.SendMail(oTools.LoginName, oDsTo, txtSubject.Text.ToString(), sEmailMsg, oDsAttachments, iMailPriority,
                            Shared.NucleusEnumerators.Nucleus_Objects.MAIL.ToString(), 0, Shared.Enumerators.Mail.ExternalMailList.INTERNAL, ref sErr);
                        // After a successful send, the new mail's MAIL_BOX row gets MAIL_ORIGIN=1.
                        // The result of this update is not checked.
                        if (iRet == 1)
                        {
                            sStatus = new string[1];
                            sSQL = new string[1];
                            sSQL[0] = "UPDATE MAIL_BOX SET MAIL_ORIGIN=1 WHERE MAIL_ID=" + oMailTools.iMail_ID + "";

                            oTools.ExecuteSQL(oTools.Native, sSQL, ref sStatus, ref sErr);
                        }



                        // A negative reply id ends the handler here, before the failure check, the
                        // form closing and OperationStatus. Any sErr is still shown at EndSend.
                        if (iReplyForMailID < 0)
                        {
                            goto EndSend;
                        }
                    }
                    else
                    {
                        #region not Reply Mail "Mail Write To Unit"
                        // In non-reply mode, iFromMom picks between a MOM mail linked to iMomId
                        // and an ordinary internal mail with object id 0.
                        if (iFromMom == 1)
                        {

                            iRet = oMailTools.SendMail(oTools.LoginName, oDsTo, txtSubject.Text.ToString(), sEmailMsg, oDsAttachments, iMailPriority,
                                   Shared.NucleusEnumerators.Nucleus_Objects.MOM.ToString(), iMomId, Shared.Enumerators.Mail.ExternalMailList.MOM, ref sErr);
                        }
                        else
                           iRet = oMailTools.SendMail(oTools.LoginName, oDsTo, txtSubject.Text.ToString(), sEmailMsg, oDsAttachments, iMailPriority,
                            Shared.NucleusEnumerators.Nucleus_Objects.MAIL.ToString(), 0, Shared.Enumerators.Mail.ExternalMailList.INTERNAL, ref sErr);
                        if (iRet == 1)
                        {
                            sStatus = new string[1];
                            sSQL = new string[1];
                            sSQL[0] = "UPDATE MAIL_BOX SET MAIL_ORIGIN=1 WHERE MAIL_ID=" + oMailTools.iMail_ID + "";

                            oTools.ExecuteSQL(oTools.Native, sSQL, ref sStatus, ref sErr);
                        }


                        // A negative result or any text in sErr is enough to take this path, even
                        // when SendMail returned 1. The form closes and OperationStatus stays 0.
                        if (iRet < 0 || sErr != string.Empty)
                        {
                            MessageBox.Show(sErr, oTools.ApplicationName,
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            sErr = string.Empty;

                            this.Close();
                            goto EndSend;
                        }
                        #endregion
                    }
                    // Reached only by the reply branch with a failed send, because non-reply
                    // failures already left above. The M_5711 text is shown at EndSend after the
                    // form closes.
                    if (iRet < 0)
                    {
                        sErr = oTools.GetMessage(MsgManager.GetMessage("M_5711"), 1000027, true);
                        this.Close();
                        goto EndSend;
                    }
                    // Close does not end the method. Execution goes on to the replied-status
                    // update and the confirmation box below.
                    iRet = 1;
                    iOperationStatus = 1;
                    this.Close();
                }
                else
                {
                    // Reached when oDsTo has no rows after validation. It shows the same M_3334
                    // warning used for empty boxes.
                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_3334"), 1000028, true) + Environment.NewLine + sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    iRet = -1;
                    goto EndSend;
                }



                if (iReplyForMailID > 0)//move to replied status
                {
                    sSQL = new string[1];
                    sStatus = new string[1];
                    // Sets status 3 only on the answered mail's row for the signed-in login. A -1
                    // result sends its sErr to EndSend.
                    sSQL[0] = "update MAIL_RECIPIENTS set mail_status = 3 where mail_id=" + iReplyForMailID + " AND MAIL_TO = N'" + oTools.CompileSQL(oTools.LoginName) + "'";

                    iRet = oTools.ExecuteSQL(oTools.Native,
                        sSQL, ref sStatus, ref sErr);
                    if (iRet == -1)
                    {
                        goto EndSend;
                    }
                }
                if (iFromMom == 0)
                {
                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_1971"), 1000029, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                // Success path: the status is set for callers, and the form closes if it has not
                // already. The wait cursor set here is reset at EndSend right after.
                iOperationStatus = 1;
                Close();
                iRet = 1;
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                #endregion

            }
            catch (Exception ex)
            {
                // The exception message becomes sErr, which EndSend shows.
                sErr = ex.Message;
            }
            // Common exit for the goto statements and for falling through: restores the default
            // cursor and shows any pending error text.
            EndSend:
            System.Windows.Forms.Cursor.Current = Cursors.Default;
            if (sErr != "")
            {

                MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            }
        }
        #endregion

        #region "Check for Duplicate of To and CC while sending"
        /// <summary>
        /// This function is for checking for duplicates or loop holes in sending the 
        /// mail in cc and as well as To.
        /// </summary>
        /// <param name="oDsTo">carries a dataset whose to the people to whom a mail must be sent</param>
        /// <param name="oDsCC">carries a dataset who are on the carbon copy list</param>
        /// <param name="SameUserExists">the referrenced parameter is used to check if same people are there in TO as in CC</param>
        /// <param name="sErr">referrenced string that will have error if any</param>
        /// <returns>returns 1</returns>
        #endregion

        #region Validation For Equal Columns
        private int CheckSameUsers(System.Data.DataSet oDsTo, System.Data.DataSet oDsCC, ref int SameUserExists, ref string sErr)
        {

            // Returns SUCCESS on every path, including when either set has no tables. It sets
            // SameUserExists to 1 when any To login is also a CC key, and otherwise leaves it as
            // the caller passed it. The key changes sit outside the try, so duplicate or null
            // login names there raise to the caller.
            iRet = -1;
            string sPk = "";
            if (oDsTo.Tables.Count > 0)
            {
                oDsTo.Tables[0].PrimaryKey = null;
                oDsTo.Tables[0].PrimaryKey = new DataColumn[] { oDsTo.Tables[0].Columns["LOGIN_NAME"] };
            }
            else
            {
                iRet = (int)Constants.FunctionReturn.SUCCESS;
                return iRet;
            }
            if (oDsCC.Tables.Count > 0)
            {
                oDsCC.Tables[0].PrimaryKey = null;
                oDsCC.Tables[0].PrimaryKey = new DataColumn[] { oDsCC.Tables[0].Columns["LOGIN_NAME"] };
            }
            else
            {
                iRet = (int)Constants.FunctionReturn.SUCCESS;
                return iRet;
            }
            try
            {
                // Stops at the first To login found in CC. Exceptions inside the loop are
                // swallowed and still end in SUCCESS.
                foreach (DataRow oRow in oDsTo.Tables[0].Rows)
                {

                    sPk = oRow["LOGIN_NAME"].ToString();
                    DataRow oTmp = oDsCC.Tables[0].Rows.Find(sPk);
                    if (oTmp != null)
                    {
                        SameUserExists = 1;
                        iRet = (int)Constants.FunctionReturn.SUCCESS;
                        goto End;

                    }
                }
            }
            catch (Exception ex)
            {
            }
            iRet = (int)Constants.FunctionReturn.SUCCESS;
        End:
            return iRet;

        }
        #endregion
        #endregion

        #region "Delete/Insert/View Attachment"
        #region " Delete Attachment "
        private void deleteAttachmentToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                #region " V8.5 "
                // Asks first, with No as the default button. Only the first selected node is used,
                // even though the tree allows multiple selection.
                if (xtlAttachments.Selection[0] != null && System.Windows.Forms.MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_688"), 1000064, true), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)                  
                {
                    // files not yet sent all have IDOC_ID 0: once attachments are added each row has its own SL_NO
                    string sKey = oDsAttachments.Tables[0].Columns.Contains("SL_NO") ? "SL_NO" : "IDOC_ID";
                    // Compares every row by the chosen key as a string and deletes the rows that
                    // match.
                    for (int i = 0; i < oDsAttachments.Tables[0].Rows.Count; i++)
                    {
                        if (oDsAttachments.Tables[0].Rows[i][sKey].ToString() == xtlAttachments.Selection[0][sKey].ToString())
                        {
                            oDsAttachments.Tables[0].Rows[i].Delete();
                            // AcceptChanges right after Delete removes the row from the
                            // collection, so it disappears from the bound tree at once and the
                            // table's count goes down.
                            oDsAttachments.AcceptChanges();
                        }
                    }
                }                
                #endregion
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_979"), 1000031, true) + Environment.NewLine + sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            }


        }
        #endregion

        #region "Close Button - Invoking Close event on New Mail Form"

        private void tsbClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region "Function For getting Priority"
        /// <summary>
        /// Turns the priority combo text into 1 for "High Priority", 0 for "Normal Priority" and -1
        /// for "Low Priority". Any other text, including an empty one, leaves iPriority as the
        /// caller passed it (0 from tsbtnSend_Click). The method returns SUCCESS on every path, and
        /// only the catch writes rsErr.
        /// </summary>
        private int GetPriority(ref int iPriority, ref string rsErr)
        {
            iRet = (int)Constants.FunctionReturn.SUCCESS;

            try
            {
                if (toolStripComboBox_Priority1.Text == "Normal Priority")
                {
                    iPriority = 0;
                    iRet = (int)Constants.FunctionReturn.SUCCESS;
                    goto End;
                }
                if (toolStripComboBox_Priority1.Text == "High Priority")
                {
                    iPriority = 1;
                    iRet = (int)Constants.FunctionReturn.SUCCESS;
                    goto End;
                }
                if (toolStripComboBox_Priority1.Text == "Low Priority")
                {
                    iPriority = -1;
                    iRet = (int)Constants.FunctionReturn.SUCCESS;
                    goto End;
                }
                iRet = (int)Constants.FunctionReturn.SUCCESS;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
            }

        End:
            return iRet;
        }
        #endregion

        #endregion

        #region "Helper Functions"
        #region " Update Datasets "
        /// <summary>
        /// Prepares the sets passed to the reply constructor. It needs oDsTo.Tables[0] with a
        /// MAILFROM column and a non-null oDsCC. It adds LOGIN_NAME, USER_NAME and ROW_STATUS where
        /// missing, copies MAILFROM into LOGIN_NAME with status "O", and fills USER_NAME from the
        /// cached user master.
        /// </summary>
        private void UpdateDatasets()
        {
            if (!oDsTo.Tables[0].Columns.Contains("LOGIN_NAME"))
            {
                oDcol = new DataColumn();
                oDcol.ColumnName = "LOGIN_NAME";
                oDcol.DataType = System.Type.GetType("System.String");
                oDsTo.Tables[0].Columns.Add(oDcol);
            }
            if (!oDsTo.Tables[0].Columns.Contains("USER_NAME"))
            {
                oDcol = new DataColumn();
                oDcol.ColumnName = "USER_NAME";
                oDcol.DataType = System.Type.GetType("System.String");
                oDsTo.Tables[0].Columns.Add(oDcol);
            }

            // An empty CC set gets a table so that the column checks below and Load's later reads
            // of Tables[0] have one. CC rows keep their data: only columns are added.
            if (!(oDsCC.Tables.Count > 0))
            {
                oDsCC.Tables.Add(new DataTable());
            }
            if (!oDsCC.Tables[0].Columns.Contains("LOGIN_NAME"))
            {
                oDcol = new DataColumn();
                oDcol.ColumnName = "LOGIN_NAME";
                oDcol.DataType = System.Type.GetType("System.String");
                oDsCC.Tables[0].Columns.Add(oDcol);
            }
            if (!oDsCC.Tables[0].Columns.Contains("USER_NAME"))
            {
                oDcol = new DataColumn();
                oDcol.ColumnName = "USER_NAME";
                oDcol.DataType = System.Type.GetType("System.String");
                oDsCC.Tables[0].Columns.Add(oDcol);
            }

            if (!oDsTo.Tables[0].Columns.Contains("ROW_STATUS"))
            {
                oDcol = new DataColumn();
                oDcol.ColumnName = "ROW_STATUS";
                oDcol.DataType = System.Type.GetType("System.String");
                oDsTo.Tables[0].Columns.Add(oDcol);
                oDsTo.AcceptChanges();
            }

            // Every To row is overwritten from MAILFROM, so whatever LOGIN_NAME the caller
            // supplied is replaced by the sender.
            foreach (DataRow Dr in oDsTo.Tables[0].Rows)
            {
                Dr["LOGIN_NAME"] = Dr["MAILFROM"].ToString();
                Dr["ROW_STATUS"] = "O";
            }

            DataSet oDTemp = new DataSet();
            DataRow oRow;
            oDsTo.AcceptChanges();

            #region "Add user names in oDsTo by using cached user names"
            oCacheManager = new CacheManager(ref oTools);
            oCacheManager.GetFromCache("USER_MASTER", ref oDTemp, ref sErr);
            // Rows.Find needs the cached table keyed on LOGIN_NAME. Logins not found keep an empty
            // USER_NAME.
            oDTemp.Tables[0].PrimaryKey = new DataColumn[] { oDTemp.Tables[0].Columns["LOGIN_NAME"] };

            foreach (DataRow oDr in oDsTo.Tables[0].Rows)
            {
                oRow = oDTemp.Tables[0].Rows.Find(oDr["LOGIN_NAME"].ToString().Trim());
                if (oRow != null)
                {
                    oDr["USER_NAME"] = oRow["USER_NAME"].ToString().Trim();
                }
            }
            #endregion
        }
        #endregion

        #region " Make Attachment Table "

        /// <summary>
        /// Builds a table with an auto-increment Int32 ID as its primary key, followed by FILENAME
        /// and FULLFILENAME text columns.
        /// </summary>
        private DataTable MakeAttachmentTable()
        {
            DataTable oDt = new DataTable();

            //RECORD ID
            DataColumn oDc = new DataColumn();
            oDc.DataType = System.Type.GetType("System.Int32");
            oDc.ColumnName = "ID";
            oDc.AutoIncrement = true;
            oDt.Columns.Add(oDc);

            //File name
            DataColumn oDfName = new DataColumn();
            oDfName.DataType = System.Type.GetType("System.String");
            oDfName.ColumnName = "FILENAME";


            //Path
            DataColumn oDfPath = new DataColumn();

            oDfPath.DataType = System.Type.GetType("System.String");
            oDfPath.ColumnName = "FULLFILENAME";

            oDt.Columns.Add(oDfName);
            oDt.Columns.Add(oDfPath);

            DataColumn[] odc = new DataColumn[1];
            odc[0] = oDc;
            oDt.PrimaryKey = odc;

            return oDt;
        }
        #endregion

        #region " Get File For Attachment "
        /// <summary>
        /// Adds attachments according to iWrenchDoc. It first makes sure the attachment table has
        /// every column the tree, the send and the delete handler read. With 0 it adds chosen store
        /// documents after security and Specter checks. With 1 it adds one disk file after type and
        /// size checks. Returns SUCCESS, -1 or ERROR, with rsErr set on most failures.
        /// </summary>
        private int GetFileForAttachment(ref string rsErr)
        {
            iRet = -1;
            Utilities.DocumentTools oDm;
            
            string sFileType = "";
            try
            {
                if (oDsAttachments.Tables.Count == 0)
                {
                    DataTable dt = new DataTable();
                    oDsAttachments.Tables.Add(dt);
                }

                #region "ADD FILE TYPE COLUMN"
                if (!oDsAttachments.Tables[0].Columns.Contains("FILETYPE_ID"))
                {
                    oDcol = new DataColumn();
                    oDcol.ColumnName = "FILETYPE_ID";
                    oDcol.DataType = System.Type.GetType("System.Int32");
                    oDsAttachments.Tables[0].Columns.Add(oDcol);
                }
                #endregion

                #region "ADD COLUMNS FOR MAIL ATTACHMENT"

                if (!oDsAttachments.Tables[0].Columns.Contains("DOC_DESCRIPTION"))
                {
                    oDcol = new DataColumn();
                    oDcol.ColumnName = "DOC_DESCRIPTION";
                    oDcol.DataType = System.Type.GetType("System.String");
                    oDsAttachments.Tables[0].Columns.Add(oDcol);
                }
                if (!oDsAttachments.Tables[0].Columns.Contains("REV_NO"))
                {
                    oDcol = new DataColumn();
                    oDcol.ColumnName = "REV_NO";
                    oDcol.DataType = System.Type.GetType("System.Int32");
                    oDsAttachments.Tables[0].Columns.Add(oDcol);
                }
                if (!oDsAttachments.Tables[0].Columns.Contains("DOC_NO"))
                {
                    oDcol = new DataColumn();
                    oDcol.ColumnName = "DOC_NO";
                    oDcol.DataType = System.Type.GetType("System.String");
                    oDsAttachments.Tables[0].Columns.Add(oDcol);
                    oDsAttachments.AcceptChanges();
                }
                if (!oDsAttachments.Tables[0].Columns.Contains("IDOC_ID"))
                {
                    oDcol = new DataColumn();
                    oDcol.ColumnName = "IDOC_ID";
                    oDcol.DataType = System.Type.GetType("System.Int32");
                    oDsAttachments.Tables[0].Columns.Add(oDcol);
                    oDsAttachments.AcceptChanges();
                }
                // When SL_NO is added for the first time, existing rows are numbered 1, 2, 3… and
                // iSlNo ends one past the last number. Existing SL_NO values are kept as they are.
                if (!oDsAttachments.Tables[0].Columns.Contains("SL_NO"))
                {
                    oDcol = new DataColumn();
                    oDcol.ColumnName = "SL_NO";
                    oDcol.DataType = System.Type.GetType("System.Int32");
                    oDsAttachments.Tables[0].Columns.Add(oDcol);
                    oDsAttachments.AcceptChanges();
                    iSlNo = 1;
                    foreach (DataRow dr in oDsAttachments.Tables[0].Rows)
                    {

                        dr["SL_NO"] = iSlNo;
                        iSlNo++;
                    }
                    oDsAttachments.AcceptChanges();
                }
                if (!oDsAttachments.Tables[0].Columns.Contains("WRENCH_DOC"))
                {
                    oDcol = new DataColumn();
                    oDcol.ColumnName = "WRENCH_DOC";
                    oDcol.DataType = System.Type.GetType("System.Int32");
                    oDsAttachments.Tables[0].Columns.Add(oDcol);
                    oDsAttachments.AcceptChanges();
                }
                if (!oDsAttachments.Tables[0].Columns.Contains("FILE_PATH"))
                {
                    oDcol = new DataColumn();
                    oDcol.ColumnName = "FILE_PATH";
                    oDcol.DataType = System.Type.GetType("System.String");
                    oDsAttachments.Tables[0].Columns.Add(oDcol);
                    oDsAttachments.AcceptChanges();
                }
                #endregion
                // SL_NO becomes the key only if the table has none yet, so a key supplied by the
                // caller stays in place.
                if (oDsAttachments.Tables[0].PrimaryKey.Length == 0)
                {
                    oDsAttachments.Tables[0].PrimaryKey = new DataColumn[] { oDsAttachments.Tables[0].Columns["SL_NO"] };
                }

                if (iWrenchDoc == 0)
                {
                    System.Data.DataSet oDsFileType = new DataSet();
                   
                    Document.DocumentTools oDocTools = new Document.DocumentTools(ref oTools);
                    DataSet oDsDocuments = new DataSet();
                    // Fetches documents through Get_Documents with true. Any result other than
                    // SUCCESS, or an empty set, adds nothing.
                    iRet = oDocTools.Get_Documents(ref oDsDocuments, ref rsErr, true);
                    if (iRet == (int)Constants.FunctionReturn.SUCCESS)
                    {
                        if (oDsDocuments != null && oDsDocuments.Tables.Count > 0 && oDsDocuments.Tables[0].Rows.Count > 0)
                        {
                            if (oDsDocuments.Tables[0].Columns.Contains("FILE_ID"))
                            {
                                int iFileId = (int)Constants.FunctionReturn.ERROR;
                                // Only the first returned document's FILE_ID is checked with
                                // CanCopyFileToLocalServer. A failure throws, and the catch
                                // replaces the error with the generic M_5667 text.
                                Int32.TryParse(oDsDocuments.Tables[0].Rows[0]["FILE_ID"].ToString(), out iFileId);
                                iRet = oTools.CanCopyFileToLocalServer(iFileId, ref sErr);
                                if (iRet != (int)Constants.FunctionReturn.SUCCESS)
                                {
                                    throw new Exception(sErr);
                                }

                            }

                            // Adds the columns that the copy step reads from each document row:
                            // FILETYPE_ID, SL_NO, WRENCH_DOC and FILE_PATH.
                            oDcol = new DataColumn();
                            oDcol.ColumnName = "FILETYPE_ID";
                            oDcol.DataType = System.Type.GetType("System.Int32");
                            oDsDocuments.Tables[0].Columns.Add(oDcol);
                            oDsDocuments.AcceptChanges();

                            oDcol = new DataColumn();
                            oDcol.ColumnName = "SL_NO";
                            oDcol.DataType = System.Type.GetType("System.Int32");
                            oDsDocuments.Tables[0].Columns.Add(oDcol);
                            oDsDocuments.AcceptChanges();

                            oDcol = new DataColumn();
                            oDcol.ColumnName = "WRENCH_DOC";
                            oDcol.DataType = System.Type.GetType("System.Int32");
                            oDsDocuments.Tables[0].Columns.Add(oDcol);
                            oDsDocuments.AcceptChanges();

                            oDcol = new DataColumn();
                            oDcol.ColumnName = "FILE_PATH";
                            oDcol.DataType = System.Type.GetType("System.String");
                            oDsDocuments.Tables[0].Columns.Add(oDcol);
                            oDsDocuments.AcceptChanges();
                            CacheManager oCache = new CacheManager(ref oTools);
                            // The file type list maps each document's FILE_TYPE to a FILETYPE_ID
                            // for the tree's image column. A failed read or an empty list ends
                            // with nothing added.
                            iRet = oCache.GetFromCache("MAIL_FILEATTACHTYPE", ref oDsFileType, ref rsErr);
                            if (iRet < 0)
                            {
                                goto End;
                            }

                            if (oDsFileType != null && oDsFileType.Tables.Count > 0 && oDsFileType.Tables[0].Rows.Count > 0)
                            {
                                oDm = new Utilities.DocumentTools(ref oTools);
                                WSecurity.CSecurity oSecurity = new CSecurity(ref oTools);
                                bool bAccess = false;
                                int iDistriOption=0;
                                int iSpecterDis=0;

                                DataSet oDsSpecterDoc = new DataSet();
                                DataSet oDsTemp = oDsDocuments.Copy();
                                // Loops over a copy because rows may be removed from oDsDocuments
                                // inside the loop. Each document needs both PRINT and SHARE_MONO
                                // access, or the method stops with ERROR and the security check's
                                // rsErr.
                                foreach (DataRow dRow in oDsTemp.Tables[0].Rows)
                                {
                                    bAccess = oSecurity.SM_CheckSecurity(
                                                                Shared.NucleusEnumerators.Nucleus_Objects.DOCUMENT
                                                                , Convert.ToInt32(dRow["IDOC_ID"].ToString().Trim()), oTools.LoginName
                                                                , WSecurity.CSecurity.SecurityAccess.PRINT, ref rsErr);
                                    if (!bAccess)
                                    {
                                        iRet = (int)Constants.FunctionReturn.ERROR;
                                        goto End;
                                    }
                                    bAccess = oSecurity.SM_CheckSecurity(
                                                                Shared.NucleusEnumerators.Nucleus_Objects.DOCUMENT
                                                                , Convert.ToInt32(dRow["IDOC_ID"].ToString().Trim()), oTools.LoginName
                                                                , WSecurity.CSecurity.SecurityAccess.SHARE_MONO, ref rsErr);
                                    if (!bAccess)
                                    {
                                        iRet = (int)Constants.FunctionReturn.ERROR;
                                        goto End;
                                    }
                                    // Reads the document's distribution settings for its
                                    // INT_REV_NO. Tables[0] holds the disposition and option, and
                                    // Tables[1] holds the associated Specter files.
                                    iRet = Get_SpecterFileConfigurationNames(Convert.ToInt32(dRow["IDOC_ID"].ToString().Trim()), Convert.ToInt32(dRow["INT_REV_NO"].ToString().Trim()),ref oDsSpecterDoc, ref sErr);
                                    if (iRet < 0)
                                    {
                                        iRet = (int)Constants.FunctionReturn.ERROR;
                                        throw new Exception(oTools.GetMessage("Error in getting specter file " ,2065005,true));
                                    }
                                    iDistriOption = Convert.ToInt32(oDsSpecterDoc.Tables[0].Rows[0]["DISTRIBUTION_OPTION"].ToString());
                                    iSpecterDis = Convert.ToInt32(oDsSpecterDoc.Tables[0].Rows[0]["SPECTER_DISPOSITION"].ToString());
                                    // Option 1 attaches the document's Specter files instead of
                                    // the document itself. Other options skip to the next document
                                    // and leave it in the list to be copied below.
                                    if (iDistriOption == 1)
                                    {
                                        if (oDsSpecterDoc.Tables.Count > 1 && oDsSpecterDoc.Tables[1].Rows.Count > 0)
                                        {
                                            for (int iCounter = 0;
                                                iCounter < oDsSpecterDoc.Tables[1].Rows.Count; iCounter++)
                                            {
                                                iSlNo++;
                                                DataColumn[] odct = new DataColumn[1];
                                                odct[0] = oDsAttachments.Tables[0].Columns["SL_NO"];
                                                oDsAttachments.Tables[0].PrimaryKey = odct;


                                                if (!oDsAttachments.Tables[0].Columns.Contains("FILETYPE_ID"))
                                                {
                                                    oDcol = new DataColumn();
                                                    oDcol.ColumnName = "FILETYPE_ID";
                                                    oDcol.DataType = System.Type.GetType("System.Int32");
                                                    oDsAttachments.Tables[0].Columns.Add(oDcol);
                                                    oDsAttachments.AcceptChanges();
                                                }

                                                DataRow oDr = oDsAttachments.Tables[0].NewRow();
                                                if (oDsAttachments.Tables[0].Columns.Contains("MAIL_ID"))
                                                {
                                                    oDr["MAIL_ID"] = iReplyForMailID;
                                                }

                                                // Specter rows take their description and document
                                                // id from the association row, with revision 0. They
                                                // have no FILETYPE_ID or DOC_NO.
                                                oDr["DOC_DESCRIPTION"] = oDsSpecterDoc.Tables[1].Rows[iCounter]["DESCRIPTION"];
                                                oDr["IDOC_ID"] = oDsSpecterDoc.Tables[1].Rows[iCounter]["DOC_ID_ASSO"];
                                                oDr["REV_NO"] = 0;
                                                oDr["SL_NO"] = iSlNo;
                                                oDr["WRENCH_DOC"] = iWrenchDoc;
                                                // "N.A" marks a row that has no disk path.
                                                // tsbtnSend_Click uploads only rows whose WRENCH_DOC
                                                // is 1, and these rows carry 0.
                                                oDr["FILE_PATH"] = "N.A";
                                                oDsAttachments.Tables[0].Rows.Add(oDr);
                                                oDsAttachments.AcceptChanges();
                                            }
                                        }
                                        else
                                        {
                                            // Option 1 without any associated file is an error,
                                            // and the loop stops before any later document is
                                            // checked.
                                            rsErr = "There is no Specter file(s) attached to the document.\nThe Distribution Option in the selected documents genealogy is set as 'Specter file through Mail and Transmittal'";
                                            iRet = (int)Constants.FunctionReturn.ERROR;
                                            goto End;
                                        }
                                        // Removes the document itself from the list, so only its
                                        // Specter files are attached.
                                        DataRow[] oDrselect = oDsDocuments.Tables[0].Select("IDOC_ID=" + Convert.ToInt32(dRow["IDOC_ID"].ToString().Trim()));
                                        if (oDrselect != null && oDrselect.Length > 0)
                                        {
                                            oDsDocuments.Tables[0].Rows.Remove(oDrselect[0]);
                                            oDsDocuments.AcceptChanges();
                                        }

                                    }
                                    else
                                        continue;
                                }
                                for (int i = 0;
                                    i < oDsDocuments.Tables[0].Rows.Count; i++)
                                {
                                    // Each remaining document gets the next serial number. For
                                    // example, with iSlNo at 2 and two documents left, they get 3
                                    // and 4.
                                    iSlNo++;
                                    oDsDocuments.Tables[0].Rows[i]["SL_NO"] = iSlNo;
                                    oDsDocuments.Tables[0].Rows[i]["WRENCH_DOC"] = iWrenchDoc;
                                    oDsDocuments.Tables[0].Rows[i]["FILE_PATH"] = "N.A";
                                    sFileType = oDsDocuments.Tables[0].Rows[i]["FILE_TYPE"].ToString();
                                    // A FILE_TYPE that is not in the cached list leaves
                                    // FILETYPE_ID empty for that row.
                                    DataRow[] oRowSelect = oDsFileType.Tables[0].Select("FILETYPE='" + sFileType + "'");
                                    if (oRowSelect.Length != 0)
                                    {
                                        oDsDocuments.Tables[0].Rows[i]["FILETYPE_ID"] =
                                            Convert.ToInt32(oRowSelect[0]["FILETYPE_ID"].ToString());
                                        oDsDocuments.AcceptChanges();
                                    }
                                    DataColumn[] odct = new DataColumn[1];
                                    odct[0] = oDsAttachments.Tables[0].Columns["SL_NO"];
                                    oDsAttachments.Tables[0].PrimaryKey = odct;


                                    if (!oDsAttachments.Tables[0].Columns.Contains("FILETYPE_ID"))
                                    {
                                        oDcol = new DataColumn();
                                        oDcol.ColumnName = "FILETYPE_ID";
                                        oDcol.DataType = System.Type.GetType("System.Int32");
                                        oDsAttachments.Tables[0].Columns.Add(oDcol);
                                        oDsAttachments.AcceptChanges();
                                    }

                                    DataRow oDr = oDsAttachments.Tables[0].NewRow();
                                    if (oDsAttachments.Tables[0].Columns.Contains("MAIL_ID"))
                                    {
                                        oDr["MAIL_ID"] = iReplyForMailID;
                                    }


                                    // Copies the prepared document fields into a new attachment
                                    // row. INT_REV_NO goes into REV_NO, and the serial number,
                                    // WRENCH_DOC and FILE_PATH come from the values set above.
                                    oDr["FILETYPE_ID"] = oDsDocuments.Tables[0].Rows[i]["FILETYPE_ID"];


                                    oDr["DOC_DESCRIPTION"] = oDsDocuments.Tables[0].Rows[i]["DOC_DESCRIPTION"];
                                    oDr["IDOC_ID"] = oDsDocuments.Tables[0].Rows[i]["IDOC_ID"];
                                    oDr["DOC_NO"] = oDsDocuments.Tables[0].Rows[i]["DOC_NO"].ToString();
                                    oDr["REV_NO"] = oDsDocuments.Tables[0].Rows[i]["INT_REV_NO"];
                                    oDr["SL_NO"] = oDsDocuments.Tables[0].Rows[i]["SL_NO"];

                                    oDr["WRENCH_DOC"] = oDsDocuments.Tables[0].Rows[i]["WRENCH_DOC"];
                                    oDr["FILE_PATH"] = oDsDocuments.Tables[0].Rows[i]["FILE_PATH"];
                                    oDsAttachments.Tables[0].Rows.Add(oDr);
                                    oDsAttachments.AcceptChanges();
                                }

                            }
                            else
                            {
                                goto End;
                            }

                            // Rebinds the tree after the rows are added, with SL_No as its key
                            // field name.
                            xtlAttachments.DataSource = oDsAttachments.Tables[0].DefaultView;
                            xtlAttachments.KeyFieldName = "SL_No";

                        }
                    }
                    else
                    {
                        goto End;
                    }
                }
                else if (iWrenchDoc == 1)
                {
                    // The dialog allows a single file, so FileNames holds one path. The checks
                    // below still loop over the whole array.
                    OpenFileDialog oFileDialog = new OpenFileDialog();
                    oFileDialog.Title = "Select File";
                    if (oFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        int iResult = -1;
                        DataRow oFileRow = null;
                        string sRestrictedMsg = string.Empty;
                        DataSet oDsFileTypes = new DataSet();
                        // Builds the table that GetRestrictedFileTypes expects: one row per path
                        // with its upper-cased extension. For example "C:\a\Plan.docx" gives
                        // ".DOCX".
                        oDsFileTypes.Tables.Add("FILE_TYPES");
                        oDsFileTypes.Tables[0].Columns.Add(new DataColumn("PATH", typeof(string)));
                        oDsFileTypes.Tables[0].Columns.Add(new DataColumn("FILE_TYPE", typeof(string)));
                        oDsFileTypes.Tables[0].Columns.Add(new DataColumn("ERROR", typeof(string)));
                        oDsFileTypes.Tables[0].Columns.Add(new DataColumn("ERROR_INDEX", typeof(int)));
                        oDsFileTypes.AcceptChanges();

                        for (int iFile = 0; iFile < oFileDialog.FileNames.Length; iFile++)
                        {
                            oFileRow = oDsFileTypes.Tables["FILE_TYPES"].NewRow();
                            oFileRow["PATH"] = oFileDialog.FileNames[iFile];
                            oFileRow["FILE_TYPE"] = Path.GetExtension(oFileDialog.FileNames[iFile]).ToUpper();
                            oDsFileTypes.Tables["FILE_TYPES"].Rows.Add(oFileRow);
                            oDsFileTypes.Tables["FILE_TYPES"].AcceptChanges();
                        }

                        // A restricted type returns -1 without setting rsErr, so
                        // fileToolStripMenuItem_Click returns without showing a second message.
                        iResult = oTools.GetRestrictedFileTypes(oDsFileTypes, ref sRestrictedMsg, false);
                        if (iResult == -1)
                            return -1;

                        string sSizeMsg = string.Empty;
                        long lFileSize = -1;
                        for (int iFile = 0; iFile < oFileDialog.FileNames.Length; iFile++)
                        {
                            sSizeMsg = string.Empty;
                            lFileSize = new FileInfo(oFileDialog.FileNames[iFile]).Length;
                            // Any result other than 1 from the size check shows its message and
                            // stops before a row is added.
                            if (oTools.CheckFileSizeExceedsAllowedSize(lFileSize, false, ref sSizeMsg) != 1)
                            {
                                MessageBox.Show(sSizeMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                return -1;
                            }
                        }

                        string sFilePath = oFileDialog.FileName;
                        string sFileName = Path.GetFileName(sFilePath);
                        // The serial number advances only when the path has a file name.
                        if (sFileName != string.Empty)
                        {
                            iSlNo++;
                        }

                        // The disk file row has IDOC_ID 0 and keeps its full path, so
                        // tsbtnSend_Click can upload it with Add_File and replace IDOC_ID before
                        // sending.
                        DataRow oDrFile = oDsAttachments.Tables[0].NewRow();
                        if (oDsAttachments.Tables[0].Columns.Contains("MAIL_ID"))
                        {
                            oDrFile["MAIL_ID"] = iReplyForMailID;
                        }
                        oDrFile["DOC_DESCRIPTION"] = sFileName;
                        oDrFile["IDOC_ID"] = 0;
                        oDrFile["SL_NO"] = iSlNo;
                        oDrFile["WRENCH_DOC"] = iWrenchDoc;
                        oDrFile["FILE_PATH"] = sFilePath;
                        oDsAttachments.Tables[0].Rows.Add(oDrFile);
                        oDsAttachments.AcceptChanges();
                        xtlAttachments.DataSource = oDsAttachments.Tables[0].DefaultView;
                        xtlAttachments.KeyFieldName = "SL_No";
                    }
                    else
                    {
                        // A cancelled dialog returns 1, which callers treat as success with
                        // nothing to report.
                        iRet = 1;
                        return iRet;
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception replaces rsErr with the generic M_5667 text and returns -1.
                rsErr = oTools.GetMessage(MsgManager.GetMessage("M_5667"), 1000034, true);
                iRet = -1;
                goto End;
            }
            iRet = (int)Constants.FunctionReturn.SUCCESS;
            End:
            return iRet;

        }
        #endregion
        #region Specter File Configuration Name
        /// <summary>
        /// Reads the Specter distribution settings of one document revision. A revision equal to
        /// FunctionReturn.ERROR is replaced by the document's current INT_REV_NO. The method then
        /// checks that the revision exists and fills oDsSpecter with two tables. It returns SUCCESS
        /// only at the end. Every other path returns ERROR with rsErr set, and oDsSpecter is reset
        /// at entry so failures leave it empty.
        /// </summary>
        public int Get_SpecterFileConfigurationNames(int viDocID, int viRevNo, ref DataSet oDsSpecter, ref string rsErr)
        {
            int iRet = (int)Constants.FunctionReturn.ERROR;
            int iResult = (int)Constants.FunctionReturn.ERROR;
            int iCount = 0;
            int iDocCount = 0;
            int iDocRevCount = 0;

            string[] sSQL = null;

            DataSet oDsCounter = new DataSet();
            DataSet oDsGeno = new DataSet();

            oDsSpecter = new DataSet();

            try
            {
                // Document id 0 is rejected before any query runs.
                if (viDocID == 0)
                {
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6306"), 2020059, true);
                    goto End;
                }

                // Looks up the current revision. A missing table, no rows or a blank INT_REV_NO
                // each fail with the M_6094 text under its own number.
                if (viRevNo == (int)Constants.FunctionReturn.ERROR)
                {
                    sSQL = new string[1];
                    sSQL[0] = "*, SELECT INT_REV_NO FROM DOC_INFO WHERE IDOC_ID = " + viDocID;

                    iRet = oTools.GetData(oTools.Native, sSQL, ref oDsCounter, ref rsErr);

                    if (iRet != (int)Constants.FunctionReturn.SUCCESS)
                    {
                        goto End;
                    }
                    if (oDsCounter == null)
                    {
                        rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6094"), 2020060, true);
                        goto End;

                    }
                    else if (oDsCounter.Tables.Count == 0)
                    {
                        rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6094"), 2020061, true);
                        goto End;
                    }
                    else if (oDsCounter.Tables[0].Rows.Count == 0)
                    {
                        rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6094"), 2020062, true);
                        goto End;
                    }
                    else if (oDsCounter.Tables[0].Rows[0]["INT_REV_NO"].ToString().Trim().Equals(""))
                    {
                        rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6094"), 2020063, true);

                        goto End;

                    }
                    else
                    {
                        viRevNo = Convert.ToInt32(oDsCounter.Tables[0].Rows[0]["INT_REV_NO"].ToString().Trim());

                    }
                }

                #region CHECK WHETHER THE DOCUMENT EXISTS OR NOT
                sSQL = new string[2];
                oDsCounter = new DataSet();
                // Counts the id and revision in both DOC_INFO and DOC_INFO_REV. The two statements
                // come back as Tables[0] and Tables[1] in that order.
                sSQL[0] = "*, SELECT COUNT(*) AS ICOUNT FROM DOC_INFO WHERE DOC_INFO.IDOC_ID = " + viDocID + " AND DOC_INFO.INT_REV_NO = " + viRevNo;
                sSQL[1] = "*, SELECT COUNT(*) AS ICOUNT FROM DOC_INFO_REV WHERE DOC_INFO_REV.IDOC_ID = " + viDocID + " AND DOC_INFO_REV.INT_REV_NO = " + viRevNo;

                iRet = oTools.GetData(oTools.Native, sSQL, ref oDsCounter, ref rsErr);

                if (iRet != (int)Constants.FunctionReturn.SUCCESS)
                {
                    goto End;
                }
                if (oDsCounter == null)
                {
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6094"), 2020064, true);
                    goto End;
                }
                else if (oDsCounter.Tables.Count == 0)
                {
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6094"), 2020065, true);
                    goto End;
                }
                else if (oDsCounter.Tables[0].Rows.Count == 0)
                {
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6094"), 2020066, true);
                    goto End;
                }
                else if (oDsCounter.Tables[1].Rows.Count == 0)
                {
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6094"), 2020067, true);
                    goto End;
                }
                else if (oDsCounter.Tables[0].Rows[0]["ICOUNT"].ToString().Trim().Equals(""))
                {
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6094"), 2020068, true);
                    goto End;
                }
                else if (oDsCounter.Tables[1].Rows.Count == 0)
                {
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6094"), 2020069, true);
                    goto End;
                }
                else if (oDsCounter.Tables[1].Rows[0]["ICOUNT"].ToString().Trim().Equals(""))
                {
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6118"), 2020070, true);
                    goto End;
                }
                else
                {
                    // The document exists if either table has it. Counts 1 and 0 give 1 and
                    // continue, while 0 and 0 fail with the "not existing" message.
                    iDocCount = Convert.ToInt32(oDsCounter.Tables[0].Rows[0]["ICOUNT"].ToString().Trim());
                    iDocRevCount = Convert.ToInt32(oDsCounter.Tables[1].Rows[0]["ICOUNT"].ToString().Trim());
                    iCount = iDocCount + iDocRevCount;
                    if (iCount == 0)
                    {
                        rsErr = oTools.GetMessage("Supplied document given is not existing, it may be removed from 'WRENCH'", 2020071, true);
                        goto End;

                    }
                }
                #endregion
                sSQL = new string[2];
                // Tables[0] gets the disposition and distribution option through the document's
                // GENO_KEY. Tables[1] gets the SPECIAL_FEATURES associations of this revision
                // whose LINK_OBJECT_TYPE is 0 or null.
                sSQL[0] = "*, SELECT DP_LEVEL_DOC.SPECTER_DISPOSITION, DP_LEVEL_DOC.DISTRIBUTION_OPTION FROM DOC_INFO INNER JOIN DP_LEVEL_DOC ON DOC_INFO.GENO_KEY = DP_LEVEL_DOC.GENO_KEY WHERE DOC_INFO.IDOC_ID = " + viDocID;
                sSQL[1] = "*, SELECT DOC_INFO_ASSO.DOC_ID_ASSO ,DOC_INFO_ASSO.DESCRIPTION FROM DOC_INFO INNER JOIN DOC_INFO_ASSO ON DOC_INFO.IDOC_ID = DOC_INFO_ASSO.LINK_OBJECT_ID AND DOC_INFO.INT_REV_NO = DOC_INFO_ASSO.LINK_OBJECT_INT_REV_NO WHERE DOC_INFO_ASSO.ASSOCIATION_TYPE = " + (int)Enumerators.Document.ASSOCIATION_TYPE.SPECIAL_FEATURES + " AND ISNULL(DOC_INFO_ASSO.LINK_OBJECT_TYPE,0) =  N'" + 0 + "' AND DOC_INFO.IDOC_ID = " + viDocID + " AND DOC_INFO.INT_REV_NO = " + viRevNo;
                iRet = oTools.GetData(oTools.Native, sSQL, ref oDsGeno, ref rsErr);

                if (iRet != (int)Constants.FunctionReturn.SUCCESS)
                {
                    goto End;
                }
                if (oDsGeno == null)
                {
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6089"), 2020072, true);
                    goto End;
                }
                else if (oDsGeno.Tables.Count == 0)
                {
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6089"), 2020073, true);
                    goto End;
                }
                else if (oDsGeno.Tables[0].Rows.Count == 0)
                {
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6089"), 2020074, true);
                    goto End;
                }
                else if ( oDsGeno.Tables[0].Rows[0]["SPECTER_DISPOSITION"].ToString().Trim().Equals(""))
                {
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6960"), 2020075, true);
                    goto End;
                }
                else if (oDsGeno.Tables[0].Rows[0]["DISTRIBUTION_OPTION"].ToString().Trim().Equals(""))
                {
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6961"), 2020076, true);
                    goto End;
                }
                else
                {
                    oDsSpecter = oDsGeno.Copy();
                }
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                goto End;
            }
            iResult = (int)Constants.FunctionReturn.SUCCESS;
            End:
            return iResult;

        }
        #endregion
        #region "Format Datasets"
        /// <summary>
        /// Adds a new table with LOGIN_NAME and USER_NAME string columns to each of the two sets
        /// passed in. The parameters hide the fields of the same names, so only the sets passed in
        /// change.
        /// </summary>
        private void UpdateDatasetFormat(ref System.Data.DataSet oDsTo,
                                ref System.Data.DataSet oDsCC, ref string sErr)
        {
            try
            {
                oDtable = new DataTable();
                oDcol = new DataColumn();
                oDcol.ColumnName = "LOGIN_NAME";
                oDcol.DataType = System.Type.GetType("System.String");
                oDtable.Columns.Add(oDcol);
                oDcol = new DataColumn();
                oDcol.ColumnName = "USER_NAME";
                oDcol.DataType = System.Type.GetType("System.String");
                oDtable.Columns.Add(oDcol);
                oDsTo.Tables.Add(oDtable);
                oDsTo.AcceptChanges();

                oDtable = new DataTable();
                oDcol = new DataColumn();
                oDcol.ColumnName = "LOGIN_NAME";
                oDcol.DataType = System.Type.GetType("System.String");
                oDtable.Columns.Add(oDcol);
                oDcol = new DataColumn();
                oDcol.ColumnName = "USER_NAME";
                oDcol.DataType = System.Type.GetType("System.String");
                oDtable.Columns.Add(oDcol);
                oDsCC.Tables.Add(oDtable);
                oDsCC.AcceptChanges();
            }
            catch (Exception ex)
            {
                MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_4378"), 1000032, true) + Environment.NewLine + sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            }
        }
        #endregion

        #region "Resolve UserName"

        /// <summary>
        /// Fills the login and user names of the given dataset from the cached user master.
        /// </summary>
        /// <param name="odsREF"></param>
        /// <param name="sErr"></param>
        /// <returns></returns>
        private int UpdateDatasetWithCacheValue(ref DataSet odsREF, ref string sErr)
        {
            // Matches each row of the first table by its first column, trimmed, against the cached
            // user master, and overwrites LOGIN_NAME and USER_NAME with the trimmed cached values.
            // A first-column value "ann " finds the cached "ann". Rows without a match keep their
            // values, and any exception is raised again with the same message.
            iRet = (int)Constants.FunctionReturn.ERROR;

            try
            {
              
                oCacheManager = new CacheManager(ref oTools);
                DataSet oDsUsers = new DataSet();
                oCacheManager.GetFromCache("USER_MASTER", ref oDsUsers, ref sErr);
                oDsUsers.Tables[0].PrimaryKey = new DataColumn[] { oDsUsers.Tables[0].Columns["LOGIN_NAME"] };

                if (odsREF.Tables.Count > 0 && odsREF.Tables[0].Rows.Count > 0)
                {
                    DataRow orow;
                    foreach (DataRow oRowX in odsREF.Tables[0].Rows)
                    {
                        orow = oDsUsers.Tables[0].Rows.Find(oRowX[0].ToString().Trim());
                        if (orow != null)
                        {
                            oRowX["LOGIN_NAME"] = orow["LOGIN_NAME"].ToString().Trim();
                            oRowX["USER_NAME"] = orow["USER_NAME"].ToString().Trim();
                        }
                    }
                }
                odsREF.AcceptChanges();
                iRet = (int)Constants.FunctionReturn.SUCCESS;
            }
            catch (Exception ex)
            {
                iRet = (int)Constants.FunctionReturn.ERROR;
                throw new Exception(ex.Message);
            }
            return iRet;

        }

        #endregion

        /// <summary>
        /// Opens the first selected attachment. Disk files (WRENCH_DOC "1") open from FILE_PATH
        /// through OpenWithViewer. Other rows are tested as associated, then as external documents,
        /// and fall back to Document.DocumentTools.View with -1, -1. On failure, the text left in
        /// sTempFile becomes the warning shown.
        /// </summary>
        private void ViewAttachmentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string sTempFile = "";
            try
            {
                if (xtlAttachments.Selection[0] == null)
                    return;
                // The id is converted before the branch, so a disk-file row still needs a numeric
                // IDOC_ID (0 until the mail is sent).
                int iIdoc = Convert.ToInt32(xtlAttachments.Selection[0]["IDOC_ID"].ToString());
                Utilities.DocumentTools oDm = new Utilities.DocumentTools(ref oTools);
                if (Convert.ToString(xtlAttachments.Selection[0]["WRENCH_DOC"]) == "1")
                    iRet = oTools.OpenWithViewer(xtlAttachments.Selection[0]["FILE_PATH"].ToString(), ref sTempFile);
                else if (oDm.GetDocumentType(iIdoc, Enumerators.Document.DocumentType.ASSOCIATED) == Enumerators.Document.DocumentType.ASSOCIATED)
                    iRet = oDm.View_Associated(iIdoc, ref sTempFile);
                else if (oDm.GetDocumentType(iIdoc, Enumerators.Document.DocumentType.EXTERNAL) == Enumerators.Document.DocumentType.EXTERNAL)
                    iRet = oDm.View_File(iIdoc, ref sTempFile);
                else
                    iRet = new Document.DocumentTools(ref oTools).View(iIdoc, ref sTempFile, -1, -1);
                if (iRet < 0)
                    throw new Exception(sTempFile);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Chooses document-store mode and runs the attachment picker. A failure is shown only when
        /// it left text in sErr.
        /// </summary>
        private void existingFromWrenchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            iWrenchDoc = 0;
            iRet = -1;
            try
            {
                iRet = GetFileForAttachment(ref sErr);
            }
            catch (Exception ex)
            {
                iRet = -1;
                sErr = ex.Message;
            }
            
            if (iRet < 0 && sErr != "")
            {
                MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Chooses disk-file mode. Both the Insert &gt; File menu item and the toolbar attach
        /// button are wired to this handler. sErr is cleared first, so a -1 without new text, such
        /// as a restricted file type, returns without another message.
        /// </summary>
        private void fileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            iWrenchDoc =1;
            iRet = -1;
            sErr = "";
            try
            {
                iRet = GetFileForAttachment(ref sErr);
                if (iRet == -1 && sErr == "")
                    return;

            }
            catch (Exception ex)
            {
                iRet = -1;
                sErr = ex.Message;
            }

            if (iRet < 0 && sErr != "")
            {
                MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

           
        }

        /// <summary>
        /// Shows help through the shared tool object.
        /// </summary>
        private void tsbHelp_Click(object sender, EventArgs e)
        {
            oTools.ShowHelp_Event();
        }
        #endregion



        #region "General Src in Helping Designer GeneeratedCode"

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container's components when called from Dispose and not from a
            // finaliser, then lets the base form release the rest.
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
        /// Designer setup. Text, layout and images come from the form's resources. The attach
        /// toolbar button is wired to fileToolStripMenuItem_Click, and Load is wired to
        /// frmNewMail_Load. The tree shows FILETYPE_ID as an image combo, plus DOC_NO and
        /// DOC_DESCRIPTION.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmNewMail));
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnCC = new System.Windows.Forms.Button();
            this.btnTo = new System.Windows.Forms.Button();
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
            this.insertAttachmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.existingFromWrenchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ViewAttachmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteAttachmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.toolStripComboBox_Priority = new System.Windows.Forms.ToolStripComboBox();
            this.tsmail = new System.Windows.Forms.ToolStrip();
            this.tsbtnSend = new System.Windows.Forms.ToolStripButton();
            this.tsbtnAttach = new System.Windows.Forms.ToolStripButton();
            this.toolStripComboBox_Priority1 = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbClose = new System.Windows.Forms.ToolStripButton();
            this.tsbHelp = new System.Windows.Forms.ToolStripButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.lambEditor = new WrenchEditorControl.LAMBEditor();
            this.groupBox3.SuspendLayout();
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
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.btnCC);
            this.groupBox3.Controls.Add(this.btnTo);
            this.groupBox3.Controls.Add(this.lblSubject);
            this.groupBox3.Controls.Add(this.txtCC);
            this.groupBox3.Controls.Add(this.txtSubject);
            this.groupBox3.Controls.Add(this.txtTo);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // btnCC
            // 
            resources.ApplyResources(this.btnCC, "btnCC");
            this.btnCC.Name = "btnCC";
            this.btnCC.Click += new System.EventHandler(this.btnCC_Click);
            // 
            // btnTo
            // 
            resources.ApplyResources(this.btnTo, "btnTo");
            this.btnTo.Name = "btnTo";
            this.btnTo.Click += new System.EventHandler(this.btnTo_Click);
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
            // 
            // txtSubject
            // 
            resources.ApplyResources(this.txtSubject, "txtSubject");
            this.txtSubject.Name = "txtSubject";
            // 
            // txtTo
            // 
            resources.ApplyResources(this.txtTo, "txtTo");
            this.txtTo.Name = "txtTo";
            // 
            // xtlAttachments
            // 
         
            this.xtlAttachments.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tlcFILETYPE_ID,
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
            this.tclDoc_no.OptionsColumn.AllowMove = false;
            this.tclDoc_no.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tclDoc_no.OptionsColumn.ReadOnly = true;
            this.tclDoc_no.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcDOC_DESCRIPTION
            // 
            resources.ApplyResources(this.tlcDOC_DESCRIPTION, "tlcDOC_DESCRIPTION");
            this.tlcDOC_DESCRIPTION.FieldName = "DOC_DESCRIPTION";
            this.tlcDOC_DESCRIPTION.Name = "tlcDOC_DESCRIPTION";
            this.tlcDOC_DESCRIPTION.OptionsColumn.AllowEdit = false;
            this.tlcDOC_DESCRIPTION.OptionsColumn.AllowMove = false;
            this.tlcDOC_DESCRIPTION.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcDOC_DESCRIPTION.OptionsColumn.ReadOnly = true;
            this.tlcDOC_DESCRIPTION.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // cmnuDelete
            // 
            this.cmnuDelete.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertAttachmentToolStripMenuItem,
            this.ViewAttachmentToolStripMenuItem,
            this.deleteAttachmentToolStripMenuItem});
            this.cmnuDelete.Name = "cmnuDelete";
            resources.ApplyResources(this.cmnuDelete, "cmnuDelete");
            // 
            // insertAttachmentToolStripMenuItem
            // 
            this.insertAttachmentToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.existingFromWrenchToolStripMenuItem,
            this.fileToolStripMenuItem});
            this.insertAttachmentToolStripMenuItem.Name = "insertAttachmentToolStripMenuItem";
            resources.ApplyResources(this.insertAttachmentToolStripMenuItem, "insertAttachmentToolStripMenuItem");
            // 
            // existingFromWrenchToolStripMenuItem
            // 
            this.existingFromWrenchToolStripMenuItem.Name = "existingFromWrenchToolStripMenuItem";
            resources.ApplyResources(this.existingFromWrenchToolStripMenuItem, "existingFromWrenchToolStripMenuItem");
            this.existingFromWrenchToolStripMenuItem.Click += new System.EventHandler(this.existingFromWrenchToolStripMenuItem_Click);
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            this.fileToolStripMenuItem.Click += new System.EventHandler(this.fileToolStripMenuItem_Click);
            // 
            // ViewAttachmentToolStripMenuItem
            // 
            this.ViewAttachmentToolStripMenuItem.Name = "ViewAttachmentToolStripMenuItem";
            resources.ApplyResources(this.ViewAttachmentToolStripMenuItem, "ViewAttachmentToolStripMenuItem");
            this.ViewAttachmentToolStripMenuItem.Click += new System.EventHandler(this.ViewAttachmentToolStripMenuItem_Click);
            // 
            // deleteAttachmentToolStripMenuItem
            // 
            this.deleteAttachmentToolStripMenuItem.Name = "deleteAttachmentToolStripMenuItem";
            resources.ApplyResources(this.deleteAttachmentToolStripMenuItem, "deleteAttachmentToolStripMenuItem");
            this.deleteAttachmentToolStripMenuItem.Click += new System.EventHandler(this.deleteAttachmentToolStripMenuItem_Click);
            // 
            // txtMessage
            // 
            resources.ApplyResources(this.txtMessage, "txtMessage");
            this.txtMessage.Name = "txtMessage";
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
            this.tsbtnSend,
            this.tsbtnAttach,
            this.toolStripComboBox_Priority1,
            this.toolStripSeparator1,
            this.tsbClose,
            this.tsbHelp});
            resources.ApplyResources(this.tsmail, "tsmail");
            this.tsmail.Name = "tsmail";
            this.tsmail.TabStop = true;
            // 
            // tsbtnSend
            // 
            this.tsbtnSend.MergeAction = System.Windows.Forms.MergeAction.Insert;
            resources.ApplyResources(this.tsbtnSend, "tsbtnSend");
            this.tsbtnSend.Name = "tsbtnSend";
            this.tsbtnSend.Click += new System.EventHandler(this.tsbtnSend_Click);
            // 
            // tsbtnAttach
            // 
            this.tsbtnAttach.MergeAction = System.Windows.Forms.MergeAction.Insert;
            resources.ApplyResources(this.tsbtnAttach, "tsbtnAttach");
            this.tsbtnAttach.Name = "tsbtnAttach";
            this.tsbtnAttach.Click += new System.EventHandler(this.fileToolStripMenuItem_Click);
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
            // tsbHelp
            // 
            resources.ApplyResources(this.tsbHelp, "tsbHelp");
            this.tsbHelp.Name = "tsbHelp";
            this.tsbHelp.Click += new System.EventHandler(this.tsbHelp_Click);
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
            this.splitContainer1.Panel2.Controls.Add(this.lambEditor);
            this.splitContainer1.TabStop = false;
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.groupBox3);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.xtlAttachments);
            // 
            // lambEditor
            // 
            this.lambEditor.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            resources.ApplyResources(this.lambEditor, "lambEditor");
            this.lambEditor.DocumentText = resources.GetString("lambEditor.DocumentText");
            this.lambEditor.EditorBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lambEditor.EditorForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lambEditor.FontSize = WrenchEditorControl.FontSize.XXSmall;
            this.lambEditor.Name = "lambEditor";
            this.lambEditor.URI = null;
            // 
            // frmNewMail
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tsmail);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmNewMail";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmNewMail_Load);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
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

        #endregion

    }
}
