/*
 * Defines the abstract base for persistence operations, which also acts as a registry of shared
 * default instances, plus the delete operation. Each static field is built once when the type is
 * initialized, using each operation's parameterless constructor, and the static properties return
 * that same object on every call. Callers that need non-default flags must construct their own
 * operation rather than use these properties.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using Bentley.Logging;

using Bentley.ECSystem.Operations;
using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.ECObjects.Interop;

namespace Bentley.EC.Persistence.Operations
    {
    [DataContract]
    public abstract class PersistenceOperation : ECOperation
        {
        /// <summary>
        /// Insert, Update and InsertOrUpdate expose a public setter for
        /// InsertOrUpdateRelatedInstances, so changing it on these shared objects changes it for
        /// every caller of the matching property.
        /// </summary>
        private static InsertOperation s_insert = new InsertOperation();
        private static UpdateOperation s_update = new UpdateOperation();
        private static ReplaceOperation s_replace = new ReplaceOperation();
        private static DeleteOperation s_delete = new DeleteOperation();
        private static InsertOrUpdateOperation s_insertorupdate = new InsertOrUpdateOperation();
        private static RefreshInstanceOperation s_refresh = new RefreshInstanceOperation();

        /// <summary>
        /// These three defaults pass true for ignoreIfNotSupported through their parameterless
        /// constructors.
        /// </summary>
        private static ClearChangeTrackedOperation s_clearChangeTracked = new ClearChangeTrackedOperation();
        private static ResumeChangeTrackedOperation s_resumeChangeTracked = new ResumeChangeTrackedOperation();
        private static SuspendChangeTrackedOperation s_suspendChangeTracked = new SuspendChangeTrackedOperation();

        /// <summary>
        /// The purge default also passes true and keeps both backup flags true; the retrieve
        /// default keeps BackupBeforeOverwrite true and the default conflict-handling value.
        /// </summary>
        private static RetrieveBackingFileOperation s_retrieveBackingFile = new RetrieveBackingFileOperation();
        private static RemoveBackingFileOperation s_removeBackingFile = new RemoveBackingFileOperation();
        private static PurgeLocalBackingFileOperation s_purgeLocalBackingFile = new PurgeLocalBackingFileOperation();

        /// <summary>
        /// All lock flags start false, so the default ManageLock neither releases nor promotes, and
        /// the default ObtainLock requests no shared lock.
        /// </summary>
        private static ManageLockOperation s_manageLock = new ManageLockOperation();
        private static ObtainLockOperation s_obtainLock = new ObtainLockOperation();

        public PersistenceOperation () { }
        public PersistenceOperation (bool ignoreIfNotSupported) : base(ignoreIfNotSupported) { }

        public static InsertOperation Insert { get { return s_insert; } }
        public static UpdateOperation Update { get { return s_update; } }
        public static ReplaceOperation Replace { get { return s_replace; } }
        public static DeleteOperation Delete { get { return s_delete; } }
        public static InsertOrUpdateOperation InsertOrUpdate { get { return s_insertorupdate; } }
        public static RefreshInstanceOperation RefreshInstance { get { return s_refresh; } }

        public static ClearChangeTrackedOperation ClearChangeTracked { get { return s_clearChangeTracked; } }                    
        public static ResumeChangeTrackedOperation ResumeChangeTracked { get { return s_resumeChangeTracked; } }                    
        public static SuspendChangeTrackedOperation SuspendChangeTracked { get { return s_suspendChangeTracked; } }

        public static RetrieveBackingFileOperation RetrieveBackingFile { get { return s_retrieveBackingFile; } }
        public static RemoveBackingFileOperation RemoveBackingFile { get { return s_removeBackingFile; } }
        public static PurgeLocalBackingFileOperation PurgeLocalBackingFile { get { return s_purgeLocalBackingFile; } }

        public static ManageLockOperation ManageLock { get { return s_manageLock; } }
        public static ObtainLockOperation ObtainLock { get { return s_obtainLock; } }
        }


    /// <summary>
    /// Marks all to-be-deleted
    /// </summary>
    [DataContract]
    public class DeleteOperation : PersistenceOperation
        {
        /// <summary>
        /// Uses the base default for ignoreIfNotSupported.
        /// </summary>
        public DeleteOperation () { }
        public DeleteOperation (bool ignoreIfNotSupported) : base(ignoreIfNotSupported) { }
        }
    }
