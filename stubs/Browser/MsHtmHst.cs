// Stand-in for the document-host interop types of the web browser control (plain stand-in): the
// document's custom-host entry point and the UI handler it calls before showing a context menu.
namespace Interop.MsHtmHst
{
	/// <summary>
	/// Screen point handed to the UI handler with a context-menu request.
	/// </summary>
	public struct tagPOINT
	{
		public int x;
		public int y;
	}

	/// <summary>
	/// Host callbacks the renderer asks before it acts on its own.
	/// </summary>
	public interface IDocHostUIHandler
	{
		/// <summary>
		/// Called before the renderer shows its context menu at the screen point ppt. Returning
		/// 0 (S_OK) means the host has dealt with it and the renderer shows no menu; 1 (S_FALSE)
		/// lets the renderer show its own menu.
		/// </summary>
		int ShowContextMenu(uint dwID, ref tagPOINT ppt, object pcmdtReserved, object pdispReserved);
	}

	/// <summary>
	/// Implemented by the renderer's document: installs the host's UI handler for the browser
	/// that shows the document (it stays in force for the pages shown later).
	/// </summary>
	public interface ICustomDoc
	{
		void SetUIHandler(IDocHostUIHandler pUIHandler);
	}
}
