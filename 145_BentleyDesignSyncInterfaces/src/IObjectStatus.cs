using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignSync.Interfaces
{
    /// <summary>
    /// Interface for managing the accept/reject status of Object with in differencing and synchronization
    /// Also allows controlling of the object to be readonly
    /// </summary>
    public partial interface IObjectStatus : IEnumerable<IPropertyStatus>
    {
        /// <summary>
        /// Event to track ItemAccept State changes
        /// </summary>
        event EventHandler ItemAcceptedStateChanged;

        /// <summary>
        /// Specifies whether the object status is read only.
        /// </summary>
        bool IsReadOnly { get; set; }

        /// <summary>
        /// The accepted state for the Whole object.
        /// </summary>
        AcceptState AcceptedState { get; set; }

        /// <summary>
        /// This is the ECKey of the Instance which is decorated with IObjectStatus
        /// </summary>
        IECKey ECKey { get; }

        /// <summary>
        /// Indicated whether the property has been rejected.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>
        /// true if the property is rejected otherwise false.
        /// </returns>
        bool IsPropertyRejected(String propertyName);

        /// <summary>
        /// Returns number of Rejected Properties for this instance
        /// </summary>
        int RejectedPropertyCount();

        /// <summary>
        /// Add an instance of <see cref="IPropertyStatus"/>  to the collection.
        /// Gets Accept/Rejectstatus of the property in the Instance this collection belongs to
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <param name="isReadOnly">a value indicating whether the property should be treated as readonly.</param>
        /// <param name="acceptedState">the accepted state for the item</param>
        /// <param name="isDefaultAcceptedState">a value indicating whether the acceptedState is set explicitly or implicitly through default behavior</param>
        void Add(String propertyName, Boolean isReadOnly, AcceptState acceptedState, Boolean isDefaultAcceptedState);

        /// <summary>
        /// Removes an instance of PropertyStatus from the collection
        /// </summary>
        /// <param name="propertyName">Name of the property whose status is to be removed.</param>
        void Remove(String propertyName);

        /// <summary>
        /// If an item exists with the specified property name its reference will be returned otherwise 
        /// a KeyNotFoundException is thrown.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">Throws this exception if item 
        /// with specified property name doesn't exist in the collection</exception>
        IPropertyStatus this[String propertyName] { get; }

        /// <summary>
        /// Indicates if the property with the given name is present in the collection.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>true if the property is present otherwise false.</returns>
        Boolean Contains(String propertyName);

        /// <summary>
        /// Gets the <see cref="IPropertyStatus"/> with the specified property name if it exists.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyStatus">The <see cref="IPropertyStatus"/>.</param>
        /// <returns>a value indicating whether or not an item with the specified property name was found.</returns>
        Boolean TryGetValue(String propertyName, out IPropertyStatus propertyStatus);
    }
}
