/*
 * Carries the settings that pages pass between each other, with defaults in its field
 * initializers, and works out where the XML config is read from and written to. The constructor
 * turns on debug output from an environment variable. Reads prefer the per-user config and fall
 * back to the shipped defaults, while writes always target the per-user file.
 */
using System;
using Tray = IXVEVO.CUE.Gallery.Framework.Tray;
using PathFinder = IXVEVO.CUE.Gallery.Framework.PathFinder;
using System.Xml;
using System.Web;
using System.IO;

namespace IXVEVO.CUE.Gallery.InstantShare {
	/// <summary>
	/// Summary description for State.
	/// </summary>
	public class State
	{
		public bool _TrayState = false;
		public bool _TrayVisibility = true;
		public bool _TrayModified = false;
		public bool _Online = false;
		public bool _Connected = false;
		public bool _Debug = false;
		public bool _FileListComplete = false;
		public string _Path = "CUEClient";
		public Tray.ItemTray _ItemTray = null;
		public string _DiscoveryURL = "";
		public string _ConfigFile = "hpis_config.xml";
		public string _DefaultFile = "hpis_defaults.xml";
		public string _InteractiveURL = "";
		public string _StatusURL = "";
		public string _Language = "en";
		public string _Country = "US";
		public string _MaxFileSize = "5242880";
		public string _SkinID = "hp1";
		public string _Username = "";
		public string _Password = "";
		public string _Realm = "";
		public string _Filter = "";
		public string _PreferencesURL = "";
		public string _DiscoveryStatus = "";
		public XmlDocument _FileList = new XmlDocument();

		public State()
		{

			string isDebug = Environment.GetEnvironmentVariable("HP_IS_DEBUG_OUTPUT");
			if (isDebug != null)
			{
				// The match must start after the first character: a value of True gives index 1
				// and enables debug, while a value beginning with rue gives 0 and does not.
				if (isDebug.IndexOf("rue") > 0)
				{
					_Debug = true;
				}
			}
		}


		public string GetConfigOrDefaultFile()
		{
			PathFinder.PathFind pathfind = new IXVEVO.CUE.Gallery.Framework.PathFinder.PathFind();
			string LocalAppDataDir = pathfind.GetLocalAppDataDir();
			string configFile = LocalAppDataDir + '\\' + _ConfigFile;

			if(File.Exists(configFile))
			{
				return configFile;
			}

			// This path is relative, so it resolves against the process's current directory, not
			// the local app data folder.
			string defaultFilePath = @"..\data" + '\\' + _DefaultFile;
			return defaultFilePath;
		}


		// use this to get the path to save config information to,
		// but use the above to read config information from

		public string GetConfigPath()
		{
			PathFinder.PathFind pathfind = new IXVEVO.CUE.Gallery.Framework.PathFinder.PathFind();
			string LocalAppDataDir = pathfind.GetLocalAppDataDir();
			string configFile = LocalAppDataDir + '\\' + _ConfigFile;

			return configFile;
		}


	}
}
