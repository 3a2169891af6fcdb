/*
 * Return codes matching the -1 and 1 that client methods return.
 */
namespace NucleusServer.Utilities
{
	public class Constants
	{
		public enum FunctionReturn { ERROR = -1, SUCCESS = 1 }
	}
}
