/*
 * A struct used only as a holder for constant HTML help page file names, with no instance state.
 */
namespace IXVEVO.CUE.Gallery.InstantShare
{
    public struct ISHelpFiles
    {
        public const string ShowDestinations = "GTShowDestinations.htm";
        public const string ComposeEmail = "GTComposeEmail.htm";
        public const string CreateDestination = "GTCreateEditShortcut.htm";
        public const string EditDestination = "GTEditShortcut.htm";
        public const string Preferences = "GTPreferences.htm";
    }
}
