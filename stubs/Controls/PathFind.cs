// Stand-in for the gallery's folder finder (plain stand-in): the program folder (IS_PROGRAM_DIR,
// default <base>/program) and the user's data folder (IS_USER_DATA_DIR, default <base>/user).
namespace IXVEVO.CUE.Gallery.Framework.PathFinder
{
	using System;
	using System.IO;

	public class PathFind
	{
		public PathFind()
		{
		}

		public string GetInstallDir()
		{
			return Setting("IS_PROGRAM_DIR", "program");
		}

		public string GetLocalAppDataDir()
		{
			return Setting("IS_USER_DATA_DIR", "user");
		}

		private static string Setting(string name, string defaultFolder)
		{
			string dir = Environment.GetEnvironmentVariable(name);
			if (dir == null || dir.Length == 0)
			{
				dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, defaultFolder);
			}
			return dir;
		}
	}
}
