using System.Collections;
using System.Collections.Generic;

using Bentley.ECObjects.Schema;
using Bentley.Collections;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// General behavior for structs, arrays and instances
    /// </summary>
    /// <remarks>
    /// All three of these E-C objects can be considered containers of EC values, 
    /// and may all contain nested structs, arrays, or primitive values. 
    /// These are not geometirc primitives, they are simple fixed width integer, 
    /// floating point, boolean, and string types.
    /// <see cref="IECInstance"/>
    /// <see cref="IECArrayValue"/>
    /// </remarks>
    public interface IECValueContainer : IEnumerable<IECPropertyValue>
        {
        #region Methods
        /// <summary>
        /// Gets an enumerator that will enumerate all of the properties.
        /// </summary>
        /// <param name="includeAll">if set to <c>true</c> [include all], which will enumerated members whether they
        /// are set or not.</param>
        IEnumerator<IECPropertyValue> GetEnumerator (bool includeAll);

        /// <summary>
        /// Gets the specified propertyValue.
        /// </summary>
        /// <value>The value.</value>
        IECPropertyValue this[string accessor] { get; }

        /// <summary>
        /// Removes the given property value from the value container
        /// </summary>
        /// <param name="propertyValue">The property value.</param>
        void RemoveValue (IECPropertyValue propertyValue);

        /// <summary>
        /// Returns a propertyValue for the given accessor string
        /// </summary>
        /// <param name="accessor">The propertyValue name. Supports nested classes/structs accessors</param>
        /// <returns>The IECPropertyValue associated with the given propertyValue name.</returns>
        ///<Remarks> Will return null if there is not an propertyValue associated with the given accessor.</Remarks>
        IECPropertyValue GetPropertyValue (string accessor);

        /// <summary>
        /// Finds the specified propertyValue in this collection of properties.
        /// </summary>
        /// <param name="accessor">The findString. Supports nested classes/struct accessors</param>
        /// <param name="createPropertyIfNotFound">indicates that this call should create any IECPropertyValues it needs to evaluate the findString.</param>
        /// <param name="createStructIfNotFound">indicates that this call should create any structs it needs to evaluate thehe findString.</param>
        /// <param name="createArrayIfNotFound">indicates that this call should create any arrays it needs to evaluate the findString.</param>
        /// <returns>The located IECPropertyValue or a new one if required and requested. Can return null if createIfNotFound is not set and the propertyValue is not found.
        /// </returns>
        /// <example>
        /// customAttribs.FindPropertyValue( "Peak.Left.Carpet.Manufacturer", true, true, true) would work even
        /// if no propertyValue values were contained in the instance to start with and would create structs if
        /// needed for Peak.Left.Carpet and an IECPropertyValue for Manufacturer.
        /// </example>
        IECPropertyValue FindPropertyValue (string accessor, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound);
        #endregion
        }

    /// <summary>
    /// interface to allow internal class types access to private members and bypass validation or memory-handling code
    /// </summary>
    internal interface IWriteablePropertyValueCollection : IAddAndSetNamedValues<IECPropertyValue>
        {
        #region Methods
        /// <summary>
        /// Adds a new element to the collection.
        ///</summary>
        ///<param name="newEntry">A fully-qualified instance of the ECPropertyValue type that the receiving object uses.</param>
        void Add (IECPropertyValue newEntry);

        /// <summary>
        /// Removes an element from the collection.
        ///</summary>
        ///<param name="entry">An element of the collection.</param>
        void Remove (IECPropertyValue entry);

        /// <summary>
        /// Gets the specified propertyValue.
        ///</summary>
        ///<param name="accessString">The findString. Supports nested classes/struct accessors</param>
        ///<param name="classDefinition">The context instance. The Findstring is relative to this parameter. May not be null</param>
        ///<param name="createPropertyIfNotFound">indicates that this call should create any IECPropertyValues it needs to evaluate the findString.</param>
        ///<param name="createStructIfNotFound">indicates that this call should create any structs it needs to evaluate thehe findString.</param>
        ///<param name="createArrayIfNotFound">indicates that this call should create any arrays it needs to evaluate the findString.</param>
        IECPropertyValue FindPropertyValue (string accessString, IECClass classDefinition, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound, IECValueContainer container);
        #endregion
        }
    }
