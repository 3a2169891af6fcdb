using System;
using System.Data;
using System.IO;

namespace Utilities
{
	public class DocumentTools
	{
		private Shared.Tools oTools;

		public DocumentTools(ref Shared.Tools roTools)
		{
			oTools = roTools;
		}

		/// <summary>
		/// Copies the file into the vault and records it in DOC_INFO as an external file; riIdocId gets its new IDOC_ID
		/// </summary>
		public int Add_File(ref int riIdocId, string sPath, ref string rsErr, Shared.NucleusEnumerators.Document.DocumentType eType)
		{
			DataSet oDs = null;
			string[] sStatus = null;
			try
			{
				if (oTools.GetData(oTools.Native, new string[] { "*,SELECT (SELECT ISNULL(MAX(IDOC_ID), 0) + 1 FROM DOC_INFO) AS IDOC_ID, ISNULL(MAX(FILE_ID), 0) + 1 AS FILE_ID FROM (SELECT FILE_ID FROM DOC_INFO UNION ALL SELECT FILE_ID FROM DOC_INFO_REV) F" }, ref oDs, ref rsErr) < 0)
					return -1;
				int iIdocId = Convert.ToInt32(oDs.Tables[0].Rows[0]["IDOC_ID"].ToString());
				int iFileId = Convert.ToInt32(oDs.Tables[0].Rows[0]["FILE_ID"].ToString());
				File.Copy(sPath, oTools.VaultFile(iFileId), true);
				string sSQL = "INSERT INTO DOC_INFO (IDOC_ID, DOC_DESCRIPTION, INT_REV_NO, FILE_TYPE, FILE_ID, DOC_TYPE) VALUES (" + iIdocId + ", N'"
					+ oTools.CompileSQL(Path.GetFileName(sPath)) + "', 0, N'" + oTools.CompileSQL(Path.GetExtension(sPath).ToUpper()) + "', " + iFileId + ", N'"
					+ Shared.Enumerators.Document.DocumentType.EXTERNAL + "')";
				if (oTools.ExecuteSQL(oTools.Native, new string[] { sSQL }, ref sStatus, ref rsErr) < 0)
					return -1;
				riIdocId = iIdocId;
			}
			catch (Exception ex)
			{
				rsErr = ex.Message;
				return -1;
			}
			return 1;
		}

		/// <summary>
		/// The DOC_TYPE of the document; eDefault when it is not found
		/// </summary>
		public Shared.Enumerators.Document.DocumentType GetDocumentType(int iIdocId, Shared.Enumerators.Document.DocumentType eDefault)
		{
			DataSet oDs = null;
			string sErr = "";
			if (oTools.GetData(oTools.Native, new string[] { "*,SELECT DOC_TYPE FROM DOC_INFO WHERE IDOC_ID = " + iIdocId }, ref oDs, ref sErr) < 0 || oDs.Tables[0].Rows.Count == 0)
				return eDefault;
			return (Shared.Enumerators.Document.DocumentType)Enum.Parse(typeof(Shared.Enumerators.Document.DocumentType), oDs.Tables[0].Rows[0]["DOC_TYPE"].ToString().Trim(), true);
		}

		/// <summary>
		/// Opens an associated file (named after its DOC_NO); on failure -1 and rsTempFile holds the message
		/// </summary>
		public int View_Associated(int iIdocId, ref string rsTempFile)
		{
			return ViewVaultFile(iIdocId, -1, false, ref rsTempFile);
		}

		/// <summary>
		/// Opens an external file (named as it was added); on failure -1 and rsTempFile holds the message
		/// </summary>
		public int View_File(int iIdocId, ref string rsTempFile)
		{
			return ViewVaultFile(iIdocId, -1, true, ref rsTempFile);
		}

		/// <summary>
		/// Copies the vault file of a document's revision (-1 = latest) to a temp file named after the document
		/// (its description, or DOC_NO + FILE_TYPE) and opens it with the viewer; rsTempFile gets its path, or the message
		/// </summary>
		internal int ViewVaultFile(int iIdocId, int iRevNo, bool bByDescription, ref string rsTempFile)
		{
			DataSet oDs = null;
			string sErr = "";
			string sSQL = "*,SELECT D.DOC_NO, D.DOC_DESCRIPTION, D.FILE_TYPE, " + (iRevNo < 0 ? "D.FILE_ID" : "CASE WHEN D.INT_REV_NO = " + iRevNo + " THEN D.FILE_ID ELSE R.FILE_ID END AS FILE_ID")
				+ " FROM DOC_INFO D LEFT JOIN DOC_INFO_REV R ON R.IDOC_ID = D.IDOC_ID AND R.INT_REV_NO = " + iRevNo + " WHERE D.IDOC_ID = " + iIdocId;
			try
			{
				if (oTools.GetData(oTools.Native, new string[] { sSQL }, ref oDs, ref sErr) < 0)
					throw new Exception(sErr);
				if (oDs.Tables[0].Rows.Count == 0 || oDs.Tables[0].Rows[0]["FILE_ID"] == DBNull.Value)
					throw new Exception(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6094"), 2020077, true));
				DataRow oRow = oDs.Tables[0].Rows[0];
				int iFileId = Convert.ToInt32(oRow["FILE_ID"].ToString());
				if (oTools.CanCopyFileToLocalServer(iFileId, ref sErr) < 0)
					throw new Exception(sErr);
				string sName = bByDescription ? oRow["DOC_DESCRIPTION"].ToString() : oRow["DOC_NO"].ToString() + oRow["FILE_TYPE"].ToString();
				foreach (char c in Path.GetInvalidFileNameChars())
					sName = sName.Replace(c, '_');
				string sTempFile = Path.Combine(Path.GetTempPath(), sName);
				File.Copy(oTools.VaultFile(iFileId), sTempFile, true);
				if (oTools.OpenWithViewer(sTempFile, ref sErr) < 0)
					throw new Exception(sErr);
				rsTempFile = sTempFile;
			}
			catch (Exception ex)
			{
				rsTempFile = ex.Message;
				return -1;
			}
			return 1;
		}
	}
}
