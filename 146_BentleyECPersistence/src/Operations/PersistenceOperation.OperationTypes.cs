/*
 * Defines serializable request objects for persistence operations and the exceptions they can
 * raise: backing-file retrieval, removal, export and purge, plus insert, update, replace, lock and
 * single-property writes. Each operation class derives from PersistenceOperation and passes its
 * ignoreIfNotSupported flag to the base constructor; the parameterless constructors pass nothing.
 * The options are set once through constructors and exposed as read-only properties. The
 * exceptions are the insert, insert-or-update and update related-instance flags, which also have
 * setters. Fields marked DataMember carry the names under which a data-contract serializer writes
 * them, so renaming a field is harmless but changing a Name string alters the serialized form.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;
using Bentley.ECObjects;
using Bentley.ECObjects.XML;
using Bentley.General;
using Bentley.Serialization;
using Bentley.EC.Persistence.Query;

namespace Bentley.EC.Persistence.Operations
    {
    #region PersistenceReadOperations

    /// <summary>
    /// Describes a request to fetch a backing file: how to resolve a conflict with an existing
    /// file, whether to back that file up before overwriting it, and whether to skip resources that
    /// have no backing file.
    /// </summary>
    [DataContract]
    public class RetrieveBackingFileOperation : PersistenceOperation
        {

        /// <summary>
        /// Leaves ConflictHandling at the enum's default value, BackupBeforeOverwrite at true and
        /// IgnoreIfNotFileBacked at false, all taken from the field initializers.
        /// </summary>
        public RetrieveBackingFileOperation() { }

        /// <summary>
        /// IgnoreIfNotFileBacked stays false here; use the four-argument overload to set it.
        /// </summary>
        public RetrieveBackingFileOperation( ResourceConflictHandling conflictHandling,
                                             bool backupBeforeOverwrite,
                                             bool ignoreIfNotSupported )
            : base( ignoreIfNotSupported )
            {
            m_conflictHandling = conflictHandling;
            m_backupBeforeOverwrite = backupBeforeOverwrite;
            }

        public RetrieveBackingFileOperation( ResourceConflictHandling conflictHandling,
                                             bool backupBeforeOverwrite,
                                             bool ignoreIfNotSupported,
                                             bool ignoreIfNotFileBacked )
            : base( ignoreIfNotSupported )
            {
            m_conflictHandling = conflictHandling;
            m_backupBeforeOverwrite = backupBeforeOverwrite;
            m_ignoreIfNotFileBacked = ignoreIfNotFileBacked;
            }

        public ResourceConflictHandling ConflictHandling
            {
            get { return m_conflictHandling; }
            }

        public bool BackupBeforeOverwrite
            {
            get { return m_backupBeforeOverwrite; }
            }

        public bool IgnoreIfNotFileBacked
            {
            get { return m_ignoreIfNotFileBacked; }
            }

        /// <summary>
        /// The field initializers below run before any constructor body, so a constructor only
        /// changes the values it assigns.
        /// </summary>
        [DataMember( Name = "ConflictHandling" )]
        ResourceConflictHandling m_conflictHandling;

        /// <summary>
        /// Defaults to true, so the parameterless constructor asks for a backup before overwriting.
        /// </summary>
        [DataMember( Name = "BackupBeforeOverwrite" )]
        bool m_backupBeforeOverwrite = true;

        [DataMember( Name = "IgnoreIfNotFileBacked" )]
        bool m_ignoreIfNotFileBacked = false;
        }

    /// <summary>
    /// Carries no options of its own; the only setting is the base ignoreIfNotSupported flag.
    /// </summary>
    [DataContract]
    public class RemoveBackingFileOperation : PersistenceOperation
        {
        public RemoveBackingFileOperation() { }

        public RemoveBackingFileOperation( bool ignoreIfNotSupported )
            : base( ignoreIfNotSupported )
            {
            }
        }

    /// <summary>
    /// Has no parameterless constructor, so an export path must always be given.
    /// </summary>
    [DataContract]
    public class ExportBackingFileOperation : PersistenceOperation
        {
        /// <summary>
        /// Passes false for ignoreIfNotSupported, so an unsupported export is not ignored by
        /// default.
        /// </summary>
        public ExportBackingFileOperation( string exportPath )
            : this( exportPath, false )
            {
            }

        public ExportBackingFileOperation( string exportPath,
                                           bool ignoreIfNotSupported )
            : base( ignoreIfNotSupported )
            {
            // Only null is rejected; an empty string is stored as given.
            if ( exportPath == null )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "exportPath" ) );
                }

            m_exportPath = exportPath;
            }

        public string ExportPath
            {
            get { return m_exportPath; }
            }

        [DataMember( Name = "ExportPath" )]
        string m_exportPath;
        }

    /// <summary>
    /// Both purge flags default to true through their initializers.
    /// </summary>
    [DataContract]
    public class PurgeLocalBackingFileOperation : PersistenceOperation
        {
        /// <summary>
        /// Unlike the parameterless constructors of the other operations, this one passes true for
        /// ignoreIfNotSupported, and it keeps BackupLocalChanges and PurgeBackups at true.
        /// </summary>
        public PurgeLocalBackingFileOperation()
            : base( true )
            {
            }

        public PurgeLocalBackingFileOperation( bool backupLocalChanges,
                                               bool purgeBackups,
                                               bool ignoreIfNotSupported )
            : base( ignoreIfNotSupported )
            {
            m_backupLocalChanges = backupLocalChanges;
            m_purgeBackups = purgeBackups;
            }

        public bool PurgeBackups
            {
            get { return m_purgeBackups; }
            }

        public bool BackupLocalChanges
            {
            get { return m_backupLocalChanges; }
            }

        [DataMember( Name = "BackupLocalChanges" )]
        bool m_backupLocalChanges = true;

        [DataMember( Name = "PurgeBackups" )]
        bool m_purgeBackups = true;
        }

    /// <summary>
    /// Reports that a retrieved file collides with an existing file and offers the caller a set of
    /// resolutions. DisplayStrings[i] is the label for ResolutionChoices[i], so the two lists are
    /// parallel.
    /// </summary>
    [Serializable]
    public class FileRetrievalConflictException : UserFriendlyException
        {
        /// <summary>
        /// Constructor to create a default Exceptionwith default error message.
        /// </summary>
        public FileRetrievalConflictException()
            {
            // This constructor and the next two always throw a ProgrammerException, so the
            // validating constructor below, or its shorter form, is the only usable way to create
            // the exception.
            throw ThrowingPolicy.Apply( new ProgrammerException( "The invoked constructor is not supported." ) );
            }

        public FileRetrievalConflictException( string message )
            {
            throw ThrowingPolicy.Apply( new ProgrammerException( "The invoked constructor is not supported." ) );
            }

        public FileRetrievalConflictException( string message, System.Exception innerException )
            {
            throw ThrowingPolicy.Apply( new ProgrammerException( "The invoked constructor is not supported." ) );
            }

        public FileRetrievalConflictException( string message, string filePath, IList<string> displayStrings, IList<ResourceConflictHandling> choices )
            : this( message, filePath, displayStrings, choices, null )
            {
            }

        /// <summary>
        /// The checks run in order, so the first failing one decides which exception is thrown.
        /// </summary>
        public FileRetrievalConflictException( string message, string filePath, IList<string> displayStrings, IList<ResourceConflictHandling> choices, System.Exception innerException )
            : base( message, innerException )
            {
            // For example, a null filePath raises ArgumentNullException even if the lists are also
            // null.
            if ( filePath == null )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "filePath" ) );
                }
            // The file must already exist on disk when the exception is constructed. This
            // FileNotFoundException is thrown directly rather than through ThrowingPolicy.Apply.
            if ( !File.Exists( filePath ) )
                {
                throw new FileNotFoundException( filePath );
                }
            if ( displayStrings == null )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "displayStrings" ) );
                }
            if ( choices == null )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "choices" ) );
                }
            // An empty display list is rejected even when choices is empty as well, so at least
            // one resolution is always offered.
            if ( displayStrings.Count == 0 )
                {
                throw ThrowingPolicy.Apply( new ArgumentException( "At least one conflict handling option must be available." ) );
                }
            // Two display strings with one choice fail here with an ArgumentException, which keeps
            // the index pairing between the lists valid.
            if ( displayStrings.Count != choices.Count )
                {
                throw ThrowingPolicy.Apply( new ArgumentException( "Display strings list and choices list must have same count and be ordered respectively." ) );
                }

            // The lists are kept by reference, so later changes made through the caller's list
            // objects show through DisplayStrings and ResolutionChoices.
            m_filePath = filePath;
            m_displayStrings = displayStrings;
            m_choices = choices;
            }

        /// <summary>
        /// Constructor used for passing serialized context and streaming context. Used for 
        /// remoting.
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="streamingContext"></param>
        protected FileRetrievalConflictException( SerializationInfo serializationInfo, StreamingContext streamingContext )
            : base( serializationInfo, streamingContext )
            {
            // The keys read here must match those written in GetObjectData; a missing key makes
            // GetValue throw during deserialization.
            m_filePath = (string) serializationInfo.GetValue( "filePath", typeof( string ) );
            m_displayStrings = (IList<string>) serializationInfo.GetValue( "displayStrings", typeof( IList<string> ) );
            m_choices = (IList<ResourceConflictHandling>) serializationInfo.GetValue( "choices", typeof( IList<ResourceConflictHandling> ) );
            }

        public IList<string> DisplayStrings
            {
            get { return m_displayStrings; }
            }

        public IList<ResourceConflictHandling> ResolutionChoices
            {
            get { return m_choices; }
            }

        public string FilePath
            {
            get { return m_filePath; }
            }

        /// <summary>
        /// Adds the three conflict values under the same keys the serialization constructor reads,
        /// then lets the base class add its own data.
        /// </summary>
        public override void GetObjectData( SerializationInfo info, StreamingContext context )
            {
            info.AddValue( "filePath", FilePath );
            info.AddValue( "displayStrings", DisplayStrings );
            info.AddValue( "choices", ResolutionChoices );

            base.GetObjectData( info, context );
            }

        // --- Private

        string m_filePath;
        /// <summary>
        /// Stored as interfaces, so the concrete list types must themselves be serializable for
        /// GetObjectData to succeed.
        /// </summary>
        IList<string> m_displayStrings;
        IList<ResourceConflictHandling> m_choices;
        }

    /// <summary>
    /// An exception thrown by a request to cancel a data copy between different providers.
    /// </summary>
    [Serializable]
    public class FileTransferCancelException : System.Exception
        {
        public FileTransferCancelException( string message )
            : base( message )
            {
            }

        public FileTransferCancelException( string message, System.Exception innerException )
            : base( message, innerException )
            {
            }

        public FileTransferCancelException()
            {
            }

        /// <summary>
        /// Constructor used for passing serialized context and streaming context. Used for 
        /// remoting.
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="streamingContext"></param>
        protected FileTransferCancelException( SerializationInfo serializationInfo, StreamingContext streamingContext )
            : base( serializationInfo, streamingContext )
            {
            }
        }
    #endregion PersistenceReadOperations

    #region PersistenceWriteOperations

    /// <summary>
    /// When InsertOrUpdateRelatedInstances is true, related instances are requested to be inserted
    /// or updated together with the target. It defaults to false and can be changed after
    /// construction.
    /// </summary>
    [DataContract]
    public class InsertOperation : PersistenceOperation
        {
        public InsertOperation() { }

        public InsertOperation( bool ignoreIfNotSupported )
            : base( ignoreIfNotSupported )
            {
            }

        /// <summary>
        /// One of the few settable options in this file, so it can be turned on after either
        /// constructor has run.
        /// </summary>
        public bool InsertOrUpdateRelatedInstances
            {
            get { return m_insertOrUpdateRelatedInstances; }
            set { m_insertOrUpdateRelatedInstances = value; }
            }

        [DataMember( Name = "InsertOrUpdateRelatedInstances" )]
        bool m_insertOrUpdateRelatedInstances = false;
        }

    /// <summary>
    /// Has the same shape as InsertOperation: one settable related-instances flag that defaults to
    /// false.
    /// </summary>
    [DataContract]
    public class InsertOrUpdateOperation : PersistenceOperation
        {
        public InsertOrUpdateOperation() { }

        public InsertOrUpdateOperation( bool ignoreIfNotSupported )
            : base( ignoreIfNotSupported )
            {
            }

        public bool InsertOrUpdateRelatedInstances
            {
            get { return m_insertOrUpdateRelatedInstances; }
            set { m_insertOrUpdateRelatedInstances = value; }
            }

        [DataMember( Name = "InsertOrUpdateRelatedInstances" )]
        bool m_insertOrUpdateRelatedInstances = false;
        }

    /// <summary>
    /// Requests a lock. ShareLockIfSupported asks for a shared lock where one is available and
    /// defaults to false, which is what the parameterless constructor leaves it at.
    /// </summary>
    [DataContract]
    public class ObtainLockOperation : PersistenceOperation
        {
        public ObtainLockOperation() { }


        public ObtainLockOperation( bool shareLockIfSupported, bool ignoreIfNotSupported ) : base( ignoreIfNotSupported )
            {
            m_shareLockIfSupported = shareLockIfSupported;
            }

        public bool ShareLockIfSupported
            {
            get
                {
                return m_shareLockIfSupported;
                }
            }

        [DataMember( Name = "ShareLockIfSupported" )]
        bool m_shareLockIfSupported = false;
        }


    /// <summary>
    /// Changes an existing lock: release it, promote a private working copy, or act only if the
    /// lock is held. All three flags default to false.
    /// </summary>
    [DataContract]
    public class ManageLockOperation : PersistenceOperation
        {
        public ManageLockOperation() { }

        /// <summary>
        /// The flags are independent, so any combination, including all false, is accepted without
        /// validation.
        /// </summary>
        public ManageLockOperation( bool releaseLock,
                                    bool promotePrivateWorkingCopy,
                                    bool onlyExecuteIfLockHeld,
                                    bool ignoreIfNotSupported )
            : base( ignoreIfNotSupported )
            {
            m_releaseLock = releaseLock;
            m_promotePrivateWorkingCopy = promotePrivateWorkingCopy;
            m_onlyExecuteIfLockHeld = onlyExecuteIfLockHeld;
            }

        public bool ReleaseLock
            {
            get { return m_releaseLock; }
            }

        public bool PromotePrivateWorkingCopy
            {
            get { return m_promotePrivateWorkingCopy; }
            }

        public bool OnlyExecuteIfLockHeld
            {
            get { return m_onlyExecuteIfLockHeld; }
            }

        [DataMember( Name = "ReleaseLock" )]
        bool m_releaseLock = false;

        [DataMember( Name = "PromotePrivateWorkingCopy" )]
        bool m_promotePrivateWorkingCopy = false;

        [DataMember( Name = "OnlyExecuteIfLockHeld" )]
        bool m_onlyExecuteIfLockHeld = false;
        }


    /// <summary>
    /// Signals that an instance is already locked. Each constructor forwards to the matching
    /// UserFriendlyException constructor.
    /// </summary>
    [Serializable]
    public class InstanceAlreadyLockedException : UserFriendlyException
        {
        public InstanceAlreadyLockedException( string message )
            : base( message )
            {
            }

        public InstanceAlreadyLockedException( string message, System.Exception innerException )
            : base( message, innerException )
            {
            }

        /// <summary>
        /// With no message given, the type name itself becomes the message.
        /// </summary>
        public InstanceAlreadyLockedException()
            : base( "InstanceAlreadyLockedException" )
            {
            }

        protected InstanceAlreadyLockedException( SerializationInfo serializationInfo, StreamingContext streamingContext )
            : base( serializationInfo, streamingContext )
            {
            }
        }

    /// <summary>
    /// Carries no options beyond the base ignoreIfNotSupported flag.
    /// </summary>
    [DataContract]
    public class ReplaceOperation : PersistenceOperation
        {
        public ReplaceOperation() { }

        public ReplaceOperation( bool ignoreIfNotSupported )
            : base( ignoreIfNotSupported )
            {
            }
        }

    /// <summary>
    /// Has the same related-instances flag as the insert operations; it defaults to false and is
    /// settable.
    /// </summary>
    [DataContract]
    public class UpdateOperation : PersistenceOperation
        {
        public UpdateOperation() { }

        public UpdateOperation( bool ignoreIfNotSupported )
            : base( ignoreIfNotSupported )
            {
            }

        public bool InsertOrUpdateRelatedInstances
            {
            get { return m_insertOrUpdateRelatedInstances; }
            set { m_insertOrUpdateRelatedInstances = value; }
            }

        [DataMember( Name = "InsertOrUpdateRelatedInstances" )]
        bool m_insertOrUpdateRelatedInstances = false;
        }

    /// <summary>
    /// Has only a parameterless constructor, so it always uses the base class defaults.
    /// </summary>
    [DataContract]
    public class RefreshInstanceOperation : PersistenceOperation
        {
        public RefreshInstanceOperation() { }
        }

    /// <summary>
    /// Sets one named property to an arbitrary value. Both fields are readonly, so an instance
    /// cannot change after construction.
    /// </summary>
    [DataContract]
    public class SetPropertyValueOperation : PersistenceOperation
        {
        public SetPropertyValueOperation( string propertyName, object value, bool ignoreIfNotSupported = false )
            : base( ignoreIfNotSupported )
            {
            // The null check comes first, so null raises ArgumentNullException while an empty name
            // falls through to the ArgumentException below.
            if ( propertyName == null )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "propertyName" ) );
                }
            if ( string.IsNullOrEmpty( propertyName ) )
                {
                throw ThrowingPolicy.Apply( new ArgumentException( "property name must not be null or empty.",
                                                                   "propertyName" ) );
                }
            m_propertyName = propertyName;
            // A null value is accepted and stored as given.
            m_value = value;
            }

        public object Value
            {
            get { return m_value; }
            }

        public string PropertyName
            {
            get { return m_propertyName; }
            }

        [DataMember( Name = "Value" )]
        readonly object m_value;

        [DataMember( Name = "PropertyName" )]
        readonly string m_propertyName;
        }

    /// <summary>
    /// Changes a numeric property by applying an arithmetic operator and an operand, both fixed at
    /// construction. The change itself happens in Apply.
    /// </summary>
    [DataContract]
    public class UpdatePropertyValueOperation : PersistenceOperation
        {
        /// <summary>
        /// The property name is validated the same way as in SetPropertyValueOperation; the
        /// operator and operand are not validated.
        /// </summary>
        public UpdatePropertyValueOperation( string propertyName,
                                             UpdatePropertyValueOperator operatorToApply,
                                             double value,
                                             bool ignoreIfNotSupported = false )
            : base( ignoreIfNotSupported )
            {
            if ( propertyName == null )
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "propertyName" ) );
                }
            if ( string.IsNullOrEmpty( propertyName ) )
                {
                throw ThrowingPolicy.Apply( new ArgumentException( "property name must not be null or empty.",
                                                                   "propertyName" ) );
                }

            m_propertyName = propertyName;
            m_operator = operatorToApply;
            m_value = value;
            }

        public UpdatePropertyValueOperator Operator
            {
            get { return m_operator; }
            }

        public double Value
            {
            get { return m_value; }
            }

        public string PropertyName
            {
            get { return m_propertyName; }
            }

        /// <summary>
        /// Returns the current value combined with the stored operand, with the current value on
        /// the left. For example, Subtract with Value 3 turns Apply(10) into 7, and Divide with
        /// Value 4 turns Apply(10) into 2.5.
        /// </summary>
        public double Apply( double value )
            {
            switch ( Operator )
                {
                case UpdatePropertyValueOperator.Add:
                    {
                    return value + Value;
                    }
                case UpdatePropertyValueOperator.Subtract:
                    {
                    return value - Value;
                    }
                case UpdatePropertyValueOperator.Multiply:
                    {
                    return value * Value;
                    }
                case UpdatePropertyValueOperator.Divide:
                    {
                    // Double division does not throw on zero: Apply(5) with Value 0 gives positive
                    // infinity, and Apply(0) gives NaN.
                    return value / Value;
                    }
                // Reached by any enum value outside the four handled cases, such as an integer
                // cast to UpdatePropertyValueOperator.
                default:
                    {
                    throw ThrowingPolicy.Apply( new ProgrammerException( "Unknown operator encountered: " + Operator ) );
                    }

                }
            }

        /// <summary>
        /// Readonly fields fix the operator, operand and property name at construction, so Apply
        /// gives the same result for the same input every time.
        /// </summary>
        [DataMember( Name = "Operator" )]
        readonly UpdatePropertyValueOperator m_operator;

        [DataMember( Name = "Value" )]
        readonly double m_value;

        [DataMember( Name = "PropertyName" )]
        readonly string m_propertyName;
        }

    #endregion PersistenceWriteOperations
    }
