/*
 * Resolves and caches machine-level licensing paths and checks the server-mode access key. Each
 * path getter reads its location once and throws if the directory or file does not exist.
 * Otherwise it keeps the result in a static field, so later calls skip both the lookup and the
 * check. RemoteFileExists probes a URI with an HTTP GET and turns every failure into false.
 * ServerModeWithInvalidAccessKey asks ServiceClientAPI for the access key, prompting at most once
 * per process, and reports whether server mode is on with no key.
 */
using Common.Logging;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Linq;
using System.Security;
using System.Windows;
using Bentley.Licensing.Client.API.V1.Interface;
using Bentley.Licensing.LicenseTool.ViewModels;

namespace Bentley.Licensing.LicenseTool.Utils
{
    internal static class CommonResources
    {
        /// <summary>
        /// Cached paths stay null until a lookup succeeds; a failed check throws and leaves the
        /// field null, so the next call tries again.
        /// </summary>
        private static string m_bentleyAppDataDirectory;
        private static string m_featureTrackingDirectory;
        private static string m_licensingDirectory;
        private static string m_licenseServiceDb;
        /// <summary>
        /// Set once the access key prompt has been shown and never reset, so the prompt appears at
        /// most once while this process runs.
        /// </summary>
        private static bool AccessKeyPromptShown;

        /// <summary>
        /// Last key read or accepted; the empty string means no key is known.
        /// </summary>
        private static string AccessKey = string.Empty;
        /// <summary>
        /// Re-entry guard: while true, a nested call skips the service query and answers from the
        /// stored AccessKey.
        /// </summary>
        private static bool AccessKeyCheckBeingPerformed = false;

        /// <summary>
        /// Method to find the Bentley data directory.
        /// </summary>
        /// <returns>Path of the application data directory.</returns>
        internal static string GetBentleyAppDataDirectory()
        {
            if (m_bentleyAppDataDirectory == null)
            {
                string bentleyAppDataDirectory = Licensing.Common.MachineConfiguration.DataPath;
                if (!System.IO.Directory.Exists(bentleyAppDataDirectory))
                {
                    throw new System.IO.DirectoryNotFoundException("Can't find Bentley application data directory. Expected at " + bentleyAppDataDirectory);
                }
                m_bentleyAppDataDirectory = bentleyAppDataDirectory;
            }

            return m_bentleyAppDataDirectory;
        }

        /// <summary>
        /// Method to find the feature tracking log directory path.
        /// </summary>
        /// <returns>path of the feature tracking log directory.</returns>
        internal static string GetFeatureTrackingDirectory()
        {
            if (m_featureTrackingDirectory == null)
            {
                string featureTrackingLogDirectory = Licensing.Common.MachineConfiguration.FeatureLogPath;
                if (!System.IO.Directory.Exists(featureTrackingLogDirectory))
                {
                    throw new System.IO.DirectoryNotFoundException("Can't find feature tracking directory. Expected at " + featureTrackingLogDirectory);
                }
                m_featureTrackingDirectory = featureTrackingLogDirectory;
            }
            return m_featureTrackingDirectory;
        }

        /// <summary>
        /// Gets Licensing directory path.
        /// </summary>
        /// <returns>path of the licensing directory</returns>
        internal static string GetLicensingDirectory()
        {
            if (m_licensingDirectory == null)
            {
                string licensingDirectory = Licensing.Common.MachineConfiguration.LicensingDataPath;
                if (!System.IO.Directory.Exists(licensingDirectory))
                {
                    throw new System.IO.DirectoryNotFoundException("Can't find licensing directory. Expected at " + licensingDirectory);
                }
                m_licensingDirectory = licensingDirectory;
            }
            return m_licensingDirectory;
        }

        /// <summary>
        /// Method to find the License Service Database.
        /// </summary>
        /// <returns>string, Path to the License Service DB.</returns>
        internal static string GetLicenseServiceDatabase(string buddiCodeAppend = "")
        {
            // The argument only shapes the path on the first successful call; afterwards the
            // cached path is returned whatever is passed.
            if (m_licenseServiceDb == null)
            {
                string licenseServiceDB = "";
                // For "abc" the file is LicenseService-abc.db; a null argument also passes this
                // test and gives LicenseService-.db.
                if (buddiCodeAppend != "")
                {
                    licenseServiceDB = System.IO.Path.Combine(GetLicensingDirectory(), "LicenseService-" + buddiCodeAppend + ".db");
                }
                else
                {
                    licenseServiceDB = System.IO.Path.Combine(GetLicensingDirectory(), "LicenseService.db");
                }
                if (!System.IO.File.Exists(licenseServiceDB))
                {
                    throw new System.IO.FileNotFoundException("Can't find License Service Database. Expected at " + licenseServiceDB);
                }

                m_licenseServiceDb = licenseServiceDB;
            }

            return m_licenseServiceDb;
        }

        /// <summary>
        /// Method to return the full path of the license service eula file.
        /// </summary>
        internal static string GetEULAFileLocation()
        {
            return Licensing.Common.MachineConfiguration.LicenseServiceEulaFile;
        }

        /// <summary>
        /// Checks if a file is accessible from the webserver or not.  The webserver will return 200 OK if the file exists
        /// </summary>
        /// <returns>true if file exists remotely, false if 404 or 403 or any other error is encountered</returns>
        public static bool RemoteFileExists(string remoteFileUri)
        {
            var client = Cloud.ThickClient.Util.NetworkHelper.GetClient(false);

            try
            {
                var req = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, remoteFileUri);
                var tsk = client.SendAsync(req);
                // Blocks until the response arrives; only 200 counts as present, so a redirect,
                // 403 or 404 all fall through to false.
                var resp = tsk.Result;

                if (resp.StatusCode == System.Net.HttpStatusCode.OK) 
                    return true;
            }
            catch (System.Net.WebException ex)
            {
                var resp = ex.Response;
                return false;
            }
            catch
            {

            }


            // Reached for any non-200 response and for any exception other than WebException,
            // which the empty catch swallows.
            return false;
        }

        /// <summary>
        /// The server mode is enabled with an invalid accesskey.
        /// </summary>
        public static bool ServerModeWithInvalidAccessKey()
        {
            // The service is queried only in server mode and only when no check is already in
            // progress.
            if (Licensing.Common.MachineConfiguration.ServerModeEnabled && !AccessKeyCheckBeingPerformed)
            {
                AccessKeyCheckBeingPerformed = true;
                using (var serviceClient = new Client.API.V1.ServiceClientAPI())
                {
                    AccessKey = serviceClient.GetAccessKey();
                    // With no stored key the user is prompted once; an empty prompt result leaves
                    // AccessKey empty.
                    if (AccessKey.Equals(string.Empty) && !AccessKeyPromptShown)
                    {
                        AccessKeyPromptShown = true;
                        var result = serviceClient.ShowAccessKeyNeededPrompt();

                        if (!result.Equals(string.Empty))
                        {
                            // AccessKey takes the new value only if the service accepts it, so a
                            // rejected key still makes this method return true.
                            if (serviceClient.SetAccessKey(result, 0))
                            {
                                AccessKey = result;
                            }   
                        }
                    }
                }
            }
            AccessKeyCheckBeingPerformed = false;
            // True only when server mode is on and no key is known; server mode with a key set
            // returns false, and with server mode off the result is always false.
            return Licensing.Common.MachineConfiguration.ServerModeEnabled && AccessKey.Equals(string.Empty);
        }
    }
}
