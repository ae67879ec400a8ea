/*
 * Declares three static Hashtable tables of codes; none is initialized here, so each stays null
 * until assigned.
 */
namespace IXVEVO.CUE.Gallery.InstantShare
{
    using System.Collections;
    using System.Drawing.Imaging;
    using System.Net.Mail;
    using System.Net.NetworkInformation;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;

    internal class InstantShareStrings
    {
        /// <summary>
        /// Hashtable keys and values are untyped objects, so readers must cast what they retrieve.
        /// </summary>
        internal static Hashtable InfoCodes;
        internal static Hashtable EMailerCodes;
        internal static Hashtable OtherCodes;
    }
}
