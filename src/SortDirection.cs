/*
 * Declares a two-value enum for sort order.
 */
namespace IXVEVO.CUE.Gallery.InstantShare
{
    using System.Drawing.Imaging;
    using System.Net.Mail;
    using System.Net.NetworkInformation;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;
}

namespace IXVEVO.CUE.Gallery.InstantShare
{
    public enum SortDirection
    {
        /// <summary>
        /// Ascending is 0, so an unassigned SortDirection defaults to Ascending.
        /// </summary>
        Ascending = 0,
        Descending = 1
    }
}
