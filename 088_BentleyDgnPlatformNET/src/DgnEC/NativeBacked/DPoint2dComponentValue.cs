/*
 * Exposes one coordinate of a two-dimensional point property as its own double-valued property
 * value, so callers can read or write just X or just Y. Every read fetches the whole point from
 * the owning DPoint2dPropertyValue through its NativeValue, picks one coordinate and converts it
 * to the requested form. Every write fetches the point, replaces that coordinate and assigns the
 * whole point back through the owner. The object holds no value of its own: null state, read-only
 * state, property, instance and container all come from the owner. The owner's string indexer
 * creates these objects.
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
    internal class DPoint2dComponentValue : IECPropertyValue
        {
        /// <summary>
        /// Selects the coordinate: 1 means X and 2 means Y. Any other value makes reads return 0,
        /// makes writes store the point unchanged, and makes AccessString fall back to the owner's
        /// string.
        /// </summary>
        private int            m_componentIndex;
        /// <summary>
        /// Owning point value that holds the actual data; every read and write goes through it.
        /// </summary>
        private DPoint2dPropertyValue   m_pointValue;

        internal DPoint2dComponentValue (DPoint2dPropertyValue pointValue, int componentIndex)
            {
            m_pointValue = pointValue;
            m_componentIndex = componentIndex;
            }

        #region IECPropertyValue interface

        public IECPropertyValue Clone (IECValueContainer container)
            {
            // Clones the owner into the given container and wraps the owner's clone with the same
            // index, so the new component follows the cloned owner rather than this one.
            return new DPoint2dComponentValue ((m_pointValue.Clone (container) as DPoint2dPropertyValue), m_componentIndex);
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

        /// <summary>
        /// A null owner yields false and 0 rather than an exception.
        /// </summary>
        public bool TryGetDoubleValue (out double doubleValue)
            {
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
            // The int check is delegated to DoublePropertyValue, and only accepted values are
            // cast. The cast drops the fraction toward zero, so an accepted 2.9 would give 2 and
            // -2.9 would give -2.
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

            // Boxes the single coordinate as a double, matching Type being the double type, not
            // the whole point.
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
            // The "f" format uses the current culture, so with two default decimals 3.14159
            // becomes "3.14" or "3,14"; XmlStringValue is the form that keeps full precision.
            stringValue = dValue.ToString ("f");
            return true;
            }

        public void Validate (object value)
            {
            // Builds the candidate point with this coordinate replaced and has the owner validate
            // the whole point, so point-level rules also apply to a one-coordinate edit. The value
            // must be a boxed double, or the unboxing cast throws.
            DPoint2d point = (DPoint2d) m_pointValue.NativeValue;
            switch (m_componentIndex)
                {
                case 1:
                    point.x = (double) value;
                    break;
                case 2:
                    point.y = (double) value;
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
                    }
                    
                // For example, an owner access string "Origin" with index 2 yields "Origin.Y".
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
                // Re-reads the point from the owner on every access, so changes made through the
                // owner or another component object are seen at once.
                DPoint2d point = (DPoint2d) m_pointValue.NativeValue;
                switch (m_componentIndex)
                    {
                    case 1:
                        return point.x;
                    case 2:
                        return point.y;
                    }
                return 0;
                }
            set
                {
                // Read-modify-write: the untouched coordinate comes from the stored point, so
                // setting X to 5 on a stored (1, 2) stores (5, 2).
                DPoint2d point = (DPoint2d) m_pointValue.NativeValue;
                switch (m_componentIndex)
                    {
                    case 1:
                        point.x = value;
                        break;
                    case 2:
                        point.y = value;
                        break;
                    }

                // Assigning back through the owner's NativeValue writes the native store and
                // raises the instance's change notification.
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
            // The int widens to double, so 7 is stored as 7.0.
            set { DoubleValue = value; }
            }

        public object NativeValue
            {
            get { return DoubleValue; }
            // Requires a boxed double; a boxed int fails the unboxing cast, even though IntValue
            // accepts ints.
            set { DoubleValue = (double) value; }
            }

        public IGeometry GeometryValue
            {
            get { throw ThrowingPolicy.Apply (new ECObjectsException.CantConvert (this.Property.Type.Name, typeof (Bentley.Geometry.Common.IGeometry).Name)); }
            set { throw ThrowingPolicy.Apply (new ECObjectsException.CantConvert (value.GetType().Name, this.Property.Type.Name)); }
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
                // ECObjects.StringToDouble parses the text, and the number then takes the same
                // read-modify-write path as DoubleValue.
                double dValue = Bentley.ECObjects.ECObjects.StringToDouble (value);
                DoubleValue = dValue;
                }
            }

        public string XmlStringValue
            {
            // Uses the invariant round-trip format, so 0.1 + 0.2 is written as
            // "0.30000000000000004" rather than the "0.30" that StringValue would give.
            get { return DoubleValue.ToString("r", System.Globalization.NumberFormatInfo.InvariantInfo); }
            // The setter reuses StringValue's parser, so both text forms are read the same way.
            set { StringValue = value; }
            }

        public IECType Type
            {
            // Reports the double type even though the owner reports a point type.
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
            // Read-only and null state are shared with the owner, so both coordinates of one point
            // always agree on them.
            get { return m_pointValue.IsReadOnly; }
            }

        public bool IsNull
            {
            get { return m_pointValue.IsNull; }
            }

        #endregion
        }
    }
