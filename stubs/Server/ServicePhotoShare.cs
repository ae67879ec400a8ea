// Stand-in for the sharing server client's ServicePhotoShare (small working replacement): the
// e-mail job that InstantShareServerAPI.QueueJob delivers.
using System;

namespace IXVEVO.InstantShare
{
	/// <summary>
	/// The e-mail of one job. To holds the addresses separated by commas; EmailStyle "html" asks
	/// for an HTML body.
	/// </summary>
	public class ServicePhotoShare
	{
		public string From = "";
		public string To = "";
		public string Subject = "";
		public string Message = "";
		public string EmailStyle = "";
		public string DeviceType = "";
		public int ServiceType;
	}
}
