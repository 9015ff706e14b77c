using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Licensing.Common;
using Common.Logging;

namespace Bentley.Licensing.LicenseManagement.Handlers
{
    /// <summary>
    /// Imports policy files from a file, zip archive or folder and returns one status per file
    /// found.
    /// </summary>
    public class ImportCheckoutHandler
    {
        private static readonly ILog Logger = LogManager.GetLogger<ImportCheckoutHandler>();

        /// <summary>
        /// Import a policy file into the Checkout Store. If file is a zip
        /// archive the extracted files found in its contents will be imported.
        /// </summary>
        /// <param name="filename">File to import from. Can be a policy file or zip</param>
        /// <returns>Returns a list of statuses for each imported file</returns>
        public List<ImportPolicyStatus> ImportPolicyFromFile(string filename)
        {
            Logger.TraceFormat("{0} called.", MethodBase.GetCurrentMethod().Name);

            // determine type (policy file, zip)
            string ext = Path.GetExtension(filename);
            // check existence required, since startimportpolicy would delete non-existent file
            if (!File.Exists(filename))
            {
                // Checked before the type test, so a missing zip also reports FileNotFound.
                return new List<ImportPolicyStatus> { ImportPolicyStatus.FileNotFound };
            }

            // The extension test is case-sensitive, so ".ZIP" falls through to the single-file
            // path.
            if (ext == ".zip")
            {
                // zip file
                string zippath = filename;
                // A fixed folder under the temp path is used, so concurrent imports would share
                // and delete the same directory.
                string extractdir = Path.GetTempPath() + "extract";
                try
                {
                    // ExtractToDirectory fails if a target file already exists, so leftovers are
                    // removed first.
                    if (Directory.Exists(extractdir))
                        Directory.Delete(extractdir, true);

                    ZipFile.ExtractToDirectory(zippath, extractdir);

                    // looks for policy files and imports them
                    List<ImportPolicyStatus> result = ImportPolicyFromFolder(extractdir, true);
                    
                    // delete temporary folder to cleanup
                    Directory.Delete(extractdir, true);

                    return result;
                }
                catch (Exception e)
                {
                    // delete temporary folder to cleanup
                    if (Directory.Exists(extractdir))
                        Directory.Delete(extractdir, true);
                    Logger.Error("Import policy failed with exception: " + e.ToString());
                    // Any failure in extraction or import collapses to a single -1 status, losing
                    // the per-file results.
                    return new List<ImportPolicyStatus> { (ImportPolicyStatus)(-1) };
                }
            }
            else
            {
                // single policy file
                ImportPolicyStatus result = StartImportPolicy(filename);
                return new List<ImportPolicyStatus> { result };
            }
        }


        /// <summary>
        /// Checks if the specified directory contains any policy files and imports them. If none is found
        /// then the list will be empty.
        /// </summary>
        /// <param name="dir">Directory path to search for policy files</param>
        /// <param name="searchRecursively">Indicates whether subdirectories should be searched</param>
        /// <returns>Returns a list of statuses for each imported file</returns>
        public List<ImportPolicyStatus> ImportPolicyFromFolder(string dir, bool searchRecursively)
        {
            Logger.TraceFormat("{0} called.", MethodBase.GetCurrentMethod().Name);

            // Only "*.belic" files are imported; other extracted files are ignored. The statuses
            // follow the order of the returned file list.
            string[] files = searchRecursively
                ? Directory.GetFiles(dir, "*.belic", SearchOption.AllDirectories)
                : Directory.GetFiles(dir, "*.belic");

            // Check for file in policy file directory
            var retVal = new List<ImportPolicyStatus>() ;

            foreach (string filename in files)
            {
                // Start import policy file
                retVal.Add(StartImportPolicy(filename));
            }
            // A folder with no matching files yields an empty list, never null.
            if (!retVal.Any())
            {
                return new List<ImportPolicyStatus>();
            }
            else
            {
                return retVal;
            }
        }

        /// <summary>
        /// Imports a policy file by calling ImportPolicy on the LM
        /// </summary>
        /// <param name="path">Path to policy file</param>
        /// <returns>Returns the import status</returns>
        private ImportPolicyStatus StartImportPolicy(string path)
        {
            Logger.TraceFormat("{0} called.", MethodBase.GetCurrentMethod().Name);

            if (!File.Exists(path))
                return (ImportPolicyStatus)(-1);

            // Expected layout is two lines: the policy token, then the base64 certificate, each
            // optionally wrapped in quotes.
            string fileBase64 = File.ReadAllText(path);
            if (String.IsNullOrWhiteSpace(fileBase64))
                return (ImportPolicyStatus)(-1);


            try
            {
                Logger.Debug("Importing policy file '{0}'", path);
                string token, cert;

                using (StringReader sr = new StringReader(fileBase64))
                {
                    // A file with a single line makes ReadLine return null here; the resulting
                    // exception is caught below and reported as -1.
                    token = sr.ReadLine().Trim('\"');
                    cert = sr.ReadLine().Trim('\"');
                }

                if (string.IsNullOrEmpty(token))
                {
                    Logger.Warn("ImportPolicy - Policy token null or empty");
                    return (ImportPolicyStatus)(-1);
                }

                if (string.IsNullOrEmpty(cert))
                {
                    Logger.Warn("ImportPolicy - Policy cert null or empty");
                    return (ImportPolicyStatus)(-1);
                }

                // Invalid base64 throws FormatException, which the catch turns into -1.
                byte[] cod = Convert.FromBase64String(cert);
                var certificate = new X509Certificate2(cod);

                // The third argument is passed as true for every import from this handler.
                ImportPolicyStatus status = LicenseManager.GetManager().ImportPolicy(token, certificate, true);
                Logger.Trace("{0} policy file upload", status == ImportPolicyStatus.Success ? "Successful" : "Failed");
                return status;
            }
            catch (Exception importFileException)
            {
                Logger.Error("Error importing policy file: {0}" + importFileException.PrintAllExceptions());
                return (ImportPolicyStatus)(-1);
            }
        }
    }
}
