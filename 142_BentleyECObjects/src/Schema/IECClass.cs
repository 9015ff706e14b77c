using System.Collections.Generic;

using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.Collections;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Class definition interface 
    /// </summary>
    public interface IECClass : IEnumerable<IECProperty>, IECDescribed, IECType, IExtensibleMetadata, IECCustomAttributeContainer, IECDump
        {
        #region Methods

        /// <summary>
        /// Creates an IECInstance of this kind.
        /// </summary>
        IECInstance CreateInstance ();

        /// <summary>
        /// Creates an IECInstance of this kind.
        /// </summary>
        /// <param name="initialPropertyValueCount">The initial propertyValue value count.</param>
        IECInstance CreateInstance (int initialPropertyValueCount);

        /// <summary>
        /// Returns a value indicating if this class is the same or derived from the testClass.
        /// </summary>
        /// <param name="testClass">The test class.</param>
        bool Is (IECClass testClass);
        #endregion

        #region Properties

        /// <summary>
        /// Gets the schema that owns this instance of IECClass.
        /// </summary>
        /// <value>The schema that owns this IECClass.</value>
        IECSchema Schema { get; }

        /// <summary>
        /// Gets 0 or more base classes that this class derives from at the API level, if any.
        /// </summary>
        /// <value>The base classes.</value>
        IECClass[] BaseClasses { get; }

        /// <summary>
        /// Gets a value indicating whether this instance has base classes.
        /// </summary>
        /// <value>
        ///     <see langword="true"/> if this instance has base classes; otherwise, <see langword="false"/>.
        /// </value>
        bool HasBaseClasses { get; }

        /// <summary>
        /// Add a base class to this instance.
        /// </summary>
        /// <param name="baseClass">The base class.</param>
        void AddBaseClass (IECClass baseClass);

        /// <summary>
        /// Removes a base class from this instance.
        /// </summary>
        /// <param name="baseClass">The base class.</param>
        void RemoveBaseClass (IECClass baseClass);
        
        /// <summary>
        /// Traverses the base classes of this class. 
        /// The delegate shall return False if the return value should stop the traversal. 
        /// </summary>
        /// <param name="traverseMethod">The traverse method.</param>
        /// <param name="recursive">if set to <c>true</c> [recursive].</param>
        /// <param name="arg">The arg.</param>
        bool TraverseBaseClasses (TraverseBaseClassesDelegate traverseMethod, bool recursive, object arg);

        /// <summary>
        /// Gets or sets a value indicating whether a class is a Struct.
        /// </summary>
        /// <value><c>true</c> if this instance is struct; otherwise, <c>false</c>.</value>
        bool IsStruct { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is custom attribute.
        /// </summary>
        /// <value><c>true</c> if this instance is custom attribute; otherwise, <c>false</c>.</value>
        bool IsCustomAttribute { get; set; }

        /// <summary>
        /// Adds a new element to the collection.
        ///</summary>
        ///<param name="property">A fully-qualified instance of the ECProperty type that the receiving object uses.</param>
        void Add (IECProperty property);
        
        /// <summary>
        /// Clears items from this instance.
        /// </summary>
        void Clear ();

        /// <summary>
        /// Removes an element from the collection.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        void Remove (string propertyName);

        /// <summary>
        /// Gets the <see cref="IECProperty"/> with the specified property name.
        /// </summary>
        IECProperty this[string propertyName] { get; }
        /// <summary>
        /// Enumerates this class's properties, and with includeBaseClassProperties also those
        /// inherited from base classes.
        /// </summary>
        IEnumerator<IECProperty> GetEnumerator (bool includeBaseClassProperties);

        /// <summary>
        /// Gets or sets a value indicating whether this instance is a domain class.
        /// </summary>
        /// <value>
        ///     <see langword="true"/> if this instance is domain class; otherwise, <see langword="false"/>.
        /// </value>
        bool IsDomainClass { get; set; }

        /// <summary>
        /// Finds a local property matching the propertyName.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        IECProperty FindLocalProperty (string propertyName);
        #endregion
        }
    }
