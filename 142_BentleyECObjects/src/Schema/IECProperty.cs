using System;

using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.Collections;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Defintion of a property of a class object.
    /// </summary>
    public interface IECProperty : IECNamed, IECDescribed, IExtensibleMetadata, IECCustomAttributeContainer, IECDump, IComparable
        {
        #region Properties

        /// <summary>
        /// Gets the type of the definition?
        /// </summary>
        /// <value>The type of the definition if any.</value>
        IECType Type { get; }

        /// <summary>
        /// Creates an instance IECPropertyValue in the context of this instance and with the type declared by this property definition.
        /// </summary>
        /// <param name="container">The container for which to create the value.</param>
        /// <returns>An instance IECPropertyValue in the context of this instance and with the type declared by this property definition.</returns>
        IECPropertyValue CreateValue (IECValueContainer container);

        /// <summary>
        /// Gets or sets a content block that specifies whether a propertyValue value is to be treated as fixed-content.
        /// </summary>
        bool IsReadOnly { get; set; }
        /// <summary>
        /// Tells whether read-only status is decided per instance rather than by this property
        /// alone.
        /// </summary>
        bool ReadOnlyPerInstance { get; }

        /// <summary>
        /// Gets or sets the validator.
        /// </summary>
        /// <value>The validator.</value>
        IECValidatorDelegate Validator { get; set; }
        /// <summary>
        /// Bounds are untyped objects; they must be comparable with the property's native value
        /// type.
        /// </summary>
        object MinimumValue { get; set; }
        object MaximumValue { get; set; }
        /// <summary>
        /// The property this one overrides from a base class.
        /// </summary>
        IECProperty BaseProperty { get; set; }
        /// <summary>
        /// The class that owns this property.
        /// </summary>
        IECClass ClassDefinition { get; set; }
        #endregion
        }

    /// <summary>
    /// Lets a property be renamed by removing it under its old name and adding it again under the
    /// new one.
    /// </summary>
    public interface IECPropertyRenamed
        {
        #region Methods

        /// <summary>
        /// Must be called before AddPropertyAfterRename; returns false when no property with that
        /// name was removed.
        /// </summary>
        bool RemovePropertyForRename (string propertyName);
        void AddPropertyAfterRename (IECProperty renamedProperty);
        #endregion
        }
    }
