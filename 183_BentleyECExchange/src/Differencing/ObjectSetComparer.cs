/*
 * Compares two HashedObjectSets key by key. For each key it builds a ComparedPair from the entries
 * both sets hold under that key and reads its Status. On top of that it lists keys, filters them
 * by status and picks out changed keys. While an InstanceComparer is set, the status of each key
 * is cached in a dictionary, so later queries reuse the first result until ClearStatusCache runs
 * or a comparer is assigned again. Both sets must agree on AppliesSyncID.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;
using System.Globalization;
using Bentley.EC.Persistence;
using Bentley.ECObjects;

namespace Bentley.ECExchange.Differencing
{
    public class ObjectSetComparer
    {
        HashedObjectSet _sourceSet;
        HashedObjectSet _targetSet;
        /// <summary>
        /// Exists only while a comparer is set; with a null comparer every status query recomputes
        /// from the entries.
        /// </summary>
        Dictionary<ECKey, DiffStatus> _cache;
        InstanceComparer _instComparer;

        public ObjectSetComparer(HashedObjectSet sourceSet, HashedObjectSet targetSet)
            : this(sourceSet, targetSet, null)
        {
        }
        public ObjectSetComparer(HashedObjectSet sourceSet, HashedObjectSet targetSet, InstanceComparer instanceComparer)
        {
            if (sourceSet == null)
            {
                throw new ArgumentNullException("sourceSet");
            }
            if (targetSet == null)
            {
                throw new ArgumentNullException("targetSet");
            }
            // Sets that disagree on applying sync IDs are rejected with an exception.
            if (sourceSet.AppliesSyncID != targetSet.AppliesSyncID)
            {
                throw new ProgrammerException(LocalizedStrings.BothObjectSetsShouldEitherApplySyncIDOrNotApplyIt);
            }
            _sourceSet = sourceSet;
            _targetSet = targetSet;
            // Assigned after both set fields, because the setter sizes the cache from
            // SourceSet.Count and TargetSet.Count.
            InstanceComparer = instanceComparer;
        }

        public InstanceComparer InstanceComparer
        {
            get { return _instComparer; }
            set
            {
                // Every assignment drops the earlier cache, so statuses computed with an old
                // comparer are not reused; null turns caching off.
                _instComparer = value;
                if (value == null)
                {
                    _cache = null;
                }
                else
                {
                    _cache = new Dictionary<ECKey, DiffStatus>(SourceSet.Count + TargetSet.Count);
                }
            }
        }
        public HashedObjectSet SourceSet
        {
            get { return _sourceSet; }
        }
        public HashedObjectSet TargetSet
        {
            get { return _targetSet; }
        }
        public ECKey GetSyncKey(IECInstance instance)
        {
            // Uses the source set's flags for both sets; the constructor checked that the sync-ID
            // flag matches.
            return Utility.GetSyncKey(instance, AppliesSyncID, HandlesReferenceTypeRelationships);
        }
        public List<ECKey> GetAllInstanceKeys()
        {
           return GetAllUniqueKeys(SourceSet.Instances, TargetSet.Instances);
        }
        public List<ECKey> GetAllRelationshipKeys()
        {
            return GetAllUniqueKeys(SourceSet.Relationships, TargetSet.Relationships);
        }
        public List<ECKey> GetAllKeys()
        {
            // Instance keys come first, then relationship keys, each list being the union over
            // both sets.
            List<ECKey> list = GetAllInstanceKeys();
            list.AddRange(GetAllRelationshipKeys());
            return list;
        }
        public bool AppliesSyncID
        {
            get { return _sourceSet.AppliesSyncID; }
        }
        public bool HandlesReferenceTypeRelationships
        {
            get { return _sourceSet.HandlesReferenceTypeRelationships; }
        }

        /// <summary>
        /// Needed after either set's contents change, since cached statuses are keyed only by ECKey
        /// and do not follow such changes.
        /// </summary>
        public void ClearStatusCache()
        {
            if (_cache != null)
            {
                _cache.Clear();
            }
        }

        public List<ECKey> GetInstanceKeysWithStatus(DiffStatus status)
        {
            return GetKeysWithStatus(SourceSet.Instances, TargetSet.Instances, status);
        }
        public List<ECKey> GetRelationshipKeysWithStatus(DiffStatus status)
        {
            return GetKeysWithStatus(SourceSet.Relationships, TargetSet.Relationships, status);
        }
        public List<ECKey> GetKeysWithStatus(DiffStatus status)
        {
            List<ECKey> list = GetInstanceKeysWithStatus(status);
            list.AddRange(GetRelationshipKeysWithStatus(status));
            return list;
        }
        public Pair<IECInstance> GetInstancePair(ECKey key)
        {
            // Raw instances; either side is null when its set lacks the key.
            return new Pair<IECInstance>(SourceSet.GetInstance(key), TargetSet.GetInstance(key));
        }
        public ComparedPair GetPair(ECKey key)
        {
            // Each indexer looks in instances and then relationships; a key missing from one set
            // gives a null entry on that side.
            ComparedPair pair = new ComparedPair(SourceSet[key], TargetSet[key], _instComparer);
            if (_cache != null)
            {
                RetrieveStatus(key, pair);
            }
            return pair;
        }
        public DiffStatus GetStatus(ECKey key)
        {
            return GetPair(key).Status;
        }

        public List<ECKey> GetChangedItemsKeys()
        {
            return GetChangedItemsKeys(true, true, true);
        }

        public List<ECKey> GetChangedItemsKeys(bool includeNew, bool includeModified, bool includeDeleted)
        {
            if ((!includeNew) && (!includeModified) && (!includeDeleted))
            {
                // Passing false for all three flags is rejected, since the result would always be
                // empty.
                throw new ArgumentException(LocalizedStrings.AtLeastOneFlagShouldBeSetToTrue);
            }
            List<ECKey> allKeyList = GetAllKeys();
            List<ECKey> changedKeysList = new List<ECKey>(allKeyList.Count);
            DiffStatus status;
            foreach (ECKey key in allKeyList)
            {
                status = GetStatus(key);
                // Equal and NonExisting statuses match none of the branches, so such keys are
                // never returned.
                if (DiffStatus.New == status && includeNew != false)
                {
                    changedKeysList.Add(key);
                }
                else if (DiffStatus.Deleted == status && includeDeleted != false)
                {
                    changedKeysList.Add(key);
                }
                else if (DiffStatus.Modified == status)
                {
                    if (includeModified)
                    {
                        changedKeysList.Add(key);
                    }
                }
            }
            return changedKeysList;
        }
        /// <summary>
        /// On a hit, the cached status is written into the pair so its Status getter returns it
        /// without comparing. On a miss, reading pair.Status computes the status, stores it in the
        /// pair, and then adds it to the cache.
        /// </summary>
        void RetrieveStatus(ECKey key, ComparedPair pair)
        {
            DiffStatus cachedStatus;
            if (_cache.TryGetValue(key, out cachedStatus))
            {
                pair._status = cachedStatus;
            }
            else
            {
                _cache.Add(key, pair.Status);
            }
        }

        List<ECKey> GetKeysWithStatus(HashedInstanceCollection src, HashedInstanceCollection trgt, DiffStatus status)
        {
            // New keys can only come from the source, so only source keys are scanned.
            if (DiffStatus.New == status)
            {
                return GetKeysWithStatus(src.GetKeys(), src, trgt, status);
            }
            else if (DiffStatus.Deleted == status)
            {
                // Deleted keys exist only in the target, so the target's keys are scanned instead.
                return GetKeysWithStatus(trgt.GetKeys(), src, trgt, status);
            }
            else if (DiffStatus.Modified == status || DiffStatus.Equal == status)
            {
                // Modified and Equal need both sides, so scanning source keys alone finds them
                // all; any other status, including NonExisting, throws.
                return GetKeysWithStatus(src.GetKeys(), src, trgt, status);
            }
            else
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.Incorect0Status, status),"status");
            }
        }
        List<ECKey> GetKeysWithStatus(List<ECKey> keys, HashedInstanceCollection src, HashedInstanceCollection trgt, DiffStatus status)
        {
            List<ECKey> list = new List<ECKey>(src.Count);

            foreach (ECKey key in keys)
            {
                // Entries are looked up in the two collections passed in, so instance and
                // relationship keys are checked in separate calls.
                ComparedPair pair = new ComparedPair(src[key], trgt[key], _instComparer);
                if (_cache != null)
                {
                    RetrieveStatus(key, pair);
                }
                if (status == pair.Status)
                {
                    list.Add(key);
                }
            }
            return list;
        }
        /// <summary>
        /// Builds the union of both key lists in order: all of list1, then the keys of list2 that
        /// list1 lacks. For example, {a,b} and {b,c} give {a,b,c}.
        /// </summary>
        static List<ECKey> GetAllUniqueKeys(HashedInstanceCollection list1, HashedInstanceCollection list2)
        {
            Dictionary<ECKey, ECKey> dict = new Dictionary<ECKey, ECKey>();
            List<ECKey> list = list1.GetKeys();
            foreach (ECKey key in list)
            {
                dict.Add(key, key);
            }
            foreach (ECKey key in list2.GetKeys())
            {
                if (!dict.ContainsKey(key))
                {
                    list.Add(key);
                }
            }
            return list;
        } 
    }
}
