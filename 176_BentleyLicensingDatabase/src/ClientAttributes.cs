/*
 * Builds client-environment strings through three independent static methods: the OS version from
 * the native version call, falling back to the managed OS version on any exception, and the file
 * version and processor architecture of the executing assembly's on-disk file.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;

namespace Bentley.Licensing.Database
{
    class ClientAttributes
    {
        public static string GetOSVersion()
        {
            try
            {
                // Get operating system version
                OSVERSIONINFOEX osVersionInfo = new OSVERSIONINFOEX();
                // The structure size must be set before the call, since the native API reads it to
                // know which structure layout it was given.
                osVersionInfo.dwOSVersionInfoSize = 284u;
                NativeMethods.RtlGetVersion(ref osVersionInfo);
                // Major 10, minor 0, build 19045, platform 2 gives "10.0.19045.2".
                return String.Format("{0}.{1}.{2}.{3}", osVersionInfo.dwMajorVersion, osVersionInfo.dwMinorVersion, osVersionInfo.dwBuildNumber, osVersionInfo.dwPlatformId);
            }
            catch (Exception)
            {
                return Environment.OSVersion.VersionString;
            }
        }

        public static string GetAssemblyVersion()
        {
            // Get assembly version
            var assemblyVersionInfo = FileVersionInfo.GetVersionInfo(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            return String.Format("{0}.{1}.{2}.{3}", assemblyVersionInfo.FileMajorPart, assemblyVersionInfo.FileMinorPart, assemblyVersionInfo.FileBuildPart, assemblyVersionInfo.FilePrivatePart);
        }

        public static string GetAssemblyArchitecture()
        {
            // Get assembly architecture
            var assemblyName = AssemblyName.GetAssemblyName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            // Both Amd64 and IA64 report "X64"; any other value, such as X86 or MSIL, returns its
            // enum name.
            if (assemblyName.ProcessorArchitecture == ProcessorArchitecture.Amd64 || assemblyName.ProcessorArchitecture == ProcessorArchitecture.IA64)
                return "X64";
            else
                return assemblyName.ProcessorArchitecture.ToString();
        }
    }
}
