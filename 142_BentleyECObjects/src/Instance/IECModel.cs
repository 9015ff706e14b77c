using System.Collections;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Represents a collection of IECInstance
    /// </summary>
    /// <remarks>
    /// <para>
    /// Client code can create an instance of IECModel to store a collection of IECInstances, in that it supplies Add(IECInstance), GetInstances(), etc.
    /// </para>
    /// </remarks>
    public interface IECModel : IEnumerable, IECDump, IECNamed, IECDescribed
        {
        #region Methods

        /// <summary>
        /// Gets all the instances of the model.
        /// </summary>
        ICollection<IECInstance> GetInstances ();

        /// <summary>
        /// Gets an instance that has the given instance Id and given IECClass instance defintion.
        /// </summary>
        /// <param name="key">An <see cref="IECKey"/> containing schema name, class name, and instance Id for the instance to return.</param>
        /// <returns>An instance that matches the key, or null if no matching instance is found.</returns>
        IECInstance GetInstance (IECKey key);

        /// <summary>
        /// Gets an instance that has the given instance Id and given IECClass instance defintion.
        /// </summary>
        /// <param name="ecClass">The ec class.</param>
        /// <param name="instanceId">The instance id.</param>
        /// <returns>An instance that matches the key, or null if no matching instance is found.</returns>
        IECInstance GetInstance (IECClass ecClass, string instanceId);

        /// <summary>
        /// Gets the full name of the IECModel.
        /// </summary>
        /// <value>The full name of the IECModel.</value>
        /// <remarks>Derived classes may choose to implement specific behavior that makes this a unique string amongst all IECModel instances.</remarks>
        string FullName { get; }

        /// <summary>
        /// Adds the instance to the model.
        /// </summary>
        /// <param name="instanceToAdd">The instance to add.</param>
        /// <remarks>An implmentor of this interface must enforce a policy on unique instance Id's. Keys to each instance in a model must be unique.</remarks>
        void AddInstance (IECInstance instanceToAdd);

        /// <summary>
        /// Removes an instance from the model if that object is the one that exists in the model.
        /// </summary>
        /// <param name="instanceToRemove">The instance to remove.</param>
        void RemoveInstance (IECInstance instanceToRemove);

        /// <summary>
        /// Returns a collection of IECRelationshipInstances that have the given ECRelationshipClass as their direct class defintion.
        /// </summary>
        /// <param name="relationshipClass">The relationship class.</param>
        ICollection<IECInstance> GetRelationshipInstances (IECRelationshipClass relationshipClass);

        /// <summary>
        /// Returns a collection of IECInstances that are of type IECRelationshipInstance.
        /// </summary>
        /// <returns>A collection of IECInstances that are of type IECRelationshipInstance</returns>
        ICollection<IECInstance> GetRelationshipInstances ();
        #endregion
        }
    }
