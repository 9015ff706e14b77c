using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Bentley.Logging;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;
using Bentley.Collections;

namespace Bentley.EC.Persistence
	{
    /// <summary>
    /// Provides an enhanced usage of an IDisposable within a using(){} statement. Disposing of this context
    /// will trigger and change event that is waiting to be triggered. This InstanceChangeEventContext uses a Connection based InstanceChangeEventManager
    /// </summary>
    public class InstanceChangeEventContext : IDisposable
        {

        /// <summary>
        /// The three listener flags below are read from the options once and cached for the life of
        /// this context, so a later change to the connection's options is not seen here.
        /// </summary>
        private bool m_checkedForChangePreviewListeners;
        private bool m_haveAtLeastOneChangePreviewListener;

        public bool HaveAtLeastOneChangePreviewListener
            {
            get
                {
                if (!m_checkedForChangePreviewListeners)
                    {
                    // Going through ChangeEventManager creates the manager on first use when none
                    // was supplied to the constructor.
                    m_haveAtLeastOneChangePreviewListener = (ChangeEventManager.CurrentInstanceChangeEventOptions.ListenToInstanceChangePreviewEvents);
                    m_checkedForChangePreviewListeners = true;
                    }
                return m_haveAtLeastOneChangePreviewListener;
                }
            }

        private bool m_checkedForChangeingListeners;
        private bool m_haveAtLeastOneChangingListener;

        public bool HaveAtLeastOneChangingListener
            {
            get
                {
                if (!m_checkedForChangeingListeners)
                    {
                    m_haveAtLeastOneChangingListener = (ChangeEventManager.CurrentInstanceChangeEventOptions.ListenToInstanceChangingEvents);
                    m_checkedForChangeingListeners = true;
                    }
                return m_haveAtLeastOneChangingListener;
                }
            }

        private bool m_checkedForChangedListeners;
        private bool m_haveAtLeastOneChangedListener;

        public bool HaveAtLeastOneChangedListener
            {
            get
                {
                if (!m_checkedForChangedListeners)
                    {
                    m_haveAtLeastOneChangedListener = (ChangeEventManager.CurrentInstanceChangeEventOptions.ListenToInstanceChangeEvents);
                    m_checkedForChangedListeners = true;
                    }
                return m_haveAtLeastOneChangedListener;
                }
            }
        #region Constructors

        /// <summary>
        /// Creates a new instance of the InstanceChangeEventContext class
        /// </summary>
        /// <param name="connection">RepositoryConnection that is needed to initialize the InstanceChangeEventManager</param>
        public InstanceChangeEventContext(RepositoryConnection connection)
            : this(connection, null)
            {
            }

        /// <summary>
        /// Creates a new instance of the InstanceChangeEventContext class
        /// </summary>
        /// <param name="connection">RepositoryConnection that is needed to initialize the InstanceChangeEventManager</param>
        /// <param name="manager">The InstanceChangeEventManager to use; when null, one is created on demand for the connection</param>
        public InstanceChangeEventContext(RepositoryConnection connection, InstanceChangeEventManager manager)
            {
            m_changeEventManager = manager;
            m_connection = connection;
            }

        #endregion
        #region Data Members

        /// <summary>
        /// Retrieves the connection being set initially by the constructor
        /// </summary>
        public RepositoryConnection Connection
            {
            get
                {
                return m_connection;
                }
            }
        private RepositoryConnection m_connection;

        /// <summary>
        /// Gets the InstanceChangeEventManager that is raising InstanceChanged Events
        /// </summary>
        public InstanceChangeEventManager ChangeEventManager
            {
            get
                {
                // The manager is created lazily, so a context that never raises or checks events
                // never builds one, and Dispose then has nothing to clear.
                if (m_changeEventManager == null)
                    {
                    m_changeEventManager = new InstanceChangeEventManager(m_connection);
                    }
                return m_changeEventManager;
                }
            }
        private InstanceChangeEventManager m_changeEventManager;

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Clears the changes recorded by the change event manager
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }

        private bool m_disposed;

        /// <summary>
        /// Clears the changes recorded by the change event manager
        /// </summary>
        /// <param name="disposing">True when called from Dispose()</param>
        protected virtual void Dispose(bool disposing)
            {
            // Dispose only clears a manager that already exists; it does not trigger the pending
            // changed event, so recorded changes are dropped unless TriggerInstanceChangedEvent
            // ran first.
            if (!m_disposed)
                {
                if (disposing && m_changeEventManager != null)
                    {
                    m_changeEventManager.Clear();
                    }
                }
            // Set outside the check so a second call is a no-op even when the first ran with
            // disposing false.
            m_disposed = true;
            }

        #endregion
        }

    /// <summary>
    /// Manages changes to the Instances and Relationships. It keeps track of what changed, if we are in preview mode
    /// or if we need to trigger a change event. It uses the associated ECRepositoryConnection to keep track of the current
    /// change event options. To change the behavior of this Manager change the associated connection's current InstanceChangeEventOptions
    /// </summary>
    public class InstanceChangeEventManager
        {
        /// <summary>
        /// Sentinel meaning no limit; CheckForMaxChangesCount returns early only on exactly this
        /// value.
        /// </summary>
        private const Int32 UNLIMITED_CACHE_SIZE = -1;

        private RepositoryConnection m_connection;
        private InstanceChangeEventOptions m_instanceChangeEventOptions;
        private ILogger m_logger;
        private string m_objectNameForLogger;
        /// <summary>
        /// Keyed by the record's ToString, so a second change to the same instance replaces the
        /// earlier record rather than adding one; relationship changes are kept in a list and never
        /// merged.
        /// </summary>
        private Dictionary<string, InstanceChangeRecord> m_instanceChanges;
        private List<RelationshipChangeRecord> m_relationshipChanges;
        private Int32 m_maxChangesCount;
        private bool m_suppressEventTrigger;

        /// <summary>
        /// Given the List of PropertyValues in the given IECNamedValueContainer, create a List of PropertyValueDifferences
        /// </summary>
        /// <param name="containerOfPropertyValues">Container whose non-null property values are converted</param>
        /// <returns>The list of PropertyValueDifferences, or null if no container was given</returns>
        public static IList<PropertyValueDifference> ConstructPropertyValueDifferencesFromPropertyValues(IECNamedValueContainer containerOfPropertyValues)
            {
            // A null container gives null, not an empty list; an empty container gives an empty
            // list.
            if (containerOfPropertyValues == null)
                return null;
            IList<PropertyValueDifference> propertyChanges = new List<PropertyValueDifference>();
            foreach (IECPropertyValue propertyValue in containerOfPropertyValues)
                {
                // Null values are skipped, so the result can be shorter than the container.
                if (!propertyValue.IsNull)
                    {
                    IECProperty prop = propertyValue.Property;
                    PropertyValueDifference propDiff = new PropertyValueDifference();
                    propDiff.AccessString = prop.Name;
                    propDiff.Before = propertyValue.StringValue;
                    // Only the before value is filled, which fits a record of values being
                    // removed.
                    propDiff.After = null;
                    propertyChanges.Add(propDiff);
                    }
                }
            return propertyChanges;
            }
        #region Properties
        /// <summary>
        /// This is the current Instance Change Event Options for the Connection.
        /// For a single operation we want to make sure that the options have not been changed
        /// in the middle.  Therefore I no longer reset this value every Commit.
        /// </summary>
        public virtual InstanceChangeEventOptions CurrentInstanceChangeEventOptions
            {
            get
                {
                // With no connection the options are null, and every On... method then
                // dereferences them, so those methods need a connection.
                if (m_connection == null)
                    return null;
                // Options are fetched once and kept, so one manager sees the same options for all
                // its operations even if the connection's options change later.
                if (m_instanceChangeEventOptions == null)
                    {
                    m_instanceChangeEventOptions = InstanceChangeEventOptions.GetInstanceChangeEventOptions(m_connection);
                    }
                return m_instanceChangeEventOptions;
                }
            }

        /// <summary>
        /// Maximum number of changes that we want to keep in our change caches before we trigger an event
        /// Negative numbers mean infinite changes allowed.
        /// </summary>
        public Int32 MaxChangesCount
            {
            get
                {
                return m_maxChangesCount;
                }
            set
                {
                m_maxChangesCount = value;
                }
            }

        /// <summary>
        /// Modifies the behavior of the InstanceChangeEventManager whether or not to suppress triggering change events. This is a public value so that it can be set to NOT trigger if called to trigger an event 
        /// </summary>
        public bool SuppressEventTrigger
            {
            get
                {
                return m_suppressEventTrigger;
                }
            set
                {
                m_suppressEventTrigger = value;
                }
            }

        private SEVERITY m_loggingSeverity = SEVERITY.LOG_DEBUG;

        /// <summary>
        /// Sets the severity level for all logging of this object.
        /// </summary>
        [CLSCompliant(false)]
        public SEVERITY LoggingSeverity
            {
            get
                {
                return m_loggingSeverity;
                }
            set
                {
                m_loggingSeverity = value;
                }
            }

        #endregion

        #region Constructor
        private static ILogger s_emptyLogger = new EmptyLogger();

        /// <summary>
        /// Initializes a new instance of the InstanceChangeEventManager class with the RepositoryConnection 
        /// </summary>
        /// <param name="connection">The connection associated with this InstanceChangeEventManager.</param>
        public InstanceChangeEventManager(RepositoryConnection connection)
            : this(connection, s_emptyLogger)
            {
            }

        /// <summary>
        /// Initializes a new instance of the InstanceChangeEventManager class with the RepositoryConnection 
        /// </summary>
        /// <param name="connection">The connection associated with this InstanceChangeEventManager.</param>
        /// <param name="logger">Some logger that should implement the ILogger interface. Use a BufferedLogger for production environment</param>
        [CLSCompliant(false)]
        public InstanceChangeEventManager(RepositoryConnection connection, ILogger logger)
            {
            m_connection = connection;
            m_logger = logger;
            m_instanceChanges = new Dictionary<string, InstanceChangeRecord>();
            m_relationshipChanges = new List<RelationshipChangeRecord>();
            // Starts unlimited, so no changed event fires automatically until MaxChangesCount is
            // set to a non-negative value.
            m_maxChangesCount = UNLIMITED_CACHE_SIZE;
            // used to log in the format:  objectname.methodname: log message
            m_objectNameForLogger = GetType().Name;
            // connection.ToString() runs here without a null check, so a null connection throws
            // during construction.
            m_logger.message(m_loggingSeverity, m_objectNameForLogger + ": " + m_objectNameForLogger + " was created for connection: " + connection.ToString());
            }
        #endregion

        #region API:InstanceChangeCachingMethods
        /// <summary>
        /// Remove the changes already recorded for this InstanceChangeEventManager
        /// </summary>
        public virtual void Clear()
            {
            m_instanceChanges.Clear();
            m_relationshipChanges.Clear();
            m_logger.message(m_loggingSeverity, m_objectNameForLogger + ": all cached records were cleared.");
            }

        /// <summary>
        /// Record a change to an Instance (no metadata changes with the instance).
        /// This is the method that Domain Write API should call whenever an Instance is changed.
        /// It records the change in the InstanceChangeEventManager as long as the it exists.
        /// After that the InstanceChangeEventManager will decide when and if to
        /// trigger a system InstanceChange event
        /// </summary>
        /// <param name="instance">IECInstance changed</param>
        /// <param name="propertyDifferences">PropertyValues for the IECInstance changed</param>
        /// <param name="changeAction">Were you trying to create, edit, or delete this instance</param>
        public virtual void OnInstanceChanged(IECInstance instance, IList<PropertyValueDifference> propertyDifferences, ChangeSetElementState changeAction)
            {
            OnInstanceChanged(instance, propertyDifferences, changeAction, ChangeClassification.Do);
            }

        /// <summary>
        /// Record a change to an Instance (no metadata changes with the instance).
        /// This is the method that Domain Write API should call whenever an Instance is changed.
        /// It records the change in the Change Manager as long as the Changemanager exists.
        /// After that the Change Manager will decide when and if to
        /// trigger a system InstanceChange event
        /// </summary>
        /// <param name="instance">IECInstance changed </param>
        /// <param name="propertyDifferences">PropertyValues for the IECInstance changed</param>
        /// <param name="changeAction">Were you trying to create, edit, or delete this instance</param>
        /// <param name="changeClassification">Classification of the logical change that we are triggering</param>
        public virtual void OnInstanceChanged(IECInstance instance, IList<PropertyValueDifference> propertyDifferences, ChangeSetElementState changeAction, ChangeClassification changeClassification)
            {
            if (instance == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
                }
            // When changed events are not listened to, nothing is recorded, so a later trigger has
            // nothing to raise.
            if (!CurrentInstanceChangeEventOptions.ListenToInstanceChangeEvents)
                {
                return;
                }
            m_logger.message(m_loggingSeverity, m_objectNameForLogger + ".OnInstanceChanged: An InstanceChangedRecord is being added to the cache.");
            InstanceChangeRecord instanceChangeRecord = null;
            // Deleted instances never carry the full instance as event payload; they keep only
            // class and id, with the instance kept on DeletedInstance.
            if (CurrentInstanceChangeEventOptions.IncludeInstanceInEvents && changeAction != ChangeSetElementState.Deleted)
                {
                instanceChangeRecord = new InstanceChangeRecord(changeAction, instance.InstanceId, instance, propertyDifferences);
                }
            else
                {
                instanceChangeRecord = new InstanceChangeRecord(changeAction, instance.ClassDefinition, instance.InstanceId, propertyDifferences);
                instanceChangeRecord.DeletedInstance = instance;
                }
            string key = instanceChangeRecord.ToString();
            // Indexer assignment, not Add, so a repeated key overwrites instead of throwing.
            m_instanceChanges[key] = instanceChangeRecord;
            // May raise the changed event and empty the caches right away when the limit is
            // reached.
            CheckForMaxChangesCount(changeClassification);
            }

        /// <summary>
        /// Called when you delete an instance (just to record that that instanceId was deleted, not part of the current graph,
        /// and that it had been an instance of a specific ECClass since all of that information was clear to me by then).
        /// This is the main version of this method that calls/triggers nothing.  Only records information for later.
        /// </summary>
        /// <param name="instanceId">The Id of the deleted Instance</param>
        /// <param name="ecClass">Hopefully the class of the instance that was deleted</param>
        public virtual void OnInstanceDeleted(string instanceId, IECClass ecClass)
            {
            if (!CurrentInstanceChangeEventOptions.ListenToInstanceChangeEvents)
                {
                return;
                }
            // ecClass and instanceId are not checked for null here.
            InstanceChangeRecord instanceChangeRecord = new InstanceChangeRecord(ChangeSetElementState.Deleted, ecClass, instanceId, null);
            string key = instanceChangeRecord.ToString();
            m_instanceChanges[key] = instanceChangeRecord;
            CheckForMaxChangesCount(ChangeClassification.Do);
            }

        /// <summary>
        /// This is the method that the Domain XMLWriter should call whenever an Instance is changed.
        /// Assuming that the hasListeners parameter is true (whatever that means to you)
        /// then we should trigger a preview event which gives the FSClass's an opportunity
        /// to cancel the change if desired (via the ArgumentCanceler parameter)
        /// </summary>
        /// <param name="instance">The Instance that is being modified or deleted</param>
        /// <param name="changeAction">Do you want to create, edit, or delete this instance</param>
        public virtual InstanceChangePreviewEventArguments OnInstanceChangePreview(IECInstance instance, ChangeSetElementState changeAction)
            {
            if (instance == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
                }
            // Returns null rather than event arguments when previews are off, so callers must
            // check for null before reading a cancel result.
            if (!CurrentInstanceChangeEventOptions.ListenToInstanceChangePreviewEvents)
                {
                return null;
                }

            m_logger.message(m_loggingSeverity, m_objectNameForLogger + ".OnInstanceChangePreview: An InstanceChangedRecord is being previewed by listeners.");
            InstanceChangeRecord instanceChangeRecord = null;
            if (CurrentInstanceChangeEventOptions.IncludeInstanceInEvents && changeAction != ChangeSetElementState.Deleted)
                {
                instanceChangeRecord = new InstanceChangeRecord(changeAction, instance.InstanceId, instance);
                }
            else
                {
                instanceChangeRecord = new InstanceChangeRecord(changeAction, instance.ClassDefinition, instance.InstanceId);
                }
            return TriggerChangeEventPreview(ChangeClassification.Do, instanceChangeRecord, null);
            }

        /// <summary>
        /// Called when an instance is in the process of changing. This is used interally by the InstanceChangeEventManager
        /// for the Changing event. It triggers an InstanceChangingEventArgs event providing access to the previous instance and to
        /// the current setting IECInstance
        /// </summary>
        /// <param name="previousInstance">The instance before the change</param>
        /// <param name="newInstance">The instance after the change</param>
        /// <param name="changeAction">Do you want to create, edit, or delete this instance</param>
        public virtual InstanceChangingEventArguments OnInstanceChanging(IECInstance previousInstance, IECInstance newInstance, ChangeSetElementState changeAction)
            {
            if (!CurrentInstanceChangeEventOptions.ListenToInstanceChangingEvents)
                {
                return null;
                }

            InstanceChangeRecord instanceChangeRecord;
            // Only the instances the action needs are required; an action outside these three
            // cases passes with no checks.
            switch (changeAction)
                {
                case ChangeSetElementState.Deleted:
                    if (previousInstance == null)
                        {
                        throw ThrowingPolicy.Apply(new ArgumentNullException("previousInstance"));
                        }
                    break;
                case ChangeSetElementState.New:
                    if (newInstance == null)
                        {
                        throw ThrowingPolicy.Apply(new ArgumentNullException("newInstance"));
                        }
                    break;
                case ChangeSetElementState.Modified:
                    if (previousInstance == null)
                        {
                        throw ThrowingPolicy.Apply(new ArgumentNullException("previousInstance"));
                        }
                    if (newInstance == null)
                        {
                        throw ThrowingPolicy.Apply(new ArgumentNullException("newInstance"));
                        }
                    break;
                }

            m_logger.message(m_loggingSeverity, m_objectNameForLogger + ".OnInstanceChanging: InstanceChangingEvent is being triggered for listeners.");
            instanceChangeRecord = null;
            // When IncludeInstanceInEvents is set and the action is not Deleted, newInstance is
            // dereferenced, so a null newInstance there throws a NullReferenceException rather
            // than an ArgumentNullException.
            if (CurrentInstanceChangeEventOptions.IncludeInstanceInEvents && changeAction != ChangeSetElementState.Deleted)
                {
                instanceChangeRecord = new InstanceChangeRecord(changeAction, newInstance.InstanceId, newInstance);
                }
            else
                {
                // The new instance is preferred; for a delete it is usually null and the previous
                // one is used.
                IECInstance changedInstance = newInstance != null ? newInstance : previousInstance;
                instanceChangeRecord = new InstanceChangeRecord(changeAction, changedInstance.ClassDefinition, changedInstance.InstanceId);
                }
            return TriggerChangingEvent(ChangeClassification.Do, instanceChangeRecord, null, previousInstance);
            }

        public virtual InstanceChangingEventArguments OnRelationshipChanging(IECRelationshipInstance previousRelationshipInstance, IECRelationshipInstance newRelationshipInstance, ChangeSetElementState changeAction)
            {
            if (!CurrentInstanceChangeEventOptions.ListenToInstanceChangingEvents)
                {
                return null;
                }

            RelationshipChangeRecord relationshipChangeRecord;
            switch (changeAction)
                {
                case ChangeSetElementState.Deleted:
                    if (previousRelationshipInstance == null)
                        {
                        throw ThrowingPolicy.Apply(new ArgumentNullException("previousRelationshipInstance"));
                        }
                    break;
                case ChangeSetElementState.New:
                    if (newRelationshipInstance == null)
                        {
                        throw ThrowingPolicy.Apply(new ArgumentNullException("newRelationshipInstance"));
                        }
                    break;
                case ChangeSetElementState.Modified:
                    if (previousRelationshipInstance == null)
                        {
                        throw ThrowingPolicy.Apply(new ArgumentNullException("previousRelationshipInstance"));
                        }
                    if (newRelationshipInstance == null)
                        {
                        throw ThrowingPolicy.Apply(new ArgumentNullException("newRelationshipInstance"));
                        }
                    break;
                }

            m_logger.message(m_loggingSeverity, m_objectNameForLogger + ".OnRelationshipChanging: InstanceChangingEvent is being triggered for listeners.");
            relationshipChangeRecord = null;
            // Unlike the instance case, the full relationship is included only for New, so
            // Modified records carry ids and classes only.
            if (CurrentInstanceChangeEventOptions.IncludeInstanceInEvents && changeAction == ChangeSetElementState.New)
                {
                relationshipChangeRecord = new RelationshipChangeRecord(changeAction, newRelationshipInstance);
                }
            else
                {
                IECRelationshipInstance changedRelationshipInstance = newRelationshipInstance != null ? newRelationshipInstance : previousRelationshipInstance;
                // Source and Target are dereferenced without checks; a relationship missing either
                // end throws here.
                IECInstance source = changedRelationshipInstance.Source;
                IECInstance target = changedRelationshipInstance.Target;
                relationshipChangeRecord = new RelationshipChangeRecord(
                    changeAction,
                    changedRelationshipInstance.ClassDefinition as IECRelationshipClass,
                    changedRelationshipInstance.InstanceId,
                    source.InstanceId,
                    source.ClassDefinition,
                    target.InstanceId,
                    target.ClassDefinition);
                }
            return TriggerChangingEvent(ChangeClassification.Do, null, relationshipChangeRecord, previousRelationshipInstance);
            }

        /// <summary>
        /// This is the method the Domain Write API should call whenever a Relationship Instance
        /// is changed.  Assuming that the hasListeners parameter is true (whatever that means to you)
        /// then we should trigger a preview event which gives the FSClass's an opportunity
        /// to cancel the change if desired (via the ArgumentCanceler parameter)
        /// </summary>
        /// <param name="relationshipInstance">The Instance that is being modified or deleted</param>
        /// <param name="changeAction">Do you want to create, edit, or delete this instance</param>
        public virtual InstanceChangePreviewEventArguments OnRelationshipChangePreview(IECRelationshipInstance relationshipInstance, ChangeSetElementState changeAction)
            {
            if (relationshipInstance == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("relationshipInstance"));
                }
            if (!CurrentInstanceChangeEventOptions.ListenToInstanceChangePreviewEvents)
                {
                return null;
                }

            m_logger.message(m_loggingSeverity, m_objectNameForLogger + ".OnRelationshipChangePreview: RelationshipChangeRecord is being previewed by listeners");
            RelationshipChangeRecord relationshipChangeRecord = null;
            if (CurrentInstanceChangeEventOptions.IncludeInstanceInEvents && changeAction != ChangeSetElementState.Deleted)
                {
                relationshipChangeRecord = new RelationshipChangeRecord(changeAction, relationshipInstance);
                }
            else
                {
                IECInstance source = relationshipInstance.Source;
                IECInstance target = relationshipInstance.Target;
                relationshipChangeRecord = new RelationshipChangeRecord(changeAction, relationshipInstance.ClassDefinition as IECRelationshipClass, relationshipInstance.InstanceId, source.InstanceId, source.ClassDefinition, target.InstanceId, target.ClassDefinition);
                }

            return TriggerChangeEventPreview(ChangeClassification.Do, null, relationshipChangeRecord);
            }

        /// <summary>
        /// This is the method that should be called whenever a RelationshipInstance is changed. It
        /// records the change in the Relationship manager but doesn't trigger
        /// a InstanceChanged event. It relies on the InstanceChangeEventManager to trigger a change when
        /// the appropriate time comes.
        /// </summary>
        /// <param name="relationshipInstance">The Instance that was changed</param>
        /// <param name="changeAction">Were you trying to create or delete the relationship</param>
        public virtual void OnRelationshipChanged(IECRelationshipInstance relationshipInstance, ChangeSetElementState changeAction)
            {
            OnRelationshipChanged(relationshipInstance, changeAction, ChangeClassification.Do);
            }

        /// <summary>
        /// This is the method that should be called whenever a RelationshipInstance is changed. It
        /// records the change in the Relationship manager but doesn't trigger
        /// a InstanceChanged event. It relies on the InstanceChangeEventManager to trigger a change when
        /// the appropriate time comes.
        /// </summary>
        /// <param name="relationshipInstance">The Instance that was changed</param>
        /// <param name="changeAction">Were you trying to create or delete the relationship</param>
        /// <param name="changeClassification">Classification of the logical change that we are triggering</param>
        public virtual void OnRelationshipChanged(IECRelationshipInstance relationshipInstance, ChangeSetElementState changeAction, ChangeClassification changeClassification)
            {
            if (relationshipInstance == null) throw ThrowingPolicy.Apply(new ArgumentNullException("relationshipInstance"));
            if (!CurrentInstanceChangeEventOptions.ListenToInstanceChangeEvents)
                {
                return;
                }

            m_logger.message(m_loggingSeverity, m_objectNameForLogger + ".OnRelationshipChanged: RelationshipChangeRecord was added to the cache");
            RelationshipChangeRecord relationshipChangeRecord = null;
            // Three shapes: ids only when instances are excluded, the relationship plus end ids
            // for a delete, otherwise the full relationship.
            if (!CurrentInstanceChangeEventOptions.IncludeInstanceInEvents)
                {
                IECInstance source = relationshipInstance.Source;
                IECInstance target = relationshipInstance.Target;
                relationshipChangeRecord = new RelationshipChangeRecord(changeAction, relationshipInstance.ClassDefinition as IECRelationshipClass, relationshipInstance.InstanceId, source.InstanceId, source.ClassDefinition, target.InstanceId, target.ClassDefinition);
                }
            else if (changeAction == ChangeSetElementState.Deleted)
                {
                IECInstance source = relationshipInstance.Source;
                IECInstance target = relationshipInstance.Target;
                relationshipChangeRecord = new RelationshipChangeRecord(changeAction, relationshipInstance, source.InstanceId, source.ClassDefinition, target.InstanceId, target.ClassDefinition);
                }
            else
                {
                relationshipChangeRecord = new RelationshipChangeRecord(changeAction, relationshipInstance);
                }

            // Appended, not merged, so repeated changes to one relationship each count toward
            // MaxChangesCount.
            m_relationshipChanges.Add(relationshipChangeRecord);
            CheckForMaxChangesCount(changeClassification);
            }

        /// <summary>
        /// This is the method that should be called whenever a RelationshipInstance is changed. It
        /// records the change in the Relationship manager but doesn't trigger
        /// a InstanceChanged event. It relies on the InstanceChangeEventManager to trigger a change when
        /// the appropriate time comes.
        /// </summary>
        /// <param name="previousRelationshipInstance">The RelationshipInstance that was changed</param>
        /// <param name="updatedRelationshipInstance">The updated ECRelationshipInstance</param>
        public virtual void OnRelationshipChanged(IECRelationshipInstance previousRelationshipInstance, IECRelationshipInstance updatedRelationshipInstance)
            {
            if (previousRelationshipInstance == null) throw ThrowingPolicy.Apply(new ArgumentNullException("previousRelationshipInstance"));
            if (updatedRelationshipInstance == null) throw ThrowingPolicy.Apply(new ArgumentNullException("updatedRelationshipInstance"));
            if (!CurrentInstanceChangeEventOptions.ListenToInstanceChangeEvents)
                {
                return;
                }
            m_logger.message(m_loggingSeverity, m_objectNameForLogger + ".OnRelationshipChange: RelationshipChangeRecord was added to the cache");
            RelationshipChangeRecord relationshipChangeRecord = null;
            IECInstance source = previousRelationshipInstance.Source;
            IECInstance target = previousRelationshipInstance.Target;
            // A relationship with a missing end is silently not recorded and does not count toward
            // the limit.
            if (source == null || target == null)
                {
                return;
                }
            // Ids and classes of the ends come from the previous relationship, while the
            // relationship class and id come from the updated one.
            relationshipChangeRecord = new RelationshipChangeRecord(ChangeSetElementState.Modified, updatedRelationshipInstance.ClassDefinition as IECRelationshipClass, updatedRelationshipInstance.InstanceId, source.InstanceId, source.ClassDefinition, target.InstanceId, target.ClassDefinition);
            m_relationshipChanges.Add(relationshipChangeRecord);
            CheckForMaxChangesCount(ChangeClassification.Do);
            }

        /// <summary>
        /// This is called whenever a change is made through the changemanager which means it will happen at most twice
        /// once when a instance is triggered, the other time when a relationship is triggered.
        /// This detemines if Change Events are being Triggered when the Max Cache Size is reached
        /// </summary>
        public virtual void CheckForMaxChangesCount(ChangeClassification changeClassification)
            {
            if (MaxChangesCount == UNLIMITED_CACHE_SIZE)
                {
                return;
                }
            // The limit must fire even when the caller suppressed triggers, so suppression is
            // lifted for this check and restored afterwards, even if the trigger throws.
            Boolean tempBool = SuppressEventTrigger;
            try
                {
                SuppressEventTrigger = false;
                // Counts both caches together, e.g. with MaxChangesCount 10, 7 instance and 3
                // relationship records fire the event; 0 or any negative value other than -1 fires
                // after every change.
                if (MaxChangesCount <= (m_instanceChanges.Count + m_relationshipChanges.Count))
                    {
                    TriggerInstanceChangedEvent(changeClassification);
                    }
                }
            finally
                {
                SuppressEventTrigger = tempBool;
                }
            }

        /// <summary>
        /// Loop through all of the instance changes and verify if the ResourceChangeType needs to change to delete
        /// </summary>
        public virtual void CheckForDeletedResources()
            {
            foreach (InstanceChangeRecord instanceChangeRecord in m_instanceChanges.Values)
                {
                // Only records already marked Deleted are touched, and only when resource events
                // are off.
                if (instanceChangeRecord.InstanceChangeType == ChangeSetElementState.Deleted)
                    {
                    // if the options don't allow resource changes to be listened to, then 
                    // force resource item changed types to be delete.
                    if (!CurrentInstanceChangeEventOptions.ListenToResourceChangeEvents)
                        {
                        instanceChangeRecord.ResourceChangeType = ChangeSetElementState.Deleted;
                        }
                    }
                }
            }

        /// <summary>
        /// This will determine whether or not to trigger a modified event, sent an event to be employed
        /// or just to drop changes that are being recorded.
        /// </summary>
        public virtual void TriggerInstanceChangedEvent(ChangeClassification changeClassification)
            {
            if (SuppressEventTrigger)
                {
                return;
                }
            else
                {
                switch (changeClassification)
                    {
                    case ChangeClassification.Do:
                        // With both caches empty no event is raised, so calling this with nothing
                        // recorded is harmless.
                        if (m_instanceChanges.Count <= 0 && m_relationshipChanges.Count <= 0)
                            {
                            return;
                            }
                        // The caches are cleared even if a listener throws, so a failing listener
                        // drops the batch instead of seeing it again.
                        try
                            {
                            CheckForDeletedResources();
                            TriggerChangedEvent(changeClassification, m_instanceChanges.Values, m_relationshipChanges);
                            }
                        finally
                            {
                            m_instanceChanges.Clear();
                            m_relationshipChanges.Clear();
                            }
                        break;
                    // Only Do is handled; any other classification throws even when suppression is
                    // off.
                    default:
                        throw ThrowingPolicy.Apply(new ProgrammerException("Unsupported event type: " + changeClassification.ToString()));
                    }
                }
            }

        /// <summary>
        /// Given two List of Changes, we trigger an event to listeners who are registered to listen to these kind of changes.
        /// </summary>
        /// <param name="changeClassification">ChangeClassification of the triggering event</param>
        /// <param name="instanceChangeRecords">Collection of InstanceChangeRecord</param>
        /// <param name="relationshipChangeRecords">Collection of RelationshipChangeRecords</param>
        public virtual void TriggerChangedEvent(ChangeClassification changeClassification, ICollection<InstanceChangeRecord> instanceChangeRecords, ICollection<RelationshipChangeRecord> relationshipChangeRecords)
            {
            if (m_logger.isSeverityEnabled(m_loggingSeverity))
                {
                m_logger.message(
                    m_loggingSeverity,
                    "FSInstanceChangeEventManager: Triggering " + changeClassification.ToString() +
                    " event with " + instanceChangeRecords.Count.ToString(System.Globalization.CultureInfo.InvariantCulture) +
                    " InstanceChangeRecords and " + relationshipChangeRecords.Count.ToString(System.Globalization.CultureInfo.InvariantCulture) +
                    " RelationshipChangeRecords.");
                }

            // Copies are passed because the caches are cleared right after triggering; listeners
            // holding the lists keep their records.
            IList<InstanceChangeRecord> instanceChanges = new List<InstanceChangeRecord>(instanceChangeRecords);
            IList<RelationshipChangeRecord> relationshipChanges = new List<RelationshipChangeRecord>(relationshipChangeRecords);
            InstanceChangedEventArguments instanceChangedEventArguments = new InstanceChangedEventArguments(m_connection, changeClassification, instanceChanges, relationshipChanges);
            InstanceChangedEvent instanceChangedEvent = new InstanceChangedEvent(instanceChangedEventArguments, null);
            instanceChangedEvent.Trigger(false);
            }

        /// <summary>
        /// Whenever we trigger the InstanceChanging event, there should be an instance change record
        /// or a relationship change record. However not both.
        /// </summary>
        /// <param name="changeClassification">classification of the triggering change</param>
        /// <param name="instanceChangeRecord">one of the records</param>
        /// <param name="relationshipChangeRecord">OR one of the records</param>
        /// <param name="previousInstance">The instance before the change</param>
        public virtual InstanceChangingEventArguments TriggerChangingEvent(ChangeClassification changeClassification, InstanceChangeRecord instanceChangeRecord, RelationshipChangeRecord relationshipChangeRecord, IECInstance previousInstance)
            {
            m_logger.message(m_loggingSeverity, m_objectNameForLogger + ": Triggering Instance Changing event");
            InstanceChangingEventArguments eventArgs = new InstanceChangingEventArguments(m_connection, changeClassification, instanceChangeRecord, relationshipChangeRecord, previousInstance);
            InstanceChangingEvent changeEvent = new InstanceChangingEvent(eventArgs, null);
            changeEvent.Trigger(false);
            // The same arguments object the listeners saw is returned, so their changes to it
            // reach the caller.
            return eventArgs;
            }

        /// <summary>
        /// Whenever we trigger the InstanceChangePreview event, there should be an instance change record
        /// or a relationship change record. However not both.
        /// </summary>
        /// <param name="changeClassification">classification of the triggering change</param>
        /// <param name="instanceChangeRecord">one of the records</param>
        /// <param name="relationshipChangeRecord">OR one of the records</param>
        public virtual InstanceChangePreviewEventArguments TriggerChangeEventPreview(ChangeClassification changeClassification, InstanceChangeRecord instanceChangeRecord, RelationshipChangeRecord relationshipChangeRecord)
            {
            if (m_logger.isSeverityEnabled(m_loggingSeverity))
                {
                m_logger.message(m_loggingSeverity, m_objectNameForLogger + ": Triggering preview of " + changeClassification.ToString() + " instance change event");
                }
            InstanceChangePreviewEventArguments eventArgs = new InstanceChangePreviewEventArguments(m_connection, changeClassification, instanceChangeRecord, relationshipChangeRecord);
            InstanceChangePreviewEvent previewEvent = new InstanceChangePreviewEvent(eventArgs, null);
            previewEvent.Trigger(false);
            // Returned after listeners ran so the caller can read any cancellation they set.
            return eventArgs;
            }
        #endregion
        }

    /// <summary>
    /// Named value accessor for an InstanceChangeEventManager.
    /// </summary>
    internal class InstanceChangeEventManagerAccessor : NamedValueAccessor<InstanceChangeEventManager, InstanceChangeEventManager>
        {
        }
    }
