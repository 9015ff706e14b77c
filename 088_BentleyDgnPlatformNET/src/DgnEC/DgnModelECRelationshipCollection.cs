using System;
using System.Collections;
using System.Collections.Generic;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.EC.Persistence.Operations;
using System.Runtime.InteropServices;
using Bentley.Collections;
using Bentley.Exceptions;


namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>Collection of IECRelationshipInstance </summary>
    public class DgnECRelationshipCollection : IECRelationshipInstanceCollection
        {
        /// <summary>
        /// Each relationship read through this collection belongs to this instance.
        /// </summary>
        private IDgnECInstance m_owner;
        private int? m_count;
        /// <summary>
        /// Stays null until a full enumeration fills it. After that every read and write goes
        /// through it.
        /// </summary>
        private IECRelationshipInstanceCollection m_cache;

        internal IECRelationshipInstanceCollection Cache { get { return m_cache; } set { m_cache = value; } }
        /// <summary>
        /// Runs a complete enumeration, which is expected to set m_cache as a side effect. If the
        /// enumeration leaves it null, an empty collection for the owner is put in its place, so
        /// callers can use m_cache without a null check afterwards.
        /// </summary>
        internal void ForceFillTheCache()
            {
            if (null == m_cache)
                {
                IEnumerator<IECRelationshipInstance> enumerator = GetEnumerator();
                while (enumerator.MoveNext()) ;

                if (null == m_cache)
                    m_cache = new ECRelationshipInstanceCollection(m_owner);
                }
            }

        /// <summary>Constructor</summary>
        /// <param name="owner">The owner of the instance</param>
        public DgnECRelationshipCollection(IDgnECInstance owner)
            {
            m_owner = owner;
            }

        /// <summary>The owner of the instances</summary>
        public virtual IECInstance Owner { get { return m_owner; } }
        /// <summary>How many instances in this collection</summary>
        public virtual int Count
            {
            // Counting loads every relationship, so a Count read is as costly as a full
            // enumeration.
            get
                {
                // Make sure we've retrieved all instances of the relationship
                ForceFillTheCache();
                return (null == m_cache ? 0 : m_cache.Count);
                }
            }
        /// <summary>Tells us whether this collection is readonly</summary>
        public virtual bool IsReadOnly { get { return false; } }
        /// <summary>Tells us whether this collection is synchronized</summary>
        public virtual bool IsSynchronized { get { return true; } }
        /// <summary>Returns SyncRoot, which is always null.</summary>
        public virtual object SyncRoot { get { return null; } }

        /// <summary>Gets the enumerator of this collection.</summary>
        /// <returns>An enumerator of IECRelationshipInstance objects</returns>
        public virtual IEnumerator<IECRelationshipInstance> GetEnumerator()
            {
            // Before the cache exists, each call returns a fresh unfiltered enumerator that reads
            // the relationships from the file.
            if (null != m_cache)
                return m_cache.GetEnumerator();

            return new DgnECRelationshipInstanceEnumerator(this, m_owner, null, RelatedInstanceDirection.Forward, null, null);
            }

        /// <summary>Gets the enumerator of this collection.</summary>
        /// <returns>An enumrator of IECRelationshipInstance objects</returns>
        public virtual IEnumerator GetEnumerator2()
            {
            return GetEnumerator();
            }

        IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator2(); }

        /// <summary>Gets a related instance for which the relationship instance is a specified class and direction.  These relationship instances typically specify or constrain the related class or classes.</summary>
        /// <param name="relClass">The specified relationship class</param>
        /// <param name="direction">The specified direction</param>
        /// <param name="toClass">The specified class.</param>
        /// <returns>A collection of IECInstances which are related.</returns>
        public virtual IEnumerable<IECInstance> GetRelatedInstances(IECRelationshipClass relClass, RelatedInstanceDirection direction, IECClass toClass)
            {
            if (null != m_cache)
                return m_cache.GetRelatedInstances(relClass, direction, toClass);

            // The related instances are found lazily, each time the result is enumerated.
            return new DgnECRelatedInstanceEnumerable(this, relClass, direction, toClass);
            }
        /// <summary> Gets all related instances regardless of relationship instance class or  relationship instance direction</summary>
        /// <returns>A list of IECInstance objects</returns>
        public virtual IEnumerable<IECInstance> GetRelatedInstances()
            {
            if (null != m_cache)
                return m_cache.GetRelatedInstances();

            return new DgnECRelatedInstanceEnumerable(this);
            }
        /// <summary>Gets the native IECRelationshipInstance objects in this collection.</summary>
        /// <returns>Native IECRelationshipInstances.</returns>
        public virtual IEnumerable<IECRelationshipInstance> GetAllocatedRelationshipInstances()
            {
                // Returns this collection itself, so enumerating the result fills the cache the
                // same way GetEnumerator does.
                return this;
            }
        /// <summary>Gets the native relationship instances for which the relationship instance is a specified class and direction.  These relationship instances typically specify or constrain the related class or classes.</summary>
        /// <param name="relClass">Class of relationshipInstance.</param>
        /// <param name="direction">The specified direction</param>
        /// <param name="toInstance">The to instance</param>
        /// <returns>A list of the native IECRelationshipInstance objects</returns>
        public virtual IEnumerable<IECRelationshipInstance> GetRelationshipInstances(IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance toInstance)
            {
            if (null != m_cache)
                return m_cache.GetRelationshipInstances(relClass, direction, toInstance);

            // toInstance must not be null here, because its class and id are read to filter the
            // relationships.
            return new DgnECRelationshipInstanceEnumerable(this, m_owner, relClass, direction, toInstance.ClassDefinition, toInstance.InstanceId);
            }
        /// <summary>Gets the native relationship instances for which the relationship instance is a specified class and direction.  These relationship instances typically specify or constrain the related class.</summary>
        /// <param name="relClass">Class of relationshipInstance.</param>
        /// <param name="direction">The specified direction</param>
        /// <param name="toClass">The to class</param>
        /// <returns>A list of the native IECRelationshipInstance objects</returns>
        public virtual IEnumerable<IECRelationshipInstance> GetRelationshipInstances(IECRelationshipClass relClass, RelatedInstanceDirection direction, IECClass toClass)
            {
            if (null != m_cache)
                return m_cache.GetRelationshipInstances(relClass, direction, toClass);

            return new DgnECRelationshipInstanceEnumerable(this, m_owner, relClass, direction, toClass, null);
            }
        /// <summary>Tells weather the passed in relationship instance is in this collection.</summary>
        /// <param name="relationshipInstance">The instance to look for in the collection.</param>
        /// <returns>A bool which is true if the relationship instance was found and false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Contains(IECRelationshipInstance relationshipInstance)
            {
            // Every mutator and membership test loads all relationships first. From then on the
            // collection acts only on the cached copy.
            ForceFillTheCache();
            return m_cache.Contains(relationshipInstance);
            }
        /// <summary>Tells weather the passed in relationship instance is in this collection.</summary>
        /// <param name="relClass">Class of relationshipInstance.</param>
        /// <param name="direction">The specified direction</param>
        /// <param name="relatedInstance">The related instance</param>
        /// <param name="relationshipInstanceId">The relationship instance id</param>
        /// <returns>A bool which is true if the relationship instance was found and false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Contains(IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance relatedInstance, String relationshipInstanceId)
            {
            ForceFillTheCache();
            return m_cache.Contains(relClass, direction, relatedInstance, relationshipInstanceId);
            }

        /// <summary> Clones a IECRelationshipInstanceCollection with necessary changes to the instance Ids.  Subclasses can override this to have custom behavior.</summary>
        /// <param name="owner">The owner of the new collection</param>
        /// <returns>An object which is a clone of this collection but with a different owner.</returns>
        public virtual IECRelationshipInstanceCollection Clone(IECInstance owner)
            {
            if (null == owner)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "owner");

            // A clone is only allowed for an owner with the same class and instance id, so the ids
            // in the clone stay valid.
            if (owner.ClassDefinition.Equals(Owner.ClassDefinition) && owner.InstanceId == Owner.InstanceId)
                {
                // We could clone the native collection but that clone would not be an instance of DgnECRelationshipCollection
                // Thus, falling back to cache the collection before cloning it.
                ForceFillTheCache();
                return m_cache.Clone(owner);
                }
            throw new ECObjectsException.ArgumentError("InvalidRelationshipCollectionOwner", "owner");
            }

        /// <summary>Copies an array starting at a given index</summary>
        /// <param name="array">The array to be copied</param>
        /// <param name="index">Where to start in the array - 0 based</param>
        public virtual void CopyTo(Array array, int index)
            {
            if (null == array)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "array");

            // The index must lie inside the array. An empty array is always rejected, even when
            // the collection has nothing to copy.
            if (index >= 0 && index < array.Length)
                {
                // Make sure we've retrieved all instances of the relationship
                ForceFillTheCache();
                (((ICollection)m_cache)).CopyTo(array, index);
                }
            else
                throw new ECObjectsException.OutOfBounds(index, "array");
            }
        /// <summary>Copies an array starting at a given index</summary>
        /// <param name="array">The array to be copied</param>
        /// <param name="index">Where to start in the array - 0 based</param>
        public virtual void CopyTo(IECRelationshipInstance[] array, int index)
            {
            CopyTo((Array)array, index);
            }
        /// <summary>Remove the relationship instances which satisfy the passed in parameters from this collection. This function will result in loading ALL relationship instances in this collection.</summary>
        /// <param name="relClass">Class of relationshipInstance.</param>
        /// <param name="direction">The specified direction</param>
        /// <param name="toClass">The to class</param>
        public virtual void Clear(IECRelationshipClass relClass, RelatedInstanceDirection direction, IECClass toClass)
            {
            ForceFillTheCache();
            m_cache.Clear(relClass, direction, toClass);
            }

        /// <summary>Remove the relationship instances which satisfy the passed in parameters from this collection. This function will result in loading ALL relationship instances in this collection.</summary>
        /// <param name="relClass">Class of relationshipInstance.</param>
        public virtual void Clear(IECRelationshipClass relClass)
            {
            ForceFillTheCache();
            m_cache.Clear(relClass);
            }

        /// <summary>Remove all instances from this collection.</summary>
        public virtual void Clear()
            {
            ForceFillTheCache();
            m_cache.Clear();
            }
        /// <summary>Add the relationship instance to this collection.</summary>
        /// <param name="relationshipInstance">The relationship instance.</param>
        public virtual void Add(IECRelationshipInstance relationshipInstance)
            {
            ForceFillTheCache();
            m_cache.Add(relationshipInstance);
            }
        /// <summary>Add a new relationship instance to this collection.</summary>
        /// <param name="relClass">Class of relationshipInstance.</param>
        /// <param name="direction">The specified direction</param>
        /// <param name="relatedInstance">The related instance</param>
        /// <param name="relationshipInstanceID">The relationship instance Id</param>
        public virtual void Add(IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance relatedInstance, String relationshipInstanceID)
            {
            ForceFillTheCache();
            m_cache.Add(relClass, direction, relatedInstance, relationshipInstanceID);
            }
        /// <summary>Remove a specific instance from this collection.</summary>
        /// <param name="relationshipInstance">The instance to be removed.</param>
        /// <returns>True if the specified instance was removed, false if it could not be removed or does not exist</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Remove(IECRelationshipInstance relationshipInstance)
            {
            ForceFillTheCache();
            return m_cache.Remove(relationshipInstance);
            }
        /// <summary>Remove the relationship instance which satisfies the passed in parameters from this collection.</summary>
        /// <param name="relClass">Class of relationshipInstance.</param>
        /// <param name="direction">The specified direction</param>
        /// <param name="relatedInstance">The related instance</param>
        /// <param name="relationshipInstanceID">The relationship instance Id</param>
        public virtual void Remove(IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance relatedInstance, String relationshipInstanceID)
            {
            ForceFillTheCache();
            m_cache.Remove(relClass, direction, relatedInstance, relationshipInstanceID);
            }
        /// <summary> Event raised when a delay instantiated relationship has been accessed for the first time. This event will only be raised once per relationship and will be raised before RelationshipAdded if both events occur.</summary>
        public virtual event ECRelationshipInstanceEventHandler RelationshipDelayInstantiated;

        /// <summary>Raises the RelationshipDelayInstantiated event.</summary>
        /// <param name="value0">Sender</param>
        /// <param name="value1">The Event Arguments.</param>
        protected virtual void raise_RelationshipDelayInstantiated(object value0, IECRelationshipInstanceEventArgs value1)
            {
            // The handler is copied to a local first, so an unsubscribe on another thread between
            // the check and the call cannot cause a null call.
            ECRelationshipInstanceEventHandler handler = RelationshipDelayInstantiated;
            if (null != handler)
                handler(value0, value1);
            }

        /// <summary> Event raised when a new relationship instance has been added to the collection. This event will be raised once per relationship.</summary>
        public virtual event ECRelationshipInstanceEventHandler RelationshipAdded;

        /// <summary> Raises the RelationshipAdded event.</summary>
        /// <param name="value0">Sender</param>
        /// <param name="value1">The Event Arguments.</param>
        protected virtual void raise_RelationshipAdded(object value0, IECRelationshipInstanceEventArgs value1)
            {
            ECRelationshipInstanceEventHandler handler = RelationshipAdded;
            if (null != handler)
                handler(value0, value1);
            }

        /// <summary> Event raised when a relationship instance has been removed from the collection. This event will be raised once per relationship.</summary>
        public virtual event ECRelationshipInstanceEventHandler RelationshipRemoved;

        /// <summary>Raises the RelationshipRemoved event.</summary>
        /// <param name="value0">Sender</param>
        /// <param name="value1">The Event Arguments.</param>
        protected virtual void raise_RelationshipRemoved(object value0, IECRelationshipInstanceEventArgs value1)
            {
            ECRelationshipInstanceEventHandler handler = RelationshipRemoved;
            if (null != handler)
                handler(value0, value1);
            }
        }

    #region Enumerators

    internal partial class DgnECRelationshipInstanceEnumerator : IEnumerator<IECRelationshipInstance>
        {
        DgnECRelationshipCollection m_collection;
        IDgnECInstance m_owner;
        int m_selectClauseIndex;
        /// <summary>
        /// Native iterator, null until enumeration starts. Reset is expected to release it, and
        /// Dispose calls Reset.
        /// </summary>
        unsafe DgnECRelationshipInstanceNativeIterator* m_relationshipIterator;
        Boolean m_pathBasedId;
        IECRelationshipClass m_relationshipClass;
        RelatedInstanceDirection m_direction;
        IECClass m_relatedClass;
        String m_relatedInstanceID;
        /// <summary>
        /// Relationships found so far, keyed by id. Current is looked up here by
        /// m_currentRelationshipId.
        /// </summary>
        Dictionary<String, IECRelationshipInstance> m_relationshipsById;
        String m_currentRelationshipId;
        Boolean m_selectAllRelated;

        unsafe Bentley.ECN.ECRelationshipClass* LookupNativeRelationshipClass(DgnFile dgnFile, IECRelationshipClass relationshipClass)
            {
            // A SchemaNotSupportedException from the lookup is turned into a null result rather
            // than passed to the caller.
            Bentley.ECN.ECRelationshipClass* nativeRelationshipClass = null;
            try
                {
                nativeRelationshipClass = Bentley.DgnPlatformNET.DgnEC.ECHelper.LookupNativeRelationshipClass(dgnFile, relationshipClass);
                }
            catch (Bentley.EC.Persistence.Operations.SchemaNotSupportedException)
                {
                nativeRelationshipClass = null;
                }
            return nativeRelationshipClass;
            }

        unsafe Bentley.ECN.ECClass* LookupNativeClass(DgnFile dgnFile, IECClass ecClass)
            {
            Bentley.ECN.ECClass* nativeRelatedClass = null;
            try
                {
                nativeRelatedClass = Bentley.DgnPlatformNET.DgnEC.ECHelper.LookupNativeClass(dgnFile, ecClass);
                }
            catch (Bentley.EC.Persistence.Operations.SchemaNotSupportedException)
                {
                nativeRelatedClass = null;
                }
            return nativeRelatedClass;
            }


        public unsafe DgnECRelationshipInstanceEnumerator(DgnECRelationshipCollection collection, IDgnECInstance owner, IECRelationshipClass relationshipClass, RelatedInstanceDirection direction, IECClass relatedClass, String relatedInstanceID)
            {
            m_collection = collection;
            m_owner = owner;
            m_selectClauseIndex = 0;
            m_relationshipIterator = null;
            m_relationshipClass = relationshipClass;
            m_direction = direction;
            m_relatedClass = relatedClass;
            m_relatedInstanceID = relatedInstanceID;
            m_relationshipsById = new Dictionary<string, IECRelationshipInstance>();
            m_currentRelationshipId = null;
            m_selectAllRelated = false;

            // Select-all-related is on only when the owner's select clause carries that flag in
            // its extended data. Otherwise it is off.
            if (null == owner.SelectClause ||
                !DgnSelectAllRelationshipsAccessor.TryGetFrom(owner.SelectClause.ExtendedData, out m_selectAllRelated))
                {
                m_selectAllRelated = false;
                }
            }

        public virtual IECRelationshipInstance Current
            {
            get
                {
                // Returns null before the first MoveNext and when no relationship has been found
                // yet.
                if (!String.IsNullOrEmpty(m_currentRelationshipId) && m_relationshipsById.Count > 0)
                    return m_relationshipsById[m_currentRelationshipId];
                return null;
                }
            }

        object IEnumerator.Current { get { return this.Current; } }

        private void ResetOnDispose() { this.Reset(); }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            if (disposing)
                {
                this.Reset();
                }
            }
        /// <summary>Dispose all objects</summary>
        public void Dispose()
            {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            }
        }

    /// <summary>An enumerator of filtered relationship instances</summary>
    internal partial class DgnECRelationshipInstanceFilterEnumerator : IEnumerator<IECRelationshipInstance>
        {
        DgnECRelationshipCollection m_collection;
        IDgnECInstance m_owner;
        IECRelationshipClass m_relationshipClass;
        RelatedInstanceDirection m_direction;
        IECClass m_relatedClass;
        String m_relatedInstanceID;
        DgnECRelationshipInstanceEnumerator m_relationshipEnumerator;

        /// <summary>
        /// Wraps an enumerator built with the same filter arguments and passes Reset and Current
        /// through to it.
        /// </summary>
        public DgnECRelationshipInstanceFilterEnumerator(DgnECRelationshipCollection collection, IDgnECInstance owner, IECRelationshipClass relationshipClass,
            RelatedInstanceDirection direction, IECClass relatedClass, String relatedInstanceID)
            {
            m_collection = collection;
            m_owner = owner;
            m_relationshipClass = relationshipClass;
            m_direction = direction;
            m_relatedClass = relatedClass;
            m_relatedInstanceID = relatedInstanceID;
            m_relationshipEnumerator = new DgnECRelationshipInstanceEnumerator(collection, owner, relationshipClass, direction, relatedClass, relatedInstanceID);
            }

        public virtual void Reset()
            {
            m_relationshipEnumerator.Reset();
            }

        public virtual IECRelationshipInstance Current
            {
            get
                {
                return m_relationshipEnumerator.Current;
                }
            }

        object IEnumerator.Current { get { return this.Current; } }

        private void DisposeRelationshipEnumerator()
            {
            IDisposable disposableRelationshipEnumerator = m_relationshipEnumerator;
            if (null != disposableRelationshipEnumerator)
                {
                disposableRelationshipEnumerator.Dispose();
                }
            }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            if (disposing)
                {
                this.DisposeRelationshipEnumerator();
                }
            }

        /// <summary>Dispose all objects</summary>
        public void Dispose()
            {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            }
        }

    /// <summary>
    /// Builds a new filtered enumerator on each GetEnumerator call, so the result can be enumerated
    /// more than once.
    /// </summary>
    internal class DgnECRelationshipInstanceEnumerable : IEnumerable<IECRelationshipInstance>
        {
        DgnECRelationshipCollection m_collection;
        IDgnECInstance m_owner;
        IECRelationshipClass m_relationshipClass;
        RelatedInstanceDirection m_direction;
        IECClass m_relatedClass;
        String m_relatedInstanceID;

        public DgnECRelationshipInstanceEnumerable(DgnECRelationshipCollection collection, IDgnECInstance owner, IECRelationshipClass relationshipClass,
            RelatedInstanceDirection direction, IECClass relatedClass, String relatedInstanceID)
            {
            m_collection = collection;
            m_owner = owner;
            m_relationshipClass = relationshipClass;
            m_direction = direction;
            m_relatedClass = relatedClass;
            m_relatedInstanceID = relatedInstanceID;
            }

        public virtual IEnumerator<IECRelationshipInstance> GetEnumerator()
            {
            return new DgnECRelationshipInstanceFilterEnumerator(m_collection, m_owner, m_relationshipClass, m_direction, m_relatedClass, m_relatedInstanceID);
            }

        public virtual IEnumerator GetEnumerator2()
            {
            return this.GetEnumerator();
            }

        IEnumerator IEnumerable.GetEnumerator()
            {
            return this.GetEnumerator2();
            }
        }


    internal class DgnECRelatedInstanceEnumerator : IEnumerator<IECInstance>
        {
        IEnumerator<IECRelationshipInstance> m_relationships;
        IECInstance m_owner;

        /// <summary>
        /// The relationship enumerator is made here, in the constructor, not on the first MoveNext.
        /// </summary>
        public DgnECRelatedInstanceEnumerator(DgnECRelationshipCollection relationships, IECRelationshipClass relClass, RelatedInstanceDirection direction, IECClass toClass)
            {
            m_relationships = relationships.GetRelationshipInstances(relClass, direction, toClass).GetEnumerator();
            m_owner = relationships.Owner;
            }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool MoveNext()
            {
            return m_relationships.MoveNext();
            }

        public virtual void Reset()
            {
            m_relationships.Reset();
            }

        public virtual IECInstance Current
            {
            get
                {
                IECRelationshipInstance currentRelationship = m_relationships.Current;
                // Returns the far end of the relationship, the side that is not the owner. Source
                // is compared by reference, so an owner that is an equal but different object
                // yields the Source.
                return (currentRelationship.Source == m_owner ? currentRelationship.Target : currentRelationship.Source);
                }
            }

        object IEnumerator.Current
            {
            get { return this.Current; }
            }

        private void DisposeRelationships()
            {
            IDisposable backingRelationshipsDispose = m_relationships;
            if (null != backingRelationshipsDispose)
                {
                backingRelationshipsDispose.Dispose();
                }
            }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            if (disposing)
                {
                this.DisposeRelationships();
                }
            }

        /// <summary>Dispose all objects</summary>
        public void Dispose()
            {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            }
        }

    internal class DgnECRelatedInstanceEnumerable : IEnumerable<IECInstance>
        {
        DgnECRelationshipCollection m_relationships;
        IECRelationshipClass m_relClass;
        RelatedInstanceDirection m_direction;
        IECClass m_toClass;

        public DgnECRelatedInstanceEnumerable(DgnECRelationshipCollection relationships, IECRelationshipClass relClass, RelatedInstanceDirection direction, IECClass toClass)
            {
            m_relationships = relationships;
            m_relClass = relClass;
            m_direction = direction;
            m_toClass = toClass;
            }

        /// <summary>
        /// The relationship class, direction and target class stay null, so every relationship is
        /// included.
        /// </summary>
        public DgnECRelatedInstanceEnumerable(DgnECRelationshipCollection relationships)
            {
            m_relationships = relationships;
            }

        public virtual IEnumerator<IECInstance> GetEnumerator()
            {
            return new DgnECRelatedInstanceEnumerator(m_relationships, m_relClass, m_direction, m_toClass);
            }

        public virtual IEnumerator GetEnumerator2()
            {
            return this.GetEnumerator();
            }

        IEnumerator IEnumerable.GetEnumerator()
            {
            return this.GetEnumerator2();
            }
        }

    #endregion
    }
