using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Bentley.AppInstall.Helper.V1
    {
    /// <summary>
    /// Identifies a package to install and command arguments to use.
    /// </summary>
    [DataContract]
    public class Package
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="Package"/> class.
        /// </summary>
        public Package(string packageId, string filePath, string[] args)
            {
            // Arguments are kept as given; a null or empty identifier is not rejected here, though
            // results are matched back to this package by it.
            PackageId = packageId;
            FilePath = filePath;
            // The array reference is stored, not copied, so later changes to the caller's array
            // show up in this package until it is serialized.
            Args = args;
            // A new package is never a self-update unless the caller sets the flag afterwards;
            // logging options likewise stay null until set.
            SelfUpdate = false;
            }

        /// <summary>
        /// Gets the package identifier used to find and associate this package with its PackageResult.
        /// </summary>
        [DataMember]
        public string PackageId { get; private set; }
        /// <summary>
        /// Gets the package's local file path.
        /// </summary>
        [DataMember]
        public string FilePath { get; private set; }
        /// <summary>
        /// Gets the calling arguments for the package.
        /// </summary>
        [DataMember]
        public string[] Args { get; private set; }
        /// <summary>
        /// Gets or sets the log file path to create.
        /// </summary>
        [DataMember]
        public string LogFilePath { get; set; }
        /// <summary>
        /// Gets or sets the log file parameter to use.
        /// </summary>
        [DataMember]
        public string FormattedLogParameter { get; set; }
        /// <summary>
        /// Gets or sets whether to install as a self-update (i.e. this UI is being installed).
        /// </summary>
        [DataMember]
        public bool SelfUpdate { get; set; }
        }
    }
