/*
 * Backs a date-time property with caller-supplied delegates and presents the value in three forms:
 * the invariant "s" pattern for strings, the raw tick count for XML, and the DateTime itself as
 * the native value. Integer and double conversions throw CantConvert in both directions. Writes
 * parse the incoming form into a DateTime, validate it through propVal and pass it to the setter
 * by ref, and SetXmlStringValue reaches the setter through SetNativeValue. A missing setter makes
 * every write throw ReadOnly, and an optional try-delegate replaces the IsNull check in the Try
 * methods.
 */
using System;
using System.Globalization;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Lightweight
{
    public class LightweightDateTimeType : LightweightPrimitiveType
    {
        /// <summary>
        /// Returns the date through an out parameter; DateTime is a value type, so the value handed
        /// back can never be null.
        /// </summary>
        public delegate void ValueDelegate (out DateTime date, object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);
        public delegate void SetDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, ref DateTime value);
        public delegate bool TryValueDelegate (out DateTime actualValue, object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);

        #region Members

        private ValueDelegate    m_valueDelegate;
        private SetDelegate      m_setDelegate;
        /// <summary>
        /// Left null by the two-argument constructor, which switches the Try methods to IsNull
        /// followed by m_valueDelegate.
        /// </summary>
        private TryValueDelegate m_tryValueDelegate;

        #endregion

        #region Public Methods

        public LightweightDateTimeType (ValueDelegate valueDelegate, SetDelegate setDelegate) : base("dateTime")
            {
            m_valueDelegate    = valueDelegate;
            m_setDelegate      = setDelegate;
            }

        public LightweightDateTimeType (ValueDelegate valueDelegate, SetDelegate setDelegate, TryValueDelegate tryValueDelegate) : base("dateTime")
            {
            m_valueDelegate    = valueDelegate;
            m_setDelegate      = setDelegate;
            m_tryValueDelegate = tryValueDelegate;
            }

        public override Type NativeCLRType
            { get { return typeof(System.DateTime); } }

        /// <summary>
        /// The "s" pattern with invariant culture writes yyyy-MM-ddTHH:mm:ss regardless of the
        /// current culture. It omits fractional seconds and any offset, so this form drops
        /// sub-second precision.
        /// </summary>
        public override string GetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            DateTime value;
            m_valueDelegate (out value, instanceData, propertyData, arrayIndex, propVal);
            return value.ToString ("s", DateTimeFormatInfo.InvariantInfo);
            }
            
        /// <summary>
        /// The XML form is the Ticks count written as a decimal integer, which keeps full
        /// 100-nanosecond precision and is read back by SetXmlStringValue. Ticks does not include
        /// the DateTime Kind, so Kind is not carried.
        /// </summary>
        public override string GetXmlStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            DateTime value;
            m_valueDelegate (out value, instanceData, propertyData, arrayIndex, propVal);
            return String.Format ("{0:g}", value.Ticks);
            }
            
        public override int GetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            throw new ECObjectsException.CantConvert ("date", "int");
            }
            
        public override double GetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            throw new ECObjectsException.CantConvert ("date", "double");
            }
            
        /// <summary>
        /// The DateTime is boxed into the returned object.
        /// </summary>
        public override object GetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            DateTime date;

            m_valueDelegate (out date, instanceData, propertyData, arrayIndex, propVal);
            
            return date;
            }

        /// <summary>
        /// When present, the try-delegate alone decides: on false the result is null and IsNull is
        /// not called. Formatting matches GetStringValue.
        /// </summary>
        public override bool TryGetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
            {
            if (null != m_tryValueDelegate)
                {
                DateTime value;
                if (m_tryValueDelegate(out value, instanceData, propertyData, arrayIndex, propVal))
                    {
                    stringValue = value.ToString ("s", DateTimeFormatInfo.InvariantInfo);
                    return true;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                DateTime value;
                m_valueDelegate(out value, instanceData, propertyData, arrayIndex, propVal);
                stringValue = value.ToString ("s", DateTimeFormatInfo.InvariantInfo);
                return true;
                }
            
            stringValue = null;
            return false;
            }
            
        /// <summary>
        /// Mirrors TryGetStringValue but yields the tick-count text, matching GetXmlStringValue, so
        /// both Try forms round-trip with their setters.
        /// </summary>
        public override bool TryGetXmlStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
            {
            if (null != m_tryValueDelegate)
                {
                DateTime value;
                if (m_tryValueDelegate(out value, instanceData, propertyData, arrayIndex, propVal))
                    {
                    stringValue = String.Format ("{0:g}", value.Ticks);
                    return true;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                DateTime value;
                m_valueDelegate(out value, instanceData, propertyData, arrayIndex, propVal);
                stringValue = String.Format ("{0:g}", value.Ticks);
                return true;
                }
            
            stringValue = null;
            return false;
            }
            
        public override bool TryGetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out object objectValue)
            {
            if (null != m_tryValueDelegate)
                {
                DateTime value;
                if (m_tryValueDelegate(out value, instanceData, propertyData, arrayIndex, propVal))
                    {
                    objectValue = (object)value;
                    return true;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                DateTime value;
                m_valueDelegate(out value, instanceData, propertyData, arrayIndex, propVal);
                objectValue = (object)value;
                return true;
                }
            
            objectValue = null;
            return false;
            }

        /// <summary>
        /// Parsing is left to ECObjects.StringToDateTime, and validation then sees the parsed
        /// DateTime rather than the input text.
        /// </summary>
        public override void SetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);
                    
            DateTime date;
            ECObjects.StringToDateTime (out date, value);
            propVal.Validate (date);
            m_setDelegate(instanceData, propertyData, arrayIndex, propVal, ref date);
            }

        /// <summary>
        /// The setter check comes before the conversion refusal, so a read-only property reports
        /// ReadOnly instead of CantConvert.
        /// </summary>
        public override void SetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, int value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);

            throw new ECObjectsException.CantConvert ("int", "date");
            }
            
        public override void SetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, double value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);

            throw new ECObjectsException.CantConvert ("double", "date");
            }
            
        /// <summary>
        /// This ReadOnly check repeats the one in SetNativeValue so that a read-only property fails
        /// before the text is parsed.
        /// </summary>
        public override void SetXmlStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);
                
            // The text is read as a tick count, the inverse of GetXmlStringValue. The
            // DateTime(long) constructor throws ArgumentOutOfRangeException for counts outside
            // DateTime's range, and the result has Kind Unspecified.
            DateTime date = new DateTime (ECObjects.StringToInt64 (value));
            // Going through SetNativeValue means XML input gets the same validation and setter
            // call as native input.
            SetNativeValue (instanceData, propertyData, arrayIndex, propVal, date);
            }

        public override void SetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, object value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);

            // Validation sees the untouched object. The unboxing cast then throws
            // InvalidCastException for anything other than a boxed DateTime, and
            // NullReferenceException for null.
            propVal.Validate (value);
            DateTime date = (DateTime)value;
            // The setter receives a reference to this local copy.
            m_setDelegate(instanceData, propertyData, arrayIndex, propVal, ref date);
            }
            
        #endregion
        }
    }
