/*
 * Presents one coordinate of a parent 3D point value as an independent double property value. It
 * holds the parent and a component index, where 1, 2 and 3 select x, y and z. Every read fetches
 * the whole point from the parent's NativeValue and picks out a coordinate, and every write
 * changes one coordinate and assigns the whole point back, so storage, read-only state, nullness,
 * property and instance all stay with the parent. Integer and string views are derived from the
 * double, with integer reads range-checked through ECDDoubleValue.CanConvertToInt.
 */
using System;
using System.IO;
using System.Globalization;

using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using Bentley.Geometry;
using Bentley.Geometry.Common;

namespace Bentley.ECObjects.Instance
    {
    internal class ECDDPoint3dComponentValue : IECPropertyValue
        {
        /// <summary>
        /// 1 selects x, 2 selects y and 3 selects z; any other value makes DoubleValue read 0,
        /// leaves the point unchanged on write, and yields the parent's AccessString unchanged.
        /// </summary>
        private int             m_componentIndex;
        private ECDDPoint3dValue m_pointValue;

        internal ECDDPoint3dComponentValue (ECDDPoint3dValue pointValue, int componentIndex)
            {
            m_pointValue      = pointValue;
            m_componentIndex  = componentIndex;
            }

        public IECPropertyValue Clone (IECValueContainer container)
            {
            return null;
            }
        public void Dump (TextWriter output, string linePrefix)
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
            if (this.IsNull)
                {
                doubleValue = 0;
                return false;
                }
            doubleValue = this.DoubleValue;
            return true;
            }
        public bool TryGetIntValue (out int intValue)
            {
            if (this.IsNull)
                {
                intValue = 0;
                return false;
                }

            // The range is checked before truncating toward zero: 2.7 gives 2, -2.7 gives -2, and
            // 3e9 fails, returning false with 0.
            double dv1 = this.DoubleValue;

            if (!ECDDoubleValue.CanConvertToInt(dv1))
                {
                intValue = 0;
                return false;
                }
            intValue = (int) dv1;
            return true;
            }

        public bool TryGetNativeValue (out object nativeValue)
            {
            if (this.IsNull)
                {
                nativeValue = null;
                return false;
                }
            nativeValue = (object)this.DoubleValue;
            return true;
            }

        public bool TryGetStringValue (out string stringValue)
            {
            if (IsNull)
                {
                stringValue = null;
                return false;
                }

            double dv = this.DoubleValue;
            // "f" uses the current culture with two decimals by default, so 1.23456 becomes
            // "1.23"; XmlStringValue keeps full precision instead.
            stringValue = dv.ToString ("f");
            return true;
            }
        public void Validate (Object value)
            {
            // The whole point is rebuilt with the candidate coordinate and handed to the parent's
            // Validate, so checks defined on the point apply to single-component changes; value
            // must be a boxed double or the cast throws.
            DPoint3d point = (DPoint3d) m_pointValue.NativeValue;
            switch (m_componentIndex)
                {
                case 1: point.x = (double)value; break;
                case 2: point.y = (double)value; break;
                case 3: point.z = (double)value; break;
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
                    case 1: component = "X"; break;
                    case 2: component = "Y"; break;
                    case 3: component = "Z"; break;
                    }
                if (null != component)
                    {
                    // Appends the component letter to the parent's access string; for example, a
                    // parent access string "Origin" with index 2 gives "Origin.Y".
                    object[] parameters = { m_pointValue.AccessString, component };
                    return string.Format (System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}", parameters);
                    }
                return m_pointValue.AccessString;
                }
            }
        public int ArrayIndex
            {
            get { return -1; }
            }
        public IECValueContainer ContainedValues
            {
            get { return null; }
            }
        public IECValueContainer Container
            {
            get { return m_pointValue.Container; }
            // The container always comes from the parent, and assignments here are ignored.
            set {}
            }
        public double DoubleValue
            {
            get
                {
                DPoint3d point = (DPoint3d) m_pointValue.NativeValue;
                switch (m_componentIndex)
                    {
                    case 1: return point.x;
                    case 2: return point.y;
                    case 3: return point.z;
                    }
                return 0;
                }
            set
                {
                DPoint3d point = (DPoint3d) m_pointValue.NativeValue;
                switch (m_componentIndex)
                    {
                    case 1: point.x = value; break;
                    case 2: point.y = value; break;
                    case 3: point.z = value; break;
                    }
                // The change is stored by assigning the point back through the parent's
                // NativeValue, so the write goes through the parent's own setter.
                m_pointValue.NativeValue = point;
                }
            }
        public int IntValue
            {
            get
                {
                double doubleValue = DoubleValue;
                // Out-of-range values such as 3e9 throw CantConvert rather than wrapping, and
                // in-range values truncate toward zero.
                if (!ECDDoubleValue.CanConvertToInt (doubleValue))
                    throw new ECObjectsException.CantConvert ("Double", "Int");

                return (int)doubleValue;
                }

            // The int converts exactly to a double and then follows the component write path.
            set { DoubleValue = (double) value; }
            }
        public object NativeValue
            {
            get { return DoubleValue; }
            // This expects a boxed double; the cast throws for other boxed types such as int.
            set { DoubleValue = (double) value; }
            }
        public IGeometry GeometryValue
            {
            get { throw ThrowingPolicy.Apply(new NotImplementedException ("ECDpoint3dComponentValue.GeometryValue.get")); }
            set { throw ThrowingPolicy.Apply(new NotImplementedException ("ECDDPoint3dComponentValue.GeometryValue.set")); }
            }

        public string StringValue
            {
            get
                {
                double doubleValue1 = DoubleValue;
                return doubleValue1.ToString ("f");
                }
            set
                {
                // Parsing is delegated to ECObjects.StringToDouble, and the result then follows
                // the DoubleValue write path.
                double doubleValue1 = ECObjects.StringToDouble (value);
                DoubleValue = doubleValue1;
                }
            }

        public string XmlStringValue
            {
            get
                {
                double doubleValue = this.DoubleValue;
                // Reading this text back through the setter restores the exact double, unlike the
                // two-decimal StringValue.
                return doubleValue.ToString ("r", NumberFormatInfo.InvariantInfo);      // round-trip
                }
            set
                {
                // The text is parsed the same way as StringValue, so round-trip strings from the
                // getter are read back through ECObjects.StringToDouble.
                StringValue = value;
                }
            }

        public IECType Type
            {
            get { return ECObjects.DoubleType; }
            }
        public IECProperty Property
            {
            get { return m_pointValue.Property; }
            }
        public IECInstance Instance
            {
            get { return m_pointValue.Instance; }
            }

        /// <summary>
        /// Indicates whether this InstanceValue always returns a null value. This value will always return the same value,
        /// regardless of how it is set. Such values can exist in multiple documents and will not affect the dirty count of the document or if
        /// an AccessString is applied.
        /// </summary>
        public bool IsAlwaysNull
            {
            get { return false; }
            }

        /// <summary>
        /// IsPrimitive is always true for a point component.
        /// </summary>
        public bool IsPrimitive  { get { return true;} }

        public bool IsStruct { get { return false; } }

        public bool IsArray { get { return false; } }

        /// <summary>
        /// Indicates whether the InstanceValue is Read-Only.
        /// </summary>
        public bool IsReadOnly { get {return m_pointValue.IsReadOnly;} }

        /// <summary>
        /// Indicates whether this value is Null.
        /// </summary>
        public bool IsNull { get {return m_pointValue.IsNull; } }
        }

    }
