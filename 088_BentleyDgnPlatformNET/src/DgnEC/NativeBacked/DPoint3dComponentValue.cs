/*
 * Presents one coordinate of a three-dimensional point property as its own double-valued property
 * value, letting callers address X, Y or Z alone. Reads fetch the whole point from the owning
 * DPoint3dPropertyValue and return the chosen coordinate. Writes fetch the point, replace the
 * chosen coordinate and assign the whole point back to the owner, which stores it and raises the
 * change notification. No value is held here: null and read-only state, property, instance and
 * container are all taken from the owner. The owner's string indexer creates these objects, one
 * per lookup.
 */
using System;

using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.Geometry;
using Bentley.Geometry.Common;

namespace Bentley.DgnPlatformNET.DgnEC.NativeBacked
    {
    using DPoint3d = Bentley.Geometry.DPoint3d;
    using DPoint2d = Bentley.Geometry.DPoint2d;
    internal class DPoint3dComponentValue : IECPropertyValue
        {
        /// <summary>
        /// 1, 2 and 3 select X, Y and Z. Any other index makes reads return 0, makes writes store
        /// the point unchanged, and makes AccessString return the owner's string alone.
        /// </summary>
        private int            m_componentIndex;
        /// <summary>
        /// Owning point value; the source and destination of every read and write.
        /// </summary>
        private DPoint3dPropertyValue   m_pointValue;

        internal DPoint3dComponentValue (DPoint3dPropertyValue pointValue, int componentIndex)
            {
            m_pointValue = pointValue;
            m_componentIndex = componentIndex;
            }

        #region IECPropertyValue interface

        public IECPropertyValue Clone (IECValueContainer container)
            {
            // Wraps the owner's clone for the given container with the same index, so edits to the
            // result reach the clone's owner.
            return new DPoint3dComponentValue ((m_pointValue.Clone (container) as DPoint3dPropertyValue), m_componentIndex);
            }

        public void Dump (System.IO.TextWriter output, string linePrefix)
            {
            }

        public void SetArrayIndex (int arrayIndex)
            {
            }

        public void SetToNull ()
            {
            }

        public bool TryGetDoubleValue (out double doubleValue)
            {
            // A null owner yields false and 0 rather than an exception.
            if (IsNull)
                {
                doubleValue = 0;         
                return false;
                }
            
            doubleValue = DoubleValue;
            return true;
            }

        public bool TryGetIntValue (out int intValue)
            {
            if (IsNull)
                {
                intValue = 0;
                return false;
                }

            double dValue = DoubleValue;
            // Only values that DoublePropertyValue accepts are cast, and the cast truncates toward
            // zero, so an accepted -4.7 gives -4.
            if (!DoublePropertyValue.CanConvertToInt (dValue))
                {
                intValue = 0;
                return false;
                }

            intValue = (int) dValue;
            return true;
            }

        public bool TryGetNativeValue (out object nativeValue)
            {
            if (IsNull)
                {
                nativeValue = null;
                return false;
                }
            
            // Boxes the coordinate as a double, consistent with Type being the double type.
            nativeValue = (System.Object)DoubleValue;      
            return true;
            }

        public bool TryGetStringValue (out string stringValue)
            {
            if (IsNull)
                {
                stringValue = null;
                return false;
                }

            double dValue = DoubleValue;
            // Uses the current culture's fixed-point format, so with two default decimals 12.3456
            // becomes "12.35" or "12,35".
            stringValue = dValue.ToString ("f");
            return true;
            }

        public void Validate (object value)
            {
            // The owner validates the whole point with the new coordinate in place, so an edit to
            // Z is checked by the same rules as setting the full point. The value must be a boxed
            // double.
            DPoint3d point = (DPoint3d) m_pointValue.NativeValue;
            switch (m_componentIndex)
                {
                case 1:
                    point.x = (double) value;
                    break;
                case 2:
                    point.y = (double) value;
                    break;
                case 3: 
                    point.z = (double) value;
                    break;
                }

            m_pointValue.Validate (point);
            }

        public string AccessString
            {
            get
                {
                string component = null;
                switch (m_componentIndex)
                    {
                    case 1:
                        component = "X";
                        break;
                    case 2:
                        component = "Y";
                        break;
                    case 3: 
                        component = "Z";
                        break;
                    }
                    
                // An owner access string "Location" with index 3 gives "Location.Z".
                return (null != component ? string.Format ("{0}.{1}", m_pointValue.AccessString, component) : m_pointValue.AccessString);
                }
            }

        public int ArrayIndex
            {
            // -1 marks the component as not being an array element.
            get { return -1; }
            }

        public IECValueContainer ContainedValues
            {
            // A single coordinate has no nested values.
            get { return null;}
            }

        public IECValueContainer Container
            {
            get { return m_pointValue.Container; }
            set { }
            }

        public double DoubleValue
            {
            get 
                {
                // Re-read from the owner on each access, so values set through another component
                // or the owner are seen immediately.
                DPoint3d point = (DPoint3d) m_pointValue.NativeValue;
                switch (m_componentIndex)
                    {
                    case 1:
                        return point.x;
                    case 2:
                        return point.y;
                    case 3: 
                        return point.z;
                    }
                return 0;
                }
            set
                {
                // Read-modify-write: on a stored (1, 2, 3), setting Z to 9 stores (1, 2, 9).
                DPoint3d point = (DPoint3d) m_pointValue.NativeValue;
                switch (m_componentIndex)
                    {
                    case 1:
                        point.x = value;
                        break;
                    case 2:
                        point.y = value;
                        break;
                    case 3: 
                        point.z = value;
                        break;
                    }

                // The owner's NativeValue setter stores the point natively and raises the
                // instance's change notification.
                m_pointValue.NativeValue = point;
                }
            }

        public int IntValue
            {
            get 
                {
                double dValue = DoubleValue;
                if (!DoublePropertyValue.CanConvertToInt (dValue))
                    throw new ECObjectsException.CantConvert ("Double", "Int");

                return (int) dValue;
                }
            // The int is widened, so 4 is stored as 4.0.
            set { DoubleValue = value; }
            }

        public object NativeValue
            {
            get { return DoubleValue; }
            // Requires a boxed double; a boxed int fails the unboxing cast.
            set { DoubleValue = (double) value; }
            }

        public IGeometry GeometryValue
            {
            get { throw ThrowingPolicy.Apply (new NotImplementedException ("ECDpoint3dComponentValue.GeometryValue.get")); }
            set { throw ThrowingPolicy.Apply (new NotImplementedException ("DPoint3dComponentValue.GeometryValue.set")); }
            }

        public string StringValue
            {
            get 
                { 
                double value = DoubleValue;
                return value.ToString ("f");
                }

            set 
                {
                // ECObjects.StringToDouble parses the text, and the result is then written through
                // DoubleValue's read-modify-write path.
                double dValue = Bentley.ECObjects.ECObjects.StringToDouble (value);
                DoubleValue = dValue;
                }
            }

        public string XmlStringValue
            {
            // The invariant round-trip format keeps the full double, so 1.0/3 is written as
            // "0.3333333333333333".
            get { return DoubleValue.ToString("r", System.Globalization.NumberFormatInfo.InvariantInfo); }
            // The XML setter reuses StringValue's parser.
            set { StringValue = value; }
            }

        public IECType Type
            {
            // Reported as a double even though the owner reports the point type.
            get { return Bentley.ECObjects.ECObjects.DoubleType; }
            }

        public IECProperty Property
            {
            get { return m_pointValue.Property; }
            }

        public IECInstance Instance
            {
            get { return m_pointValue.Instance; }
            }
        public bool IsAlwaysNull
            {
            get { return false; }
            }
        public bool IsPrimitive
            {
            get { return true; }
            }
        public bool IsStruct
            {
            get { return false; }
            }
        public bool IsArray
            {
            get { return false; }
            }

        public bool IsReadOnly
            {
            // Read-only and null state come from the owner, so all three coordinates of a point
            // agree on them.
            get { return m_pointValue.IsReadOnly; }
            }

        public bool IsNull
            {
            get { return m_pointValue.IsNull; }
            }

        #endregion
        }
    }
