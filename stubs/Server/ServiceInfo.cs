// Stand-in for the sharing server client's ServiceInfo (small working replacement): one service
// of the catalogue that InstantShareServerAPI reads from its data file.
using System;
using System.Drawing;

namespace IXVEVO.InstantShare
{
	/// <summary>
	/// One service: its type number, names, texts, the MIME types it takes (comma-separated, no
	/// spaces, as FileFunctions.ValidFile splits them), its size limit in bytes and its icons.
	/// </summary>
	public class ServiceInfo
	{
		public int ServiceType;
		public int IntentType;
		public string ServiceName = "";
		public string ServiceShortName = "";
		public string ServiceTooltip = "";
		public string Description = "";
		public string FileTypes = "";
		public uint MaxUploadFileSize;
		public Image IconBmp;
		public Image LargeIconBmp;
	}
}
