// Stand-in for the gallery host's image catalogue (plain stand-in): an id for each photo file, the caption kept
// for each photo, the recently used list, and the validator that tells the catalogue a file is gone. The
// catalogue lives in memory for the life of the host process.
using System;
using System.Collections;
using System.Diagnostics;

namespace IXVEVO.CUE.Gallery.ImageManager
{
	/// <summary>
	/// The catalogue. Ids are given out in order, one per file (paths compared without case, and
	/// '\\' and '/' as the same separator, as the callers join paths with either).
	/// </summary>
	public class ImageManager
	{
		// Two library versions name the same members differently; both sets of names are kept.
		public enum ImageTagRead
		{
			Caption = 0,
			ImageCaptionRead = Caption,
		}

		public enum ImageTagModify
		{
			Caption = 0,
			ImageCaptionModify = Caption,
		}

		public enum RecentlyListOperation
		{
			Add = 0,
			AddtoRecentlyUsedList = Add,
		}

		public enum RecentlyUsedTypes
		{
			UNKNOWN = 0,
			MostRecentlyUsed = 1,
		}

		private static Hashtable _Ids = new Hashtable(StringComparer.OrdinalIgnoreCase);
		private static Hashtable _Captions = new Hashtable();
		private static ArrayList _RecentlyUsed = new ArrayList();
		private static int _NextId = 1;
		private static object _Lock = new object();

		private ImageManager()
		{
		}

		/// <summary>
		/// The id of the photo file; a file not yet in the catalogue is added.
		/// </summary>
		public static int GetImageID(string path)
		{
			lock (_Lock)
			{
				object id = _Ids[Key(path)];
				if (id == null)
				{
					id = _NextId++;
					_Ids[Key(path)] = id;
				}
				return (int)id;
			}
		}

		/// <summary>
		/// The caption of the photo with the id, or null when it has none.
		/// </summary>
		public static object GetImageData(ImageTagRead tag, int id)
		{
			lock (_Lock)
			{
				return _Captions[id];
			}
		}

		public static void SetImageData(ImageTagModify tag, int id, string data)
		{
			Trace.WriteLine("ImageManager:  SetImageData " + id);
			lock (_Lock)
			{
				_Captions[id] = data;
			}
		}

		/// <summary>
		/// Puts the file at the top of the recently used list (once).
		/// </summary>
		public static void UpdateRecentlyUsed(RecentlyListOperation operation, RecentlyUsedTypes type, string path)
		{
			Trace.WriteLine("ImageManager:  UpdateRecentlyUsed " + path);
			lock (_Lock)
			{
				RemoveRecentlyUsed(path);
				_RecentlyUsed.Insert(0, path);
			}
		}

		/// <summary>
		/// The recently used list, most recent first.
		/// </summary>
		public static string[] GetRecentlyUsed()
		{
			lock (_Lock)
			{
				return (string[])_RecentlyUsed.ToArray(typeof(string));
			}
		}

		/// <summary>
		/// Forgets the file: its id, its caption and its place in the recently used list.
		/// </summary>
		internal static void RemoveImage(string path)
		{
			lock (_Lock)
			{
				object id = _Ids[Key(path)];
				if (id != null)
				{
					_Captions.Remove(id);
					_Ids.Remove(Key(path));
				}
				RemoveRecentlyUsed(path);
			}
		}

		private static string Key(string path)
		{
			return path.Replace('\\', '/');
		}

		private static void RemoveRecentlyUsed(string path)
		{
			for (int i = _RecentlyUsed.Count - 1; i >= 0; i--)
			{
				if (string.Compare(Key((string)_RecentlyUsed[i]), Key(path), StringComparison.OrdinalIgnoreCase) == 0)
				{
					_RecentlyUsed.RemoveAt(i);
				}
			}
		}
	}

	public enum CatalogValidatorOperation
	{
		DeleteItem,
	}

	/// <summary>
	/// Tells the catalogue about a change made to a photo file outside the gallery.
	/// </summary>
	public class CatalogValidator
	{
		public CatalogValidator()
		{
		}

		public void ValidateImage(CatalogValidatorOperation operation, string path)
		{
			Trace.WriteLine("CatalogValidator:  ValidateImage " + operation + " " + path);
			if (operation == CatalogValidatorOperation.DeleteItem)
			{
				ImageManager.RemoveImage(path);
			}
		}
	}
}
