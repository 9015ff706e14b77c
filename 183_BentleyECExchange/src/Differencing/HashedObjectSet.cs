/*
 * Collects EC instances into two hashed indexes: one for plain instances and one for relationship
 * instances. Both indexes share the same connection, hasher and flags. Add sends each instance to
 * the matching index. For a plain instance it can also follow its relationships, pulling in the
 * other endpoint and the relationship itself. A tracker makes every instance be processed at most
 * once, which stops cycles. Lookups try the instance index before the relationship index, while
 * enumeration yields relationships first and instances after them.
 */
using System.Collections.Generic;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence;

namespace Bentley.ECExchange.Differencing
{
    public class HashedObjectSet : IEnumerable<IECInstance>
    {
        /// <summary>
        /// Receives the same connection, flags and hasher as _relationsIndex; the flag properties
        /// below read them from this index only.
        /// </summary>
        HashedInstanceCollection _objectsIndex;
        HashedInstanceCollection _relationsIndex;
        // "detect" hierarchical and cross-graph relationships
        ProcessedInstanceTracker _tracker;

        /// <summary>
        /// No connection, default hasher, and neither sync IDs nor reference-type relationship
        /// handling.
        /// </summary>
        public HashedObjectSet()
            : this(null, null, false, false)
        {
        }
        public HashedObjectSet(RepositoryConnection connection, bool applySyncID, bool handleReferenceTypeRelationships)
            : this (connection, null, applySyncID, handleReferenceTypeRelationships)
        {
        }        
        public HashedObjectSet(RepositoryConnection connection, InstanceHasher hasher, bool applySyncID, bool handleReferenceTypeRelationships)
        {
            _objectsIndex = new HashedInstanceCollection(connection, applySyncID, handleReferenceTypeRelationships);
            _relationsIndex = new HashedInstanceCollection(connection, applySyncID, handleReferenceTypeRelationships);
            _tracker = new ProcessedInstanceTracker();
            // Goes through the Hasher setter, so a null hasher becomes a new InstanceHasher shared
            // by both indexes.
            Hasher = hasher;
        }
        public HashedObjectSet(RepositoryConnection connection, bool applySyncID, bool handleReferenceTypeRelationships, IEnumerable<IECInstance> en, bool addRelated)
            : this(connection, null, applySyncID, handleReferenceTypeRelationships, en, addRelated)
        {
            AddRange(en, addRelated);
        }
        public HashedObjectSet(RepositoryConnection connection, InstanceHasher hasher, bool applySyncID, bool handleReferenceTypeRelationships, IEnumerable<IECInstance> en, bool addRelated)
            : this(connection, hasher, applySyncID, handleReferenceTypeRelationships)
        {
            AddRange(en, addRelated);
        }
        /// <summary>
        /// Related instances are added, and both flags are off.
        /// </summary>
        public HashedObjectSet(RepositoryConnection connection, IEnumerable<IECInstance> en) 
            : this (connection, null, false, false)
        {
            AddRange(en, true);
        }
        public HashedObjectSet(IEnumerable<IECInstance> en)
            : this(null, en)
        {
        }

        public RepositoryConnection Connection
        {
            get { return _objectsIndex.Connection; }
            // Both indexes must see the same connection, so the setter updates them together.
            set
            {
                _objectsIndex.Connection = value;
                _relationsIndex.Connection = value;
            }
        }
        public InstanceHasher Hasher
        {
            get { return _objectsIndex._hasher; }
            set
            {
                // After this setter runs, both indexes refer to the same non-null hasher object.
                InstanceHasher temp = value;
                if (value == null)
                {
                    temp = new InstanceHasher();
                }
                _objectsIndex._hasher = temp;
                _relationsIndex._hasher = temp;
            }
        }
        public bool AppliesSyncID
        {
            get { return _objectsIndex._applySyncID; }
        }
        public bool HandlesReferenceTypeRelationships
        {
            get { return _objectsIndex._handleReferenceTypeRelationships; }
        }

        public void AddRange(IEnumerable<IECInstance> en, bool addRelated)
        {
            AddRange(en.GetEnumerator(), addRelated);
        }
        public void AddRange(IEnumerable<IECInstance> en)
        {
            AddRange(en, true);
        }

        public void AddRange(IEnumerator<IECInstance> en, bool addRelated)
        {
            while (en.MoveNext())
            {
                Add(en.Current, addRelated);
            }
            // The enumerator is consumed to its end and then disposed, so callers cannot reuse it
            // afterwards.
            en.Dispose();
        }        
        public void AddRange(IEnumerator<IECInstance> en)
        {
            AddRange(en, true);
        }

