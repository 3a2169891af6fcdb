/*
 * Loads the internal documents from DOC_INFO, shows them in a modal checked list and copies the
 * ticked rows into a new DataSet for the caller. Viewing passes the document and revision to
 * Utilities.DocumentTools, which copies the vault file and opens it. The list items follow the
 * query's row order, so a checked index picks the matching source row.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace Document
{
	public class DocumentTools
	{
		private Shared.Tools oTools;

		public DocumentTools(ref Shared.Tools roTools)
		{
			oTools = roTools;
		}

		/// <summary>
		/// Lets the user tick WRENCH documents; OK: roDs gets the ticked rows (IDOC_ID, DOC_NO, DOC_DESCRIPTION,
		/// INT_REV_NO, FILE_TYPE, FILE_ID) and 1; Cancel: -1 with rsErr ""
		/// </summary>
		public int Get_Documents(ref DataSet roDs, ref string rsErr, bool bMultiSelect)
		{
			DataSet oDs = null;
			// The "DOCUMENTS," prefix names the result table for GetData. Only rows whose DOC_TYPE
			// equals the enum name INTERNAL are listed, sorted by DOC_NO.
			string[] sSQL = new string[] { "DOCUMENTS,SELECT IDOC_ID, DOC_NO, DOC_DESCRIPTION, INT_REV_NO, FILE_TYPE, FILE_ID FROM DOC_INFO WHERE DOC_TYPE = N'"
				+ Shared.Enumerators.Document.DocumentType.INTERNAL + "' ORDER BY DOC_NO" };
			if (oTools.GetData(oTools.Native, sSQL, ref oDs, ref rsErr) < 0)
				return -1;
			using (frmSelectDocuments oForm = new frmSelectDocuments(oDs.Tables[0]))
			{
				if (oForm.ShowDialog() != DialogResult.OK)
				{
					// An empty rsErr tells the caller that the -1 came from Cancel and not from a
					// failed query.
					rsErr = "";
					return -1;
				}
				// Clone copies only the schema, so the result has the same six columns but only
				// the imported ticked rows. With nothing ticked the caller still gets 1 and an
				// empty table.
				DataTable oDt = oDs.Tables[0].Clone();
				foreach (int iIndex in oForm.clbDocuments.CheckedIndices)
					oDt.ImportRow(oDs.Tables[0].Rows[iIndex]);
				roDs = new DataSet();
				roDs.Tables.Add(oDt);
			}
			return 1;
		}

		/// <summary>
		/// Opens the file of a WRENCH document's revision (-1 = latest); on failure -1 and rsTempFile holds the message
		/// </summary>
		public int View(int iIdocId, ref string rsTempFile, int iRevNo, int iOption)
		{
			return new Utilities.DocumentTools(ref oTools).ViewVaultFile(iIdocId, iRevNo, false, ref rsTempFile);
		}
	}

	/// <summary>
	/// The document choice: one line a document, ticked ones are taken
	/// </summary>
	internal class frmSelectDocuments : Form
	{
		internal CheckedListBox clbDocuments;
		internal Button btnOk;
		internal Button btnCancel;

		public frmSelectDocuments(DataTable oDt)
		{
			InitializeComponent();
			// Adds one item per row in row order, so item i stands for oDt.Rows[i], which
			// Get_Documents relies on.
			foreach (DataRow oRow in oDt.Rows)
				clbDocuments.Items.Add(oRow["DOC_NO"] + "   " + oRow["DOC_DESCRIPTION"] + "   (Rev " + oRow["INT_REV_NO"] + ")");
		}

		private void InitializeComponent()
		{
			clbDocuments = new CheckedListBox();
			btnOk = new Button();
			btnCancel = new Button();
			Panel pnlButtons = new Panel();

			clbDocuments.Name = "clbDocuments";
			clbDocuments.Dock = DockStyle.Fill;
			clbDocuments.CheckOnClick = true;
			clbDocuments.TabIndex = 0;

			btnOk.Name = "btnOk";
			btnOk.Text = "OK";
			btnOk.DialogResult = DialogResult.OK;
			btnOk.Location = new System.Drawing.Point(232, 8);
			btnOk.TabIndex = 1;

			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(316, 8);
			btnCancel.TabIndex = 2;

			pnlButtons.Dock = DockStyle.Bottom;
			pnlButtons.Height = 40;
			pnlButtons.Controls.Add(btnOk);
			pnlButtons.Controls.Add(btnCancel);

			Controls.Add(clbDocuments);
			Controls.Add(pnlButtons);
			AcceptButton = btnOk;
			CancelButton = btnCancel;
			ClientSize = new System.Drawing.Size(400, 300);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Select Documents";
		}
	}
}
