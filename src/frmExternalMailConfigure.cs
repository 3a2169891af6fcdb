/*
 * Shows and saves per-operation notification flags (internal mail, external mail, SMS, immediate
 * external mail, subject prefix), grouped by module, in a DevExpress tree list. The Load handler
 * runs three queries in one GetData call: modules for the combo box, operations copied into
 * oDtMailOperations, and the subject prefix from CONFIG_MAIL. sCurrentLoginName picks the mode:
 * when it is empty the form edits MAIL_SETTINGS_SYS and needs admin access; otherwise it edits
 * that login's rows in MAIL_SETTINGS_USR. Picking a module filters the table's default view into
 * the tree, and the checkbox handlers keep related flags in step. SaveDetails writes one statement
 * batch for the shown nodes, then the prefix.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Shared;
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes;

namespace Mail
{
    /// <summary>
    /// Dialog-style form: btnOk is the AcceptButton and btncancel the CancelButton with
    /// DialogResult.Cancel, so Enter saves and closes while Esc closes without saving.
    /// </summary>
    public class frmExternalMailConfigure : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared tools object, received by ref, that every query, statement, error log and message
        /// box caption in this form goes through.
        /// </summary>
        private Shared.Tools oTools;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btncancel;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.ComboBox cboModuleName;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraTreeList.TreeList xtlActionPoint;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcOperationID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcIntrSendMail;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repICHKIntrMail;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSendMail;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit riceMail;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcImmExtMailReqd;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repICHKImmExtMailReqd;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAction;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSendSMS;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repiCHKSendSMS;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tc_sysIntrSendMail;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tc_sysExtMail;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tc_sysSendSMS;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcApplyPrefix;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit rpiCHKApplyPrefix;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tc_sysApplyPrefix;
        private TextBox txtPrefix;
        private Label lblPrefixForMail;
        /// <summary>
        /// Holds a copy of the operations result set; the tree list binds to its DefaultView, so
        /// checkbox edits are written straight into these rows and SaveDetails reads them back
        /// through the tree nodes.
        /// </summary>
        private DataTable oDtMailOperations = new DataTable();
        /// <summary>
        /// Public and read by both Load and SaveDetails, so it must be set before the form loads;
        /// an empty string selects system-wide mode and any other value selects per-user mode for
        /// that login.
        /// </summary>
        public string sCurrentLoginName = "";
        /// <summary>
        /// Form-level channel flags compared with ActionOn values in Load and FocusedNodeChanged;
        /// the one-argument constructor leaves them at 0.
        /// </summary>
        private int iENABLE_INT_MAIL = 0;
        private int iENABLE_EXT_MAIL = 0;
        private int iENABLE_SMS = 0;
        /// <summary>
        /// When 0, Load detaches the per-row cell styling and per-row column locking handlers; any
        /// other value keeps them.
        /// </summary>
        int iCtrl_Pnl_Settings = 0;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Leaves the channel flags and the panel setting at 0 and the prefix controls visible.
        /// </summary>
        public frmExternalMailConfigure(ref Shared.Tools roTools)
        {
            InitializeComponent();
            this.oTools = roTools;

        }
        /// <summary>
        /// iPrefix 0 only hides the prefix textbox and label; SaveDetails still writes
        /// txtPrefix.Text, which still holds the value loaded by Load, so the stored prefix is
        /// written back unchanged.
        /// </summary>
        public frmExternalMailConfigure(ref Shared.Tools roTools,int ENABLE_INT_MAIL, int ENABLE_EXT_MAIL, int ENABLE_SMS,int iCtrlSettings=0, int iPrefix = 1)
        {
            InitializeComponent();
            this.oTools = roTools;
            this.iENABLE_INT_MAIL = ENABLE_INT_MAIL;
            this.iENABLE_EXT_MAIL = ENABLE_EXT_MAIL;
            this.iENABLE_SMS = ENABLE_SMS;
            this.iCtrl_Pnl_Settings = iCtrlSettings;
            if(iPrefix == 0)
            {
                txtPrefix.Visible = false;
                lblPrefixForMail.Visible = false;
            }
        }

        /// <summary>
        /// Load method of the form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmExternalMailConfigure_Load(object sender, System.EventArgs e)
        {
            try
            {
                int iRetVal = -1;
                string[] sSQLs = new string[3];
                string sMsg = string.Empty;
                DataSet dsTemp = null;
                CWEIManager oCWEIManager = null;
                object oTempControl = null;
                string sExtraCondition = string.Empty;
                // The designer attaches these two handlers, and removing them with new delegate
                // instances works because delegates compare equal when target and method match.
                if (iCtrl_Pnl_Settings == 0)
                {
                    xtlActionPoint.NodeCellStyle -= new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(xtlActionPoint_NodeCellStyle);
                    xtlActionPoint.FocusedNodeChanged -= new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(xtlActionPoint_FocusedNodeChanged);
                }
                // Each integration switch that is 0 adds an exclusion to the module query; for
                // example IntegratePart 0, IntegrateBOM 1 and IntegrateFactoryOrder 0 give " AND
                // OBJECT_TYPE <> 2 AND  OBJECT_TYPE <> 26".
                if(oTools.IntegratePart == 0)
                {
                    sExtraCondition = " AND  OBJECT_TYPE <> " + 2;
                }
                if (oTools.IntegrateBOM == 0)
                {
                    sExtraCondition = sExtraCondition + " AND OBJECT_TYPE <> " + 2;
                }
                if (oTools.IntegrateBOM == 0)
                {
                    sExtraCondition = sExtraCondition + " AND OBJECT_TYPE <> " + 8;
                }
                if (oTools.IntegrateFactoryOrder == 0)
                {
                    sExtraCondition = sExtraCondition + " AND  OBJECT_TYPE <> " + 26;
                }
                // Result table 0: id and name pairs that feed the module combo box.
                sSQLs[0] = "*,SELECT MAIL_OBJECT_ID as MODULE_ID ,MAIL_OBJECT as MODULE_NAME from MAIL_OBJECTS WHERE MAIL_OBJECT_ID>0 " + sExtraCondition;
                if (sCurrentLoginName != "")
                {
                    // Result table 1 in per-user mode. The LEFT JOIN gives 2 for each user flag
                    // when the login has no row, OUTER APPLY supplies the SYS_ columns, also 2
                    // when missing, and IMMEDIATE_EXT_MAIL_REQD is the constant 2. There is no
                    // APPLY_PREFIX column in this mode, and the form hides that column.
                    sSQLs[1] = string.Format(@"*, SELECT  MO.MAIL_OBJECT_ID AS MODULE_ID,MO.OPERATION_ID, OPERATION OPERATION_NAME ,ISNULL(MSU.ENABLE_INT_MAIL,2) AS SEND_INTR_MAIL,
                                                    ISNULL(MSU.ENABLE_EXT_MAIL,2) AS SEND_MAIL ,ISNULL(MSU.ENABLE_SMS,2) AS SEND_SMS ,2 as IMMEDIATE_EXT_MAIL_REQD,                                                    
                                                    SYS_ENABLE_SMS,SYS_ENABLE_INT_MAIL,SYS_ENABLE_EXT_MAIL
                                                    FROM MAIL_OPERATIONS MO                               
                                                    INNER JOIN MAIL_OBJECTS MOBJ ON MOBJ.MAIL_OBJECT_ID=MO.MAIL_OBJECT_ID
                                                    LEFT JOIN  MAIL_SETTINGS_USR MSU on MO.OPERATION_ID =MSU.OPERATION_ID AND LOGIN_NAME=N'{0}'
                                                    OUTER APPLY(SELECT ISNULL(MSS.ENABLE_SMS,2) SYS_ENABLE_SMS,ISNULL(MSS.ENABLE_INT_MAIL,2) AS SYS_ENABLE_INT_MAIL,
                                                                 ISNULL(MSS.ENABLE_EXT_MAIL,2) AS SYS_ENABLE_EXT_MAIL FROM  MAIL_SETTINGS_SYS MSS 
							                                                         WHERE  MSS.OPERATION_ID=MO.OPERATION_ID 
							                                                        )MSS
                                                    WHERE MO.IS_VISIBLE=1 AND MO.MAIL_OBJECT_ID NOT IN(23)", oTools.CompileSQL(oTools.LoginName));

                    // Result table 2: the single prefix row, read the same way in both modes.
                    sSQLs[2] = string.Format(@"*,SELECT SUBJECT_PREFIX FROM CONFIG_MAIL WHERE ID=1");
                }
                else
                {
                    // System mode needs admin access; a result below 1 makes the tree read-only
                    // and disables Apply and OK, while Cancel still works.
                    WSecurity.Tools oWSecurity = new WSecurity.Tools(ref oTools);
                    if (oWSecurity.GetAdminAccess(oTools.CompileSQL(oTools.LoginName), ref sMsg) < 1)
                    {
                        xtlActionPoint.OptionsBehavior.Editable = false;
                        btnApply.Enabled = false;
                        btnOk.Enabled = false;
                    }
                    // In system mode the editable SEND_* columns and the SYS_* columns come from
                    // the same MAIL_SETTINGS_SYS fields, so each SYS_ value equals its editable
                    // value as loaded, with 2 when no settings row exists.
                    sSQLs[1] = string.Format(@"*,SELECT   MO.MAIL_OBJECT_ID MODULE_ID,MO.OPERATION_ID,MO.OPERATION  OPERATION_NAME,ISNULL(ENABLE_INT_MAIL,2) AS SEND_INTR_MAIL,ISNULL(ENABLE_EXT_MAIL,2) AS SEND_MAIL,ISNULL(ENABLE_SMS,2) AS SEND_SMS,ISNULL(IMMEDIATE_EXT_MAIL_REQD,2) IMMEDIATE_EXT_MAIL_REQD,ISNULL(ENABLE_SUBJECT_PREFIX,2) AS APPLY_PREFIX ,
                                ISNULL(ENABLE_INT_MAIL,2) AS SYS_ENABLE_INT_MAIL,ISNULL(ENABLE_EXT_MAIL,2) AS SYS_ENABLE_EXT_MAIL,ISNULL(ENABLE_SMS,2) AS SYS_ENABLE_SMS,ISNULL(ENABLE_SUBJECT_PREFIX,2) AS SYS_APPLY_PREFIX
                                FROM MAIL_OPERATIONS MO 
                                LEFT JOIN MAIL_SETTINGS_SYS MS ON MS.OPERATION_ID=MO.OPERATION_ID 
                                WHERE MO.OPERATION_ID>0 AND  MO.IS_VISIBLE=1");
                    sSQLs[2] = string.Format(@"*,SELECT SUBJECT_PREFIX FROM CONFIG_MAIL WHERE ID=1");
                }
               
                 // GetData returns the tables in the order of sSQLs; iRetVal is not checked here,
                 // so the Tables.Count tests below decide what gets bound.
                 iRetVal = oTools.GetData(oTools.Native, sSQLs, ref  dsTemp, ref sMsg);
                // oDtMailOperations is assigned before the combo's DataSource, and DisplayMember
                // and ValueMember are set before it, because binding the combo can raise
                // SelectedIndexChanged, which filters this table by SelectedValue.
                if (dsTemp != null && dsTemp.Tables.Count > 1)
                {
                    oDtMailOperations = dsTemp.Tables[1].Copy();
                    cboModuleName.DisplayMember = "MODULE_NAME";
                    cboModuleName.ValueMember = "MODULE_ID";
                    cboModuleName.DataSource = dsTemp.Tables[0];
                }
                // A DBNull prefix falls back to the literal default; if there is no CONFIG_MAIL
                // row with ID 1, the textbox keeps its designer text.
                if(dsTemp != null && dsTemp.Tables.Count>2 && dsTemp.Tables[2].Rows.Count>0)
                {
                    if (dsTemp.Tables[2].Rows[0]["SUBJECT_PREFIX"] != System.DBNull.Value)
                        txtPrefix.Text = dsTemp.Tables[2].Rows[0]["SUBJECT_PREFIX"].ToString();
                    else
                        txtPrefix.Text = "WRENCH :";
                }
                // Disabling internal mail also locks and grays the external mail column, so
                // neither can be ticked for any row.
                if(iENABLE_INT_MAIL==(int)ActionOn.Disable)
                {
                    tcIntrSendMail.OptionsColumn.AllowEdit = false;
                    tcIntrSendMail.OptionsColumn.ReadOnly = true;
                    tcIntrSendMail.AppearanceCell.BackColor = System.Drawing.Color.LightGray;
                    tcSendMail.OptionsColumn.AllowEdit = false;
                    tcSendMail.OptionsColumn.ReadOnly = true;
                    tcSendMail.AppearanceCell.BackColor = System.Drawing.Color.LightGray;
                }
                // Disabling external mail locks the external, immediate external and prefix
                // columns together.
                if(iENABLE_EXT_MAIL==(int)ActionOn.Disable)
                {
                    tcSendMail.OptionsColumn.AllowEdit = false;
                    tcSendMail.OptionsColumn.ReadOnly = true;
                    tcSendMail.AppearanceCell.BackColor = System.Drawing.Color.LightGray;
                    tcImmExtMailReqd.OptionsColumn.AllowEdit = false;
                    tcImmExtMailReqd.OptionsColumn.ReadOnly = true;
                    tcImmExtMailReqd.AppearanceCell.BackColor = System.Drawing.Color.LightGray;
                    //Apply prefix
                    tcApplyPrefix.OptionsColumn.AllowEdit = false;
                    tcApplyPrefix.OptionsColumn.ReadOnly = true;
                    tcApplyPrefix.AppearanceCell.BackColor = System.Drawing.Color.LightGray;
                }
                // These column locks are not lifted by FocusedNodeChanged, which only touches a
                // column when its form-level flag equals ActionOn.Enable.
                if (iENABLE_SMS == (int)ActionOn.Disable)
                {
                    tcSendSMS.OptionsColumn.AllowEdit = false;
                    tcSendSMS.OptionsColumn.ReadOnly = true;
                    tcSendSMS.AppearanceCell.BackColor = System.Drawing.Color.LightGray;
                }
                oCWEIManager = new CWEIManager(ref oTools);
                oTempControl = this;
            }
            catch (Exception oExp)
            {
                // The error is logged and swallowed, so the form still opens, possibly with an
                // empty combo or grid; a failure while logging is ignored too.
                try
                {
                    this.oTools.ErrorLog(oExp.ToString(), oExp.Message, "", this.Name, "Mail");
                }
                catch { }
            }
        }
        /// <summary>
        /// Fills the datagrid based on the modulename
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cboModuleName_SelectedIndexChanged(object sender, System.EventArgs e)
        {
          try
          {

              // An empty combo text unbinds the tree, so nothing is shown and SaveDetails finds no
              // nodes.
              if (cboModuleName.Text.ToString() != "")
              {
                  // The filter is on the default view, not the table, so the tree and SaveDetails
                  // only see the chosen module's rows; for example, SelectedValue 5 gives
                  // "MODULE_ID =5 AND OPERATION_NAME <> 'Outbox Pending'".
                  oDtMailOperations.DefaultView.RowFilter = "MODULE_ID =" + cboModuleName.SelectedValue.ToString() + " AND OPERATION_NAME <> 'Outbox Pending'";
                  xtlActionPoint.DataSource = oDtMailOperations.DefaultView;
                  xtlActionPoint.KeyFieldName = "OPERATION_Id";
                  // Per-user mode hides the immediate external and prefix columns, since the
                  // per-user save writes only the three channel flags.
                  if (sCurrentLoginName != "")
                  {
                      tcImmExtMailReqd.VisibleIndex = -1;
                      tcApplyPrefix.VisibleIndex = -1;
                  }
                  else
                  {
                      tcImmExtMailReqd.VisibleIndex = 3;
                      tcApplyPrefix.VisibleIndex = 4;
                  }
                  if(cboModuleName.SelectedValue.ToString() == "9")
                  {
                      tcSendSMS.VisibleIndex = 4;
                  }
                  else
                  {
                      tcSendSMS.VisibleIndex = -1;
                  }
                  if (cboModuleName.SelectedValue.ToString() == "9")
                      tcSendSMS.Visible = false;
              }
              else
              {
                  xtlActionPoint.DataSource = null;
              }
          }
          catch (Exception oExp)
          {
              try
              {
                  this.oTools.ErrorLog(oExp.ToString(), oExp.Message, "cboModuleName_SelectedIndexChanged", this.Name, "Mail");
              }
              catch { }
          }
        }

        /// <summary>
        /// Saves and keeps the form open; SaveDetails reports any failure itself, so its return
        /// value is not needed here.
        /// </summary>
        private void btnApply_Click(object sender, System.EventArgs e)
        {
            SaveDetails();
        }

        /// <summary>
        /// Returns 1 when both the settings batch and the prefix update succeed, and -1 after
        /// logging and showing the error otherwise. It saves only the module shown in the tree,
        /// because it walks the tree's nodes and not the whole table.
        /// </summary>
        private int SaveDetails()
        {
            int iRetVal = -1;
            string[] sSQL = new string[1];
            string[] sStatus = null;
            string sMsg = string.Empty;
            List<string> lstQuerys = new List<string>();
            try
            {
                // Commits an open checkbox edit into the bound row first; without it the last
                // toggled cell could still sit in the editor and be missed by the GetValue calls
                // below.
                xtlActionPoint.EndCurrentEdit();
                // Clears the row states; nothing below uses DataRowState, and the statements are
                // built from node values.
                this.oDtMailOperations.AcceptChanges();
                // ShowRoot is off and the data is a flat view, so the top-level Nodes collection
                // holds every shown operation.
                foreach (TreeListNode oTreeListNode in xtlActionPoint.Nodes)
                {
                    // System mode writes a row for each operation: it updates the
                    // MAIL_SETTINGS_SYS row if one exists, otherwise inserts it with all five
                    // flags. Flag values come from the check editors as 0, 1 or 2, and the
                    // operation name has its quotes doubled.
                    if (sCurrentLoginName == "")
                    {
                        string sSQLSys = "IF EXISTS(SELECT 1 FROM MAIL_SETTINGS_SYS WHERE OPERATION_ID= " + oTreeListNode.GetValue("OPERATION_ID").ToString() + ")";
                        sSQLSys += " UPDATE MAIL_SETTINGS_SYS SET ENABLE_INT_MAIL=" + oTreeListNode.GetValue("SEND_INTR_MAIL").ToString() + " , ENABLE_EXT_MAIL= " + oTreeListNode.GetValue("SEND_MAIL").ToString() + " , ENABLE_SMS= " + oTreeListNode.GetValue("SEND_SMS").ToString() + ",IMMEDIATE_EXT_MAIL_REQD = " + oTreeListNode.GetValue("IMMEDIATE_EXT_MAIL_REQD").ToString() + ",ENABLE_SUBJECT_PREFIX = " + oTreeListNode.GetValue("APPLY_PREFIX").ToString() + " WHERE OPERATION_ID = " + oTreeListNode.GetValue("OPERATION_ID").ToString();
                        sSQLSys +=" ELSE";
                        sSQLSys+= " INSERT INTO MAIL_SETTINGS_SYS (OPERATION_ID,OPERATION_NAME,MODULE_ID,ENABLE_INT_MAIL,ENABLE_EXT_MAIL,IMMEDIATE_EXT_MAIL_REQD,ENABLE_SMS,ENABLE_SUBJECT_PREFIX) VALUES (" + oTreeListNode.GetValue("OPERATION_ID").ToString() + ", N'" + oTreeListNode.GetValue("OPERATION_NAME").ToString().Replace("'", "''") + "'," + oTreeListNode.GetValue("MODULE_ID").ToString() + "," + oTreeListNode.GetValue("SEND_INTR_MAIL").ToString() + "," + oTreeListNode.GetValue("SEND_MAIL").ToString() + "," + oTreeListNode.GetValue("IMMEDIATE_EXT_MAIL_REQD").ToString() + "," + oTreeListNode.GetValue("SEND_SMS").ToString() + "," + oTreeListNode.GetValue("APPLY_PREFIX").ToString() + ")";
                        lstQuerys.Add(sSQLSys);
                        // After each system write, the user rows for that operation are
                        // normalized: 0 and 1 are kept and any other value becomes 2; for example
                        // stored values 1, 2 and 5 end up as 1, 2 and 2.
                        string sSQLUsr = "IF EXISTS (SELECT 1 FROM MAIL_SETTINGS_USR)";
                        sSQLUsr += " UPDATE MAIL_SETTINGS_USR SET ENABLE_INT_MAIL=CASE WHEN ENABLE_INT_MAIL in(0,1) THEN ENABLE_INT_MAIL ELSE 2 END , ENABLE_EXT_MAIL =CASE WHEN ENABLE_EXT_MAIL in(0,1) THEN ENABLE_EXT_MAIL ELSE 2 END , ENABLE_SMS = CASE WHEN ENABLE_SMS in(0,1) THEN ENABLE_SMS ELSE  2 END  WHERE OPERATION_ID = " + oTreeListNode.GetValue("OPERATION_ID").ToString() ;
                        lstQuerys.Add(sSQLUsr);
                    }
                    else
                    {
                        // Per-user mode first makes sure a system row exists, inserting one with
                        // every flag 2 if needed, then updates or inserts this login's row with
                        // the three channel flags; the login name goes through CompileSQL before
                        // it is embedded.
                        string sSQLSys = "IF NOT EXISTS(SELECT 1 FROM MAIL_SETTINGS_SYS WHERE OPERATION_ID= " + oTreeListNode.GetValue("OPERATION_ID").ToString() + ")";
                        sSQLSys += " INSERT INTO MAIL_SETTINGS_SYS (OPERATION_ID,OPERATION_NAME,MODULE_ID,ENABLE_INT_MAIL,ENABLE_EXT_MAIL,IMMEDIATE_EXT_MAIL_REQD,ENABLE_SMS) VALUES (" + oTreeListNode.GetValue("OPERATION_ID").ToString() + ", N'" + oTreeListNode.GetValue("OPERATION_NAME").ToString().Replace("'", "''") + "'," + oTreeListNode.GetValue("MODULE_ID").ToString() + ",2,2,2,2)";
                        lstQuerys.Add(sSQLSys);
                        string sSQLUsr = "IF EXISTS (SELECT 1 FROM MAIL_SETTINGS_USR WHERE LOGIN_NAME= N'" + this.oTools.CompileSQL(this.sCurrentLoginName) + "' AND OPERATION_ID = " + oTreeListNode.GetValue("OPERATION_ID").ToString() + ")";
                        sSQLUsr += " UPDATE MAIL_SETTINGS_USR SET ENABLE_INT_MAIL=" + oTreeListNode.GetValue("SEND_INTR_MAIL").ToString() + " , ENABLE_EXT_MAIL =" + oTreeListNode.GetValue("SEND_MAIL").ToString() + " , ENABLE_SMS =" + oTreeListNode.GetValue("SEND_SMS").ToString() + "  WHERE OPERATION_ID = " + oTreeListNode.GetValue("OPERATION_ID").ToString() + " AND LOGIN_NAME =  N'" + this.oTools.CompileSQL(this.sCurrentLoginName) + "'";
                        sSQLUsr+=" ELSE";
                        sSQLUsr+=" INSERT INTO MAIL_SETTINGS_USR (LOGIN_NAME,OPERATION_ID,ENABLE_INT_MAIL,ENABLE_EXT_MAIL,ENABLE_SMS) ";
                        sSQLUsr += " VALUES( N'" + oTools.CompileSQL(sCurrentLoginName) + "'," + oTreeListNode.GetValue("OPERATION_ID").ToString() + "," + oTreeListNode.GetValue("SEND_INTR_MAIL").ToString() + "," + oTreeListNode.GetValue("SEND_MAIL").ToString()+","+ oTreeListNode.GetValue("SEND_SMS").ToString() + ")";
                        lstQuerys.Add(sSQLUsr);
                    }
                }
                // All statements go in one ExecuteSQL call, and any result other than 1 throws
                // with the returned message, so the prefix update below runs only after the
                // settings batch reports success.
                iRetVal = oTools.ExecuteSQL(oTools.Native, lstQuerys.ToArray(), ref sStatus, ref sMsg);
                if (iRetVal != 1)
                    throw (new Exception(sMsg));
                // The prefix is written in both modes, with quotes doubled; for example the text
                // It's : becomes N'It''s :'.
                sSQL[0] = string.Format(" UPDATE CONFIG_MAIL SET SUBJECT_PREFIX=N'{0}' WHERE ID=1", txtPrefix.Text.Replace("'", "''"));
                iRetVal = oTools.ExecuteSQL(oTools.Native, sSQL, ref sStatus, ref sMsg);
                if (iRetVal != 1)
                    throw (new Exception(sMsg));
                return iRetVal;
            }
            catch (Exception oExp)
            {
               
                // A logging failure is ignored, then the message is shown with the application
                // name as caption, and -1 tells btnOk_Click not to close.
                try
                {
                    this.oTools.ErrorLog(oExp.ToString(), oExp.Message, "", this.Name, "Mail");
                }
                catch { }
               
                MessageBox.Show(oExp.Message, this.oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return -1;
            }
        }

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The form closes only on a full save; on -1 it stays open with the user's edits
                // still in the grid.
                if (SaveDetails() == 1)
                    this.Close();
            }
            catch (Exception oExp)
            {
                try
                {
                    this.oTools.ErrorLog(oExp.ToString(), oExp.Message, "btnOk_Click", this.Name, "Mail");
                }
                catch { }
            }
        }

        private void xtlActionPoint_FocusedColumnChanged(object sender, DevExpress.XtraTreeList.FocusedColumnChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// Keeps external mail consistent after its checkbox changes. PostEditor first pushes the
        /// new check value into the row. If external is Enable or Required while internal is
        /// Disable, internal takes the same value. If external is Disable, immediate external mail
        /// is set to Disable too. Selection[0] is taken as the row being edited, and any exception
        /// is swallowed.
        /// </summary>
        private void riceMail_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    xtlActionPoint.PostEditor();
                    if (xtlActionPoint.Selection.Count > 0)
                    {
                        if (Convert.ToInt32(xtlActionPoint.Selection[0]["SEND_MAIL"].ToString()) == (int)ActionOn.Enable || Convert.ToInt32(xtlActionPoint.Selection[0]["SEND_MAIL"].ToString()) == (int)ActionOn.Required)
                        {
                            if (Convert.ToInt32(xtlActionPoint.Selection[0]["SEND_INTR_MAIL"].ToString()) == (int)ActionOn.Disable)
                            {

                                // Copies the value, not a fixed constant, so a Required external
                                // setting makes internal Required too.
                                xtlActionPoint.Selection[0]["SEND_INTR_MAIL"] = Convert.ToInt32(xtlActionPoint.Selection[0]["SEND_MAIL"].ToString());
                                oDtMailOperations.AcceptChanges();

                                xtlActionPoint.PostEditor();
                            }

                        }
                        if (Convert.ToInt32(xtlActionPoint.Selection[0]["SEND_MAIL"].ToString()) == (int)ActionOn.Disable)
                        {

                            xtlActionPoint.Selection[0]["SEND_MAIL"] = (int)ActionOn.Disable;
                            xtlActionPoint.Selection[0]["IMMEDIATE_EXT_MAIL_REQD"] = (int)ActionOn.Disable;
                            oDtMailOperations.AcceptChanges();

                            xtlActionPoint.PostEditor();



                        }
                    }
                }
                catch { }
            }
            finally
            {

            }
           
        }

        /// <summary>
        /// Turning internal mail to Disable also turns external mail off, so external mail is never
        /// left on without internal. The immediate flag is cleared only in system mode, since
        /// per-user mode hides that column and does not save it.
        /// </summary>
        private void repICHKIntrMail_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    xtlActionPoint.PostEditor();
                    if (xtlActionPoint.Selection.Count > 0)
                    {
                        if (Convert.ToInt32(xtlActionPoint.Selection[0]["SEND_INTR_MAIL"].ToString()) == (int)ActionOn.Disable)
                        {

                            xtlActionPoint.Selection[0]["SEND_MAIL"] = (int)ActionOn.Disable;
                            if(sCurrentLoginName.Trim().Length==0)
                                xtlActionPoint.Selection[0]["IMMEDIATE_EXT_MAIL_REQD"] = (int)ActionOn.Disable;
                            oDtMailOperations.AcceptChanges();

                            xtlActionPoint.PostEditor();



                        }
                    }
                }
                catch (Exception){ }
            }
            finally
            {

            }

        }

        /// <summary>
        /// Ticking immediate external mail (Enable or Required) copies its value into external mail
        /// and then internal mail wherever they are Disable. This keeps the chain immediate, then
        /// external, then internal, which the other two handlers enforce from the opposite side.
        /// </summary>
        private void repICHKImmExtMailReqd_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    xtlActionPoint.PostEditor();
                    if (xtlActionPoint.Selection.Count > 0)
                    {
                        if (Convert.ToInt32(xtlActionPoint.Selection[0]["IMMEDIATE_EXT_MAIL_REQD"].ToString()) == (int)ActionOn.Enable || Convert.ToInt32(xtlActionPoint.Selection[0]["IMMEDIATE_EXT_MAIL_REQD"].ToString()) == (int)ActionOn.Required)
                        {
                            if (Convert.ToInt32(xtlActionPoint.Selection[0]["SEND_MAIL"].ToString()) == (int)ActionOn.Disable)
                            {

                                xtlActionPoint.Selection[0]["SEND_MAIL"] = Convert.ToInt32(xtlActionPoint.Selection[0]["IMMEDIATE_EXT_MAIL_REQD"].ToString());
                                oDtMailOperations.AcceptChanges();

                                xtlActionPoint.PostEditor();
                            }
                            if (Convert.ToInt32(xtlActionPoint.Selection[0]["SEND_INTR_MAIL"].ToString()) == (int)ActionOn.Disable)
                            {
                                xtlActionPoint.Selection[0]["SEND_INTR_MAIL"] = Convert.ToInt32(xtlActionPoint.Selection[0]["IMMEDIATE_EXT_MAIL_REQD"].ToString());
                                oDtMailOperations.AcceptChanges();
                                xtlActionPoint.PostEditor();
                            }

                        }
                    }
                }
                catch { }
            }
            finally
            {

            }

        }

        /// <summary>
        /// Also posts on check-state changes, so moves to and from the grayed value 2 reach the
        /// bound row as well.
        /// </summary>
        private void repICHKIntrMail_CheckStateChanged(object sender, EventArgs e)
        {
            xtlActionPoint.PostEditor();
        }

        /// <summary>
        /// Locks or unlocks the internal, external and SMS columns each time a different row is
        /// focused, based on that row's SYS_ values. Column options are shared, so the lock applies
        /// to the whole column until focus moves again, and it is only applied for channels whose
        /// form-level flag equals ActionOn.Enable.
        /// </summary>
        private void xtlActionPoint_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            
            try
            {
                if (xtlActionPoint.Selection.Count > 0)
                {
                    // Convert.ToInt32 on the string form relies on the queries' ISNULL defaults,
                    // so these columns are never DBNull.
                    int iIntMail= Convert.ToInt32(xtlActionPoint.Selection[0]["SYS_ENABLE_INT_MAIL"].ToString());
                    int iExtMail=Convert.ToInt32(xtlActionPoint.Selection[0]["SYS_ENABLE_EXT_MAIL"].ToString());
                    int iSMS=Convert.ToInt32(xtlActionPoint.Selection[0]["SYS_ENABLE_SMS"].ToString());
                    if (iENABLE_INT_MAIL == (int)ActionOn.Enable)
                    {
                        if (iIntMail == (int)ActionOn.Disable)
                        {
                            tcIntrSendMail.OptionsColumn.AllowEdit = false;
                            tcIntrSendMail.OptionsColumn.ReadOnly = true;
                        }
                        else
                        {
                            tcIntrSendMail.OptionsColumn.AllowEdit = true;
                            tcIntrSendMail.OptionsColumn.ReadOnly = false;
                        }
                    }
                    if (iENABLE_EXT_MAIL == (int)ActionOn.Enable)
                    {
                        if (iExtMail == (int)ActionOn.Disable)
                        {
                            tcSendMail.OptionsColumn.AllowEdit = false;
                            tcSendMail.OptionsColumn.ReadOnly = true;
                        }
                        else
                        {
                            tcSendMail.OptionsColumn.AllowEdit = true;
                            tcSendMail.OptionsColumn.ReadOnly = false;
                        }
                    }
                    if (iENABLE_SMS == (int)ActionOn.Enable)
                    {
                        if (iSMS == (int)ActionOn.Disable)
                        {
                            tcSendSMS.OptionsColumn.AllowEdit = false;
                            tcSendSMS.OptionsColumn.ReadOnly = true;
                        }
                        else
                        {
                            tcSendSMS.OptionsColumn.AllowEdit = true;
                            tcSendSMS.OptionsColumn.ReadOnly = false;
                        }
                    }
                }
            }
            catch (Exception oExp)
            {
                try
                {
                    this.oTools.ErrorLog(oExp.ToString(), oExp.Message, "xtlActionPoint_FocusedNodeChanged", this.Name, "Mail");
                }
                catch { }
            }
        }

        /// <summary>
        /// Grays a cell when that row's system value for the column's channel is Disable; it reads
        /// e.Node rather than the selection, so each row is styled by its own values. A row with
        /// SYS_ENABLE_SMS at Disable gets only its SEND_SMS cell grayed. It runs only while some
        /// node is selected, and errors are ignored.
        /// </summary>
        private void xtlActionPoint_NodeCellStyle(object sender, DevExpress.XtraTreeList.GetCustomNodeCellStyleEventArgs e)
        {
            try
            {
                if (xtlActionPoint.Selection.Count > 0)
                {
                    int iIntMail = Convert.ToInt32(e.Node.GetValue("SYS_ENABLE_INT_MAIL").ToString());
                    int iExtMail = Convert.ToInt32(e.Node.GetValue("SYS_ENABLE_EXT_MAIL").ToString());
                    int iSMS = Convert.ToInt32(e.Node.GetValue("SYS_ENABLE_SMS").ToString());
                    if (iIntMail == (int)ActionOn.Disable && e.Column.FieldName == "SEND_INTR_MAIL")
                        e.Appearance.BackColor = System.Drawing.Color.LightGray;
                    if (iExtMail == (int)ActionOn.Disable && e.Column.FieldName == "SEND_MAIL")
                        e.Appearance.BackColor = System.Drawing.Color.LightGray;
                    if (iSMS == (int)ActionOn.Disable && e.Column.FieldName == "SEND_SMS")
                        e.Appearance.BackColor = System.Drawing.Color.LightGray;
                }
            }
            catch
            {

            }
        }

        private void riceMail_CheckStateChanged(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Cancels cell editing while the selected operation's id is 113, 114 or 115, so those rows
        /// stay read-only in every column.
        /// </summary>
        private void xtlActionPoint_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (xtlActionPoint.Selection[0]["OPERATION_ID"].ToString() == "113" || xtlActionPoint.Selection[0]["OPERATION_ID"].ToString() == "114" | xtlActionPoint.Selection[0]["OPERATION_ID"].ToString() == "115")
                e.Cancel = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns any components added to it, before the
            // base form releases its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExternalMailConfigure));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtPrefix = new System.Windows.Forms.TextBox();
            this.lblPrefixForMail = new System.Windows.Forms.Label();
            this.xtlActionPoint = new DevExpress.XtraTreeList.TreeList();
            this.tcOperationID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcIntrSendMail = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repICHKIntrMail = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcSendMail = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.riceMail = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcImmExtMailReqd = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repICHKImmExtMailReqd = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcAction = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSendSMS = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repiCHKSendSMS = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcApplyPrefix = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.rpiCHKApplyPrefix = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tc_sysIntrSendMail = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tc_sysExtMail = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tc_sysSendSMS = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tc_sysApplyPrefix = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.cboModuleName = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnOk = new System.Windows.Forms.Button();
            this.btncancel = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtlActionPoint)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repICHKIntrMail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riceMail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repICHKImmExtMailReqd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repiCHKSendSMS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiCHKApplyPrefix)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtPrefix);
            this.groupBox1.Controls.Add(this.lblPrefixForMail);
            this.groupBox1.Controls.Add(this.xtlActionPoint);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cboModuleName);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // txtPrefix
            // 
            resources.ApplyResources(this.txtPrefix, "txtPrefix");
            this.txtPrefix.Name = "txtPrefix";
            // 
            // lblPrefixForMail
            // 
            resources.ApplyResources(this.lblPrefixForMail, "lblPrefixForMail");
            this.lblPrefixForMail.Name = "lblPrefixForMail";
            // 
            // xtlActionPoint
            // 
            this.xtlActionPoint.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcOperationID,
            this.tcIntrSendMail,
            this.tcSendMail,
            this.tcImmExtMailReqd,
            this.tcAction,
            this.tcSendSMS,
            this.tcApplyPrefix,
            this.tc_sysIntrSendMail,
            this.tc_sysExtMail,
            this.tc_sysSendSMS,
            this.tc_sysApplyPrefix});
            resources.ApplyResources(this.xtlActionPoint, "xtlActionPoint");
            this.xtlActionPoint.Name = "xtlActionPoint";
            this.xtlActionPoint.OptionsMenu.EnableColumnMenu = false;
            this.xtlActionPoint.OptionsMenu.EnableFooterMenu = false;
            this.xtlActionPoint.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.xtlActionPoint.OptionsView.ShowFocusedFrame = false;
            this.xtlActionPoint.OptionsView.ShowRoot = false;
            this.xtlActionPoint.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.riceMail,
            this.repICHKIntrMail,
            this.repICHKImmExtMailReqd,
            this.repiCHKSendSMS,
            this.rpiCHKApplyPrefix});
            this.xtlActionPoint.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.xtlActionPoint_NodeCellStyle);
            this.xtlActionPoint.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.xtlActionPoint_FocusedNodeChanged);
            this.xtlActionPoint.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.xtlActionPoint_ShowingEditor);
            // 
            // tcOperationID
            // 
            resources.ApplyResources(this.tcOperationID, "tcOperationID");
            this.tcOperationID.FieldName = "OPERATION_ID";
            this.tcOperationID.Name = "tcOperationID";
            // 
            // tcIntrSendMail
            // 
            resources.ApplyResources(this.tcIntrSendMail, "tcIntrSendMail");
            this.tcIntrSendMail.ColumnEdit = this.repICHKIntrMail;
            this.tcIntrSendMail.FieldName = "SEND_INTR_MAIL";
            this.tcIntrSendMail.Name = "tcIntrSendMail";
            this.tcIntrSendMail.OptionsColumn.AllowMove = false;
            this.tcIntrSendMail.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcIntrSendMail.OptionsColumn.AllowSort = false;
            this.tcIntrSendMail.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repICHKIntrMail
            // 
            this.repICHKIntrMail.AllowGrayed = true;
            resources.ApplyResources(this.repICHKIntrMail, "repICHKIntrMail");
            this.repICHKIntrMail.Name = "repICHKIntrMail";
            this.repICHKIntrMail.ValueChecked = 1;
            this.repICHKIntrMail.ValueGrayed = 2;
            this.repICHKIntrMail.ValueUnchecked = 0;
            this.repICHKIntrMail.CheckedChanged += new System.EventHandler(this.repICHKIntrMail_CheckedChanged);
            this.repICHKIntrMail.CheckStateChanged += new System.EventHandler(this.repICHKIntrMail_CheckStateChanged);
            // 
            // tcSendMail
            // 
            resources.ApplyResources(this.tcSendMail, "tcSendMail");
            this.tcSendMail.ColumnEdit = this.riceMail;
            this.tcSendMail.FieldName = "SEND_MAIL";
            this.tcSendMail.Name = "tcSendMail";
            this.tcSendMail.OptionsColumn.AllowMove = false;
            this.tcSendMail.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcSendMail.OptionsColumn.AllowSort = false;
            this.tcSendMail.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // riceMail
            // 
            this.riceMail.AllowGrayed = true;
            resources.ApplyResources(this.riceMail, "riceMail");
            this.riceMail.Name = "riceMail";
            this.riceMail.ValueChecked = 1;
            this.riceMail.ValueGrayed = 2;
            this.riceMail.ValueUnchecked = 0;
            this.riceMail.CheckedChanged += new System.EventHandler(this.riceMail_CheckedChanged);
            this.riceMail.CheckStateChanged += new System.EventHandler(this.riceMail_CheckStateChanged);
            // 
            // tcImmExtMailReqd
            // 
            resources.ApplyResources(this.tcImmExtMailReqd, "tcImmExtMailReqd");
            this.tcImmExtMailReqd.ColumnEdit = this.repICHKImmExtMailReqd;
            this.tcImmExtMailReqd.FieldName = "IMMEDIATE_EXT_MAIL_REQD";
            this.tcImmExtMailReqd.Name = "tcImmExtMailReqd";
            // 
            // repICHKImmExtMailReqd
            // 
            this.repICHKImmExtMailReqd.AllowGrayed = true;
            resources.ApplyResources(this.repICHKImmExtMailReqd, "repICHKImmExtMailReqd");
            this.repICHKImmExtMailReqd.Name = "repICHKImmExtMailReqd";
            this.repICHKImmExtMailReqd.ValueChecked = 1;
            this.repICHKImmExtMailReqd.ValueGrayed = 2;
            this.repICHKImmExtMailReqd.ValueUnchecked = 0;
            this.repICHKImmExtMailReqd.CheckedChanged += new System.EventHandler(this.repICHKImmExtMailReqd_CheckedChanged);
            // 
            // tcAction
            // 
            resources.ApplyResources(this.tcAction, "tcAction");
            this.tcAction.FieldName = "OPERATION_NAME";
            this.tcAction.Name = "tcAction";
            this.tcAction.OptionsColumn.AllowEdit = false;
            this.tcAction.OptionsColumn.AllowMove = false;
            this.tcAction.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcAction.OptionsColumn.AllowSort = false;
            this.tcAction.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcSendSMS
            // 
            this.tcSendSMS.AppearanceHeader.Options.UseTextOptions = true;
            this.tcSendSMS.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.tcSendSMS, "tcSendSMS");
            this.tcSendSMS.ColumnEdit = this.repiCHKSendSMS;
            this.tcSendSMS.FieldName = "SEND_SMS";
            this.tcSendSMS.Name = "tcSendSMS";
            // 
            // repiCHKSendSMS
            // 
            this.repiCHKSendSMS.AllowGrayed = true;
            resources.ApplyResources(this.repiCHKSendSMS, "repiCHKSendSMS");
            this.repiCHKSendSMS.Name = "repiCHKSendSMS";
            this.repiCHKSendSMS.ValueChecked = 1;
            this.repiCHKSendSMS.ValueGrayed = 2;
            this.repiCHKSendSMS.ValueUnchecked = 0;
            // 
            // tcApplyPrefix
            // 
            resources.ApplyResources(this.tcApplyPrefix, "tcApplyPrefix");
            this.tcApplyPrefix.ColumnEdit = this.rpiCHKApplyPrefix;
            this.tcApplyPrefix.FieldName = "APPLY_PREFIX";
            this.tcApplyPrefix.Name = "tcApplyPrefix";
            // 
            // rpiCHKApplyPrefix
            // 
            resources.ApplyResources(this.rpiCHKApplyPrefix, "rpiCHKApplyPrefix");
            this.rpiCHKApplyPrefix.Name = "rpiCHKApplyPrefix";
            this.rpiCHKApplyPrefix.ValueChecked = 1;
            this.rpiCHKApplyPrefix.ValueUnchecked = 0;
            // 
            // tc_sysIntrSendMail
            // 
            resources.ApplyResources(this.tc_sysIntrSendMail, "tc_sysIntrSendMail");
            this.tc_sysIntrSendMail.FieldName = "SYS_ENABLE_INT_MAIL";
            this.tc_sysIntrSendMail.Name = "tc_sysIntrSendMail";
            // 
            // tc_sysExtMail
            // 
            resources.ApplyResources(this.tc_sysExtMail, "tc_sysExtMail");
            this.tc_sysExtMail.FieldName = "SYS_ENABLE_EXT_MAIL";
            this.tc_sysExtMail.Name = "tc_sysExtMail";
            // 
            // tc_sysSendSMS
            // 
            resources.ApplyResources(this.tc_sysSendSMS, "tc_sysSendSMS");
            this.tc_sysSendSMS.FieldName = "SYS_ENABLE_SMS";
            this.tc_sysSendSMS.Name = "tc_sysSendSMS";
            // 
            // tc_sysApplyPrefix
            // 
            resources.ApplyResources(this.tc_sysApplyPrefix, "tc_sysApplyPrefix");
            this.tc_sysApplyPrefix.FieldName = "SYS_APPLY_PREFIX";
            this.tc_sysApplyPrefix.Name = "tc_sysApplyPrefix";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cboModuleName
            // 
            this.cboModuleName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboModuleName.FormattingEnabled = true;
            resources.ApplyResources(this.cboModuleName, "cboModuleName");
            this.cboModuleName.Name = "cboModuleName";
            this.cboModuleName.SelectedIndexChanged += new System.EventHandler(this.cboModuleName_SelectedIndexChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.btnOk, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.btncancel, 4, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnApply, 2, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btncancel
            // 
            this.btncancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btncancel, "btncancel");
            this.btncancel.Name = "btncancel";
            this.btncancel.UseVisualStyleBackColor = true;
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // frmExternalMailConfigure
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btncancel;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmExternalMailConfigure";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmExternalMailConfigure_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtlActionPoint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repICHKIntrMail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riceMail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repICHKImmExtMailReqd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repiCHKSendSMS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpiCHKApplyPrefix)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
