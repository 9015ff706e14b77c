using System.Windows.Forms;

namespace Bentley.DGNECPlugin
{
    /// <summary>
    /// The plug-in's key-in commands. The Items Browser form that its key-ins open is not shipped, so it is never
    /// shown here.
    /// </summary>
    public sealed class KeyinCommands
    {
        private static Form s_itemsBrowser;

        /// <summary>Whether the Items Browser is open.</summary>
        public static bool IsFormVisible
        {
            get { return null != s_itemsBrowser && s_itemsBrowser.Visible; }
        }
    }
}
