using System;
using System.Data;

namespace Document
{
	public class DocumentTools
	{
		private Shared.Tools oTools;

		public DocumentTools(ref Shared.Tools roTools)
		{
			oTools = roTools;
		}

		public int Get_Documents(ref DataSet roDs, ref string rsErr, bool bMultiSelect)
		{
			throw new NotImplementedException();
		}

		public int View(int iIdocId, ref string rsTempFile, int iRevNo, int iOption)
		{
			throw new NotImplementedException();
		}
	}
}
