// Stand-in for the host's path helpers (plain stand-in). This file system has no short (8.3)
// names, so a path is its own short name.
namespace IXVEVO.CUE.IO.PathUtilities
{
	public class LegacyPaths
	{
		/// <summary>
		/// The short form of path: the path itself here. The flag makes no difference then.
		/// </summary>
		public static string GetShortFilename(string path, bool flag)
		{
			return path;
		}
	}
}
