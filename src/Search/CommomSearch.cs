using System;
using System.Data;

namespace Search
{
	public class CommomSearch
	{
		private Shared.Tools oTools;

		public CommomSearch(ref Shared.Tools roTools)
		{
			oTools = roTools;
		}

		public int Get_SelectUsers(ref DataSet roDs, ref string rsErr, bool bSingleSelect, object oFilter)
		{
			throw new NotImplementedException();
		}
	}
}
