/*
 * Builds an EC lightweight primitive type whose reads and writes are handed to caller-supplied
 * delegates instead of stored data. Every typed getter calls the value delegate and converts its
 * object result. Every Try getter calls the try delegate and converts only when it succeeds. Every
 * setter boxes its argument and passes it to the set delegate. The CLR type reported to callers is
 * whatever was supplied at construction, and nothing checks that the delegates produce values of
 * that type.
 */
using System;
using System.Globalization;

using Bentley.Exceptions;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Lightweight;

namespace Bentley.EC.Presentation.Content
    {
    /// <summary>
    /// A LightweightPrimtiiveType that customzied the getters and setters.
    /// </summary>
    internal class LightweightCustomPrimitiveType : LightweightPrimitiveType
        {
        /// <summary>
        /// The three delegate shapes take the same four arguments the base getters and setters
        /// receive, and each override forwards them unchanged, so a delegate sees exactly the
        /// instance data, property data and array index the lightweight framework supplied.
        /// </summary>
        public delegate object ValueDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);
        public delegate bool TryValueDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out object actualValue);
        public delegate void SetDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, object value);

        /// <summary>
        /// These fields are only assigned in the constructor. A null set delegate makes the type
        /// read-only: every setter checks it and throws ECObjectsException.ReadOnly for the
        /// property value.
        /// </summary>
        private ValueDelegate m_valueDelegate;
        private SetDelegate m_setDelegate;
        private TryValueDelegate m_tryValueDelegate;
        private Type m_clrType;
        
        /// <summary>
        /// Constructs a new LightweightCustomPrimitiveType based on handling delegates, allowing the 
        /// appearnace of PrimitiveType. 
        /// </summary>
        /// <param name="valueDelegate"></param>
        /// <param name="tryValueDelegate"></param>
        /// <param name="setDelegate"></param>
        /// <param name="typeName"></param>
        /// <param name="nativeCLRType"></param>
        public LightweightCustomPrimitiveType (ValueDelegate valueDelegate, SetDelegate setDelegate, TryValueDelegate tryValueDelegate, string typeName, Type nativeCLRType)
            : base (typeName)
            {
            // The constructor takes the set delegate second and the try delegate third, so
            // positional callers must match that order.
            m_valueDelegate = valueDelegate;
            m_setDelegate = setDelegate;
            m_tryValueDelegate = tryValueDelegate;
            m_clrType = nativeCLRType;
            }

        /// <summary>
        /// CLR type if the value being handle by this Lightweight primitive type.
        /// </summary>
        public override Type NativeCLRType
            {
            get
                {
                // Reported as given, not inferred from what the value delegate returns.
                return m_clrType;
                }
            }

        /// <inheritdoc/>
        public override String GetStringValue (Object instanceData, Object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // The delegate result is rendered with its own ToString, so a boxed double here
            // follows the current culture, while the numeric getters below convert with the
            // invariant culture.
            return m_valueDelegate (instanceData, propertyData, arrayIndex, propVal).ToString ();
            }

        /// <inheritdoc/>
        public override int GetIntValue (Object instanceData, Object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // Convert.ToInt32 accepts any IConvertible result: a string "42" gives 42, a double
            // 2.5 rounds to the even value 2, and a value outside the Int32 range throws
            // OverflowException.
            return Convert.ToInt32 (m_valueDelegate (instanceData, propertyData, arrayIndex, propVal), CultureInfo.InvariantCulture);
            }

        /// <inheritdoc/>
        public override double GetDoubleValue (Object instanceData, Object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // Strings are parsed with the invariant culture, so "1.5" yields 1.5 whatever the
            // current culture's decimal separator is.
            return Convert.ToDouble (m_valueDelegate (instanceData, propertyData, arrayIndex, propVal), CultureInfo.InvariantCulture);
            }

        /// <inheritdoc/>
        public override Object GetNativeValue (Object instanceData, Object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            return m_valueDelegate (instanceData, propertyData, arrayIndex, propVal);            
            }

        /// <inheritdoc/>
        public override Bentley.Geometry.Common.IGeometry GetGeometryValue (Object instanceData, Object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // The as cast yields null when the delegate returns something that is not geometry,
            // rather than throwing.
            return m_valueDelegate (instanceData, propertyData, arrayIndex, propVal) as Bentley.Geometry.Common.IGeometry;
            }

        /// <inheritdoc/>
        public override bool TryGetStringValue (Object instanceData, Object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
            {
            object result;
            // The try delegate decides success, and the result is converted only when it reports
            // true. On false the out value is set to its default, so callers always receive a
            // defined value.
            if (m_tryValueDelegate (instanceData, propertyData, arrayIndex, propVal, out result))
                {
                stringValue = result.ToString ();
                return true;
                }

            stringValue = null;
            return false;
            }

        /// <inheritdoc/>
        public override bool TryGetIntValue (Object instanceData, Object propertyData, int arrayIndex, IECPropertyValue propVal, out int intValue)
            {
            object result;
            if (m_tryValueDelegate (instanceData, propertyData, arrayIndex, propVal, out result))
                {
                // Same conversion as GetIntValue, so a delegate that succeeds with a result that
                // cannot be converted still throws here instead of returning false.
                intValue = Convert.ToInt32 (result, CultureInfo.InvariantCulture);
                return true;
                }

            intValue = 0;
            return false;
            }

        /// <inheritdoc/>
        public override bool TryGetDoubleValue (Object instanceData, Object propertyData, int arrayIndex, IECPropertyValue propVal, out double doubleValue)
            {
            object result;
            if (m_tryValueDelegate (instanceData, propertyData, arrayIndex, propVal, out result))
                {
                doubleValue = Convert.ToDouble (result, CultureInfo.InvariantCulture);
                return true;
                }

            doubleValue = 0;
            return false;
            }

        /// <inheritdoc/>
        public override bool TryGetNativeValue (Object instanceData, Object propertyData, int arrayIndex, IECPropertyValue propVal, out object objectValue)
            {
            if (m_tryValueDelegate (instanceData, propertyData, arrayIndex, propVal, out objectValue))
                return true;

            // Whatever the delegate wrote to the out value on failure is discarded and replaced
            // with null.
            objectValue = null;
            return false;
            }

        /// <inheritdoc/>
        public override bool TryGetGeometryValue (Object instanceData, Object propertyData, int arrayIndex, IECPropertyValue propVal, out Bentley.Geometry.Common.IGeometry geometryValue)
            {
            object result;
            if (m_tryValueDelegate (instanceData, propertyData, arrayIndex, propVal, out result))
                {
                // Unlike GetGeometryValue, this direct cast throws InvalidCastException when a
                // successful result is not geometry.
                geometryValue = (Bentley.Geometry.Common.IGeometry)result;
                return true;
                }

            geometryValue = null;
            return false;
            }
        #region setters

        /// <inheritdoc/>
        public override void SetStringValue (Object instanceData, Object propertyData, int arrayIndex, IECPropertyValue propVal, String value)
            {
            // Each setter follows the same pattern: the read-only check runs before the delegate,
            // and the typed value is boxed to object. The set delegate can therefore only tell
            // string, int, double, native and geometry writes apart by the runtime type of the
            // value.
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly(propVal);

            m_setDelegate (instanceData, propertyData, arrayIndex, propVal, value);
            }

        /// <inheritdoc/>
        public override void SetIntValue (Object instanceData, Object propertyData, int arrayIndex, IECPropertyValue propVal, int value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly(propVal);

            m_setDelegate (instanceData, propertyData, arrayIndex, propVal, value);
            }

        /// <inheritdoc/>
        public override void SetDoubleValue (Object instanceData, Object propertyData, int arrayIndex, IECPropertyValue propVal, double value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly(propVal);

            m_setDelegate (instanceData, propertyData, arrayIndex, propVal, value);
            }

        /// <inheritdoc/>
        public override void SetNativeValue (Object instanceData, Object propertyData, int arrayIndex, IECPropertyValue propVal, Object value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly(propVal);

            m_setDelegate (instanceData, propertyData, arrayIndex, propVal, value);
            }

        /// <inheritdoc/>
        public override void SetGeometryValue (Object instanceData, Object propertyData, int arrayIndex, IECPropertyValue propVal, Bentley.Geometry.Common.IGeometry value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly(propVal);

            m_setDelegate (instanceData, propertyData, arrayIndex, propVal, value);
            }
        #endregion
        }
    }
