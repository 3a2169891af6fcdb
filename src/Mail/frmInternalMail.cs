/*
 * Fills in a caller's attachment table in place: each row with an IDOC_ID gets its document
 * number, description and file type ID from a single query.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Mail
{
	public class frmInternalMail : System.Windows.Forms.Form
	{
		private Shared.Tools oTools;

		public frmInternalMail(ref Shared.Tools roTools)
		{
			oTools = roTools;
		}

		/// <summary>
		/// Adds DOC_NO, DOC_DESCRIPTION, FILETYPE_ID to the attachments (IDOC_ID) when missing and fills them from
		/// DOC_INFO and MAIL_FILEATTACHTYPE; returns "" (rsErr "") when all went well, else the error
		/// </summary>
		public string UpdateDocDetailsForAttachments(ref DataSet roDs, ref string rsErr)
		{
			DataSet oDsDocs = null;
			rsErr = "";
			try
			{
				// A null DataSet or one with no tables counts as success with nothing to do.
				if (roDs == null || roDs.Tables.Count == 0)
					return "";
				DataTable oDt = roDs.Tables[0];
				// Columns are added only when absent, so an already prepared table is reused;
				// FILETYPE_ID is typed int to hold the queried ID.
				foreach (string sColumn in new string[] { "DOC_NO", "DOC_DESCRIPTION", "FILETYPE_ID" })
					if (!oDt.Columns.Contains(sColumn))
						oDt.Columns.Add(sColumn, sColumn == "FILETYPE_ID" ? typeof(int) : typeof(string));

				List<string> oIds = new List<string>();
				// Deleted rows are skipped because reading their fields throws. IDs are parsed to
				// int and back, so for example ids 7 and 12 give the list "7,12".
				foreach (DataRow oRow in oDt.Rows)
					if (oRow.RowState != DataRowState.Deleted && oRow["IDOC_ID"] != DBNull.Value)
						oIds.Add(Convert.ToInt32(oRow["IDOC_ID"].ToString()).ToString());
				if (oIds.Count == 0)
					return "";

				// The LEFT JOIN keeps documents whose upper-cased FILE_TYPE has no
				// MAIL_FILEATTACHTYPE entry; their FILETYPE_ID comes back as DBNull.
				string[] sSQL = new string[] { "*,SELECT D.IDOC_ID, D.DOC_NO, D.DOC_DESCRIPTION, F.FILETYPE_ID FROM DOC_INFO D LEFT JOIN MAIL_FILEATTACHTYPE F ON F.FILETYPE = UPPER(D.FILE_TYPE) WHERE D.IDOC_ID IN (" + string.Join(",", oIds) + ")" };
				if (oTools.GetData(oTools.Native, sSQL, ref oDsDocs, ref rsErr) < 0)
					return rsErr;
				// A key on IDOC_ID lets Rows.Find look up each attachment by its int ID;
				// attachments with no matching document keep their current values.
				oDsDocs.Tables[0].PrimaryKey = new DataColumn[] { oDsDocs.Tables[0].Columns["IDOC_ID"] };
				foreach (DataRow oRow in oDt.Rows)
				{
					if (oRow.RowState == DataRowState.Deleted || oRow["IDOC_ID"] == DBNull.Value)
						continue;
					DataRow oDoc = oDsDocs.Tables[0].Rows.Find(Convert.ToInt32(oRow["IDOC_ID"].ToString()));
					if (oDoc == null)
						continue;
					oRow["DOC_NO"] = oDoc["DOC_NO"];
					oRow["DOC_DESCRIPTION"] = oDoc["DOC_DESCRIPTION"];
					oRow["FILETYPE_ID"] = oDoc["FILETYPE_ID"];
				}
			}
			catch (Exception ex)
			{
				// Parse and lookup errors are returned as text, just as query errors are.
				rsErr = ex.Message;
				return rsErr;
			}
			return "";
		}
	}
}
