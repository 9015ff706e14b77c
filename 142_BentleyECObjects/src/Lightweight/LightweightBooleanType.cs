/*
 * Exposes a caller's boolean storage through the LightweightPrimitiveType interface, reading and
 * writing only through delegates given at construction. Reads turn the bool into "True"/"False"
 * via bool.ToString, into 1 and 0, or into 1.0 and 0.0. Writes map any nonzero number to true,
 * parse strings with ECObjects.StringToBoolean, and pass the converted bool to propVal.Validate
 * before calling the setter. Every setter first throws ReadOnly when no set delegate was supplied,
 * and each Try method prefers the optional try-delegate over the IsNull check.
 */
using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Lightweight
{
    public class LightweightBooleanType : LightweightPrimitiveType
    {
        /// <summary>
        /// Unlike the binary and date types, the read delegate returns the value directly rather
        /// than through an out parameter.
        /// </summary>
        public delegate bool ValueDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);
        public delegate void SetDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, bool value);
        public delegate bool TryValueDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out bool actualValue);

        ValueDelegate     m_valueDelegate;
        SetDelegate       m_setDelegate;
        /// <summary>
        /// Null with the two-argument constructor; each Try method then calls IsNull first and
        /// reads through m_valueDelegate only when a value is present.
        /// </summary>
        TryValueDelegate  m_tryValueDelegate;

        public LightweightBooleanType (ValueDelegate valueDelegate, SetDelegate setDelegate) : base ("boolean")
            {
            m_valueDelegate     = valueDelegate;
            m_setDelegate       = setDelegate;
            }

        public LightweightBooleanType (ValueDelegate valueDelegate, SetDelegate setDelegate, TryValueDelegate tryValueDelegate) : base ("boolean")
            {
            m_valueDelegate    = valueDelegate;
            m_setDelegate      = setDelegate;
            m_tryValueDelegate = tryValueDelegate;
            }

        public override Type NativeCLRType
            { get { return typeof(System.Boolean); } }

        /// <summary>
        /// bool.ToString yields "True" or "False", each with a capital first letter.
        /// </summary>
        public override string GetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            return m_valueDelegate (instanceData, propertyData, arrayIndex, propVal).ToString();
            }
            
        /// <summary>
        /// Collapses to exactly 0 or 1, so a value stored through SetIntValue(5) reads back as 1.
        /// </summary>
        public override int GetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            if (!m_valueDelegate(instanceData, propertyData, arrayIndex, propVal))
                return 0;

            return 1;
            }
            
        public override double GetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            if (!m_valueDelegate(instanceData, propertyData, arrayIndex, propVal))
                return 0.0;

            return 1.0;
            }

        public override object GetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            return m_valueDelegate(instanceData, propertyData, arrayIndex, propVal);
            }

        /// <summary>
        /// The try-delegate, when present, is the sole source: if it returns false, the method
        /// returns false with a null string and IsNull is never called.
        /// </summary>
        public override bool TryGetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
            {
            if (null != m_tryValueDelegate)
                {
                bool boolValue;
                if (m_tryValueDelegate(instanceData, propertyData, arrayIndex, propVal, out boolValue))
                    {
                    stringValue = boolValue.ToString();
                    return true;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                stringValue = m_valueDelegate(instanceData, propertyData, arrayIndex, propVal).ToString();
                return true;
                }
            
            stringValue = null;
            return false;
            }

        /// <summary>
        /// Uses the same branching as TryGetStringValue. On failure intValue is 0, which is also
        /// the reading of false, so only the return value tells the two apart.
        /// </summary>
        public override bool TryGetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out int intValue)
            {
            if (null != m_tryValueDelegate)
                {
                bool boolValue;
                if (m_tryValueDelegate(instanceData, propertyData, arrayIndex, propVal, out boolValue))
                    {
                    intValue = boolValue ? 1 : 0;
                    return true;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                intValue = m_valueDelegate(instanceData, propertyData, arrayIndex, propVal) ? 1 : 0;
                return true;
                }
            
            intValue = 0;
            return false;
            }
            
        /// <summary>
        /// On failure doubleValue is 0.0, the same as the reading of false, so the return value
        /// must be checked.
        /// </summary>
        public override bool TryGetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out double doubleValue)
            {
            if (null != m_tryValueDelegate)
                {
                bool boolValue;
                if (m_tryValueDelegate(instanceData, propertyData, arrayIndex, propVal, out boolValue))
                    {
                    doubleValue = boolValue ? 1.0 : 0.0;
                    return true;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                doubleValue = m_valueDelegate(instanceData, propertyData, arrayIndex, propVal) ? 1.0 : 0.0;
                return true;
                }
            
            doubleValue = 0.0;
            return false;
            }

        /// <summary>
        /// The bool is boxed into the object result on both success paths.
        /// </summary>
        public override bool TryGetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out object objectValue)
            {
            if (null != m_tryValueDelegate)
                {
                bool boolValue;
                if (m_tryValueDelegate(instanceData, propertyData, arrayIndex, propVal, out boolValue))
                    {
                    objectValue = (object)boolValue;
                    return true;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                objectValue = (object)m_valueDelegate (instanceData, propertyData, arrayIndex, propVal);
                return true;
                }
            
            objectValue = null;
            return false;
            }

        /// <summary>
        /// Parsing happens before validation, so propVal.Validate receives the parsed bool, not the
        /// input text.
        /// </summary>
        public override void SetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);
                    
            bool boolValue = ECObjects.StringToBoolean (value);            
            propVal.Validate (boolValue);
            m_setDelegate(instanceData, propertyData, arrayIndex, propVal, boolValue);
            }

        /// <summary>
        /// Any nonzero int is true: 5 and -1 both store true, 0 stores false, and the original
        /// number is not kept.
        /// </summary>
        public override void SetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, int value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);
                    
            bool boolValue = (value != 0);
            propVal.Validate (boolValue);
            m_setDelegate(instanceData, propertyData, arrayIndex, propVal, boolValue);
            }
            
        /// <summary>
        /// The comparison is exact: -0.0 equals 0.0 and stores false, while 0.0001 and NaN (NaN !=
        /// 0.0 is true) both store true.
        /// </summary>
        public override void SetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, double value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);
                    
            bool boolValue = (value != 0.0);
            propVal.Validate (boolValue);
            m_setDelegate(instanceData, propertyData, arrayIndex, propVal, boolValue);
            }

        /// <summary>
        /// Validation sees the untouched object. The unboxing cast afterwards throws
        /// InvalidCastException for anything that is not a boxed bool, and NullReferenceException
        /// for null.
        /// </summary>
        public override void SetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, object value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);
                    
            propVal.Validate (value);

            m_setDelegate(instanceData, propertyData, arrayIndex, propVal, (bool)value);
            }
        }
    }
