/*
 * Defines the argument and event objects handed to change listeners around persistence changes: a
 * preview event (code 0) exposes a settable exclude flag, a changing event (code 2) carries the
 * record of an instance or relationship about to change plus its prior state, and a changed event
 * (code 1) carries change records after the store is updated. Each argument class requires a
 * non-null connection when constructed and otherwise stores what it is given. Changed-event
 * arguments can come either from prepared record lists or from raw instances with one shared
 * change state, and in the second case records are built anew on every read. A separate options
 * class holds flags naming which of these event kinds a listener wants.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Extensibility;

using Bentley.Exceptions;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;


namespace Bentley.EC.Persistence
    {
    //==============================================================================
    //! The base class of all InstanceChange*EventArguments.   This class holds the
    //!  Connection attribute and the ChangeClassification attribute.
    //==============================================================================
    public class BaseInstanceChangeEventArguments
        {
        /// <summary>
        /// Assigned only in the constructor after the null check, with no setter, so a constructed
        /// object always holds a non-null connection.
        /// </summary>
        RepositoryConnection m_connection;
        /// <summary>
        /// Stored exactly as passed; the constructor does not check the classification value.
        /// </summary>
        ChangeClassification m_changeClassification;

        //==============================================================================
        // BaseInstanceChangeEventArguments Constructor
        // @param RepositoryConnection connection
        // @param ChangeClassification changeClassification
        //==============================================================================
        public BaseInstanceChangeEventArguments (RepositoryConnection connection, ChangeClassification changeClassification)
            {
            // Null is rejected before any field is set, and the exception goes through
            // ThrowingPolicy.Apply, whose result is what gets thrown. Because derived constructors
            // chain here first, their bodies never run with a null connection.
            if (null == connection)
                {
                // The repository connection argument cannot be null!
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
                }

            // Stored by reference, so the arguments share the caller's connection object.
            m_connection = connection;
            m_changeClassification = changeClassification;
            }

        //==============================================================================
        // Connection property: the RepositoryConnection attached to this EventArgument
        //==============================================================================
        public RepositoryConnection Connection
            {
            // DebuggerStepThrough makes the debugger step over this trivial getter instead of into
            // it; the same attribute appears on the other simple accessors below.
            [DebuggerStepThrough]
            get { return m_connection; }
            }

        //==============================================================================
        // ChangeClassification property: Is this ChangeEvent classified as an UpdateEvent, InsertEvent, or an in between?
        //==============================================================================
        public ChangeClassification ChangeClassification
            {
            [DebuggerStepThrough]
            get { return m_changeClassification; }
            }
        }

    //==============================================================================
    //! These EventArguments are used for ChangeArbiter subscribers who want to
    //! listen to instance changed events.
    //!
    //! These arguments are for events that occur after the change to the
    //! persistent store has already been made.  The instance being changed
    //! can be found in the InstanceChangeRecord.
    //==============================================================================
    public class InstanceChangedEventArguments
        {
        /// <summary>
        /// This class does not derive from BaseInstanceChangeEventArguments, so it keeps its own
        /// copy of connection and classification and repeats the null check in both construction
        /// paths.
        /// </summary>
        ChangeClassification m_changeClassification;
        RepositoryConnection m_connection;

        /// <summary>
        /// Set only through InitializeFields. When non-null, these lists take precedence over the
        /// instance sequences in the record getters and are returned as is.
        /// </summary>
        IList<InstanceChangeRecord> m_instanceChangeRecords;
        IList<RelationshipChangeRecord> m_relationshipChangeRecords;

        /// <summary>
        /// Set only by the five-argument constructor. They are enumerated each time a record
        /// property is read, so they are read lazily and repeatedly.
        /// </summary>
        IEnumerable<IECInstance> m_changedInstances;
        IEnumerable<IECRelationshipInstance> m_changedRelationshipInstances;

        /// <summary>
        /// One state applies to every instance and relationship in the sequences and chooses which
        /// record constructor the getters call. The record-list constructors leave it at the enum
        /// default, and it is not read on those paths because the instance sequences stay null.
        /// </summary>
        ChangeSetElementState m_changeState;

        //==============================================================================
        // InstanceChangedEventArguments Constructor
        // @param RepositoryConnection connection
        // @param ChangeClassification changeClassification
        // @param instanceChangeRecords The records of the changed instances
        // @param relationshipChangeRecords The records of the changed relationships
        //==============================================================================
        public InstanceChangedEventArguments(RepositoryConnection connection, ChangeClassification changeClassification, IList<InstanceChangeRecord> instanceChangeRecords, IList<RelationshipChangeRecord> relationshipChangeRecords)
            {
            // Both record-based constructors go through InitializeFields so they share the same
            // null check and field setup; the instance sequences stay null.
            InitializeFields(connection, changeClassification, instanceChangeRecords, relationshipChangeRecords);
            }

        public InstanceChangedEventArguments(RepositoryConnection connection, ChangeClassification changeClassification)
            {
            // With no records and no instances, both record properties return a fresh empty list.
            InitializeFields(connection, changeClassification, null, null);
            }
        
        /// <summary>
        /// Builds arguments from live instances instead of records; the record getters later turn
        /// each instance into a record using changeState.
        /// </summary>
        public InstanceChangedEventArguments (RepositoryConnection connection, ChangeClassification changeClassification, IEnumerable<IECInstance> changedInstances, IEnumerable<IECRelationshipInstance> changedRelationships, ChangeSetElementState changeState)
            {
            // Same null rule as InitializeFields: the exception goes through ThrowingPolicy.Apply
            // before any field is assigned.
            if (null == connection)
                {
                // The repository connection argument cannot be null!
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
                }

            m_connection = connection;
            m_changeClassification = changeClassification;

            // Only the sequence references are stored, so the records reflect the sequences'
            // contents when a record property is read. A null sequence yields an empty record
            // list.
            m_changedInstances = changedInstances;
            m_changedRelationshipInstances = changedRelationships;

            m_changeState = changeState;
            }

        /// <summary>
        /// Assigns the record lists by reference, so the getters hand back the caller's own lists,
        /// and changes made through either side are visible to both.
        /// </summary>
        void InitializeFields (RepositoryConnection connection, ChangeClassification changeClassification, IList<InstanceChangeRecord> instanceChangeRecords, IList<RelationshipChangeRecord> relationshipChangeRecords)
            {
            if (null == connection)
                {
                // The repository connection argument cannot be null!
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
                }

            m_connection = connection;
            m_changeClassification = changeClassification;
            m_instanceChangeRecords = instanceChangeRecords;
            m_relationshipChangeRecords = relationshipChangeRecords;
            }

        //==============================================================================
        // Connection property: the RepositoryConnection attached to this EventArgument
        //==============================================================================
        public RepositoryConnection Connection
            {
            [DebuggerStepThrough]
            get { return m_connection; }
            }

        //==============================================================================
        // ChangeClassification property: Is this ChangeEvent classified as an UpdateEvent, InsertEvent, or an in between?
        //==============================================================================
        public ChangeClassification ChangeClassification
            {
            [DebuggerStepThrough]
            get { return m_changeClassification; }
            }

        /// <summary>
        /// Resolution order: stored records if present, otherwise records built from the changed
        /// instances, otherwise an empty list.
        /// </summary>
        public IList<InstanceChangeRecord> InstanceChangeRecords
            {
            get 
                {
                // this can sometimes be created in constructor, but will not be in other instances.
                List<InstanceChangeRecord> ret = new List<InstanceChangeRecord>();

                // A stored list wins even when it is empty, and the preallocated ret is then
                // dropped.
                if (null != m_instanceChangeRecords)
                    {
                    return m_instanceChangeRecords;
                    }
                else if (null != m_changedInstances)
                    {
                    // A new list is built on every read, so each call enumerates the sequence
                    // again and returns a list that is separate from earlier results.
                    foreach (IECInstance nextInstance in m_changedInstances)
                        {
                        // A non-deleted record keeps the instance object itself. With state
                        // Deleted and three instances, three records are built from class
                        // definition and instance id only, and no instance is attached.
                        if (m_changeState != ChangeSetElementState.Deleted)
                            {
                            ret.Add(new InstanceChangeRecord(m_changeState, nextInstance.InstanceId, nextInstance, null));
                            }
                        else
                            {
                            ret.Add(new InstanceChangeRecord(m_changeState, nextInstance.ClassDefinition, nextInstance.InstanceId));
                            }
                        }
                    }
                
                // Reached with an empty list when both the stored records and the instance
                // sequence are null.
                return ret;
                }
            }

        /// <summary>
        /// Same precedence as InstanceChangeRecords: stored relationship records, then records
        /// built from relationship instances, else an empty list.
        /// </summary>
        public IList<RelationshipChangeRecord> RelationshipChangeRecords
            {
            get
                {
                // this can sometimes be created in constructor, but will not be in other instances.
                List<RelationshipChangeRecord> ret = new List<RelationshipChangeRecord>();

                if (null != m_relationshipChangeRecords)
                    {
                    return m_relationshipChangeRecords;
                    }
                else if (null != m_changedRelationshipInstances)
                    {
                    foreach (IECRelationshipInstance nextInstance in m_changedRelationshipInstances)
                        {
                        // A non-deleted relationship record wraps the relationship instance; a
                        // deleted one is described by ids and classes only.
                        if (m_changeState != ChangeSetElementState.Deleted)
                            {
                            ret.Add(new RelationshipChangeRecord(m_changeState, nextInstance));
                            }
                        else
                            {
                            // ClassDefinition is cast with as, so a definition that is not an
                            // IECRelationshipClass reaches the record as null. Source and Target
                            // are dereferenced, so each deleted relationship must have both ends
                            // set or this throws.
                            ret.Add(new RelationshipChangeRecord(m_changeState, nextInstance.ClassDefinition as IECRelationshipClass, nextInstance.InstanceId,
                                nextInstance.Source.InstanceId, nextInstance.Source.ClassDefinition,
                                nextInstance.Target.InstanceId, nextInstance.Target.ClassDefinition));
                            }
                        }
                    }

                return ret;
                }
            }
        }

    //==============================================================================
    //! These EventArguments are used for the InstanceChangingEvent
    //! These arguments are for events that occur before the 
    //! change has actually been made.  The instance to be changed
    //! can be found in the InstanceChangeRecord.
    //==============================================================================
    public class InstanceChangingEventArguments : BaseInstanceChangeEventArguments
        {
        /// <summary>
        /// All three are stored without checks and may be null, so a changing event can carry an
        /// instance record, a relationship record, or both.
        /// </summary>
        IECInstance m_previousStateOfInstance;
        InstanceChangeRecord m_instanceChangeRecord;
        RelationshipChangeRecord m_relationshipChangeRecord;

        //==============================================================================
        // InstanceChangingEventArguments Constructor
        // @param RepositoryConnection connection
        // @param ChangeClassification changeClassification
        // @param instanceChangeRecord The record of the instance about to change
        // @param relationshipChangeRecord The record of the relationship about to change
        // @param IECInstance previousStateOfInstance The instance before the change
        //==============================================================================
        public InstanceChangingEventArguments (RepositoryConnection connection, ChangeClassification changeClassification, InstanceChangeRecord instanceChangeRecord, RelationshipChangeRecord relationshipChangeRecord, IECInstance previousStateOfInstance)
            :
            base(connection, changeClassification)
            {
            // The connection and classification are already validated and stored by the base
            // constructor before these assignments run.
            m_instanceChangeRecord = instanceChangeRecord;
            m_relationshipChangeRecord = relationshipChangeRecord;
            m_previousStateOfInstance = previousStateOfInstance;
            }

        //==============================================================================
        // The state of the IECInstance being modified. This is actually the 
        // after image of the instance that was about to be changed by the
        // TransactionManager.
        //==============================================================================
        public InstanceChangeRecord InstanceChangeRecord
            {
            [DebuggerStepThrough]
            get { return m_instanceChangeRecord; }
            }

        /// <summary>
        /// Returned exactly as passed to the constructor, possibly null.
        /// </summary>
        public RelationshipChangeRecord RelationshipChangeRecord
            {
            [DebuggerStepThrough]
            get { return m_relationshipChangeRecord; }
            }

        /// <summary>
        /// The caller-supplied state before the pending change; it is not checked against
        /// InstanceChangeRecord.
        /// </summary>
        public IECInstance PreviousStateOfInstance
            {
            [DebuggerStepThrough]
            get { return m_previousStateOfInstance; }
            }
        }

    //==============================================================================
    //! Gives ChangeEventListeners a chance to choose to not 
    //! wrap a change in a ChangeRecord.
    //==============================================================================
    public class InstanceChangePreviewEventArguments : BaseInstanceChangeEventArguments
        {
        /// <summary>
        /// Both previews are stored without checks and may be null.
        /// </summary>
        InstanceChangeRecord m_instanceChangeRecordPreview;
        RelationshipChangeRecord m_relationshipChangeRecordPreview;
        /// <summary>
        /// Starts false and is the only field here with a setter, so a value set by one holder of
        /// this object is seen by every other holder.
        /// </summary>
        bool m_excludeFromChangeManagementConsideration;

        //==============================================================================
        // InstanceChangePreviewEventArguments Constructor
        // @param RepositoryConnection connection
        // @param ChangeClassification changeClassification
        //==============================================================================
        public InstanceChangePreviewEventArguments (RepositoryConnection connection, ChangeClassification changeClassification, InstanceChangeRecord instanceChangeRecordPreview, RelationshipChangeRecord relationshipChangeRecordPreview)
            :
            base(connection, changeClassification)
            {
            m_instanceChangeRecordPreview = instanceChangeRecordPreview;
            m_relationshipChangeRecordPreview = relationshipChangeRecordPreview;
            }

        //==============================================================================
        //  ExcludeFromChangeManagementConsideration property.
        //==============================================================================
        public bool ExcludeFromChangeManagementConsideration
            {
            [DebuggerStepThrough]
            get { return m_excludeFromChangeManagementConsideration; }

            // Unlike the getter, the setter has no DebuggerStepThrough, so the debugger can stop
            // inside it.
            set { m_excludeFromChangeManagementConsideration = value; }
            }

        //==============================================================================
        // Get the change record created with the instance before it showed the
        // stored values.
        //==============================================================================
        public InstanceChangeRecord InstanceChangeRecordPreview
            {
            [DebuggerStepThrough]
            get { return m_instanceChangeRecordPreview; }
            }

        //===============================================================================
        // Get the relationship change record created with the instance before
        // it showed the stored values.
        //===============================================================================
        public RelationshipChangeRecord RelationshipChangeRecordPreview
            {
            [DebuggerStepThrough]
            get { return m_relationshipChangeRecordPreview; }
            }
        }

    //==============================================================================
    //  InstanceChangedEvent
    //==============================================================================
    public class InstanceChangedEvent : ECEvent
        {
        /// <summary>
        /// All three event classes return this same application string; the EventCode constant
        /// (preview 0, changed 1, changing 2) is what tells them apart.
        /// </summary>
        public static readonly string ApplicationKey = "Bentley.EC.Persistence.InstanceChangedEvent";
        /// <summary>
        /// Returned by the EventCode override; it has to differ from the codes of the preview and
        /// changing events because they share ApplicationKey.
        /// </summary>
        public const int EventCodeKey = 1;

        /// <summary>
        /// Neither the source nor the arguments are checked for null; both are returned exactly as
        /// given.
        /// </summary>
        object m_source;
        InstanceChangedEventArguments m_args;

        //==============================================================================
        //  InstanceChangedEvent
        //==============================================================================
        public InstanceChangedEvent (InstanceChangedEventArguments args, object source)
            {
            // Holds the sender untyped, so listeners must cast Source themselves.
            m_source = source;
            m_args = args;
            }

        //==============================================================================
        //  Application
        //==============================================================================
        public override string Application
            {
            [DebuggerStepThrough]
            get { return ApplicationKey; }
            }

        //==============================================================================
        //  EventCode
        //==============================================================================
        public override int EventCode
            {
            [DebuggerStepThrough]
            get { return EventCodeKey; }
            }

        //==============================================================================
        //  Source
        //==============================================================================
        public object Source
            {
            [DebuggerStepThrough]
            get { return m_source; }
            }

        //==============================================================================
        //  Arguments
        //==============================================================================
        public InstanceChangedEventArguments Arguments
            {
            [DebuggerStepThrough]
            get { return m_args; }
            }
        }

    //==============================================================================
    //  InstanceChangePreviewEvent
    //==============================================================================
    public class InstanceChangePreviewEvent : ECEvent
        {
        /// <summary>
        /// Same string as InstanceChangedEvent.ApplicationKey, so only EventCode separates a
        /// preview event from the others.
        /// </summary>
        public static readonly string ApplicationKey = "Bentley.EC.Persistence.InstanceChangedEvent";
        /// <summary>
        /// Zero marks the preview event among the three codes that share this application string.
        /// </summary>
        public const int EventCodeKey = 0;

        object m_source;
        InstanceChangePreviewEventArguments m_args;

        //==============================================================================
        //  InstanceChangePreviewEvent
        //==============================================================================
        public InstanceChangePreviewEvent (InstanceChangePreviewEventArguments args, object source)
            {
            // As with the other events, source and arguments are stored unchecked.
            m_source = source;
            m_args = args;
            }

        //==============================================================================
        //  Application
        //==============================================================================
        public override string Application
            {
            [DebuggerStepThrough]
            get { return ApplicationKey; }
            }

        //==============================================================================
        //  EventCode
        //==============================================================================
        public override int EventCode
            {
            [DebuggerStepThrough]
            get { return EventCodeKey; }
            }

        //==============================================================================
        //  Source
        //==============================================================================
        public object Source
            {
            [DebuggerStepThrough]
            get { return m_source; }
            }

        //==============================================================================
        //  Arguments
        //==============================================================================
        public InstanceChangePreviewEventArguments Arguments
            {
            [DebuggerStepThrough]
            get { return m_args; }
            }
        }

    //==============================================================================
    //  InstanceChangingEvent
    //==============================================================================
    public class InstanceChangingEvent : ECEvent
        {
        /// <summary>
        /// Same application string again; code 2 identifies the changing event.
        /// </summary>
        public static readonly string ApplicationKey = "Bentley.EC.Persistence.InstanceChangedEvent";
        /// <summary>
        /// Returned by the EventCode override below.
        /// </summary>
        public const int EventCodeKey = 2;

        object m_source;
        InstanceChangingEventArguments m_args;

        //==============================================================================
        //  InstanceChangingEvent
        //==============================================================================
        public InstanceChangingEvent (InstanceChangingEventArguments args, object source)
            {
            // Source and arguments are stored unchecked, as in the other two event classes.
            m_source = source;
            m_args = args;
            }

        //==============================================================================
        //  Application
        //==============================================================================
        public override string Application
            {
            [DebuggerStepThrough]
            get { return ApplicationKey; }
            }

        //==============================================================================
        //  EventCode
        //==============================================================================
        public override int EventCode
            {
            [DebuggerStepThrough]
            get { return EventCodeKey; }
            }

        //==============================================================================
        //  Source
        //==============================================================================
        public object Source
            {
            [DebuggerStepThrough]
            get { return m_source; }
            }

        //==============================================================================
        //  Arguments
        //==============================================================================
        public InstanceChangingEventArguments Arguments
            {
            [DebuggerStepThrough]
            get { return m_args; }
            }
        }

    //==============================================================================
    //! This class allows users to control which events they will listen to.
    //==============================================================================
    public class InstanceChangeEventOptionsValues
        {
        /// <summary>
        /// All of these fields start false, so each flag is off until it is set.
        /// </summary>
        bool m_listenToInstanceChangeEvents;
        bool m_listenToInstanceChangePreviewEvents;
        bool m_listenToInstanceChangingEvents;
        bool m_listenToResourceChangeEvents;
        bool m_listenToUndoRedoEvents;
        bool m_listenToDependencyEvents;
        /// <summary>
        /// Unlike the other flags, this one concerns what an event carries rather than which events
        /// are received.
        /// </summary>
        bool m_includeInstanceInEvents;

        //==============================================================================
        // ListenToInstanceChangeEvent attribute read / write: allows filtering based
        // on whether the source wants to send its Instnace Change notification or not.
        //==============================================================================
        public bool ListenToInstanceChangeEvents
            {
            [DebuggerStepThrough]
            get { return m_listenToInstanceChangeEvents; }
            [DebuggerStepThrough]
            set { m_listenToInstanceChangeEvents = value; }
            }

        //==============================================================================
        // ListenToInstanceChangePreviewEvent attribute read / write: allows filtering based
        // on whether the source wants to send its Instnace Change notification or not.
        //==============================================================================
        public bool ListenToInstanceChangePreviewEvents
            {
            [DebuggerStepThrough]
            get { return m_listenToInstanceChangePreviewEvents; }
            [DebuggerStepThrough]
            set { m_listenToInstanceChangePreviewEvents = value; }
            }

        //==============================================================================
        // ListenToInstanceChangingEvent attribute read / write: allows filtering based
        // on whether the source wants to send its Instnace Changing notification or not.
        //==============================================================================
        public bool ListenToInstanceChangingEvents
            {
            [DebuggerStepThrough]
            get { return m_listenToInstanceChangingEvents; }
            [DebuggerStepThrough]
            set { m_listenToInstanceChangingEvents = value; }
            }

        //==============================================================================
        // ListenToResourceChangeEvent attribute read / write: allows filtering based
        // on whether the source wants to send its Resource Change notification or not.
        //==============================================================================
        public bool ListenToResourceChangeEvents
            {
            [DebuggerStepThrough]
            get { return m_listenToResourceChangeEvents; }
            [DebuggerStepThrough]
            set { m_listenToResourceChangeEvents = value; }
            }

        //==============================================================================
        // ListenToUndoRedoEvents attribute read / write: allows filtering based
        // on whether the source wants to send its Undo / Redo notification or not.
        //==============================================================================
        public bool ListenToUndoRedoEvents
            {
            [DebuggerStepThrough]
            get { return m_listenToUndoRedoEvents; }
            [DebuggerStepThrough]
            set { m_listenToUndoRedoEvents = value; }
            }

        //==============================================================================
        //  ListenToDependencyEvents
        //==============================================================================
        public bool ListenToDependencyEvents
            {
            // Plain read/write flag with no side effects.
            [DebuggerStepThrough]
            get { return m_listenToDependencyEvents; }
            [DebuggerStepThrough]
            set { m_listenToDependencyEvents = value; }
            }

        //==============================================================================
        //  IncludeInstanceInEvents
        //==============================================================================
        public bool IncludeInstanceInEvents
            {
            // Plain read/write flag with no side effects.
            [DebuggerStepThrough]
            get { return m_includeInstanceInEvents; }
            [DebuggerStepThrough]
            set { m_includeInstanceInEvents = value; }
            }
        }
    }
