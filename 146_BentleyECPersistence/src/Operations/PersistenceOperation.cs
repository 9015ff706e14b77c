/*
 * Defines the abstract base for persistence operations and a shared instance of each operation
 * type. Callers can use these instances, such as PersistenceOperation.Insert, in an operation
 * sequence without building new ones. Each static property returns an object that the static
 * fields create once, when the type is initialized. Nothing in this class reassigns those fields,
 * so every read of a property returns the same object. The concrete classes shown here differ only
 * in the ignoreIfNotSupported value they pass to ECOperation. The three change-tracking operations
 * default it to true, while DeleteOperation's parameterless constructor leaves the choice to
 * ECOperation.
 */
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using System.Runtime.Serialization;

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// Marked for data contract serialization; the class declares no data members of its own, so
    /// anything serialized comes from ECOperation.
    /// </summary>
    [DataContract] 
    public abstract class PersistenceOperation : ECOperation
        {
        #region Properties

        /// <summary>
        /// Every read returns the same InsertOperation object, so any state a caller sets on it is
        /// seen by all other users of this property.
        /// </summary>
        public static InsertOperation Insert
            {
            get
                {
                return s_insert;
                }
            }

        /// <summary>
        /// Like Insert, this returns one shared object and never a new one per call.
        /// </summary>
        public static UpdateOperation Update
            {
            get
                {
                return s_update;
                }
            }

        public static ReplaceOperation Replace
            {
            get
                {
                return s_replace;
                }
            }

        public static DeleteOperation Delete
            {
            get
                {
                return s_delete;
                }
            }

        public static InsertOrUpdateOperation InsertOrUpdate
            {
            get
                {
                return s_insertorupdate;
                }
            }

        public static RefreshInstanceOperation RefreshInstance
            {
            get
                {
                return s_refresh;
                }
            }

        /// <summary>
        /// The shared object is a ClearChangeTrackedOperation built with its parameterless
        /// constructor, which passes true for ignoreIfNotSupported.
        /// </summary>
        public static ClearChangeTrackedOperation ClearChangeTracked
            {
            get
                {
                return s_clearChangeTracked;
                }
            }

        public static ResumeChangeTrackedOperation ResumeChangeTracked
            {
            get
                {
                return s_resumeChangeTracked;
                }
            }

        public static SuspendChangeTrackedOperation SuspendChangeTracked
            {
            get
                {
                return s_suspendChangeTracked;
                }
            }

        public static RetrieveBackingFileOperation RetrieveBackingFile
            {
            get
                {
                return s_retrieveBackingFile;
                }
            }

        public static RemoveBackingFileOperation RemoveBackingFile
            {
            get
                {
                return s_removeBackingFile;
                }
            }

        public static PurgeLocalBackingFileOperation PurgeLocalBackingFile
            {
            get
                {
                return s_purgeLocalBackingFile;
                }
            }

        /// <summary>
        /// Both lock properties return one shared object each, created when the type is
        /// initialized.
        /// </summary>
        public static ManageLockOperation ManageLock
            {
            get
                {
                return s_manageLock;
                }
            }

        public static ObtainLockOperation ObtainLock
            {
            get
                {
                return s_obtainLock;
                }
            }

        #endregion Properties

        #region Constructors
        /// <summary>
        /// The value of ignoreIfNotSupported is left to ECOperation's own parameterless
        /// constructor.
        /// </summary>
        public PersistenceOperation ()
            { }

        /// <summary>
        /// Passes the flag unchanged to ECOperation, which keeps it.
        /// </summary>
        public PersistenceOperation (bool ignoreIfNotSupported) : base (ignoreIfNotSupported)
            { }

        #endregion Constructors

        #region Constant instances determining the type of persistence operation
        /// <summary>
        /// These initializers run during type initialization, before any property above can be
        /// read, so no property ever returns null.
        /// </summary>
        private static InsertOperation s_insert = new InsertOperation ();
        private static UpdateOperation s_update = new UpdateOperation ();
        private static ReplaceOperation s_replace = new ReplaceOperation ();
        private static DeleteOperation s_delete = new DeleteOperation ();
        private static InsertOrUpdateOperation s_insertorupdate = new InsertOrUpdateOperation ();
        private static RefreshInstanceOperation s_refresh = new RefreshInstanceOperation ();
        private static ClearChangeTrackedOperation s_clearChangeTracked = new ClearChangeTrackedOperation ();
        private static ResumeChangeTrackedOperation s_resumeChangeTracked = new ResumeChangeTrackedOperation ();
        private static SuspendChangeTrackedOperation s_suspendChangeTracked = new SuspendChangeTrackedOperation ();
        private static RetrieveBackingFileOperation s_retrieveBackingFile = new RetrieveBackingFileOperation ();
        private static RemoveBackingFileOperation s_removeBackingFile = new RemoveBackingFileOperation ();
        private static PurgeLocalBackingFileOperation s_purgeLocalBackingFile = new PurgeLocalBackingFileOperation ();
        private static ManageLockOperation s_manageLock = new ManageLockOperation ();
        private static ObtainLockOperation s_obtainLock = new ObtainLockOperation ();
        #endregion // Constant instances determining the type of persistence operation
    }

    /// <summary>
    /// DataContract again, with no members added; only the ignoreIfNotSupported default sets this
    /// class apart.
    /// </summary>
    [DataContract]
    public class SuspendChangeTrackedOperation : PersistenceOperation
        {
        /// <summary>
        /// Passes true rather than using the base default, so the shared SuspendChangeTracked
        /// instance is built with ignoreIfNotSupported set.
        /// </summary>
        public SuspendChangeTrackedOperation ()
            : base (true)
            { }

        public SuspendChangeTrackedOperation (bool ignoreIfNotSupported) : base (ignoreIfNotSupported)
            { }
        }

    [DataContract]
    public class ResumeChangeTrackedOperation : PersistenceOperation
        {
        /// <summary>
        /// Same default of true as SuspendChangeTrackedOperation, which the shared
        /// ResumeChangeTracked instance also gets.
        /// </summary>
        public ResumeChangeTrackedOperation ()
            : base (true)
            { }

        public ResumeChangeTrackedOperation (bool ignoreIfNotSupported) : base (ignoreIfNotSupported)
            { }
        }

    [DataContract]
    public class ClearChangeTrackedOperation : PersistenceOperation
        {
        /// <summary>
        /// Passes true, the same choice as the other two change-tracking operations.
        /// </summary>
        public ClearChangeTrackedOperation () :
            base(true)
            { }
        
        public ClearChangeTrackedOperation (bool ignoreIfNotSupported) : base (ignoreIfNotSupported)
            { }
        }

    [DataContract]
    public class DeleteOperation : PersistenceOperation
        {
        /// <summary>
        /// Unlike the change-tracking operations, this calls the parameterless base constructor, so
        /// the shared Delete instance gets whatever default ECOperation chooses.
        /// </summary>
        public DeleteOperation ()
            { }

        public DeleteOperation (bool ignoreIfNotSupported) : base (ignoreIfNotSupported)
            { }
        }
    }
