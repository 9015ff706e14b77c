using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Represents a collection of IECRelationshipInstance objects contained by an IECInstance owner.
    /// </summary>
    public class ECRelationshipInstanceCollection : IECRelationshipInstanceCollection
        {
        /// <summary>
        /// Delegate for object that will be passed to ECRelationshipInstanceCollection.TraverseMatchesInCollection
        /// </summary>
        /// <param name="lookingForRelationshipInstance">The relationship instance that was passed to TraverseMatchesInCollection.</param>
        /// <param name="indexInCollection">The index within the collection of the RelationshipInstanceWrapper.</param>
        /// <param name="wrapperInCollection">The RelationshipInstanceWrapper for the given relationshipInstance.</param>
        private delegate bool TraverseMatchesInCollectionDelegate (IECRelationshipInstance lookingForRelationshipInstance, int indexInCollection, RelationshipInstanceWrapper wrapperInCollection);

        #region Private Member Variables 

        /// <summary>
        /// This is set once in a constructor and is never null.
        /// </summary>
        IECInstance                 m_owner;
        IList<RelationshipInstanceWrapper> 
                                    m_relInstanceList = new List<RelationshipInstanceWrapper> ();
        ECRelationshipInstanceEventHandler 
            m_relationshipDelayInstantiated, m_relationshipAdded, m_relationshipRemoved;
        #endregion Private Member Variables

        /// <summary>
        /// Returns a new collection with some access syncronized (Thread Safe).
        /// </summary>
        /// <param name="collection">The collection to synchronize.</param>
        public static ECRelationshipInstanceCollection Synchronized (ECRelationshipInstanceCollection collection)
            {
            // Returns a new collection, not the one passed in. Its IsSynchronized is true because
            // the inner list is a SynchronizedCollection.
            return new ECRelationshipInstanceCollection (collection);
            }

        /// <summary>
        /// Creates an ECRelationshipInstanceCollection contained by the given IECInstance.
        /// </summary>
        /// <param name="owner">Required. IECInstance that owns this collection.</param>
        public ECRelationshipInstanceCollection (IECInstance owner)
            {
            if (null == owner)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "owner");

            m_owner = owner;
            }

        private ECRelationshipInstanceCollection (ECRelationshipInstanceCollection container)
            {
            if (null == container)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "container");

            m_owner = container.m_owner;
            // SynchronizedCollection wraps the source's own list and locks on the source's
            // SyncRoot, so both collections share one list and one lock.
            List<RelationshipInstanceWrapper> containerList = container.m_relInstanceList as List<RelationshipInstanceWrapper>;
            m_relInstanceList = null != containerList ? new System.Collections.Generic.SynchronizedCollection<RelationshipInstanceWrapper> (
                container.SyncRoot, containerList) : container.m_relInstanceList;

            // Delegates are immutable, so each handler list is copied as it stands now. Handlers
            // added to either collection later are not seen by the other.
            m_relationshipDelayInstantiated = container.m_relationshipDelayInstantiated;
            m_relationshipAdded = container.m_relationshipAdded;
            m_relationshipRemoved = container.m_relationshipRemoved;
            }

        #region IECRelationshipInstanceCollection Members

        /// <summary>
        /// Gets the IECInstance that owns this collection.  Never null.
        /// </summary>
        public IECInstance Owner
            {
            get { return m_owner; }
            }

        /// <summary>
        /// Removes all the IECRelationshipInstance(s) from the collection.
        /// </summary>
        public void Clear ()
            {
            // Items are removed one at a time from the end, and RelationshipRemoved is raised once
            // per item after it has left the list. Like the other overloads, this takes SyncRoot.
            try
                {
                if (IsSynchronized)
                    System.Threading.Monitor.Enter (this.SyncRoot);

                for (int i = m_relInstanceList.Count - 1; i >= 0; i--)
                    {
                    RelationshipInstanceWrapper wrapper = m_relInstanceList[i];
                    m_relInstanceList.RemoveAt (i);

                    if (null != m_relationshipRemoved)
                        m_relationshipRemoved (this, new ECRelationshipInstanceEventArgs (wrapper, Owner, this));
                    }
                }
            finally
                {
                if (IsSynchronized)
                    System.Threading.Monitor.Exit (this.SyncRoot);
                }
            }

        /// <summary>
        /// Removes all the IECRelationshipInstance(s) from the collection that match the given ECRelationshipClass.
        /// </summary>
        /// <param name="relClass">Required. Removes all the relationship instances that match the given relationship class.</param>
        public void Clear (IECRelationshipClass relClass)
            {
            if (null == relClass)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relClass");

            if (0 == m_relInstanceList.Count)
                return;

            bool releaseLock = true;
            try
                {
                if (IsSynchronized)
                    {
                    System.Threading.Monitor.Enter (this.SyncRoot);
                    if (0 == m_relInstanceList.Count)
                        return;
                    }

                // Removal goes backwards so the indexes not yet visited stay valid after RemoveAt.
                // Is matches derived relationship classes as well.
                for (int i = m_relInstanceList.Count - 1; i >= 0; i--)
                    {
                    RelationshipInstanceWrapper wrapper = m_relInstanceList[i];
                    if (wrapper.RelationshipClass.Is (relClass))
                        {
                        m_relInstanceList.RemoveAt (i);

                        if (null != m_relationshipRemoved)
                            m_relationshipRemoved (this, new ECRelationshipInstanceEventArgs (wrapper, Owner, this));
                        }
                    }
                }
            finally
                {
                if (IsSynchronized)
                    {
                    if (releaseLock)
                        System.Threading.Monitor.Exit (this.SyncRoot);
                    }
                }
            }

        /// <summary>
        /// Removes all the IECRelationshipInstance(s) from the collection that match the given ECRelationshipClass, direction, and class or instance on the other end.
        /// </summary>
        /// <param name="relClass">Required. Removes all the relationship instances that match the given relationship class.</param>
        public void Clear (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECClass toClass)
            {
            if (null == relClass)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relClass");

            if (0 == m_relInstanceList.Count)
                return;

            bool releaseLock = true;
            try
                {
                if (IsSynchronized)
                    {
                    System.Threading.Monitor.Enter (this.SyncRoot);
                    if (0 == m_relInstanceList.Count)
                        return;
                    }

                for (int i = m_relInstanceList.Count - 1; i >= 0; i--)
                    {
                    RelationshipInstanceWrapper wrapper = m_relInstanceList[i];
                    if (wrapper.RelationshipClass.Is (relClass) &&
                        wrapper.Direction == direction)
                        {
                        // A null toClass means any related class matches.
                        if (toClass == null || wrapper.RelatedInstance.ClassDefinition.Is (toClass))
                            {
                            m_relInstanceList.RemoveAt (i);

                            if (null != m_relationshipRemoved)
                                m_relationshipRemoved (this, new ECRelationshipInstanceEventArgs (wrapper, Owner, this));
                            }
                        }
                    }
                }
            finally
                {
                if (IsSynchronized)
                    {
                    if (releaseLock)
                        System.Threading.Monitor.Exit (this.SyncRoot);
                    }
                }
            }

        /// <summary>
        /// Adds a IECRelationshipInstance to the collection.  The owner will be the Source or Target depending on the specified direction.
        /// </summary>
        /// <param name="relClass">Required. The relationship class for the newly created IECRelationshipInstance.</param>
        /// <param name="direction">Required. The direction to be used for the other end of the relationship.</param>
        /// <param name="relatedInstance">Required. The instance on the other end of the relationship.</param>
        public void Add (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance relatedInstance, string relationshipInstanceID)
            {
            if (null == relClass)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relClass");

            if (null == relatedInstance)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relatedInstance");

            if (null == relationshipInstanceID)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relationshipInstanceID");

            // The wrapper constructor checks that both endpoint classes fit the relationship's
            // constraints. The full instance is not built until it is asked for.
            RelationshipInstanceWrapper wrapper =
                new RelationshipInstanceWrapper (m_owner, relClass, direction, relatedInstance, relationshipInstanceID);

            m_relInstanceList.Add (wrapper);

            if (null != m_relationshipAdded)
                m_relationshipAdded (this, new ECRelationshipInstanceEventArgs (wrapper, Owner, this));
            }

        /// <summary>
        /// Adds a IECRelationshipInstance to the collection.  The Owner of this collection must be either the source or target of the given IECRelationshipInstance.  
        /// </summary>
        /// <param name="relationshipInstance">Required. The IECRelationshipInstance to add to the collection.</param>
        public void Add (IECRelationshipInstance relationshipInstance)
            {
            if (null == relationshipInstance)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relationshipInstance");

            RelatedInstanceDirection direction;
            // The ends are compared by reference. If the owner is both Source and Target, Forward
            // is chosen.
            if (relationshipInstance.Source == Owner)
                {
                direction = RelatedInstanceDirection.Forward;
                }
            else if (relationshipInstance.Target == Owner)
                {
                direction = RelatedInstanceDirection.Backward;
                }
            else
                {
                // An instance that does not touch the owner at either end is rejected, so every
                // wrapper has a valid direction.
                throw new ECObjectsException.ArgumentError ("RelationshipInstanceMissingOwnerEndpoint", "relationshipInstance");
                }

            RelationshipInstanceWrapper wrapper = new RelationshipInstanceWrapper (relationshipInstance, direction);
            m_relInstanceList.Add (wrapper);

            if (null != m_relationshipAdded)
                m_relationshipAdded (this, new ECRelationshipInstanceEventArgs (wrapper, Owner, this));
            }

        /// <summary>
        /// Removes the IECRelationshipInstance from the collection that matches the specified ECRelationshipClass, direction, related instance, and instance id.
        /// </summary>
        /// <param name="relClass">Required. The relationship class of the IECRelationshipInstance to remove.</param>
        /// <param name="direction">Required. The direction of the IECRelationshipInstance to remove.</param>
        /// <param name="relatedInstance">Required. The related instance of the IECRelationshipInstance to remove.</param>
        /// <param name="relationshipInstanceID">Optional. If non-null then the relationship must also be to the instance with the specified instance id.</param>
        public void Remove (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance relatedInstance, string relationshipInstanceID)
            {
            if (null == relClass)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relClass");

            if (null == relatedInstance)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relatedInstance");

            if (0 == m_relInstanceList.Count)
                return;

            bool releaseLock = true;
            try
                {
                if (IsSynchronized)
                    {
                    System.Threading.Monitor.Enter (this.SyncRoot);
                    if (0 == m_relInstanceList.Count)
                        return;
                    }

                for (int i = m_relInstanceList.Count - 1; i >= 0; i--)
                    {
                    RelationshipInstanceWrapper wrapper = m_relInstanceList[i];
                    if (wrapper.RelationshipClass.Is (relClass) &&
                        direction == wrapper.Direction &&
                        relatedInstance.Equals (wrapper.RelatedInstance))
                        {
                        // A null id matches any id. Every matching wrapper is removed, not just
                        // the first.
                        if (null == relationshipInstanceID || relationshipInstanceID == wrapper.InstanceID)
                            {
                            m_relInstanceList.RemoveAt (i);

                            if (null != m_relationshipRemoved)
                                m_relationshipRemoved (this, new ECRelationshipInstanceEventArgs (wrapper, Owner, this));
                            }
                        }
                    }
                }
            finally
                {
                if (IsSynchronized)
                    {
                    if (releaseLock)
                        System.Threading.Monitor.Exit (this.SyncRoot);
                    }
                }
            }


        /// <summary>
        /// Removes the given relationship instance from the collection.  Note that instance comparison is done based on object references.  
        /// </summary>
        /// <remarks>
        /// If this collection's owner is the source of the given instance, then this method will search the collection for instances holding a reference to the same relationship instance.  
        /// If this collection's owner is the target, then this method will search the collection for instances holding a reference to the same (related instance, instance id).  
        /// If the associated relationship instance has not already been allocated, no attempt to allocate it will be made.
        /// </remarks>
        /// <param name="relationshipInstance">Required. The instance to remove from the collection</param>
        public bool Remove (IECRelationshipInstance relationshipInstance)
            {
            // The delegate removes each match and returns false, so every matching wrapper is
            // removed.
            bool removedInstance = false;
            TraverseMatchesInCollection (relationshipInstance, delegate (IECRelationshipInstance lookingForRelationshipInstance, int indexInCollection, RelationshipInstanceWrapper wrapperInCollection)
                {
                removedInstance = true;
                m_relInstanceList.RemoveAt (indexInCollection);
                if (null != m_relationshipRemoved)
                    m_relationshipRemoved (this, new ECRelationshipInstanceEventArgs (wrapperInCollection, Owner, this));
                return false;
                });

            return removedInstance;
            }

        /// <summary>
        /// Determines whether this collection contains an IECRelationshipInstance with an ECRelationshipClass, direction, related instance, and instance id that match the specified values.
        /// </summary>
        /// <param name="relClass">Required. The relationship class of the IECRelationshipInstance to locate.</param>
        /// <param name="direction">Required. The direction of the IECRelationshipInstance to locate.</param>
        /// <param name="relatedInstance">Required. The related instance of the IECRelationshipInstance to locate.</param>
        /// <param name="relationshipInstanceID">Optional. If non-null then the relationship must also be to the instance with the specified instance id.</param>
        public bool Contains (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance relatedInstance, string relationshipInstanceID)
            {
            if (null == relClass)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relClass");

            if (null == relatedInstance)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relatedInstance");

            if (0 == m_relInstanceList.Count)
                return false;

            // This loop does not take SyncRoot, even on a synchronized collection.
            for (int i = 0; i < m_relInstanceList.Count; i++)
                {
                RelationshipInstanceWrapper wrapper = m_relInstanceList[i];
                if (wrapper.RelationshipClass.Is (relClass) &&
                    direction == wrapper.Direction &&
                    relatedInstance.Equals (wrapper.RelatedInstance))
                    {
                    if (null == relationshipInstanceID || relationshipInstanceID == wrapper.InstanceID)
                        return true;
                    }
                }

            return false;
            }

        /// <summary>
        /// Determines whether the given relationship instance exists in this collection. Note that instance comparison is done based on object references.
        /// </summary>
        /// <remarks>
        /// If this collection's owner is the source of the given instance, then this method will search the collection for instances holding a reference to the same relationship instance.  
        /// If this collection's owner is the target, then this method will search the collection for instances holding a reference to the same (related instance, instance id).  
        /// If the associated relationship instance has not already been allocated, no attempt to allocate it will be made.
        /// </remarks>
        /// <param name="relationshipInstance">Required. The IECRelationshipInstance to search for in the collection.</param>
        public bool Contains (IECRelationshipInstance relationshipInstance)
            {
            // Returning true from the delegate stops the search at the first match.
            bool containsInstance = false;    // using delegates seems to reduce code size; although, a for-loop would eliminate unnecessary allocations.
            TraverseMatchesInCollection (relationshipInstance, delegate (IECRelationshipInstance lookingForRelationshipInstance, int indexInCollectio, RelationshipInstanceWrapper wrapperInCollection)
                {
                containsInstance = true;
                return true;
                });

            return containsInstance;
            }

        /// <summary>
        /// Gets a value indicating whether the collection is read-only.
        /// </summary>
        /// <returns>
        /// true if the collection is read-only; otherwise, false.
        /// </returns>
        public bool IsReadOnly
            {
            get
                {
                // The read-only state follows the owner, so it can change whenever the owner's
                // state changes.
                return m_owner.IsReadOnly;
                }
            }

        /// <summary>
        /// Gets an IEnumerable enumerating the related instances.  Will allocate any call to IECRelationshipInstance.GetTarget(or Source).
        /// </summary>
        public IEnumerable<IECInstance> GetRelatedInstances ()
            {
            return new RelationshipInstancesEnumerable (this, /*returnRelationshipInstances*/ false);
            }

        /// <summary>
        /// Gets an IEnumerable enumerating the related instances that operate on the given ECRelationshipClass.  Will allocate any call to IECRelationshipInstance.GetTarget(or Source).
        /// </summary>
        /// <param name="relClass">Required. Will return any related instances that exist on a relationship matching the given relationship class.</param>
        public virtual IEnumerable<IECInstance> GetRelatedInstances (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECClass toClass)
            {
            if (null == relClass)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relClass");

            return new RelationshipInstancesEnumerable (this, relClass, direction, toClass, /*returnRelationshipInstances*/ false);
            }

        /// <summary>
        /// Returns an enumerator enumerating all the relationship instances held in this collection.  Will allocate any wrapped relationship instances.
        /// </summary>
        /// <returns>An enumerator instance</returns>
        public IEnumerator<IECRelationshipInstance> GetEnumerator ()
            {
            return GetAllInstances ().GetEnumerator ();
            }

        private IEnumerable<IECRelationshipInstance> GetAllInstances ()
            {
            // Casting works because the enumerable was made with returnRelationshipInstances set
            // to true, so Current always yields a relationship instance.
            using (IEnumerator<IECInstance> enumerator = new RelationshipInstancesEnumerable (this, /*returnRelationshipInstances*/ true).GetEnumerator ())
                {
                while (enumerator.MoveNext ())
                    {
                    IECInstance instance = enumerator.Current;
                    yield return (IECRelationshipInstance)instance;
                    }
                }
            }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An IEnumerator object that can be used to iterate through the collection.
        /// </returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
            {
            return new RelationshipInstancesEnumerable (this, /*returnRelationshipInstances*/true).GetEnumerator ();
            }

        /// <summary>
        /// Gets an IEnumerable enumerating the relationship instances held in this collection that match the given criteria.  Will allocate any wrapped relationship instances.
        /// </summary>
        public IEnumerable<IECRelationshipInstance> GetRelationshipInstances (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECClass toClass)
            {
            if (null == relClass)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relClass");

            return GetConvertedIEnumerable (relClass, direction, toClass);
            }

        private IEnumerable<IECRelationshipInstance> GetConvertedIEnumerable (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECClass toClass)
            {
            using (IEnumerator<IECInstance> enumerator = new RelationshipInstancesEnumerable (this, relClass, direction, toClass, /*returnRelationshipInstances*/ true).GetEnumerator ())
                {
                while (enumerator.MoveNext ())
                    {
                    IECInstance instance = enumerator.Current;
                    yield return (IECRelationshipInstance)instance;
                    }
                }
            }

        /// <summary>
        /// Gets an IEnumerable enumerating the relationship instances held in this collection that match the given criteria.  Will allocate any wrapped relationship instances.
        /// </summary>
        public IEnumerable<IECRelationshipInstance> GetRelationshipInstances (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance toInstance)
            {
            if (null == relClass)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relClass");

            if (null == toInstance)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "toInstance");

            return GetConvertedIEnumerable (relClass, direction, toInstance);
            }

        private IEnumerable<IECRelationshipInstance> GetConvertedIEnumerable (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance toInstance)
            {
            using (IEnumerator<IECInstance> enumerator = new RelationshipInstancesEnumerable (this, relClass, direction, toInstance, /*returnRelationshipInstances*/ true).GetEnumerator ())
                {
                while (enumerator.MoveNext ())
                    {
                    IECInstance instance = enumerator.Current;
                    yield return (IECRelationshipInstance)instance;
                    }
                }
            }

        /// <summary>
        /// Gets an IEnumerable enumerating the allocated relationship instances held in this collection.  Will not allocate any additional relationship instances.
        /// </summary>
        public IEnumerable<IECRelationshipInstance> GetAllocatedRelationshipInstances ()
            {
            using (IEnumerator<IECInstance> enumerator = new RelationshipInstancesEnumerable (this, /*returnRelationshipInstances*/true, /*allocatedInstancesOnly*/true).GetEnumerator ())
                {
                while (enumerator.MoveNext ())
                    {
                    IECInstance instance = enumerator.Current;
                    yield return (IECRelationshipInstance)instance;
                    }
                }
            }

        #endregion IECRelationshipInstanceCollection Members

        #region IECRelationshipInstanceCollection Design-by-Contract Methods

        /// <summary>
        /// Copies each wrapper into the target collection. The target's owner must have the same
        /// class as this owner.
        /// </summary>
        private void CopyTo (IECRelationshipInstanceCollection collection)
            {
            if (!collection.Owner.ClassDefinition.Equals (Owner.ClassDefinition))
                throw new ECObjectsException.ArgumentError ("InvalidRelationshipCollectionOwner", "relationshipInstance");

            string instanceID;
            foreach (RelationshipInstanceWrapper wrapper in m_relInstanceList)
                {
                // The instance ids are kept only when both owners share an InstanceId. Otherwise
                // every copied relationship gets an empty id.
                if (collection.Owner.InstanceId == Owner.InstanceId)
                    instanceID = wrapper.InstanceID;
                else
                    instanceID = String.Empty;

                // This is to deal with when we are copying a collection that 
                // contains a relationship between the DPD and SCD instances.
                if (!collection.Contains(wrapper.RelationshipClass, wrapper.Direction, wrapper.RelatedInstance, instanceID))
                    {
                    // A built instance is cloned and has the owner's end moved to the new owner. A
                    // descriptor-only wrapper stays unbuilt in the copy, so cloning does not force
                    // creation.
                    if (wrapper.HoldsRelationshipInstance ())
                        {
                        // This call only returns the existing instance, because the wrapper
                        // already holds one.
                        IECRelationshipInstance oldInstance = (IECRelationshipInstance)wrapper.GetRelationshipInstance (Owner, this).Clone ();

                        switch (wrapper.Direction)
                            {
                            case RelatedInstanceDirection.Forward:
                                oldInstance.Source = collection.Owner;
                                break;
                            case RelatedInstanceDirection.Backward:
                                oldInstance.Target = collection.Owner;
                                break;
                            }

                        oldInstance.InstanceId = instanceID;
                        collection.Add (oldInstance);
                        }
                    else
                        {
                        collection.Add (wrapper.RelationshipClass, wrapper.Direction, wrapper.RelatedInstance, instanceID);
                        }
                    }
                }
            }

        /// <summary>
        /// Returns a new instance of the collection and copies all the elements.  Creates a clone of all the relationship instances that hold a relationship instance.
        /// </summary>
        /// <remarks>
        /// The returned value is a strict copy of the method called, except with a different owner.  For example, if this method is called on a Source collection, 
        /// the returned value will only have relationship instances as a Source with a different owner.  Note that this method will also clone relationship instances 
        /// that hold a reference to this, even if they hold no reference to an instance cached at this end.
        /// </remarks>
        /// <param name="owner">Required. The owner of the cloned collection.  Must equal the Owner of the instance this method is being called on.  The Owner must be cloned before this method is called.</param>
        public IECRelationshipInstanceCollection Clone (IECInstance owner)
            {
            if (null == owner)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "owner");

            // The new owner must match this owner in both class and InstanceId, so CopyTo always
            // keeps the original ids here.
            if (!owner.ClassDefinition.Equals (Owner.ClassDefinition) || owner.InstanceId != Owner.InstanceId)
                throw new ECObjectsException.ArgumentError ("InvalidRelationshipCollectionOwner", "owner");

            ECRelationshipInstanceCollection relClone = new ECRelationshipInstanceCollection (owner);
            this.CopyTo (relClone);

            return relClone;
            }
        #endregion IECRelationshipInstanceCollection Design-by-Contract Methods

        #region ICollection<IECRelationshipInstance> Members

        /// <summary>
        /// Gets a value indicating whether the ICollection<T> is synchronised (thread safe).
        /// </summary>
        /// <returns>
        /// true if the ICollection<T> is synchronized; otherwise, false.
        /// </returns>
        public bool IsSynchronized
            {
            // This is true only for a collection made by Synchronized, because a plain List
            // reports false for ICollection.IsSynchronized. Clear(relClass), the Remove overloads
            // and Contains(IECRelationshipInstance) take the lock based on this value.
            get { return m_relInstanceList is System.Collections.ICollection && ((System.Collections.ICollection)m_relInstanceList).IsSynchronized; }
            }

        /// <summary>
        /// Gets the total number of elements in the collection.
        /// </summary>
        public int Count
            {
            get { return m_relInstanceList.Count; }
            }

        /// <summary>
        /// Copies the elements of the collection to an System.Array, starting at a particular System.Array index.
        /// </summary>
        public void CopyTo (Array array, int index)
            {
            if (null == array)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "array");

            // An index equal to array.Length is rejected even when there is nothing to copy. For
            // example, an empty collection with a zero-length array throws.
            if (index < 0 || index >= array.Length)
                throw new ECObjectsException.OutOfBounds (index, "array");

            int j = 0;
            // Copies stop at whichever runs out first, the list or the array. For example, a
            // 5-slot array at index 3 takes only the first 2 items, and there is no error if more
            // items exist.
            for (int i = index; i < array.Length; i++)
                {
                if (j >= m_relInstanceList.Count)       // it doesn't matter if the count changes once we get started.  number of slots will always equal max count.
                    return;

                // Each item copied here builds its relationship instance, which can raise
                // RelationshipDelayInstantiated.
                array.SetValue (m_relInstanceList[j++].GetRelationshipInstance (m_owner, this), i);
                }
            }

        /// <summary>
        /// Copies the elements of the collection to an array of type IECRelationshipInstance, starting at a particular System.Array index.
        /// </summary>
        /// <param name="array">The one-dimensional array of type IECRelationshipInstance that is the destination of the elements copied from the collection.</param>
        /// <param name="index">A 32-bit integer that represents the index in the array at which copying begins.</param>
        public void CopyTo (IECRelationshipInstance[] array, int index)
            {
            CopyTo ((Array)array, index);
            }
        #endregion ICollection<IECRelationshipInstance> Members

        #region ICollection Members

        /// <summary>
        /// This is used as the lock only when the list does not implement ICollection.
        /// </summary>
        private object syncRoot = new object ();

        /// <summary>
        /// Gets an object that can be used to synchronize access to the collection.
        /// </summary>
        public object SyncRoot
            {
            get
                {
                // A List returns its own SyncRoot object. A SynchronizedCollection returns the
                // lock it was built with, which is the SyncRoot of the source collection. The
                // syncRoot field is used only if the list does not implement ICollection.
                if (m_relInstanceList is System.Collections.ICollection)
                    return ((System.Collections.ICollection)m_relInstanceList).SyncRoot;
                else
                    return syncRoot;

                }
            }

        #endregion ICollection Members



        #region Events

        /// <summary>
        /// Event that is fired delaying the instantiation of a RelationshipInstance. This Event is only fired when the Instance is requested by the Consumer.
        /// </summary>
        /// <remarks>
        /// This event is useful for Proxy classes that contain many relationship instances, but rarely call the Collection Enumerator. 
        /// This allows the Consuming Proxy class to only create instances on-demand.
        /// </remarks>
        public event ECRelationshipInstanceEventHandler RelationshipDelayInstantiated
            {
            // These accessors lock on the collection object itself. The handler fields are then
            // read without that lock when events are raised.
            [MethodImpl( MethodImplOptions.Synchronized )]
            add { m_relationshipDelayInstantiated += value; }
            [MethodImpl( MethodImplOptions.Synchronized )]
            remove { m_relationshipDelayInstantiated -= value; }
            }

        /// <summary>
        /// Event that is fired after the Relationship Instance is added to the Collection.
        /// </summary>
        public event ECRelationshipInstanceEventHandler RelationshipAdded
            {
            [MethodImpl( MethodImplOptions.Synchronized )]
            add { m_relationshipAdded += value; }
            [MethodImpl( MethodImplOptions.Synchronized )]
            remove { m_relationshipAdded -= value; }
            }

        /// <summary>
        /// Event that is fired after the Relationship Instance is removed from the Collection.
        /// </summary>
        public event ECRelationshipInstanceEventHandler RelationshipRemoved
            {
            [MethodImpl( MethodImplOptions.Synchronized )]
            add { m_relationshipRemoved += value; }
            [MethodImpl( MethodImplOptions.Synchronized )]
            remove { m_relationshipRemoved -= value; }
            }

        #endregion Events


        #region Private Methods and Objects

        internal class RelationshipInstancesEnumerable : IEnumerable<IECInstance>
            {
            #region private member variables

            ECRelationshipInstanceCollection
                                        m_collection;
            IECRelationshipClass        m_relClass;
            /// <summary>
            /// Forward is only a default. It is ignored when m_relClass is null, because no filter
            /// is applied then.
            /// </summary>
            RelatedInstanceDirection    m_direction = RelatedInstanceDirection.Forward;
            IECClass                    m_toClass;
            IECInstance                 m_toInstance;
            bool                        m_returnRelationshipInstances, m_allocatedInstancesOnly;

            #endregion private member variables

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

            class RelationshipInstancesEnumerator : IEnumerator<IECInstance>
                {
                private RelationshipInstancesEnumerable m_parent;
                private IEnumerator<RelationshipInstanceWrapper> m_baseEnumerator;

                public RelationshipInstancesEnumerator (RelationshipInstancesEnumerable parent)
                    {
                    m_parent = parent;
                    // This enumerates the live list. Adding to or removing from the collection
                    // during a foreach will normally make the List enumerator throw.
                    m_baseEnumerator = m_parent.m_collection.m_relInstanceList.GetEnumerator ();
                    }

                #region IEnumerator<IECInstance> Members

                public void Reset ()
                    {
                    m_baseEnumerator.Reset ();
                    }

                public IECInstance Current
                    {
                    get
                        {
                        RelationshipInstanceWrapper wrapper = m_baseEnumerator.Current;
                        // Every access to Current can build the relationship instance when full
                        // instances are wanted. If only related instances are wanted, nothing is
                        // built.
                        if (m_parent.m_returnRelationshipInstances)
                            return wrapper.GetRelationshipInstance (m_parent.m_collection.Owner, m_parent.m_collection);

                        return wrapper.RelatedInstance;
                        }
                    }

                object System.Collections.IEnumerator.Current
                    {
                    get { return this.Current; }
                    }

                public void Dispose ()
                    {
                    m_baseEnumerator.Dispose ();
                    }

                public bool MoveNext ()
                    {
                    bool foundItem = false;
                    while (!foundItem)
                        {
                        if (!m_baseEnumerator.MoveNext ())
                            return false;

                        RelationshipInstanceWrapper wrapper = m_baseEnumerator.Current;

                        // When only built instances are wanted, descriptor-only wrappers are
                        // skipped without being built.
                        if (m_parent.m_allocatedInstancesOnly && !wrapper.HoldsRelationshipInstance ())
                            continue;

                        // With no relationship class given, there is no filter and every item
                        // matches, whatever the direction.
                        if (null == m_parent.m_relClass)
                            {
                            foundItem = true;
                            }
                        else if (wrapper.RelationshipClass.Is (m_parent.m_relClass) &&
                            wrapper.Direction == m_parent.m_direction)
                            {
                            // At most one of m_toClass and m_toInstance is set by the
                            // constructors. With neither set, any related end matches.
                            if (null == m_parent.m_toClass && null == m_parent.m_toInstance)
                                foundItem = true;

                            if (null != m_parent.m_toClass && wrapper.RelatedInstance.ClassDefinition.Is (m_parent.m_toClass))
                                foundItem = true;

                            // Here the related instance is matched with Equals.
                            // TraverseMatchesInCollection uses reference equality instead.
                            if (null != m_parent.m_toInstance && wrapper.RelatedInstance.Equals (m_parent.m_toInstance))
                                foundItem = true;
                            }
                        }

                    return foundItem;
                    }

                #endregion IEnumerator<IECInstance> Members
                } // end of inner class RelationshipInstancesEnumerator : IEnumerator<IECInstance>

            #endregion IEnumerable<IECInstance> Members

            #region IEnumerable Members

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
                {
                return new RelationshipInstancesEnumerator (this);
                }

            #endregion IEnumerable Members
            }

        private class RelationshipInstanceWrapper
            {
            private class RelationshipInstanceDescriptor
                {
                public IECRelationshipClass relClass;
                public IECInstance relatedInstance;
                public string instanceID;
                }

            RelationshipInstanceDescriptor
                                    m_descriptor;
            IECRelationshipInstance m_relationshipInstance;
            /// <summary>
            /// m_direction is kept for both forms of the wrapper. RelatedInstance uses it to pick
            /// Target or Source from a full instance.
            /// </summary>
            RelatedInstanceDirection m_direction;   // m_direction only necessary for when holding on to just a descriptor, but I figure 4-byte enum is worth not having a check for which instance variable not to be null.

            public RelationshipInstanceWrapper (IECInstance owner, IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance relatedInstance, string instanceID)
                {
                if (null == relClass)
                    throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relClass");

                if (null == instanceID)
                    throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "instanceID");

                IECInstance sourceInstance = null, targetInstance = null;
                switch (direction)
                    {
                    case RelatedInstanceDirection.Forward :
                        sourceInstance = owner;
                        targetInstance = relatedInstance;
                        break;
                    case RelatedInstanceDirection.Backward :
                        sourceInstance = relatedInstance;
                        targetInstance = owner;
                        break;
                    }

                // The endpoint classes are checked against the relationship's constraints when the
                // wrapper is made, so a bad pair is rejected here and not later when the instance
                // is built. If direction is neither Forward nor Backward, both ends stay null and
                // this line throws.
                if (!relClass.Source.SupportsClass (sourceInstance.ClassDefinition))
                    throw new ECObjectsException.ArgumentError (ECRelationshipUtility.GenerateInvalidRelationshipConstraintInstanceExceptionMessage (relClass, sourceInstance, "Source"));

                if (!relClass.Target.SupportsClass (targetInstance.ClassDefinition))
                    throw new ECObjectsException.ArgumentError (ECRelationshipUtility.GenerateInvalidRelationshipConstraintInstanceExceptionMessage (relClass, targetInstance, "Target"));

                m_descriptor = new RelationshipInstanceDescriptor ();
                m_descriptor.relClass = relClass;
                m_descriptor.relatedInstance = relatedInstance;
                m_descriptor.instanceID = instanceID;
                m_direction = direction;
                }

            public RelationshipInstanceWrapper(IECRelationshipInstance relationshipInstance, RelatedInstanceDirection direction)
                {
                if (null == relationshipInstance)
                    throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relationshipInstance");

                m_relationshipInstance = relationshipInstance;
                m_direction = direction;
                }

            public IECRelationshipClass RelationshipClass
                {
                get 
                    {
                    if (null != m_descriptor)
                        return m_descriptor.relClass;

                    // When the wrapper holds a full instance, the class comes from that instance's
                    // ClassDefinition.
                    return m_relationshipInstance.ClassDefinition as IECRelationshipClass;
                    }
                }

            public RelatedInstanceDirection Direction
                {
                get { return m_direction; }
                }

            public IECInstance RelatedInstance
                {
                get 
                    {
                    if (null != m_descriptor)
                        return m_descriptor.relatedInstance;

                    // Forward means the owner is the Source, so the related end is the Target.
                    if (m_direction == RelatedInstanceDirection.Forward)
                        return m_relationshipInstance.Target;

                    return m_relationshipInstance.Source;
                    }
                }

            public string InstanceID
                {
                get 
                    { 
                    if (null != m_descriptor)
                        return m_descriptor.instanceID;

                    return m_relationshipInstance.InstanceId;
                    }
                }

            public IECRelationshipInstance GetRelationshipInstance(IECInstance owner, ECRelationshipInstanceCollection collection)
                {
                if (null != m_relationshipInstance)
                    return m_relationshipInstance;

                // This is double-checked creation. The check before the lock avoids locking once
                // the instance exists, and the check inside the lock stops two threads from each
                // building an instance. The lock is on the wrapper itself.
                lock (this)
                    {
                    if (null != m_relationshipInstance)
                        return m_relationshipInstance;

                    // This builds the full instance from the descriptor. The id, class and related
                    // instance carry over, and the ends are placed by direction. Forward puts the
                    // owner at Source, and Backward puts the owner at Target.
                    IECRelationshipInstance relationshipInstance = (IECRelationshipInstance)m_descriptor.relClass.CreateInstance();
                    relationshipInstance.InstanceId = m_descriptor.instanceID;

                    switch (m_direction)
                        {
                        case RelatedInstanceDirection.Forward:
                            relationshipInstance.Source = owner;
                            relationshipInstance.Target = m_descriptor.relatedInstance;
                            break;
                        case RelatedInstanceDirection.Backward:
                            relationshipInstance.Source = m_descriptor.relatedInstance;
                            relationshipInstance.Target = owner;
                            break;
                        }

                    // The instance is stored before the descriptor is cleared. From then on,
                    // RelationshipClass, RelatedInstance and InstanceID read from the instance
                    // instead.
                    m_relationshipInstance = relationshipInstance;
                    m_descriptor = null;

                    // RelationshipDelayInstantiated is raised while this wrapper's lock is still
                    // held. Another thread asking for the same wrapper waits until the handlers
                    // return.
                    if (null != collection.m_relationshipDelayInstantiated)
                        collection.m_relationshipDelayInstantiated (collection, new ECRelationshipInstanceEventArgs (this, owner, collection));

                    return m_relationshipInstance;
                    }
                }

            /// <summary>
            /// This is false until GetRelationshipInstance first runs for a descriptor-only
            /// wrapper, and stays true afterwards.
            /// </summary>
            public bool HoldsRelationshipInstance ()
                {
                return (null != m_relationshipInstance);
                }
            }

        private class ECRelationshipInstanceEventArgs : IECRelationshipInstanceEventArgs
            {
            #region Instance variables

            private RelationshipInstanceWrapper m_instanceWrapper;
            private IECInstance m_owner;
            private ECRelationshipInstanceCollection m_collection;
            #endregion Instance variables

            #region Constructor

            /// <summary>
            /// Initializes a new instance of the <see cref="ECRelationshipInstanceEventArgs"/> class.
            /// </summary>
            /// <param name="wrapper">The dynamic relationship Wrapper.</param>
            /// <param name="owner">The Owner of the dynamic relationship.</param>
            /// <param name="collection">The collection with which this relationship is/was Associated.</param>
            public ECRelationshipInstanceEventArgs (RelationshipInstanceWrapper wrapper, IECInstance owner, ECRelationshipInstanceCollection collection)
                {
                m_instanceWrapper = wrapper;
                m_owner = owner;
                m_collection = collection;
                }

            #endregion Constructor

            #region IRelationshipInstance Members

            /// <summary>
            /// Gets the Instance.
            /// </summary>
            /// <value>The Instance.</value>
            public IECRelationshipInstance Instance
                {
                // Reading Instance on the event args builds the relationship instance if it does
                // not exist yet, and that raises RelationshipDelayInstantiated. A removal handler
                // that reads it builds an instance for a wrapper that is no longer in the list.
                get { return m_instanceWrapper.GetRelationshipInstance (m_owner, m_collection); }
                }

            #endregion IRelationshipInstance Members
            } // end of class ECRelationshipInstanceEventArgs : IRelationshipInstance

        /// <summary>
        /// Walks the list from the end and calls the delegate for each wrapper that matches the
        /// given relationship instance. Stops early and returns true only when the delegate returns
        /// true, otherwise returns false. Going backwards lets the delegate remove the item at the
        /// current index without shifting items that have not been visited yet.
        /// </summary>
        private bool TraverseMatchesInCollection (IECRelationshipInstance relationshipInstance, TraverseMatchesInCollectionDelegate traverseMatchesInCollectionDelegate)
            {
            if (null == relationshipInstance)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relationshipInstance");

            if (0 == m_relInstanceList.Count)
                return false;

            // The match rule depends on which end this collection's owner holds. If the owner is
            // the Source or the Target, matching uses the direction and the related instance. If
            // it is neither, only wrappers that already hold a built instance can be compared, and
            // that comparison uses both endpoints.
            bool foundInCache = true;
            RelatedInstanceDirection direction = RelatedInstanceDirection.Forward;
            // The ends are compared by reference with the owner, not with Equals.
            if (relationshipInstance.Source == Owner)
                {
                direction = RelatedInstanceDirection.Forward;
                }
            else if (relationshipInstance.Target == Owner)
                {
                direction = RelatedInstanceDirection.Backward;
                }
            else
                {
                foundInCache = false;
                }

            bool releaseLock = true;
            try
                {
                if (IsSynchronized)
                    {
                    // Count is checked again after the lock is taken, because another thread may
                    // have emptied the list since the check outside the lock.
                    System.Threading.Monitor.Enter (this.SyncRoot);
                    if (0 == m_relInstanceList.Count)
                        return false;
                    }

                for (int i = m_relInstanceList.Count - 1; i >= 0; i--)
                    {
                    bool removeInstance = false;
                    RelationshipInstanceWrapper wrapper = m_relInstanceList[i];
                    // The class and instance id must both match before any end is compared. The
                    // ids are compared as strings, so two empty ids count as equal.
                    if (Bentley.ECObjects.Schema.ECClassHelper.AreEqual (wrapper.RelationshipClass, relationshipInstance.ClassDefinition) &&
                        wrapper.InstanceID == relationshipInstance.InstanceId)
                        {
                        if (!foundInCache)
                            {
                            // Wrappers that hold only a descriptor are skipped here, so a search
                            // never builds a relationship instance. This keeps the promise in the
                            // remarks of Remove and Contains.
                            if (wrapper.HoldsRelationshipInstance ())
                                {
                                // This call only returns the instance the wrapper already holds.
                                // HoldsRelationshipInstance has just been checked, so it does not
                                // create one or raise RelationshipDelayInstantiated.
                                IECRelationshipInstance wrapperInstance = wrapper.GetRelationshipInstance (Owner, this);
                                if (wrapperInstance.Source == relationshipInstance.Source &&
                                    wrapperInstance.Target == relationshipInstance.Target)
                                    {
                                    removeInstance = true;
                                    }
                                }
                            }
                        else if (wrapper.Direction == direction)
                            {
                            // Forward means the owner is the Source, so the Target end is used as
                            // the related instance.
                            IECInstance relatedInstance;
                            if (direction == RelatedInstanceDirection.Forward)
                                relatedInstance = relationshipInstance.Target;
                            else
                                relatedInstance = relationshipInstance.Source;

                            // The related instance is compared by reference, not with Equals. Two
                            // equal but separate instances will not match here.
                            if (wrapper.RelatedInstance == relatedInstance)
                                removeInstance = true;
                            }

                        // we are assuming that we are allowed to use instance equality references, which means that if this collection's owner is the source
                        // then there could be a many-to-1 issue only when the related instances come from different containers with instances owned by the same ECRelationshipInstanceContainer.
                        // if this is the case, then removing the relationship from the other container should IN EFFECT remove the relationship instance from this and the other collection ('in effect' since we just removed the relationship, not the instance)
                        if (removeInstance)
                            {
                            // The current index i is passed so the delegate can remove the item at
                            // that position. Removing it is safe because the loop goes on to i -
                            // 1.
                            if (traverseMatchesInCollectionDelegate (relationshipInstance, i, wrapper))
                                return true;
                            }
                        }
                    }
                }
            finally
                {
                // The lock is released only if IsSynchronized is true, which is the same test that
                // decided whether to take it. For a collection this test does not change, because
                // m_relInstanceList is set only in the constructors.
                if (IsSynchronized)
                    {
                    if (releaseLock)
                        System.Threading.Monitor.Exit (this.SyncRoot);
                    }
                }

            // Also reached when there is no match, or when the delegate never returns true.
            return false;
            }

        #endregion Private Methods and Objects
        }
    }
