using System;
using System.Data;

namespace Utilities
{
	public class DocumentTools
	{
		private Shared.Tools oTools;

		public DocumentTools(ref Shared.Tools roTools)
		{
			oTools = roTools;
		}

		public int Add_File(ref int riIdocId, string sPath, ref string rsErr, Shared.NucleusEnumerators.Document.DocumentType eType)
		{
			throw new NotImplementedException();
		}

		public Shared.Enumerators.Document.DocumentType GetDocumentType(int iIdocId, Shared.Enumerators.Document.DocumentType eDefault)
		{
			throw new NotImplementedException();
		}

		public int View_Associated(int iIdocId, ref string rsTempFile)
		{
			throw new NotImplementedException();
		}

		public int View_File(int iIdocId, ref string rsTempFile)
		{
			throw new NotImplementedException();
		}
	}
}
