using System;
using System.IO;
using Microsoft.Win32;
using Common.Logging;
using Bentley.Licensing.Common;

namespace Bentley.Licensing.Client.API.Utils
    {
    /// <summary>
    /// Class LicenseServiceInfo.
    /// </summary>
    public class LicenseServiceInfo
        {
        private static ILog s_logger = new ApiLogger();

        /// <summary>
        /// Gets the install location.
        /// </summary>
        /// <returns>System.String, or null if the value is not in the registry.</returns>
        /// <exception cref="System.Exception">Could not read the install location from the registry</exception>
        public static string GetInstallLocation()
            {
            s_logger.Trace("Finding installation location...");
            try
                {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Bentley\LicenseService\Install", false))
                    {
                    string installLocation = key?.GetValue("Location") as string;
                    if (string.IsNullOrEmpty(installLocation))
                        {
                        s_logger.Error("Installation location does not exist.");
                        return null;
                        }

                    return installLocation;
                    }
                }
            catch (Exception ex)
                {
                s_logger.Error("Could not determine installation location: " + ex.ToString());
                // "throw ex" resets the stack trace to this method. The original trace survives
                // only in the log text.
                throw ex;
                }
            }

/// <summary>
/// Gets the CC install location.
/// </summary>
/// <returns>System.String, or null if the value is not in the registry.</returns>
/// <exception cref="System.Exception">Could not read the install location from the registry</exception>
        public static string GetCCInstallLocation()
            {
            s_logger.Trace("Finding CC installation location...");
            try
                {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Bentley\BentleyDesktopClient\Install", false))
                    {
                    string installLocation = key?.GetValue("Location") as string;
                    if (string.IsNullOrEmpty(installLocation))
                        {
                        s_logger.Error("Installation location does not exist.");
                        return null;
                        }

                    return installLocation;
                    }
                }
            catch (Exception ex)
                {
                s_logger.Error("Could not determine installation location: " + ex.ToString());
                throw ex;
                }
            }

        /// <summary>
        /// Gets the license tool path.
        /// </summary>
        /// <returns>System.String.</returns>
        /// <exception cref="System.Exception">Could not determine license tool path: + exception</exception>
        public static string GetLicenseToolPath()
            {
            s_logger.Trace("Finding license tool path...");
            try
                {
                // If the install location is null, Path.Combine throws ArgumentNullException,
                // which is logged and rethrown from here.
                string toolPath = Path.Combine(GetInstallLocation(), @"Bentley.Licensing.LicenseTool.exe");

                return toolPath;
                }
            catch (Exception ex)
                {
                s_logger.Error("Could not determine license tool path: " + ex.ToString());
                throw ex;
                }
            }

        /// <summary>
        /// Gets the activation wizard path.
        /// </summary>
        /// <returns>System.String.</returns>
        /// <exception cref="System.Exception">Could not determine license tool path: + exception</exception>
        public static string GetActivationWizardPath()
            {
            s_logger.Trace("Finding license tool path...");
            try
                {
                // Fails the same way as GetLicenseToolPath when the install location is unknown.
                string toolPath = Path.Combine(GetInstallLocation(), @"Bentley.Licensing.ActivationWizard.exe");

                return toolPath;
                }
            catch (Exception ex)
                {
                s_logger.Error("Could not determine license tool path: " + ex.ToString());
                throw ex;
                }
            }

        /// <summary>
        /// Gets the feature level selector path.
        /// </summary>
        /// <returns>System.String.</returns>
        /// <exception cref="System.Exception">Could not determine license tool path: + exception</exception>
        public static string GetFeatureLevelSelectorPath()
            {
            s_logger.Trace("Finding license tool path...");
            try
                {
                // Fails the same way as GetLicenseToolPath when the install location is unknown.
                string toolPath = Path.Combine(GetInstallLocation(), @"Bentley.Licensing.FeatureLevelSelector.exe");

                return toolPath;
                }
            catch (Exception ex)
                {
                s_logger.Error("Could not determine license tool path: " + ex.ToString());
                throw ex;
                }
            }
        }
    }
