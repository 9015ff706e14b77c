/*
 * Keeps, for one owner instance, a list of wrappers that each describe one relationship from or to
 * that owner. A wrapper holds either a full relationship instance or only a descriptor (class,
 * direction, related instance, ID), which becomes a real relationship instance the first time one
 * is asked for. Add, Clear, Remove and Contains match entries by relationship class, direction,
 * related end and ID, and the mutating methods raise an added or removed event for each entry they
 * add or remove. Enumeration goes through a nested enumerable whose enumerator walks the live list
 * and yields either the related instances or the relationship instances, creating those on demand.
 * A synchronized view shares the same list and copies the event subscribers, and the scanning
 * methods take the list's SyncRoot monitor only when the list reports itself synchronized.
 */
namespace Bentley.ECObjects.Instance
{
    using System;
    using System.Collections.Generic;
    using Bentley.ECObjects.Schema;

    /// <summary>
    /// A specialized collection containing <see cref="IECRelationshipInstance"/>s 
    /// or <see cref="Instance.IDelayedCreateECInstance"/> representing relationship instances
    /// which relate a source instance and a target instance of various classes.
    /// </summary>
    public class ECRelationshipInstanceCollection : IECRelationshipInstanceCollection
    {
        /// <summary>
        /// The instance every entry is relative to: a Forward entry treats the owner as source and
        /// the related instance as target, and a Backward entry the reverse.
        /// </summary>
        private IECInstance m_owner;
        /// <summary>
        /// A plain List in a collection built from an owner; in a view made by Synchronized it is a
        /// SynchronizedCollection wrapping that same List, so the view and the original see the
        /// same entries.
        /// </summary>
        private IList<RelationshipInstanceWrapper> m_relInstanceList = new List<RelationshipInstanceWrapper> ();

        /// <summary>
        /// Returns a new object, not the argument, sharing owner and list; the event delegates are
        /// copied as they stand now, so later subscriptions to either object do not reach the
        /// other.
        /// </summary>
        public static ECRelationshipInstanceCollection Synchronized (ECRelationshipInstanceCollection collection)
        {
            return new ECRelationshipInstanceCollection (collection);
        }

        /// <summary>
        /// Fallback lock object, returned by SyncRoot only when the list does not implement the
        /// non-generic ICollection.
        /// </summary>
        private object syncRoot = new object ();

        /// <summary>
        /// The owner is required because every entry, direction test and clone check is made
        /// against it.
        /// </summary>
        public ECRelationshipInstanceCollection (IECInstance owner)
        {
            if (owner == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "owner");

            m_owner = owner;
        }

        /// <summary>
        /// Builds the synchronized view; the wrapper locks on the container's SyncRoot, so both
        /// objects expose the same lock object.
        /// </summary>
        private ECRelationshipInstanceCollection (ECRelationshipInstanceCollection container)
        {
            if (container == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "container");
            m_owner = container.m_owner;
            List<RelationshipInstanceWrapper> containerList = container.m_relInstanceList as List<RelationshipInstanceWrapper>;
            // When the container's list is not a plain List, for example when it is already a
            // synchronized view, that list is reused as it is rather than wrapped again.
            m_relInstanceList = containerList != null ? new System.Collections.Generic.SynchronizedCollection<RelationshipInstanceWrapper> (container.SyncRoot, containerList) : container.m_relInstanceList;
            // Delegates are immutable, so these assignments copy the current invocation lists.
            RelationshipDelayInstantiated = container.RelationshipDelayInstantiated;
            RelationshipAdded = container.RelationshipAdded;
            RelationshipRemoved = container.RelationshipRemoved;
        }

        #region IECRelationshipInstanceCollection Members

        public IECInstance Owner
        {
            get { return m_owner; }
        }

        /// <summary>
        /// Removes every entry, raising RelationshipRemoved once per entry with the removed
        /// wrapper; handlers run while the lock, if any, is held.
        /// </summary>
        public void Clear ()
        {
            try
            {
                // Entering inside the try lets the finally release the lock on every exit path; it
                // checks IsSynchronized again, which does not change because the list field is
                // only set by constructors.
                if (IsSynchronized)
                    System.Threading.Monitor.Enter (SyncRoot);

                // Walking from the end keeps RemoveAt from shifting entries that have not yet been
                // visited.
                for (int i = m_relInstanceList.Count - 1; i >= 0; i--)
                {
                    RelationshipInstanceWrapper instanceWrapper = m_relInstanceList[i];

                    m_relInstanceList.RemoveAt (i);
                    if (RelationshipRemoved != null)
                        RelationshipRemoved (this, new ECRelationshipInstanceEventArgs (instanceWrapper, Owner, this));
                }
            }
            finally
            {
                if (IsSynchronized)
                    System.Threading.Monitor.Exit (SyncRoot);
            }
        }

