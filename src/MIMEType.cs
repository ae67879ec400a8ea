/*
 * Maps a file extension to a MIME type from a fixed table of common image, video and audio types.
 * For other extensions it falls back to the Content Type value of the extension's key under the
 * registry's classes root. The type is judged from the extension alone; file contents are never
 * read.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	/// <summary>
	/// Utility functions to extract MIME-Type for the attachment.
	/// Heuristic file extentions used to guess the appropriate type
	/// instead of reading the file itself to determine its format.
	/// </summary>
	public class MIMEType
	{
		public MIMEType()
		{
		}
		
		/// <summary>
		/// Retrieves extension information from the user's registry.
		/// If extension does not exist, returns "".
		/// </summary>
		/// <param name="extension">Extension to retrieve MIME-Type for.
		/// Assumes format "\.\w{3,4}"
		/// </param>
		/// <returns>MIME-Type from user's registry on success, "" otherwise.</returns>
		public static string GetMimeFromRegistry(string extension) 
		{
			try
			{
				// fetch the extension from the registry and get the MIME Type
				RegistryKey RootKey = Registry.ClassesRoot;

				// Subkeys of the classes root are named with their leading dot, so the extension
				// must include it, as in ".png".
				using (RegistryKey MimeKey = RootKey.OpenSubKey(extension))
				{
					if (MimeKey == null)
					{
						return "";
					}

					// If the key exists but has no Content Type value, GetValue returns null, and so
					// does this method.
					return (String) MimeKey.GetValue("Content Type");
				}
			}
			catch
			{
				// Any registry error, such as a denied read, gives an empty string.
				return "";
			}
		}

		/// <summary>
		/// Given a file extension, returns an appropriate MIME-Type.
		/// NOTE: Heuristic values based on complete file name extension.
		/// If extension is a single part of file.type.instance,
		/// cannot distinguish format unless content is examined.
		/// Queries user's registry for extensions not on hard-coded list.
		/// </summary>
		/// <param name="extension">File extension to base MIME-Type.</param>
		/// <returns>Appropriate MIME-Type.</returns>
		public static string GetMimeFromExtension(string extension)
		{
			// Hard-coded de facto standards.
			string MimeType = "";
			// Matching is exact and case-sensitive, so ".JPG" or "jpg" skips the table and goes to
			// the registry.
			switch( extension )
			{
				case ".jpg" :
				case ".jpeg":
					MimeType = "image/jpeg";
					break;
				case ".tif" :
				case ".tiff":
					MimeType = "image/tiff";
					break;
				case ".bmp":
					MimeType = "image/bmp";
					break;
				case ".gif":
					MimeType = "image/gif";
					break;
				case ".png":
					MimeType = "image/png";
					break;
				case ".fpx":
					MimeType = "image/fpx";
					break;
				case ".dcx":
					MimeType = "image/dcx";
					break;
				case ".pcx":
					MimeType = "image/pcx";
					break;
				case ".mpg" :
				case ".mpeg":
					MimeType = "video/mpeg";
					break;
				case ".mov":
				case ".qt" :
					MimeType = "video/quicktime";
					break;
				case ".avi":
					MimeType = "video/avi";
					break;
				case ".wav":
					MimeType = "audio/wav";
					break;
				default:
					// Consult user's registry it is an installed file type
					MimeType = MIMEType.GetMimeFromRegistry(extension);
					break;
			}
			return MimeType;
		}
	}
}
