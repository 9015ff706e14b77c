// Stand-in for the licence server client (LicenseClient over the licence server's native client library,
// which no part holds). There is no licence server here, so it always refuses: no product is ever
// configured and no licence is ever granted. Called members only.
namespace Bentley.SelectServer.Client
{
    /// <summary>
    /// Client of the licence server.
    /// </summary>
    public static class LicenseClient
    {
        /// <summary>Minutes a server licence lasts before it has to be renewed.</summary>
        public const int LICCLIENT_DURATION_Server = 15;

        /// <summary>Minutes a desktop licence lasts before it has to be renewed.</summary>
        public const int LICCLIENT_DURATION_Desktop = 15;

        /// <summary>Whether a licence server and activation key are configured for the product: never here.</summary>
        public static bool IsConfigured(int productId, string version, string serverName)
        {
            return false;
        }

        /// <summary>Checks out a server licence for the product: always refused.</summary>
        public static LicenseStatus StartServerLicense(int productId, string version, int duration,
            string userName, string computerName, string featureString, string serverName)
        {
            return LicenseStatus.Error;
        }

        /// <summary>The machine's architecture (machine information, no licence).</summary>
        public static Architecture GetComputerArchitecture()
        {
            return System.Environment.Is64BitOperatingSystem ? Architecture.X64 : Architecture.X86;
        }

        public static string GetOSVersion()
        {
            return System.Environment.OSVersion.VersionString;
        }

        public static string GetComputerName()
        {
            return System.Environment.MachineName;
        }

        /// <summary>The machine's identifier: its /etc/machine-id off Windows, else empty.</summary>
        public static string GetComputerSID(string computerName)
        {
            try { return System.IO.File.ReadAllText("/etc/machine-id").Trim(); }
            catch (System.Exception) { return string.Empty; }
        }

        /// <summary>Checks out a desktop licence for the product: always refused.</summary>
        public static LicenseStatus StartDesktopLicense(int productId, string version, int duration, string featureString)
        {
            return LicenseStatus.Error;
        }
    }
}
