using System;

namespace WSecurity
{
	public class Tools
	{
		private Shared.Tools oTools;

		public Tools(ref Shared.Tools roTools)
		{
			oTools = roTools;
		}

		public int GetAdminAccess(string sLoginName, ref string rsMsg)
		{
			throw new NotImplementedException();
		}
	}
}
