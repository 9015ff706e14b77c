using System;
using System.Collections.Generic;

using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.ECSystem.Logging;
using Bentley.Logging;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// Identifies what happened to the EC Instance, and what the instance looked like before and after the change.
    /// </summary>
    /// <remarks>Used for event arguments.</remarks>
    public class InstanceChangeRecord : IExtendable
        {
        private OptimizedDictionary<object> m_extendedData;
        private ChangeSetElementState m_instanceChangeType;
        private string m_instanceIdBeforeChange;
        private IECClass m_classOfInstance;
        private IECInstance m_instanceAfterChange;
        private IECInstance m_deletedInstance;
        private ChangeSetElementState m_resourceChangeType;
        private IList<PropertyValueDifference> m_propertyValueDifferences;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="classOfInstance"/> is null.</exception>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="instanceIdBeforeChange"/> is null or empty string.</exception>
        public InstanceChangeRecord(ChangeSetElementState instanceChangeType, IECClass classOfInstance, string instanceIdBeforeChange, IList<PropertyValueDifference> propertyValueDifferences)
            {
            // The class and the before-change id are required for every record, because merging is
            // keyed by the id and ToString uses the class name.
            if (null == classOfInstance)
                throw ThrowingPolicy.Apply(new ArgumentNullException("classOfInstance"));
            if (String.IsNullOrEmpty(instanceIdBeforeChange))
                throw ThrowingPolicy.Apply(new ArgumentNullException("instanceIdBeforeChange"));

            m_instanceChangeType = instanceChangeType;
            m_classOfInstance = classOfInstance;
            m_instanceIdBeforeChange = instanceIdBeforeChange;
            m_resourceChangeType = ChangeSetElementState.Existing;

            // Differences are kept only for Deleted and Modified. For New and Existing they are
            // dropped even when passed in.
            if (instanceChangeType == ChangeSetElementState.Deleted || instanceChangeType == ChangeSetElementState.Modified)
                {
                // list of property value differences for New or Existing types doesn't make any sense. In both cases property values are loaded fresh from repository
                m_propertyValueDifferences = propertyValueDifferences;
                }
            else
                {
                m_propertyValueDifferences = null;
                }
            }

        /// <summary>
        /// Overload
        /// </summary>
        public InstanceChangeRecord(ChangeSetElementState instanceChangeType, IECClass classOfInstance, string instanceIdBeforeChange)
            : this(instanceChangeType, classOfInstance, instanceIdBeforeChange, null)
            {}

        /// <summary>
        /// Constructor for New, Modified and Existing events. For Deleted, use another constructor
        /// </summary>
        /// <param name="propertyValueDifferences">has to be non-null if instanceChangeType is Modified</param>
        public InstanceChangeRecord(ChangeSetElementState instanceChangeType, string instanceIdBeforeChange, 
                                    IECInstance instanceAfterChange, IList<PropertyValueDifference> propertyValueDifferences)
            : this(instanceChangeType, instanceIdBeforeChange, instanceAfterChange, propertyValueDifferences, false)
            {}
       
        internal InstanceChangeRecord(ChangeSetElementState instanceChangeType, string subjectInstanceId,
                                      IECInstance subjectInstance, IList<PropertyValueDifference> propertyValueDifferences, bool allowOverrideForDelete)
            : this(instanceChangeType, subjectInstance.ClassDefinition, subjectInstanceId, propertyValueDifferences)
            {
            if (null == subjectInstance)
                throw ThrowingPolicy.Apply(new ArgumentNullException("subjectInstance"));

            // Public callers cannot build a Deleted record that holds the instance. Only internal
            // callers that pass allowOverrideForDelete can.
            if (ChangeSetElementState.Deleted == instanceChangeType && false == allowOverrideForDelete)
                throw ThrowingPolicy.Apply(new ProgrammerException("Deleted state in this constructor is not supported."));

            // Exactly one of DeletedInstance and InstanceAfterChange is set, chosen by the state.
            if (ChangeSetElementState.Deleted == instanceChangeType)
                {
                m_deletedInstance = subjectInstance;
                m_instanceAfterChange = null;
                }
            else
                {
                m_instanceAfterChange = subjectInstance;
                m_deletedInstance = null;
                }
            }

        /// <summary>
        /// Overloads constructor
        /// </summary>
        public InstanceChangeRecord(ChangeSetElementState instanceChangeType, string instanceIdBeforeChange, IECInstance instanceAfterChange)
            : this(instanceChangeType, instanceIdBeforeChange, instanceAfterChange, null)
            {}

        /// <summary>
        /// Provides a way to set key value pairs in ExtendedData
        /// </summary>
        /// <value></value>
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
            {
            // The setter accessor passes the field by reference, so it can create the dictionary
            // on first write. The read accessor below gets the current value, which may still be
            // null.
            get { return OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData); }
            }

        /// <summary>
        /// Provides a way to get key value pairs in ExtendedData
        /// </summary>
        /// <value></value>
        public IReadAndRemoveNamedValues<object> ExtendedData
            {
            get { return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData); }
            }

        /// <summary>
        /// State of the instance that triggered the event
        /// </summary>
        /// <value></value>
        public ChangeSetElementState InstanceChangeType
            {
            get { return m_instanceChangeType; }
            }

        /// <summary>
        /// State of the managing instance that triggered the event
        /// </summary>
        /// <value></value>
        public ChangeSetElementState ResourceChangeType
            {
            get { return m_resourceChangeType; }
            set { m_resourceChangeType = value; }
            }
        
        /// <summary>
        /// InstanceId of the instance before it was changed
        /// </summary>
        /// <value></value>
        public string InstanceIdBeforeChange
            {
            get { return m_instanceIdBeforeChange; }
            }

        /// <summary>
        /// Instance of instance after the change, which triggered this event.
        /// <para>
        /// Only available when InstanceChangeType is New, Modified or Existing. Otherwise <see cref="IECInstance"/> is set to null.
        /// </para>
        /// </summary>
        /// <value></value>
        public IECInstance InstanceAfterChange
            {
            get { return m_instanceAfterChange; }
            }

        /// <summary>
        /// Instance which triggered this event in case it was Deleted.
        /// <para>
        /// Only available when InstanceChangeType is Deleted. Otherwise <see cref="IECInstance"/> is set to null. To set value for this property use the constructor for Deleted instances.
        /// </para>
        /// </summary>
        /// <value></value>
        public IECInstance DeletedInstance
            {
            get { return m_deletedInstance; }
            set { m_deletedInstance = value; }
            }

        /// <summary>
        /// Returns <see cref="IECClass"/> of the instance which triggered this event.
        /// </summary>
        public IECClass ClassOfInstance
            {
            get { return m_classOfInstance; }
            }

        /// <summary>
        /// Returns a string identifying this change record.  Useful for error diagnostics.
        /// </summary>
        /// <returns>
        /// String identifying this change record.
        /// </returns>
        public override string ToString()
            {
            // The old and new ids are shown only when an after-change instance exists and its id
            // differs, for example when a temporary id was replaced on save.
            if ((null != this.InstanceAfterChange) && (this.InstanceIdBeforeChange != this.InstanceAfterChange.InstanceId))
                return this.InstanceChangeType.ToString() + "::" + this.ClassOfInstance.Name + "::old:" + this.InstanceIdBeforeChange + "::new:" + this.InstanceAfterChange.InstanceId + "::Resource-" + this.ResourceChangeType.ToString();
            else
                return this.InstanceChangeType.ToString() + "::" + this.ClassOfInstance.Name + "::" + this.InstanceIdBeforeChange + "::Resource-" + this.ResourceChangeType.ToString();
            }

        /// <summary>
        /// Returns a lit of PropertyValueDifference objects that describe changes to instance property values
        /// </summary>
        /// <value>List of PropertyValueDifference</value>
        public IList<PropertyValueDifference> PropertyValueDifferences
            {
            get { return m_propertyValueDifferences; }
            }
        
        /// <summary>
        /// Sets PropertyValueDifference list
        /// </summary>
        /// <value>List of PropertyValueDifference</value>
        public void SetPropertyValueDifferences(IList<PropertyValueDifference> propertyValueDifferences)
            {
            m_propertyValueDifferences = propertyValueDifferences;
            }
        }
    
    
    /// <summary>
    /// Identifies what happened to the EC Relationship, and what the instance looked like before and after the change.
    /// </summary>
    /// <remarks>Used for event arguments.</remarks>
    public class RelationshipChangeRecord : InstanceChangeRecord
        {

        private string m_sourceInstanceIdBeforeChange;
        private string m_targetInstanceIdBeforeChange;
        private IECClass m_sourceClassBeforeChange;
        private IECClass m_targetClassBeforeChange;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="relationshipInstance"/> is null.</exception>
        public RelationshipChangeRecord(ChangeSetElementState instanceChangeType, IECRelationshipInstance relationshipInstance)
            : base(instanceChangeType, relationshipInstance.InstanceId, relationshipInstance)
            {
            if (null == relationshipInstance)
                throw ThrowingPolicy.Apply(new ArgumentNullException("relationshipInstance"));

            // Only the Deleted state is rejected here, although the message also names Modified.
            if (ChangeSetElementState.Deleted == instanceChangeType)
                throw ThrowingPolicy.Apply(new ProgrammerException("Deleted and Modified states in this constructor are not supported."));

            m_sourceInstanceIdBeforeChange = relationshipInstance.Source.InstanceId;
            m_sourceClassBeforeChange = relationshipInstance.Source.ClassDefinition;

            m_targetInstanceIdBeforeChange = relationshipInstance.Target.InstanceId;
            m_targetClassBeforeChange = relationshipInstance.Target.ClassDefinition;
            }

        /// <summary>
        /// Overloads constructor
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="relationshipClass"/> is null.</exception>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="relationshipInstanceIdBeforeChange"/> is null or empty string.</exception>
        public RelationshipChangeRecord(ChangeSetElementState instanceChangeType, IECRelationshipClass relationshipClass,
            string relationshipInstanceIdBeforeChange, string sourceInstanceIdBeforeChange, IECClass sourceClassBeforeChange,
            string targetInstanceIdBeforeChange, IECClass targetClassBeforeChange)
            : base(instanceChangeType, relationshipClass, relationshipInstanceIdBeforeChange)
            {
            // These checks repeat the base constructor's checks with the relationship-specific
            // parameter names.
            if (null == relationshipClass)
                throw ThrowingPolicy.Apply(new ArgumentNullException("relationshipClass"));
            if (String.IsNullOrEmpty(relationshipInstanceIdBeforeChange))
                throw ThrowingPolicy.Apply(new ArgumentNullException("relationshipInstanceIdBeforeChange"));

            // The source and target values may be null or empty. ToString shows "?" for them.
            m_sourceInstanceIdBeforeChange = sourceInstanceIdBeforeChange;
            m_sourceClassBeforeChange = sourceClassBeforeChange;

            m_targetInstanceIdBeforeChange = targetInstanceIdBeforeChange;
            m_targetClassBeforeChange = targetClassBeforeChange;
            }

        /// <summary>
        /// Overloads constructor
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="relationshipInstanceAfterChange"/> is null.</exception>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="relationshipInstanceIdBeforeChange"/> is null or empty string.</exception>
        public RelationshipChangeRecord(ChangeSetElementState instanceChangeType, IECRelationshipInstance relationshipInstanceAfterChange,
                                        string relationshipInstanceIdBeforeChange, string sourceInstanceIdBeforeChange,
                                        IECClass sourceClassBeforeChange, string targetInstanceIdBeforeChange, IECClass targetClassBeforeChange)
            : base(instanceChangeType, relationshipInstanceIdBeforeChange, relationshipInstanceAfterChange)
            {
            if (null == relationshipInstanceAfterChange)
                throw ThrowingPolicy.Apply(new ArgumentNullException("relationshipInstanceAfterChange"));
            if (String.IsNullOrEmpty(relationshipInstanceIdBeforeChange))
                throw ThrowingPolicy.Apply(new ArgumentNullException("relationshipInstanceIdBeforeChange"));

            m_sourceInstanceIdBeforeChange = sourceInstanceIdBeforeChange;
            m_sourceClassBeforeChange = sourceClassBeforeChange;

            m_targetInstanceIdBeforeChange = targetInstanceIdBeforeChange;
            m_targetClassBeforeChange = targetClassBeforeChange;
            }

        internal RelationshipChangeRecord(ChangeSetElementState instanceChangeType, IECRelationshipInstance subjectRelationshipInstance,
            string sourceInstanceIdBeforeChange, IECClass sourceClassBeforeChange, 
            string targetInstanceIdBeforeChange, IECClass targetClassBeforeChange)
        : base(instanceChangeType, subjectRelationshipInstance.InstanceId, subjectRelationshipInstance, null, true)
            {
            if (null == subjectRelationshipInstance)
                throw ThrowingPolicy.Apply(new ArgumentNullException("subjectRelationshipInstance"));

            m_sourceInstanceIdBeforeChange = sourceInstanceIdBeforeChange;
            m_sourceClassBeforeChange = sourceClassBeforeChange;

            m_targetInstanceIdBeforeChange = targetInstanceIdBeforeChange;
            m_targetClassBeforeChange = targetClassBeforeChange;
            }

        /// <summary>
        /// Returns the InstanceId of the source ECInstance before the relationship was changed.
        /// </summary>
        public string SourceInstanceIdBeforeChange
            {
            get { return m_sourceInstanceIdBeforeChange; }
            }

        /// <summary>
        /// Returns the ECClass of the source instance before the relationship was changed.
        /// </summary>
        /// <value></value>
        public IECClass SourceClassBeforeChange
            {
            get { return m_sourceClassBeforeChange; }
            }

        /// <summary>
        /// Returns the target instance InstanceId before the relationship was changed.
        /// </summary>
        /// <value></value>
        public string TargetInstanceIdBeforeChange
            {
            get { return m_targetInstanceIdBeforeChange; }
            }

        /// <summary>
        /// Returns the target ECClass before the relationship was changed.
        /// </summary>
        /// <value></value>
        public IECClass TargetClassBeforeChange
            {
            get { return m_targetClassBeforeChange; }
            }

        /// <summary>
        /// Returns a string identifying this change record.  Useful for error diagnostics
        /// </summary>
        /// <returns>
        /// String identifying this change record.
        /// </returns>
        public override string ToString()
            {
            // The new endpoints are read from the after-change instance only for Modified records.
            // Other states print just the before-change endpoints.
            if ((ChangeSetElementState.Modified == this.InstanceChangeType) &&
                (null != this.InstanceAfterChange))
                {
                // The record is assumed to hold a relationship instance. Any other instance type
                // makes afterInstance null and the next line throws.
                IECRelationshipInstance afterInstance = this.InstanceAfterChange as IECRelationshipInstance;
                IECInstance sourceAfter = afterInstance.Source;
                IECInstance targetAfter = afterInstance.Target;
                return this.InstanceChangeType.ToString()  + "::" + this.ClassOfInstance.Name + 
                    "{old:{" + (null!=this.SourceClassBeforeChange? this.SourceClassBeforeChange.Name : "?") + "::" +(string.IsNullOrEmpty(this.SourceInstanceIdBeforeChange)? "?" : this.SourceInstanceIdBeforeChange) +  
                    "-->" + (null!=this.TargetClassBeforeChange? this.TargetClassBeforeChange.Name : "?") + "::" +(string.IsNullOrEmpty(this.TargetInstanceIdBeforeChange)? "?" : this.TargetInstanceIdBeforeChange) + 
                    "}new:" + (null != sourceAfter? sourceAfter.ClassDefinition.Name : "?") + "::" + (null != sourceAfter ? sourceAfter.InstanceId : "?") +  
                    "-->" + (null != targetAfter ? targetAfter.ClassDefinition.Name : "?") + "::" + (null != targetAfter ? targetAfter.InstanceId : "?") + "}";                    
                }
            else
                {
                return this.InstanceChangeType.ToString() + "::" + this.ClassOfInstance.Name + "{" +
                    (null != this.SourceClassBeforeChange ? this.SourceClassBeforeChange.Name : "?") + "::" + (string.IsNullOrEmpty(this.SourceInstanceIdBeforeChange) ? "?" : this.SourceInstanceIdBeforeChange) +
                    "-->" + (null != this.TargetClassBeforeChange ? this.TargetClassBeforeChange.Name : "?") + "::" + (string.IsNullOrEmpty(this.TargetInstanceIdBeforeChange) ? "?" : this.TargetInstanceIdBeforeChange) + "}";
                }
            }
        }

    /// <summary>
    /// Helper that handles instance change record transformations
    /// </summary>
    public static class InstanceChangeRecordHelper
        {
        private static ILogger s_log;
        /// <summary>
        /// The logger is created lazily on first use. There is no locking, so concurrent first
        /// calls may each create one.
        /// </summary>
        internal static ILogger Log
            {
            get
                {
                if (null == s_log)
                    s_log = LoggerManager.CreateLogger("Bentley.EC.Persistence.InstanceChangeRecord");
                return s_log;
                }
            }

        /// <summary>
        /// Merges collections of change records if multiple changes were done within one transaction
        /// </summary>
        public static void MergeInstanceChangeRecords(IList<InstanceChangedEventArguments> instanceChangedEventArguments,
                                        out IDictionary<string, InstanceChangeRecord> mergedInstanceChangeRecords,
                                        out IDictionary<string, RelationshipChangeRecord> mergedRelationshipChangeRecords)
            {
            // Both outputs are null, not empty, when there is no input. Callers must check for
            // null.
            mergedInstanceChangeRecords = null;
            mergedRelationshipChangeRecords = null;
            if (null == instanceChangedEventArguments || instanceChangedEventArguments.Count < 1)
                return;

            mergedInstanceChangeRecords = new Dictionary<string, InstanceChangeRecord>();
            mergedRelationshipChangeRecords = new Dictionary<string, RelationshipChangeRecord>();

            // Events are merged in list order, so the state of each id depends on the sequence of
            // events. Instance records and relationship records are merged into separate maps, so
            // the same id in both does not collide.
            foreach (InstanceChangedEventArguments changeArgs in instanceChangedEventArguments)
                {
                foreach (InstanceChangeRecord instanceChangeRecord in changeArgs.InstanceChangeRecords)
                    {
                    MergeChangeRecords(instanceChangeRecord, mergedInstanceChangeRecords);
                    }
                foreach (RelationshipChangeRecord relationshipChangeRecord in changeArgs.RelationshipChangeRecords)
                    {
                    MergeChangeRecords(relationshipChangeRecord, mergedRelationshipChangeRecords);
                    }
                }
            }

        private static void MergeChangeRecords<T>(T changeRecord, IDictionary<string, T> mergedRecordsDictionary) where T : InstanceChangeRecord
            {
            // Records are keyed by InstanceIdBeforeChange. Example within one transaction: New
            // then Modified stays New; Modified then Modified keeps the latest; Deleted then New
            // becomes Modified; anything then Deleted becomes Deleted. Existing records are not
            // merged at all.
            switch (changeRecord.InstanceChangeType)
                {
                case ChangeSetElementState.New:
                    {
                    if (mergedRecordsDictionary.ContainsKey(changeRecord.InstanceIdBeforeChange))
                        {
                        // here only Deleted and Modified scenarios are supported. temp instance id cannot change in New state.

                        T existingChangeRecord = mergedRecordsDictionary[changeRecord.InstanceIdBeforeChange];

                        // A delete followed by a re-create of the same id is reported as a single
                        // modification.
                        if (ChangeSetElementState.Deleted == existingChangeRecord.InstanceChangeType)
                            {
                            mergedRecordsDictionary.Remove(changeRecord.InstanceIdBeforeChange);
                            T modifiedTempRecord = GetChangeRecordWithNewState<T>(changeRecord, ChangeSetElementState.Modified);
                            mergedRecordsDictionary.Add(modifiedTempRecord.InstanceIdBeforeChange, modifiedTempRecord);
                            }
                        else
                            {
                            // We don't know why but sometimes when we create a new instance and save it within the same transaction we get three 
                            // events: new/modified/modified rather than new/modified. We should be sensofor only loggining those events if trace 
                            // level is on for update managers
                            if(Log.isSeverityEnabled(SEVERITY.eWARNING))
                                {
                                Log.warning("InstanceChangeRecordHelper.MergeChangeRecords: we should not get an event for new instance after modified or new event. Previous record: " + existingChangeRecord.ToString());
                                }
                            }
                        }
                    else
                        {
                        mergedRecordsDictionary.Add(changeRecord.InstanceIdBeforeChange, changeRecord);
                        }
                    break;
                    }
                    
                case ChangeSetElementState.Modified:
                    {
                    if (mergedRecordsDictionary.ContainsKey(changeRecord.InstanceIdBeforeChange))
                        {
                        // here only New/Modified/Deleted scenarios are supported. temp instance id cannot change in Modified state.

                        T existingChangeRecord = mergedRecordsDictionary[changeRecord.InstanceIdBeforeChange];
                        mergedRecordsDictionary.Remove(changeRecord.InstanceIdBeforeChange);
                        // The later Modified record replaces the earlier one, carrying the newest
                        // after-change state.
                        if (ChangeSetElementState.Modified == existingChangeRecord.InstanceChangeType)
                            {
                            mergedRecordsDictionary.Add(changeRecord.InstanceIdBeforeChange, changeRecord);
                            }
                        else if (ChangeSetElementState.New == existingChangeRecord.InstanceChangeType)
                            {
                            // A new item changed later in the same transaction is still reported
                            // as New, but with the latest after-change state.
                            T newTempRecord = GetChangeRecordWithNewState<T>(changeRecord, ChangeSetElementState.New);
                            mergedRecordsDictionary.Add(newTempRecord.InstanceIdBeforeChange, newTempRecord);
                            }
                        else
                            {
                            // We don't know why but sometimes when we create a new instance and save it within the same transaction we get three 
                            // events: new/modified/modified rather than new/modified. We should be sensofor only loggining those events if trace 
                            // level is on for update managers
                            mergedRecordsDictionary.Add(changeRecord.InstanceIdBeforeChange, existingChangeRecord);
                            if (Log.isSeverityEnabled(SEVERITY.eWARNING))
                                {
                                Log.warning("InstanceChangeRecordHelper.MergeChangeRecords: we should not get an event for new instance after modified or new event. Previous record: " + existingChangeRecord.ToString());
                                }
                            }
                        }
                    else
                        {
                        mergedRecordsDictionary.Add(changeRecord.InstanceIdBeforeChange, changeRecord);
                        }
                    break;
                    }

                case ChangeSetElementState.Deleted:
                    {
                    // we should not see any other states after delete until transaction is ended. 
                    // just ignore them if we see "modified" or "existing". If instance id is different than those are temp ids.
                    if (mergedRecordsDictionary.ContainsKey(changeRecord.InstanceIdBeforeChange))
                        {
                        mergedRecordsDictionary.Remove(changeRecord.InstanceIdBeforeChange);
                        }
                    mergedRecordsDictionary.Add(changeRecord.InstanceIdBeforeChange, changeRecord);
                    break;
                    }
                }
            }

        // create new instance of ChangeRecordChangeEventArgument with a new state but the rest of the state the same
        private static T GetChangeRecordWithNewState<T>(T changeRecord, ChangeSetElementState newState) where T : InstanceChangeRecord
            {
            T newChangeRecord;
            // Relationship records must be rebuilt as RelationshipChangeRecord so that the source
            // and target data survive and the cast to T succeeds.
            if (typeof(T) == typeof(RelationshipChangeRecord))
                {
                // Without an after-change instance, or for Deleted or Modified, the copy is built
                // from the before-change endpoint data. The Modified case then has no
                // InstanceAfterChange.
                if (ChangeSetElementState.Deleted == newState || ChangeSetElementState.Modified == newState || null == changeRecord.InstanceAfterChange)
                    {
                    RelationshipChangeRecord typedChangeRecord = changeRecord as RelationshipChangeRecord;
                    newChangeRecord = new RelationshipChangeRecord(newState,
                        typedChangeRecord.ClassOfInstance as IECRelationshipClass,
                        typedChangeRecord.InstanceIdBeforeChange,
                        typedChangeRecord.SourceInstanceIdBeforeChange,
                        typedChangeRecord.SourceClassBeforeChange,
                        typedChangeRecord.TargetInstanceIdBeforeChange,
                        typedChangeRecord.TargetClassBeforeChange) as T;
                    }
                else
                    {
                    newChangeRecord = new RelationshipChangeRecord(newState, changeRecord.InstanceAfterChange as IECRelationshipInstance) as T;
                    }
                }
            else
                {
                // Deleted records and records without an after-change instance are rebuilt from
                // class and id only.
                if (ChangeSetElementState.Deleted == newState || null == changeRecord.InstanceAfterChange)
                    {
                    newChangeRecord = new InstanceChangeRecord(newState,
                        changeRecord.ClassOfInstance,
                        changeRecord.InstanceIdBeforeChange) as T;
                    }
                else
                    {
                    newChangeRecord = new InstanceChangeRecord(newState, changeRecord.InstanceIdBeforeChange, changeRecord.InstanceAfterChange) as T;
                    }
                }

            // The resource state and extended data are copied so that merging does not lose them.
            newChangeRecord.ResourceChangeType = changeRecord.ResourceChangeType;

            foreach (string key in changeRecord.ExtendedData.Keys)
                {
                newChangeRecord.ExtendedDataValueSetter.Add(key, changeRecord.ExtendedData[key]);
                }

            return newChangeRecord;
            }
        }
    }
