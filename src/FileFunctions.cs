/*
 * Checks files chosen for upload against the current service's allowed MIME types and size limit,
 * optionally converts them to JPEG copies in a per-user temp folder, and writes the proxy setting
 * into the shared defaults file. The constructor creates the temp folder. SetServiceTypeLimits and
 * SetConvertOption must run before ValidFile, because it reads the type list, the size limit and
 * _ConvertOptionSet that they fill in. ValidFile calls ConvertToJPEG, which sets the shared
 * _ValidFile result to 1 when it succeeds. Configuration reads go through GetDefaultConfigFile,
 * which seeds a per-user copy from the shared defaults on first use.
 */
namespace IXVEVO.CUE.Gallery.InstantShare
{
	using System;
	using System.Xml;
	using System.IO;                      // for FileStream
	using System.Windows.Forms;
	using System.Diagnostics;
	using System.Drawing;
	using IXVEVO.CUE.Gallery.InstantShareResources;
	using IXVEVO.InstantShare;
	using Microsoft.Win32;
	using IXVEVO.CUE.Windows.Controls.LimitedL10N;
	using IXVEVO.CUE.Windows.Controls.OneVoice;

	public class FileFunctions
	{
		// language resource class
		public Resources _isResources = new Resources();
	
		/// <summary>
		/// Per-user configuration file in the user local app data folder, created by copying
		/// _DefaultFile there on first use.
		/// </summary>
		private const string _ConfigFile = "hpis_config.xml";
		/// <summary>
		/// Shared defaults file in the session's shared data folder; it seeds the per-user copy and
		/// is the file GetSetProxy rewrites.
		/// </summary>
		private const string _DefaultFile = "hpis_defaults.xml";

		// LEAD error code on which loading is retried with the short file name
		private const int LeadShortPathRetryError = -10;

		/// <summary>
		/// Allowed MIME types for the current service, split from its comma-separated list; null
		/// until SetServiceTypeLimits succeeds.
		/// </summary>
		private string[]  _StrFileTypes;
		/// <summary>
		/// Byte limit from the matching service entry; ValidFile rejects larger files, and the
		/// value stays 0 until SetServiceTypeLimits succeeds.
		/// </summary>
		private uint	  _MaxUploadFileSize = 0;
		private SessionObject _SessionObject;
		/// <summary>
		/// Ends in a backslash when set, because ConvertToJPEG appends file names directly; empty
		/// if the folder couldn't be created.
		/// </summary>
		private string	  _TmpDir = "";
		private int       _ValidFile = -1;	// -1=false, 0=valid&not jpg, 1=valid&jpg, 2=valid video type
	
		/// <summary>
		/// Filled in by SetConvertOption from the per-user config; ValidFile converts images only
		/// when this is true.
		/// </summary>
		public bool _ConvertOptionSet = false;
		/// <summary>
		/// Static, so it is shared by every FileFunctions object; each ConvertToJPEG call disposes
		/// it and puts a new instance in its place.
		/// </summary>
		private static LEAD.Drawing.Imaging.Codecs.Codecs _LEADCodec;

		// declare enumeration for specifying rotation of image
		private enum ViewPerspRotate
		{
			NoRotate,
			Rotate90,
			Rotate180,
			Rotate270,
		};

		/// <summary>
		/// Keeps the session and creates the temp folder at once, so ConvertToJPEG has somewhere to
		/// write.
		/// </summary>
		public FileFunctions(ref SessionObject so)
		{
			_SessionObject = so;
			SetTmpDirectory();
		}




