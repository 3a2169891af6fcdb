/*
 * Loads mail settings from the CONFIG_MAIL and SYS_CONFIG tables into a Windows Forms dialog and
 * turns the user's edits back into SQL statements. On Load, ShowControlSettings fetches both
 * queries through one oTools.GetData call and fills checkboxes, numeric boxes and font text boxes
 * from the first row of each result. It detaches the CheckedChanged handlers while doing so, so
 * that loading does not trigger the enable/disable rules. While the form is open, those handlers
 * enable or disable chkAllowExternalMail and btnConfigExternal from the internal mail, external
 * mail and SMS boxes. GetQueryForExecution reads the current control values and appends
 * UPDATE/INSERT statements to a caller-supplied list without running them, while the shared oTools
 * object supplies data access, error logging and the application name for message boxes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Configuration;

namespace Mail
{
    /// <summary>
    /// Settings dialog whose only constructor takes a Shared.Tools object. The Load event must fill
    /// the controls before GetQueryForExecution runs; otherwise the statements it builds reflect
    /// designer defaults rather than the stored values.
    /// </summary>
    public class frmMailSettings : System.Windows.Forms.Form
    {
        /// <summary>
        /// Held for the form's lifetime. The data load and every catch block that logs or shows a
        /// message call into it, so it must be set by the constructor.
        /// </summary>
        Shared.Tools oTools = null;
        /// <summary>
        /// One dialog instance is kept across clicks, so reopening the picker starts from the font
        /// last chosen in it, not from the text boxes.
        /// </summary>
        FontDialog oFont = new FontDialog();

        /// <summary>
        /// InitializeComponent runs first so the controls exist before anything touches them. The
        /// ref parameter is only read here and stored in oTools.
        /// </summary>
        public frmMailSettings(ref Shared.Tools roTools)
        {
            InitializeComponent();
            oTools = roTools;
        }

        #region "Methods"

        /// <summary>
        /// Both queries go to GetData in one call, and only row 0 of each result is read. The code
        /// takes the first result table as CONFIG_MAIL and the second as SYS_CONFIG. A failed call,
        /// a null DataSet, no tables or no first row all return early, leaving the designer
        /// defaults in the controls.
        /// </summary>
        private void ShowControlSettings()
        {
            int iRet = -1;
            string sErr = "";
            //Fill the Combo boxes for the database 
            System.Collections.Generic.List<string> loSQLs = new System.Collections.Generic.List<string>();
            DataSet DsData = new DataSet();
            // Font Settings
            string lsFont = string.Empty;
            string lsFontStyle = string.Empty;
            string lsFontSize = string.Empty;
            // TryParse below overwrites this with 0 when the value is empty or not a number, so
            // only a stored 1 checks the show-add-UI box.
            int iShowAddUiOutlook = -1;
            try
            {
                // Detached so that setting Checked during load does not run the handlers'
                // enable/disable logic. The finally block reattaches them on every exit path.
                chkAllowExternalMail.CheckedChanged -= new System.EventHandler(this.chkAllowExternalMail_CheckedChanged);
                chkAllowInternalMail.CheckedChanged -= new System.EventHandler(this.chkAllowInternalMail_CheckedChanged);
                // Retrieving the records from the WS SetUp Table
                loSQLs.Add(@"*, SELECT ALLOW_INTERNAL_MAIL,ALLOW_EXTERNAL_MAIL,ALLOW_SMS,SEND_MAIL_THROUGH_OUTLOOK,AUTO_MAIL_DEL_DAYS,EXT_MAIL_EXPIRY_DAYS,ISNULL(TRANS_DOCNO_FILENAME,0) TRANS_DOCNO_FILENAME,FONT,FONT_SIZE,FONT_STYLE,SHOW_ADD_UI_OUTLOOK  FROM CONFIG_MAIL");
                loSQLs.Add("*,SELECT DOC_REV_MAIL_MESSAGE FROM SYS_CONFIG");
                // Success is 1. Any other result shows sErr as a warning and stops loading.
                iRet = oTools.GetData(oTools.Native, loSQLs.ToArray(), ref DsData, ref sErr);
                if (iRet != 1)
                {
                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Each of these guards returns without touching the controls. The finally block
                // still reattaches the handlers afterwards.
                if (DsData == null)
                {
                    return;
                }
                if (DsData.Tables.Count == 0)
                {
                    return;
                }
                if (DsData.Tables[0].Rows.Count == 0)
                {
                    return;
                }

                // A NULL column gives an empty string from ToString, so empty means unset and is
                // treated as off. A non-numeric value makes Convert.ToInt32 throw into the catch
                // below.
                if (DsData.Tables[0].Rows[0]["ALLOW_EXTERNAL_MAIL"].ToString().Equals(""))
                {
                    chkAllowExternalMail.Checked = false;
                }
                else
                {
                    if (Convert.ToInt32(DsData.Tables[0].Rows[0]["ALLOW_EXTERNAL_MAIL"].ToString()) == 1)
                    {
                        // The handler was already detached at the top, and removing a handler that
                        // is not attached has no effect.
                        this.chkAllowExternalMail.CheckedChanged -= new System.EventHandler(this.chkAllowExternalMail_CheckedChanged);
                        chkAllowExternalMail.Checked = true;
                        btnConfigExternal.Enabled = true;
                    }
                    else
                        chkAllowExternalMail.Checked = false;
                }

                if (DsData.Tables[0].Rows[0]["ALLOW_INTERNAL_MAIL"].ToString().Equals(""))
                {
                    chkAllowInternalMail.Checked = false;
                }
                else
                {
                    if (Convert.ToInt32(DsData.Tables[0].Rows[0]["ALLOW_INTERNAL_MAIL"].ToString()) == 1)
                    {
                        this.chkAllowInternalMail.CheckedChanged -= new System.EventHandler(this.chkAllowInternalMail_CheckedChanged);
                        chkAllowInternalMail.Checked = true;
                        btnConfigExternal.Enabled = true;
                    }
                    else
                    {
                        chkAllowInternalMail.Checked = false;
                        btnConfigExternal.Enabled = false;
                    }
                }

                // Applies at load the rule that chkAllowInternalMail_CheckedChanged enforces live:
                // external mail can only be on while internal mail is on. Example:
                // ALLOW_INTERNAL_MAIL 0 with ALLOW_EXTERNAL_MAIL 1 loads external as unchecked and
                // disabled, so saving writes ALLOW_EXTERNAL_MAIL 0.
                if (!chkAllowInternalMail.Checked)
                {
                    chkAllowExternalMail.Enabled = false;
                    chkAllowExternalMail.Checked = false;
                    btnConfigExternal.Enabled = false;
                }
                // The SMS part runs after the internal-mail rule. As a result, a stored ALLOW_SMS
                // of 1 enables btnConfigExternal again even when internal mail is off.
                if (DsData.Tables[0].Rows[0]["ALLOW_SMS"].ToString().Equals(""))
                {
                    this.chkAllowSMS.Checked = false;
                    iAllowSMS = 0;
                }
                else
                {
                    if (Convert.ToInt32(DsData.Tables[0].Rows[0]["ALLOW_SMS"].ToString()) == 1)
                    {
                        // The SMS handler is detached only around this assignment and reattached
                        // right after. The other two handlers come back in finally instead.
                        this.chkAllowSMS.CheckedChanged -= new System.EventHandler(this.chkAllowSMS_CheckedChanged_1);
                        chkAllowSMS.Checked = true;
                        btnConfigExternal.Enabled = true;
                        iAllowSMS = 1;
                        this.chkAllowSMS.CheckedChanged += new System.EventHandler(this.chkAllowSMS_CheckedChanged_1);
                    }
                    else
                    {
                        chkAllowSMS.Checked = false;
                        iAllowSMS = 0;
                        // Disables the button only when none of the three boxes is checked; by
                        // this point the internal and external boxes are already settled.
                        if (!chkAllowExternalMail.Checked && !chkAllowInternalMail.Checked && !chkAllowSMS.Checked)
                            btnConfigExternal.Enabled = false;
                    }
                }

                //"SEND_MAIL_THROUGH_OUTLOOK"
                if (DsData.Tables[0].Rows[0]["SEND_MAIL_THROUGH_OUTLOOK"].ToString().Equals("") ||
                    Convert.ToInt32(DsData.Tables[0].Rows[0]["SEND_MAIL_THROUGH_OUTLOOK"].ToString()) == 0)
                {
                    // An empty value or 0 leaves Outlook sending off, and any other integer turns
                    // it on. Because || short-circuits, Convert.ToInt32 is never called on an
                    // empty value.
                    chkMailOutlook.Checked = false;
                }
                else
                {
                    chkMailOutlook.Checked = true;
                }


                if (DsData.Tables[0].Rows[0]["AUTO_MAIL_DEL_DAYS"].ToString() != "")
                {
                    // nuDeleteMails accepts 0–365. A stored value outside that range makes the
                    // Value setter throw ArgumentOutOfRangeException, which the catch below
                    // reports.
                    nuDeleteMails.Value = Convert.ToInt32(DsData.Tables[0].Rows[0]["AUTO_MAIL_DEL_DAYS"].ToString());
                }
                else
                {
                    // 0 corresponds to a NULL column, and GetQueryForExecution writes a 0 back as
                    // NULL.
                    nuDeleteMails.Value = 0;
                }


                if (DsData.Tables[0].Rows[0]["EXT_MAIL_EXPIRY_DAYS"].ToString() != "")
                {
                    nuExtMailExpiryDays.Value = Convert.ToInt32(DsData.Tables[0].Rows[0]["EXT_MAIL_EXPIRY_DAYS"].ToString());
                }
                else
                {
                    // NULL maps to the control's Minimum of 1, since 0 lies below its 1–1000
                    // range.
                    nuExtMailExpiryDays.Value = nuExtMailExpiryDays.Minimum;
                }

                // The query wraps this column in ISNULL(...,0), so NULL arrives as 0. The same
                // empty-or-zero rule as the Outlook flag then applies.
                if (DsData.Tables[0].Rows[0]["TRANS_DOCNO_FILENAME"].ToString().Equals("") ||
                    Convert.ToInt32(DsData.Tables[0].Rows[0]["TRANS_DOCNO_FILENAME"].ToString()) == 0)
                {
                    chkDocNoAsFileName.Checked = false;
                }
                else
                {
                    chkDocNoAsFileName.Checked = true;
                }



                // Taken from the second result table, which the code treats as the SYS_CONFIG
                // query.
                txtMailOnDocumentRevision.Text = DsData.Tables[1].Rows[0]["DOC_REV_MAIL_MESSAGE"].ToString();
                // set the Font Settings
                if (DsData.Tables[0].Columns.Contains("FONT") && DsData.Tables[0].Columns.Contains("FONT_STYLE") && DsData.Tables[0].Columns.Contains("FONT_SIZE"))
                {
                    // Font values are applied only when all three columns exist. Each text box is
                    // overwritten only by a non-empty value, so an unset column leaves that box as
                    // it was.
                    lsFont = DsData.Tables[0].Rows[0]["FONT"].ToString();
                    lsFontStyle = DsData.Tables[0].Rows[0]["FONT_STYLE"].ToString();
                    lsFontSize = DsData.Tables[0].Rows[0]["FONT_SIZE"].ToString();

                    if (lsFont.Length > 0)
                        txtFontName.Text = lsFont;

                    if (lsFontStyle.Length > 0)
                        txtFontStyle.Text = lsFontStyle;

                    if (lsFontSize.Length > 0)
                        txtFontSize.Text = lsFontSize;
                }


                // Checked by column name, so a result without this column leaves chkShowAddUiMails
                // unchanged.
                if (DsData.Tables[0].Columns.Contains("SHOW_ADD_UI_OUTLOOK"))
                {
                    Int32.TryParse(DsData.Tables[0].Rows[0]["SHOW_ADD_UI_OUTLOOK"].ToString(), out iShowAddUiOutlook);
                    if (iShowAddUiOutlook == 1)
                    {
                        chkShowAddUiMails.Checked = true;
                    }
                    else
                    {
                        chkShowAddUiMails.Checked = false;
                    }
                }



            }
            catch (System.Exception ex)
            {
                // Failures while logging are swallowed so the user still sees the original
                // exception message.
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Mail");
                }
                catch
                {
                    // do nothing
                }
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally 
            {
                // Runs after the early returns and after exceptions too, so both handlers end up
                // attached exactly once after loading.
                this.chkAllowExternalMail.CheckedChanged += new System.EventHandler(this.chkAllowExternalMail_CheckedChanged);
                chkAllowInternalMail.CheckedChanged += new System.EventHandler(this.chkAllowInternalMail_CheckedChanged);
            }
        }

        /// <summary>
        /// Builds but does not run the statements that save the form, appending them to roArLstSQL
        /// in order. On success it returns 1. On an exception it logs, puts the message in rsErr
        /// and returns -1, and any statements already appended stay in the list.
        /// </summary>
        public int GetQueryForExecution(ref System.Collections.ArrayList roArLstSQL, ref System.String rsErr)
        {
            int iRet = -1;
            int iMailDelDays = 0;
            int iExtMailExpiryDays = 0;
            string sFont=string.Empty;
            string sFontStyle=string.Empty;
            string sFontSize=string.Empty;
            try
            {
                string sTempSQL = string.Empty;
                iMailDelDays = Convert.ToInt32(nuDeleteMails.Value);
                iExtMailExpiryDays = Convert.ToInt32(nuExtMailExpiryDays.Value);
                sFont = txtFontName.Text.ToString();
                sFontStyle = txtFontStyle.Text.ToString();
                sFontSize = txtFontSize.Text.ToString();

                // saving the Mail on Doc Rev
                sTempSQL = "Update SYS_CONFIG Set DOC_REV_MAIL_MESSAGE =  N'" + this.oTools.CompileSQL(txtMailOnDocumentRevision.Text.ToString()) + "'";
                // The text passes through oTools.CompileSQL before being placed inside an N''
                // Unicode literal. With no WHERE clause, this sets the column in every SYS_CONFIG
                // row.
                roArLstSQL.Add(sTempSQL);

                // the row that the updates below change
                roArLstSQL.Add("IF NOT EXISTS( SELECT 1 FROM CONFIG_MAIL) INSERT INTO CONFIG_MAIL (ALLOW_INTERNAL_MAIL) VALUES (0)");

                // Follows the IF NOT EXISTS insert, so CONFIG_MAIL has a row for this UPDATE to
                // change. Zero day counts become NULL. Example: delete days 30, expiry 1 and
                // Outlook checked give SEND_MAIL_THROUGH_OUTLOOK = 1, AUTO_MAIL_DEL_DAYS = 30,
                // EXT_MAIL_EXPIRY_DAYS = 1.
                sTempSQL = @"UPDATE CONFIG_MAIL SET SEND_MAIL_THROUGH_OUTLOOK = " + ((chkMailOutlook.Checked == true) ? 1 : 0) +
                    ", AUTO_MAIL_DEL_DAYS = " + ((iMailDelDays == 0) ? "NULL " : iMailDelDays.ToString()) +
                    ", EXT_MAIL_EXPIRY_DAYS = " + ((iExtMailExpiryDays == 0) ? "NULL " : iExtMailExpiryDays.ToString())+
                    ", TRANS_DOCNO_FILENAME =" +((chkDocNoAsFileName.Checked == true) ?1:0)+
                    ", FONT =  N'"+this.oTools.CompileSQL(sFont)+"',FONT_STYLE = N'"+this.oTools.CompileSQL(sFontStyle)+"', FONT_SIZE = N'"+this.oTools.CompileSQL(sFontSize)+"'"+
                    ", SHOW_ADD_UI_OUTLOOK = " + ((chkShowAddUiMails.Checked ==true)? 1 : 0);
                roArLstSQL.Add(sTempSQL);


                // Clears every user's value first, and the optional statement below then sets all
                // users to the global value. Example: 30 days with chkDeleteMail checked leaves
                // every USER_MSTR row at 30. Unchecked, or 0 days, leaves them all NULL.
                sTempSQL = "Update USER_MSTR Set AUTO_MAIL_DEL_DAYS = NULL";
                roArLstSQL.Add(sTempSQL);

                if (iMailDelDays > 0 && chkDeleteMail.Checked)
                {
                    sTempSQL = "Update USER_MSTR Set AUTO_MAIL_DEL_DAYS = " + iMailDelDays;
                    roArLstSQL.Add(sTempSQL);
                }

                // saving the Internal Mail
                if (chkAllowInternalMail.Checked)
                    sTempSQL = @"IF EXISTS( SELECT 1 FROM CONFIG_MAIL)
                            UPDATE CONFIG_MAIL SET ALLOW_INTERNAL_MAIL = 1
                            ELSE
                            INSERT INTO CONFIG_MAIL (ALLOW_INTERNAL_MAIL) VALUES (1)";
                else
                    sTempSQL = @"IF EXISTS( SELECT 1 FROM CONFIG_MAIL)
                            UPDATE CONFIG_MAIL SET ALLOW_INTERNAL_MAIL = 0,ALLOW_EXTERNAL_MAIL=0
                            ELSE
                            INSERT INTO CONFIG_MAIL (ALLOW_INTERNAL_MAIL,ALLOW_EXTERNAL_MAIL) VALUES (0,0)";

                // Turning internal mail off also writes ALLOW_EXTERNAL_MAIL = 0, keeping the rule
                // that external mail depends on internal mail.
                roArLstSQL.Add(sTempSQL);

                // saving the External Confiuration
                if (chkAllowExternalMail.Checked)
                    sTempSQL = "IF EXISTS( SELECT 1 FROM CONFIG_MAIL) UPDATE CONFIG_MAIL SET ALLOW_EXTERNAL_MAIL = 1 ELSE INSERT INTO CONFIG_MAIL (ALLOW_EXTERNAL_MAIL) VALUES (1)";
                else
                {
                    // With external mail off, EXT_MAIL_PENDING is cleared on all MAIL_RECIPIENTS
                    // rows before the flag itself is written.
                    sTempSQL = @" UPDATE MAIL_RECIPIENTS SET EXT_MAIL_PENDING  = 0";
                    roArLstSQL.Add(sTempSQL);
                    sTempSQL = "IF EXISTS( SELECT 1 FROM CONFIG_MAIL) UPDATE CONFIG_MAIL SET ALLOW_EXTERNAL_MAIL = 0 ELSE INSERT INTO CONFIG_MAIL (ALLOW_EXTERNAL_MAIL) VALUES (0)";
                }
                
                roArLstSQL.Add(sTempSQL);

                // Allow SMS
                if (chkAllowSMS.Checked)
                    sTempSQL = "IF EXISTS( SELECT 1 FROM CONFIG_MAIL) UPDATE CONFIG_MAIL SET ALLOW_SMS = 1 ELSE INSERT INTO CONFIG_MAIL (ALLOW_SMS) VALUES (1)";
                else
                {
                    roArLstSQL.Add(sTempSQL);
                    sTempSQL = "IF EXISTS( SELECT 1 FROM CONFIG_MAIL) UPDATE CONFIG_MAIL SET ALLOW_SMS = 0 ELSE INSERT INTO CONFIG_MAIL (ALLOW_SMS) VALUES (0)";
                }

                roArLstSQL.Add(sTempSQL);

                // Setting the return value
                iRet = 1;
            }

            catch (System.Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Mail");
                }
                catch
                {
                    // do nothing
                }
                rsErr = ex.Message;
                iRet = -1;
            }

            return iRet;
        }
        #endregion

        #region "Events"

        private void chkMailOutlook_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (chkMailOutlook.Checked)
                {
                }
                else
                {
                }
            }
            catch (System.Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name.ToString(), this.Name, "Mail");
                }
                catch
                {
                    // do nothing
                }
            }
        }
        private void rbSendImmediately_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void rbSendLater_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
            }
            catch (System.Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name.ToString(), this.Name, "Mail");
                }
                catch
                {
                    // do nothing
                }
            }
        }

        /// <summary>
        /// Order matters here. The controls are filled before the CWEIManager is initialised with
        /// the module name, this form's Name and a reference to the form. A result other than 1
        /// just ends the handler, and exceptions are only logged, with no message to the user.
        /// </summary>
        private void frmMailSettings_Load(object sender, System.EventArgs e)
        {
            // integration with the CWEI
            try
            {
                // Cursor.Current holds only while the UI thread stays busy, so it is reset
                // explicitly once loading finishes.
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                this.ShowControlSettings();
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                Shared.CWEIManager oWEIManager = null;
                object oFormRef = null;
                oWEIManager = new Shared.CWEIManager(ref this.oTools);
                oFormRef = this;
                string sErr = string.Empty;
                if (oWEIManager.Initialise(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref oFormRef, ref sErr) != 1)
                {
                    return;
                }
            }
            catch (System.Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, System.Reflection.MethodInfo.GetCurrentMethod().Name.ToString(), this.Name, "Mail");
                }
                catch
                {
                    // do nothing
                }
            }
        }


        private void btnConfigExternal_Click(object sender, EventArgs e)
        {
            try
            {
                // These locals hide the iAllowSMS field, so the dialog receives the current
                // checkbox states. The last two constructor arguments are fixed at 0 and 1.
                int iAllowInternalMail = 0;
                int iAllowExternalMail = 0;
                int iAllowSMS = 0;
                if (chkAllowInternalMail.Checked)
                    iAllowInternalMail = 1;
                if (chkAllowExternalMail.Checked)
                    iAllowExternalMail = 1;
                if (chkAllowSMS.Checked)
                    iAllowSMS = 1;
                frmExternalMailConfigure oExMailSettings = new frmExternalMailConfigure(ref this.oTools, iAllowInternalMail, iAllowExternalMail, iAllowSMS, 0, 1);
                oExMailSettings.ShowDialog();
                // A form shown with ShowDialog is not disposed when it closes, so it is disposed
                // here.
                oExMailSettings.Dispose();
            }
            catch (System.Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Mail");
                }
                catch
                {
                    // do nothing
                }
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Live form of the load-time rule. Unchecking internal mail clears and disables external
        /// mail, and the button stays enabled only while SMS is checked. Setting
        /// chkAllowExternalMail.Checked here raises that box's handler, which does nothing on
        /// uncheck.
        /// </summary>
        private void chkAllowInternalMail_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chkAllowInternalMail.Checked)
                {
                    chkAllowExternalMail.Enabled = true;
                    btnConfigExternal.Enabled = true;
                }
                else
                {
                    chkAllowExternalMail.Enabled = false;
                    chkAllowExternalMail.Checked = false;
                    if (!chkAllowSMS.Checked)
                        btnConfigExternal.Enabled = false;
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Only ever enables the button. Disabling is left to the internal-mail and SMS handlers.
        /// </summary>
        private void chkAllowExternalMail_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chkAllowExternalMail.Checked)
                {
                    btnConfigExternal.Enabled = true;
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// The three font boxes are read-only. Apart from loading, this dialog and btnClearFont are
        /// the only code here that changes them. Example: Arial, bold, 9.75 pt fills 'Arial',
        /// 'Bold' and '9.75' under a culture that uses '.' as the decimal separator.
        /// </summary>
        private void btnBrowseFont_Click(object sender, EventArgs e)
        {
            try
            {
                this.oFont.ShowEffects = false;
                this.oFont.AllowScriptChange = false;
                this.oFont.AllowSimulations = false;
                // The dialog rejects typed font names that are not installed.
                this.oFont.FontMustExist = true;

                DialogResult liRes = this.oFont.ShowDialog();
                if (liRes == DialogResult.OK)
                {
                    this.txtFontName.Text = this.oFont.Font.Name;
                    this.txtFontStyle.Text = this.oFont.Font.Style.ToString();
                    this.txtFontSize.Text = this.oFont.Font.Size.ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(ex.Message, ex.Message, "btnBrowseFont_Click", this.Name, "Mail");
                }
                catch { } // do nothing
            }

        }

        /// <summary>
        /// Cleared boxes are saved as empty N'' strings in FONT, FONT_STYLE and FONT_SIZE. On the
        /// next load, those empty values leave the boxes empty.
        /// </summary>
        private void btnClearFont_Click(object sender, EventArgs e)
        {
            try
            {
                this.txtFontName.Clear();
                this.txtFontSize.Clear();
                this.txtFontStyle.Clear();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.Message, ex.Message, "btnClearFont_Click", this.Name, "Mail");
                }
                catch { } // do nothing
            }
        }

        private void btnConfigureHyperlink_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the hyperlink dialog modally with the same Tools object and disposes it
                // after it closes.
                frmConfigureLink frmHyper = new frmConfigureLink(ref oTools);
                frmHyper.ShowDialog();
                frmHyper.Dispose();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Keeps the iAllowSMS field in step with the box. When SMS is unchecked, the button is
        /// disabled only if neither mail box is checked.
        /// </summary>
        private void chkAllowSMS_CheckedChanged_1(object sender, EventArgs e)
        {
            try
            {
                // Reset first so iAllowSMS ends at 0 in both unchecked branches.
                iAllowSMS = 0;
                if (chkAllowSMS.Checked)
                {
                    btnConfigExternal.Enabled = true;
                    iAllowSMS = 1;
                }
                else
                {
                    if(!chkAllowInternalMail.Checked && !chkAllowExternalMail.Checked)
                    {
                        btnConfigExternal.Enabled = false;
                        iAllowSMS = 0;
                    }
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion

        /// <summary>
        /// Public 0/1 copy of chkAllowSMS, set during load and by the SMS handler.
        /// </summary>
        public int iAllowSMS = 0;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer components container when disposing is true, then lets the base
        /// form release the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Positions, texts and sizes come from the form's resources via ApplyResources. Ranges,
        /// read-only flags and event wiring are set in code, and the CheckedChanged handlers
        /// attached here are the ones ShowControlSettings detaches and reattaches.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMailSettings));
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.btnClearFont = new System.Windows.Forms.Button();
            this.txtFontName = new System.Windows.Forms.TextBox();
            this.txtFontStyle = new System.Windows.Forms.TextBox();
            this.lblFont = new System.Windows.Forms.Label();
            this.chkDocNoAsFileName = new System.Windows.Forms.CheckBox();
            this.btnBrowseFont = new System.Windows.Forms.Button();
            this.txtFontSize = new System.Windows.Forms.TextBox();
            this.lblFontStyle = new System.Windows.Forms.Label();
            this.lblFontSize = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkMailOutlook = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.btnConfigureHyperlink = new System.Windows.Forms.Button();
            this.lblConfigureHyperlink = new System.Windows.Forms.Label();
            this.chkShowAddUiMails = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.nuExtMailExpiryDays = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkAllowSMS = new System.Windows.Forms.CheckBox();
            this.chkAllowInternalMail = new System.Windows.Forms.CheckBox();
            this.btnConfigExternal = new System.Windows.Forms.Button();
            this.chkAllowExternalMail = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.chkDeleteMail = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.lblDeleteMails = new System.Windows.Forms.Label();
            this.nuDeleteMails = new System.Windows.Forms.NumericUpDown();
            this.txtMailOnDocumentRevision = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nuExtMailExpiryDays)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nuDeleteMails)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox5);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox4);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.groupBox3);
            this.panel1.Controls.Add(this.txtMailOnDocumentRevision);
            this.panel1.Controls.Add(this.label23);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.btnClearFont);
            this.groupBox5.Controls.Add(this.txtFontName);
            this.groupBox5.Controls.Add(this.txtFontStyle);
            this.groupBox5.Controls.Add(this.lblFont);
            this.groupBox5.Controls.Add(this.chkDocNoAsFileName);
            this.groupBox5.Controls.Add(this.btnBrowseFont);
            this.groupBox5.Controls.Add(this.txtFontSize);
            this.groupBox5.Controls.Add(this.lblFontStyle);
            this.groupBox5.Controls.Add(this.lblFontSize);
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // btnClearFont
            // 
            resources.ApplyResources(this.btnClearFont, "btnClearFont");
            this.btnClearFont.Name = "btnClearFont";
            this.btnClearFont.UseVisualStyleBackColor = true;
            this.btnClearFont.Click += new System.EventHandler(this.btnClearFont_Click);
            // 
            // txtFontName
            // 
            resources.ApplyResources(this.txtFontName, "txtFontName");
            this.txtFontName.Name = "txtFontName";
            this.txtFontName.ReadOnly = true;
            // 
            // txtFontStyle
            // 
            resources.ApplyResources(this.txtFontStyle, "txtFontStyle");
            this.txtFontStyle.Name = "txtFontStyle";
            this.txtFontStyle.ReadOnly = true;
            // 
            // lblFont
            // 
            resources.ApplyResources(this.lblFont, "lblFont");
            this.lblFont.Name = "lblFont";
            // 
            // chkDocNoAsFileName
            // 
            resources.ApplyResources(this.chkDocNoAsFileName, "chkDocNoAsFileName");
            this.chkDocNoAsFileName.Name = "chkDocNoAsFileName";
            this.chkDocNoAsFileName.UseVisualStyleBackColor = true;
            // 
            // btnBrowseFont
            // 
            resources.ApplyResources(this.btnBrowseFont, "btnBrowseFont");
            this.btnBrowseFont.Name = "btnBrowseFont";
            this.btnBrowseFont.UseVisualStyleBackColor = true;
            this.btnBrowseFont.Click += new System.EventHandler(this.btnBrowseFont_Click);
            // 
            // txtFontSize
            // 
            resources.ApplyResources(this.txtFontSize, "txtFontSize");
            this.txtFontSize.Name = "txtFontSize";
            this.txtFontSize.ReadOnly = true;
            // 
            // lblFontStyle
            // 
            resources.ApplyResources(this.lblFontStyle, "lblFontStyle");
            this.lblFontStyle.Name = "lblFontStyle";
            // 
            // lblFontSize
            // 
            resources.ApplyResources(this.lblFontSize, "lblFontSize");
            this.lblFontSize.Name = "lblFontSize";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chkMailOutlook);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // chkMailOutlook
            // 
            resources.ApplyResources(this.chkMailOutlook, "chkMailOutlook");
            this.chkMailOutlook.Name = "chkMailOutlook";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.btnConfigureHyperlink);
            this.groupBox4.Controls.Add(this.lblConfigureHyperlink);
            this.groupBox4.Controls.Add(this.chkShowAddUiMails);
            this.groupBox4.Controls.Add(this.label2);
            this.groupBox4.Controls.Add(this.nuExtMailExpiryDays);
            this.groupBox4.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // btnConfigureHyperlink
            // 
            resources.ApplyResources(this.btnConfigureHyperlink, "btnConfigureHyperlink");
            this.btnConfigureHyperlink.Name = "btnConfigureHyperlink";
            this.btnConfigureHyperlink.UseVisualStyleBackColor = true;
            this.btnConfigureHyperlink.Click += new System.EventHandler(this.btnConfigureHyperlink_Click);
            // 
            // lblConfigureHyperlink
            // 
            resources.ApplyResources(this.lblConfigureHyperlink, "lblConfigureHyperlink");
            this.lblConfigureHyperlink.Name = "lblConfigureHyperlink";
            // 
            // chkShowAddUiMails
            // 
            resources.ApplyResources(this.chkShowAddUiMails, "chkShowAddUiMails");
            this.chkShowAddUiMails.Name = "chkShowAddUiMails";
            this.chkShowAddUiMails.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // nuExtMailExpiryDays
            // 
            resources.ApplyResources(this.nuExtMailExpiryDays, "nuExtMailExpiryDays");
            this.nuExtMailExpiryDays.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nuExtMailExpiryDays.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nuExtMailExpiryDays.Name = "nuExtMailExpiryDays";
            this.nuExtMailExpiryDays.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkAllowSMS);
            this.groupBox1.Controls.Add(this.chkAllowInternalMail);
            this.groupBox1.Controls.Add(this.btnConfigExternal);
            this.groupBox1.Controls.Add(this.chkAllowExternalMail);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // chkAllowSMS
            // 
            resources.ApplyResources(this.chkAllowSMS, "chkAllowSMS");
            this.chkAllowSMS.Name = "chkAllowSMS";
            this.chkAllowSMS.UseVisualStyleBackColor = true;
            this.chkAllowSMS.CheckedChanged += new System.EventHandler(this.chkAllowSMS_CheckedChanged_1);
            // 
            // chkAllowInternalMail
            // 
            resources.ApplyResources(this.chkAllowInternalMail, "chkAllowInternalMail");
            this.chkAllowInternalMail.Name = "chkAllowInternalMail";
            this.chkAllowInternalMail.CheckedChanged += new System.EventHandler(this.chkAllowInternalMail_CheckedChanged);
            // 
            // btnConfigExternal
            // 
            this.btnConfigExternal.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnConfigExternal, "btnConfigExternal");
            this.btnConfigExternal.Name = "btnConfigExternal";
            this.btnConfigExternal.Click += new System.EventHandler(this.btnConfigExternal_Click);
            // 
            // chkAllowExternalMail
            // 
            resources.ApplyResources(this.chkAllowExternalMail, "chkAllowExternalMail");
            this.chkAllowExternalMail.Name = "chkAllowExternalMail";
            this.chkAllowExternalMail.CheckedChanged += new System.EventHandler(this.chkAllowExternalMail_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.chkDeleteMail);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.lblDeleteMails);
            this.groupBox3.Controls.Add(this.nuDeleteMails);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // chkDeleteMail
            // 
            resources.ApplyResources(this.chkDeleteMail, "chkDeleteMail");
            this.chkDeleteMail.Name = "chkDeleteMail";
            this.chkDeleteMail.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // lblDeleteMails
            // 
            resources.ApplyResources(this.lblDeleteMails, "lblDeleteMails");
            this.lblDeleteMails.Name = "lblDeleteMails";
            // 
            // nuDeleteMails
            // 
            resources.ApplyResources(this.nuDeleteMails, "nuDeleteMails");
            this.nuDeleteMails.Maximum = new decimal(new int[] {
            365,
            0,
            0,
            0});
            this.nuDeleteMails.Name = "nuDeleteMails";
            // 
            // txtMailOnDocumentRevision
            // 
            resources.ApplyResources(this.txtMailOnDocumentRevision, "txtMailOnDocumentRevision");
            this.txtMailOnDocumentRevision.Name = "txtMailOnDocumentRevision";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // frmMailSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "frmMailSettings";
            this.Load += new System.EventHandler(this.frmMailSettings_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nuExtMailExpiryDays)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nuDeleteMails)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txtMailOnDocumentRevision;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label lblDeleteMails;
        /// <summary>
        /// Range 0–365; 0 is saved as NULL.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nuDeleteMails;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox chkDeleteMail;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkAllowInternalMail;
        private System.Windows.Forms.Button btnConfigExternal;
        private System.Windows.Forms.CheckBox chkAllowExternalMail;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button btnConfigureHyperlink;
        private System.Windows.Forms.Label lblConfigureHyperlink;
        private System.Windows.Forms.CheckBox chkShowAddUiMails;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Range 1–1000, starting at 1.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nuExtMailExpiryDays;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkAllowSMS;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Button btnClearFont;
        /// <summary>
        /// Read-only; filled from the database, the font dialog or the clear button.
        /// </summary>
        private System.Windows.Forms.TextBox txtFontName;
        private System.Windows.Forms.TextBox txtFontStyle;
        private System.Windows.Forms.Label lblFont;
        private System.Windows.Forms.CheckBox chkDocNoAsFileName;
        private System.Windows.Forms.Button btnBrowseFont;
        private System.Windows.Forms.TextBox txtFontSize;
        private System.Windows.Forms.Label lblFontStyle;
        private System.Windows.Forms.Label lblFontSize;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chkMailOutlook;
    }
}
