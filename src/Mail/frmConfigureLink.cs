using System;
using System.Windows.Forms;

namespace Mail
{
	public class frmConfigureLink : System.Windows.Forms.Form
	{
		private Shared.Tools oTools;

		public frmConfigureLink(ref Shared.Tools roTools)
		{
			oTools = roTools;
		}
	}
}
