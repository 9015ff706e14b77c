/*
 * Names where the client install location is kept in the registry: the HKLM root, the Install
 * subkey under BentleyDesktopClient, and the Location value.
 */
using Microsoft.Win32;

namespace Bentley.Connect.Client.API
{
    public static class ClientReg
    {
        public static RegistryKey AppRegKey {
            get { return Registry.LocalMachine; }
        }

        public static string InstallSubKey
        {
            get { return @"Software\Bentley\BentleyDesktopClient\Install"; }
        }

        public static string LocationValue
        {
            get { return "Location"; } 
        }
    }
}
