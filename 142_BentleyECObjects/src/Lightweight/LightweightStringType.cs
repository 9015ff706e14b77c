/*
 * Exposes a string-typed primitive property whose storage lives outside this type and is reached
 * only through caller-supplied delegates. Each delegate receives the instance data, property data,
 * array index and property value. Getters call the value delegate and convert the returned text to
 * int or double through the ECObjects helpers. Setters turn ints and doubles into text, run
 * propVal.Validate, then pass the string to the set delegate. The Try getters use the optional try
 * delegate when one was given, and otherwise check IsNull before reading.
 */
using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Lightweight
{
    public class LightweightStringType : LightweightPrimitiveType
    {
        /// <summary>
        /// Every plain getter calls this delegate without a null check, so it must be supplied. The
        /// Try getters use it only when no try delegate exists.
        /// </summary>
        public delegate string ValueDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);
        public delegate void SetDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value);
        /// <summary>
        /// When supplied, this takes the place of both the IsNull check and the value delegate in
        /// all four Try getters.
        /// </summary>
        public delegate bool TryValueDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue);

        ValueDelegate     m_valueDelegate;
        TryValueDelegate  m_tryValueDelegate;
        /// <summary>
        /// A null set delegate makes every setter throw ReadOnly, which makes the property
        /// read-only.
        /// </summary>
        SetDelegate       m_setDelegate;

        /// <summary>
        /// Leaves m_tryValueDelegate null, so the Try getters fall back to IsNull followed by
        /// m_valueDelegate.
        /// </summary>
        public LightweightStringType (ValueDelegate valueDelegate, SetDelegate setDelegate) : base("string")
            {
            m_valueDelegate    = valueDelegate;
            m_setDelegate      = setDelegate;
            }

        public LightweightStringType (ValueDelegate valueDelegate, SetDelegate setDelegate, TryValueDelegate tryValueDelegate) : base("string")
            {
            m_valueDelegate    = valueDelegate;
            m_setDelegate      = setDelegate;
            m_tryValueDelegate = tryValueDelegate;
            }

        public override Type NativeCLRType
            { get { return typeof(String); } }

        public override string GetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            return m_valueDelegate (instanceData, propertyData, arrayIndex, propVal);
            }
            
        /// <summary>
        /// Parses whatever text the delegate returns. For example, SetIntValue(42) stores "42",
        /// which this reads back as 42 through StringToInt.
        /// </summary>
        public override int GetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            String outValue = m_valueDelegate(instanceData, propertyData, arrayIndex, propVal);
            return ECObjects.StringToInt (outValue);
            }
            
        public override double GetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            String outValue = m_valueDelegate(instanceData, propertyData, arrayIndex, propVal);
            return ECObjects.StringToDouble (outValue);
            }

        /// <summary>
        /// Returns the delegate's string unchanged, matching the String reported by NativeCLRType.
        /// </summary>
        public override object GetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            return m_valueDelegate(instanceData, propertyData, arrayIndex, propVal);
            }

        /// <summary>
        /// If a try delegate exists and returns false, control drops to the null/false return
        /// without consulting IsNull or the value delegate. Without a try delegate, IsNull gates
        /// the read, so a null value reports false instead of calling the value delegate.
        /// </summary>
        public override bool TryGetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
            {
            if (null != m_tryValueDelegate)
                {
                string strValue;
                if (m_tryValueDelegate(instanceData, propertyData, arrayIndex, propVal, out strValue))
                    {
                    stringValue = strValue;
                    return true;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                stringValue = m_valueDelegate(instanceData, propertyData, arrayIndex, propVal);
                return true;
                }
            
            // Reached when no value was found by either branch.
            stringValue = null;
            return false;
            }

        /// <summary>
        /// Uses the same branching as TryGetStringValue. Conversion happens only after a value is
        /// found, so a false result always leaves intValue at 0.
        /// </summary>
        public override bool TryGetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out int intValue)
            {
            if (null != m_tryValueDelegate)
                {
                string strValue;
                if (m_tryValueDelegate(instanceData, propertyData, arrayIndex, propVal, out strValue))
                    {
                    intValue = ECObjects.StringToInt (strValue);
                    return true;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                string strValue = m_valueDelegate(instanceData, propertyData, arrayIndex, propVal);
                intValue = ECObjects.StringToInt (strValue);
                return true;
                }
            
            intValue = 0;
            return false;
            }
            
        /// <summary>
        /// Uses the same branching as TryGetStringValue, with 0.0 as the result when no value is
        /// found.
        /// </summary>
        public override bool TryGetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out double doubleValue)
            {
            if (null != m_tryValueDelegate)
                {
                string strValue;
                if (m_tryValueDelegate(instanceData, propertyData, arrayIndex, propVal, out strValue))
                    {
                    doubleValue = ECObjects.StringToDouble (strValue);
                    return true;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                string strValue = m_valueDelegate(instanceData, propertyData, arrayIndex, propVal);
                doubleValue = ECObjects.StringToDouble (strValue);
                return true;
                }
            
            doubleValue = 0.0;
            return false;
            }

        /// <summary>
        /// Mirrors TryGetStringValue, except the found string is returned as an object.
        /// </summary>
        public override bool TryGetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out object objectValue)
            {
            if (null != m_tryValueDelegate)
                {
                string strValue;
                if (m_tryValueDelegate(instanceData, propertyData, arrayIndex, propVal, out strValue))
                    {
                    objectValue = strValue;
                    return true;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                objectValue = m_valueDelegate (instanceData, propertyData, arrayIndex, propVal);
                return true;
                }
            
            objectValue = null;
            return false;
            }

        /// <summary>
        /// The read-only check comes before Validate, so a read-only property throws ReadOnly even
        /// for a value that would fail validation. Validate always runs before the set delegate is
        /// called.
        /// </summary>
        public override void SetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);
                    
            propVal.Validate (value);
            m_setDelegate(instanceData, propertyData, arrayIndex, propVal, value);
            }

        public override void SetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, int value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);
                    
            // Storage holds only text, so the int is formatted first; 42 becomes "42". Validate
            // then sees the same string that will be stored.
            string strValue = value.ToString();
            propVal.Validate (strValue);
            m_setDelegate(instanceData, propertyData, arrayIndex, propVal, strValue);
            }
            
        public override void SetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, double value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);
                    
            // Formats with the invariant culture, so GetDoubleValue's StringToDouble parses the
            // text back regardless of the user's locale.
            string strValue = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Validates the formatted text rather than the double, so the check applies to exactly
            // what the delegate receives.
            propVal.Validate (strValue);
            m_setDelegate(instanceData, propertyData, arrayIndex, propVal, strValue);
            }

        public override void SetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, object value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);
                    
            // Validate receives the raw object before any cast.
            propVal.Validate (value);

            // A null value passes through the cast as a null string. A non-string object throws
            // InvalidCastException here, after Validate has already run.
            m_setDelegate(instanceData, propertyData, arrayIndex, propVal, (string)value);
            }
        }
    }
