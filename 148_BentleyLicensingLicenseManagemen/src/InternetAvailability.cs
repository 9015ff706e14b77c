/*
 * Asks the Windows WinINet library, through platform invoke, whether the machine reports an
 * internet connection.
 */
using System.Runtime.InteropServices;

namespace Bentley.Licensing.LicenseManagement
{
    public class InternetAvailability
    {
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int description, int reservedValue);

        public static bool IsInternetAvailable()
        {
            int description;
            // The connection-flags output is discarded, and the reserved argument is passed as
            // zero.
            return InternetGetConnectedState(out description, 0);
        }
    }
}
