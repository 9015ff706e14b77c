using System;
using System.Collections.Generic;

using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using BE = Bentley.Exceptions;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// Manages the tracking of events that can be caused by instance level changes over an operation.
    /// </summary>
    public class InstanceChangeEventManager
        {
        // Constants
        private const int UNLIMITED_CACHE_SIZE = -1;

        // Data Members
        private RepositoryConnection m_connection;
        /// <summary>
        /// Loaded lazily from the connection on first read of CurrentInstanceChangeEventOptions and
        /// kept for the life of the manager, so later changes to the connection's options are not
        /// seen.
        /// </summary>
        private InstanceChangeEventOptions m_instanceChangeEventOptions;
        /// <summary>
        /// Keyed by the change record's ToString(), so a second change to the same record key
        /// replaces the earlier one instead of adding a second entry.
        /// </summary>
        private Dictionary<string, InstanceChangeRecord> m_instanceChanges;
        private List<RelationshipChangeRecord> m_relationshipChanges;
        /// <summary>
        /// UNLIMITED_CACHE_SIZE (-1) turns off batching. Any other value fires and clears the cache
        /// once the combined instance and relationship record count reaches it.
        /// </summary>
        private int m_maxChangesCount;
        /// <summary>
        /// When true, TriggerInstanceChangedEvent returns without firing or clearing, so records
        /// keep accumulating.
        /// </summary>
        private bool m_suppressEventTrigger;

        /// <summary>
        /// Generate value differences from a collection of instance property values instead from 
        ///     implied DTO differences.
        /// Useful if a consumer of an instance calls the native APIs to modify values, and a 
        ///     set of value differences is required as part of GetPropertiesChanged() or 
        ///     ChangeMightHaveAffectedProperty().
        /// </summary>
        /// <param name="containerOfPropertyValues">An instance object or top-level struct specifying the 
        ///     current "written" values to be converted </param>
        /// <returns>A complete set of value differences representing the nonnull values 
        ///     contained in the specified container.</returns>
        public static IList<PropertyValueDifference> ConstructPropertyValueDifferencesFromPropertyValues
            (IECNamedValueContainer containerOfPropertyValues)
            {
            // A null container gives null rather than an empty list. Callers must tell the two
            // apart.
            if (null == containerOfPropertyValues)
                {
                return null;
                }
            List<PropertyValueDifference> diffs = new List<PropertyValueDifference>();
            foreach (IECPropertyValue iPV in containerOfPropertyValues)
                {
                // Null values yield no difference, so the result lists only properties that hold a
                // value.
                if (iPV.IsNull)
                    {
                    continue;
                    }
                // Only the property name is used as the access string, so nested struct members
                // are not given a full path.
                IECProperty iProp = iPV.Property;
                PropertyValueDifference diff = new PropertyValueDifference();
                diff.AccessString = iProp.Name;
                // The current value goes into Before and After stays null, so every difference
                // reads as a value being cleared.
                diff.Before = iPV.StringValue;
                diff.After = null;
                diffs.Add(diff);
                }
            return diffs;
            }

        /// <summary>
        /// Gets the current instance change event options.
        /// </summary>
        public virtual InstanceChangeEventOptions CurrentInstanceChangeEventOptions
            {
            get
                {
                // Without a connection there are no options. The On... methods dereference this
                // result, so they throw NullReferenceException when the manager was built with a
                // null connection.
                if (null == m_connection)
                    {
                    return null;
                    }
                if (null == m_instanceChangeEventOptions)
                    {
                    m_instanceChangeEventOptions = InstanceChangeEventOptions.GetInstanceChangeEventOptions(m_connection);
                    }
                return m_instanceChangeEventOptions;
                }
            }

        /// <summary>
        /// Gets or sets the max size of the number of change records that will be cached.  
        /// Any -1 means unlimited.
        /// </summary>
        /// <value>The max changes count.</value>
        public int MaxChangesCount
            {
            get { return m_maxChangesCount; }
            set { m_maxChangesCount = value; }
            }

        /// <summary>
        /// True when the management of events has been suppressed so that the manager will 
        /// track events without triggering them.
        /// </summary>        
        public bool SuppressEventTrigger
            {
            get { return m_suppressEventTrigger; }
            set { m_suppressEventTrigger = value; }
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstanceChangeEventManager"/> class.
        /// </summary>
        public InstanceChangeEventManager(RepositoryConnection connection)
            {
            m_connection = connection;
            m_instanceChanges = new Dictionary<string, InstanceChangeRecord>();
            m_relationshipChanges = new List<RelationshipChangeRecord>();
            // Batching is off until MaxChangesCount is set. Records then build up until
            // TriggerInstanceChangedEvent or Clear is called.
            m_maxChangesCount = UNLIMITED_CACHE_SIZE;   // default is unlimited
            }

        /// <summary>
        /// Clear the cache of changes.
        /// </summary>
        public virtual void Clear()
            {
            m_instanceChanges.Clear();
            m_relationshipChanges.Clear();
            }

        /// <summary>
        /// Keeps track of an instance change for a completed (not preview) instance action.
        /// Ok to call after the change has actually been triggered.
        /// </summary>
        /// <param name="instance">The instance of the change made.</param>
        /// <param name="propertyDifferences">The property differences.</param>
        /// <param name="changeAction">The change action.</param>
        public virtual void OnInstanceChanged(IECInstance instance, IList<PropertyValueDifference> propertyDifferences, ChangeSetElementState changeAction)
            {
            if (null == instance)
                {
                throw BE.ThrowingPolicy.Apply(new ArgumentNullException("instance"));
                }

            // shortcut if we are not listening to changes 
            if (!CurrentInstanceChangeEventOptions.ListenToInstanceChangeEvents)
                {
                return;
                }

            // Create the change record.
            InstanceChangeRecord instanceChangeRecord = null;
            // A deletion never carries the live instance in the record's main slot. It is attached
            // through DeletedInstance instead.
            if (CurrentInstanceChangeEventOptions.IncludeInstanceInEvents && ChangeSetElementState.Deleted != changeAction)
                {
                instanceChangeRecord = new InstanceChangeRecord
                    (
                    changeAction,
                    instance.InstanceId,
                    instance,
                    propertyDifferences
                    );
                }
            else
                {
                instanceChangeRecord = new InstanceChangeRecord
                    (
                    changeAction,
                    instance.ClassDefinition,
                    instance.InstanceId,
                    propertyDifferences
                    );
                // DeletedInstance is set on every record that takes this branch, including New and
                // Modified ones when IncludeInstanceInEvents is off.
                instanceChangeRecord.DeletedInstance = instance;
                }

            // Use the key toString to detect whether we should add a new record or update an existing one.
            string key = instanceChangeRecord.ToString();
            // Removing and re-adding keeps only the latest record for a key. It also moves that
            // key to the end of the Dictionary's enumeration in practice, though the Dictionary
            // does not guarantee that order.
            if (m_instanceChanges.ContainsKey(key))
                {
                m_instanceChanges.Remove(key);
                }
            m_instanceChanges.Add(key, instanceChangeRecord);

            // Check the number of objects cached.
            this.CheckForMaxChangesCount(ChangeClassification.Do);
            }

        /// <summary>
        /// Triggers an instance change preview event for an instance action.
        /// </summary>
        /// <param name="instance">The instance that is the target of the change.</param>
        /// <param name="changeAction">The change action.</param>
        public virtual InstanceChangePreviewEventArguments OnInstanceChangePreview(IECInstance instance, ChangeSetElementState changeAction)
            {
            if (null == instance)
                {
                throw BE.ThrowingPolicy.Apply(new ArgumentNullException("instance"));
                }

            // Shortcut if we are not listening to change preview events.     
            if (!CurrentInstanceChangeEventOptions.ListenToInstanceChangePreviewEvents)
                {
                return null;
                }

            // Create the change record without the object.
            InstanceChangeRecord instanceChangeRecord = null;
            // Same rule as OnInstanceChanged: a deleted instance is identified only by class and
            // id.
            if (CurrentInstanceChangeEventOptions.IncludeInstanceInEvents && ChangeSetElementState.Deleted != changeAction)
                {
                instanceChangeRecord = new InstanceChangeRecord
                    (
                    changeAction,
                    instance.InstanceId,
                    instance
                    );
                }
            else
                {
                instanceChangeRecord = new InstanceChangeRecord
                    (
                    changeAction,
                    instance.ClassDefinition,
                    instance.InstanceId
                    );
                }

            // Trigger the preview event immediately.
            return TriggerChangeEventPreview(ChangeClassification.Do, instanceChangeRecord, null);
            }

        /// <summary>
        /// Triggers the instance changing event immediately.
        /// </summary>
        /// <param name="previousInstance">The instance as it is currently in the database.</param>
        /// <param name="newInstance">The instance after the requested change.</param>
        /// <param name="changeAction">The change action.</param>
        public virtual InstanceChangingEventArguments OnInstanceChanging
            (
            IECInstance previousInstance,
            IECInstance newInstance,
            ChangeSetElementState changeAction
            )
            {
            // shortcut if we are not listening to changing events
            if (!CurrentInstanceChangeEventOptions.ListenToInstanceChangingEvents)
                {
                // Null here means no listener ran, so there is nothing to cancel. Callers must not
                // treat it as a veto.
                return null;
                }

            // Validate that we have the instances that we expect to have for the action.
            switch (changeAction)
                {
                // Each action checks only the instances it needs. An action value not listed here
                // is not checked at all.
                case ChangeSetElementState.Deleted:
                    if (null == previousInstance)
                        {
                        throw BE.ThrowingPolicy.Apply(new ArgumentNullException("previousInstance"));
                        }
                    break;
                case ChangeSetElementState.New:
                    if (null == newInstance)
                        {
                        throw BE.ThrowingPolicy.Apply(new ArgumentNullException("newInstance"));
                        }
                    break;
                case ChangeSetElementState.Modified:
                    if (null == previousInstance)
                        {
                        throw BE.ThrowingPolicy.Apply(new ArgumentNullException("previousInstance"));
                        }
                    if (null == newInstance)
                        {
                        throw BE.ThrowingPolicy.Apply(new ArgumentNullException("newInstance"));
                        }
                    break;
                }

            // Create the change record.
            InstanceChangeRecord instanceChangeRecord = null;
            if (CurrentInstanceChangeEventOptions.IncludeInstanceInEvents && ChangeSetElementState.Deleted != changeAction)
                {
                // This branch dereferences newInstance, which the switch guarantees only for New
                // and Modified.
                instanceChangeRecord = new InstanceChangeRecord
                    (
                    changeAction,
                    newInstance.InstanceId,
                    newInstance
                    );
                }
            else
                {
                // A deletion only requires the previous instance.
                IECInstance changedInstance = newInstance ?? previousInstance;
                // For a deletion newInstance may be null, so the class and id come from the
                // previous instance.
                instanceChangeRecord = new InstanceChangeRecord
                    (
                    changeAction,
                    changedInstance.ClassDefinition,
                    changedInstance.InstanceId
                    );
                }

            // Trigger the changing event.
            return TriggerChangingEvent(ChangeClassification.Do, instanceChangeRecord, null, previousInstance);
            }

        /// <summary>
        /// Generates a preview instance changing event for a pending relationship change (not yet persisted).
        /// </summary>
        /// <param name="previousRelationshipInstance">The previous relationship instance as it is currently in the database.</param>
        /// <param name="newRelationshipInstance">The relationship instance after the proposed change.</param>
        /// <param name="changeAction">The change action.</param>
        public virtual InstanceChangingEventArguments OnRelationshipChanging
            (
            IECRelationshipInstance previousRelationshipInstance,
            IECRelationshipInstance newRelationshipInstance,
            ChangeSetElementState changeAction
            )
            {
            // shortcut if we are not listening to changing events
            if (!CurrentInstanceChangeEventOptions.ListenToInstanceChangingEvents)
                {
                return null;
                }

            // Validate that we have the instances that we expect to have for the action.
            switch (changeAction)
                {
                case ChangeSetElementState.Deleted:
                    if (null == previousRelationshipInstance)
                        {
                        throw BE.ThrowingPolicy.Apply(new ArgumentNullException("previousRelationshipInstance"));
                        }
                    break;
                case ChangeSetElementState.New:
                    if (null == newRelationshipInstance)
                        {
                        throw BE.ThrowingPolicy.Apply(new ArgumentNullException("newRelationshipInstance"));
                        }
                    break;
                case ChangeSetElementState.Modified:
                    if (null == previousRelationshipInstance)
                        {
                        throw BE.ThrowingPolicy.Apply(new ArgumentNullException("previousRelationshipInstance"));
                        }
                    if (null == newRelationshipInstance)
                        {
                        throw BE.ThrowingPolicy.Apply(new ArgumentNullException("newRelationshipInstance"));
                        }
                    break;
                }

            // Create the change record.
            RelationshipChangeRecord relationshipChangeRecord = null;
            // Unlike the instance path, only New carries the full relationship object. Modified
            // and Deleted are described by ids and classes alone.
            if (CurrentInstanceChangeEventOptions.IncludeInstanceInEvents && changeAction == ChangeSetElementState.New)
                {
                relationshipChangeRecord = new RelationshipChangeRecord
                    (
                    changeAction,
                    newRelationshipInstance
                    );
                }
            else
                {
                // A deletion only requires the previous relationship instance.
                IECRelationshipInstance changedRelationshipInstance = newRelationshipInstance ?? previousRelationshipInstance;
                // The relationship's Source and Target are dereferenced without a null check, so a
                // relationship missing an end throws here.
                IECInstance source = changedRelationshipInstance.Source;
                IECInstance target = changedRelationshipInstance.Target;
                relationshipChangeRecord = new RelationshipChangeRecord
                    (
                    changeAction,
                    changedRelationshipInstance.ClassDefinition as IECRelationshipClass,
                    changedRelationshipInstance.InstanceId,
                    source.InstanceId,
                    source.ClassDefinition,
                    target.InstanceId,
                    target.ClassDefinition
                    );
                }

            // Trigger the changing event.
            return TriggerChangingEvent(ChangeClassification.Do, null, relationshipChangeRecord, previousRelationshipInstance);
            }

        /// <summary>
        /// Triggers an relationship change preview event.
        /// </summary>
        /// <param name="relationshipInstance">The relationship instance that is the target of the change.</param>
        /// <param name="changeAction">The change action.</param>
        public virtual InstanceChangePreviewEventArguments OnRelationshipChangePreview(IECRelationshipInstance relationshipInstance, ChangeSetElementState changeAction)
            {
            if (null == relationshipInstance)
                {
                throw BE.ThrowingPolicy.Apply(new ArgumentNullException("relationshipInstance"));
                }

            // Shortcut if we are not listening to change preview events.     
            if (!CurrentInstanceChangeEventOptions.ListenToInstanceChangePreviewEvents)
                {
                return null;
                }

            // Create the change record without the object if the instance should not be included in events.
            RelationshipChangeRecord relationshipChangeRecord = null;
            // A deletion is described by ids and classes only, so the record does not hold the
            // relationship object.
            if (CurrentInstanceChangeEventOptions.IncludeInstanceInEvents && ChangeSetElementState.Deleted != changeAction)
                {
                relationshipChangeRecord = new RelationshipChangeRecord
                    (
                    changeAction,
                    relationshipInstance
                    );
                }
            else
                {
                IECInstance source = relationshipInstance.Source;
                IECInstance target = relationshipInstance.Target;
                relationshipChangeRecord = new RelationshipChangeRecord
                    (
                    changeAction,
                    relationshipInstance.ClassDefinition as IECRelationshipClass,
                    relationshipInstance.InstanceId,
                    source.InstanceId,
                    source.ClassDefinition,
                    target.InstanceId,
                    target.ClassDefinition
                    );
                }

            // Trigger the preview event immediately.
            return TriggerChangeEventPreview(ChangeClassification.Do, null, relationshipChangeRecord);
            }

        /// <summary>
        /// Keeps track of a relationship instance change for a completed (not preview) instance action.
        /// Ok to call after the change has actually been triggered.
        /// </summary>
        /// <param name="relationshipInstance">The relationship instance that describes the change.</param>
        /// <param name="changeAction">The change action.</param>
        public virtual void OnRelationshipChanged(IECRelationshipInstance relationshipInstance, ChangeSetElementState changeAction)
            {
            if (null == relationshipInstance)
                {
                throw BE.ThrowingPolicy.Apply(new ArgumentNullException("relationshipInstance"));
                }

            // shortcut if we are not listening to changes 
            if (!CurrentInstanceChangeEventOptions.ListenToInstanceChangeEvents)
                {
                return;
                }

            // Create the change record without the instance if the instance should not be included in events.
            RelationshipChangeRecord relationshipChangeRecord = null;
            // There are three cases. With instances excluded, only ids and classes are kept. A
            // deletion keeps the object plus its end ids. Any other action keeps the object alone.
            if (!CurrentInstanceChangeEventOptions.IncludeInstanceInEvents)
                {
                IECInstance source = relationshipInstance.Source;
                IECInstance target = relationshipInstance.Target;
                relationshipChangeRecord = new RelationshipChangeRecord
                    (
                    changeAction,
                    relationshipInstance.ClassDefinition as IECRelationshipClass,
                    relationshipInstance.InstanceId,
                    source.InstanceId,
                    source.ClassDefinition,
                    target.InstanceId,
                    target.ClassDefinition
                    );
                }
            else if (changeAction == ChangeSetElementState.Deleted)
                {
                IECInstance source = relationshipInstance.Source;
                IECInstance target = relationshipInstance.Target;
                relationshipChangeRecord = new RelationshipChangeRecord
                    (
                    changeAction,
                    relationshipInstance,
                    source.InstanceId,
                    source.ClassDefinition,
                    target.InstanceId,
                    target.ClassDefinition
                    );
                }
            else
                {
                relationshipChangeRecord = new RelationshipChangeRecord
                    (
                    changeAction,
                    relationshipInstance
                    );
                }
            // Relationship records are appended without de-duplication, so repeated changes to the
            // same link all go into the batch.
            m_relationshipChanges.Add(relationshipChangeRecord);

            // Check the number of objects cached.
            this.CheckForMaxChangesCount(ChangeClassification.Do);
            }

        /// <summary>
        /// Keeps track of a relationship change in which an existing relationship instance is replaced
        /// by an updated one.  The change is recorded as a single modification that uses the class and id
        /// of the updated relationship and the source and target of the previous relationship.
        /// </summary>
        /// <param name="previousRelationshipInstance">The relationship instance before the change.</param>
        /// <param name="updatedRelationshipInstance">The relationship instance after the change.</param>
        public virtual void OnRelationshipChanged
            (
            IECRelationshipInstance previousRelationshipInstance,
            IECRelationshipInstance updatedRelationshipInstance
            )
            {
            if (null == previousRelationshipInstance)
                {
                throw BE.ThrowingPolicy.Apply(new ArgumentNullException("previousRelationshipInstance"));
                }
            if (null == updatedRelationshipInstance)
                {
                throw BE.ThrowingPolicy.Apply(new ArgumentNullException("updatedRelationshipInstance"));
                }

            // shortcut if we are not listening to changes 
            if (!CurrentInstanceChangeEventOptions.ListenToInstanceChangeEvents)
                {
                return;
                }

            // Create the change record without the instance if the instance should not be included in events.
            RelationshipChangeRecord relationshipChangeRecord = null;
            // The ends come from the previous relationship, while the class and id come from the
            // updated one. That mix is why one Modified record can stand in for the replacement.
            IECInstance source = previousRelationshipInstance.Source;
            IECInstance target = previousRelationshipInstance.Target;
            if (null == source || null == target)
                {
                // Should never happen, but a strange/bad implementer might return a null instance instead of
                // a distinguished null pointer implementation.
                // The previous relationship instance is on its way out of existence, and hence by implication,
                // something has gone wrong in the sequencing of events generated by the persistence implementation,
                // but continuing to function in the face of this inconsistency is more friendly to users of the API.
                return;
                }

            // The action is always Modified, whatever the caller was doing.
            relationshipChangeRecord = new RelationshipChangeRecord
                (
                ChangeSetElementState.Modified,
                updatedRelationshipInstance.ClassDefinition as IECRelationshipClass,
                updatedRelationshipInstance.InstanceId,
                source.InstanceId,
                source.ClassDefinition,
                target.InstanceId,
                target.ClassDefinition
                );
            m_relationshipChanges.Add(relationshipChangeRecord);

            // Check the number of objects cached.
            this.CheckForMaxChangesCount(ChangeClassification.Do);
            }

        /// <summary>
        /// Check the number of change records that have been cached.  When the count reaches a specified amount, 
        /// generate change events and clear the cache.
        /// </summary>
        /// <param name="changeClassification">The change classification.</param>
        public virtual void CheckForMaxChangesCount(ChangeClassification changeClassification)
            {
            // Shortcut if we are still unlimited.
            if (MaxChangesCount == UNLIMITED_CACHE_SIZE)
                {
                return;
                }

            // Batching must fire even while suppression is on. Otherwise the cache could grow past
            // the limit indefinitely. The finally block restores the caller's setting.
            bool suppressOld = this.SuppressEventTrigger;
            try
                {
                // We need to trigger and clear the cache.
                this.SuppressEventTrigger = false;
                // With a limit of 3, holding 2 instance records and 1 relationship record fires
                // and clears the batch. A limit of 0 or any negative other than -1 fires on every
                // tracked change.
                if (MaxChangesCount <= (m_instanceChanges.Count + m_relationshipChanges.Count))
                    {
                    TriggerInstanceChangedEvent(changeClassification);
                    }
                }
            finally
                {
                this.SuppressEventTrigger = suppressOld;
                }
            }

        /// <summary>
        /// Prepares for instance change events.  
        /// For instance, we may have a deleted resource but be tracking changes in the resource.
        /// </summary>
        public virtual void CheckForDeletedResources()
            {
            foreach (InstanceChangeRecord instance in m_instanceChanges.Values)
                {
                // A deleted instance is marked as a deleted resource only when resource change
                // events are not being listened to.
                if (ChangeSetElementState.Deleted == instance.InstanceChangeType && !CurrentInstanceChangeEventOptions.ListenToResourceChangeEvents)
                    {
                    instance.ResourceChangeType = ChangeSetElementState.Deleted;
                    }
                }
            }

        /// <summary>
        /// Generates change events for the instance and relationship change records that have been cached.
        /// </summary>
        public virtual void TriggerInstanceChangedEvent(ChangeClassification changeClassification)
            {
            if (this.SuppressEventTrigger)
                {
                return;
                }

            // Execute the case that is appropriate for the current change action in response to the events.
            switch (changeClassification)
                {
                case ChangeClassification.Do:
                    // An empty batch fires nothing, so listeners never receive an empty changed
                    // event.
                    if (0 >= m_instanceChanges.Count && 0 >= m_relationshipChanges.Count)
                        {
                        // Nothing to trigger and clear.
                        return;
                        }
                    // The cache is cleared even when a listener throws, so a failed batch is
                    // dropped and never re-sent.
                    try
                        {
                        this.CheckForDeletedResources();
                        TriggerChangedEvent(changeClassification, m_instanceChanges.Values, m_relationshipChanges);
                        }
                    finally
                        {
                        m_instanceChanges.Clear();
                        m_relationshipChanges.Clear();
                        }
                    break;
                default:
                    // Only Do is supported here. Any other classification throws and leaves the
                    // cache untouched.
                    throw BE.ThrowingPolicy.Apply(new BE.ProgrammerException("Unsupported event type: " + changeClassification.ToString()));
                }
            }

        /// <summary>
        /// Generate events with the specified change classification and a set of instance change records.
        /// </summary>
        /// <param name="changeClassification">The change classification for the event.</param>
        /// <param name="instanceChangeRecords">Collection of instance change records.</param>
        /// <param name="relationshipChangeRecords">Collection of relationship change records.</param>
        public virtual void TriggerChangedEvent(ChangeClassification changeClassification, ICollection<InstanceChangeRecord> instanceChangeRecords, ICollection<RelationshipChangeRecord> relationshipChangeRecords)
            {
            // The records are copied into new lists so that clearing the cache after the event
            // does not empty the lists the event arguments hold.
            IList<InstanceChangeRecord> instanceChanges = new List<InstanceChangeRecord>(instanceChangeRecords);
            IList<RelationshipChangeRecord> relationshipChanges = new List<RelationshipChangeRecord>(relationshipChangeRecords);
            InstanceChangedEventArguments args = new InstanceChangedEventArguments(m_connection, changeClassification, instanceChanges, relationshipChanges);
            InstanceChangedEvent instanceChangedEvent = new InstanceChangedEvent(args, null);
            instanceChangedEvent.Trigger(false);
            }

        /// <summary>
        /// Triggers the changing event.
        /// </summary>
        /// <param name="instanceChangeRecord">The instance change record.</param>
        public virtual InstanceChangingEventArguments TriggerChangingEvent(ChangeClassification changeClassification, InstanceChangeRecord instanceChangeRecord, RelationshipChangeRecord relationshipChangeRecord, IECInstance previousInstance)
            {
            // Create the event arguments.
            InstanceChangingEventArguments eventArgs = new InstanceChangingEventArguments(m_connection, changeClassification, instanceChangeRecord, relationshipChangeRecord, previousInstance);

            // Create the event and trigger immediately.
            InstanceChangingEvent changingEvent = new InstanceChangingEvent(eventArgs, null);
            // Listeners run synchronously before this returns, so any cancel flag they set is
            // already in eventArgs.
            changingEvent.Trigger(false);

            // Return the event args so the caller can examine the cancel flag.
            return eventArgs;
            }

        /// <summary>
        /// Triggers the instance change preview event.
        /// </summary>
        public virtual InstanceChangePreviewEventArguments TriggerChangeEventPreview(ChangeClassification changeClassification, InstanceChangeRecord instanceChangeRecord, RelationshipChangeRecord relationshipChangeRecord)
            {
            // Create the event arguments.
            InstanceChangePreviewEventArguments eventArgs = new InstanceChangePreviewEventArguments(m_connection, changeClassification, instanceChangeRecord, relationshipChangeRecord);

            // Create the event and trigger immediately.
            InstanceChangePreviewEvent previewEvent = new InstanceChangePreviewEvent(eventArgs, null);
            // Listeners run synchronously, so the veto flag in the returned arguments is final.
            previewEvent.Trigger(false);

            // Return the event args so the caller can examine the vetoed flag.
            return eventArgs;
            }
        }

    /// <summary>
    /// This accessor's key and value type are both the manager itself.
    /// </summary>
    internal class InstanceChangeEventManagerAccessor :
            Bentley.Collections.NamedValueAccessor<InstanceChangeEventManager, InstanceChangeEventManager>
        {
        }
    }
