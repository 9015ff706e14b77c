/*
 * Adapts a caller's byte-array storage to the property-type interface inherited from
 * LightweightPrimitiveType, routing every read and write to delegates supplied at construction
 * along with the instance data, property data, array index and property value the caller passes
 * in. Both the plain and XML string forms are Base64 text, and the native value is the byte[]
 * itself, while integer and double conversions throw CantConvert. A null setter makes the property
 * read-only, and the optional try-delegate, when present, replaces the IsNull check in the Try
 * methods.
 */
using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Lightweight
{
    public class LightweightBinaryType : LightweightPrimitiveType
    {
        /// <summary>
        /// The read delegate hands the bytes back through an out parameter rather than a return
        /// value; a null array is formatted as an empty string by the string getters.
        /// </summary>
        public delegate void ValueDelegate (out byte[] binaryValue, object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);
        public delegate void SetDelegate (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, ref byte[] value);
        /// <summary>
        /// Returning false means no value, and the Try methods then report failure without calling
        /// the plain read delegate.
        /// </summary>
        public delegate bool TryValueDelegate (out byte[] actualValue, object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);

        ValueDelegate     m_valueDelegate;
        SetDelegate       m_setDelegate;
        /// <summary>
        /// Stays null when the two-argument constructor is used, which makes TryGetStringValue and
        /// TryGetNativeValue fall back to IsNull followed by m_valueDelegate.
        /// </summary>
        TryValueDelegate  m_tryValueDelegate;

        public LightweightBinaryType (ValueDelegate valueDelegate, SetDelegate setDelegate) : base ("binary")
            {
            m_valueDelegate     = valueDelegate;
            m_setDelegate       = setDelegate;
            }

        public LightweightBinaryType (ValueDelegate valueDelegate, SetDelegate setDelegate, TryValueDelegate tryValueDelegate) : base ("binary")
            {
            m_valueDelegate    = valueDelegate;
            m_setDelegate      = setDelegate;
            m_tryValueDelegate = tryValueDelegate;
            }

        public override Type NativeCLRType
            { get { return typeof(byte[]); } }

        /// <summary>
        /// A null array and a zero-length array both read as an empty string; the bytes 1, 2, 3
        /// read as "AQID".
        /// </summary>
        string FormatBinaryAsString (byte[] binaryValue)
            {
            if (null == binaryValue)
                return String.Empty;
            
            return System.Convert.ToBase64String (binaryValue);
            }

        public override string GetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            byte[] value;
            m_valueDelegate (out value, instanceData, propertyData, arrayIndex, propVal);
            return FormatBinaryAsString (value);
            }
            
        /// <summary>
        /// The XML form is the same Base64 text as the plain string form.
        /// </summary>
        public override string GetXmlStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            return GetStringValue (instanceData, propertyData, arrayIndex, propVal);
            }
            
        public override int GetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            throw new ECObjectsException.CantConvert ("binary", "int");
            }
            
        public override double GetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            throw new ECObjectsException.CantConvert ("binary", "double");
            }
            
        /// <summary>
        /// Returns the array the delegate produced, possibly null, with no formatting.
        /// </summary>
        public override object GetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            byte[] value;

            m_valueDelegate (out value, instanceData, propertyData, arrayIndex, propVal);
            
            return value;
            }

        /// <summary>
        /// When a try-delegate exists, its result alone decides success and IsNull is not
        /// consulted; otherwise IsNull gates the plain read. Both failure paths fall through to the
        /// null, false return at the end.
        /// </summary>
        public override bool TryGetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
            {
            if (null != m_tryValueDelegate)
                {
                byte[] value;
                if (m_tryValueDelegate(out value, instanceData, propertyData, arrayIndex, propVal))
                    {
                    stringValue = FormatBinaryAsString (value);
                    return true;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                byte[] value;
                m_valueDelegate(out value, instanceData, propertyData, arrayIndex, propVal);
                stringValue = FormatBinaryAsString (value);
                return true;
                }
            
            stringValue = null;
            return false;
            }
            
        public override bool TryGetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out object objectValue)
            {
            if (null != m_tryValueDelegate)
                {
                byte[] value;
                if (m_tryValueDelegate(out value, instanceData, propertyData, arrayIndex, propVal))
                    {
                    objectValue = (object)value;
                    return true;
                    }
                }
            else if (!IsNull (instanceData, propertyData, arrayIndex, propVal))
                {
                byte[] value;
                m_valueDelegate(out value, instanceData, propertyData, arrayIndex, propVal);
                objectValue = (object)value;
                return true;
                }
            
            objectValue = null;
            return false;
            }

        /// <summary>
        /// The read-only check comes first, so a property without a setter throws ReadOnly before
        /// the text is validated or decoded.
        /// </summary>
        public override void SetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);
                    
            // Validation sees the raw Base64 text, not the decoded bytes.
            propVal.Validate (value);

            // Empty input is a no-op: the setter is not called, so the stored bytes stay as they
            // were rather than being cleared.
            if (0 == value.Length)
                return;

            // Convert.FromBase64String throws FormatException for text that is not valid Base64;
            // "AQID" decodes to the three bytes 1, 2, 3.
            byte[] binaryValue = System.Convert.FromBase64String (value);
            m_setDelegate(instanceData, propertyData, arrayIndex, propVal, ref binaryValue);
            }

        /// <summary>
        /// Checking the setter before refusing the conversion makes a read-only property report
        /// ReadOnly rather than CantConvert.
        /// </summary>
        public override void SetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, int value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);

            throw new ECObjectsException.CantConvert ("int", "binary");
            }
            
        public override void SetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, double value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);

            throw new ECObjectsException.CantConvert ("double", "binary");
            }
            
            
        /// <summary>
        /// XML input follows the same Base64 rules, including the empty-string no-op.
        /// </summary>
        public override void SetXmlStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
            {
            SetStringValue (instanceData, propertyData, arrayIndex, propVal, value);
            }
            
        public override void SetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, object value)
            {
            if (null == m_setDelegate)
                throw new ECObjectsException.ReadOnly (propVal);

            propVal.Validate (value);

            // The as cast yields null for any object that is not a byte[], and the setter then
            // receives that null; no empty-input shortcut applies on this path.
            byte[] binaryValue = value as byte[];
            m_setDelegate(instanceData, propertyData, arrayIndex, propVal, ref binaryValue);
            }
        }
    }
