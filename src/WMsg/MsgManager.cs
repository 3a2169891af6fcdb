/*
 * Looks up message texts by code in an embedded resource of "code=text" lines, read once into a
 * static dictionary on first use.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace WMsg
{
	/// <summary>
	/// Gives the text of a message code from the module's message catalog (Messages.txt).
	/// </summary>
	public class MsgManager
	{
		private static Dictionary<string, string> oMessages = null;

		public static string GetMessage(string sCode)
		{
			string sText;
			if (oMessages == null)
			{
				// Lines starting with "#" or with no "=" after the first character are skipped. A
				// repeated code keeps its last text, and the text may itself contain "=".
				Dictionary<string, string> oRead = new Dictionary<string, string>();
				using (StreamReader oReader = new StreamReader(typeof(MsgManager).Assembly.GetManifestResourceStream("WMsg.Messages.txt")))
				{
					string sLine;
					while ((sLine = oReader.ReadLine()) != null)
					{
						int iPos = sLine.IndexOf('=');
						if (!sLine.StartsWith("#") && iPos > 0)
							oRead[sLine.Substring(0, iPos)] = sLine.Substring(iPos + 1);
					}
				}
				// The dictionary is published only after a full read, so a failed read leaves it
				// null and the next call retries.
				oMessages = oRead;
			}
			// An unknown code is returned unchanged as its own text.
			return oMessages.TryGetValue(sCode, out sText) ? sText : sCode;
		}
	}
}