		/// <summary>
		/// Builds "address:port" from the internet settings, writes it into the proxyServer element
		/// of the shared defaults file, then hands the same value to hpisapi. If either part is
		/// null or blank after trimming, an empty string is written, which clears the setting; for
		/// example " proxy " and "8080" give "proxy:8080". Nothing happens when the defaults file
		/// doesn't exist.
		/// </summary>
		public void GetSetProxy(IXVEVO.InstantShare.InstantShareServerAPI hpisapi)
		{
			string ProxyAddr = IXVEVO.CUE.Gallery.Interfaces.InternetSettingsData.ProxyAddress;
			string ProxyPort = IXVEVO.CUE.Gallery.Interfaces.InternetSettingsData.ProxyPort;
			if (ProxyAddr == null || ProxyPort == null)
			{
				ProxyAddr = "";
				ProxyPort = "";
			}

			ProxyAddr= ProxyAddr.Trim();
			ProxyPort= ProxyPort.Trim();

			string ProxyServer="";
			if (ProxyAddr!="" && ProxyPort!="")
			{
				ProxyServer = ProxyAddr + ":" + ProxyPort;
			}

			string CurrentConfigFile = this._SessionObject._SharedDataDir + "\\" + _DefaultFile;
			if (File.Exists(CurrentConfigFile)) 
			{
				try 
				{
					// The attributes are readonly, so turn them off so we can save out changes.
					File.SetAttributes(CurrentConfigFile,(~(FileAttributes.ReadOnly)) & File.GetAttributes(CurrentConfigFile));
					XmlDocument xmlDoc = new XmlDocument();
					// A null resolver keeps Load from fetching any external DTD or entity that the
					// file refers to.
					xmlDoc.XmlResolver = null;
					xmlDoc.Load(CurrentConfigFile);
					// Throws if the element is absent, which jumps to the catch before anything is
					// saved.
					xmlDoc.SelectSingleNode("instantShareConfig/proxyServer").InnerText = ProxyServer;
					xmlDoc.Save(CurrentConfigFile);

					// Set Back To ReadOnly
					File.SetAttributes(CurrentConfigFile,(FileAttributes.ReadOnly | File.GetAttributes(CurrentConfigFile)));

					// Now tell the Instant Share API
					hpisapi.ProxyServer=ProxyServer;


				} 
				catch (Exception e)
				{
					// Any exception in the block skips both restoring the read-only flag and the
					// API update, so hpisapi keeps its previous proxy.
					System.Diagnostics.Trace.WriteLine("Exception in GetSetProxy() " + e.Message);
				}
			}
		}


		/* This function sets the temporary folder name */
		public void SetTmpDirectory()
		{
			Trace.WriteLine("FileFunctions:  SetTmpDirectory");
			try 
			{
				_TmpDir = this._SessionObject._UserLocalAppDataDir + "\\" + "hpqistmp" + "\\";
				Directory.CreateDirectory(_TmpDir);	// creates a new, empty dir; if already exists, does nothing
				Trace.WriteLine("WebBrowser:  SetTmpDirectory -->  directory created");
			}
			catch (Exception e)
			{
				Trace.WriteLine("****  Exception (Couldn't create tmp directory) = " + e.ToString());
				// With an empty value, ConvertToJPEG builds its output path from the bare file
				// name alone.
				_TmpDir = "";
			}
		}

		/// <summary>
		/// SetServiceTypeLimits -- sets the service dependent variables for the current service
		///  variables set:
		///  _StrFileTypes;
		///  _MaxUploadFileSize
		/// </summary>
		/// <returns>True if successful, false if not</returns>
		public bool SetServiceTypeLimits() 
		{
			Trace.WriteLine("FileFunctions:  SetServiceTypeLimits");
			Trace.WriteLine("_ServiceType = " + _SessionObject._Type.ToString());
			ServiceInfo[] svcList = _SessionObject._HPISAPI.ServiceList;
			
			char[] delim = {','};

			int i=0;
			try 
			{
				do 
				{
					if (svcList[i].ServiceType == _SessionObject._Type) 
					{
                        _MaxUploadFileSize = svcList[i].MaxUploadFileSize;
						_StrFileTypes = svcList[i].FileTypes.Split(delim);

						return true;
					}
					i++;
				} while (svcList[i] != null);
			}
			catch
			{
				Trace.WriteLine("ServiceType didn't match one in the list");
				Trace.WriteLine("Cancel and return to Destinations page");
			}
			return false;
		}

