/*
 * Finds the license service's installation folder from a value in the local-machine registry and
 * builds full paths to three executables inside that folder. Each path method combines the folder
 * returned by GetInstallLocation with a fixed file name. On an exception, it logs the error and
 * throws the exception again.
 */
using Microsoft.Win32;
using Common.Logging;
using System;
using System.IO;

namespace Bentley.Licensing.Common
{
    public class LicenseServiceInfo
    {
        private static ILog s_logger = LogManager.GetLogger<LicenseServiceInfo>();
        
        public static String GetInstallLocation()
        {
            s_logger.Trace("Finding installation location...");
            try
            {
                using (var serialKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Bentley\LicenseService\Install"))
                {
                    // A missing registry key gives a null serialKey, and the null-conditional then
                    // yields null data. An absent key, an absent value and a non-string value
                    // therefore all reach the null return below.
                    var data = serialKey?.GetValue("Location") as String;
                    if (string.IsNullOrEmpty(data))
                    {
                        s_logger.Error("Installation location does not exist.");
                        return null;
                    }
                    else
                    {
                        return data;
                    }
                }
            }
            catch (Exception ex)
            {
                s_logger.Error("Could not determine installation location: " + ex.ToString());
                // Callers see the exception after it has been logged here, so a registry access
                // failure is not turned into a null result.
                throw ex;
            }
        }

        public static String GetLicenseToolPath()
        {
            s_logger.Trace("Finding license tool path...");
            try
            {
                // When GetInstallLocation returns null, Path.Combine throws ArgumentNullException,
                // which is logged and thrown again, so callers get an exception rather than a null
                // path.
                var data = Path.Combine(GetInstallLocation(), "Bentley.Licensing.LicenseTool.exe");
                return data;
            }
            catch (Exception ex)
            {
                s_logger.Error("Could not determine license tool path: " + ex.ToString());
                throw ex;
            }
        }

        public static String GetActivationWizardPath()
        {
            s_logger.Trace("Finding license tool path...");
            try
            {
                // Built the same way as the license tool path, with only the file name changed.
                var data = Path.Combine(GetInstallLocation(), "Bentley.Licensing.ActivationWizard.exe");
                return data;
            }
            catch (Exception ex)
            {
                s_logger.Error("Could not determine license tool path: " + ex.ToString());
                throw ex;
            }
        }

        public static String GetFeatureLevelSelectorPath()
        {
            s_logger.Trace("Finding license tool path...");
            try
            {
                // For an install location of D:\Svc, this yields
                // D:\Svc\Bentley.Licensing.FeatureLevelSelector.exe.
                var data = Path.Combine(GetInstallLocation(), "Bentley.Licensing.FeatureLevelSelector.exe");
                return data;
            }
            catch (Exception ex)
            {
                s_logger.Error("Could not determine license tool path: " + ex.ToString());
                throw ex;
            }
        }
    }
}
