/*
 * A tab page that turns the items in the item tray into an XML file list when it is activated,
 * then raises Transition to move on or to cancel. Activate calls CreateFileList, which walks the
 * tray, may re-save listed image formats as JPEG copies in a folder under local app data, skips
 * files at or over the maximum size, and records each remaining file's MD5 hash and URL-encoded
 * path. The list is stored in the _State field's _FileList. ConvertToJPEG reads the dontConvert
 * setting that chooses whether conversion runs. The skin handlers reapply the "WorkAreaScheme"
 * attributes whenever the static GallerySkin.SkinChanged event fires, until Dispose unsubscribes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

// File reading classes
using System.IO;

// Graphic classes
using LEAD.Drawing;
using LEAD.Drawing.Imaging;

// fileTrans files
using System.Web;
using System.Text;
using System.Xml;
using System.Security.Cryptography;

// Our namespaces
using IXVEVO.CUE.Gallery.Asset;
using IXVEVO.CUE.Gallery.Framework.Tray;
using IXVEVO.CUE.Gallery.GallerySkinning;
using IXVEVO.CUE.Gallery.MessageDialogs;
using IXVEVO.CUE.Gallery.InstantShareResources;
using IXVEVO.CUE.Gallery.Framework.PathFinder;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	/// <summary>
	/// Tab page shown while the file list is built; it has no user input of its own and only
	/// reports the outcome through Transition.
	/// </summary>
	public class Loading : IXVEVO.CUE.Gallery.InstantShare.ISTabPage, IXVEVO.CUE.Gallery.GallerySkinning.ISkinnable
	{
        #region private member variables
		//UI variables - customizable ****************************************************
		private GallerySkin _ISSkin = null;
        //********************************************************************************
        private Label _LoadingLabel;

        // Events
        public event TransitionEvent Transition = null;	// Event triggered when send is begun

        // State - Received in Activate()
		private State					_State				= new State();		

		// Private attributes
		private System.ComponentModel.Container components = null;
        #endregion 

        #region constructor/destructor
        /// <summary>
        /// The page starts with a default State marked online; Activate later replaces it with the
        /// state it is given.
        /// </summary>
        public Loading()
		{
   			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            _State._Online = true;

            SetupUI();
        }

        /// <summary>
        /// Replaces the designer's placeholder label text and applies a skin created with a null
        /// skin name before any SkinChanged event arrives.
        /// </summary>
        private void SetupUI()
        {
            //UI ---------------------------------------------------------
            _ISSkin = new GallerySkin((string)null);
            this._LoadingLabel.Text = "Loading...";

            // A static event, so the skin class keeps a reference to this page until Dispose
            // unsubscribes it.
            GallerySkin.SkinChanged += new SkinChangedHandler(OnSkinChanged);
            this.ChangeSkin(_ISSkin);
        }

		/// <summary>
		/// Removing a new delegate for the same instance and method detaches the one added in
		/// SetupUI, so the static event no longer holds this page.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
				GallerySkin.SkinChanged -= new SkinChangedHandler(OnSkinChanged);
			}
			base.Dispose( disposing );
		}
		#endregion

        #region Activate()
        /// <summary>
        /// Entry point for the page: it takes over the given state, builds the file list and always
        /// ends by raising Transition, either loadingNext with _State._Path or loadingCancel.
        /// </summary>
        public override void Activate(ref State state)
        {
           _State = state;
           _State._Online = true;

           // In debug mode a trace listener writes to is_log.txt in the current directory; if the
           // file cannot be created the error is ignored, and AutoFlush makes each line reach the
           // file at once.
           if (_State._Debug) {
               try
               {
                   System.Diagnostics.Trace.Listeners.Add(new System.Diagnostics.TextWriterTraceListener(File.Create("is_log.txt")));
               }
               catch
               {
               }
               System.Diagnostics.Trace.WriteLine("");
               System.Diagnostics.Trace.WriteLine("Starting tracing in Loading.cs...");
               System.Diagnostics.Trace.AutoFlush = true;
           }

            // Convert everything in the item tray into a filelist, convert graphics
            bool status = CreateFileList(_State._ItemTray);

            // False means no tray item made it into the list, or the tray or XML document could
            // not be started, so the user is told and the page cancels offline.
            if (!status)
            {
                Resources resources = new Resources();
                string e = resources.StringResourceManager.GetString("RetryMessage3");
                string title = resources.StringResourceManager.GetString("ErrorTitle");
                MessageDialog.Show(e, title);
                

                _State._Online = false;
               
                TransEventArgs cancelEventArgs = new TransEventArgs(Transitions.loadingCancel, true, "", "");
                Transition(this, cancelEventArgs);
                return;
            }
            
            // Go to next trans
            TransEventArgs loadEventArgs = new TransEventArgs(Transitions.loadingNext, false, _State._Path, "");
            Transition(this, loadEventArgs);
        }
        #endregion
        
        #region CreateFileList()
        // Convert everything in the item tray into a filelist, convert graphics
        private bool CreateFileList(ItemTray tray)
        {
            System.Diagnostics.Trace.WriteLineIf(_State._Debug, "Enter CreateFileList");
            
            AssetBase currentItem = null;
            string tmpDir = "";
            XmlDocument xmlFileList = new XmlDocument();
            
            // Get first item in tray
            try
            {
                // Failing to read even the first tray item aborts the whole list, unlike per-item
                // failures below.
                currentItem = tray.FirstItem ();
            }
            catch
            {
                Resources resources = new Resources();
                string e = resources.StringResourceManager.GetString("RetryMessage3");
                string title = resources.StringResourceManager.GetString("ErrorTitle");
                MessageDialog.Show(e, title);
                
                return false;
            }
            bool atLeastOneValidItemInTray = false;
            string strippedFileName = "";
            string originalFileName = "";
            LEAD.Drawing.Image img;
            LEAD.Drawing.Image originalImg;
            // Holds the raw dontConvert setting: only the exact text "false" turns conversion on.
            string convertToJpeg = ConvertToJPEG();
            
            // Create tmp directory to store converted graphics
            try
            {
                PathFind   PathFinder;
                PathFinder = new PathFind ();
                tmpDir = PathFinder.GetLocalAppDataDir() + "\\galterio\\";
                Directory.CreateDirectory(tmpDir);
            }
            catch(Exception e)
            {
                System.Diagnostics.Trace.WriteLineIf(_State._Debug, "WebBrowser.cs --> CreateFileList():  Couldn't create tmp directory (don't convert files) Exception = " + e.ToString());
                // Without a temp directory there is nowhere to write JPEG copies, so conversion is
                // turned off and the files are sent as they are.
                convertToJpeg = "true";
            }

            try 
            {
                xmlFileList.LoadXml ("<FileList></FileList>");
            }
            catch(Exception e)
            {
                System.Diagnostics.Trace.WriteLineIf(_State._Debug, "WebBrowser.cs --> CreateFileList():  Can't create xml doc).  Exception = " + e.ToString());
                Resources resources = new Resources();
                string er = resources.StringResourceManager.GetString("ErrorGeneric");
                string title = resources.StringResourceManager.GetString("ErrorTitle");
                MessageDialog.Show(er, title);
                return false;
            }
            // The tray is iterated with FirstItem and NextItem until NextItem returns null.
            while (currentItem != null)
            {
                try
                {
                    strippedFileName = Path.GetFileName(currentItem.PathName);
                    originalFileName = currentItem.PathName;
                    // Any other value, for example "true" or "False", skips loading the image, and
                    // the original path is used as is.
                    if (convertToJpeg.Equals("false"))
                    {
                        originalImg = LEAD.Drawing.Image.FromFile(originalFileName);
                        img = originalImg;
                        // Only images whose loaded format is in this list are re-saved as JPEG;
                        // formats not listed keep their original file and path.
                        if ((originalImg.RawFormat == ImageFormat.Bmp) ||
                            (originalImg.RawFormat == ImageFormat.EmfDual) ||
                            (originalImg.RawFormat == ImageFormat.EmfPlus) ||
                            (originalImg.RawFormat == ImageFormat.Dib) ||
                            (originalImg.RawFormat == (ImageFormat)138) ||
                            (originalImg.RawFormat == (ImageFormat)167) ||
                            (originalImg.RawFormat == ImageFormat.Gif) ||
                            (originalImg.RawFormat == (ImageFormat)140) ||
                            (originalImg.RawFormat == (ImageFormat)155) ||
                            (originalImg.RawFormat == (ImageFormat)166) ||
                            (originalImg.RawFormat == (ImageFormat)139) ||
                            (originalImg.RawFormat == ImageFormat.Pcx) ||
                            (originalImg.RawFormat == ImageFormat.Pct) ||
                            (originalImg.RawFormat == ImageFormat.Png) ||
                            (originalImg.RawFormat == ImageFormat.Psd) ||
                            (originalImg.RawFormat == (ImageFormat)88) ||
                            (originalImg.RawFormat == (ImageFormat)95) ||
                            (originalImg.RawFormat == (ImageFormat)141) ||
                            (originalImg.RawFormat == (ImageFormat)274) ||
                            (originalImg.RawFormat == (ImageFormat)275) ||
                            (originalImg.RawFormat == (ImageFormat)273) ||
                            (originalImg.RawFormat == (ImageFormat)269) ||
                            (originalImg.RawFormat == (ImageFormat)270) ||
                            (originalImg.RawFormat == (ImageFormat)272) ||
                            (originalImg.RawFormat == (ImageFormat)271) ||
                            (originalImg.RawFormat == (ImageFormat)276) ||
                            (originalImg.RawFormat == ImageFormat.TiffLzw) ||
                            (originalImg.RawFormat == ImageFormat.Wmf) ||
                            (originalImg.RawFormat == ImageFormat.MemoryBmp) )
                        {
                            // Finds an unused name in the temp directory by appending a counter
                            // and ".jpg" to the original file name: photo.bmp becomes
                            // photo.bmp0.jpg, or photo.bmp1.jpg if that already exists.
                            int i = 0;
                            string tmpFileName = "";
                            do
                            {
                                tmpFileName = strippedFileName + i.ToString() + ".jpg";
                                originalFileName = tmpDir + tmpFileName;
                                i++;
                            } while (File.Exists(originalFileName));
                            strippedFileName = tmpFileName;

                            try
                            {
                                System.Diagnostics.Trace.WriteLineIf(_State._Debug, "Convert to Jpeg & save " + originalFileName + " to temp dir");
                                img.Save(originalFileName, ImageFormat.Jpeg);
                            }
                            catch
                            {
                                System.Diagnostics.Trace.WriteLineIf(_State._Debug, "Couldn't convert " + originalFileName.ToString());
                                // If the save fails, the item falls back to its original file, but
                                // strippedFileName keeps the new temp name for any later messages.
                                originalFileName = currentItem.PathName;
                            }
                        }
                        //dispose image
                        img.Dispose();
                        originalImg.Dispose();
                    }
                }
                catch(Exception e)
                {
                    // An image that cannot be loaded is not dropped: originalFileName still holds
                    // the tray path, so the file goes through the size check and into the list
                    // unconverted.
                    System.Diagnostics.Trace.WriteLineIf(_State._Debug, "WebBrowser.cs --> CreateFileList():  Invalide file type - pass up to server to handle.  Exception = " + e.ToString());
                }

                // Check size
                try
                {
                    // Size is checked on the file that will be sent, which is the JPEG copy when a
                    // conversion succeeded.
                    FileInfo fi = new FileInfo(originalFileName);
                    int maxSize = Convert.ToInt32(_State._MaxFileSize);
                    // A file exactly at the limit is rejected too. The limit shown to the user is
                    // whole megabytes by integer division: 5,000,000 shows 5 and 1,500,000 shows
                    // 1.
                    if (fi.Length >= maxSize)
                    {
                        int max = maxSize/1000000;
                        Resources resources = new Resources();
                        string e = string.Format(resources.StringResourceManager.GetString("ErrorFileSizeTooBig"), strippedFileName, max.ToString());
                        string title = resources.StringResourceManager.GetString("ErrorFileProblemTitle");
                        MessageDialog.Show(e, title);
                    }
                    else
                    {
                        // Create xml node for each file
                        // Add file properties to file node
                        XmlNode parent = xmlFileList.SelectSingleNode("/FileList");
                        parent = parent.AppendChild(xmlFileList.CreateElement("FileProperties"));

                        XmlNode hashNode = parent.AppendChild(xmlFileList.CreateElement("FileHash"));
                        FileStream fsr = new FileStream(originalFileName, FileMode.Open, FileAccess.Read);
                        MD5 md5 = new MD5CryptoServiceProvider();
                        byte[] computedHash = md5.ComputeHash(fsr);
                        fsr.Close();
                        string hashstring = "";
                        
                        // Each hash byte becomes two uppercase hex digits, so a 16-byte MD5 hash
                        // gives a 32-character string, and a byte of 10 gives "0A".
                        for (int i = 0; i<computedHash.Length; ++i)
                        {
                            hashstring += computedHash[i].ToString("X2");
                        }
                        hashNode.AppendChild(xmlFileList.CreateTextNode(hashstring));
                    
                        XmlElement viewNode = xmlFileList.CreateElement("ViewName");
                        viewNode.InnerText = "original";
                        parent.AppendChild(viewNode);

                        // Add filename node to file node
                        parent = parent.AppendChild(xmlFileList.CreateElement("FileName"));
                        parent = parent.AppendChild(xmlFileList.CreateTextNode(originalFileName));
                        // UrlEncode with UTF-8 percent-escapes characters such as backslashes and
                        // colons and turns spaces into "+", so the FileName text is the encoded
                        // form of the path, not the raw path.
                        originalFileName = HttpUtility.UrlEncode(originalFileName, System.Text.Encoding.UTF8);
                        parent.InnerText = originalFileName;
                        System.Diagnostics.Trace.WriteLineIf(_State._Debug, "Add " + originalFileName.ToString() + " to filelist");
                        atLeastOneValidItemInTray = true;
                    }
                }
                catch (Exception e)
                {
                    // Any failure while checking size or hashing, such as a missing or locked
                    // file, leaves this item out of the list and names it to the user.
                    System.Diagnostics.Trace.WriteLineIf(_State._Debug, "WebBrowser.cs --> CreateFileList():  Exception = "+e.ToString());
                    Resources resources = new Resources();
                    string ex = string.Format(resources.StringResourceManager.GetString("ErrorFileProblem1"), strippedFileName);
                    string title = resources.StringResourceManager.GetString("ErrorFileProblemTitle");
                    MessageDialog.Show(ex, title);
                }

                currentItem = tray.NextItem();
            }
            _State._FileList = xmlFileList;
            return atLeastOneValidItemInTray; 
        }
        #endregion

        #region ConvertToJPEG()
        // Check to see if we should convert graphics before sending
        private string ConvertToJPEG () {

            string noConvert = "false";
            try {
                string pathName = _State.GetConfigOrDefaultFile();

                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.Load(pathName);
            
                try
                {
                    noConvert = doc.SelectSingleNode("instantShareConfig/userSettings/dontConvert").InnerText;
                }
                catch
                {
                    noConvert = "false";
                }

                return noConvert;
            }
            catch(Exception e)
            {
                System.Diagnostics.Trace.WriteLineIf(_State._Debug, "WebBrowser.cs --> ConvertToJPEG():  Exception = "+e.ToString());
                return noConvert;
            }
        }
        #endregion

        #region skinning code
        /// <summary>
        /// Handler for the static SkinChanged event. The sender is the skin that changed, and a
        /// null sender or one with an empty skin name is ignored.
        /// </summary>
        private void OnSkinChanged(object sender, System.EventArgs e)
        {
            GallerySkin mySkin = (GallerySkin)sender;
            if ((sender != null) && (mySkin.currentSkinName != string.Empty))
            {
                this.OnSkinChanged(mySkin);
            }
        }
        /// <summary>
        /// Stores the new skin only when it has a non-empty name that differs from the current one,
        /// but reapplies the given skin's attributes in every case.
        /// </summary>
        public void OnSkinChanged(GallerySkin skin)
        {
            if ( (_ISSkin.currentSkinName != skin.currentSkinName) && (skin.currentSkinName != string.Empty) )
            {
                _ISSkin = skin;
            }
            this.ChangeSkin(skin);
        }

        public void ChangeSkin(GallerySkin mySkin)
        {
            // Applies the skin's "WorkAreaScheme" attributes to this page and its child controls.
            mySkin.setAttributesForAllChildcontrols("WorkAreaScheme", this);
        }
        #endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
            this._LoadingLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _LoadingLabel
            // 
            this._LoadingLabel.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this._LoadingLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this._LoadingLabel.Location = new System.Drawing.Point(72, 152);
            this._LoadingLabel.Name = "_LoadingLabel";
            this._LoadingLabel.Size = new System.Drawing.Size(472, 32);
            this._LoadingLabel.TabIndex = 0;
            this._LoadingLabel.Text = "Placeholder text";
            this._LoadingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Loading
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this._LoadingLabel);
            this.Name = "Loading";
            this.Size = new System.Drawing.Size(611, 373);
            this.ResumeLayout(false);

        }
		#endregion

    }
}
