/*
 * Hosts an embedded browser tab that, on activation, checks the session's service limits and tray.
 * It then starts a worker thread to contact the server while a 200 ms UI timer polls a shared
 * completion flag. Once the flag is set, the timer either shows a server status page, cancels, or
 * builds an XML file list from the tray and posts it as form data to the service's interactive
 * URL. DocumentComplete watches loaded URLs for completion or cancellation markers, marks the sent
 * files as recently used and reads a help path from page links. Each exit from the flow raises
 * Transition with webBrowserCancel.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Threading;
using System.Resources;
using System.Windows.Forms;
using System.Security.Policy;
using System.Collections;
using Microsoft.Win32;

using IXVEVO.InstantShare;

using IXVEVO.CUE.Windows.Controls.LimitedL10N;
using IXVEVO.CUE.Windows.Controls.OneVoice;
using IXVEVO.CUE.Gallery.ImageManager;
using IXVEVO.CUE.Gallery.Asset;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	/// <summary>
	/// Summary description for WebBrowser.
	/// </summary>
	public class WebBrowser : ISTabPage
	{
		#region Declarations
		/// <summary>
		/// The ActiveX browser stays hidden until the timer navigates it, so the connecting label
		/// shows while the server is contacted.
		/// </summary>
		private AxSHDocVw.AxWebBrowser _WebBrowser;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _ConnectingLabel;
		private FileFunctions _FileFunctions;
		private UIHandler _UIHandler = null;
		private HeaderPanel _HeaderPanel = new HeaderPanel();

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		//Corrective code to wait until server thread completes
		private bool _InitializeServerThreadComplete = false;
		/// <summary>
		/// XML list of the tray's valid files that is posted to the server; CreateFileList empties
		/// and rebuilds it.
		/// </summary>
		StringBuilder _FileList = new StringBuilder();
		/// <summary>
		/// Cleared and refilled with the file list on every CreateFileList call, so only this
		/// flow's files are marked recently used when it completes.
		/// </summary>
		ArrayList _ActualFileList = new ArrayList();
		
		/// <summary>
		/// A Windows Forms timer ticks on the UI thread, so TimerTick may touch controls that the
		/// worker thread must leave alone.
		/// </summary>
		System.Windows.Forms.Timer _Timer;
		public event IXVEVO.CUE.Gallery.InstantShare.TransitionEvent Transition;
		/// <summary>
		/// Set by Activate and read by every later method, so Activate has to run before the timer,
		/// navigation or document events do.
		/// </summary>
		SessionObject _SessionObject;
		#endregion /*Declarations*/

		#region Construction/Initialization
		public WebBrowser()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			_ConnectingLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			_ConnectingLabel.Text = _isResources.StringResourceManager.GetString("ConnectMessage");

			_ConnectingLabel.Visible = true;
			_ConnectingLabel.Font = new System.Drawing.Font("Arial", 16, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			_ConnectingLabel.Location = new Point(72, 152);
			_ConnectingLabel.Name = "_ConnectingLabel";
			_ConnectingLabel.Size = new System.Drawing.Size(472, 32);
			_ConnectingLabel.TabIndex = 0;
			_ConnectingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.Controls.Add(_ConnectingLabel);
			this.Controls.Add(_HeaderPanel);

			_Timer = new System.Windows.Forms.Timer();
			_Timer.Tick += new System.EventHandler(TimerTick);
			_Timer.Interval = 200;

			_WebBrowser.Visible = false;
		}
        #endregion /*Construction/Initialization*/
        #region Base Class Overrides
        /// <summary>
        /// Stores the session and titles the header, then cancels if the service limits cannot be
        /// set or the tray is empty. Otherwise it hides the tray, queues server initialization on a
        /// pool thread and starts the polling timer. It returns at once; the outcome reaches the
        /// caller only through Transition.
        /// </summary>
        public override void Activate(ref SessionObject so)
		{
			System.Diagnostics.Trace.WriteLine("WebBrowser:  Activate");
			_SessionObject = so;

			ServiceInfo sInfo = so._HPISAPI.GetServiceInfo(so._Type);

			_HeaderPanel._TitleLabel.Text = sInfo.ServiceShortName;

#region Determine the legal file types and sizes
			if (_FileFunctions == null)
			{
				// Created once and reused on later activations, bound to the session field.
				_FileFunctions = new FileFunctions(ref _SessionObject);
			}

			// A false result cancels the flow before the tray is read.
			if (!_FileFunctions.SetServiceTypeLimits())
			{
				TransEventArgs transArgs;
				transArgs = new TransEventArgs(Transitions.webBrowserCancel, true, "", "");
				Transition(this, transArgs);
				return;
			}

#region Add GIF -> JPG conversion into the check files procedure
			//b5260: Start add conversion step to convert GIF files to JPEGs
			_FileFunctions.SetConvertOption();
			//b5260: End add conversion step to convert GIF files to JPEGs
#endregion

#endregion /*Determine the legal file types and sizes*/

			if (_SessionObject._Tray.FirstItem() == null)
			{
				NoImagesSelectedDialog messageDialog = new NoImagesSelectedDialog();
				
				messageDialog.ShowDialog();

				TransEventArgs transArgs;
				transArgs = new TransEventArgs(Transitions.webBrowserCancel, true, "", "");
				Transition(this, transArgs);
			}
			else
			{
				// The current tray state is kept in the session before the tray is hidden and its
				// state is overwritten.
				_SessionObject._TrayState = _SessionObject._Tray.GetTrayState();  //Save in session object
				_SessionObject._Tray.SetTrayVisibility(false);
				_SessionObject._Tray.SetTrayState(true);

				_WebBrowser.StatusBar = true; //Display status while downloading

				_ConnectingLabel.Refresh();

				_HeaderPanel.SessionObj = _SessionObject;

				if (!_SessionObject._Debug)
				{
					DisableContextMenu();
				}

#region Initialize the server object
				//Use a worker thread to initialize the server.  This allows the UI to update.
				_InitializeServerThreadComplete = false;
				// The flag is reset before queuing, so a tick cannot see a true value left over
				// from an earlier activation.
				ThreadPool.QueueUserWorkItem(new WaitCallback(InitializeServerThread), this);
#endregion /*Initialize the server object*/

				_Timer.Start();
			}
		}
		#endregion /*Base Class Overrides*/

		#region WebBrowser
		/// <summary>
		/// Sends strPostData as a UTF-8 body with a form-urlencoded header; the null object fills
		/// the flags and target-frame arguments.
		/// </summary>
		void NavigatePostData(String strUrl, String strPostData)
		{
			System.Diagnostics.Trace.WriteLine("WebBrowser:  NavigatePostData:  begin");

			object o  = null;
			object oHeader   = "Content-Type: application/x-www-form-urlencoded\r\n";
			object oPostData = System.Text.Encoding.UTF8.GetBytes(strPostData);

			try
			{
				// A failure here is traced and cancels the flow, as the page has nothing to show.
				this._WebBrowser.Navigate(strUrl, ref o, ref o, ref oPostData, ref oHeader);
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine("WebBrowser:  NavigatePostData:  Exception -->  Try setting your web browser proxy");
				System.Diagnostics.Trace.WriteLine(e.Message);
				// Marking the session offline before cancelling tells the rest of the flow that no
				// server page is showing.
				_SessionObject._Online = false;

				TransEventArgs transArgs;
				transArgs = new TransEventArgs(Transitions.webBrowserCancel, true, "", "");
				Transition(this, transArgs);
			}
		}

		protected internal void DisposeWebBrowser()
		{
			if (_WebBrowser != null)
			{
				_WebBrowser.Dispose();
			}
		}
		/// <summary>
		/// Installs a new UIHandler on the loaded document through ICustomDoc; any exception, such
		/// as a document not yet available, is ignored and the browser's default handling stays.
		/// </summary>
		void DisableContextMenu()
		{
			if (!_SessionObject._Debug)
			{
				try 
				{
					Interop.MsHtmHst.ICustomDoc docHost	= (Interop.MsHtmHst.ICustomDoc) this._WebBrowser.Document;

					if (docHost != null) 
					{
						this._UIHandler = new UIHandler();
						docHost.SetUIHandler(this._UIHandler);
					}
				} 
				catch { }
			}
		}
		#region Timer
		/// <summary>
		/// The timer is stopped first so ticks do not pile up while this handler runs, and it is
		/// restarted only while the worker is still busy.
		/// </summary>
		private void TimerTick(object sender, System.EventArgs e)
		{
			_Timer.Stop();

			//Keep polling until initialization is complete
			if (!_InitializeServerThreadComplete)
			{
				_Timer.Start(); 
				return;
			}

			// Offline here means InitializeServerVariables returned false on the worker thread.
			if (!_SessionObject._Online)
			{
				string serverStatus    = _SessionObject._HPISAPI.ServerStatus;
				string serverStatusURL = _SessionObject._HPISAPI.ServerStatusURL;

				// If server is down, launch the server status url
				// if it's not, just cancel
				if (serverStatus != "OK" && serverStatusURL != "")
				{
					object o = null;

					_WebBrowser.Navigate(_SessionObject._HPISAPI.ServerStatusURL, ref o, ref o, ref o, ref o);
					_WebBrowser.Visible = true;
				}
				else
				{
					TransEventArgs transArgs;
					transArgs = new TransEventArgs(Transitions.webBrowserCancel, true, "", "");
					Transition(this, transArgs);
				}
				return;
			}

			// On an empty tray, CreateFileList has already shown the dialog and raised a cancel
			// itself; a tray with no valid files reaches only this cancel.
			if (!CreateFileList())
			{
				_SessionObject._Online = false;

				TransEventArgs transArgs;

				transArgs = new TransEventArgs(Transitions.webBrowserCancel, true, "", "");
				Transition(this, transArgs);
				return;
			}

			// The server builds the post body from the XML list and the service type's name.
			String postData= _SessionObject._HPISAPI.GetPostData(_FileList.ToString(), _SessionObject._Type.ToString());
			NavigatePostData(_SessionObject._HPISAPI.InteractiveURL, postData);
			_WebBrowser.Visible = true;
		}
		#endregion

		#region Initialization
		/// <summary>
		/// Static pool entry point; the page instance arrives as the WaitCallback state.
		/// </summary>
		private static void InitializeServerThread(object objState)
		{
			WebBrowser wb = (WebBrowser)objState;	
			wb.InitializeServer();
		}
		
		//InitializeServer: Contact the server to obtain the stantard image sizes and URL
		void InitializeServer()
		{
			// Runs on the pool thread, applying the proxy before the server variables are fetched.
			_FileFunctions.GetSetProxy(_SessionObject._HPISAPI);

			if (_SessionObject._HPISAPI.InitializeServerVariables()) 
			{
				_SessionObject._Online = true;
			}
			else
			{
				_SessionObject._Online = false;
			}

			// Set last, after _Online, so a tick that sees true also sees the final online value.
			_InitializeServerThreadComplete = true;
		}
		#endregion
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Walks the tray from FirstItem through NextItem and keeps items whose ValidFile result is
		/// 0 or 1. Each kept item is written as a FileProperties entry with its escaped name and
		/// caption, and its path is stored. Example: three items with results 0, 2 and 1 give two
		/// entries, ValidFiles is 2 and the method returns true.
		/// </summary>
		private bool CreateFileList()
		{
			if (_SessionObject._Tray.FirstItem() == null)
			{
				NoImagesSelectedDialog messageDialog = new NoImagesSelectedDialog();
				messageDialog.ShowDialog();

				TransEventArgs transArgs;
				transArgs = new TransEventArgs(Transitions.webBrowserCancel, true, "", "");
				Transition(this, transArgs);

				return false;
			}

			// Both lists are emptied so repeated activations do not add to an earlier list.
			_FileList.Remove(0, _FileList.Length);
			_ActualFileList.Clear();

			_FileList.Append("<FileList>\n");
			AssetBase asset = _SessionObject._Tray.FirstItem ();
			int nImageId = 0;
			string sCaption = "";
			string sFileName = "";
			int nResult = -1;
			int ValidFiles = 0;
			do
			{
				string sExt = System.IO.Path.GetExtension(asset.PathName);
				sFileName = asset.PathName;
				
				//GIF skipping.  GIF files are to be converted, & are not to be skipped.
								
				nResult = _FileFunctions.ValidFile(ref sFileName);
				// ValidFile takes the name by ref and may replace it; results such as -1 or 2 skip
				// the item.
				if ((nResult >= 0) && (nResult < 2))
				{
					sFileName = _FileFunctions.GetCorrectPath(sFileName);
					_FileList.Append("<FileProperties>\n");
					// The file name and the caption are escaped so the list stays well-formed XML.
					_FileList.Append("<FileName>" + (sFileName.Replace("&", "&amp;")) + "</FileName>\n");
					// The image ID is found from the corrected path, and the caption is read for
					// that ID; SecurityElement.Escape encodes <, >, &, quotes and apostrophes.
					nImageId = ImageManager.ImageManager.GetImageID(sFileName);
					sCaption = ImageManager.ImageManager.GetImageData(ImageManager.ImageManager.ImageTagRead.Caption, nImageId) as string;
					_FileList.Append("<Caption>" + System.Security.SecurityElement.Escape(sCaption) + "</Caption>\n");
					_FileList.Append("</FileProperties>\n");
					_ActualFileList.Add(sFileName);
					ValidFiles += 1;
				}
				asset = _SessionObject._Tray.NextItem () ;

			}while(asset != null);
			// With no valid files, the list is left without its closing tag, and the caller
			// cancels without posting it.
			if (ValidFiles == 0)
				return false;
			_FileList.Append("</FileList>\n");
			return true;
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WebBrowser));
			this._WebBrowser = new AxSHDocVw.AxWebBrowser();
			((System.ComponentModel.ISupportInitialize)(this._WebBrowser)).BeginInit();
			this.SuspendLayout();
			this._WebBrowser.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this._WebBrowser.Enabled = true;
			this._WebBrowser.Location = new System.Drawing.Point(0, 50);
			this._WebBrowser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("_WebBrowser.OcxState")));
			this._WebBrowser.Size = new System.Drawing.Size(557, 312);
			this._WebBrowser.TabIndex = 0;
			this._WebBrowser.DocumentComplete += new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(this._WebBrowser_DocumentComplete);
			this.Controls.Add(this._WebBrowser);
			this.Name = "WebBrowser";
			this.Size = new System.Drawing.Size(559, 360);
			((System.ComponentModel.ISupportInitialize)(this._WebBrowser)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs for each completed load; the cancel and complete markers each close the flow, and
		/// the link scan then runs on the same document.
		/// </summary>
		private void _WebBrowser_DocumentComplete(object sender, AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEvent e)
		{
			if (e.uRL.ToString().IndexOf("CancelledInstantShareFlow") > 0)
			{
				_SessionObject._Online = false;

				TransEventArgs transArgs;
				transArgs = new TransEventArgs(Transitions.webBrowserCancel, true, "", "");
				Transition(this, transArgs);
			}

			if (e.uRL.ToString().IndexOf("CompletedInstantShareFlow") > 0)
			{
				try
				{
					// Any failure while updating the recently used list is swallowed, so the flow
					// still closes.
					for (int nIndex = 0; nIndex < _ActualFileList.Count;nIndex++)  //Update all fies
					{
						ImageManager.ImageManager.UpdateRecentlyUsed(ImageManager.ImageManager.RecentlyListOperation.Add, ImageManager.ImageManager.RecentlyUsedTypes.UNKNOWN, _ActualFileList[nIndex].ToString());
					}
				}
				catch { }

				_SessionObject._Online = false;

				TransEventArgs transArgs;
				transArgs = new TransEventArgs(Transitions.webBrowserCancel, true, "", "");
				Transition(this, transArgs);
			}

			string href;
			mshtml.IHTMLDocument2 htmlDocument = (mshtml.IHTMLDocument2)_WebBrowser.Document;
			mshtml.IHTMLElementCollection collection = htmlDocument.links;
  
			// The links collection also holds image-map areas; only anchors are read.
			foreach(object element in collection) 
			{
				mshtml.HTMLAnchorElementClass link = element as mshtml.HTMLAnchorElementClass;
				if (link == null)
				{
					continue;
				}
				href = link.href;
				// Example: an href ending "?helpUrl=a%20b&lt;c" is cut 8 characters past
				// "helpUrl=" to "a%20b&lt;c", then decoded to "a b<c"; a later matching link
				// overwrites an earlier one.
				if(href.IndexOf("helpUrl=") > 0 )
				{
					string sFilePath = ConvertString(href.Substring(href.IndexOf("helpUrl=") + 8)); 
					_SessionObject.SetServerHelpPath(sFilePath);
				}
			}
		}
	
		/// <summary>
		/// Decodes only &amp;lt;, &amp;gt;, &amp;quot; and %20; other escapes such as &amp;amp; or
		/// %2F pass through unchanged.
		/// </summary>
		private string ConvertString(string sXml)
		{
			sXml = sXml.Replace("&lt;", "<");
			sXml = sXml.Replace("&gt;", ">");
			sXml = sXml.Replace("&quot;", "\"");
			sXml = sXml.Replace("%20", " ");
			return sXml;
		}
	}
}
