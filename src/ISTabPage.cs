/*
 * Base for the InstantShare tab pages: each instance creates its own string resource object, and
 * both Activate overloads do nothing, so a derived page overrides the one it needs.
 */
using System.Windows.Forms;


using IXVEVO.CUE.Windows.Controls.LimitedL10N ;

namespace IXVEVO.CUE.Gallery.InstantShare
{	
	//	/// <summary>
	//	/// This is the base class for any Gallery Tab Page
	//	/// </summary>
	public class ISTabPage : System.Windows.Forms.UserControl
	{	

		public IXVEVO.CUE.Gallery.InstantShareResources.Resources _isResources = new IXVEVO.CUE.Gallery.InstantShareResources.Resources();
		public ISTabPage()
		{									
		}
		
		public virtual void Activate()
		{			
		}
		public virtual void Activate(ref SessionObject so )
		{			
		}
		public virtual void Activate(ref State state)
		{
		}
		
	}
}
