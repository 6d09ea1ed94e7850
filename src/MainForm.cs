/*
 * Gives the GadgetBuilder folder under the user's temp path; it does not create the folder.
 */
using System.IO;

namespace GadgetBuilder
{
	public class MainForm
	{
		public static string GetWorkFolder()
		{
			return Path.Combine(Path.GetTempPath(), "GadgetBuilder");
		}
	}
}
