using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;
using Bentley.Logging;

namespace Bentley.EC.Persistence
    {
    #region RelationshipChangeRecord

    /// <summary>
    /// Used for notification when ECRelationship instance is edited through the Persistence API.
    /// </summary>
    public class RelationshipChangeRecord : InstanceChangeRecord
        {
        private string m_sourceInstanceIdBeforeChange;
        private string m_targetInstanceIdBeforeChange;
        private IECClass m_sourceClassBeforeChange;
        private IECClass m_targetClassBeforeChange;

        /// <summary>
        /// Initializes a new instance of the <see cref="Bentley.EC.Persistence.RelationshipChangeRecord"/> class.
        /// </summary>
        /// <param name="instanceChangeType">Type of the instance change.</param>
        /// <param name="relationshipInstance">The affected (changed) relationship instance.</param>
        public RelationshipChangeRecord (ChangeSetElementState instanceChangeType, IECRelationshipInstance relationshipInstance)
            :
            base (instanceChangeType, relationshipInstance.InstanceId, relationshipInstance)
            {
            // The base constructor call above reads relationshipInstance.InstanceId before this
            // check runs, so a null argument fails there first.
            if (null == relationshipInstance)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("relationshipInstance"));
            // Only New and Modified pass this check, because Source and Target are read from the
            // live instance below, so a Deleted record must use the constructor that takes ids and
            // classes.
            if (ChangeSetElementState.Deleted == instanceChangeType)
                throw ThrowingPolicy.Apply (new ProgrammerException ("Deleted and Modified states in this constructor are not supported."));
            // For a New or Modified record the "before change" endpoints are taken from the
            // instance as it is now, so old and new endpoints match.
            this.m_sourceInstanceIdBeforeChange = relationshipInstance.Source.InstanceId;
            this.m_sourceClassBeforeChange = relationshipInstance.Source.ClassDefinition;
            this.m_targetInstanceIdBeforeChange = relationshipInstance.Target.InstanceId;
            this.m_targetClassBeforeChange = relationshipInstance.Target.ClassDefinition;
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="Bentley.EC.Persistence.RelationshipChangeRecord"/> class.
        /// </summary>
        /// <param name="instanceChangeType">Type of the instance change.</param>
        /// <param name="relationshipClass">The relationship class.</param>
        /// <param name="relationshipInstanceIdBeforeChange">The relationship instance id before change. If new relationship instance was created, relationshipInstanceIdBeforeChange identifies what the id should have been if the event was fired immediately after the save completed.</param>
        /// <param name="sourceInstanceIdBeforeChange">The source instance id before change. If an existing relationship based on this record was deleted in the same session, the source instance id must identify the last known id of the relationship source.</param>
        /// <param name="sourceClassBeforeChange">The source class as known at the time of saving.</param>
        /// <param name="targetInstanceIdBeforeChange">The target instance id before change. If an existing relationship based on this record was deleted in the same session, the target instance id must identify the last known id of the relationship target.</param>
        /// <param name="targetClassBeforeChange">The target class before change.</param>
        public RelationshipChangeRecord
        (
        ChangeSetElementState instanceChangeType,
        IECRelationshipClass relationshipClass,
        string relationshipInstanceIdBeforeChange,
        string sourceInstanceIdBeforeChange,
        IECClass sourceClassBeforeChange,
        string targetInstanceIdBeforeChange,
        IECClass targetClassBeforeChange
        )
            : base (instanceChangeType, relationshipClass, relationshipInstanceIdBeforeChange)
            {
            // Null and empty ids are both rejected, because this record carries no instance and
            // the id is the only way to identify the relationship.
            if (null == relationshipClass)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("relationshipClass"));
            if (String.IsNullOrEmpty (relationshipInstanceIdBeforeChange))
                throw ThrowingPolicy.Apply (new ArgumentNullException ("relationshipInstanceIdBeforeChange"));
            // Endpoint ids and classes may be null; ToString prints "?" for them.
            this.m_sourceInstanceIdBeforeChange = sourceInstanceIdBeforeChange;
            this.m_sourceClassBeforeChange = sourceClassBeforeChange;
            this.m_targetInstanceIdBeforeChange = targetInstanceIdBeforeChange;
            this.m_targetClassBeforeChange = targetClassBeforeChange;
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="Bentley.EC.Persistence.RelationshipChangeRecord"/> class.
        /// </summary>
        /// <param name="instanceChangeType">Type of the instance change.</param>
        /// <param name="relationshipInstanceAfterChange">The relationship instance after change.</param>
        /// <param name="relationshipInstanceIdBeforeChange">The relationship instance id before change. If new relationship instance was created, relationshipInstanceIdBeforeChange identifies what the id should have been if the event was fired immediately after the save completed.</param>
        /// <param name="sourceInstanceIdBeforeChange">The source instance id before change. If an existing relationship based on this record was deleted in the same session, the source instance id must identify the last known id of the relationship source.</param>
        /// <param name="sourceClassBeforeChange">The source class as known at the time of saving.</param>
        /// <param name="targetInstanceIdBeforeChange">The target instance id before change. If an existing relationship based on this record was deleted in the same session, the target instance id must identify the last known id of the relationship target.</param>
        /// <param name="targetClassBeforeChange">The target class before change.</param>
        public RelationshipChangeRecord
        (
        Persistence.ChangeSetElementState instanceChangeType,
        IECRelationshipInstance relationshipInstanceAfterChange,
        string relationshipInstanceIdBeforeChange,
        string sourceInstanceIdBeforeChange,
        IECClass sourceClassBeforeChange,
        string targetInstanceIdBeforeChange,
        IECClass targetClassBeforeChange
        )
            :
            base (instanceChangeType, relationshipInstanceIdBeforeChange, relationshipInstanceAfterChange)
            {
            if (null == relationshipInstanceAfterChange)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("relationshipInstanceAfterChange"));
            // Null and empty ids are both rejected; the merge key is built from this id, so an
            // empty one would give unrelated records the same key.
            if (String.IsNullOrEmpty (relationshipInstanceIdBeforeChange))
                throw ThrowingPolicy.Apply (new ArgumentNullException ("relationshipInstanceIdBeforeChange"));
            this.m_sourceInstanceIdBeforeChange = sourceInstanceIdBeforeChange;
            this.m_sourceClassBeforeChange = sourceClassBeforeChange;
            this.m_targetInstanceIdBeforeChange = targetInstanceIdBeforeChange;
            this.m_targetClassBeforeChange = targetClassBeforeChange;
            }

        /// <summary>
        /// Passes a null difference list and true to the base constructor, and skips the state
        /// check of the public instance constructor, so any state is accepted here.
        /// </summary>
        internal RelationshipChangeRecord
        (
        Persistence.ChangeSetElementState instanceChangeType,
        IECRelationshipInstance subjectRelationshipInstance,
        string sourceInstanceIdBeforeChange,
        IECClass sourceClassBeforeChange,
        string targetInstanceIdBeforeChange,
        IECClass targetClassBeforeChange
        )
            : base (instanceChangeType, subjectRelationshipInstance.InstanceId, subjectRelationshipInstance, (IList<PropertyValueDifference>) null, true)
            {
            // Like the first constructor, the base call dereferences subjectRelationshipInstance
            // before this check.
            if (null == subjectRelationshipInstance)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("subjectRelationshipInstance"));
            this.m_sourceInstanceIdBeforeChange = sourceInstanceIdBeforeChange;
            this.m_sourceClassBeforeChange = sourceClassBeforeChange;
            this.m_targetInstanceIdBeforeChange = targetInstanceIdBeforeChange;
            this.m_targetClassBeforeChange = targetClassBeforeChange;
            }

        /// <summary>
        /// Gets source instance id before change.
        /// </summary>
        /// <value>The source instance id before change.</value>
        public string SourceInstanceIdBeforeChange
            {
            get { return this.m_sourceInstanceIdBeforeChange; }
            }

        /// <summary>
        /// Gets source class before change.
        /// </summary>
        /// <value>The source class before change.</value>
        public IECClass SourceClassBeforeChange
            {
            get { return this.m_sourceClassBeforeChange; }
            }

        /// <summary>
        /// Gets target instance id before change.
        /// </summary>
        /// <value>The target instance id before change.</value>
        public string TargetInstanceIdBeforeChange
            {
            get { return this.m_targetInstanceIdBeforeChange; }
            }

        /// <summary>
        /// Gets target class before change.
        /// </summary>
        /// <value>The target class before change.</value>
        public IECClass TargetClassBeforeChange
            {
            get { return this.m_targetClassBeforeChange; }
            }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="Bentley.EC.Persistence.RelationshipChangeRecord"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the current <see cref="Bentley.EC.Persistence.RelationshipChangeRecord"/>.
        /// </returns>
        public override string ToString()
            {
            // Only a Modified record that still holds its instance prints old and new endpoints;
            // every other record prints only the stored endpoints.
            if (ChangeSetElementState.Modified == this.InstanceChangeType && null != this.InstanceAfterChange)
                {
                // The "as" cast assumes InstanceAfterChange is a relationship instance; anything
                // else makes rel null and the next line throws.
                IECRelationshipInstance rel = this.InstanceAfterChange as IECRelationshipInstance;
                IECInstance source = rel.Source;
                IECInstance target = rel.Target;
                return this.InstanceChangeType + "::" +
                    ClassOfInstance.Name + "{old:{" +
                    ((null == SourceClassBeforeChange) ? "?" : SourceClassBeforeChange.Name) + "::" + (String.IsNullOrEmpty (SourceInstanceIdBeforeChange) ? "?" : SourceInstanceIdBeforeChange) +
                    "-->" +
                    ((null == TargetClassBeforeChange) ? "?" : TargetClassBeforeChange.Name) + "::" + (String.IsNullOrEmpty (TargetInstanceIdBeforeChange) ? "?" : TargetInstanceIdBeforeChange) + "}" +
                    "new:" +
                    ((null == source) ? "?" : source.ClassDefinition.Name) + "::" + ((null == source) ? "?" : source.InstanceId) +
                    "-->" +
                    ((null == target) ? "?" : target.ClassDefinition.Name) + "::" + ((null == target) ? "?" : target.InstanceId) + "}";//old: SourceClassBeforeChange.Name::SourceInstanceIdBeforeChange-->TargetClassBeforeChange.Name::TargetInstanceIdBeforeChange new: Source.Class.Name::SourceInstanceId--->Target.Class.Name::TargetInstanceId
                }
            else
                return this.InstanceChangeType + "::" +
                    ClassOfInstance.Name + "{" +
                    ((null == SourceClassBeforeChange) ? "?" : SourceClassBeforeChange.Name) + "::" + (String.IsNullOrEmpty (SourceInstanceIdBeforeChange) ? "?" : SourceInstanceIdBeforeChange) +
                    "-->" +
                    ((null == TargetClassBeforeChange) ? "?" : TargetClassBeforeChange.Name) + "::" + (String.IsNullOrEmpty (TargetInstanceIdBeforeChange) ? "?" : TargetInstanceIdBeforeChange) + "}";//new: SourceClassBeforeChange.Name::SourceInstanceIdBeforeChange-->TargetClassBeforeChange.Name::TargetInstanceIdBeforeChange
            }
        }

    #endregion RelationshipChangeRecord

    /// <summary>
    /// Folds many change notifications into one record per instance, keyed by connection, schema
    /// name, class name and id before change.
    /// </summary>
    public static class InstanceChangeRecordHelper
        {
        internal static ILogger Log
            {
            get
                {
                // Lazy creation without locking, so two threads may each create a logger; the last
                // assignment wins.
                if (null == s_log)
                    s_log = Bentley.ECSystem.Logging.LoggerManager.CreateLogger("Bentley.EC.Persistence.InstanceChangeRecord");
                return s_log;
                }
            }
        private static ILogger s_log;

        #region Public API

        /// <summary>
        /// Merges instance and relationship change records from a list of events. Duplicated data (i.e. mulitple/conflicting modification events in the same file) are condensed into single change.
        /// </summary>
        /// <param name="instanceChangedEventArguments">instance change events.</param>
        /// <param name="mergedInstanceChangeRecords">merged instance change records.</param>
        /// <param name="mergedRelationshipChangeRecords">merged relationship change records.</param>
        public static void MergeInstanceChangeRecords(IList<InstanceChangedEventArguments> instanceChangedEventArguments, out IDictionary<IECKey, InstanceChangeRecord> mergedInstanceChangeRecords, out IDictionary<IECKey, RelationshipChangeRecord> mergedRelationshipChangeRecords)
            {
            // Both outputs stay null, not empty, when there are no events, so callers must check
            // for null.
            mergedInstanceChangeRecords = null;
            mergedRelationshipChangeRecords = null;
            if (null == instanceChangedEventArguments || 1 > instanceChangedEventArguments.Count)
                return;

            mergedInstanceChangeRecords = new Dictionary<IECKey, InstanceChangeRecord>();
            mergedRelationshipChangeRecords = new Dictionary<IECKey, RelationshipChangeRecord>();

            // Events are merged in list order, and the merge rules depend on that order, for
            // example Deleted then New becomes Modified.
            foreach (InstanceChangedEventArguments args in instanceChangedEventArguments)
                {
                // A single dictionary collects records from every event, so records from different
                // connections are kept apart only by the connection in the key.
                MergeInstanceChangeRecords(args.Connection, args.InstanceChangeRecords, ref mergedInstanceChangeRecords);
                MergeRelationshipChangeRecords(args.Connection, args.RelationshipChangeRecords, ref mergedRelationshipChangeRecords);
                }
            }

        /// <summary>
        /// Merges instance change records from a list of events. Duplicated data (i.e. mulitple/conflicting modification events in the same file) are condensed into single change.
        /// </summary>
        /// <param name="connection">repository connection on which the changes were recorded.</param>
        /// <param name="instanceChangedRecords">The instance changed records.</param>
        /// <param name="mergedInstanceChangeRecords">To this instance changes records will be added. In cases when the dictionary does not yet exist, pass null - in that case this method will create new dictionary and will return it through this parameter.</param>
        public static void MergeInstanceChangeRecords(RepositoryConnection connection, IEnumerable<InstanceChangeRecord> instanceChangedRecords, ref IDictionary<IECKey, InstanceChangeRecord> mergedInstanceChangeRecords)
            {
            if (null == instanceChangedRecords)
                return;

            // Creates the dictionary only when the caller passes null; an existing dictionary is
            // added to.
            if (null == mergedInstanceChangeRecords)
                mergedInstanceChangeRecords = new Dictionary<IECKey, InstanceChangeRecord>();

            foreach (InstanceChangeRecord instanceChangeRecord in instanceChangedRecords)
                MergeChangeRecords<InstanceChangeRecord>(connection, instanceChangeRecord, mergedInstanceChangeRecords);
            }

        /// <summary>
        /// Merges relationship change records from a list of events. Duplicated data (i.e. mulitple/conflicting modification events in the same file) are condensed into single change.
        /// </summary>
        /// <param name="connection">repository connection on which the changes were recorded.</param>
        /// <param name="relationshipChangedRecords">The relationship changed records.</param>
        /// <param name="mergedRelationshipChangeRecords">To this relationship changes records will be added. In cases when the dictionary does not yet exist, pass null - in that case this method will create new dictionary and will return it through this parameter.</param>
        public static void MergeRelationshipChangeRecords (RepositoryConnection connection, IEnumerable<RelationshipChangeRecord> relationshipChangedRecords, ref IDictionary<IECKey, RelationshipChangeRecord> mergedRelationshipChangeRecords)
            {
            if (null == relationshipChangedRecords)
                return;

            // Same as for instance records: an existing dictionary keeps its entries and new
            // records are merged into it.
            if (null == mergedRelationshipChangeRecords)
                mergedRelationshipChangeRecords = new Dictionary<IECKey, RelationshipChangeRecord>();

            foreach (RelationshipChangeRecord changeRecord in relationshipChangedRecords)
                MergeChangeRecords<RelationshipChangeRecord>(connection, changeRecord, mergedRelationshipChangeRecords);
            }

        #endregion Public API

        #region Private API

        #region Merge Support

        /// <summary>
        /// <paramref name="changeRecord"/> is compared to existing change records for that instance. The exisiting converted if neccessary (e.g. when newly created instance is deleted) and stored.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="connection">The connection to which mergedObject Id belongs.</param>
        /// <param name="changeRecord">The new change record to merge with existing record.</param>
        /// <param name="mergedRecordsDictionary">The merged records dictionary.</param>
        private static void MergeChangeRecords<T>(RepositoryConnection connection, T changeRecord, IDictionary<IECKey, T> mergedRecordsDictionary) where T : InstanceChangeRecord
            {
            // The key uses the id before change, so two records for one instance merge only if
            // both report the same earlier id.
            IECKey mapKey = new PolicyBasedECKey (connection, changeRecord.ClassOfInstance.Schema.Name, changeRecord.ClassOfInstance.Name, changeRecord.InstanceIdBeforeChange);
            switch (changeRecord.InstanceChangeType)
                {
                // Net result for a New event: after Deleted it becomes Modified, because the item
                // existed before and still exists; after New or Modified it replaces the old
                // record and logs a warning.
                case ChangeSetElementState.New:
                    T existingRecord = default (T);
                    if (mergedRecordsDictionary.TryGetValue (mapKey, out existingRecord))
                        {
                        if (ChangeSetElementState.Deleted == existingRecord.InstanceChangeType)
                            {
                            // The record is rebuilt, not relabelled, so the old Deleted record's
                            // data is dropped and the new record's data and extended data are
                            // kept.
                            mergedRecordsDictionary[mapKey] = GetChangeRecordWithNewState<T> (changeRecord, ChangeSetElementState.Modified);
                            }
                        else
                            {
                            if (InstanceChangeRecordHelper.Log.isSeverityEnabled (SEVERITY.LOG_WARNING))
                                InstanceChangeRecordHelper.Log.warning("InstanceChangeRecordHelper.MergeChangeRecords: we should not get an event for new instance after modified or new event. Previous record: " + existingRecord.ToString ());
                            mergedRecordsDictionary[mapKey] = changeRecord;
                            }
                        }
                    else
                        mergedRecordsDictionary.Add (mapKey, changeRecord);
                    break;

                // Net result for a Modified event: after Modified the newest record wins; after
                // New it stays New with the newest data; after Deleted the Modified record
                // replaces it and a warning is logged.
                case ChangeSetElementState.Modified:
                    T existingModRecord = default (T);
                    if (mergedRecordsDictionary.TryGetValue (mapKey, out existingModRecord))
                        {
                        if (ChangeSetElementState.Modified == existingModRecord.InstanceChangeType)
                            mergedRecordsDictionary[mapKey] = changeRecord;
                        else if (ChangeSetElementState.New == existingModRecord.InstanceChangeType)
                            mergedRecordsDictionary[mapKey] = GetChangeRecordWithNewState<T> (changeRecord, ChangeSetElementState.New);
                        else
                            {
                            mergedRecordsDictionary[mapKey] = changeRecord;
                            if (InstanceChangeRecordHelper.Log.isSeverityEnabled (SEVERITY.LOG_WARNING))
                                InstanceChangeRecordHelper.Log.warning ("InstanceChangeRecordHelper.MergeChangeRecords: we should not get an event for modified instance after delete event. Previous record: " + existingModRecord.ToString ());
                            }
                        }
                    else
                        mergedRecordsDictionary.Add (mapKey, changeRecord);
                    break;

                // Delete always wins, even after New, so a create followed by a delete in the same
                // batch is reported as Deleted, not dropped.
                case ChangeSetElementState.Deleted:
                    mergedRecordsDictionary[mapKey] = changeRecord;
                    break;

                // Any other state is ignored and not added to the dictionary.
                default:
                    return;
                }
            }

        /// <summary>
        /// Gets new change record reflecting new ChangeSetElementState.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="changeRecord">The change record.</param>
        /// <param name="newState">The new state to apply on the change record.</param>
        /// <returns></returns>
        private static T GetChangeRecordWithNewState<T>(T changeRecord, ChangeSetElementState newState) where T:InstanceChangeRecord
            {
            T result;

            // The type is checked on T, not on the runtime record, so a RelationshipChangeRecord
            // passed as InstanceChangeRecord is rebuilt as a plain InstanceChangeRecord and loses
            // its endpoints.
            if (typeof(T) == typeof(RelationshipChangeRecord))
                {
                // Deleted and Modified records are rebuilt from the stored ids and classes; only
                // New with a live instance uses the instance constructor, which rejects Deleted.
                if (ChangeSetElementState.Deleted == newState || ChangeSetElementState.Modified == newState || null == changeRecord.InstanceAfterChange)
                    {
                    RelationshipChangeRecord relChangeRecord = changeRecord as RelationshipChangeRecord;
                    // For Modified, this keeps the endpoints recorded before the change rather
                    // than taking them from the current instance.
                    result = (new RelationshipChangeRecord (newState, relChangeRecord.ClassOfInstance as IECRelationshipClass, relChangeRecord.InstanceIdBeforeChange,
                            relChangeRecord.SourceInstanceIdBeforeChange, relChangeRecord.SourceClassBeforeChange, relChangeRecord.TargetInstanceIdBeforeChange, relChangeRecord.TargetClassBeforeChange)) as T;
                    }
                else
                    result = (new RelationshipChangeRecord (newState, changeRecord.InstanceAfterChange as IECRelationshipInstance)) as T;
                }
            else
                {
                if (ChangeSetElementState.Deleted == newState || null == changeRecord.InstanceAfterChange)
                    result = (new InstanceChangeRecord (newState, changeRecord.ClassOfInstance, changeRecord.InstanceIdBeforeChange)) as T;
                else
                    result = (new InstanceChangeRecord (newState, changeRecord.InstanceIdBeforeChange, changeRecord.InstanceAfterChange)) as T;
                }
            // The resource change type and extended data are copied by hand because the rebuilt
            // record starts without them.
            result.ResourceChangeType = changeRecord.ResourceChangeType;
            // Add throws if a key is already present, which can't happen here since the new record
            // starts with none.
            foreach (string key in changeRecord.ExtendedData.Keys)
                result.ExtendedDataValueSetter.Add (key, changeRecord.ExtendedData[key]);
            return result;
            }

        #endregion Merge Support

        #endregion Private API
        }
    }
