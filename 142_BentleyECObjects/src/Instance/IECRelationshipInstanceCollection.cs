using System.Collections;
using System.Collections.Generic;

using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Interface that defines a collection of related instances associated with one ECInstance object
    /// </summary>
    /// <remarks>
    /// In this object, the relationship details are defined as related inner objects, outer objects, 
    /// then a relationship instance object that contains the relationship property data.
    /// <para>
    /// In this implementation of a related instance collection, conceptually a list of "inner
    /// objects" that are directly related to the associated instance object are maintained 
    /// as a hash table where each inner object has a relationship definition, a direction
    /// flag, and a list of "outer objects" that are also related. The relationship definition
    /// is determined by the instance/peer, the direction determines source->target of target->source. 
    /// </para>
    /// When a relationship is added, first the "inner object" is found. If it is not a member yet, 
    /// it is added. Then, the outer object is checked to be sure it is not a member of the specified 
    /// inner object list, and if is not, it is added.
    /// </remarks>
    public interface IECRelationshipInstanceCollection : ICollection<IECRelationshipInstance>, ICollection
        {
        #region Properties

        /// <summary>
        /// Gets the owner of this IECRelationshipInstanceCollection.
        /// </summary>
        /// <value>The owner.</value>
        IECInstance Owner { get; }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        int Count { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Clears all related instances on this collection for the given relationship class.
        /// </summary>
        /// <param name="relClass">The rel class.</param>
        void Clear (IECRelationshipClass relClass);

        /// <summary>
        /// Clears all the instances on this collection for the given relationship class, direction, and constraint class.
        /// </summary>
        /// <param name="relClass">The rel class.</param>
        /// <param name="direction">The direction.</param>
        /// <param name="toClass">To class.</param>
        void Clear (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECClass toClass);

        /// <summary>
        /// Adds an instance to this collection.
        /// </summary>
        /// <param name="relClass">The rel class.</param>
        /// <param name="direction">The direction.</param>
        /// <param name="relatedInstance">The related instance.</param>
        /// <param name="relationshipInstanceID">The relationship instance I.d.</param>
        /// <remarks>Do not instantiate an instance. Use ECInstanceEnablerCache.CreateInstance() instead.</remarks>
        void Add (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance relatedInstance, string relationshipInstanceID);

        /// <summary>
        /// Adds the specified relationship instance to the collection.
        /// </summary>
        /// <param name="relationshipInstance">The relationship instance.</param>
        void Add (IECRelationshipInstance relationshipInstance);

        /// <summary>
        /// Removes the given instance to this collection as the given relationship and direction 
        /// </summary>
        /// <param name="relClass">The rel class.</param>
        /// <param name="direction">The direction.</param>
        /// <param name="relatedInstance">The related instance.</param>
        /// <param name="relationshipInstanceID">The relationship instance I.d.</param>
        void Remove (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance relatedInstance, string relationshipInstanceID);

        /// <summary>
        /// Determines whether this instance the given instance related to the given instance via the specified relationship and direction.
        /// </summary>
        /// <param name="relClass">The rel class.</param>
        /// <param name="direction">The direction.</param>
        /// <param name="relatedInstance">The related instance.</param>
        /// <param name="relationshipInstanceID">The relationship instance I.d.</param>
        /// <returns>
        ///     <c>true</c> if [contains] [the specified rel class]; otherwise, <c>false</c>.
        /// </returns>
        bool Contains (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance relatedInstance, string relationshipInstanceID);
        
        /// <summary>
        /// Determines whether this instance contains the specified relationship instance.
        /// </summary>
        /// <param name="relationshipInstance">The relationship instance.</param>
        /// <returns>
        ///     <c>true</c> if it contains the instance; otherwise, <c>false</c>.
        /// </returns>
        bool Contains (IECRelationshipInstance relationshipInstance);

        /// <summary>
        /// Enumerate all the ECInstances related to this instance.
        /// </summary>
        IEnumerable<IECInstance> GetRelatedInstances ();
        
        /// <summary>
        /// Enumerates all the ECInstances related to this instance via the relationship class, direction, and constraint class specified.
        /// </summary>
        /// <param name="relClass">The rel class.</param>
        /// <param name="direction">The direction.</param>
        /// <param name="toClass">To class.</param>
        IEnumerable<IECInstance> GetRelatedInstances (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECClass toClass);

        /// <summary>
        /// Enumerates all the IECRelationshipInstances instance via the relationship class, direction, and constraint class specified.
        /// </summary>
        /// <param name="relClass">The rel class.</param>
        /// <param name="direction">The direction.</param>
        /// <param name="toClass">To class.</param>
        IEnumerable<IECRelationshipInstance> GetRelationshipInstances (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECClass toClass);

        /// <summary>
        /// Gets all the IECRelationshipInstances that have the given relationship class, directed toward the given instance's class.
        /// </summary>
        /// <param name="relClass">The rel class.</param>
        /// <param name="direction">The direction.</param>
        /// <param name="toInstance">To instance.</param>
        IEnumerable<IECRelationshipInstance> GetRelationshipInstances (IECRelationshipClass relClass, RelatedInstanceDirection direction, IECInstance toInstance);

        /// <summary>
        /// Enumerates all the ECRelationshipInstances associated with this instance, regardless of relationship class or direction.
        /// </summary>
        IEnumerable<IECRelationshipInstance> GetAllocatedRelationshipInstances ();

        /// <summary>
        /// Clones this instance of the IECRelationshipInstanceCollection and assigns it to the ownerInstance.
        /// </summary>
        /// <param name="owner">The owner.</param>
        IECRelationshipInstanceCollection Clone (IECInstance owner);
        #endregion

        #region Events

        /// <summary>
        /// Raised the first time a relationship is added. after this no more events are raised.
        /// </summary>
        event ECRelationshipInstanceEventHandler RelationshipDelayInstantiated;
        
        /// <summary>
        /// Raised after a relationship is added to the collection
        /// </summary>
        event ECRelationshipInstanceEventHandler RelationshipAdded;
        
        /// <summary>
        /// Raised after a relationship is removed to the collection.
        /// </summary>
        event ECRelationshipInstanceEventHandler RelationshipRemoved;
        #endregion
        }
    }
