using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geometry.Common;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Lightweight
    {
    /// <summary>
    /// An ECType implementation for use with lightweight instance logic
    /// </summary>
    public abstract class LightweightType : ECType, IECLightweightType
        {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="LightweightType"/> class.
        /// </summary>
        /// <param name="typeName">Name of the type.</param>
        public LightweightType (string typeName) : base (typeName)
            {
            }
        #endregion

        #region Abstract value accessors
        /// <summary>
        /// Gets the string value of a given IECPropertyValue with the given a
        /// container instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <returns>The value as string.</returns>
        public abstract string GetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);

        /// <summary>
        /// Gets the native value of a given IECPropertyValue as object with the
        /// given a container instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <returns>The native value.</returns>
        public abstract object GetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);

        /// <summary>
        /// Sets an IECPropertyValue of String type with the given a container
        /// instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="value">A string containing the value.</param>
        public abstract void SetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value);

        /// <summary>
        /// Sets an IECPropertyValue of int type with the given a container
        /// instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="value">A 32 bit integer.</param>
        public abstract void SetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, int value);

        /// <summary>
        /// Sets an IECPropertyValue of double type with the given a container
        /// instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="value">A double.</param>
        public abstract void SetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, double value);

        /// <summary>
        /// Sets an IECPropertyValue of native type with the given a container
        /// instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="value">The native value.</param>
        public abstract void SetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, object value);
        #endregion

        #region ECType override implementation
        /// <summary>
        /// Creates an IECPropertyValue for a given property
        /// </summary>
        /// <param name="property">The <see cref="IECProperty"/> to create a value for.</param>
        /// <param name="container">The parent <see cref="IECValueContainer"/>.</param>
        /// <returns>An <see cref="IECPropertyValue"/> for the property and specified parent container.</returns>
        public override IECPropertyValue CreateValue (IECProperty property, IECValueContainer container)
            {
            // A standalone property value uses index -1, which marks it as not being an array
            // member; the casts throw InvalidCastException unless the container is an
            // IECLightweightContainer and the property a LightweightProperty.
            return new LightweightValue ((IECLightweightContainer) container, (LightweightProperty) property, -1);
            }

        /// <summary>
        /// Creates a member of an IECArrayValue
        /// </summary>
        /// <param name="owningArray">The IECArrayValue the member will be associated with.</param>
        /// <param name="arrayIndex">The numeric index of the member in the array.</param>
        /// <returns>An IECPropertyValue to represent the member of the array.</returns>
        public override IECPropertyValue CreateArrayMember (IECArrayValue owningArray, int arrayIndex)
            {
            // The owning array doubles as the container, so it must implement
            // IECLightweightContainer, and its Property must be a LightweightProperty, or the
            // casts throw.
            return new LightweightValue ((IECLightweightContainer) owningArray, (LightweightProperty) owningArray.Property, arrayIndex);
            }
        #endregion

        /// <summary>
        /// Tries to get the string value of an IECPropertyValue with the given a
        /// container instance, property data and propval as context.<br/>
        /// <b>Note:</b> This method serializes the native value to a canonical storage string.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="stringValue">On success contains the native value as string.</param>
        /// <returns><c>true</c> on success, where stringValue is valid; <c>false</c> on
        /// failure due to e. g. the property value being null.</returns>
        public virtual bool TryGetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
            {
            // A null value yields false with a null string, so GetStringValue is only reached when
            // the value is reported as not null.
            if (IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                stringValue = null;
                return false;
                }
            else
                {
                // This base version has no separate validity check, so any exception thrown by
                // GetStringValue passes through to the caller.
                stringValue = GetStringValue (instanceData, propertyData, arrayIndex, propVal);
                return true;
                }
            }

        /// <summary>
        /// Gets the int value of a given IECPropertyValue with the given a
        /// container instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <returns>a 32 bit integer.</returns>
        public virtual int GetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // The base type has no integer form; only subclasses that hold a convertible value
            // override this.
            throw new ECObjectsException.CantConvert (Name, "int");
            }

        /// <summary>
        /// Tries to get the int value of an IECPropertyValue with the given a
        /// container instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="intValue">On success contains the native value as 32 bit integer.</param>
        /// <returns><c>true</c> on success, where intValue is valid; <c>false</c> on
        /// failure due to e. g. the property value being null.</returns>
        public virtual bool TryGetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out int intValue)
            {
            // The base type has no integer form, so the try variant reports failure instead of
            // throwing, and the out value is 0.
            intValue = 0;
            return false;
            }

        /// <summary>
        /// Gets the native value of a given IECPropertyValue as double with the
        /// given a container instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue to get the value from.</param>
        /// <returns>The value as double.</returns>
        public virtual double GetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // The base type has no double form; only numeric subclasses override this.
            throw new ECObjectsException.CantConvert (Name, "double");
            }

        /// <summary>
        /// Tries to get the double value of an IECPropertyValue with the given a
        /// container instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="doubleValue">On success contains the native value as double.</param>
        /// <returns><c>true</c> on success, where doubleValue is valid; <c>false</c> on
        /// failure due to e. g. the property value being null.</returns>
        public virtual bool TryGetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out double doubleValue)
            {
            // Reports failure with 0.0, in line with GetDoubleValue throwing for this base type.
            doubleValue = 0.0;
            return false;
            }

        /// <summary>
        /// Gets the string value of a given IECPropertyValue of the type doubleType
        /// with the given a container instance, property data and propval as context.<br/>
        /// <b>Note:</b> This method serializes the native value to a canonical storage string.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <returns>The value as string.</returns>
        public virtual string GetXmlStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // The XML form equals the display form unless a subclass needs a culture-independent
            // text, as the double type does.
            return GetStringValue (instanceData, propertyData, arrayIndex, propVal);
            }

        /// <summary>
        /// Tries to get the string value of an IECPropertyValue of the type doubleType
        /// with the given a container instance, property data and propval as context.<br/>
        /// <b>Note:</b> This method serializes the native value to a canonical storage string.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="stringValue">On success contains the native value as xml string.</param>
        /// <returns><c>true</c> on success, where xmlStringvalue is valid; <c>false</c> on
        /// failure due to e. g. the property value being null.</returns>
        public virtual bool TryGetXmlStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
            {
            // Shares the null handling of TryGetStringValue, so a null value gives false and a
            // null string.
            return TryGetStringValue (instanceData, propertyData, arrayIndex, propVal, out stringValue);
            }

        /// <summary>
        /// Tries to get the native value of an IECPropertyValue with the given a
        /// container instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="nativeValue">On success contains the native value.</param>
        /// <returns><c>true</c> on success, where <c>nativeValue</c> is valid; <c>false</c> on
        /// failure due to e. g. the property value being null.</returns>
        public virtual bool TryGetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out object nativeValue)
            {
            // Same pattern as TryGetStringValue: null values fail without calling GetNativeValue.
            if (IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                nativeValue = null;
                return false;
                }
            else
                {
                nativeValue = GetNativeValue (instanceData, propertyData, arrayIndex, propVal);
                return true;
                }
            }

        /// <summary>
        /// Gets the geometry value of a given IECPropertyValue with the
        /// given a container instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue to get the value from.</param>
        /// <returns>The geometry value if there is one.</returns>
        public virtual IGeometry GetGeometryValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // Unlike the int and double getters, this exception goes through ThrowingPolicy.Apply
            // before it is thrown.
            throw ThrowingPolicy.Apply (new ECObjectsException.CantConvert (Name, "geometry"));
            }

        /// <summary>
        /// Tries to get the geometry value of an IECPropertyValue with the given a
        /// container instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="geometryValue">On success contains the native value.</param>
        /// <returns><c>true</c> on success, where <c>geometryValue</c> is valid; <c>false</c> on
        /// failure due to e. g. the property value being null.</returns>
        public virtual bool TryGetGeometryValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out IGeometry geometryValue)
            {
            // No geometry is ever available from this base type, so the try variant always fails.
            geometryValue = null;
            return false;
            }

        /// <summary>
        /// Sets an IECPropertyValue of XmlType type with the given a container
        /// instance, property data and propval as context
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="value">A string containing the value.</param>
        public virtual void SetXmlStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
            {
            // Subclasses that override GetXmlStringValue with a culture-independent format should
            // also override this, or XML text is parsed by the plain string setter.
            SetStringValue (instanceData, propertyData, arrayIndex, propVal, value);
            }


        /// <summary>
        /// Sets an IECPropertyValue of geometry type with the given a container
        /// instance, property data and propval as context
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="value">A geometry to set.</param>
        public virtual void SetGeometryValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, IGeometry value)
            {
            // The argument order is reversed from the getters: the conversion here goes from
            // geometry to this type.
            throw ThrowingPolicy.Apply (new ECObjectsException.CantConvert ("geometry", Name));
            }

        #region ECType interface methods

        /// <summary>
        /// Gets a value indicating if an IECPropertyValue of this type to be ReadOnly
        /// (i.e. CanSetValue is false) with the given a container instance, property
        /// data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <returns><c>True</c> if ReadOnly; <c>false</c> otherwise.</returns>
        public bool IsReadOnly (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // The delegate is copied to a local before the null test, so a concurrent reassignment
            // cannot null it between the test and the call. With no delegate the value counts as
            // writable.
            ReadOnlyDelegate readOnlyDelegate = IsReadOnlyDelegate;
            if (readOnlyDelegate != null)
                return readOnlyDelegate (instanceData, propertyData, arrayIndex, propVal);
            else
                return false;
            }

        /// <summary>
        /// Queries whether a value is NULL or not, with input of an
        /// instanceData and propertyData.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for structure instance or array count determination.</param>
        /// <returns>
        ///   <c>true</c> if this IECType IsNull; <c>false</c> otherwise.
        /// </returns>
        public bool IsNull (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // Any result other than NotNull counts as null, so both the plain null state and
            // IsNullCantSet make this true. With no delegate the value is never null.
            IsNullDelegate isNullDelegate = IsNullDelegate;
            if (null != isNullDelegate)
                return LWIsNullReturnValue.NotNull != isNullDelegate (instanceData, propertyData, arrayIndex, propVal);
            else
                return false;
            }

        /// <summary>
        /// Sets the type to 'null'
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propValue">An IECPropertyValue object instance that may provide context for class creation in the class supplier.</param>
        public void SetToNull (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propValue)
            {
            // With no delegate this does nothing, so the value stays as it was and IsNull may
            // still report false afterwards.
            SetToNullDelegate setToNullDelegate = SetToNullDelegate;
            if (null != setToNullDelegate)
                setToNullDelegate (instanceData, propertyData, arrayIndex, propValue);
            }

        /// <summary>
        /// Determines if the value will always be null
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <returns>
        ///     <c>true</c> if the value is always <c>NULL</c>;
        ///     <c>false</c> if the value may ever be non-NULL.
        /// </returns>
        public bool IsAlwaysNull (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // Only IsNullCantSet counts here; a value that is null but could still be set gives
            // false.
            IsNullDelegate isNullDelegate = IsNullDelegate;
            if (null != isNullDelegate)
                return LWIsNullReturnValue.IsNullCantSet == isNullDelegate (instanceData, propertyData, arrayIndex, propVal);
            else
                return false;
            }
        #endregion

        #region IECLightweightType
        /// <summary>
        /// Gets / sets the ReadOnlyDelegate associated with this LightweightType.
        /// </summary>
        /// <value>
        /// The ReadOnlyDelegate
        /// </value>
        public ReadOnlyDelegate IsReadOnlyDelegate { get; set; }

        /// <summary>
        /// Gets / sets the IsNullDelegate associated with this LightweightType
        /// </summary>
        /// <value>
        /// The IsNullDelegate.
        /// </value>
        public IsNullDelegate IsNullDelegate { get; set; }

        /// <summary>
        /// Gets / sets the SetToNullDelegate associated with this LightweightType
        /// </summary>
        /// <value>
        /// The SetToNullDelegate
        /// </value>
        public SetToNullDelegate SetToNullDelegate { get; set; }
        #endregion
        }
    }
