using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Net;
using System.Threading;
using System.Diagnostics;
using System.Text;
using System.Web;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using IXVEVO.CUE.Imaging;
using IXVEVO.CUE.Gallery.Asset;
using IXVEVO.CUE.Gallery.Framework.PathFinder;
using IXVEVO.CUE.Gallery.Framework.Tray;
using IXVEVO.CUE.Gallery.MessageDialogs;
using IXVEVO.CUE.Gallery.GallerySkinning;
using IXVEVO.CUE.IO;
using IXVEVO.CUE.IO.PathUtilities;
using IXVEVO.CUE.Gallery.InstantShareResources;
using LEAD.Drawing.Imaging.Codecs;
using LEAD.Drawing.Drawing2D;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	/// <summary>
	/// Tab page shown while connecting to the sharing service.
	/// </summary>
	public class Connecting : ISTabPage, ISkinnable
	{
		private System.Windows.Forms.Label _ConnectLabel;
		private System.ComponentModel.Container components = null;

		private State _State = new State();
		private GallerySkin _ISSkin;

		enum ViewPerspRotate
		{ 
			NoRotate   = 0, 
			Rotate90   = 1,
			Rotate180  = 2, 
			Rotate270  = 3
		};

		#region	member data

		// public events
		public event TransitionEvent Transition;

		// local stuff
		DateTime	m_dtStartTime;
		System.Windows.Forms.Timer m_timer;

		#endregion
	 
		#region special methods
		public Connecting()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();	

			_State._Online = true;

			// Create a timer with a event handler
			m_timer = new System.Windows.Forms.Timer ();
			m_timer.Tick += new EventHandler(m_timer_Tick);
			// Polls every 3000 ms, which is 3 seconds, for both background jobs to finish.
			m_timer.Interval = 3000; // 3 seconds

			SetupUI();
			
		} 

		private void SetupUI()
		{
			_ISSkin = new GallerySkin(null);
			Resources resource = new Resources();
			_ConnectLabel.Text = resource.StringResourceManager.GetString("ConnectMessage");
			GallerySkin.SkinChanged += new SkinChangedHandler(OnSkinChanged);
			ChangeSkin(_ISSkin);	
		}
	
		/// <summary>
		/// This gets called by IS App main window
		/// </summary>
		public override void Activate(ref State state)
		{
			// The shared state object is taken by reference, so the flags set here and by the
			// worker threads are seen by the owning window.
			_State = state;

			// set property TRUE since are in "connecting" state
			_State._Online = true;
			_State._FileListComplete = false;

			if (_State._Debug)
			{
				try
				{
					// When debugging, the trace goes to is_log.txt in the current directory.
					// Failing to create it only loses the log.
					Trace.Listeners.Add(new TextWriterTraceListener(System.IO.File.Create("is_log.txt")));
				}
				catch
				{
					//ignore.  Don't assume any store/drive availability, so we could possibly throw an exception
				}
				Trace.WriteLine("");
				Trace.WriteLine("Starting tracing in Connecting.cs...:  Activate()");
				Trace.AutoFlush = true;
			}

			// if Interactive URL was passed -->  don't need to call discovery URL
			if (_State._InteractiveURL != null && _State._InteractiveURL.Length > 0)
			{
				// get start time
				m_dtStartTime = System.DateTime.Now;

				// create a thread to build a list of files while we're finding URL to launch to
				ThreadPool.QueueUserWorkItem(new WaitCallback(FileListThread), this);   

				// start timer which will look to see if HAVE URL and FILE LIST - fire Transition when both complete
				m_timer.Start();

			}
			// not interactive URL --> do discovery stuff
			else
			{
				// get start time
				m_dtStartTime = System.DateTime.Now;

				// create a thread to get the WEB URL -->  do this in case we aren't connected, so we don't hang;
				// it starts the file list thread once discovery has set the size limit the list is checked against
				ThreadPool.QueueUserWorkItem(new WaitCallback(DiscoveryThread), this);   

				// start timer which will look to see if HAVE URL and FILE LIST - fire Transition when both complete
				m_timer.Start();				
			}

		}

		/// <summary>
		/// Runs every 3 seconds on the UI thread. It stops itself while checking so that a slow
		/// Transition handler is not re-entered, and restarts only when the next page is not ready
		/// yet.
		/// </summary>
		private void m_timer_Tick(object sender, EventArgs e)
		{
			Trace.WriteLineIf(_State._Debug, "::Enter m_timer_tick");

			//turn the timer off while we check things out
			m_timer.Stop();

			// we are online and got a good URL and we have a file list -->  proceed to Online page and display User Interface
			if ((_State._Connected == true && _State._FileListComplete == true) || _State._StatusURL.Length > 0)
			{
				Trace.WriteLineIf(_State._Debug, "::Exit m_timer_tick -->  We have URL and Filelist -->  Transition to online page");
				TransEventArgs t = new TransEventArgs(Transitions.connectingNext, false, _State._Path, "");
				Transition(this, t);
			}
			// don't have good URL or file list yet -->  run timer again
			else
			{ 
				m_timer.Start();
			}

		}


		/// <summary>
		/// Runs on a thread-pool thread. The list-complete flag is set only on success, so on
		/// failure the timer never advances and the cancel transition fired here takes over.
		/// </summary>
		private void GetFileList()
		{
			Trace.WriteLineIf(_State._Debug, "::Enter GetFileList");

			// create file list and compute hash key
			if (!(CreateFileList(_State._ItemTray)))
			{
				Trace.WriteLineIf(_State._Debug, "::Exit GetFileList --> RETURN FALSE"); 

				// transition to main menu
				TransEventArgs t = new TransEventArgs(Transitions.connectingCancel, true, "", "");
				// fire transition
				Transition(this, t);
				return;
			}

			// we got the file list
			_State._FileListComplete = true;

			Trace.WriteLineIf(_State._Debug, "::Exit GetFileList --> RETURN ");	
		}

		#endregion

		#region worker threads

		/// <summary>
		/// Runs on a thread-pool thread. Every failure path marks the state offline, shows a
		/// message and fires the cancel transition itself, so callers may ignore the return value.
		/// </summary>
		private bool GetWebPageStartURL()
		{
			Trace.WriteLineIf(_State._Debug, "::Enter GetWebPageStartURL");

			if ((_State._DiscoveryURL == null) || (_State._DiscoveryURL.Length == 0))
			{
				Trace.WriteLineIf(_State._Debug, "::::  No discovery file path --> user was missing config or defaults file");

				Resources resource = new Resources();
				String msg = resource.StringResourceManager.GetString("ErrorInstallation") + "  " + resource.StringResourceManager.GetString("ErrorFileProblem2");
				String title = resource.StringResourceManager.GetString("ErrorTitle");

				_State._Online = false;

				MessageDialog.Show( msg, title );			
				// transition to main menu
				TransEventArgs t = new TransEventArgs(Transitions.connectingCancel, true, "", "");

				// fire transition
				Transition(this, t);

				return false;
			}

			Stream objStream = null;
			bool bRetry = false;
			do
			{
				Trace.WriteLineIf(_State._Debug, "::::  Enter DO loop");
				try
				{
					Trace.WriteLineIf(_State._Debug,  "::::  Before WebRequest of " + _State._DiscoveryURL.ToString() + "&lang=" + _State._Language.ToString());
					// The language is appended with "&", so the configured discovery URL must
					// already carry a query string.
					WebRequest myWebRequest = WebRequest.Create(_State._DiscoveryURL + "&lang=" + _State._Language);
					myWebRequest.Proxy = WebProxy.GetDefaultProxy();
					// Wait up to 20000 ms, which is 20 seconds, for the response. Running this off
					// the UI thread keeps the screen responsive while it waits.
					myWebRequest.Timeout = 20000;
					objStream = myWebRequest.GetResponse().GetResponseStream();
					Trace.WriteLineIf(_State._Debug, "::::  After WebRequest.Create" + myWebRequest);				
				}
				catch (System.Exception err)
				{
					Trace.WriteLineIf(_State._Debug, "****  Exception = " + err.ToString());

					Resources resource = new Resources();
					String msg = resource.StringResourceManager.GetString("ErrorNoDiscovery");
					String title = resource.StringResourceManager.GetString("ErrorTitle");
					MessageDialog.Show( msg, title );
			
					_State._Online = false;
					// transition to main menu
					TransEventArgs t = new TransEventArgs(Transitions.connectingCancel, true, "", "");
					Transition(this, t);

					return false;
				}
			}
			while (bRetry == true);
			Trace.WriteLineIf(_State._Debug, "::::  Exit DO loop");


			XmlDocument DiscoveryDoc = new XmlDocument();
			// No resolver is set, so the response document cannot pull in external DTDs or
			// entities.
			DiscoveryDoc.XmlResolver = null;
			
			try
			{
				DiscoveryDoc.Load(objStream);
				_State._DiscoveryStatus = DiscoveryDoc.SelectSingleNode("/serviceInstance/status").InnerText;
				// Only these three spellings count as success. Any other status, including "OK "
				// with a space, is read as a redirect to the status URL, and a missing url
				// attribute throws into the catch below.
				if (!(_State._DiscoveryStatus == "OK") && !(_State._DiscoveryStatus == "Ok") && !(_State._DiscoveryStatus == "ok"))
				{
					XmlAttributeCollection coll = DiscoveryDoc.SelectSingleNode("serviceInstance/status").Attributes;
					XmlAttribute curNode = (XmlAttribute)coll.GetNamedItem("url");
					_State._StatusURL = curNode.Value;
				}
				else
				{
					_State._InteractiveURL = DiscoveryDoc.SelectSingleNode("/serviceInstance/interactiveURL").InnerText;
				}
			}
			catch
			{
				Resources resource = new Resources();
				String msg = resource.StringResourceManager.GetString("ErrorNoDiscovery");
				String title = resource.StringResourceManager.GetString("ErrorTitle");
				MessageDialog.Show( msg, title );
		
				_State._Online = false;
				// transition to main menu
				TransEventArgs t = new TransEventArgs(Transitions.connectingCancel, true, "", "");
				// fire transition
				Transition(this, t);

				return false;
			}
			finally
			{
				objStream.Close();
			}

			// look for Maximum allowed file size
			try
			{
				// The size limit is optional. If the node is absent, the previous value of
				// _MaxFileSize is kept.
				_State._MaxFileSize = DiscoveryDoc.SelectSingleNode("/serviceInstance/MaxUploadFileSize").InnerText;
			}
			catch
			{
				// ignore errors
			}

			// Connected is set only when an interactive URL was found. A non-OK status leaves it
			// false and relies on the status URL test in the timer.
			if (_State._InteractiveURL != null && _State._InteractiveURL.Length > 0)
			{
				_State._Connected = true;
			}

			Trace.WriteLineIf(_State._Debug, "::Exit GetWebPageStartURL");

			return true;
		}

		/// <summary>
		/// Thread function to bring up WEB URL -->  so launch doesn't hang if online
		/// </summary>
		private static void DiscoveryThread(Object objState)
		{
			Connecting myPane = (Connecting)objState;
			if (myPane.GetWebPageStartURL())
			{
				// create a thread to build a list of files now that discovery has set the size limit
				ThreadPool.QueueUserWorkItem(new WaitCallback(FileListThread), myPane);   
			}
		}

		private static void FileListThread(Object objState)
		{
			Connecting myPane = (Connecting)objState;
			myPane.GetFileList();
		}

		/// <summary>
		/// Creates an array with each file/view that is to be recipe'd/uploaded to the service.
		/// Also computes the MD5 hash each.
		/// </summary>
		/// <param name="tray">The image tray</param>
		private bool CreateFileList(ItemTray tray)
		{
			Trace.WriteLineIf(_State._Debug, "::Enter CreateFileList");

			AssetBase item = null;
			String tmpDir = "";
			XmlDocument fileProperties = new XmlDocument();
			String theName = "";
			String nextfileName = "";
			String extension = "";
			LEAD.Drawing.Image inImage;
			LEAD.Drawing.Image outImage;
			bool bNoError = false;

			Resources resource = new Resources();

			try
			{
				item = tray.FirstItem();
			}
			catch
			{
				String msg = resource.StringResourceManager.GetString("RetryMessage3");
				String title = resource.StringResourceManager.GetString("ErrorTitle");
				MessageDialog.Show( msg, title );
				return false;
			}


			// determine if want to convert the file or pass up to service untouched
			String toConvert = ConvertToJPEG();

			// see if can use temp directory for converted files
			try
			{
				PathFind tmpPath = new PathFind();
				tmpDir = tmpPath.GetLocalAppDataDir() + "\\hpqistmp\\";
				Directory.CreateDirectory(tmpDir);
			}
			catch (System.Exception err)
			{
				Trace.WriteLineIf(_State._Debug, "****  Exception (Couldn't create tmp directory --> don't convert files) = " + err.ToString());
				// Without a temp directory nothing can be written, so conversion is turned off for
				// the whole list.
				toConvert = "true";
			}
			
			try
			{
				fileProperties.LoadXml("<FileList></FileList>");
			}
			catch (System.Exception err)
			{
				Trace.WriteLineIf(_State._Debug, "****  Exception (can't create xml doc) = " + err.ToString());

				String msg = resource.StringResourceManager.GetString("ErrorGeneric");
				String title = resource.StringResourceManager.GetString("ErrorTitle");
				MessageDialog.Show( msg, title );

				return false;
			}

			// while still images
			while (item != null)
			{
				Trace.WriteLineIf(_State._Debug, "::::  Enter WHILE Loop -->  loop over each image to create list");
				try
				{
					extension = Path.GetExtension(item.PathName);
					theName = item.PathName;

					// don't convert video files
					if (String.Compare (extension, ".mpg", true) != 0)
					{
						// if the user had the wrong case in the filename, LEAD will not find it, even if the metadata find it...
						theName = GetCorrectPath(theName);

						// rotate the file according to the EXIF metadata
						theName = RotateImageIfNecessary(theName, tmpDir);

						nextfileName = Path.GetFileName(theName);

						// see if we're supposed to convert, so if format error, will pass up to server
						if (toConvert.Equals("false"))
						{
							// if the file is an image and we are not converting
							inImage = LEAD.Drawing.Image.FromFile(theName);
							// Both names refer to the same image object, so each branch below
							// disposes the same instance twice.
							outImage = inImage;

							// app didn't like Gif, Emf, Wmf, MemoryBmp, Tga, Png, ExifTiff
							if (inImage.RawFormat == LEAD.Drawing.Imaging.ImageFormat.Bmp ||
								inImage.RawFormat == LEAD.Drawing.Imaging.ImageFormat.EmfDual ||
								inImage.RawFormat == LEAD.Drawing.Imaging.ImageFormat.EmfPlus ||
								inImage.RawFormat == LEAD.Drawing.Imaging.ImageFormat.Dib ||
								(uint)inImage.RawFormat == 138  /* ImageFormat.Exif*/ ||
								(uint)inImage.RawFormat == 167  /* ImageFormat.FAX */ ||
								inImage.RawFormat == LEAD.Drawing.Imaging.ImageFormat.Gif ||
								(uint)inImage.RawFormat == 140 /* ImageFormat.IFF */ ||
								(uint)inImage.RawFormat == 155 /* ImageFormat.MacPaint */ ||
								(uint)inImage.RawFormat == 166 /* ImageFormat.MetafileBuilder */ ||
								(uint)inImage.RawFormat == 139 /* ImageFormat.PCD */ ||
								inImage.RawFormat == LEAD.Drawing.Imaging.ImageFormat.Pcx ||
								inImage.RawFormat == LEAD.Drawing.Imaging.ImageFormat.Pct ||
								inImage.RawFormat == LEAD.Drawing.Imaging.ImageFormat.Png ||
								inImage.RawFormat == LEAD.Drawing.Imaging.ImageFormat.Psd ||
								(uint)inImage.RawFormat == 88 ||
								(uint)inImage.RawFormat == 95 ||
								(uint)inImage.RawFormat == 141 /* ImageFormat.RLE */ ||
								(uint)inImage.RawFormat == 274 /* ImageFormat.Tga */ ||
								(uint)inImage.RawFormat == 275 /* ImageFormat.Tga16 */ ||
								(uint)inImage.RawFormat == 273 /* ImageFormat.Tga1 */ ||
								(uint)inImage.RawFormat == 269 /* ImageFormat.Tga24 */ ||
								(uint)inImage.RawFormat == 270 /* ImageFormat.Tga32 */ ||
								(uint)inImage.RawFormat == 272 /* ImageFormat.Tga8 */ ||
								(uint)inImage.RawFormat == 271 /* ImageFormat.Tga8RLE */ ||
								(uint)inImage.RawFormat == 276 /* ImageFormat.Tiff */ ||
								inImage.RawFormat == LEAD.Drawing.Imaging.ImageFormat.TiffLzw ||
								inImage.RawFormat == LEAD.Drawing.Imaging.ImageFormat.Wmf ||
								inImage.RawFormat == LEAD.Drawing.Imaging.ImageFormat.MemoryBmp)
							{
								// if have duplicate filename --> prepend a number that doesn't exist in the tmp dir yet
								String file = "";
								// A counter is appended to the name until an unused temp file is
								// found. For example, "a.png" becomes "a.png0.jpg", then
								// "a.png1.jpg" if that already exists.
								int ii = 0;
								do
								{
									file = nextfileName + ii.ToString() + ".jpg";
									theName = tmpDir + file;
									ii++;
								} while (File.Exists(theName));

								// use this for recipe/packaging code
								nextfileName = file;
					
								// convert the image to a JPEG and save to tmp directory
								try
								{
									Trace.WriteLineIf(_State._Debug, "::::  Convert to Jpeg & save " + theName + " to temp dir");
									outImage.Save(theName, LEAD.Drawing.Imaging.ImageFormat.Jpeg);
								}
								catch
								{
									// don't convert video formats or those that LEAD doesn't support
									Trace.WriteLineIf(_State._Debug, "::::  Couldn't convert - use original " + theName.ToString());
									// If saving fails, the untouched file is used. Note that this
									// is the item's own path, not the rotated copy.
									theName = item.PathName;
								}
								finally
								{
									// release images after use
									outImage.Dispose();
									inImage.Dispose();
								}
							}
							else
							{
								outImage.Dispose();
								inImage.Dispose();
							}
						}
					}
				}
				catch (System.Exception err)
				{
					// passuper
					Trace.WriteLineIf(_State._Debug, "****  Exception (Invalid file type - pass up to server to handle.) = " + err.ToString());
				}
				
				try
				{
					// check for filesize limitation
					FileInfo fileInfo = new FileInfo(theName);

					// Convert to Int32 string
					Int32 maxSize = Convert.ToInt32(_State._MaxFileSize);
					Trace.WriteLineIf(_State._Debug, "::::  File size is :  " + fileInfo.Length);

					// The limit comes from the service's MaxUploadFileSize text; Convert.ToInt32
					// throws on non-numeric text, and the catch below then reports a general file
					// problem for this item instead of adding it. A file exactly at the limit is
					// refused, since the test is greater-or-equal.
					if (fileInfo.Length >= maxSize)
					{		
						// The limit is shown to the user in decimal megabytes with integer
						// division, so 2500000 bytes reports as 2 and anything under 1000000
						// reports as 0.
						Int32 maxMB = maxSize / 1000000;
						String tooBigError = String.Format( resource.StringResourceManager.GetString("ErrorFileSizeTooBig"), nextfileName, maxMB.ToString() );

						String fileProblem = resource.StringResourceManager.GetString("ErrorFileProblemTitle");
						MessageDialog.Show( tooBigError, fileProblem );
					}
					else
					{
					// Creating the filelist
						Trace.WriteLineIf(_State._Debug, "::::  Create filelist XML Entry");

						XmlNode newNode;

						newNode = fileProperties.SelectSingleNode("/FileList");
						newNode = newNode.AppendChild(fileProperties.CreateElement("FileProperties"));

						XmlNode newChild = newNode.AppendChild(fileProperties.CreateElement("FileHash"));


						// calculate hash
						Trace.WriteLineIf(_State._Debug, "::::  Enter MD5 Hash Computation");
			
						//compute data hash
						FileStream fs = new FileStream(theName, FileMode.Open, FileAccess.Read);
						MD5 md5CryptProv = new MD5CryptoServiceProvider();

						byte[] bytesHashValue = md5CryptProv.ComputeHash(fs);
						fs.Close();

						// convert Hash to String so easy to parse on server
						String hashStr = "";
						for (int i=0; i<bytesHashValue.Length; i++)
						{
							// Each hash byte is written as two upper-case hex digits, so an MD5
							// hash always gives a 32-character string.
							hashStr += bytesHashValue[i].ToString("X2");
						}

						Trace.WriteLineIf(_State._Debug, "::::  Exit MD5 Hash Computation");

					// Now add nodes to filelist
						newChild.AppendChild(fileProperties.CreateTextNode(hashStr));

						// it may be nested but the name basically is unique...no metadata decoder needed...the ID is considered the viewType.
						XmlElement curElem = fileProperties.CreateElement("ViewName");
						curElem.InnerText = "original";
						newNode.AppendChild(curElem);
						newChild = newNode.AppendChild(fileProperties.CreateElement("FileName"));
						newChild = newChild.AppendChild(fileProperties.CreateTextNode(theName));

					// make it into a URI encoded string for transfer
						theName = HttpUtility.UrlEncode(theName, Encoding.UTF8);

						newChild.InnerText = theName;

						Trace.WriteLineIf(_State._Debug, "::::  Add " + theName.ToString() + " to filelist");

						bNoError = true;
					}
				}
				catch (System.Exception err)
				{

					// before passupper
					Trace.WriteLineIf(_State._Debug, "****  Exception = " + err.ToString());

					String fileGeneralError = String.Format( resource.StringResourceManager.GetString("ErrorFileProblem1"), nextfileName );

					String fileProblem = resource.StringResourceManager.GetString("ErrorFileProblemTitle");
					MessageDialog.Show( fileGeneralError, fileProblem );
				}

				// get next item
				item = tray.NextItem();
				Trace.WriteLineIf(_State._Debug, "::::  Exit WHILE Loop -->  looping to next image");
			}

			// save the file list as member data
			_State._FileList = fileProperties;

			Trace.WriteLineIf(_State._Debug, "::Exit CreateFileList");
			// This is true when at least one file made it into the list. Files that were too big
			// or failed are left out after their message, and the caller cancels only when none
			// succeeded.
			return bNoError;
		}	

		/// <summary>
		/// Returns the dontConvert text from the user or default config file, or "false" when the
		/// file or the node cannot be read.
		/// </summary>
		private String ConvertToJPEG()
		{
			Trace.WriteLineIf(_State._Debug, "::Enter ConvertToJPEG");

			String toConvert = "false";
			String userConfig = null;

			try
			{
				// 1) Is User's config file there??
				userConfig = _State.GetConfigOrDefaultFile();

				// User's file is there - load and parse
				XmlDocument ConfigDoc = new XmlDocument();
				ConfigDoc.Load(userConfig);

				// File conversion is the only thing we look for in the user config file
				try
				{					
					toConvert = ConfigDoc.SelectSingleNode("instantShareConfig/userSettings/dontConvert").InnerText;
				} 
				catch
				{
					// assume we are converting files up to server if something bad happens - this is in a catch where don't have recipe
					toConvert = "false";
				} 

				Trace.WriteLineIf(_State._Debug, "::Exit ConvertToJPEG");
				// we are done if the user config file was there and parsed...
				return toConvert;
			}
			catch (System.Exception err)
			{
				Trace.WriteLineIf(_State._Debug, "::::  Exception = " + err.ToString());
				return toConvert;
			}
		}

		//function to determine if the image needs to be rotated and what angle we should rotate (demand rotations are a 90 degree angle)
		//we can use the EXIF decoder to get the needed info, use ILEAD to perform the actual rotation 
		//then we set the metadata with the new view perspective and save a new version of the image
		private string RotateImageIfNecessary(string filePath, string tmpDir)
		{
			LEAD.Drawing.Image image = null;
			ViewPerspRotate rotateAngle = ViewPerspRotate.NoRotate; // Degrees to rotate if needed

			string origFileName = "";
			string fileName = filePath;			
			
			try
			{
				image = new LEAD.Drawing.Bitmap(filePath);
				origFileName = Path.GetFileName(filePath);
				//Get the view perspective tag from the metadata
				Codecs imageCodec = new Codecs();
				imageCodec.GetInfo(filePath, 0, LEAD.Drawing.Imaging.Codecs.Codecs.GetInfoFlagsConstants.LoadBasicInfo );
				ViewPerspective viewPersp = imageCodec.InfoViewPerspective;
				int viewPerspAsInt = (int) viewPersp;

				/*The EXIF/TIFF spec is a little  cryptic on how se must interpret the orientation values.
				 * The identifiers that can be set are not insistent with each other (surprise!).
				 * For example when viewing an image in a standard Windows image viewer application:
				 * photo's that are taken in landscape mode start with an orientation of Right-Top
				 * photos that are taken in portrait mode start with an orientation of Top-Right
				 * Obviously both types need to be rotated 90 degrees, but their identifiers are different 
				 * and will alter how the 90degree rotation is applied.
				 *
				 * Notes about landscape rotation:  (determining the needed rotatiom to correct image is independent of the applciation used to take the picture)
				 * 1) Rotation in the metadata is initialized to "2" - right top side then we must rotate 90 degrees
				 * 2) If we rotate 90 degrees and the image is still not correctly aligned then we must rotate 180 degrees
				 * 3) If we rotate 180 degrees and the image is still not correctly aligned then we must rotate 270 degrees
				 * 4) If we rotate 270 degrees and the image is still not correctly aligned then we must rotate 360 degrees to achieve the default
				 *
				 * Notes about portrait orienation
				 * 1) Rotation in the metadata is initialized to "4" - bottom left side then we must rotate 270 degrees
				 * 2) If we rotate 270 degrees and the image is still not correctly aligned then we must rotate 180 degrees
				 * 3) If we rotate 180 degrees and the image is still not correctly aligned then we must rotate 90 degrees
				 * 4) If we rotate 90 degrees and the image is still not correctly aligned then we don't need to rotate the image
				 * 
				 * 
				 *         
				 *          --> We can see a distinct pattern here. We always have 4 orientations/settings. However, the initial state 
				 *              of the meta data can be one of two settings (2 or 4).  The 4 settings can be achieved by first rotating 
				 *              90 degrees, then rotating 90 degrees from this point, then rotate 90 degrees again, then we reach 
				 *              the starting point - default/unroated <-- of the image.   Once the initial rotation is determined to be 
				 *              either rotate to the left or right a simple 90 degree rotation is all that is need in every case to orient 
				 *              the image properly.  
				 */

				string info = string.Empty;
				switch (viewPerspAsInt)
				{
					case 0:
						info = "No Orientation";
						rotateAngle = ViewPerspRotate.NoRotate;
						break;

					case 1: 
						info = "normal (Top Left)";
						rotateAngle = ViewPerspRotate.NoRotate;
						break;

					case 2:
						info = "Top Right";
						// Landscape, right side up to begin with
						rotateAngle = ViewPerspRotate.Rotate90;
						break;

					case 3:
						info = "Bottom Right";
						// Landscape, up side down to begin with
						rotateAngle = ViewPerspRotate.Rotate90;
						break;

					case 4:
						info = "Bottom Left";
						// Portrait to start with
						rotateAngle = ViewPerspRotate.Rotate270;
						break;

					case 5:
						info = "Left Top";
						// Left Top is not rotated; only the values listed as rotations are acted
						// on.
						rotateAngle = ViewPerspRotate.NoRotate;
						break;

					case 6:
						info = "Right Top";
						// Landscape, right side up to begin with
						rotateAngle = ViewPerspRotate.Rotate90;
						break;

					case 7:
						info = "Right Bottom";
						// Landscape, up side down to begin with
						rotateAngle = ViewPerspRotate.Rotate90;
						break;

					case 8:
						info = "Left Bottom";
						// Portrait to start with
						rotateAngle = ViewPerspRotate.Rotate270;
						break;

					default:
						rotateAngle = ViewPerspRotate.NoRotate;
						break;
				}

				// determine if the image needs to be rotated and what angle we should rotate

				// Is demand rotation needed

				bool bRotate = false;
				// Both Rotate90 and Rotate270 lead to the same save below. The angle itself is not
				// passed on; only whether to rewrite the file.
				switch (rotateAngle)
				{
					case ViewPerspRotate.Rotate90:
					case ViewPerspRotate.Rotate270:
						bRotate = true;
						break;
					default:
						bRotate = false;
						break;
				}

				
				Trace.WriteLineIf(_State._Debug, "::Enter RotateImage");
				Trace.WriteLine(info, " ViewPersp is ");
				if (bRotate)
				{
					MetadataManagerFactory metadataManagerFactory = null;
					// The factory is always null at this point, so both factories are created on
					// every rotation.
					if (metadataManagerFactory == null)
					{
						metadataManagerFactory = new MetadataManagerFactory();
						new MetadataFactory().CreateInstance();		
					}

					IMetadataManager metadataManager = metadataManagerFactory.CreateInstance( filePath );

					try
					{
						string tmpFileName = "";
						// This drops the last four characters, which assumes a three-letter
						// extension such as ".jpg". A name like "x.jpeg" would keep "x.".
						origFileName = origFileName.Remove(origFileName.Length - 4, 4);
						int i = 0;
						do
						{
							tmpFileName = origFileName + i.ToString() + ".jpg";
							filePath = tmpDir + tmpFileName;
							i++;
						} while (File.Exists(filePath));

						metadataManager.Save(image, filePath, (uint)LEAD.Drawing.Imaging.ImageFormat.Jpeg, (uint)PropertySettings.Standard, Size.Empty,  1.0F );

						// We release the bitmap IMMEDIATELY after use
						image.Dispose();
					}
					catch( System.Exception err)
					{
						Trace.WriteLine( err.Message, "Error saving image" );
						return fileName;		// if save couldn't happen return the original filename
					}

					Trace.WriteLine( filePath, "Image saved as " );
				}
				return filePath;

			}
			catch
			{
				return fileName;
			}
			finally
			{
				if (image != null)
				{
					image.Dispose();
				}
			}
		}

		/// <summary>
		/// If LEAD reports an invalid path for a file that does exist, the 8.3 short name is tried
		/// instead. The short name is returned only when that load works; otherwise the given path
		/// is returned.
		/// </summary>
		private String GetCorrectPath(String pathName)
		{
			LEAD.Drawing.Bitmap img = null;
			Codecs codec = null;
			bool imgRead = false;
			String path = pathName;
			try
			{
				codec = new Codecs();
				img = new LEAD.Drawing.Bitmap();

				// This loads only a trial of the first page, which proves the path works without
				// decoding the whole image.
				codec.Load(img, pathName, LEAD.Drawing.Imaging.PixelFormat.Undefined, 1, 1);
				imgRead = true;
			}
			catch (LEAD.Exception err)
			{
				if (File.Exists(pathName) && err.Code == LEAD.Err.InvalidPath)
				{
					try
					{
						path = LegacyPaths.GetShortFilename(pathName, false);
						codec.Load(img, path, LEAD.Drawing.Imaging.PixelFormat.Undefined, 1, 1);
						imgRead = true;
					}
					catch {}
				}
			}
			catch 
			{ 
			}
			finally
			{
				if (codec != null)
				{
					codec.Dispose();
				}

				if (img != null)
				{
					img.Dispose();
					img = null;
				}
			}

			if (imgRead)
			{
				return path;
			}
			else
			{
				return pathName;
			}

		}

		#endregion worker threads

		#region ISkinnable Members
		/// <summary>
		/// OnSkinChanged
		/// </summary>
		private void OnSkinChanged(object sender, EventArgs e)
		{
			GallerySkin skin = (GallerySkin) sender;
			// The sender is cast before the null test, so only a non-null GallerySkin sender is
			// forwarded, and only when it has a skin name.
			if(sender != null && skin.currentSkinName != String.Empty)
				OnSkinChanged(skin);

		}
		/// <summary>
		/// On Skin changed
		/// </summary>
		public void OnSkinChanged(GallerySkin skin)
		{
			// The stored skin is replaced only by a named, different skin, but the given skin is
			// applied in every case.
			if (_ISSkin.currentSkinName != skin.currentSkinName && skin.currentSkinName != String.Empty)
			{
				_ISSkin = skin;
			}
			ChangeSkin(skin);
		}

		/// <summary>
		/// Change Skin
		/// </summary>
		public void ChangeSkin(GallerySkin mySkin)
		{
			mySkin.setAttributesForAllChildcontrols("WorkAreaScheme", this);
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				GallerySkin.SkinChanged -= new SkinChangedHandler(OnSkinChanged);
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._ConnectLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _ConnectLabel
			// 
			this._ConnectLabel.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._ConnectLabel.Location = new System.Drawing.Point(72, 152);
			this._ConnectLabel.Name = "_ConnectLabel";
			this._ConnectLabel.Size = new System.Drawing.Size(472, 32);
			this._ConnectLabel.TabIndex = 0;
			this._ConnectLabel.Text = "label1";
			this._ConnectLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// Connecting
			// 
			this.Controls.Add(this._ConnectLabel);
			this.Name = "Connecting";
			this.Size = new System.Drawing.Size(611, 373);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
