using System;

namespace WSecurity
{
	public class CSecurity
	{
		public enum SecurityAccess { PRINT, SHARE_MONO }

		private Shared.Tools oTools;

		public CSecurity(ref Shared.Tools roTools)
		{
			oTools = roTools;
		}

		public bool SM_CheckSecurity(Shared.NucleusEnumerators.Nucleus_Objects eObject, int iObjectId, string sLoginName, SecurityAccess eAccess, ref string rsErr)
		{
			throw new NotImplementedException();
		}
	}
}
