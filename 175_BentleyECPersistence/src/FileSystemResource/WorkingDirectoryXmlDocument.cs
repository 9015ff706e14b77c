using System;
using System.IO;

namespace Bentley.EC.Persistence.FileSystemResource
    {
    /// <summary>
    /// The WorkingDir.config file of WorkingDirectoryManager: Provider/Context/User/WorkDir entries
    /// under the document element and one RootDirectory node holding the users' shared roots. A missing
    /// file is created with an empty configuration.
    /// </summary>
    internal class WorkingDirectoryXmlDocument : SharedXmlDocument
        {
        internal const string CONFIG_FILE_NAME = "WorkingDir.config";
        private const string DEFAULT_TEXT = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n<WorkingDirectories>\n  <RootDirectory />\n</WorkingDirectories>";

        /// <summary>Opens the configuration at the given path.</summary>
        internal WorkingDirectoryXmlDocument (string configPath)
            : base (configPath, DEFAULT_TEXT, FileAttributes.Normal, 10u)
            {
            }

        /// <summary>
        /// Opens the configuration common to all users of the machine, or the current user's own.
        /// </summary>
        internal WorkingDirectoryXmlDocument (bool useCommon)
            : this (Path.Combine (Environment.GetFolderPath (useCommon ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.LocalApplicationData),
                                  "Bentley", "ECPersistence", CONFIG_FILE_NAME))
            {
            }
        }
    }
