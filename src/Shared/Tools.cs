using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Shared
{
	/// <summary>
	/// The client's tools, created once by the host with the login name and handed to every form.
	/// </summary>
	public class Tools
	{
		private string sLoginName;

		public Tools(string rsLoginName)
		{
			sLoginName = rsLoginName;
		}

		#region "Properties"

		/// <summary>Name of the connection string (App.config) the module works on</summary>
		public string Native
		{
			get { return "WRENCH"; }
		}

		public string LoginName
		{
			get { return sLoginName; }
		}

		public string ApplicationName
		{
			get { return "WRENCH"; }
		}

		public string LocalUserAppDataPath
		{
			get { return Application.LocalUserAppDataPath; }
		}

		public int IntegratePart
		{
			get { return GetSetting("IntegratePart"); }
		}

		public int IntegrateBOM
		{
			get { return GetSetting("IntegrateBOM"); }
		}

		public int IntegrateFactoryOrder
		{
			get { return GetSetting("IntegrateFactoryOrder"); }
		}

		#endregion

		#region "Database"

		/// <summary>
		/// Runs each "name,SQL" query into a table of a new DataSet ("*" = default table name)
		/// </summary>
		public int GetData(string sNative, string[] sSQL, ref DataSet roDs, ref string rsErr)
		{
			DbProviderFactory oFactory;
			roDs = new DataSet();
			try
			{
				using (DbConnection oConn = OpenConnection(sNative, out oFactory))
				{
					for (int i = 0; i < sSQL.Length; i++)
					{
						int iPos = sSQL[i].IndexOf(',');
						string sName = sSQL[i].Substring(0, iPos).Trim();
						DataTable oDt = new DataTable(sName == "*" ? (i == 0 ? "Table" : "Table" + i) : sName);
						DbDataAdapter oAdapter = oFactory.CreateDataAdapter();
						oAdapter.SelectCommand = oConn.CreateCommand();
						oAdapter.SelectCommand.CommandText = sSQL[i].Substring(iPos + 1).Trim();
						oAdapter.Fill(oDt);
						roDs.Tables.Add(oDt);
					}
				}
			}
			catch (Exception ex)
			{
				rsErr = ex.Message;
				return -1;
			}
			return 1;
		}

		/// <summary>
		/// Runs all statements in one transaction; rsStatus gets the rows each one touched
		/// </summary>
		public int ExecuteSQL(string sNative, string[] sSQL, ref string[] rsStatus, ref string rsErr)
		{
			DbProviderFactory oFactory;
			rsStatus = new string[sSQL.Length];
			try
			{
				using (DbConnection oConn = OpenConnection(sNative, out oFactory))
				using (DbTransaction oTrans = oConn.BeginTransaction())
				{
					try
					{
						for (int i = 0; i < sSQL.Length; i++)
						{
							DbCommand oCmd = oConn.CreateCommand();
							oCmd.Transaction = oTrans;
							oCmd.CommandText = sSQL[i];
							rsStatus[i] = oCmd.ExecuteNonQuery().ToString();
						}
						oTrans.Commit();
					}
					catch
					{
						oTrans.Rollback();
						throw;
					}
				}
			}
			catch (Exception ex)
			{
				rsErr = ex.Message;
				return -1;
			}
			return 1;
		}

		private DbConnection OpenConnection(string sNative, out DbProviderFactory roFactory)
		{
			ConnectionStringSettings oSettings = ConfigurationManager.ConnectionStrings[sNative];
			if (oSettings == null)
				throw new Exception("No connection string named " + sNative);
			roFactory = DbProviderFactories.GetFactory(oSettings.ProviderName);
			DbConnection oConn = roFactory.CreateConnection();
			oConn.ConnectionString = oSettings.ConnectionString;
			oConn.Open();
			return oConn;
		}

		public string CompileSQL(string sValue)
		{
			return sValue.Replace("'", "''");
		}

		/// <summary>
		/// The server's time as 'yyyy-MM-dd HH:mm:ss'
		/// </summary>
		public int GetDate(ref string rsDate, ref string rsErr)
		{
			DataSet oDs = null;
			if (GetData(Native, new string[] { "*,SELECT CURRENT_TIMESTAMP" }, ref oDs, ref rsErr) < 0)
				return -1;
			rsDate = Convert.ToDateTime(oDs.Tables[0].Rows[0][0]).ToString("yyyy-MM-dd HH:mm:ss");
			return 1;
		}

		#endregion

		#region "Messages, log, help"

		public string GetMessage(string sText, int iId, bool bShowId)
		{
			return bShowId ? sText + " [" + iId + "]" : sText;
		}

		public void ErrorLog(string sDetail, string sMessage, string sMethod, string sForm, string sModule)
		{
			File.AppendAllText(Path.Combine(LocalUserAppDataPath, "ErrorLog.txt"),
				DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + sModule + "\t" + sForm + "\t" + sMethod + "\t" + sMessage + "\t" + sDetail.Replace(Environment.NewLine, " | ") + Environment.NewLine);
		}

		/// <summary>
		/// The forms' resources hold the English captions; no other language is configured.
		/// </summary>
		public void Localize(Form oForm, Enumerators.FormID eFormID)
		{
		}

		public void ShowHelp_Event()
		{
			string sErr = "";
			if (OpenWithViewer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help", "Mail.html"), ref sErr) < 0)
				MessageBox.Show(sErr, ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		/// <summary>
		/// Opens a file with the system's viewer named by the App.config setting "Viewer"
		/// </summary>
		internal int OpenWithViewer(string sPath, ref string rsErr)
		{
			try
			{
				Process.Start(new ProcessStartInfo(ConfigurationManager.AppSettings["Viewer"], "\"" + sPath + "\"") { UseShellExecute = false });
			}
			catch (Exception ex)
			{
				rsErr = ex.Message;
				return -1;
			}
			return 1;
		}

		/// <summary>
		/// bToText false: a message whose lines are joined by &lt;BR&gt; as an HTML document;
		/// true: the editor's HTML back to text
		/// </summary>
		public string ReplaceTags(string sText, bool bToText, ref string rsErr)
		{
			if (!bToText)
				return "<html><body>" + WebUtility.HtmlEncode(sText).Replace("&lt;BR&gt;", "<BR>") + "</body></html>";
			sText = Regex.Replace(sText, @"\r?\n", "");
			sText = Regex.Replace(sText, @"<br\s*/?>|</p>", "\n", RegexOptions.IgnoreCase);
			return WebUtility.HtmlDecode(Regex.Replace(sText, "<[^>]*>", ""));
		}

		#endregion

		#region "Attachments"

		/// <summary>
		/// Marks the files of table FILE_TYPES whose type SYS_CONFIG restricts; -1 if any is
		/// </summary>
		public int GetRestrictedFileTypes(DataSet oDs, ref string rsMsg, bool bReturnMessageOnly)
		{
			DataSet oDsConfig = null;
			string sErr = "";
			if (GetData(Native, new string[] { "*,SELECT RESTRICTED_FILE_TYPES FROM SYS_CONFIG" }, ref oDsConfig, ref sErr) < 0)
			{
				rsMsg = sErr;
				return -1;
			}
			string sRestricted = "," + oDsConfig.Tables[0].Rows[0][0].ToString().ToUpper().Replace(" ", "") + ",";
			rsMsg = "";
			foreach (DataRow oRow in oDs.Tables["FILE_TYPES"].Rows)
			{
				if (sRestricted.Contains("," + oRow["FILE_TYPE"].ToString().ToUpper() + ","))
				{
					oRow["ERROR"] = "The file type " + oRow["FILE_TYPE"] + " is restricted.";
					oRow["ERROR_INDEX"] = 1;
					rsMsg += oRow["PATH"] + ": " + oRow["ERROR"] + Environment.NewLine;
				}
			}
			if (rsMsg == "")
				return 1;
			if (!bReturnMessageOnly)
				MessageBox.Show(rsMsg, ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			return -1;
		}

		/// <summary>
		/// 1 when the size is within SYS_CONFIG's maximum (MB), else -1 with the message
		/// </summary>
		public int CheckFileSizeExceedsAllowedSize(long lBytes, bool bShowMessage, ref string rsMsg)
		{
			DataSet oDsConfig = null;
			string sErr = "";
			if (GetData(Native, new string[] { "*,SELECT MAX_FILE_SIZE_MB FROM SYS_CONFIG" }, ref oDsConfig, ref sErr) < 0)
			{
				rsMsg = sErr;
				return -1;
			}
			int iMaxMB = 0;
			Int32.TryParse(oDsConfig.Tables[0].Rows[0][0].ToString(), out iMaxMB);
			if (iMaxMB <= 0 || lBytes <= (long)iMaxMB * 1024 * 1024)
				return 1;
			rsMsg = "The file exceeds the allowed size of " + iMaxMB + " MB.";
			if (bShowMessage)
				MessageBox.Show(rsMsg, ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			return -1;
		}

		public int CanCopyFileToLocalServer(int iFileId, ref string rsErr)
		{
			if (File.Exists(VaultFile(iFileId)))
				return 1;
			rsErr = "The file " + iFileId + " is not in the vault.";
			return -1;
		}

		/// <summary>
		/// Path of a file in the vault (App.config setting "VaultPath"), stored under its FILE_ID
		/// </summary>
		internal string VaultFile(int iFileId)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["VaultPath"], iFileId.ToString());
		}

		#endregion

		private int GetSetting(string sName)
		{
			int iValue = 0;
			Int32.TryParse(ConfigurationManager.AppSettings[sName], out iValue);
			return iValue;
		}
	}
}
