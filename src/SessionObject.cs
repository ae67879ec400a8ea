/*
 * Holds one shared, lazily created set of session state for instant sharing: compose fields,
 * attachments, tray flags, launch parameters, help path, resolved directories and the server API
 * object, all public fields that other code reads and writes directly. The constructor resolves
 * three directories through the context manager, subscribes OnError to the server API's error
 * event, picks a display font by UI language and reads a Debug flag from the registry. OnError
 * turns each server error type into a message dialog, and for a busy connection failure it can
 * offer a retry that refreshes the proxy and restarts the job thread.
 */
using System;
using System.Text;
using System.Windows.Forms;
using IXVEVO.CUE.Utilities.InteropServices.ContextManager;
using IXVEVO.InstantShare;
using IXVEVO.CUE.Gallery.InstantShareResources;
using IXVEVO.CUE.Windows.Controls.OneVoice;
using System.Globalization;
using System.Drawing;
using Microsoft.Win32;
using IXVEVO.CUE.Gallery.Framework.Tray;
using System.Drawing.Imaging;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	public class SessionObject
	{
		public const int CLIENT_EMAIL_SERVICECLASS = 0;
		public const string CUEDEVICETYPE = "MellaDor#CUE60InstantShare";

		private static SessionObject _Instance = null;

		#region Variables

		/// <summary>
		/// Private so that instances come only from Instance(). Field initializers run before this
		/// body, so _ContextManager and _HPISAPI already exist when they are used here.
		/// </summary>
		private SessionObject()
		{
			//Environment
			_ContextManager.ContextID = null;
			// The context ID is cleared first, and these paths are resolved once, when the
			// singleton is built.
			_UserLocalAppDataDir = _ContextManager.GetPath(MacroStrings.UserLocalAppDataDir);
			_ProgramDir = _ContextManager.GetPath(MacroStrings.ProgramDir);
			_SharedDataDir = _ContextManager.GetPath(MacroStrings.SharedDataDir);

			//Set up events on HPISAPI
			_HPISAPI.AddOnError(new EventHandler(OnError));

			//For image above text
			if (CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLower() == "ja")
			{
				// Japanese UI gets a 10 pt font, and every other language gets 11 pt Arial.
				_LOCFont = new Font("MS_Mincho", 10, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			}
			else
			{
				_LOCFont = new Font("Arial", 11, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			}

			// The key is opened read-only. If it is missing, key is null, GetValue throws, and the
			// catch leaves _Debug false.
			RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\MellaDor\DigitalImaging\InstantShare", false);
			try
			{
				// Only the exact spellings "true", "TRUE" and "True" enable debug. A non-string
				// value fails the cast and also lands in the catch.
				if ((string)key.GetValue("Debug") == "true" || (string)key.GetValue("Debug") == "TRUE" || (string)key.GetValue("Debug") == "True")
				{
					_Debug = true;
				}
			}
			catch
			{
				_Debug = false;
			}
			// The null check is needed because a missing key skips the try body by throwing, so
			// key may still be null here.
			if (key != null)
			{
				key.Close();
			}
		}

		public void SetHelpPath(string helpFile)
		{
			// The path is built relative to the program directory, for example "C:\P\bin" with
			// "a.chm" gives "C:\P\bin\..\help\a.chm".
			_HelpFile = _ProgramDir + "\\..\\help\\" + helpFile;
		}

		public void SetServerHelpPath(string helpFile)
		{
			// Unlike SetHelpPath, the argument is stored unchanged as the full help location.
			_HelpFile = helpFile;
		}

		/// <summary>
		/// The first call builds the instance, and every later call returns that same object.
		/// </summary>
		public static SessionObject Instance()
		{
			if (_Instance == null)
			{
				_Instance = new SessionObject();
			}
			return  _Instance;
		}

		#region Define Variables

		public bool _Debug = false;

		// InstantShare
		public bool _Initial = true;
		public bool _Online = false;
		public Transitions _Transition = Transitions.createDestCancel;
		public string _To = "";
		public string _From = "";
		public string _Subject = "";
		public string _Message = "";
		public bool _NewDestination = false;

		//Attachments
		public string[] _ImagePath;
		public Bitmap _Bitmap = null;

		//Icon tray
		public ItemTray _Tray = null;
		public bool _TrayState = false;

		//Service Type
		public int _Type = CLIENT_EMAIL_SERVICECLASS;

		//Launch Param
		public int _ServiceClassType = CLIENT_EMAIL_SERVICECLASS;
		public bool _SupressNoConnectDialog = false;

		//Launch Param
		public InstantShare.ISLaunchParams _LaunchParam = InstantShare.ISLaunchParams.none;
		public string _DestIconPath = "";

		public string _DestinationName = "";
		public Font _LOCFont;

		//Help
		public string _HelpFile = "";

		//Environment Variables
		public string _SharedDataDir = "";
		public string _ProgramDir = "";
		public string _UserLocalAppDataDir = "";

		public ContextManager _ContextManager = new ContextManager();
		public InstantShareServerAPI _HPISAPI = InstantShareServerAPI.Instance();

		#endregion

		#endregion

		/// <summary>
		/// Raised by the server API through the handler added in the constructor, with e carrying
		/// the error type.
		/// </summary>
		private void OnError(object sender, EventArgs e)
		{
			// When this launch flag is set, no error type shows a dialog.
			if (_SupressNoConnectDialog)
				return;
			Resources resources = new Resources();
			// The helper receives the singleton by reference and is used only on Retry.
			IXVEVO.CUE.Gallery.InstantShare.FileFunctions FileFunc = new IXVEVO.CUE.Gallery.InstantShare.FileFunctions(ref _Instance);
			HPISErrorEventArgs.ErrorType error = ((HPISErrorEventArgs)e).error;
			
			// A status string longer than 50 characters counts as busy, which turns a NoConnection
			// error into a Retry/Cancel prompt instead of a plain notice.
			bool busy = _HPISAPI.JobStatus().Length > 50;
			string strBody = "";
			string strHeader = "";
			// Error types without a case here produce no dialog.
			switch (error)
			{
				case HPISErrorEventArgs.ErrorType.NoConnection:
					if (busy)
					{
						strHeader = resources.StringResourceManager.GetString("GoOnlineHeader");
						strBody = resources.StringResourceManager.GetString("GoOnlineConnectionReq") + " ";
						strBody += string.Format(resources.StringResourceManager.GetString("GoOnlineToConnect2"),
							resources.StringResourceManager.GetString("Shrek-BtnRetry"));
						DialogResult result = MessageDialog.Show(strBody, strHeader, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);

						if (result == DialogResult.Retry)
						{
							// On Retry the proxy settings are refreshed before the job thread
							// restarts, so the new attempt uses them.
							FileFunc.GetSetProxy(_HPISAPI);
							_HPISAPI.RestartJobThread();
						}
					}
					else
					{
						strHeader = resources.StringResourceManager.GetString("GoOnlineHeader");
						strBody = resources.StringResourceManager.GetString("ErrorNoConnection");
						MessageDialog.Show(strBody, strHeader, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
					break;
				case HPISErrorEventArgs.ErrorType.NoInternet:
					strHeader = resources.StringResourceManager.GetString("Shrek-ErrorNoInternet");
					strBody = resources.StringResourceManager.GetString("Shrek-ErrorProblemConnecting") + "\n";
					strBody += resources.StringResourceManager.GetString("Shrek-ErrorAutoConfigProblem");
					if (strHeader != null && strBody != null)
						MessageDialog.Show(strBody, strHeader, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					break;
				case HPISErrorEventArgs.ErrorType.SendEmail:
					strHeader = resources.StringResourceManager.GetString("Shrek-LabelISEmail");
					strBody = resources.StringResourceManager.GetString("Shrek-ErrorEmailSend");
					MessageDialog.Show(strBody, strHeader, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					break;
				case HPISErrorEventArgs.ErrorType.NoDiscovery:
					strHeader = resources.StringResourceManager.GetString("WelcomeHeaderc");
					strBody = resources.StringResourceManager.GetString("ErrorNoDiscovery");
					if (strBody != null)
						MessageDialog.Show(strBody, strHeader, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					break;
				case HPISErrorEventArgs.ErrorType.DiscontinuedService:
					strHeader = resources.StringResourceManager.GetString("WelcomeHeaderc");
					strBody = resources.StringResourceManager.GetString("Shrek-ErrorDiscontinuedService");
					if (strBody != "")
						MessageDialog.Show(strBody, strHeader, MessageBoxButtons.OK);
					break;
				case HPISErrorEventArgs.ErrorType.ErrorFromServer:
					strHeader = resources.StringResourceManager.GetString("Shrek-LabelISEmail");
					strBody = resources.StringResourceManager.GetString("createJob.error.generic.detail");
					MessageDialog.Show(strBody, strHeader, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					break;
			}
		}
	}
}
