/*
 * The host side of the online-service browser: WebBrowser installs it on the loaded document
 * through ICustomDoc.SetUIHandler, and the browser then asks it before showing a context menu. It
 * answers that the menu is handled, so none is shown and the service pages offer no navigation of
 * their own.
 */
using System.Diagnostics;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	public class UIHandler : Interop.MsHtmHst.IDocHostUIHandler
	{
		// the host has dealt with the request, so the browser does nothing more
		private const int S_OK = 0;

		public UIHandler()
		{
		}

		public int ShowContextMenu(uint dwID, ref Interop.MsHtmHst.tagPOINT ppt, object pcmdtReserved, object pdispReserved)
		{
			Trace.WriteLine("UIHandler:  ShowContextMenu");
			return S_OK;
		}
	}
}
