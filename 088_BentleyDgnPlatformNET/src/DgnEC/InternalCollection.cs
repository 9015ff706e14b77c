/*
 * Keeps the relationship instances attached to one owning EC instance in a dictionary keyed by
 * RelationInstanceKey, and answers queries about them by relationship class, direction, and the
 * class or identity of the instance at the other end. Add(IECRelationshipInstance) stores entries
 * and raises RelationshipAdded, and each entry taken out raises RelationshipRemoved. The overloads
 * that take a class, direction, related instance and id build a fresh relationship instance from
 * those values and pass it on. Matching rests on AreClassEqual and AreInstancesEqual, and the
 * direction picks which end is examined: Forward looks at Target, any other value at Source. The
 * clears and the filtering queries walk a snapshot of the keys backwards, so removals made during
 * the walk never disturb the enumeration.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using static Bentley.ECObjects.ECObjectsException;


namespace Bentley.DgnPlatformNET.DgnEC
{
    /// <summary>
    /// Relationship collection for a single owner instance; all state lives in the owner reference
    /// and the keyed dictionary below.
    /// </summary>
    internal class InternalCollection : IECRelationshipInstanceCollection
    {
        #region Fields

        /// <summary>
        /// The owner sits at one end of each relationship built here: at Source for Forward, at
        /// Target otherwise. Clone and GetRelatedInstances() compare relationship ends against it.
        /// </summary>
        private IECInstance                 m_owner;
        private int?                        m_count;
        /// <summary>
        /// Keyed by a RelationInstanceKey built from each relationship instance, so a second
        /// instance with an equal key replaces the first rather than adding a new entry.
        /// </summary>
        private Dictionary<RelationInstanceKey,IECRelationshipInstance>     m_dicPrimary;

        #endregion

        #region Static Methods

        /// <summary>
        /// Treats two classes as matching when both are null, or when they share a schema full name
        /// and then either share a class name or pass class1.Is(class2). Both name comparisons
        /// ignore case.
        /// </summary>
        public static bool AreClassEqual (IECClass class1, IECClass class2)
        {
            if (null == class1 && null == class2)
                return true;

            if (null != class2 && null != class1)
                {
                // A missing schema counts as an empty name, so two classes that both lack a schema
                // get past this step and go on to the name test.
                if (0 != String.Compare ((null == class1.Schema) ? "" : class1.Schema.FullName, (null == class2.Schema) ? "" : class2.Schema.FullName, StringComparison.OrdinalIgnoreCase))
                    return false;
                
                if (0 == String.Compare (class1.Name, class2.Name, StringComparison.OrdinalIgnoreCase))
                    return true;

                // Reached only for different names in the same schema; the arguments are passed to
                // Is in the order given, so callers that swap them may get a different answer.
                return (class1.Is (class2));
                }

            return true;
        }

        /// <summary>
        /// Instances match when both are null, or when their InstanceIds are equal ignoring case
        /// and their classes pass AreClassEqual. For example, ids "Abc" and "ABC" on the same class
        /// compare equal.
        /// </summary>
        public static bool AreInstancesEqual (IECInstance instance1, IECInstance instance2)
        {
            if (null == instance1 && null == instance2)
                return true;

            if (null != instance2 && null != instance1)
                {
                if (0 != String.Compare (instance1.InstanceId, instance2.InstanceId, StringComparison.OrdinalIgnoreCase))
                    return false;

                return (AreClassEqual (instance1.ClassDefinition, instance2.ClassDefinition));
                }
            
            return true;
            }
        #endregion

        /// <summary>
        /// Starts empty. The owner is stored as given with no null check, but Clone later requires
        /// a non-null owner that matches this one.
        /// </summary>
        public InternalCollection (IECInstance owner)
            {
            m_owner = owner;
            m_dicPrimary = null;
            m_dicPrimary = new Dictionary<RelationInstanceKey,IECRelationshipInstance>();
            }

        #region Properties

        public virtual IECInstance Owner
            { 
            get { return m_owner; }
            }

        #endregion

        #region IECRelationshipInstanceCollection Members

        /// <summary>
        /// Counts dictionary entries, so replacing an entry through Add with an equal key leaves
        /// the count unchanged.
        /// </summary>
        public virtual int Count
            {
            get
                {
                return m_dicPrimary.Count; 
                }
            }

        public virtual bool IsReadOnly
            {
            get
                {
                return false;
                }
            }

        public virtual bool IsSynchronized
            {
            get
                {
                return true; 
                }
            }

        public virtual Object SyncRoot
            {
            get
                {
                return null; 
                }
            }

        public virtual event Bentley.ECObjects.Instance.ECRelationshipInstanceEventHandler RelationshipDelayInstantiated;
            
        /// <summary>
        /// Each raise method calls the handlers synchronously, and only when at least one handler
        /// is subscribed.
        /// </summary>
        protected virtual void raise_RelationshipDelayInstantiated (Object value0, Bentley.ECObjects.Instance.IECRelationshipInstanceEventArgs value1)
            {
            if (null != RelationshipDelayInstantiated)
                RelationshipDelayInstantiated (value0, value1);
            }

        public virtual event ECRelationshipInstanceEventHandler RelationshipAdded;
            
        protected virtual void raise_RelationshipAdded (Object value0, IECRelationshipInstanceEventArgs value1)
            {
            if (null != RelationshipAdded)
                RelationshipAdded (value0, value1);
            }
        
        public virtual event Bentley.ECObjects.Instance.ECRelationshipInstanceEventHandler RelationshipRemoved;
      
        protected virtual void raise_RelationshipRemoved (Object value0, Bentley.ECObjects.Instance.IECRelationshipInstanceEventArgs value1)
            {
            if (null != RelationshipRemoved)
                RelationshipRemoved (value0, value1);
            }
        
        /// <summary>
        /// A null argument throws. An equal key overwrites the stored instance in place.
        /// RelationshipAdded fires in both cases, so adding the same key twice raises two events
        /// but leaves Count at one.
        /// </summary>
        public virtual void Add (IECRelationshipInstance relationshipInstance)
            {
            if (null == relationshipInstance)
                throw new ArgumentError ("CantBeNullExceptionMessage", "relationshipInstance");

            RelationInstanceKey     theKey = new RelationInstanceKey (relationshipInstance);

            if (m_dicPrimary.ContainsKey (theKey))
                m_dicPrimary[theKey] = relationshipInstance;
            else
                m_dicPrimary.Add (theKey, relationshipInstance);

            raise_RelationshipAdded (this, new DgnECRelationshipInstanceEventArgs (relationshipInstance));
            }

        /// <summary>
        /// The arguments are checked in order: class, related instance, then id. An empty id is
        /// rejected with the same message as a null one.
        /// </summary>
        public virtual void Add (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance relatedInstance, string relationshipInstanceID)
            {
            if (null == relClass)
                throw new ArgumentError ("CantBeNullExceptionMessage", "relClass");
            else
			if (null == relatedInstance)
				throw new ArgumentError("CantBeNullExceptionMessage", "relatedInstance");
			else
			if (String.IsNullOrEmpty(relationshipInstanceID))
				throw new ArgumentError("CantBeNullExceptionMessage", "relationshipInstanceID");

			// relClass must create an IECRelationshipInstance. Otherwise the as-cast yields null
			// and setting InstanceId on the next line throws NullReferenceException.
			IECRelationshipInstance theInstance = relClass.CreateInstance() as IECRelationshipInstance;
            theInstance.InstanceId = relationshipInstanceID;
            
            // Forward makes the owner the source and the related instance the target; any other
            // direction reverses the two ends.
            if (direction == RelatedInstanceDirection.Forward)
                {
                theInstance.Source = m_owner;
                theInstance.Target = relatedInstance;
                }
            else
                {
                theInstance.Source = relatedInstance;
                theInstance.Target = m_owner;
                }

			// Delegating to the single-instance Add keeps key building and the RelationshipAdded
			// event the same for both overloads.
			Add (theInstance);
            }

            
        /// <summary>
        /// A null argument throws. Only an entry that is actually present is removed, and only then
        /// does RelationshipRemoved fire; a missing key returns false with no event.
        /// </summary>
        public virtual bool Remove (IECRelationshipInstance relationshipInstance)
            {
            if (null == relationshipInstance)
                throw new ArgumentError ("CantBeNullExceptionMessage", "relationshipInstance");

            RelationInstanceKey     theKey = new RelationInstanceKey (relationshipInstance);
            if (m_dicPrimary.ContainsKey (theKey))
                {
                m_dicPrimary.Remove (theKey);
                raise_RelationshipRemoved (this, new DgnECRelationshipInstanceEventArgs (relationshipInstance));
                
                return true;
                }

            return false;
            }    
        
        /// <summary>
        /// Builds a probe relationship the same way the matching Add overload does, then removes
        /// whatever stored entry shares its key. The bool result is dropped, so the caller cannot
        /// tell whether anything was removed.
        /// </summary>
        public virtual void  Remove (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance relatedInstance, string relationshipInstanceID)
            {
            if (null == relClass)
                throw new ArgumentError ("CantBeNullExceptionMessage", "relClass");
            else if (null == relatedInstance)
                throw new ArgumentError ("CantBeNullExceptionMessage", "relatedInstance");
            else if (String.IsNullOrEmpty (relationshipInstanceID))
                throw new ArgumentError ("CantBeNullExceptionMessage", "relationshipInstanceID");

            IECRelationshipInstance   theInstance = relClass.CreateInstance() as IECRelationshipInstance;
            theInstance.InstanceId = relationshipInstanceID;
            
            if (direction == RelatedInstanceDirection.Forward)
                {
                theInstance.Source = m_owner;
                theInstance.Target = relatedInstance;
                }
            else
                {
                theInstance.Source = relatedInstance;
                theInstance.Target = m_owner;
                }

            Remove (theInstance);
            }

        /// <summary>
        /// Removes every entry from a snapshot of the keys, last first. Each entry leaves the
        /// dictionary before its RelationshipRemoved event fires, so a handler already sees the
        /// reduced Count.
        /// </summary>
        public virtual void  Clear ()
            {
            List<RelationInstanceKey> theKeyList = new List<RelationInstanceKey> (m_dicPrimary.Keys);
            for (int index=theKeyList.Count -1; index >= 0; index--)
                {
                RelationInstanceKey theKey = theKeyList[index];

                IECRelationshipInstance theInstance = m_dicPrimary[theKey];
                m_dicPrimary.Remove (theKey);
                
                raise_RelationshipRemoved (this, new DgnECRelationshipInstanceEventArgs (theInstance));
                }
            }

        /// <summary>
        /// Removes each relationship whose class matches relClass and whose far end, chosen by
        /// direction, has a class matching toClass. Removal goes through Remove, so each entry
        /// taken out raises an event.
        /// </summary>
        public virtual void  Clear (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECClass toClass)
            {
            if (null == relClass)
                throw new ArgumentError ("CantBeNullExceptionMessage", "relClass");
            else if (null == toClass)
                throw new ArgumentError ("CantBeNullExceptionMessage", "toClass");

            
            // The key list is copied first because Remove changes the dictionary, and changing a
            // Dictionary while enumerating its Keys throws InvalidOperationException.
            List<RelationInstanceKey> theKeyList = new List<RelationInstanceKey> (m_dicPrimary.Keys);
            for (int index=theKeyList.Count -1; index >= 0; index--)
                {
                RelationInstanceKey theKey = theKeyList[index];

                IECRelationshipInstance theRelationship = m_dicPrimary[theKey];
                // relClass is passed first here, whereas Clear(relClass) passes the stored class
                // first. Because the final Is test depends on argument order, the two clears can
                // select different entries.
                if (AreClassEqual (relClass, theRelationship.ClassDefinition))
                    {
                    // Forward examines the target end and any other direction the source end,
                    // matching how the directional Add overload places the owner.
                    IECInstance        theInstance = (direction == RelatedInstanceDirection.Forward ? theRelationship.Target : theRelationship.Source);
                    if (AreClassEqual (theInstance.ClassDefinition, toClass))
                        Remove (theRelationship);
                    }
                } 
            }
               
        /// <summary>
        /// Removes every relationship whose own class matches relClass, whatever sits at either
        /// end. This overload makes no null check.
        /// </summary>
        public virtual void  Clear (IECRelationshipClass relClass)
            {
            List<RelationInstanceKey> theKeyList = new List<RelationInstanceKey> (m_dicPrimary.Keys);
            for (int index=theKeyList.Count -1; index >= 0; index--)
                {
                RelationInstanceKey theKey = theKeyList[index];

                IECRelationshipInstance     theInstance = (IECRelationshipInstance) m_dicPrimary[theKey];
                if (AreClassEqual (theInstance.ClassDefinition, relClass))
                    Remove (theInstance);
                }
            }

        /// <summary>
        /// The new owner must be non-null and must match the current owner by id and class;
        /// otherwise InvalidRelationshipCollectionOwner is thrown. Each relationship is cloned and
        /// rebound to the new owner.
        /// </summary>
        public virtual IECRelationshipInstanceCollection Clone (IECInstance owner)
            {
            if (null == owner)
                throw new ArgumentError ("CantBeNullExceptionMessage", "owner");
            
            if (!AreInstancesEqual (m_owner, owner))
                throw new ArgumentError ("InvalidRelationshipCollectionOwner", "owner");

            InternalCollection      theCollection = new InternalCollection (owner);

            foreach (IECRelationshipInstance theInstance in m_dicPrimary.Values)
                {
                // Relies on each relationship's Clone returning an IECRelationshipInstance; the
                // cast result is used without a null check.
                IECRelationshipInstance theClonedInstance = theInstance.Clone() as IECRelationshipInstance;

                // If the clone's source matches the old owner, the source is replaced; otherwise
                // the target is. For example, a relationship with Source=A and Target=old owner
                // ends up with Source=A and Target=new owner.
                if (AreInstancesEqual (theClonedInstance.Source, m_owner))
                    theClonedInstance.Source = owner;
                else
                    theClonedInstance.Target = owner;

                // Adding to the new collection raises RelationshipAdded on that collection, before
                // any caller has had a chance to subscribe to it.
                theCollection.Add (theClonedInstance);
                }

            return theCollection;
            }

        /// <summary>
        /// The index must lie in [0, array.Length). Copying stops when either the array or the
        /// entries run out. For example, with 3 entries, an array of length 4 and index 2, slots 2
        /// and 3 are filled and the third entry is silently left out.
        /// </summary>
        public virtual void CopyTo (Array array, int index)
            {
            if (null == array)
                throw new ArgumentError("CantBeNullExceptionMessage", "array");
            
            // Because index must be below array.Length, an empty array always throws here, even
            // when the collection is empty too.
            if (index < 0 || index >= array.Length)
                throw new OutOfBounds(index, "array");
            
            int     idxNext = 0;
            List<RelationInstanceKey> theKeyList = new List<RelationInstanceKey> (m_dicPrimary.Keys);
            
            for (int idx=index, idxMax=array.Length; (idx < idxMax && idxNext < theKeyList.Count); idx++)
                {
                RelationInstanceKey theKey = theKeyList[idxNext++];
                array.SetValue (m_dicPrimary[theKey], idx);
                }
            }
        
        /// <summary>
        /// The typed overload goes through the Array version, so the same bounds rules apply.
        /// </summary>
        public virtual void CopyTo (IECRelationshipInstance[] array, int index)
            {
            CopyTo ((Array) array, index);
            }

        /// <summary>
        /// Returns true at the first relationship whose class matches relClass and whose far end's
        /// class matches toClass, with the far end chosen by direction.
        /// </summary>
        public bool Contains (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECClass toClass)
            {
            if (null == relClass)
                throw new ArgumentError ("CantBeNullExceptionMessage", "relClass");
            else if (null == toClass)
                throw new ArgumentError ("CantBeNullExceptionMessage", "toClass");

            List<RelationInstanceKey> theKeyList = new List<RelationInstanceKey> (m_dicPrimary.Keys);
            for (int index=theKeyList.Count -1; index >= 0; index--)
                {
                RelationInstanceKey theKey = theKeyList[index];

                IECRelationshipInstance theInstance = m_dicPrimary[theKey];

                if (AreClassEqual (relClass, theInstance.ClassDefinition))
                    {
                    IECInstance        theInstance2 = (direction == RelatedInstanceDirection.Forward ? theInstance.Target : theInstance.Source);
                    if (AreClassEqual(theInstance2.ClassDefinition, toClass))
                        return true;
                    }
                }
            
            return false;
            }
        
        /// <summary>
        /// Also rejects a related instance without a class definition. The far end is compared by
        /// id and class through AreInstancesEqual, not by reference.
        /// </summary>
        public bool Contains (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance relatedInstance)
            {
            if (null == relClass)
                throw new ArgumentError ("CantBeNullExceptionMessage", "relClass");
            else if (null == relatedInstance)
                throw new ArgumentError ("CantBeNullExceptionMessage", "relatedInstance");
            else if (null == relatedInstance.ClassDefinition)
                throw new ArgumentError ("CantBeNullExceptionMessage", "relatedInstance.ClassDefinition");

            List<RelationInstanceKey> theKeyList = new List<RelationInstanceKey> (m_dicPrimary.Keys);
            for (int index=theKeyList.Count -1; index >= 0; index--)
                {
                RelationInstanceKey theKey = theKeyList[index];

                IECRelationshipInstance theInstance = m_dicPrimary[theKey];

                if (AreClassEqual (relClass, theInstance.ClassDefinition))
                    {
                    IECInstance theInstance2 = (direction == RelatedInstanceDirection.Forward ? theInstance.Target : theInstance.Source);
                    if (AreInstancesEqual (theInstance2, relatedInstance))
                        return true;
                    }
                }
            
            return false;
            }

        /// <summary>
        /// Only a key lookup is done, so a different object that yields an equal
        /// RelationInstanceKey also counts as contained.
        /// </summary>
        public virtual bool Contains (IECRelationshipInstance relationshipInstance)
            {
            if (null == relationshipInstance)
                throw new ArgumentError ("CantBeNullExceptionMessage", "relationshipInstance");
            
            RelationInstanceKey     theKey = new RelationInstanceKey (relationshipInstance);
            return m_dicPrimary.ContainsKey (theKey);
            }
            
        public virtual bool Contains (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance relatedInstance, string relationshipInstanceID)
            {
            if (null == relClass)
                throw new ArgumentError ("CantBeNullExceptionMessage", "relClass");
            else if (null == relatedInstance)
                throw new ArgumentError ("CantBeNullExceptionMessage", "relatedInstance");
            else if (String.IsNullOrEmpty (relationshipInstanceID))
                throw new ArgumentError ("CantBeNullExceptionMessage", "relationshipInstanceID");

            IECRelationshipInstance     theExistingInstance;
            // The probe carries only the class and id, with no source or target set. It exists
            // only to produce a lookup key.
            IECRelationshipInstance   theInstance = relClass.CreateInstance() as IECRelationshipInstance;
            theInstance.InstanceId = relationshipInstanceID;

            RelationInstanceKey     theKey = new RelationInstanceKey (theInstance);
            
            // Without an entry under the probe's key, the result is false before either end is
            // examined.
            if (!m_dicPrimary.ContainsKey (theKey))
                return false;

            theExistingInstance = m_dicPrimary[theKey];

            // With a key match, the stored relationship's far end, chosen by direction, must also
            // match the related instance by id and class.
            IECInstance theInstance2 = (direction == RelatedInstanceDirection.Forward ? theExistingInstance.Target : theExistingInstance.Source);
            return AreInstancesEqual (theInstance2, relatedInstance);
            }

        /// <summary>
        /// Returns the collection itself, so the result is a live view of the stored values rather
        /// than a copy.
        /// </summary>
        public virtual IEnumerable<IECRelationshipInstance>            GetAllocatedRelationshipInstances ()
            {
            return this;
            }

        /// <summary>
        /// Enumerates the dictionary values directly, so adding or removing entries while an
        /// enumeration is in progress makes the enumerator throw.
        /// </summary>
        public virtual IEnumerator<IECRelationshipInstance> GetEnumerator ()
            {
            return m_dicPrimary.Values.GetEnumerator();
            }

        public virtual IEnumerator GetEnumerator2 ()
            {
            return GetEnumerator();
            }

        /// <summary>
        /// The non-generic path goes through GetEnumerator2 and ends at the same values enumerator.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            { 
            return this.GetEnumerator2();
            }

		/// <summary>
		/// Collects the far-end instances of relationships that match relClass, whose far-end class
		/// matches toClass. Neither argument is null-checked, and results come back in reverse
		/// snapshot order.
		/// </summary>
		public virtual IEnumerable<IECInstance>          GetRelatedInstances (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECClass toClass)
            {            
            List<IECInstance>      theInstances = new List<IECInstance>();
            
            List<RelationInstanceKey> theKeyList = new List<RelationInstanceKey> (m_dicPrimary.Keys);
            for (int index=theKeyList.Count -1; index >= 0; index--)
                {
                RelationInstanceKey theKey = theKeyList[index];

                IECRelationshipInstance theRelationship = m_dicPrimary[theKey];

                if (AreClassEqual (relClass, theRelationship.ClassDefinition))
                    {
                    IECInstance            theInstance = (direction == RelatedInstanceDirection.Forward ? theRelationship.Target : theRelationship.Source);
                    if (AreClassEqual (theInstance.ClassDefinition, toClass))
                        theInstances.Add (theInstance);
                    }
                }
                
            return theInstances;
            }

        /// <summary>
        /// Returns, for each relationship, the end that is not the owner, compared by id and class.
        /// </summary>
        public virtual IEnumerable<IECInstance>          GetRelatedInstances ()
            {
            IECRelationshipInstance            theRelationship;
            IECInstance                         theInstance;
            List<IECInstance>   theInstances = new List<IECInstance>();
            
            foreach (var theKeyPair in m_dicPrimary)
                {
                theRelationship = theKeyPair.Value;
                // When the target matches the owner, the source is taken; otherwise the target is.
                // For example, Source=A with Target=owner gives A, and a relationship with the
                // owner at both ends gives the owner.
                theInstance = (AreInstancesEqual (theRelationship.Target, m_owner) ? theRelationship.Source : theRelationship.Target);
                theInstances.Add (theInstance);
                }
                
            return theInstances;
            }
        
        /// <summary>
        /// Collects relationships of a matching class whose far end, chosen by direction, matches
        /// toInstance by id and class. Results come back in reverse snapshot order.
        /// </summary>
        public virtual IEnumerable<IECRelationshipInstance>    GetRelationshipInstances (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance toInstance)
            {
            List<IECRelationshipInstance>   theRelationships = new List<IECRelationshipInstance>();
            
            List<RelationInstanceKey> theKeyList = new List<RelationInstanceKey> (m_dicPrimary.Keys);
            for (int index=theKeyList.Count -1; index >= 0; index--)
                {
                RelationInstanceKey theKey = theKeyList[index];

                IECRelationshipInstance theRelationship = m_dicPrimary[theKey];

                if (AreClassEqual (relClass, theRelationship.ClassDefinition))
                    {
                    IECInstance            theInstance = (direction == RelatedInstanceDirection.Forward ? theRelationship.Target : theRelationship.Source);
                    if (AreInstancesEqual (toInstance, theInstance))
                        theRelationships.Add (theRelationship);
                    }
                }

            return theRelationships;
            }

        /// <summary>
        /// Like the class-filtered GetRelatedInstances, but returns the matching relationship
        /// instances instead of their far ends.
        /// </summary>
        public virtual IEnumerable<IECRelationshipInstance>    GetRelationshipInstances (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECClass toClass)
            {
            List<IECRelationshipInstance>   theRelationships = new List<IECRelationshipInstance>();
            
            List<RelationInstanceKey> theKeyList = new List<RelationInstanceKey> (m_dicPrimary.Keys);
            for (int index=theKeyList.Count -1; index >= 0; index--)
                {
                RelationInstanceKey theKey = theKeyList[index];
                
                IECRelationshipInstance theRelationship = m_dicPrimary[theKey];

                if (AreClassEqual (relClass, theRelationship.ClassDefinition))
                    {
                    IECInstance            theInstance = (direction == RelatedInstanceDirection.Forward ? theRelationship.Target : theRelationship.Source);
                    if (AreClassEqual (theInstance.ClassDefinition, toClass))
                        theRelationships.Add (theRelationship);
                    }
                }

            return theRelationships;
            }
        
        #endregion
      }
    }
