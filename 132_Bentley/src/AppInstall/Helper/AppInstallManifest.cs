using System.Collections.Generic;
using System.Xml.Serialization;

namespace Bentley.AppInstall.Helper
    {
    /// <summary>
    /// The packages of one install session, written as XML to a .bai file by the client and read
    /// back by the install program.
    /// </summary>
    public class AppInstallManifest
        {
        [XmlArrayItem ("Package")]
        public List<AppInstallManifestPackage> Packages { get; set; } = new List<AppInstallManifestPackage> ();

        /// <summary>
        /// Adds a package; a package id already in the manifest is refused.
        /// </summary>
        public bool Add (string packageId, string filePath, string commandLineArgs, string fileHash, string logFilePath, string logArgs)
            {
            if (string.IsNullOrEmpty (packageId) || Packages.Exists (p => p.Id == packageId))
                return false;
            Packages.Add (new AppInstallManifestPackage
                {
                Id = packageId,
                FilePath = filePath,
                CommandLineArguments = commandLineArgs,
                FileHash = fileHash,
                LogFilePath = logFilePath,
                LogArguments = logArgs
                });
            return true;
            }
        }

    /// <summary>
    /// One package of a manifest.
    /// </summary>
    public class AppInstallManifestPackage
        {
        public string Id { get; set; }
        public string FilePath { get; set; }
        public string CommandLineArguments { get; set; }
        public string FileHash { get; set; }
        public string LogFilePath { get; set; }
        public string LogArguments { get; set; }
        }
    }
