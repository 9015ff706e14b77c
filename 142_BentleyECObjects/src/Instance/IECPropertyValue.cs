using System;

using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// General behavior for all value types
    /// </summary>
    public interface IECPropertyValue : IECValue, IECDump
        {
        #region Properties

        /// <summary>
        /// Gets the type of the value.
        /// </summary>
        /// <remarks>
        /// Can be used to distinguish between primitive types, structs, 
        /// and arrays
        /// </remarks>
        /// <value>The type the value.</value>
        IECType Type { get; }

        /// <summary>
        /// Returns the ECProperty who created this propertyValue. (May be null)
        /// </summary>
        /// <value>The ec property.</value>
        IECProperty Property { get; }

        /// <summary>
        /// Gets the parent of this property value.
        /// </summary>
        /// <value>The parent of the property value.</value>
        IECValueContainer Container { get; }

        /// <summary>
        /// Gets <see cref="IECInstance"/> that contains this value container, or null if this value container is not contained within a an IECInstance
        /// </summary>
        /// <remarks>
        /// Remarks
        /// For example if this IECValueContainer is contained within a struct, then the instance is accessed by looking
        /// up the heirarchy to find the parent instance.
        /// </remarks>
        IECInstance Instance { get; }

        /// <summary>
        /// Gets this propertyValue as a container so that the properties of the contained items can be accessed.
        /// </summary>
        /// <value>The contained values.</value>
        /// <remarks>This call returns null if the IECValue has a null or primitive value.</remarks>
        IECValueContainer ContainedValues { get; }

        /// <summary>
        /// Gets a value indicating whether this value has a primitive type.
        /// </summary>
        /// <value>
        ///     <see langword="true"/> if this instance is primitive; otherwise, <see langword="false"/>.
        /// </value>
        bool IsPrimitive { get; }

        /// <summary>
        /// Gets a value indicating whether this value has a struct type.
        /// </summary>
        /// <value>
        ///     <see langword="true"/> if this instance is struct; otherwise, <see langword="false"/>.
        /// </value>
        bool IsStruct { get; }

        /// <summary>
        /// Gets a value indicating whether this value has an array type.
        /// </summary>
        /// <value>
        ///     <see langword="true"/> if this instance is array; otherwise, <see langword="false"/>.
        /// </value>
        bool IsArray { get; }
        
        /// <summary>
        /// Gets a value indicating whether the property value is Null
        /// </summary>
        /// <value>
        ///     <see langword="true"/> if this instance is Null; otherwise, <see langword="false"/>.
        /// </value>
        /// <remarks>
        /// Only valid for Primitive types, returns the same as IsArray for struct, and array types.
        /// </remarks>
        bool IsNull { get; }
        
        /// <summary>
        /// Gets a value indicating whether the property value is null regardless of type.
        /// </summary>
        /// <value>
        ///     <see langword="true"/> if the value is always null; otherwise, <see langword="false"/>.
        /// </value>
        /// <remarks>
        /// Can return false for a primitive type (IsNull), true for structs and arrays
        /// </remarks>
        bool IsAlwaysNull { get; }

        /// <summary>
        /// Gets a value indicating the term member cannot be modified. 	
        /// Always returns T_TRUE if the instance is readonly.
        /// </summary>
        /// <value><c>true</c> if the value is readonly; otherwise, <c>false</c>.</value>
        bool IsReadOnly { get; }
        /// <summary>
        /// Gets or sets the value of this propertyValue as an XML string.
        /// </summary>
        /// <value>The XML string value.</value>
        string XmlStringValue { get; set; }
        
        /// <summary>
        /// Gets or sets the value of this propertyValue as a string.
        /// </summary>
        /// <value>The string value.</value>
        string StringValue { get; set; }

        /// <summary>
        /// Returns the contents as a string, if the value is primitive and is of the native string type.
        /// </summary>
        /// <param name="stringValue">The extracted string or null.</param>
        /// <returns>Indicates if the string was successfully returned, true if it was false otherwise.</returns>
        bool TryGetStringValue (out string stringValue);
        
        /// <summary>
        /// Gets or sets the value of this propertyValue as an integer.
        /// </summary>
        int IntValue { get; set; }

        /// <summary>
        /// Returns the contents as an integer
        /// </summary>
        /// <param name="intValue">The extracted integer or null.</param>
        /// <returns>Indicate if the integer was successfully returned.</returns>
        bool TryGetIntValue (out int intValue);
        
        /// <summary>
        /// Gets or sets the value of this property as a double.
        /// </summary>
        double DoubleValue { get; set; }

        /// <summary>
        /// Returns the contents as a double
        /// </summary>
        /// <param name="doubleValue">The extracted double or null</param>
        /// <returns>Indicate if the double was successfully returned.</returns>
        bool TryGetDoubleValue (out double doubleValue);

        /// <summary>
        /// Gets or sets the value of this propertyValue as an object.
        /// </summary>
        object NativeValue { get; set; }

        /// <summary>
        /// Returns the contents as an object.
        /// </summary>
        /// <param name="nativeValue">The extracted object or null.</param>
        /// <returns>Indicate if the object was successfully returned.</returns>
        bool TryGetNativeValue (out object nativeValue);
        
        /// <summary>
        /// gets the access string that the indexer code would have to use to get to the 
        /// 'local' property value from its containing instance. 
        /// </summary>
        /// <remarks>
        /// This does not include the name of the instance object itself.
        /// e.g. if the property value returned by the instance at _testInstance["prim"]
        /// was queried for its propertyValue accessString, the returned string would be "prim"
        /// </remarks>
        string AccessString { get; }

        /// <summary>
        /// Gets the array index.
        /// </summary>
        /// <value>The array index.</value>
        int ArrayIndex { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <remarks>
        /// This is basically a wrapper around the delegate that the propertyValue uses to validate items within the range.
        /// </remarks>
        /// <param name="value">The value.</param>
        void Validate (object value);

        /// <summary>
        /// Sets to null.
        /// </summary>
        void SetToNull ();

        ///<summary>
        /// Sets the array index. The propertyValue must be the direct child of an array or must be the array itself.
        ///</summary>
        ///<param name="arrayIndex">The array index to set.</param>
        void SetArrayIndex (int arrayIndex);

        /// <summary>
        /// Clone this propertyValue.  The cloned object will reference the specified container instead of this one's container.
        /// </summary>
        /// <remarks> If you clone an array or struct object, all child items will be cloned as well as this is a deep copy.</remarks>
        /// <param name="container">The container.</param>
        /// <returns>A copy of this object which will reference the specified container.</returns>
        IECPropertyValue Clone (IECValueContainer container);


      #endregion
        }
    }
