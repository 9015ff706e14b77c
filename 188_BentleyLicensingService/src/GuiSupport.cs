using System.Diagnostics;

namespace Bentley.Licensing.Service
{
    public class GuiSupport
    {
        /// <summary>
        /// Session 0 is the non-interactive services session, so no GUI is reported there.
        /// </summary>
        public static bool Enabled()
        {
            // If were a BMAP then Gui_ is never supported
            if (Bentley.Licensing.Common.MachineConfiguration.IsBMAP())
                return false;
            else
                return (Process.GetCurrentProcess().SessionId != 0);
        }
    }
}