        /// <summary>
        /// Main method for adding instances
        /// </summary>
        public void Add(IECInstance inst, bool addRelated)
        {
            // detect cyclic ref-tagged, has-potential effects
            if (_tracker.IsProcessed(inst))
            {
                // A second Add of an instance already seen returns here, which is also what stops
                // a walk like A to B to A from looping.
                return;
            }
            // Marked before any related instances are walked, so reaching this instance again
            // through one of its own relationships returns at once.
            _tracker.MarkProcessed(inst);

            // Relationship instances are stored but never expanded; addRelated only affects plain
            // instances.
            if (inst is IECRelationshipInstance)
            {
                Relationships.Add(inst);
            }
            else
            {
                Instances.Add(inst);
                if (addRelated)
                {
                    AddRelatedInstances(inst);
                }
            }
        }

        /// <summary>
        /// Walks each relationship of master, adding the endpoint that is not master and then the
        /// relationship itself. For A linked to B by r: Add(A) adds B, and B's walk meets A
        /// (already processed) and adds r. Back in A's loop, Add(r) then returns early. Expansion
        /// continues with addRelated true, whatever flag the first caller passed.
        /// </summary>
        void AddRelatedInstances(IECInstance master)
        {
            IECInstance inst;
            foreach (IECRelationshipInstance relInst in master.GetRelationshipInstances())
            {
                // Chooses the endpoint by reference comparison with master; for a relationship
                // from master to itself this picks master, which the tracker then skips.
                inst = (master == relInst.Source) ? relInst.Target : relInst.Source;
                Add(inst, true);
                Add(relInst, true);
            }
        }

        public void Clear()
        {
            Instances.Clear();
            Relationships.Clear();
            // A fresh tracker lets instances that were added before the clear be added again.
            _tracker = new ProcessedInstanceTracker();
        }

        public IECInstance GetInstance(ECKey key)
        {
            // Instance index first; null is returned only if neither index holds the key.
            IECInstance inst = Instances.GetInstance(key);
            if (inst != null)
            {
                return inst;
            }
            return Relationships.GetInstance(key);
        }

        public HashedInstanceCollection.Entry this[ECKey key]
        {
            get { return GetEntry(key); }
        }

        public HashedInstanceCollection.Entry GetEntry(ECKey key)
        {
            // Same order as GetInstance: a key in the instance index hides one in the relationship
            // index.
            HashedInstanceCollection.Entry entry = Instances.GetEntry(key);
            if (entry == null)
            {
                return Relationships.GetEntry(key);
            }
            return entry;
        }

        public HashedInstanceCollection Instances
        {
            get { return _objectsIndex; }
        }

        public HashedInstanceCollection Relationships
        {
            get { return _relationsIndex; }
        }

        public int Count
        {
            get { return _objectsIndex.Count + _relationsIndex.Count;}
        }

        public List<ECKey> GetKeys()
        {
            // Instance keys come first, then relationship keys; no de-duplication is done across
            // the two indexes.
            List<ECKey> list = _objectsIndex.GetKeys();
            list.AddRange(_relationsIndex.GetKeys());
            return list;
        }


        public IEnumerator<IECInstance> GetEnumerator()
        {
            return new ComposedEnumerator(_objectsIndex.GetEnumerator(), _relationsIndex.GetEnumerator());
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new ComposedEnumerator(_objectsIndex.GetEnumerator(), _relationsIndex.GetEnumerator());
        }

        /// <summary>
        /// Chains the two index enumerators into one sequence, relationships first and then
        /// objects.
        /// </summary>
        class ComposedEnumerator : IEnumerator<IECInstance>
        {
            IEnumerator<IECInstance> _objects;
            IEnumerator<IECInstance> _relationships;
            IEnumerator<IECInstance> _curEnum;

            public ComposedEnumerator(IEnumerator<IECInstance> objects, IEnumerator<IECInstance> relationships)
            {
                _objects = objects;
                _relationships = relationships;
                // Starts on relationships, so they are enumerated before plain instances.
                _curEnum = _relationships;
            }


            #region IEnumerator<IECInstance> Members
            public IECInstance Current
            {
                get { return _curEnum.Current; }
            }
            public void Dispose()
            {
                // Disposes both underlying enumerators, whichever one is currently active.
                _objects.Dispose();
                _relationships.Dispose();
            }

            #endregion
            #region IEnumerator Members
            object System.Collections.IEnumerator.Current
            {
                get { return _curEnum.Current; }
            }
            public bool MoveNext()
            {
                bool res = _curEnum.MoveNext();
                // The switch happens once; after that, MoveNext just forwards to the object
                // enumerator, so an exhausted sequence keeps returning false.
                if ((!res) && (_curEnum == _relationships))
                {
                    _curEnum = _objects;
                    return _curEnum.MoveNext();
                }
                return res;
            }
            public void Reset()
            {
                _relationships.Reset();
                _objects.Reset();
                // Resets both enumerators and goes back to starting with relationships.
                _curEnum = _relationships;
            }
            #endregion
        }
    }
}
