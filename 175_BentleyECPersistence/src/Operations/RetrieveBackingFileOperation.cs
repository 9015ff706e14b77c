using System.Runtime.Serialization;
using Bentley.Logging;

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// Marks instance as to be pulled from persistence at commit operation if it is not shared and a different version in persistent storage exists.
    /// </summary>
    [DataContract]
    public class RetrieveBackingFileOperation : PersistenceOperation
        {
        /// <summary>
        /// Left at the enum's default value when the parameterless constructor is used.
        /// </summary>
        [DataMember(Name = "ConflictHandling")] ResourceConflictHandling m_conflictHandling;
        /// <summary>
        /// Only the four-argument constructor can set this, so the other constructors always leave
        /// it false, and an instance with no backing file is then not silently skipped.
        /// </summary>
        [DataMember(Name = "IgnoreIfNotFileBacked")] bool m_ignoreIfNotFileBacked = false;
        /// <summary>
        /// Defaults to true, so a local copy is backed up before it is overwritten unless the
        /// caller turns this off.
        /// </summary>
        [DataMember(Name = "BackupBeforeOverwrite")] bool m_backupBeforeOverwrite = true;

        /// <summary>
        /// Initializes a new retrieve backing file operation
        /// </summary>
        public RetrieveBackingFileOperation () { }


        /// <summary>
        /// Initializes a new retrieve backing file operation with the specified conflict handling policy, backup flag and operation policy
        /// </summary>
        /// <param name="conflictHandling"></param>
        /// <param name="backupBeforeOverwrite"></param>
        /// <param name="ignoreIfNotSupported"></param>
        public RetrieveBackingFileOperation (ResourceConflictHandling conflictHandling, bool backupBeforeOverwrite, bool ignoreIfNotSupported)
            : base(ignoreIfNotSupported)
            {
            // This overload leaves IgnoreIfNotFileBacked false.
            m_conflictHandling = conflictHandling;
            m_backupBeforeOverwrite = backupBeforeOverwrite;
            }


        /// <summary>
        /// Initializes a new retrieve backing file operation with the specified conflict handling policy, backup flag and two operation policies
        /// (silently ignore non-supported operation, and silently ignore if instance is not file-backed)
        /// </summary>
        /// <param name="conflictHandling"></param>
        /// <param name="backupBeforeOverwrite"></param>
        /// <param name="ignoreIfNotSupported"></param>
        /// <param name="ignoreIfNotFileBacked"></param>
        public RetrieveBackingFileOperation (ResourceConflictHandling conflictHandling, bool backupBeforeOverwrite, bool ignoreIfNotSupported, bool ignoreIfNotFileBacked)
            : base(ignoreIfNotSupported)
            {
            m_conflictHandling = conflictHandling;
            m_backupBeforeOverwrite = backupBeforeOverwrite;
            m_ignoreIfNotFileBacked = ignoreIfNotFileBacked;
            }

        /// <summary>
        /// Gets the policy to be applied in case of conflict upon overwriting an existing local file with a retrieved file
        /// </summary>
        public ResourceConflictHandling ConflictHandling { get { return m_conflictHandling; } }


        /// <summary>
        /// By default true, which means that a local backup copy of an existing file is made upon overwriting that file
        /// </summary>
        public bool BackupBeforeOverwrite { get { return m_backupBeforeOverwrite; } }


        /// <summary>
        /// By default false. By turning on, the operation will silently do nothing if an instance is not backed by a file.
        /// </summary>
        public bool IgnoreIfNotFileBacked { get { return m_ignoreIfNotFileBacked; } }
        }
    }
