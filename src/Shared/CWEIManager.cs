using System;
using System.Windows.Forms;

namespace Shared
{
	/// <summary>
	/// The client's hook for customisations of a form. No customisation is configured for this module.
	/// </summary>
	public class CWEIManager
	{
		private Tools oTools;

		public CWEIManager(ref Tools roTools)
		{
			oTools = roTools;
		}

		public int Initialise(string sModule, string sFormName, ref object roForm, ref string rsErr)
		{
			if (roForm is Form)
				return 1;
			rsErr = "No form given to customise: " + sModule + " " + sFormName;
			return -1;
		}
	}
}
