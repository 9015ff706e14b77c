using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignSync.Interfaces
{
    /// <summary>
    /// Collection for handling object level accept/reject actions
    /// </summary>
    public interface IObjectStatusCollection
    {
        /// <summary>
        /// Adds an item and its reference to the collection
        /// </summary>
        /// <param name="objectStatus">Item to be added, This should be a strongly typed object on which decorate IObjectStatus and typecast to IObjectStatus </param>
        void Add(IObjectStatus objectStatus);

        /// <summary>
        /// Indicates if the collection contains an item with the given EC Key.
        /// </summary>
        /// <param name="ecKey">EC key.</param>
        /// <returns>true if an item exists with the specified key otherwise false.</returns>
        Boolean Contains(IECKey ecKey);

        /// <summary>
        /// Returns an object that can be used to iterate the collection.
        /// </summary>
        /// <returns>an object that can be used to enumerate the collection.</returns>
        IEnumerator<IObjectStatus> GetEnumerator();

        /// <summary>
        /// If an item exists with the specified EC Key its reference will be returned otherwise 
        /// a KeyNotFoundException is thrown.
        /// </summary>
        /// <param name="ecKey">EC key.</param>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">Throws this exception if item 
        /// with specified key doesn't exist in the collection</exception>
        IObjectStatus this[IECKey ecKey] { get; }

        /// <summary>
        /// Gets the item with the specified EC key if it exists.
        /// </summary>
        /// <param name="ecKey">EC key.</param>
        /// <param name="objectStatus">The <see cref="IObjectStatus"/>.</param>
        /// <returns> a value indicating whether or not an item with the specified EC key was found.</returns>
        Boolean TryGetValue(IECKey ecKey, out IObjectStatus objectStatus);

    }
}
