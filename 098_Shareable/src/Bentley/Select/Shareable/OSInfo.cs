using System;
using Microsoft.Win32;

namespace Bentley.Select.Shareable
{
    /// <summary>
    /// Describes the operating system for process-information logs.
    /// </summary>
    public static class OSInfo
    {
        /// <summary>Version number as "major.minor.build.revision"; Windows 10 and Server 2016 start with "10.0.".</summary>
        public static string OSVersion => Environment.OSVersion.Version.ToString();

        /// <summary>Major version: 5 for Windows XP, 6 for Vista to 8.1, 10 for Windows 10.</summary>
        public static int OSMajorVersion => Environment.OSVersion.Version.Major;

        public static string GetOSName()
        {
            OperatingSystem os = Environment.OSVersion;
            if (os.Platform != PlatformID.Win32NT)
                return os.VersionString;
            Version v = os.Version;
            if (v.Major >= 10) return "Windows 10";
            if (v.Major == 6)
                switch (v.Minor)
                {
                    case 0: return "Windows Vista";
                    case 1: return "Windows 7";
                    case 2: return "Windows 8";
                    default: return "Windows 8.1";
                }
            if (v.Major == 5) return "Windows XP";
            return os.VersionString;
        }

        /// <summary>"Client" or "Server" on Windows; empty where the system doesn't say.</summary>
        public static string GetOSProductType()
        {
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    return Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "InstallationType", "") as string ?? "";
            }
            catch (Exception)
            {
            }
            return "";
        }

        public static string GetOSServicePack() => Environment.OSVersion.ServicePack;

        public static string GetPlatform() => Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit";

        public static bool Is64BitOperatingSystem() => Environment.Is64BitOperatingSystem;
    }
}
