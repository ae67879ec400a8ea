// Stand-in for the gallery host's component interfaces (plain stand-in): the calls a host makes on a tab
// component, its help and preference pages, the framework object it hands to the tab, and its internet settings.
using System;
using System.Windows.Forms;

using IXVEVO.CUE.Gallery.Framework.Tray;

namespace IXVEVO.CUE.Gallery.Interfaces
{
	/// <summary>
	/// A tab component as the host drives it: Initialize, SetTray, then Activate/OkToDeactivate/DeActivate
	/// for each visit and OkToTerminate/Terminate on close.
	/// </summary>
	public interface IGalleryComponent2
	{
		void Initialize();
		void TurnOnDoNotShowDialogs();
		void Activate(IGalleryFramework2 framework, Control controlParent, Control workareaParent, string args);
		bool OkToDeactivate();
		void DeActivate(string strNameOfTabSwitchingTo);
		bool OkToTerminate();
		void Terminate();
		void SaveState();
		void RestoreState();
		void SetTray(ItemTray myTray);
	}

	/// <summary>
	/// The host's framework object.
	/// </summary>
	public interface IGalleryFramework
	{
		void LaunchAboutBox();
	}

	/// <summary>
	/// The host's framework object with its status bar and title bar.
	/// </summary>
	public interface IGalleryFramework2 : IGalleryFramework
	{
		StatusBar GalleryStatusBar();
		void SetTitleBar(string text);
	}

	/// <summary>
	/// A component that puts an entry into the host's Help menu.
	/// </summary>
	public interface IHelp
	{
		string HelpMenuItemLabel();
		void ShowHelp();
	}

	/// <summary>
	/// One page of the host's preferences dialog.
	/// </summary>
	public struct PreferencePage
	{
		public string PageName;
		public int PageID;
		public int HelpLink;
	}

	/// <summary>
	/// A component that adds pages to the host's preferences dialog: the host lists the pages, shows the
	/// control of each page, and calls UpdateData when the dialog is closed with OK.
	/// </summary>
	public interface IPreference2
	{
		PreferencePage[] GetPreferences();
		Control GetPageData(int pageID);
		void UpdateData();
	}

	/// <summary>
	/// The host's internet settings. The host sets the proxy it uses; null when it uses none.
	/// </summary>
	public static class InternetSettingsData
	{
		private static string _ProxyAddress = null;
		private static string _ProxyPort = null;

		public static string ProxyAddress
		{
			get { return _ProxyAddress; }
			set { _ProxyAddress = value; }
		}

		public static string ProxyPort
		{
			get { return _ProxyPort; }
			set { _ProxyPort = value; }
		}
	}
}
