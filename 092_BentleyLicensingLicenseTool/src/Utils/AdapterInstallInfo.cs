/*
 * Reads an executable path from a fixed key in the 32-bit view of the local-machine registry and
 * records whether a file exists there. All work happens in the private constructor, which is
 * reached only through Instance. A missing key or any exception is logged, not thrown.
 */
using Microsoft.Win32;
using Common.Logging;
using System.IO;

namespace Bentley.Licensing.LicenseTool.Utils
{
    internal class AdapterInstallInfo
    {
        private static string REGISTRY_ROOT_KEY = @"SOFTWARE\Bentley\LicenseClientShim\LICFileUpdater";
        private static readonly ILog s_logger = LogManager.GetLogger<AdapterInstallInfo>();

        public string PathToExe { get; private set; }

        public bool IsInstalled { get; private set; }

        private AdapterInstallInfo()
        {
            s_logger.Trace($"Constructing AdapterInstallInfo");

            try
            {
                // The 32-bit view is opened explicitly, so a 64-bit process reads the same key as
                // a 32-bit one.
                using (RegistryKey regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    using (var regKey2 = regKey.OpenSubKey(REGISTRY_ROOT_KEY))
                    {
                        if (regKey2 == null)
                        {
                            s_logger.Error($"Error attempting to open {REGISTRY_ROOT_KEY}");
                            PathToExe = "";
                            IsInstalled = false;
                            return;
                        }

                        // A missing "Path" value gives null, and File.Exists then returns false. A
                        // non-string value throws, and the catch leaves both properties at null
                        // and false.
                        PathToExe = (string)regKey2.GetValue("Path");
                        IsInstalled = File.Exists(PathToExe);

                        s_logger.Info($"Path to AdapterUpdateWizard:  {PathToExe}");
                        s_logger.Info($"Is installed?: {IsInstalled}");
                    }
                }
            }
            catch (System.Exception excep)
            {
                s_logger.Error($"Exception thrown constructing AdapterInstallInfo class: \n{excep}");
            }
        }

        /// <summary>
        /// Builds a new object each call, so the registry is read again every time.
        /// </summary>
        public static AdapterInstallInfo Instance()
        {
            return new AdapterInstallInfo();
        }
    }
}
