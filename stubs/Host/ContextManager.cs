// Stand-in for the host's context manager (plain stand-in): turns the host's path macros into the folders of
// this installation. The folders come from settings, with defaults beside the running program:
//   ProgramDir           IS_PROGRAM_DIR       default <base>/program
//   SharedDataDir        IS_SHARED_DATA_DIR   default <base>/shared
//   UserLocalAppDataDir  IS_USER_DATA_DIR     default <base>/user   (made when missing)
using System;
using System.Diagnostics;
using System.IO;

namespace IXVEVO.CUE.Utilities.InteropServices.ContextManager
{
	/// <summary>
	/// The path macros. A macro may be followed by more path, e.g. UserLocalAppDataDir + "\\file.xml".
	/// </summary>
	public class MacroStrings
	{
		public const string ProgramDir = "%ProgramDir%";
		public const string SharedDataDir = "%SharedDataDir%";
		public const string UserLocalAppDataDir = "%UserLocalAppDataDir%";

		private MacroStrings()
		{
		}
	}

	public class ContextManager
	{
		private string _ContextID = null;

		public ContextManager()
		{
		}

		/// <summary>
		/// The device context the paths are asked for; null for the host's own.
		/// </summary>
		public string ContextID
		{
			get { return _ContextID; }
			set { _ContextID = value; }
		}

		/// <summary>
		/// The path with each macro in it replaced by its folder (no trailing separator).
		/// </summary>
		public string GetPath(string path)
		{
			Trace.WriteLine("ContextManager:  GetPath " + path);
			if (path == null)
			{
				return null;
			}
			if (path.IndexOf(MacroStrings.UserLocalAppDataDir) >= 0)
			{
				string userDir = Folder("IS_USER_DATA_DIR", "user");
				if (!Directory.Exists(userDir))
				{
					Directory.CreateDirectory(userDir);
				}
				path = path.Replace(MacroStrings.UserLocalAppDataDir, userDir);
			}
			path = path.Replace(MacroStrings.ProgramDir, Folder("IS_PROGRAM_DIR", "program"));
			path = path.Replace(MacroStrings.SharedDataDir, Folder("IS_SHARED_DATA_DIR", "shared"));
			return path;
		}

		private static string Folder(string setting, string defaultName)
		{
			string folder = Environment.GetEnvironmentVariable(setting);
			if (folder == null || folder.Trim() == "")
			{
				folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, defaultName);
			}
			return folder.TrimEnd('/', '\\');
		}
	}
}
