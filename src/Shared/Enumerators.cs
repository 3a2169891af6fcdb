/*
 * Enumerations shared by the modules. Document types are also stored as text: INTERNAL and
 * EXTERNAL go into DOC_INFO.DOC_TYPE and are parsed back by name.
 */
namespace Shared
{
	public class Enumerators
	{
		public enum FormID { Hotfolder_02, MAIL_NEW }

		public class Mail
		{
			public enum ExternalMailList { INTERNAL, MOM }
		}

		public class Document
		{
			public enum DocumentType { ASSOCIATED, EXTERNAL, INTERNAL }
			public enum ASSOCIATION_TYPE { SPECIAL_FEATURES }
		}
	}

	public class NucleusEnumerators
	{
		public enum Nucleus_Objects { DOCUMENT, MAIL, MOM }

		public class Document
		{
			public enum DocumentType { DOCUMENT_FILE }
		}
	}

	/// <summary>
	/// Values of the three-state notification settings
	/// </summary>
	public enum ActionOn { Disable = 0, Enable = 1, Required = 2 }
}
