using System;
using System.Collections.Generic;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem;
using Bentley.ECSystem.Configuration;
using Bentley.ECSystem.Repository;
using Bentley.ECExchange.Synchronization;
using Bentley.Exceptions;

namespace Bentley.ECExchange.Differencing
    {
    /// <summary>
    /// Utility for cemmitting differences to target 
    /// Note: the comparer should be marked as syncable (ObjectSetComparer.SetSyncingProperties) 
    /// </summary>
    public class CommitAssistant
        {
        private readonly ObjectSetComparer _comparer;
        /// <summary>
        /// Initializes a new instance of the CommitAssistant class
        /// </summary>
        /// <param name="comparer">A comparer containing comparison data</param>
        public CommitAssistant ( ObjectSetComparer comparer )
            {
            _comparer = comparer;
            }

        /// <summary>
        /// Gets the comparer
        /// </summary>
        public ObjectSetComparer Comparer
            {
            get { return _comparer; }
            }

        /// <summary>
        /// Gets hanging relationships validation results currently available from the comparer
        /// </summary>
        /// <param name="selectedKeys">A list of keys for objects to be included in validation results</param>
        /// <returns>A list of keys for relationships that don't connect instances selected for commiting</returns>
        public HangingRelationshipsValidationResults ValidateHangingRelationships ( List<ECKey> selectedKeys )
            {
            return new HangingRelationshipsValidationResults(_comparer, selectedKeys);
            }

        /// <summary>
        /// Gets relationship strength validation results currently available from the comparer
        /// </summary>
        /// <param name="selectedKeys">A list of keys for objects to be included in validation results</param>
        /// <returns>A list of keys for instances of weak relationships that could cause something to become orphaned</returns>
        public RelationshipStrengthValidationResults ValidateRelationshipStrength ( List<ECKey> selectedKeys )
            {
            return new RelationshipStrengthValidationResults(_comparer, selectedKeys);
            }

        /// <summary>
        /// Gets a changeset of all differences
        /// </summary>
        /// <returns>A ChageSet containing all differences</returns>
        public ChangeSet GetChangeSet ( )
            {
            return GetChangeSet(true, true, true, false);
            }

        /// <summary>
        /// Gets a changeset of all differences
        /// </summary>
        /// <param name="excludeRelationshipsOfDeletedInstances">if set to true relationships with either end to Delete status source instance will not be included in the ChangeSet</param>
        /// <returns>A ChageSet containing all differences</returns>
        public ChangeSet GetChangeSet ( bool excludeRelationshipsOfDeletedInstances )
            {
            return GetChangeSet(true, true, true, excludeRelationshipsOfDeletedInstances);
            }

        /// <summary>
        /// Gets a changeset of instances with diffence status specified in parameters
        /// </summary>
        /// <param name="includeNew">if set to <c>true</c> source only instances will be included in the ChangeSet as New</param>
        /// <param name="includeModified">if set to <c>true</c> modified instances will be included in the ChangeSet as Modifed</param>
        /// <param name="includeDeleted">if set to <c>true</c> target only instances will be included in the ChangeSet as Deleted</param>
        /// <param name="excludeRelationshipsOfDeletedInstances">if set to true relationships with either end to Delete status source instance will not be included in the ChangeSet</param>
        /// <returns>A ChageSet containing specified differences</returns>
        public ChangeSet GetChangeSet ( bool includeNew, bool includeModified, bool includeDeleted, bool excludeRelationshipsOfDeletedInstances )
            {
            return GetChangeSet(_comparer.GetChangedItemsKeys(includeNew, includeModified, includeDeleted), excludeRelationshipsOfDeletedInstances);
            }

        /// <summary>
        /// Gets a changeset of objects with the difference statuses and keys a specified in parameters
        /// </summary>
        /// <param name="keys">A collection of instance keys for instances for which modifications should be copied/deleted</param>
        /// <returns>A ChageSet containing specified differences</returns>
        public ChangeSet GetChangeSet ( List<ECKey> keys )
            {
            return GetChangeSet(keys, false);
            }

        /// <summary>
        /// Gets a changeset of the specified objects
        /// </summary>
        /// <param name="keys">A collection of instance keys for instances for which modifications should be copied/deleted</param>
        /// <param name="excludeRelationshipsOfDeletedInstances">if set to true relationships with either end to Delete status source instance will not be included in the ChangeSet</param>
        /// <returns>A ChageSet containing specified differences</returns>
        public ChangeSet GetChangeSet ( List<ECKey> keys, bool excludeRelationshipsOfDeletedInstances )
            {
            // The dictionary capacities below are sizing hints derived from the key count. They do
            // not limit how many entries may be added.
            ChangeSet changeSet = new ChangeSet(true);
            Dictionary<ECKey, IECInstance> addedNotRelationshipsPairs = new Dictionary<ECKey, IECInstance>(keys.Count/2);
            Dictionary<ECKey, Object> deletedSetForSkip = new Dictionary<ECKey, Object>(keys.Count/3);
            Dictionary<ECKey, ComparedPair> addedRelationships = new Dictionary<ECKey, ComparedPair>(keys.Count);
            var remapper = CreateRemapperIfNeeded();

            foreach (var key in keys)
                {
                ComparedPair pair = _comparer.GetPair(key);
                DiffStatus status = pair.Status;
                IECInstance template;
                // Modified and Deleted pairs are cloned from the target instance and New pairs
                // from the source instance. Any other status has nothing to commit, so the key is
                // skipped.
                if (DiffStatus.Modified == status || DiffStatus.Deleted == status)
                    template = pair.Target.Instance;
                else if (DiffStatus.New == status)
                    template = pair.Source.Instance;
                else
                    continue;

                if ( !(template is IECRelationshipInstance) )
                    {
                    // A key listed twice produces only one clone and one change set entry. A
                    // second Add with the same key would otherwise throw.
                    if ( !addedNotRelationshipsPairs.ContainsKey(key) )
                        {
                        IECInstance instance = CloneInstance(template, pair);
                        // The clone starts as a copy of the target instance. Only the differing
                        // values, or the ones a CopyModifiedValues handler picks, are copied over
                        // from the source.
                        if ( DiffStatus.Modified == status )
                            CopyPropertyValues(_comparer.SourceSet.GetInstance(key), instance);
                        RaiseInstancePreprocess(instance, status);
                        // Only New instances are remapped, because Modified and Deleted instances
                        // keep the identity they already have in the target.
                        if ( DiffStatus.New == status && remapper != null)
                            remapper.Process(instance);
                        ToChangeSet(changeSet, instance, status);
                        addedNotRelationshipsPairs.Add(key, instance);
                        // This records deleted objects so the relationship pass can skip
                        // relationships attached to them.
                        if ( status == DiffStatus.Deleted )
                            deletedSetForSkip.Add(key, null);
                        }
                    }
                else
                    {
                    if ( !addedRelationships.ContainsKey(key) )
                        addedRelationships.Add(key, pair);
                    }
                }

            // Relationships are handled in a second pass so that every object clone already exists
            // in addedNotRelationshipsPairs. SetConstraints can then point the relationship ends
            // at those clones rather than at fresh copies.
            foreach (ComparedPair pair in addedRelationships.Values)
                {
                DiffStatus status = pair.Status;
                IECRelationshipInstance relationship;
                if ( DiffStatus.Modified == status || DiffStatus.Deleted == status )
                    relationship = (IECRelationshipInstance)pair.Target.Instance;
                else
                    relationship = (IECRelationshipInstance)pair.Source.Instance;
                // With the flag set, a relationship is dropped when either end is an object being
                // deleted in this same change set. Only non-relationship deletions are in
                // deletedSetForSkip, so a deleted relationship at one end never triggers the skip.
                if ( excludeRelationshipsOfDeletedInstances )
                    if ( deletedSetForSkip.ContainsKey(_comparer.GetSyncKey(relationship.Source)) || deletedSetForSkip.ContainsKey(_comparer.GetSyncKey(relationship.Target)) )
                        {
                        continue;
                        }
                IECRelationshipInstance newRelationship = (IECRelationshipInstance)CloneInstance(relationship, pair);
                // Constraints are replaced before preprocessing and remapping, so handlers and the
                // remapper see the relationship already attached to the cloned ends.
                SetConstraints(newRelationship, addedNotRelationshipsPairs);
                if ( DiffStatus.Modified == status )
                    CopyPropertyValues(pair.Source.Instance, newRelationship);
                RaiseInstancePreprocess(newRelationship, status);
                if ( DiffStatus.New == status && remapper != null)
                    remapper.Process(newRelationship);
                ToChangeSet(changeSet, newRelationship, status);
                }

            return changeSet;
            }

        /// <summary>
        /// Gets a CommitSequences instanse containing sequences for commit with currently selected differences
        /// </summary>
        /// <returns>A CommitSequences instanse containing sequences for commit</returns>
        public CommitSequences GetCommitSequences ( )
            {
            return GetCommitSequences(_comparer.GetChangedItemsKeys(), false);
            }

        /// <summary>
        /// Gets a CommitSequences instanse containing sequences for commit with currently selected differences
        /// </summary>
        /// <param name="excludeRelationshipsOfDeletedInstances">if set to true relationships with either end to Delete status source instance will be skipped</param>
        /// <returns>A CommitSequences instanse containing sequences for commit</returns>
        public CommitSequences GetCommitSequences ( bool excludeRelationshipsOfDeletedInstances )
            {
            return GetCommitSequences(_comparer.GetChangedItemsKeys(), excludeRelationshipsOfDeletedInstances);
            }

        /// <summary>
        /// Gets a CommitSequences instanse containing sequences for commit with changes of instances with specified status
        /// </summary>
        /// <param name="includeNew">if set to <c>true</c> source instances will be included in the New sequence</param>
        /// <param name="includeModified">if set to <c>true</c> modified instances will be included in sequences</param>
        /// <param name="includeDeleted">if set to <c>true</c> target instances will be included in the Deleted sequence</param>
        /// <param name="excludeRelationshipsOfDeletedInstances">if set to true relationships with either end to Delete status source instance will be skipped</param>
        /// <returns>A CommitSequences instanse containing sequences for commit</returns>
        public CommitSequences GetCommitSequences ( bool includeNew, bool includeModified, bool includeDeleted, bool excludeRelationshipsOfDeletedInstances )
            {
            return GetCommitSequences(_comparer.GetChangedItemsKeys(includeNew, includeModified, includeDeleted), excludeRelationshipsOfDeletedInstances);
            }

        /// <summary>
        /// Gets a CommitSequences instanse containing sequences for commit with changes of objects with specified keys
        /// </summary>
        /// <param name="keys">A collection of instance keys for instances for which modifications should be copied/deleted</param>
        /// <returns>A CommitSequences instanse containing sequences for commit</returns>
        public CommitSequences GetCommitSequences ( List<ECKey> keys )
            {
            return GetCommitSequences(keys, false);
            }

        /// <summary>
        /// Gets a CommitSequences instanse containing sequences for commit with changes of objects with specified keys
        /// </summary>
        /// <param name="keys">A collection of instance keys for instances for which modifications should be copied/deleted</param>
        /// <param name="excludeRelationshipsOfDeletedInstances">if set to true relationships with either end to Delete status source instance will be skipped</param>
        /// <returns>A CommitSequences instanse containing sequences for commit</returns>
        public CommitSequences GetCommitSequences ( List<ECKey> keys, bool excludeRelationshipsOfDeletedInstances )
            {
            List<ComparedPair> blobSequence = new List<ComparedPair>(100);

            List<IECInstance> addedNotRelationshipsSet = new List<IECInstance>(keys.Count/4);
            List<IECInstance> modifedNotRelationshipsSet = new List<IECInstance>(keys.Count/4);
            List<IECInstance> addedRelationshipsSet = new List<IECInstance>(keys.Count/4);
            List<IECInstance> modifedRelationshipsSet = new List<IECInstance>(keys.Count/4);
            Dictionary<ECKey, IECInstance> deletedNotRelationshipsSet = new Dictionary<ECKey, IECInstance>(keys.Count/2);
            List<IECInstance> deletedRelationshipsSet = new List<IECInstance>(keys.Count/2);

            Dictionary<ECKey, IECInstance> requeriedInstances = new Dictionary<ECKey, IECInstance>(keys.Count/4);

            foreach ( var key in keys )
                {
                var pair = _comparer.GetPair(key);
                var status = pair.Status;
                IECInstance requeried = null;
                if ( DiffStatus.Modified == status || DiffStatus.New == status )
                    {
                    var addPlace = DiffStatus.New == status ? addedNotRelationshipsSet : modifedNotRelationshipsSet;
                    var relsPlace = DiffStatus.New == status ? addedRelationshipsSet : modifedRelationshipsSet;
                    // A Modified pair yields a target clone overlaid with source values, and a New
                    // pair yields a plain source clone.
                    IECInstance instance = DiffStatus.Modified == status ? GetModifiedInstance(pair.Target.Instance, pair) : CloneInstance(pair.Source.Instance, pair);
                    if ( instance is IECRelationshipInstance )
                        relsPlace.Add(instance);
                    else
                        {
                        addPlace.Add(instance);
                        // Only non-relationship instances go into requeriedInstances. These are
                        // the objects that relationship ends are redirected to.
                        requeried = instance;
                        }
                    // A modified instance whose backing file was deleted is also queued for a
                    // reset of its file descriptor from the target.
                    if ( DiffStatus.Modified == status && DiffStatus.Deleted == pair.BackedFileStatus )
                        blobSequence.Add(pair);
                    }
                else if ( DiffStatus.Deleted == status )
                    {
                    var instance = CloneInstance(pair.Target.Instance, pair);
                    if ( instance is IECRelationshipInstance )
                        deletedRelationshipsSet.Add(instance);
                    else
                        {
                        // Adding a duplicate Deleted key here throws, because Dictionary.Add
                        // rejects an existing key.
                        deletedNotRelationshipsSet.Add(key, instance);
                        requeried = instance;
                        }
                    }
                // If a key appears twice, the first clone stays in requeriedInstances, so
                // relationship ends all refer to that one clone.
                if ( requeried != null && !requeriedInstances.ContainsKey(key) )
                    requeriedInstances.Add(key, requeried);
                }

            // In the added and modified sequences, objects come before relationships, so the ends
            // exist before the relationships that connect them are written.
            List<IECInstance> addedSequence = new List<IECInstance>(addedNotRelationshipsSet.Count + addedRelationshipsSet.Count);
            addedSequence.AddRange(addedNotRelationshipsSet);
            addedSequence.AddRange(addedRelationshipsSet);

            List<IECInstance> modifiedSequence = new List<IECInstance>(modifedNotRelationshipsSet.Count + modifedRelationshipsSet.Count);
            modifiedSequence.AddRange(modifedNotRelationshipsSet);
            modifiedSequence.AddRange(modifedRelationshipsSet);

            // In the deleted sequence it is the reverse: relationships come first and the objects
            // they connect follow.
            List<IECInstance> deletedSequence = new List<IECInstance>(deletedRelationshipsSet.Count + deletedNotRelationshipsSet.Count);
            foreach (IECInstance instance in deletedRelationshipsSet)
                {
                IECRelationshipInstance i = (IECRelationshipInstance)instance;
                ECKey sourceKey = _comparer.GetSyncKey(i.Source);
                ECKey targetKey = _comparer.GetSyncKey(i.Target);
                // A deleted relationship is kept unless the flag is set and one of its ends is
                // also being deleted. For example, with the flag false every deleted relationship
                // is kept.
                if ( !(deletedNotRelationshipsSet.ContainsKey(sourceKey) || deletedNotRelationshipsSet.ContainsKey(targetKey)) || !excludeRelationshipsOfDeletedInstances )
                    deletedSequence.Add(instance);
                }
            deletedSequence.AddRange(deletedNotRelationshipsSet.Values);

            // This runs after all lists are filled, so relationship ends resolve to the clones in
            // requeriedInstances wherever those exist. Otherwise a fresh detached copy is used.
            foreach (IECRelationshipInstance rel in EnumerableAggregator<IECInstance>.GetAllItems(addedRelationshipsSet, modifedRelationshipsSet, deletedRelationshipsSet))
                SetConstraints(rel, requeriedInstances);

            var resetModPointTargetsChangeSet = new List<IECInstance>(blobSequence.Count);
            foreach (ComparedPair pair in blobSequence)
                {
                // The reset entry is the target instance, carrying the target's own file
                // descriptor and with its relationships detached.
                IECInstance clone = (IECInstance)pair.Target.Instance.Clone();
                clone.GetRelationshipInstances().Clear();
                Bentley.Collections.NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.SetIn(clone.ExtendedDataValueSetter, pair.Target.FileBackedDescriptor);
                resetModPointTargetsChangeSet.Add(clone);
                }

            if (InstancePreprocess != null)
                foreach (IECInstance instance in EnumerableAggregator<IECInstance>.GetAllItems(
                    addedSequence,
                    modifiedSequence,
                    deletedSequence,
                    resetModPointTargetsChangeSet))
                    {
                    // The status is looked up again from the comparer by sync key, because the
                    // sequences themselves hold only instances.
                    DiffStatus status = _comparer.GetStatus(_comparer.GetSyncKey(instance));
                    RaiseInstancePreprocess(instance, status);
                    }

            // The remapper is created after preprocessing, so handlers see instances before any
            // IDs are reassigned. Only the added sequence is remapped.
            var remapper = CreateRemapperIfNeeded();
            if ( remapper != null )
                remapper.Process(addedSequence);

            // Empty sequences are passed on as null rather than as empty lists.
            if ( deletedSequence.Count == 0 )
                deletedSequence = null;
            if ( addedSequence.Count == 0 )
                addedSequence = null;
            if ( modifiedSequence.Count == 0 )
                modifiedSequence = null;
            if ( resetModPointTargetsChangeSet.Count == 0 )
                resetModPointTargetsChangeSet = null;

            return new CommitSequences(addedSequence, modifiedSequence, deletedSequence, resetModPointTargetsChangeSet, Comparer.TargetSet.Connection);
            }

        /// <summary>
        /// Discovers instances that were deleted in the source repository
        /// </summary>
        /// <param name="connection">Connection to the source repository</param>
        /// <param name="keys">A list of keys for source instances specified in a colelction of relationships</param>
        /// <param name="rejectedKeys">Out list of keys that were removed from keys collection either as the result of inability to retrieve instances or because they were not deleted in the source repository</param>
        /// <returns>A collection of keys for instancess that where deleted</returns>
        public List<ECKey> DiscoverDeleted ( RepositoryConnection connection, List<ECKey> keys, out List<ECKey> rejectedKeys )
            {
            if ( connection == null )
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            if ( (keys == null) || (keys.Count == 0) )
                throw ThrowingPolicy.Apply(new ArgumentException("keys"));
            rejectedKeys = new List<ECKey>(10);
            // Candidates are keys present in the target set but absent from the source set. A
            // candidate listed more than once is kept once, and each extra copy is reported in
            // rejectedKeys.
            Dictionary<ECKey, Object> intersection = new Dictionary<ECKey, Object>(keys.Count);
            foreach (var key in keys)
                if ( _comparer.TargetSet.Instances.Contains(key) && !_comparer.SourceSet.Instances.Contains(key) )
                    {
                    if ( !intersection.ContainsKey(key) )
                        intersection.Add(key, null);
                    else
                        rejectedKeys.Add(key);
                    }
            // Candidates that the source repository still returns were not really deleted, so they
            // move to rejectedKeys. Whatever remains is returned as deleted.
            foreach (List<ECKey> keyGroup in GroupKeys(intersection.Keys).Values)
                if ( GetClass(connection, keyGroup[0].SchemaName, keyGroup[0].ClassName) == null )
                    foreach (ECKey key in keyGroup)
                        {
                        rejectedKeys.Add(key);
                        intersection.Remove(key);
                        }
            var queryResults = QueryInstancesWithSpecifiedKeys(connection, intersection.Keys);
            try
                {
                // A returned instance whose sync key is not among the candidates is ignored.
                foreach (IECInstance instance in queryResults.ElementsInAllPages)
                    {
                    ECKey syncKey = _comparer.GetSyncKey(instance);
                    if ( intersection.ContainsKey(syncKey) )
                        {
                        rejectedKeys.Add(syncKey);
                        intersection.Remove(syncKey);
                        }
                    }
                }
            finally
                {
                    // The aggregated results hold the individual query results, so they are
                    // disposed whether enumeration finishes or throws.
                    if (queryResults != null) queryResults.Dispose();
                }
            // Keys whose class cannot be queried were moved to rejectedKeys before querying, so
            // they are not returned as deleted.
            return new List<ECKey>(intersection.Keys);
            }

        /// <summary>
        /// Removes objects that are roots of trees with more then one node or any node for which modification can be satisfied 
        /// and places them into a seperate list. Discovers also objects that were deleted and adds them to the seperate list.
        /// If the number of distinct keys in the specified collection is high this method the method can be time and memory consuming since all objects are loaded into memory for analysis.
        /// </summary>
        /// <param name="connection">Connection used to modify the structure of source</param>
        /// <param name="keys">List of instances keys</param>
        /// <param name="rejectedDeletedKeys">A list of rejected instances that could not be modified right away</param>
        /// <returns>A list of instancen keys that don't depend on other objects in the collection</returns>
        public List<ECKey> FilterOutNonDeleted ( RepositoryConnection connection, List<ECKey> keys, out List<ECKey> rejectedDeletedKeys )
            {
            if ( connection == null )
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            if ( (keys == null) || (keys.Count == 0) )
                throw ThrowingPolicy.Apply(new ArgumentException("keys"));

            List<ECKey> oneOperationKeys = new List<ECKey>(keys.Count);
            List<ECKey> rootKeys = new List<ECKey>(1000);
            // Keys found only in the target are collected separately. Every other key counts as a
            // one-operation key.
            foreach (var key in keys)
                if ( _comparer.TargetSet.Instances.Contains(key) && !_comparer.SourceSet.Instances.Contains(key) )
                    rootKeys.Add(key);
                else
                    oneOperationKeys.Add(key);

            // The full keys list is passed on, and DiscoverDeleted does its own target-only
            // filtering. Confirmed deletions are appended after the one-operation keys.
            List<ECKey> deletedKeys = DiscoverDeleted(connection, keys, out rejectedDeletedKeys);
            oneOperationKeys.AddRange(deletedKeys);
            return oneOperationKeys;
            }

        /// <summary>
        /// Builds a list of queries that returns instances fa specified keys from source
        /// </summary>
        /// <param name="connection">Connection to the source repository</param>
        /// <param name="syncKeys">Sunc keys for instances</param>
        /// <returns>A list of queries</returns>
        public List<ECQuery> CreateQueriesByKeys ( RepositoryConnection connection, IEnumerable<ECKey> syncKeys )
            {
            // One query is built per schema and class pair, taking the class from the first key in
            // each group.
            Dictionary<string, List<ECKey>> groupedSyncKeys = GroupKeys(syncKeys);
            List<ECQuery> queries = new List<ECQuery>(groupedSyncKeys.Count);

            foreach (List<ECKey> keyGroup in groupedSyncKeys.Values)
                {
                IECClass queryClass = GetClass(connection, keyGroup[0].SchemaName, keyGroup[0].ClassName);
                // A class the repository cannot locate, or cannot select from, produces no query,
                // and its keys are silently left out.
                if ( queryClass != null )
                    {
                    ECQuery query = new ECQuery(Guid.NewGuid(), queryClass);
                    List<String> instancesIDs = new List<string>(keyGroup.Count);
                    foreach (ECKey key in keyGroup)
                        instancesIDs.Add(key.InstanceId);

                    // When sync IDs apply and the class has a sync ID property, the ids are
                    // matched through QueryHelper and the sync ID property is selected. Otherwise
                    // the ids are matched as instance ids.
                    if ( _comparer.AppliesSyncID )
                        {
                        String syncIDPropertyName = SyncIDAccessor.GetSyncIDProperty(queryClass);
                        if ( !String.IsNullOrEmpty(syncIDPropertyName) )
                            {
                            query.WhereClause.Add(Synchronization.QueryHelper.GetExpression(queryClass, instancesIDs.ToArray()));
                            query.SelectClause.SelectedProperties.Add(queryClass[syncIDPropertyName]);
                            }
                        else
                            query.WhereClause.Add(new ECInstanceIdExpression(instancesIDs.ToArray()));
                        }
                    else
                        query.WhereClause.Add(new ECInstanceIdExpression(instancesIDs.ToArray()));
                    queries.Add(query);
                    }
                }
            return queries;
            }

        /// <summary>
        /// A handler of the event raised during execution of the synchronization sequnce to select values of non key properties
        /// </summary>
        public event EventHandler<CopyValuesEventArgs> CopyModifiedValues;

        /// <summary>
        /// A handler of the event raised during formation of every sequense to notify about instance commit
        /// </summary>
        public event EventHandler<InstancePreprocessEventArgs> InstancePreprocess;

        /// <summary>
        /// A handler of the event raised to generate SyncIDs is syncing is supported
        /// </summary>
        public event EventHandler<AssignInstanceIdEventArgs> AssignInstanceId;

        private IDRemapper CreateRemapperIfNeeded ( )
            {
            // A remapper is built only when a handler exists to assign the IDs. Without an
            // AssignInstanceId subscriber, no remapping happens even if syncing applies.
            if ( (_comparer.AppliesSyncID || _comparer.HandlesReferenceTypeRelationships) && AssignInstanceId != null )
                {
                IDRemapper remapper = new IDRemapper(new SyncIDMap(), _comparer.HandlesReferenceTypeRelationships);
                // Events from the remapper are re-raised with this assistant as the sender.
                remapper.AssignInstanceId += (sender, args) => AssignInstanceId(this, args);
                return remapper;
                }
            return null;
            }

        private void RaiseInstancePreprocess ( IECInstance instance, DiffStatus status )
            {
            if ( InstancePreprocess != null )
                InstancePreprocess(this, new InstancePreprocessEventArgs(instance, status));
            }

        private IECInstance GetModifiedInstance ( IECInstance instance, ComparedPair pair )
            {
            IECInstance returnInstance = CloneInstance(instance, pair);
            CopyPropertyValues(pair.Source.Instance, returnInstance);
            return returnInstance;
            }

        private void CopyPropertyValues ( IECInstance sourceInstance, IECInstance targetInstance )
            {
            List<string> accessStrings = null;
            if ( CopyModifiedValues != null )
                {
                CopyValuesEventArgs e = new CopyValuesEventArgs(sourceInstance, targetInstance);
                CopyModifiedValues(this, e);
                // A handler that sets Handled decides exactly which access strings are copied.
                // Otherwise every property that differs between source and target is copied.
                if ( e.Handled )
                    accessStrings = new List<String>(e.AccessStrings);
                }
            if ( accessStrings == null )
                accessStrings = new List<string>(ECInstanceDifferences.GetInstanceDifferences(sourceInstance, targetInstance).DifferenceAccessStrings);
            Utility.CopyProperties(accessStrings, sourceInstance, targetInstance);
            }

        /// <summary>
        /// The instance is added first and then marked. Any status other than New, Modified or
        /// Deleted leaves it added but unmarked.
        /// </summary>
        private static void ToChangeSet ( ChangeSet changeSet, IECInstance instance, DiffStatus status )
            {
            changeSet.Add(instance);
            switch (status)
                {
                case DiffStatus.New:
                    changeSet.MarkNew(instance);
                    break;

                case DiffStatus.Modified:
                    changeSet.MarkModified(instance);
                    break;

                case DiffStatus.Deleted:
                    changeSet.MarkDeleted(instance);
                    break;
                }
            }

        private PageableContainer<IECInstance> QueryInstancesWithSpecifiedKeys ( RepositoryConnection connection, IEnumerable<ECKey> keys )
            {
            List<PageableContainer<IECInstance>> queryResults = new List<PageableContainer<IECInstance>>();
            List<ECQuery> queries = CreateQueriesByKeys(connection, keys);
            Int32 totalCount = 0;
            try
                {
                foreach (ECQuery query in queries)
                    {
                    // Every query runs before enumeration starts, and the counts are summed so the
                    // aggregate container reports the total across all queries.
                    QueryResults result = PersistenceServiceFactory.GetService().ExecuteQuery(connection, query, -1);
                    queryResults.Add(result);
                    totalCount += result.Count;
                    }
                }
            catch (Exception)
                {
                // If any query fails, the results already obtained are disposed before the
                // exception is rethrown.
                foreach (QueryResults queryResult in queryResults)
                    queryResult.Dispose();
                throw;
                }

            return new PageableContainer<IECInstance>(connection, totalCount, -1, new AggregateForwardCursorDataSupplier<IECInstance>(
                EnumerableAdapter.Create<IPageableContainerDataSupplier<IECInstance>, PageableContainer<IECInstance>>(queryResults)));
            }

        private static IECClass GetClass ( RepositoryConnection connection, String schemaName, String className )
            {
            // This returns null, meaning the class is not queryable, when the schema is absent,
            // the class is missing, or the class policy does not allow selection.
            if (!DoesSchemaSupported(connection, schemaName))
                return null;
            // The latest compatible version of the schema is located, with zero version numbers
            // passed as the minimum.
            IECSchema schema = PersistenceServiceFactory.GetService().LocateSchema(connection, schemaName, 0, 0, SchemaMatchType.LatestCompatible);
            if (schema == null)
                return null;
            IECClass returnClass = schema[className];
            if (returnClass == null)
                return null;
            PersistenceServicePolicy policy = PersistenceServiceFactory.GetService().GetClassPolicy(connection, returnClass, null);
            if (!policy.Selectable.Supported)
                return null;
            return returnClass;
            }

        private static Dictionary<String, List<ECKey>> GroupKeys(IEnumerable<ECKey> keys)
            {
            Dictionary<String, List<ECKey>> groupedKeys = new Dictionary<String, List<ECKey>>(20);
            
            foreach (ECKey key in keys)
                {
                String lookUpString = key.SchemaName+key.ClassName;
                List<ECKey> resultKeys;
                groupedKeys.TryGetValue(lookUpString, out resultKeys);
                if (resultKeys == null)
                    {
                    resultKeys = new List<ECKey>(50);
                    groupedKeys.Add(lookUpString, resultKeys);
                    }
                resultKeys.Add(key);
                }
            return groupedKeys;
            }

        private static Boolean DoesSchemaSupported ( RepositoryConnection connection, String schemaShortName )
            {
            foreach (String schemaFullName in PersistenceServiceFactory.GetService().GetSchemaFullNames(connection))
                {
                SchemaDescriptor descriptor = new SchemaDescriptor(schemaFullName, connection.RepositoryIdentifier.ECPluginID, null);
                // The short schema name parsed from each full name is compared with the key's
                // schema name.
                if(descriptor.Name == schemaShortName)
                    return true;
                }
            return false;
            }

        private static IECInstance CloneInstance ( IECInstance instance, ComparedPair pair )
            {
            // The clone is detached from its relationships so that committing it does not carry
            // along the relationships of the original.
            IECInstance returnInstance = (IECInstance)instance.Clone();
            returnInstance.GetRelationshipInstances().Clear();
            // For resource-backed pairs, the source file or folder descriptor is attached only
            // when that resource is New or Modified in the source.
            if ( pair.IsResourceBacked )
                {
                if ( DiffStatus.New == pair.BackedFileStatus || DiffStatus.Modified == pair.BackedFileStatus )
                    Bentley.Collections.NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.SetIn(returnInstance.ExtendedDataValueSetter, pair.Source.FileBackedDescriptor);
                if ( DiffStatus.New == pair.BackedFolderStatus || DiffStatus.Modified == pair.BackedFolderStatus )
                    Bentley.Collections.NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.SetIn(returnInstance.ExtendedDataValueSetter, pair.Source.FolderBackedDescriptor);
                }
            return returnInstance;
            }

        private void SetConstraints ( IECRelationshipInstance relationship, Dictionary<ECKey, IECInstance> objectsCache )
            {
            // Each relationship end is resolved by its sync key, so ends match instances across
            // the source and target sets.
            IECInstance newSource = GetConstraintInstance(objectsCache, _comparer.GetSyncKey(relationship.Source));
            IECInstance newTarget = GetConstraintInstance(objectsCache, _comparer.GetSyncKey(relationship.Target));
            // An end that cannot be resolved keeps its original instance.
            if ( newSource != null )
                relationship.Source = newSource;
            if ( newTarget != null )
                relationship.Target = newTarget;
            }

        private IECInstance GetConstraintInstance ( Dictionary<ECKey, IECInstance> objectsCache, ECKey constraintKey )
            {
            IECInstance instance;
            // The cache is checked first, then the target set, then the source set. Instances
            // found in the sets are cloned on every call and are not added to the cache, so two
            // relationships to the same uncached object get separate copies.
            if ( objectsCache.TryGetValue(constraintKey, out instance) )
                return instance;
            else
                if ( (instance = _comparer.TargetSet.Instances.GetInstance(constraintKey)) != null || (instance = _comparer.SourceSet.Instances.GetInstance(constraintKey)) != null )
                    {
                    IECInstance clonedInstance = (IECInstance)instance.Clone();
                    clonedInstance.GetRelationshipInstances().Clear();
                    return clonedInstance;
                    }
            return null;
            }
        }
    }
