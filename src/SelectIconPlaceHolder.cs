/*
 * Creates a panel and a picture box together in the constructor, with the picture box nested in
 * the panel.
 */
namespace IXVEVO.CUE.Gallery.InstantShare
{
    /// <summary>
    /// Place holder for UI Controls of select icon dialog box.
    /// </summary>
    public class SelectIconPlaceHolder
    {
        public IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel picSelectIconForDestPanel;
        public IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox picSelectIconForDest;

        public SelectIconPlaceHolder()
        {
            picSelectIconForDestPanel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
            picSelectIconForDest = new IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox();
            // Only the picture box goes into the panel; the panel itself is not added to any
            // parent here.
            picSelectIconForDestPanel.Controls.Add(picSelectIconForDest);
        }
    }
}
