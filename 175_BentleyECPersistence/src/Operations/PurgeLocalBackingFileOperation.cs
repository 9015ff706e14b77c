using System.Runtime.Serialization;
using Bentley.Logging;

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// Marks all to-be-purged instances
    /// </summary>
    [DataContract]
    public class PurgeLocalBackingFileOperation : PersistenceOperation
        {
        /// <summary>
        /// Both flags default to true, and the parameterless constructor keeps them that way while
        /// also ignoring providers that do not support purging.
        /// </summary>
        [DataMember(Name = "BackupLocalChanges")] private bool m_backupLocalChanges = true;
        [DataMember(Name = "PurgeBackups")] private bool m_purgeBackups = true;

        public PurgeLocalBackingFileOperation () : base(true) { }

        public PurgeLocalBackingFileOperation (bool backupLocalChanges, bool purgeBackups, bool ignoreIfNotSupported)
            : base(ignoreIfNotSupported)
            {
            m_backupLocalChanges = backupLocalChanges;
            m_purgeBackups = purgeBackups;
            }

        /// <summary>
        /// By default true, which removes all local backup copies of instances during processing this operation.
        /// </summary>
        public bool PurgeBackups { get { return m_purgeBackups; } }


        /// <summary>
        /// By default true, which backs up a copy of local conflicting changes (modified since last backing file retrieval) before downloading new file.
        /// </summary>
        public bool BackupLocalChanges { get { return m_backupLocalChanges; } }
        }
    }