		/// <summary>
		/// SetConvertOption -- is user preference to convert images to jpegFormat
		/// </summary>
		public void SetConvertOption()
		{
			Trace.WriteLine("::Enter ConvertOptionSet?");
			string ret = "false";
			try 
			{
				// uses the last "override" file if one exists
				string CurrentConfigFile = GetDefaultConfigFile();

				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.Load(CurrentConfigFile);
				try 
				{
					// An absent element makes SelectSingleNode return null, so reading InnerText
					// throws and the inner catch treats the setting as false.
					ret = xmlDoc.SelectSingleNode("descendant::" + "instantShareConfig/Preferences/ConvertToJPEGFormat").InnerText;
				}
				catch	// SelectSingleNode may fail so we need to trap that occasion
				{
					ret = "false";
				}
				Trace.WriteLine("::Exit ConvertOptionSet --> return:  " + ret.ToString() );
				
				if (string.Compare(ret, "true", true) == 0)
				{
					_ConvertOptionSet = true;
				}
				else
				{
					_ConvertOptionSet = false;
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine("::::  Exception = " + e.ToString());
				_ConvertOptionSet = false;
			}
		}

		/// <summary>
		/// Converts indicated image file into a *.jpg file in the user's temp directory
		/// Choose filename that doesn't already exist in _TmpDir
		/// if required, adds increasing numbers to the end of the file until a unique one is found
		/// Couldn't do all of this in one request since the first thing the convert method does
		/// is overwrite file if it already exists, which would be a disaster.  So we check for 
		/// this first
		/// See also ValidFile()
		/// </summary>
		/// <param name="filePath"></param>
		/// <returns></returns>
		public string ConvertToJPEG(string filePath)
		{
			Trace.WriteLine("ConvertToJPEG: filepath = " + filePath);
			if (_LEADCodec != null)
			{
				_LEADCodec.Dispose();
			}
			_LEADCodec = new LEAD.Drawing.Imaging.Codecs.Codecs();

			string fileName;

			string origFilePath = filePath;
			string tmpPath;

			fileName = Path.GetFileName(filePath);
			Trace.WriteLine("ConvertToJPEG:  fileName = " + fileName);
			tmpPath = fileName + ".jpg";
			filePath = _TmpDir + tmpPath;

			int i = 0;
			// For "a.png" the candidates are "a.png.jpg", then "a.png0.jpg", "a.png1.jpg" and so
			// on; the original extension stays in the name.
			while (File.Exists(filePath)) 
			{
				tmpPath = fileName + i.ToString() + ".jpg";
				filePath = _TmpDir + tmpPath;
				i++;
			}

			try 
			{
				Trace.WriteLine("::::  Convert to Jpeg & save " + filePath + " to temp dir");
				using (LEAD.Drawing.Image srcImg = LEAD.Drawing.Image.FromFile(origFilePath))
				{
					_LEADCodec.Save(srcImg, filePath, LEAD.Drawing.Imaging.ImageFormat.JPEG, LEAD.Drawing.Imaging.PixelFormat.Format24bppRGB, LEAD.Drawing.Imaging.Codecs.Codecs.SaveModifyConstants.OverwriteExistingFile);
				}
				_ValidFile = 1;
			}
			catch (Exception e)
			{
				Trace.WriteLine("::::  Couldn't convert - use original " + filePath.ToString());
				Trace.WriteLine("::::  Exception:  " + e.Message);
				// just return it unmodified
				filePath = origFilePath;
			}
			return filePath;
		}

		/// <summary>
		/// Verify that the file is one of our "approved types"
		/// </summary>
		/// <param name="filePath">File Path to the file that is to be verified</param>
		/// <returns>-1 if it is not a valid type or cannot be used, 
		///           0 if it is a valid non-jpg file type, 
		///           1 if it is a valid jpg file type, 
		///           2 if it is a valid video file</returns>
		public int ValidFile(ref string filePath)
		{
			Trace.WriteLine("ValidFile:  Check file type against valid file types for this service");
			bool forceJpg = false;
			string mimeType = "";
			_ValidFile = -1;
			try 
			{
				// A name with no dot makes LastIndexOf return -1, so Substring throws and the
				// catch reports the file as unusable.
				string ext = filePath.Substring(filePath.LastIndexOf(".")).ToLower().ToString();
				Trace.WriteLine("ValidFile:  filePath = " + filePath + "   file extension (from filename) = " + ext);
				mimeType = MIMEType.GetMimeFromExtension(ext);
				Trace.WriteLine("ValidFile:  mimeType = " + mimeType);
				// The loop stops at the match only once "image/jpeg" has been seen, so forceJpg
				// holds whether the service takes JPEG, wherever it is listed.
				for (int i=0; i < _StrFileTypes.Length; i++) 
				{
					if (string.Compare(_StrFileTypes[i], "image/jpeg") == 0) 
					{
						forceJpg = true;
						Trace.WriteLine("ValidFile:  JPG is a valid type for this service");
					}
					if (string.Compare(mimeType, _StrFileTypes[i], true) == 0) 
					{
						if (string.Compare(mimeType, "image/jpeg") == 0) 
						{
							_ValidFile = 1;
							Trace.WriteLine("ValidFile: file valid & is a jpg");
						} 
						else if (mimeType.IndexOf("video") >= 0) 
						{
							_ValidFile = 2;
							Trace.WriteLine("ValidFile: file is valid and video");
						} 
                        else 
						{
							_ValidFile = 0;
							Trace.WriteLine("ValidFile: file is valid but not a JPG or VIDEO file");
						}
						if (forceJpg)
						{
							break;
						}
					}
				}
			
				// Runs for unmatched (-1) and valid non-JPEG (0) files; a successful conversion
				// sets _ValidFile to 1, so an unmatched PNG can still pass when the service
				// accepts JPEG.
				if (_ValidFile < 1 && _ConvertOptionSet) 
				{
					if (forceJpg && mimeType.IndexOf("video") == -1) 
					{
						filePath = ConvertToJPEG(filePath);
					}
				}


				if (_ValidFile < 0) // meaning file is not valid - do not use
				{
					Trace.WriteLine("ValidFile:  _ValidFile < 0");
					
					MessageDialog.Show(_isResources.StringResourceManager.GetString("Shrek-ErrorInvalidImageFormat") + "\n  " + filePath, 
						_isResources.StringResourceManager.GetString("ErrorFileProblemTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);

					return -1;
				}

				// make sure the file size is within boundaries
				FileInfo fInf = new FileInfo(filePath);

				// Measures whichever file filePath now names, so a converted file is checked after
				// conversion.
				if (fInf.Length > _MaxUploadFileSize) 
				{
					// Whole megabytes of 1,000,000 bytes, rounded down; for example, a
					// 5,500,000-byte limit is shown as 5.
					int MB = (int)_MaxUploadFileSize/1000000;

					String msg;
                    msg = string.Format(_isResources.StringResourceManager.GetString("Shrek-MessagePhotoTooBig"), MB.ToString())
                        + "\n\n" + filePath;

                    String caption = _isResources.StringResourceManager.GetString("Shrek-ErrorSizeExceeded");
					MessageDialog.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);

					return -1;
				}

				// make sure the file has a non-zero length
				if (fInf.Length <= 0) 
				{
					String msg = _isResources.StringResourceManager.GetString("upload.error.451") + "\n  " + fInf.Name;

					String caption = _isResources.StringResourceManager.GetString("ErrorFileProblemTitle");
					MessageDialog.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);

					return -1;
				}

				// Returns 0, 1 or 2; the caller also gets the possibly replaced path through the
				// ref parameter.
				return _ValidFile;
			}
			catch (Exception e)
			{
				Trace.WriteLine("ValidFile:  exception = " + e.Message);
				MessageDialog.Show(string.Format(_isResources.StringResourceManager.GetString("ErrorFileProblem1"), filePath),
					_isResources.StringResourceManager.GetString("ErrorFileProblemTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return -1;
			}
		}	//		end of ValidFile

		/// <summary>
		/// gets the path of the Default configuration file
		/// First, check application data dir (use existing file if found);
		///  if not, copy the defaults file to the appdata dir and return the result
		/// </summary>
		/// <returns></returns>
		public string GetDefaultConfigFile()
		{
			string path;
			path = _SessionObject._UserLocalAppDataDir;
			path += "\\";
			path += _ConfigFile;

			if (File.Exists(path))
			{
				return path;
			}
			else
			{
				File.Copy(_SessionObject._SharedDataDir + "\\" + _DefaultFile, path, false);
				File.SetAttributes(path, FileAttributes.ReadOnly);
				return path;
			}

		}	// end GetDefaultConfigFile()

		/// <summary>
		/// Checks whether the full path contains chars that LEAD can't handle
		/// (very rare conditions) and returns a path LEAD can load.
		/// </summary>
		/// <param name="pathName"></param>
		/// <returns></returns>
		public string GetCorrectPath(string pathName)
		{
			LEAD.Drawing.Bitmap bitmap = null;
			LEAD.Drawing.Imaging.Codecs.Codecs codecs = null;
			bool bOk = false;
			string returnPath = pathName;
			
			try
			{
				codecs = new LEAD.Drawing.Imaging.Codecs.Codecs();
				bitmap = new LEAD.Drawing.Bitmap();

				codecs.Load(bitmap, pathName,LEAD.Drawing.Imaging.PixelFormat.Format24bppRGB, 1, 1);
				bOk = true;
			}
			catch(LEAD.Exception le)
			{
				//Bummer.. No joy opening with unicode file name. 
				if(File.Exists(pathName) && (int)le.Code == LeadShortPathRetryError)
				{
					try
					{
						returnPath = IXVEVO.CUE.IO.PathUtilities.LegacyPaths.GetShortFilename(pathName, false);
						codecs.Load(bitmap, returnPath, LEAD.Drawing.Imaging.PixelFormat.Format24bppRGB, 1, 1);
						bOk = true;
					}
					catch
					{
					}
				}
			}
			catch(Exception )
			{
			}
			finally
			{
				if(codecs != null)
				{
					codecs.Dispose();
				}
				if(bitmap != null)
				{
					bitmap.Dispose();
					bitmap = null;
				}
			}

			if(bOk)
				return returnPath;
			else
				return pathName;
		}

		///	<summary>
		///	Checks exif file for orientation hint.
		///	If hint says the file needs to be rotated, will rotate the image in the exif file, saving to a *.jpg file in the TmpDir
		///	
		/// Does not handle upside - down pics.  They are unusual
		/// </summary>
		///	<param name="filePath">File to be inspected for rotation.</param>
		///	<param name="tmpDir">Temporary file to receive any rotated file.</param>
		/// <returns>original file name if no rotation needed and rotated image name if rotation needed; failure, return the original name</returns>

		private string RotateImageIfNecessary(string filePath, string tmpDir)
		{
			ViewPerspRotate rotateValue = ViewPerspRotate.NoRotate;
			LEAD.Drawing.Image img = null;
			string imgfile ="";
			string strReturnFilePath = filePath;

			try 
			{
				//Load the image.
				img = new LEAD.Drawing.Bitmap(filePath);		// changes image rotation in memory, not in saved file
				imgfile = Path.GetFileName(filePath);

				LEAD.Drawing.Imaging.Codecs.Codecs codecs = new LEAD.Drawing.Imaging.Codecs.Codecs();
				codecs.GetInfo(filePath, 0, LEAD.Drawing.Imaging.Codecs.Codecs.GetInfoFlagsConstants.BasicInfoOnly);
				LEAD.Drawing.Drawing2D.ViewPerspective persp = codecs.InfoViewPerspective;
				
				int vpspec = (int) persp;
				string vpString = string.Empty;
				// Values 2, 3, 6 and 7 map to Rotate90 and 4 and 8 to Rotate270; 0, 1, 5 and any
				// unlisted value stay NoRotate, and Rotate180 is never chosen.
				switch (vpspec) 
				{
					case 0:
						vpString = "No Orientation";
						break;
					case 1:
						vpString = "normal (Top Left)";
						rotateValue = ViewPerspRotate.NoRotate;
						break;
					case 2:
						vpString = "Top Right";
						rotateValue =  ViewPerspRotate.Rotate90;
						break;
					case 3:
						vpString = "Bottom Right";
						rotateValue =  ViewPerspRotate.Rotate90;
						break;
					case 4:
						vpString = "Bottom Left";
						rotateValue = ViewPerspRotate.Rotate270;
						break;
					case 5:
						vpString = "Left Top";
						rotateValue = ViewPerspRotate.NoRotate;
						break;
					case 6:
						vpString = "Right Top";
						rotateValue =  ViewPerspRotate.Rotate90;
						break;
					case 7:
						vpString = "Right Bottom";
						rotateValue =  ViewPerspRotate.Rotate90;
						break;
					case 8:
						vpString = "Left Bottom";
						rotateValue =  ViewPerspRotate.Rotate270;
						break;
				}

				// determine the proper action.
				bool bRotate = false;
				switch (rotateValue) 
				{
					case ViewPerspRotate.NoRotate:
						break;
					case ViewPerspRotate.Rotate90:
						bRotate = true;
						break;
					case ViewPerspRotate.Rotate180:		// don't need 180s
						break;
					case ViewPerspRotate.Rotate270:
						bRotate = true;
						break;
				}

				System.Diagnostics.Trace.WriteLine("::Enter RotateImage");
				System.Diagnostics.Trace.WriteLine (vpString , " ViewPersp is ");
				// rotate the image if necessary
				if (bRotate) 
				{			
					IXVEVO.CUE.Imaging.MetadataManagerFactory managerFactory = new IXVEVO.CUE.Imaging.MetadataManagerFactory();
					IXVEVO.CUE.Imaging.MetadataFactory metadataFactory = new IXVEVO.CUE.Imaging.MetadataFactory();
					metadataFactory.CreateInstance();
					IXVEVO.CUE.Imaging.IMetadataManager metadataManager = managerFactory.CreateInstance(filePath);

					// JPEG, 24 bpp RGB, overwrite an existing file
					const int jpegFormat = 98;
					const int pixelFormat24bppRGB = 4194304;
					const int overwriteExistingFile = 1;

					try 
					{
						string newimgfile = "";
						// Drops the last four characters as the extension, so "IMG_1.jpg" becomes
						// "IMG_1" and the first candidate is "IMG_10.jpg". A name shorter than
						// four characters throws, and the original path is returned.
						imgfile = imgfile.Remove(imgfile.Length-4, 4);

                        int i = 0;
                           
						// Numbering always starts at 0 here, unlike ConvertToJPEG, which tries the
						// plain name first. tmpDir must end in a separator because names are
						// appended to it directly.
						do 
						{
							newimgfile = imgfile + i.ToString() + ".jpg";
							filePath = tmpDir + newimgfile;
							i += 1;
						} while (File.Exists(filePath));

						metadataManager.Save(img, filePath, jpegFormat, pixelFormat24bppRGB, System.Drawing.Size.Empty, overwriteExistingFile);
						img.Dispose();
					}
					catch (Exception ex) 
					{
						System.Diagnostics.Trace.WriteLine(ex.Message, "Error saving image");
						return strReturnFilePath;
					}
					System.Diagnostics.Trace.WriteLine(filePath, "Image saved as ");
					return filePath;		// image rotated
				}	// end if bRotate

				return strReturnFilePath;		// same file, image not rotated
			} 
			catch 
			{
				// return the original file name
			}
			finally
			{
				if (img != null)
				{
					img.Dispose();
				}
			}
			return strReturnFilePath;
		}	// end RotateImageIfNecessary
	}
}