        /// <summary>
        /// Removes each entry whose relationship class answers Is for relClass, leaving all other
        /// entries in order.
        /// </summary>
        public void Clear (IECRelationshipClass relClass)
        {
            if (relClass == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relClass");

            // Cheap exit taken before any lock is entered.
            if (m_relInstanceList.Count == 0)
                return;

            try
            {
                if (IsSynchronized)
                {
                    System.Threading.Monitor.Enter (SyncRoot);
                    // Checked again under the lock because another thread may have emptied the
                    // list between the first test and the Enter; returning here still runs the
                    // finally and releases the lock.
                    if (m_relInstanceList.Count == 0)
                        return;
                }

                for (int i = m_relInstanceList.Count - 1; i >= 0; i--)
                {
                    RelationshipInstanceWrapper instanceWrapper = m_relInstanceList[i];

                    if (instanceWrapper.RelationshipClass.Is (relClass))
                    {
                        m_relInstanceList.RemoveAt (i);
                        if (RelationshipRemoved != null)
                            RelationshipRemoved (this, new ECRelationshipInstanceEventArgs (instanceWrapper, Owner, this));
                    }
                }
            }
            finally
            {
                if (IsSynchronized)
                    System.Threading.Monitor.Exit (SyncRoot);
            }
        }

        /// <summary>
        /// Like Clear(relClass) but the entry's direction must also equal direction; a null toClass
        /// accepts any related class, otherwise the related instance's class must answer Is for
        /// toClass.
        /// </summary>
        public void Clear (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECClass toClass)
        {
            if (relClass == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relClass");

            if (m_relInstanceList.Count == 0)
                return;

            try
            {
                if (IsSynchronized)
                {
                    System.Threading.Monitor.Enter (SyncRoot);
                    if (m_relInstanceList.Count == 0)
                        return;
                }

                for (int i = m_relInstanceList.Count - 1; i >= 0; i--)
                {
                    RelationshipInstanceWrapper instanceWrapper = m_relInstanceList[i];

                    if (instanceWrapper.RelationshipClass.Is (relClass) && instanceWrapper.Direction == direction)
                    {
                        if (toClass == null || instanceWrapper.RelatedInstance.ClassDefinition.Is (toClass))
                        {
                            m_relInstanceList.RemoveAt (i);
                            if (RelationshipRemoved != null)
                                RelationshipRemoved (this, new ECRelationshipInstanceEventArgs (instanceWrapper, Owner, this));
                        }
                    }
                }
            }
            finally
            {
                if (IsSynchronized)
                    System.Threading.Monitor.Exit (SyncRoot);
            }
        }

        /// <summary>
        /// Appends a descriptor-only entry; no relationship instance is created until
        /// GetRelationshipInstance is reached, and no check is made for an equal existing entry, so
        /// repeated calls add repeated entries.
        /// </summary>
        public void Add (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance relatedInstance, string relationshipInstanceID)
        {
            if (relClass == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relClass");
            if (relatedInstance == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relatedInstance");
            if (relationshipInstanceID == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relationshipInstanceID");

            // The wrapper constructor checks the relationship class's source and target
            // constraints against the owner and the related instance, so an unsupported pairing
            // throws before anything is appended.
            RelationshipInstanceWrapper wrapper = new RelationshipInstanceWrapper (m_owner, relClass, direction, relatedInstance, relationshipInstanceID);

            m_relInstanceList.Add (wrapper);
            if (RelationshipAdded != null)
                RelationshipAdded (this, new ECRelationshipInstanceEventArgs (wrapper, Owner, this));
        }

        /// <summary>
        /// Appends an existing relationship instance, deriving the direction from which end the
        /// owner occupies.
        /// </summary>
        public void Add (IECRelationshipInstance relationshipInstance)
        {
            if (relationshipInstance == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relationshipInstance");

            RelatedInstanceDirection direction;

            // Casting to object forces a reference comparison, so an equal but distinct instance
            // is not taken as the owner; if the owner is both source and target, Forward wins.
            if ((object) relationshipInstance.Source == (object) Owner)
                direction = RelatedInstanceDirection.Forward;
            else if ((object) relationshipInstance.Target == (object) Owner)
                direction = RelatedInstanceDirection.Backward;
            else
                throw new ECObjectsException.ArgumentError ("RelationshipInstanceMissingOwnerEndpoint", "relationshipInstance");

            RelationshipInstanceWrapper wrapper = new RelationshipInstanceWrapper (relationshipInstance, direction);

            m_relInstanceList.Add (wrapper);
            if (RelationshipAdded != null)
                RelationshipAdded (this, new ECRelationshipInstanceEventArgs (wrapper, Owner, this));
        }

        /// <summary>
        /// Removes every entry matching class (by Is), direction and related instance (by Equals);
        /// a null relationshipInstanceID matches any ID, while any other value must equal the
        /// entry's ID exactly.
        /// </summary>
        public void Remove (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance relatedInstance, string relationshipInstanceID)
        {
            if (relClass == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relClass");
            if (relatedInstance == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relatedInstance");

            if (m_relInstanceList.Count == 0)
                return;

            try
            {
                if (IsSynchronized)
                {
                    System.Threading.Monitor.Enter (SyncRoot);
                    if (m_relInstanceList.Count == 0)
                        return;
                }

                for (int i = m_relInstanceList.Count - 1; i >= 0; i--)
                {
                    RelationshipInstanceWrapper instanceWrapper = m_relInstanceList[i];

                    if (instanceWrapper.RelationshipClass.Is (relClass) && direction == instanceWrapper.Direction && relatedInstance.Equals (instanceWrapper.RelatedInstance))
                    {
                        if (relationshipInstanceID == null || relationshipInstanceID == instanceWrapper.InstanceID)
                        {
                            m_relInstanceList.RemoveAt (i);
                            if (RelationshipRemoved != null)
                                RelationshipRemoved (this, new ECRelationshipInstanceEventArgs (instanceWrapper, Owner, this));
                        }
                    }
                }
            }
            finally
            {
                if (IsSynchronized)
                    System.Threading.Monitor.Exit (SyncRoot);
            }
        }

        /// <summary>
        /// Returns true when at least one matching entry was removed.
        /// </summary>
        public bool Remove (IECRelationshipInstance relationshipInstance)
        {
            bool removed = false;
            // The traversal runs backwards, so removing at indexInCollection leaves the indices
            // still to be visited valid; returning false from the lambda keeps the traversal going
            // so every match is removed.
            TraverseMatchesInCollection (relationshipInstance, (IECRelationshipInstance lookingForRelationshipInstance, int indexInCollection, RelationshipInstanceWrapper wrapperInCollection) =>
            {
                m_relInstanceList.RemoveAt (indexInCollection);
                removed = true;
                if (RelationshipRemoved != null)
                    RelationshipRemoved (this, new ECRelationshipInstanceEventArgs (wrapperInCollection, Owner, this));
                return false;
            });
            return removed;
        }

        /// <summary>
        /// Scans forward and returns at the first match, using the same rules as Remove with a null
        /// ID as a wildcard; no lock is taken here.
        /// </summary>
        public bool Contains (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance relatedInstance, string relationshipInstanceID)
        {
            if (relClass == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relClass");
            if (relatedInstance == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relatedInstance");

            if (m_relInstanceList.Count == 0)
                return false;

            for (int i = 0; i < m_relInstanceList.Count; i++)
            {
                RelationshipInstanceWrapper instanceWrapper = m_relInstanceList[i];
                if (instanceWrapper.RelationshipClass.Is (relClass) && direction == instanceWrapper.Direction && relatedInstance.Equals (instanceWrapper.RelatedInstance))
                {
                    if (relationshipInstanceID == null || relationshipInstanceID == instanceWrapper.InstanceID)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same matching as Remove(IECRelationshipInstance); the lambda returns true so
        /// the traversal stops at the first match.
        /// </summary>
        public bool Contains (IECRelationshipInstance relationshipInstance)
        {
            bool containsInstance = false;
            TraverseMatchesInCollection (relationshipInstance, (IECRelationshipInstance lookingForRelationshipInstance, int indexInCollectio, RelationshipInstanceWrapper wrapperInCollection) =>
            {
                containsInstance = true;
                return true;
            });
            return containsInstance;
        }

        /// <summary>
        /// Reflects the owner's read-only flag.
        /// </summary>
        public bool IsReadOnly { get { return m_owner.IsReadOnly; } }

        /// <summary>
        /// Yields the instances at the other end of each entry; this path never creates
        /// relationship instances for descriptor entries.
        /// </summary>
        public IEnumerable<IECInstance> GetRelatedInstances ()
        {
            return new RelationshipInstancesEnumerable (this, false);
        }

        /// <summary>
        /// Yields related instances of entries whose class answers Is for relClass and whose
        /// direction equals direction; a null toClass accepts any related class.
        /// </summary>
        public IEnumerable<IECInstance> GetRelatedInstances (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECClass toClass)
        {
            if (relClass == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relClass");

            return new RelationshipInstancesEnumerable (this, relClass, direction, toClass, false);
        }

        #endregion

        #region IEnumerator<IECRelationshipInstance> Members

        /// <summary>
        /// Yields relationship instances, so each descriptor entry reached is turned into a real
        /// instance and raises RelationshipDelayInstantiated.
        /// </summary>
        public System.Collections.Generic.IEnumerator<IECRelationshipInstance> GetEnumerator ()
        {
            return GetAllInstances ().GetEnumerator ();
        }

        /// <summary>
        /// The cast holds because an enumerable built with returnRelationshipInstances true returns
        /// GetRelationshipInstance results from Current.
        /// </summary>
        private IEnumerable<IECRelationshipInstance> GetAllInstances ()
        {
            foreach (IECInstance instance in new RelationshipInstancesEnumerable (this, true))
                yield return (IECRelationshipInstance) instance;
        }

        #endregion

        #region IEnumerator Members

        /// <summary>
        /// The non-generic enumeration yields relationship instances as well, typed as IECInstance.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
        {
            IEnumerable<IECInstance> gen = new RelationshipInstancesEnumerable (this, true);
            return gen.GetEnumerator ();
        }

        #endregion

        /// <summary>
        /// The null check sits outside the iterator method so it throws at call time rather than at
        /// the first MoveNext.
        /// </summary>
        public IEnumerable<IECRelationshipInstance> GetRelationshipInstances (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECClass toClass)
        {
            if (relClass == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relClass");

            return GetConvertedIEnumerable (relClass, direction, toClass);
        }

        /// <summary>
        /// Being an iterator, this builds the filtering enumerable only when enumeration starts, so
        /// entries added after the call but before enumeration are still seen.
        /// </summary>
        private IEnumerable<IECRelationshipInstance> GetConvertedIEnumerable (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECClass toClass)
        {
            foreach (IECInstance ecInstance in new RelationshipInstancesEnumerable (this, relClass, direction, toClass, true))
                yield return (IECRelationshipInstance) ecInstance;
        }

        /// <summary>
        /// Like the toClass overload, but the related instance must satisfy Equals with toInstance.
        /// </summary>
        public IEnumerable<IECRelationshipInstance> GetRelationshipInstances (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance toInstance)
        {
            if (relClass == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relClass");
            if (toInstance == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "toInstance");

            return GetConvertedIEnumerable (relClass, direction, toInstance);
        }

        private IEnumerable<IECRelationshipInstance> GetConvertedIEnumerable (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance toInstance)
        {
            foreach (IECInstance ecInstance in new RelationshipInstancesEnumerable (this, relClass, direction, toInstance, true))
                yield return (IECRelationshipInstance) ecInstance;
        }

        /// <summary>
        /// Yields only entries that already hold a relationship instance, so this enumeration never
        /// creates new relationship instances.
        /// </summary>
        public IEnumerable<IECRelationshipInstance> GetAllocatedRelationshipInstances ()
        {
            foreach (IECInstance instance in new RelationshipInstancesEnumerable (this, true, true))
                yield return (IECRelationshipInstance) instance;
        }

        #region IECRelationshipInstanceCollection Members

        /// <summary>
        /// Copies entries into another collection whose owner has the same class, skipping entries
        /// the target already contains; held instances are cloned with the owner end repointed, and
        /// descriptor entries are added as descriptors.
        /// </summary>
        private void CopyTo (IECRelationshipInstanceCollection collection)
        {
            if (!collection.Owner.ClassDefinition.Equals (Owner.ClassDefinition))
                throw new ECObjectsException.ArgumentError ("InvalidRelationshipCollectionOwner", "relationshipInstance");

            foreach (RelationshipInstanceWrapper instanceWrapper in m_relInstanceList)
            {
                String instanceID;
                // The relationship ID is kept only when both owners share an InstanceId; otherwise
                // an empty string is used.
                if (collection.Owner.InstanceId == Owner.InstanceId)
                    instanceID = instanceWrapper.InstanceID;
                else
                    instanceID = String.Empty;

                if (!collection.Contains (instanceWrapper.RelationshipClass, instanceWrapper.Direction, instanceWrapper.RelatedInstance, instanceID))
                {
                    if (instanceWrapper.HoldsRelationshipInstance ())
                    {
                        // GetRelationshipInstance here only returns the held instance, since
                        // HoldsRelationshipInstance was just true, and the clone is edited so the
                        // original stays attached to this owner.
                        IECRelationshipInstance newRelInstance = (IECRelationshipInstance) instanceWrapper.GetRelationshipInstance (Owner, this).Clone ();
                        switch (instanceWrapper.Direction)
                        {
                            // For example, a Forward entry owner→B becomes a clone with Source set
                            // to the new owner and Target still B; a Backward entry gets its
                            // Target repointed instead.
                            case RelatedInstanceDirection.Forward:
                                {
                                    newRelInstance.Source = collection.Owner;
                                    break;
                                }
                            case RelatedInstanceDirection.Backward:
                                {
                                    newRelInstance.Target = collection.Owner;
                                    break;
                                }

                        }
                        newRelInstance.InstanceId = instanceID;
                        // Add derives the direction again by reference comparison with
                        // collection.Owner, which was just placed at the matching end, so the
                        // copied entry keeps its direction.
                        collection.Add (newRelInstance);
                    }
                    else
                        collection.Add (instanceWrapper.RelationshipClass, instanceWrapper.Direction, instanceWrapper.RelatedInstance, instanceID);
                }
            }
        }

        /// <summary>
        /// Requires an owner of the same class and same InstanceId, so inside CopyTo every
        /// relationship ID is preserved; the result is a new unsynchronized collection with no
        /// event subscribers.
        /// </summary>
        public IECRelationshipInstanceCollection Clone (IECInstance owner)
        {
            if (owner == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "owner");

            if (!owner.ClassDefinition.Equals (Owner.ClassDefinition) || owner.InstanceId != Owner.InstanceId)
                throw new ECObjectsException.ArgumentError ("InvalidRelationshipCollectionOwner", "owner");

            IECRelationshipInstanceCollection cloneRelInstanceCollection = new ECRelationshipInstanceCollection (owner);

            CopyTo (cloneRelInstanceCollection);

            return cloneRelInstanceCollection;
        }

        #endregion

        #region ICollection<IECRelationshipInstance> Members

        /// <summary>
        /// True only when the list is a synchronized wrapper, as in a view from Synchronized; a
        /// plain List reports false, so the scanning methods then take no lock.
        /// </summary>
        public bool IsSynchronized
        {
            get { return m_relInstanceList is System.Collections.ICollection && ((System.Collections.ICollection) m_relInstanceList).IsSynchronized; }
        }

        public int Count
        {
            get { return m_relInstanceList.Count; }
        }

        /// <summary>
        /// Copies entries in list order starting at index, stopping at whichever ends first, the
        /// list or the array; for example, with Count 5, length 4 and index 1, entries 0 to 2 land
        /// in slots 1 to 3.
        /// </summary>
        public void CopyTo (System.Array array, int index)
        {
            if (array == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "array");

            // Index must lie inside the array, so a zero-length array always throws, even when the
            // collection is empty.
            if (index < 0 || index >= array.Length)
                throw new ECObjectsException.OutOfBounds (index, "array");

            int i = 0;
            for (int j = index; j < array.Length; j++)
            {
                if (i >= m_relInstanceList.Count)
                    return;

                // Each descriptor entry copied is turned into a real relationship instance,
                // raising RelationshipDelayInstantiated.
                array.SetValue (m_relInstanceList[i++].GetRelationshipInstance (m_owner, this), j);
            }
        }

        /// <summary>
        /// Forwards to the Array overload, which holds the bounds checks and the copy loop.
        /// </summary>
        public void CopyTo (IECRelationshipInstance[] array, int index)
        {
            CopyTo ((System.Array) array, index);
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the System.Collections.ICollection&lt;IECRelationshipInstance&gt;.
        /// </summary>
        public object SyncRoot
        {
            // For a synchronized view this is the lock shared with the wrapper built in the
            // private constructor.
            get
            {
                if (m_relInstanceList is System.Collections.ICollection)
                    return ((System.Collections.ICollection) m_relInstanceList).SyncRoot;
                return syncRoot;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when a descriptor entry becomes a real relationship instance; the sender is the
        /// collection whose method requested it.
        /// </summary>
        public event ECRelationshipInstanceEventHandler RelationshipDelayInstantiated;
        /// <summary>
        /// Raised after the new wrapper has been appended.
        /// </summary>
        public event ECRelationshipInstanceEventHandler RelationshipAdded;
        /// <summary>
        /// Raised after the wrapper has left the list.
        /// </summary>
        public event ECRelationshipInstanceEventHandler RelationshipRemoved;

        #endregion

        #region Private Code

        /// <summary>
        /// Finds entries matching a whole relationship instance and passes each match to the
        /// delegate; it returns true as soon as the delegate does, otherwise false after a full
        /// backward scan.
        /// </summary>
        private bool TraverseMatchesInCollection (IECRelationshipInstance relationshipInstance, Bentley.ECObjects.Instance.ECRelationshipInstanceCollection.TraverseMatchesInCollectionDelegate traverseMatchesInCollectionDelegate)
        {
            if (relationshipInstance == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relationshipInstance");

            if (m_relInstanceList.Count == 0)
                return false;

            // Stays true when the owner is either the source or the target of the instance sought,
            // and becomes false only when the owner is neither.
            bool isOwnerSource = true;

            // Forward is only a starting value; it is used only when the owner is an endpoint, and
            // then one of the branches below sets it.
            RelatedInstanceDirection direction = RelatedInstanceDirection.Forward;
            if ((object) relationshipInstance.Source == (object) Owner)
                direction = RelatedInstanceDirection.Forward;
            else if ((object) relationshipInstance.Target == (object) Owner)
                direction = RelatedInstanceDirection.Backward;
            else
                isOwnerSource = false;

            try
            {
                if (IsSynchronized)
                {
                    System.Threading.Monitor.Enter (SyncRoot);
                    if (m_relInstanceList.Count == 0)
                        return false;
                }

                // Iterate in a reverse order because it is more efficient to remove elements when iterating backwards
                for (int i = m_relInstanceList.Count - 1; i >= 0; i--)
                {
                    bool match = false;
                    RelationshipInstanceWrapper instanceWrapper = m_relInstanceList[i];
                    IECInstance relatedInstanceInOwner;

                    // Class equality here uses ECClassHelper.AreEqual rather than Is, so an entry
                    // of a derived class does not match, and the IDs must be equal too.
                    if (ECClassHelper.AreEqual (instanceWrapper.RelationshipClass, relationshipInstance.ClassDefinition) && instanceWrapper.InstanceID == relationshipInstance.InstanceId)
                    {
                        if (isOwnerSource == false)
                        {
                            // We're looking at a relationship where the owner is not a built-in source or target of the relationship.  But
                            // it's a quasi relationship a relation between two instances that one of them the owner.  In that case we really
                            // need to check THE ACTUAL RELATIONSHIP CLASS INSTANCES instead of just the endpoints because there are a non
                            // determinant number of ways a relationship instance between the owner and the endpoint could have been created.

                            if (instanceWrapper.HoldsRelationshipInstance ())
                            {
                                // Only entries already holding an instance are compared in this
                                // branch; a descriptor entry never matches when the owner is not
                                // an endpoint.
                                IECRelationshipInstance containedInstance = instanceWrapper.GetRelationshipInstance (Owner, this);
                                // Both endpoints are compared by reference, so an equal but
                                // distinct endpoint does not match.
                                if (((object) containedInstance.Source == (object) relationshipInstance.Source) && ((object) containedInstance.Target == (object) relationshipInstance.Target))
                                    match = true;
                            }
                        }
                        else
                        {

                            // If the owner is a built in source or target of a relationship we have the luxury of assuming that it is not
                            // going to classes which have nothing to do with the owner.  See the big explanation above.

                            if (instanceWrapper.Direction == direction)
                            {
                                // The related end is the one opposite the owner: Target for
                                // Forward, Source for Backward.
                                if (direction == RelatedInstanceDirection.Forward)
                                    relatedInstanceInOwner = relationshipInstance.Target;
                                else
                                    relatedInstanceInOwner = relationshipInstance.Source;

                                // Both sides are interface references, so == is a reference
                                // comparison here, unlike the Equals used by Remove and Contains
                                // with explicit arguments.
                                if (instanceWrapper.RelatedInstance == relatedInstanceInOwner)
                                    match = true;
                            }
                        }

                        // The delegate runs only for matches, while the lock is held; a true
                        // result leaves at once, and the finally still releases the lock.
                        if (match && traverseMatchesInCollectionDelegate (relationshipInstance, i, instanceWrapper))
                            return true;
                    }
                }
            }
            finally
            {
                if (IsSynchronized)
                    System.Threading.Monitor.Exit (SyncRoot);
            }

            return false;
        }

        /// <summary>
        /// Since we're going to search for matching items in the RelationshipInstanceWrapper collection several times, we needed
        /// the same recursive closure that will take us deep into the RelationshipInstanceWrapper and do something with it.
        /// </summary>
        /// <param name="lookingForRelationshipInstance"></param>
        /// <param name="indexInCollection"></param>
        /// <param name="wrapperInCollection"></param>
        /// <returns>True iff we should stop recursion</returns>
        private delegate bool TraverseMatchesInCollectionDelegate (IECRelationshipInstance lookingForRelationshipInstance, int indexInCollection, RelationshipInstanceWrapper wrapperInCollection);

        #region RelationshipInstancesEnumerable

        /// <summary>
        /// Holds one set of filter settings and creates a fresh enumerator over the owning
        /// collection's live list each time GetEnumerator is called.
        /// </summary>
        private class RelationshipInstancesEnumerable : IEnumerable<IECInstance>
        {
            private ECRelationshipInstanceCollection m_collection;

            /// <summary>
            /// Null means no class or direction filtering, as in the constructors without relClass.
            /// </summary>
            private IECRelationshipClass m_relClass;
            /// <summary>
            /// Only read when m_relClass is set, and each constructor that sets m_relClass also
            /// sets this.
            /// </summary>
            private RelatedInstanceDirection m_direction = RelatedInstanceDirection.Forward;
            /// <summary>
            /// At most one of m_toClass and m_toInstance is set, since each constructor accepts
            /// only one of them.
            /// </summary>
            private IECClass m_toClass;
            private IECInstance m_toInstance;

            /// <summary>
            /// Chooses whether Current yields relationship instances (creating them if needed) or
            /// only the related instances.
            /// </summary>
            private bool m_returnRelationshipInstances;
            /// <summary>
            /// When set, entries still holding only a descriptor are skipped.
            /// </summary>
            private bool m_allocatedInstancesOnly;

            public RelationshipInstancesEnumerable (ECRelationshipInstanceCollection collection, bool returnRelationshipInstances, bool allocatedInstancesOnly)
            {
                m_collection = collection;
                m_returnRelationshipInstances = returnRelationshipInstances;
                m_allocatedInstancesOnly = allocatedInstancesOnly;
            }

            public RelationshipInstancesEnumerable (ECRelationshipInstanceCollection collection, bool returnRelationshipInstances)
            {
                m_collection = collection;
                m_returnRelationshipInstances = returnRelationshipInstances;
            }

            public RelationshipInstancesEnumerable (ECRelationshipInstanceCollection collection, IECRelationshipClass relClass, RelatedInstanceDirection direction, IECClass toClass, bool returnRelationshipInstances)
            {
                m_collection = collection;
                m_relClass = relClass;
                m_direction = direction;
                m_toClass = toClass;
                m_returnRelationshipInstances = returnRelationshipInstances;
            }

            public RelationshipInstancesEnumerable (ECRelationshipInstanceCollection collection, IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance toInstance, bool returnRelationshipInstances)
            {
                m_collection = collection;
                m_relClass = relClass;
                m_direction = direction;
                m_toInstance = toInstance;
                m_returnRelationshipInstances = returnRelationshipInstances;
            }

            #region IEnumerable<IECInstance> Members

            public IEnumerator<IECInstance> GetEnumerator ()
            {
                return new RelationshipInstancesEnumerator (this);
            }

            #endregion

            #region IEnumerable Members

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
            {
                return new RelationshipInstancesEnumerator (this);
            }

            #endregion

            /// <summary>
            /// Wraps the list's own enumerator, so changing the list during enumeration fails just
            /// as it would for that list; creating relationship instances only changes the
            /// wrappers, not the list.
            /// </summary>
            private class RelationshipInstancesEnumerator : IEnumerator<IECInstance>
            {
                private RelationshipInstancesEnumerable m_parent;
                private IEnumerator<RelationshipInstanceWrapper> m_baseEnumerator;

                public RelationshipInstancesEnumerator (RelationshipInstancesEnumerable parent)
                {
                    m_parent = parent;
                    // No lock is taken for the enumeration, even on a synchronized view.
                    m_baseEnumerator = m_parent.m_collection.m_relInstanceList.GetEnumerator ();
                }

                #region IEnumerator<IECInstance> Members

                public void Reset ()
                {
                    m_baseEnumerator.Reset ();
                }

                /// <summary>
                /// Reading Current for an entry that holds only a descriptor creates its
                /// relationship instance when relationship instances are requested.
                /// </summary>
                public IECInstance Current
                {
                    get
                    {
                        RelationshipInstanceWrapper instanceWrapper = m_baseEnumerator.Current;

                        if (m_parent.m_returnRelationshipInstances)
                            return instanceWrapper.GetRelationshipInstance (m_parent.m_collection.Owner, m_parent.m_collection);
                        return instanceWrapper.RelatedInstance;
                    }
                }
                #endregion

                #region IEnumerator Members

                object System.Collections.IEnumerator.Current
                {
                    get { return Current; }
                }

                #endregion

                #region IDisposable Members

                public void Dispose ()
                {
                    m_baseEnumerator.Dispose ();
                }

                #endregion

                #region IEnumerator Members

                /// <summary>
                /// Advances the base enumerator until an entry passes every filter or the list
                /// ends, so skipped entries cost no extra call.
                /// </summary>
                public bool MoveNext ()
                {
                    bool result = false;
                    while (!result)
                    {
                        if (!m_baseEnumerator.MoveNext ())
                            return false;

                        RelationshipInstanceWrapper instanceWrapper = m_baseEnumerator.Current;

                        if (m_parent.m_allocatedInstancesOnly && !instanceWrapper.HoldsRelationshipInstance ())
                            continue;

                        // Without a relationship class filter every entry is accepted, apart from
                        // those skipped by the allocated-only test.
                        if (m_parent.m_relClass == null)
                            result = true;
                        else if (instanceWrapper.RelationshipClass.Is (m_parent.m_relClass) && instanceWrapper.Direction == m_parent.m_direction)
                        {
                            // With no end filter, matching class and direction alone are enough.
                            if ((null == m_parent.m_toClass) && (null == m_parent.m_toInstance))
                            {
                                result = true;
                            }

                            if (null != m_parent.m_toClass && instanceWrapper.RelatedInstance.ClassDefinition.Is (m_parent.m_toClass))
                            {
                                result = true;
                            }

                            if (null != m_parent.m_toInstance && instanceWrapper.RelatedInstance.Equals (m_parent.m_toInstance))
                            {
                                result = true;
                            }
                        }
                    }
                    return result;
                }

                #endregion
            }
        }

        #endregion

        #region RelationshipInstanceWrapper

        /// <summary>
        /// After construction exactly one of m_descriptor and m_relationshipInstance is set, and
        /// once a relationship instance is created the descriptor is dropped, so the properties
        /// below read from whichever is present.
        /// </summary>
        private class RelationshipInstanceWrapper
        {
            private RelationshipInstanceDescriptor m_descriptor;
            private IECRelationshipInstance m_relationshipInstance;
            private RelatedInstanceDirection m_direction;

            /// <summary>
            /// The owner is used here only for the constraint check and is not stored;
            /// GetRelationshipInstance receives it again.
            /// </summary>
            public RelationshipInstanceWrapper (IECInstance owner, IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance relatedInstance, String instanceID)
            {
                if (relClass == null)
                    throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relClass");
                if (instanceID == null)
                    throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "instanceID");

                IECInstance sourceInstance = null;
                IECInstance targetInstance = null;
                // Maps direction onto the two ends: Forward puts the owner at the source, Backward
                // puts the related instance there.
                switch (direction)
                {
                    case RelatedInstanceDirection.Forward:
                        {
                            sourceInstance = owner;
                            targetInstance = relatedInstance;
                            break;
                        }
                    case RelatedInstanceDirection.Backward:
                        {
                            sourceInstance = relatedInstance;
                            targetInstance = owner;
                            break;
                        }
                }

                // For example, in a Backward entry the related instance's class must be supported
                // by the relationship's source constraint and the owner's class by its target
                // constraint.
                if (!relClass.Source.SupportsClass (sourceInstance.ClassDefinition))
                    throw new ECObjectsException.ArgumentError ("InvalidRelationshipConstraintInstance", "relClass");
                if (!relClass.Target.SupportsClass (targetInstance.ClassDefinition))
                    throw new ECObjectsException.ArgumentError ("InvalidRelationshipConstraintInstance", "relClass");

                m_descriptor = new RelationshipInstanceDescriptor ();
                m_descriptor.relClass = relClass;
                m_descriptor.relatedInstance = relatedInstance;
                m_descriptor.instanceID = instanceID;

                m_direction = direction;
            }

            /// <summary>
            /// The caller supplies the direction, which Add has already derived from where the
            /// owner sits.
            /// </summary>
            public RelationshipInstanceWrapper (IECRelationshipInstance relationshipInstance, RelatedInstanceDirection direction)
            {
                if (relationshipInstance == null)
                    throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relationshipInstance");

                m_relationshipInstance = relationshipInstance;

                m_direction = direction;
            }

            public IECRelationshipClass RelationshipClass
            {
                get
                {
                    if (m_descriptor != null)
                        return m_descriptor.relClass;
                    // The as cast gives null when the instance's class is not a relationship
                    // class.
                    return m_relationshipInstance.ClassDefinition as IECRelationshipClass;
                }
            }

            public RelatedInstanceDirection Direction
            {
                get { return m_direction; }
            }

            /// <summary>
            /// Returns the end opposite the owner: Target for Forward, Source for Backward.
            /// </summary>
            public IECInstance RelatedInstance
            {
                get
                {
                    if (m_descriptor != null)
                        return m_descriptor.relatedInstance;
                    if (m_direction == RelatedInstanceDirection.Forward)
                        return m_relationshipInstance.Target;
                    return m_relationshipInstance.Source;
                }
            }

            public String InstanceID
            {
                get
                {
                    if (m_descriptor != null)
                        return m_descriptor.instanceID;
                    return m_relationshipInstance.InstanceId;
                }
            }

            /// <summary>
            /// Returns the held instance, or turns the descriptor into one under a lock on this
            /// wrapper; the second check inside the lock keeps two threads from creating two
            /// instances.
            /// </summary>
            public IECRelationshipInstance GetRelationshipInstance (IECInstance owner, ECRelationshipInstanceCollection collection)
            {
                if (m_relationshipInstance != null)
                    return m_relationshipInstance;

                lock (this)
                {
                    if (m_relationshipInstance != null)
                        return m_relationshipInstance;

                    // The created instance gets the descriptor's ID and the ends implied by the
                    // stored direction and the owner passed in.
                    IECRelationshipInstance instance = (IECRelationshipInstance) m_descriptor.relClass.CreateInstance ();

                    instance.InstanceId = m_descriptor.instanceID;

                    switch (m_direction)
                    {
                        case RelatedInstanceDirection.Forward:
                            {
                                instance.Source = owner;
                                instance.Target = m_descriptor.relatedInstance;
                                break;
                            }
                        case RelatedInstanceDirection.Backward:
                            {
                                instance.Source = m_descriptor.relatedInstance;
                                instance.Target = owner;
                                break;
                            }
                    }
                    // Set before the descriptor is cleared, so a reader of the properties sees at
                    // least one of the two as non-null.
                    m_relationshipInstance = instance;

                    // From here on the class, related end and ID are read from the instance, so
                    // later changes to its endpoints or ID show through.
                    m_descriptor = null;

                    // Raised while the wrapper lock is held; the event argument's Instance returns
                    // this same instance at once because it is already stored.
                    if (collection.RelationshipDelayInstantiated != null)
                        collection.RelationshipDelayInstantiated (collection, new ECRelationshipInstanceEventArgs (this, owner, collection));
                    return m_relationshipInstance;
                }
            }

            /// <summary>
            /// True once the entry holds a real relationship instance, whether supplied to Add or
            /// created later.
            /// </summary>
            public bool HoldsRelationshipInstance ()
            {
                return (m_relationshipInstance != null);
            }

            /// <summary>
            /// Holds the minimum needed to create a relationship instance later.
            /// </summary>
            private class RelationshipInstanceDescriptor
            {
                public IECRelationshipClass relClass;
                public IECInstance relatedInstance;
                public String instanceID;
            }
        }

        #endregion

        #region ECRelationshipInstanceEventArgs

        /// <summary>
        /// Event data whose Instance is resolved only when read, through the wrapper; reading it
        /// for a descriptor entry, even one already removed, creates that relationship instance and
        /// raises RelationshipDelayInstantiated.
        /// </summary>
        private class ECRelationshipInstanceEventArgs : IECRelationshipInstanceEventArgs
        {
            private RelationshipInstanceWrapper m_instanceWrapper;
            private IECInstance m_owner;
            private ECRelationshipInstanceCollection m_collection;

            public ECRelationshipInstanceEventArgs (RelationshipInstanceWrapper wrapper, IECInstance owner, ECRelationshipInstanceCollection collection)
            {
                m_instanceWrapper = wrapper;
                m_owner = owner;
                m_collection = collection;
            }

            #region IECRelationshipInstanceEventArgs Members

            public IECRelationshipInstance Instance
            {
                get { return m_instanceWrapper.GetRelationshipInstance (m_owner, m_collection); }
            }

            #endregion
        }

        #endregion

        #endregion
    }
}
