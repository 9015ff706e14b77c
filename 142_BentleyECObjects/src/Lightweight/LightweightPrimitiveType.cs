using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geometry.Common;

namespace Bentley.ECObjects.Lightweight
    {
    /// <summary>
    /// An IECPrimitiveType implementation for use with lightweight instance logic
    /// </summary>
    public abstract class LightweightPrimitiveType : LightweightType, IECPrimitiveType
        {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="LightweightPrimitiveType"/> class.
        /// </summary>
        /// <param name="typeName">Name of the type.</param>
        public LightweightPrimitiveType (string typeName) : base (typeName)
            {
            }
        #endregion

        #region ECType overrides
        /// <summary>
        /// Gets the CLR type that natively represents an IECPropertyValue of this type.
        /// </summary>
        /// <value>The native CLR type.</value>
        public abstract Type NativeCLRType
            {
            // Used by CanOverride, so two primitive types are treated as compatible exactly when
            // their CLR types match.
            get;
            }

        /// <summary>
        /// Determines whether can can overrider another ECType.
        /// </summary>
        /// <param name="overrideType">The overrider.</param>
        /// <returns>
        ///     <c>true</c> if this IECType CanOverride the given type; <c>false</c> otherwise.
        /// </returns>
        public override bool CanOverride (IECType overrideType)
            {
            // Any non-primitive type is rejected, and primitives must agree on the CLR type
            // exactly; for example an int type cannot override a long type.
            if (overrideType is IECPrimitiveType)
                return NativeCLRType.Equals ((overrideType as IECPrimitiveType).NativeCLRType);

            return false;
            }
        #endregion
        }

    /// <summary>
    /// An LightweightPrimitiveType that represents a 32 bit integer
    /// </summary>
    public class LightweightInt32Type : LightweightPrimitiveType
        {
        /// <summary>
        /// The value delegate is used without a null check, so a null one throws
        /// NullReferenceException on the first read.
        /// </summary>
        ValueDelegate m_valueDelegate;
        /// <summary>
        /// A null setter makes the type read-only: every Set method throws
        /// ECObjectsException.ReadOnly.
        /// </summary>
        SetDelegate m_setDelegate;
        /// <summary>
        /// When set, this delegate alone decides validity for the Try methods, and IsNull is not
        /// consulted.
        /// </summary>
        TryValueDelegate m_tryValueDelegate;

        /// <summary>
        /// Delegate to get an int value from instance and property data.
        /// </summary>
        /// <param name="instanceData">The instance data.</param>
        /// <param name="propertyData">The property data.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        /// <param name="propVal">The IECPropertyValue.</param>
        /// <returns>An int value.</returns>
        public delegate int ValueDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);

        /// <summary>
        /// Delegate to get an int value from instance and property data and
        /// indicates whether the returned value is a valid value.
        /// </summary>
        /// <param name="instanceData">The instance data.</param>
        /// <param name="propertyData">The property data.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        /// <param name="propVal">The IECPropertyValue.</param>
        /// <param name="actualValue">The valid int value, if one exists.</param>
        /// <returns><c>true</c> if the value exists, otherwise <c>false</c>.</returns>
        public delegate bool TryValueDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out int actualValue);

        /// <summary>
        /// Delegate to set an int value to the instance and property data.
        /// </summary>
        /// <param name="instanceData">The instance data.</param>
        /// <param name="propertyData">The property data.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        /// <param name="propVal">The IECPropertyValue.</param>
        /// <param name="value">The new int value.</param>
        public delegate void SetDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, int value);

        /// <summary>
        /// Initializes a new instance of the <see cref="LightweightInt32Type"/> class.
        /// </summary>
        /// <param name="valueDelegate">The value delegate.</param>
        /// <param name="setDelegate">The set delegate - Can be <c>null</c> (ReadOnly)</param>
        public LightweightInt32Type (ValueDelegate valueDelegate, SetDelegate setDelegate)
            : base ("int")
            {
            // The two-argument constructor leaves the try delegate null, so the Try methods fall
            // back to IsNull followed by the value delegate.
            m_valueDelegate = valueDelegate;
            m_setDelegate = setDelegate;
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="LightweightInt32Type"/> class.
        /// </summary>
        /// <param name="valueDelegate">The value delegate.</param>
        /// <param name="setDelegate">The set delegate - Can be <c>null</c> (ReadOnly)</param>
        /// <param name="tryValueDelegate">The delegate that determines the validity of the value - Can be <c>null</c>, in which case the result of the callback will be considered as a valid int.</param>
        public LightweightInt32Type (ValueDelegate valueDelegate, SetDelegate setDelegate, TryValueDelegate tryValueDelegate)
            : base ("int")
            {
            m_valueDelegate = valueDelegate;
            m_setDelegate = setDelegate;
            m_tryValueDelegate = tryValueDelegate;
            }

        #region ECType overrides
        /// <summary>
        /// Gets the CLR type that natively represents an IECPropertyValue of this type.
        /// </summary>
        /// <value>The native CLR type.</value>
        public override Type NativeCLRType
            {
            get { return typeof (int); }
            }
        #endregion

        #region IECType int Get methods
        /// <summary>
        /// Gets the string value of a given IECPropertyValue of the type int
        /// with the given a container instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <returns>The value as a string.</returns>
        public override string GetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // ToString here uses the current culture, unlike the invariant format the double type
            // uses for XML.
            return m_valueDelegate (instanceData, propertyData, arrayIndex, propVal).ToString ();
            }

        /// <summary>
        /// Gets the int value of a given IECPropertyValue with the given a
        /// container instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <returns>A 32 bit integer.</returns>
        public override int GetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            return m_valueDelegate (instanceData, propertyData, arrayIndex, propVal);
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
        public override double GetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // Every int fits in a double exactly, so this widening loses nothing.
            return m_valueDelegate (instanceData, propertyData, arrayIndex, propVal);
            }

        /// <summary>
        /// Gets the native value of a given IECPropertyValue as object with the
        /// given a container instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue to get the value from.</param>
        /// <returns>The native value.</returns>
        public override object GetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // The int is boxed, so the caller gets an object holding an Int32.
            return m_valueDelegate (instanceData, propertyData, arrayIndex, propVal);
            }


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
        public override bool TryGetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
            {
            // The try delegate takes priority; IsNullDelegate is ignored whenever it is present.
            if (null != m_tryValueDelegate)
                {
                int val;
                // A false result gives a null string even if val was filled in.
                if (m_tryValueDelegate (instanceData, propertyData, arrayIndex, propVal, out val))
                    {
                    stringValue = val.ToString ();
                    return true;
                    }
                else
                    {
                    stringValue = null;
                    return false;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                // Reached only when no try delegate exists and IsNull is false.
                stringValue = m_valueDelegate (instanceData, propertyData, arrayIndex, propVal).ToString ();
                return true;
                }
            else
                {
                stringValue = null;
                return false;
                }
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
        public override bool TryGetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out int intValue)
            {
            // Same priority as TryGetStringValue: the try delegate, then IsNull, then the value
            // delegate.
            if (null != m_tryValueDelegate)
                {
                int val;
                if (m_tryValueDelegate (instanceData, propertyData, arrayIndex, propVal, out val))
                    {
                    intValue = val;
                    return true;
                    }
                else
                    {
                    // On failure the out value is 0, which callers must not take as a real value.
                    intValue = 0;
                    return false;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                intValue = m_valueDelegate (instanceData, propertyData, arrayIndex, propVal);
                return true;
                }
            else
                {
                intValue = 0;
                return false;
                }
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
        public override bool TryGetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out double doubleValue)
            {
            if (null != m_tryValueDelegate)
                {
                int val;
                if (m_tryValueDelegate (instanceData, propertyData, arrayIndex, propVal, out val))
                    {
                    // Widening from int to double is exact for every int.
                    doubleValue = val;
                    return true;
                    }
                else
                    {
                    doubleValue = 0;
                    return false;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                doubleValue = m_valueDelegate (instanceData, propertyData, arrayIndex, propVal);
                return true;
                }
            else
                {
                doubleValue = 0;
                return false;
                }
            }

        /// <summary>
        /// Tries to get the native value of an IECPropertyValue with the given a
        /// container instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="objectValue">On success contains the native value.</param>        
        /// <returns><c>true</c> on success, where <c>nativeValue</c> is valid; <c>false</c> on
        /// failure due to e. g. the property value being null.</returns>
        public override bool TryGetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out object objectValue)
            {
            if (null != m_tryValueDelegate)
                {
                int val;
                if (m_tryValueDelegate (instanceData, propertyData, arrayIndex, propVal, out val))
                    {
                    // Boxed as Int32, matching NativeCLRType.
                    objectValue = val;
                    return true;
                    }
                else
                    {
                    objectValue = null;
                    return false;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                objectValue = m_valueDelegate (instanceData, propertyData, arrayIndex, propVal);
                return true;
                }
            else
                {
                objectValue = null;
                return false;
                }
            }

        #endregion

        #region IECType int Set methods

        /// <summary>
        /// Sets an IECPropertyValue of String type with the given a container
        /// instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="value">A string containing the value.</param>
        public override void SetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
            {
            // The read-only check comes first, so invalid text on a read-only property reports
            // ReadOnly instead of a parse error.
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);

            // Parsing happens before validation so that Validate receives an int and not the raw
            // text; a parse failure stops the write before the setter is called.
            int intValue = ECObjects.StringToInt (value);
            // Validation runs before the setter, so a rejected value leaves the stored data
            // unchanged.
            propVal.Validate (intValue);
            m_setDelegate (instanceData, propertyData, arrayIndex, propVal, intValue);
            }

        /// <summary>
        /// Sets an IECPropertyValue of int type with the given a container
        /// instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="value">A 32 bit integer.</param>
        public override void SetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, int value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);

            propVal.Validate (value);
            m_setDelegate (instanceData, propertyData, arrayIndex, propVal, value);
            }

        /// <summary>
        /// Sets an IECPropertyValue of double type with the given a container
        /// instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="value">A double.</param>
        public override void SetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, double value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);

            // The cast truncates toward zero, for example 2.9 becomes 2 and -2.9 becomes -2, and
            // the truncated value is what gets validated and stored.
            int intValue = (int) value;
            propVal.Validate (intValue);
            m_setDelegate (instanceData, propertyData, arrayIndex, propVal, intValue);
            }

        /// <summary>
        /// Sets an IECPropertyValue of native type with the given a container
        /// instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="value">A 32 bit integer.</param>
        public override void SetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, object value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);

            // The untyped object is validated as given; the unboxing cast that follows throws
            // InvalidCastException unless the value is a boxed Int32, so a boxed long or double
            // fails after it has passed validation.
            propVal.Validate (value);
            m_setDelegate (instanceData, propertyData, arrayIndex, propVal, (int) value);
            }
        #endregion
        }

    /// <summary>
    /// An LightweightPrimitiveType that represents a 64 bit integer
    /// </summary>
    public class LightweightInt64Type : LightweightPrimitiveType
        {
        /// <summary>
        /// The value delegate is used without a null check, so a null one throws on the first read.
        /// </summary>
        ValueDelegate m_valueDelegate;
        /// <summary>
        /// A null setter makes every Set method throw ECObjectsException.ReadOnly.
        /// </summary>
        SetDelegate m_setDelegate;
        /// <summary>
        /// When present, this delegate alone decides validity in the Try methods, and IsNull is
        /// bypassed.
        /// </summary>
        TryValueDelegate m_tryValueDelegate;

        /// <summary>
        /// Delegate to get a 64 bit integer value from instance and property data.
        /// </summary>
        /// <param name="instanceData">The instance data.</param>
        /// <param name="propertyData">The property data.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        /// <param name="propVal">The IECPropertyValue.</param>
        /// <returns>An long value.</returns>
        public delegate long ValueDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);

        /// <summary>
        /// Delegate to get a 64 bit integer value from instance and property data and
        /// indicates whether the returned value is a valid value.
        /// </summary>
        /// <param name="instanceData">The instance data.</param>
        /// <param name="propertyData">The property data.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        /// <param name="propVal">The IECPropertyValue.</param>
        /// <param name="longValue">The valid long value, if one exists.</param>
        /// <returns><c>true</c> if the value exists, otherwise <c>false</c>.</returns>
        public delegate bool TryValueDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out long longValue);

        /// <summary>
        /// Delegate to set a 64 bit integer value to the instance and property data.
        /// </summary>
        /// <param name="instanceData">The instance data.</param>
        /// <param name="propertyData">The property data.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        /// <param name="propVal">The IECPropertyValue.</param>
        /// <param name="value">The new long value.</param>
        public delegate void SetDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, long value);

        /// <summary>
        /// Initializes a new instance of the <see cref="LightweightInt64Type"/> class.
        /// </summary>
        /// <param name="valueDelegate">The value delegate.</param>
        /// <param name="setDelegate">The set delegate - Can be <c>null</c> (ReadOnly)</param>
        public LightweightInt64Type (ValueDelegate valueDelegate, SetDelegate setDelegate)
            : base ("long")
            {
            m_valueDelegate = valueDelegate;
            m_setDelegate = setDelegate;
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="LightweightInt64Type"/> class.
        /// </summary>
        /// <param name="valueDelegate">The value delegate.</param>
        /// <param name="setDelegate">The set delegate - Can be <c>null</c> (ReadOnly)</param>
        /// <param name="tryValueDelegate">The delegate that determines the validity of the value - Can be <c>null</c>, in which case the result of the callback will be considered as a valid long.</param>
        public LightweightInt64Type (ValueDelegate valueDelegate, SetDelegate setDelegate, TryValueDelegate tryValueDelegate)
            : base ("long")
            {
            m_valueDelegate = valueDelegate;
            m_setDelegate = setDelegate;
            m_tryValueDelegate = tryValueDelegate;
            }

        #region ECType overrides
        /// <summary>
        /// Gets the CLR type that natively represents an IECPropertyValue of this type.
        /// </summary>
        /// <value>The native CLR type.</value>
        public override Type NativeCLRType
            {
            get { return typeof (long); }
            }
        #endregion

        #region IECType long Get methods
        /// <summary>
        /// Gets the string value of a given IECPropertyValue of the type long
        /// with the given a container instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <returns>The value as string.</returns>
        public override string GetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // Uses the current-culture ToString.
            return m_valueDelegate (instanceData, propertyData, arrayIndex, propVal).ToString ();
            }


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
        public override bool TryGetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
            {
            // The try delegate takes priority over IsNull, the same as for the int type.
            if (null != m_tryValueDelegate)
                {
                long val;
                if (m_tryValueDelegate (instanceData, propertyData, arrayIndex, propVal, out val))
                    {
                    stringValue = val.ToString ();
                    return true;
                    }
                else
                    {
                    stringValue = null;
                    return false;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                stringValue = m_valueDelegate (instanceData, propertyData, arrayIndex, propVal).ToString ();
                return true;
                }
            else
                {
                stringValue = null;
                return false;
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
        /// <returns>A 32 bit integer.</returns>
        public override int GetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // The unchecked cast keeps only the low 32 bits, so values outside the int range wrap;
            // for example 4294967297 becomes 1.
            return (int) m_valueDelegate (instanceData, propertyData, arrayIndex, propVal);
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
        public override bool TryGetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out int intValue)
            {
            if (null != m_tryValueDelegate)
                {
                long val;
                if (m_tryValueDelegate (instanceData, propertyData, arrayIndex, propVal, out val))
                    {
                    // The cast wraps the same way as GetIntValue, so success does not mean the
                    // value fits in an int.
                    intValue = (int) val;
                    return true;
                    }
                else
                    {
                    intValue = 0;
                    return false;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                // Wraps outside the int range, as above.
                intValue = (int) m_valueDelegate (instanceData, propertyData, arrayIndex, propVal);
                return true;
                }
            else
                {
                intValue = 0;
                return false;
                }
            }

        /// <summary>
        /// Gets the native value of a given IECPropertyValue as double with the
        /// given a container instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <returns>The value as double.</returns>
        public override double GetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // Longs beyond 2^53 lose precision when widened to double; for example
            // 9007199254740993 becomes 9007199254740992.
            return m_valueDelegate (instanceData, propertyData, arrayIndex, propVal);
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
        public override bool TryGetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out double doubleValue)
            {
            if (null != m_tryValueDelegate)
                {
                long val;
                if (m_tryValueDelegate (instanceData, propertyData, arrayIndex, propVal, out val))
                    {
                    // Same precision limit beyond 2^53 as GetDoubleValue.
                    doubleValue = val;
                    return true;
                    }
                else
                    {
                    doubleValue = 0;
                    return false;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                doubleValue = m_valueDelegate (instanceData, propertyData, arrayIndex, propVal);
                return true;
                }
            else
                {
                doubleValue = 0;
                return false;
                }
            }

        /// <summary>
        /// Gets the native value of a given IECPropertyValue as object with the
        /// given a container instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <returns>The native value.</returns>
        public override object GetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // Boxed as Int64, matching NativeCLRType.
            return m_valueDelegate (instanceData, propertyData, arrayIndex, propVal);
            }

        /// <summary>
        /// Tries to get the native value of an IECPropertyValue with the given a
        /// container instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="objectValue">On success contains the native value.</param>
        /// <returns><c>true</c> on success, where <c>objectValue</c> is valid; <c>false</c> on
        /// failure due to e. g. the property value being null.</returns>
        public override bool TryGetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out object objectValue)
            {
            if (null != m_tryValueDelegate)
                {
                long val;
                if (m_tryValueDelegate (instanceData, propertyData, arrayIndex, propVal, out val))
                    {
                    objectValue = val;
                    return true;
                    }
                else
                    {
                    objectValue = null;
                    return false;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                objectValue = m_valueDelegate (instanceData, propertyData, arrayIndex, propVal);
                return true;
                }
            else
                {
                objectValue = null;
                return false;
                }
            }
        #endregion

        #region IECType long Set methods

        /// <summary>
        /// Sets an IECPropertyValue of String type with the given a container
        /// instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="value">A string containing the value.</param>
        public override void SetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);

            // Parsed as a 64-bit value, so text beyond the int range is accepted here.
            long longValue = ECObjects.StringToInt64 (value);
            propVal.Validate (longValue);
            m_setDelegate (instanceData, propertyData, arrayIndex, propVal, longValue);
            }

        /// <summary>
        /// Sets an IECPropertyValue of int type with the given a container
        /// instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="value">A 32 bit integer.</param>
        public override void SetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, int value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);

            // Widening from int to long is exact, and the value is validated in long form so the
            // validator sees the native type.
            long longValue = (long)value;
            propVal.Validate (longValue);
            m_setDelegate (instanceData, propertyData, arrayIndex, propVal, longValue);
            }

        /// <summary>
        /// Sets an IECPropertyValue of double type with the given a container
        /// instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="value">A double.</param>
        public override void SetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, double value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);

            // The cast truncates the fraction, for example 3.7 becomes 3; a double outside the
            // long range gives an unspecified result in unchecked context.
            long longValue = (long)value;
            propVal.Validate (longValue);
            m_setDelegate (instanceData, propertyData, arrayIndex, propVal, longValue);
            }

        /// <summary>
        /// Sets an IECPropertyValue of native type with the given a container
        /// instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="value">A 64 bit integer.</param>
        public override void SetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, object value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);

            // The unboxing cast to long throws InvalidCastException unless the value is a boxed
            // Int64, so a boxed int fails even though it passed validation.
            propVal.Validate (value);
            m_setDelegate (instanceData, propertyData, arrayIndex, propVal, (long) value);
            }
        #endregion
        }

    /// <summary>
    /// An LightweightPrimitiveType that represents a 64 bit floating point number
    /// </summary>
    public class LightweightDoubleType : LightweightPrimitiveType
        {
        /// <summary>
        /// The value delegate is used without a null check.
        /// </summary>
        ValueDelegate m_valueDelegate;
        /// <summary>
        /// A null setter makes the type read-only.
        /// </summary>
        SetDelegate m_setDelegate;
        /// <summary>
        /// When set, this delegate decides validity in the Try methods instead of IsNull.
        /// </summary>
        TryValueDelegate m_tryValueDelegate;

        /// <summary>
        /// Delegate to get a double value from instance and property data.
        /// </summary>
        /// <param name="instanceData">The instance data.</param>
        /// <param name="propertyData">The property data.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        /// <param name="propVal">The IECPropertyValue.</param>
        /// <returns>An double value.</returns>
        public delegate double ValueDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);

        /// <summary>
        /// Delegate to get a double value from instance and property data and
        /// indicates whether the returned value is a valid value.
        /// </summary>
        /// <param name="instanceData">The instance data.</param>
        /// <param name="propertyData">The property data.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        /// <param name="propVal">The IECPropertyValue.</param>
        /// <param name="doubleValue">The valid double value, if one exists.</param>
        /// <returns><c>true</c> if the value exists, otherwise <c>false</c>.</returns>
        public delegate bool TryValueDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out double doubleValue);

        /// <summary>
        /// Delegate to set a double value to the instance and property data.
        /// </summary>
        /// <param name="instanceData">The instance data.</param>
        /// <param name="propertyData">The property data.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        /// <param name="propVal">The IECPropertyValue.</param>
        /// <param name="value">The new double value.</param>
        public delegate void SetDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, double value);

        /// <summary>
        /// Initializes a new instance of the <see cref="LightweightDoubleType"/> class.
        /// </summary>
        /// <param name="valueDelegate">The value delegate.</param>
        /// <param name="setDelegate">The set delegate - Can be <c>null</c> (ReadOnly)</param>
        public LightweightDoubleType (ValueDelegate valueDelegate, SetDelegate setDelegate)
            : base ("double")
            {
            m_valueDelegate = valueDelegate;
            m_setDelegate = setDelegate;
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="LightweightDoubleType"/> class.
        /// </summary>
        /// <param name="valueDelegate">The value delegate.</param>
        /// <param name="setDelegate">The set delegate - Can be <c>null</c> (ReadOnly)</param>
        /// <param name="tryValueDelegate">The delegate that determines the validity of the value - Can be <c>null</c>, in which case the result of the callback will be considered as a valid double.</param>
        public LightweightDoubleType (ValueDelegate valueDelegate, SetDelegate setDelegate, TryValueDelegate tryValueDelegate)
            : base ("double")
            {
            m_valueDelegate = valueDelegate;
            m_setDelegate = setDelegate;
            m_tryValueDelegate = tryValueDelegate;
            }

        #region ECType overrides

        /// <summary>
        /// Gets the CLR type that natively represents an IECPropertyValue of this type.
        /// </summary>
        /// <value>The native CLR type.</value>
        public override Type NativeCLRType
            {
            get { return typeof (double); }
            }
        #endregion

        #region IECType double Get methods
        /// <summary>
        /// Gets the string value of a given IECPropertyValue of the type doubleType
        /// with the given a container instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <returns>The value as string.</returns>
        public override string GetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // The current culture formats this text, so the decimal separator may be a comma;
            // persisted text goes through GetXmlStringValue instead.
            return m_valueDelegate (instanceData, propertyData, arrayIndex, propVal).ToString ();
            }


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
        public override bool TryGetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
            {
            if (null != m_tryValueDelegate)
                {
                double val;
                if (m_tryValueDelegate (instanceData, propertyData, arrayIndex, propVal, out val))
                    {
                    // Current-culture text, the same as GetStringValue.
                    stringValue = val.ToString ();
                    return true;
                    }
                else
                    {
                    stringValue = null;
                    return false;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                stringValue = m_valueDelegate (instanceData, propertyData, arrayIndex, propVal).ToString ();
                return true;
                }
            else
                {
                stringValue = null;
                return false;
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
        /// <returns>A 32 bit integer.</returns>
        public override int GetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // The cast truncates toward zero; NaN or values outside the int range give an
            // unspecified result in unchecked context.
            return (int) m_valueDelegate (instanceData, propertyData, arrayIndex, propVal);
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
        public override bool TryGetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out int intValue)
            {
            if (null != m_tryValueDelegate)
                {
                double val;
                if (m_tryValueDelegate (instanceData, propertyData, arrayIndex, propVal, out val))
                    {
                    // Truncates like GetIntValue, so 1.9 gives 1 and the method still returns
                    // true.
                    intValue = (int) val;
                    return true;
                    }
                else
                    {
                    intValue = 0;
                    return false;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                intValue = (int) m_valueDelegate (instanceData, propertyData, arrayIndex, propVal);
                return true;
                }
            else
                {
                intValue = 0;
                return false;
                }
            }
        /// <summary>
        /// Gets the native value of a given IECPropertyValue as double with the
        /// given a container instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <returns>The value as double.</returns>
        public override double GetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            return m_valueDelegate (instanceData, propertyData, arrayIndex, propVal);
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
        public override bool TryGetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out double doubleValue)
            {
            // The try delegate writes the out value directly, so whatever it leaves there on
            // failure reaches the caller; the other Try methods reset the value themselves.
            if (null != m_tryValueDelegate)
                return m_tryValueDelegate (instanceData, propertyData, arrayIndex, propVal, out doubleValue);
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                doubleValue = m_valueDelegate (instanceData, propertyData, arrayIndex, propVal);
                return true;
                }
            else
                {
                doubleValue = 0;
                return false;
                }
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
        public override string GetXmlStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // The "r" round-trip format with invariant info keeps the text independent of culture
            // and parses back to the same double, for example 0.1 gives "0.1" and not a 17-digit
            // form.
            return GetDoubleValue (instanceData, propertyData, arrayIndex, propVal).ToString ("r", System.Globalization.NumberFormatInfo.InvariantInfo);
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
        public override bool TryGetXmlStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
            {
            double val;
            // Goes through TryGetDoubleValue so that null handling and the try delegate apply the
            // same way to the XML text.
            if (TryGetDoubleValue (instanceData, propertyData, arrayIndex, propVal, out val))
                {
                stringValue = val.ToString ("r", System.Globalization.NumberFormatInfo.InvariantInfo);
                return true;
                }
            else
                {
                stringValue = null;
                return false;
                }
            }

        /// <summary>
        /// Gets the native value of a given IECPropertyValue as object with the
        /// given a container instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <returns>The native value.</returns>
        public override object GetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            return m_valueDelegate (instanceData, propertyData, arrayIndex, propVal);
            }

        /// <summary>
        /// Tries to get the native value of an IECPropertyValue with the given a
        /// container instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="objectValue">On success contains the native value.</param>
        /// <returns><c>true</c> on success, where <c>objectValue</c> is valid; <c>false</c> on
        /// failure due to e. g. the property value being null.</returns>
        public override bool TryGetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out object objectValue)
            {
            if (null != m_tryValueDelegate)
                {
                double val;
                if (m_tryValueDelegate (instanceData, propertyData, arrayIndex, propVal, out val))
                    {
                    objectValue = val;
                    return true;
                    }
                else
                    {
                    objectValue = null;
                    return false;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                // The cast has no effect on the already-double result; the value is boxed as
                // Double.
                objectValue = (double)m_valueDelegate (instanceData, propertyData, arrayIndex, propVal);
                return true;
                }
            else
                {
                objectValue = null;
                return false;
                }
            }
        #endregion

        #region IECType double Set methods
        /// <summary>
        /// Sets an IECPropertyValue of String type with the given a container
        /// instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="value">A string containing the value.</param>
        public override void SetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);

            // Whether this parse uses the invariant culture, to match the XML getter, depends on
            // StringToDouble.
            double doubleValue = ECObjects.StringToDouble (value);
            propVal.Validate (doubleValue);
            m_setDelegate (instanceData, propertyData, arrayIndex, propVal, doubleValue);
            }

        /// <summary>
        /// Sets an IECPropertyValue of int type with the given a container
        /// instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="value">A 32 bit integer.</param>
        public override void SetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, int value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);

            // Every int converts to a double exactly.
            double doubleValue = value;
            propVal.Validate (doubleValue);
            m_setDelegate (instanceData, propertyData, arrayIndex, propVal, doubleValue);
            }

        /// <summary>
        /// Sets an IECPropertyValue of double type with the given a container
        /// instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="value">A double.</param>
        public override void SetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, double value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);

            propVal.Validate (value);
            m_setDelegate (instanceData, propertyData, arrayIndex, propVal, value);
            }

        /// <summary>
        /// Sets the native value of a given IECPropertyValue as object with the
        /// given a container instance, property data and propval as context.
        /// </summary>
        /// <param name="instanceData">An instance data object created by an accompanying class supplier.</param>
        /// <param name="propertyData">A property data object created by an accompanying class supplier.</param>
        /// <param name="arrayIndex">The index of an array member, if applicable</param>
        /// <param name="propVal">An IECPropertyValue object instance that may provide context for the method invocation.</param>
        /// <param name="value">A double.</param>
        public override void SetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, object value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);

            // The unboxing cast throws InvalidCastException unless the value is a boxed Double; a
            // boxed int or long fails after it has passed validation.
            propVal.Validate (value);
            m_setDelegate (instanceData, propertyData, arrayIndex, propVal, (double) value);
            }
        #endregion
        }
    }
