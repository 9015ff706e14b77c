/*
 * Presents one coordinate of a DPoint2d property value as a separate double-valued property value,
 * so an access string such as "Origin.X" can be read and written. Each instance holds the parent
 * point value and a component index. Every read fetches the whole point from the parent's
 * NativeValue and picks X or Y. Every write fetches the point, changes one coordinate and assigns
 * the whole point back. The int, string and native conversions are all built on DoubleValue.
 * Nullness, read-only status, container, property and instance come from the parent. Array, struct
 * and container members return fixed values or do nothing.
 */
using System;
using System.Globalization;
using System.IO;
using Bentley.Exceptions;
using Bentley.GeometryNET;
using Bentley.Geometry.Common;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    // Fake value object used to represent access to subcomponents of a DPoint2dValue
    // So, accessing .X and .Y properties of an instance with a DPoint2d property work
    internal class ECDDPoint2dComponentValue : IECPropertyValue
        {
        /// <summary>
        /// No check restricts this to 1 or 2. With any other index, AccessString returns the
        /// parent's string and DoubleValue reads 0.0, while a write stores the point back
        /// unchanged.
        /// </summary>
        private int m_componentIndex;               // indicates the specific component: 1 = X, 2 = Y
        private ECDDPoint2dValue m_pointValue;      // the ECDDPoint2dValue

        internal ECDDPoint2dComponentValue (ECDDPoint2dValue pointValue, int componentIndex)
            {
            this.m_pointValue = pointValue;
            this.m_componentIndex = componentIndex;
            }

        #region IECPropertyValue implementation

        /// <inheritdoc />
        virtual public IECPropertyValue Clone (IECValueContainer container)
            {
            // No copy is produced; callers receive null.
            return null;
            }

        /// <inheritdoc />
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        virtual public bool TryGetNativeValue (out object nativeValue)
            {
            // A null parent point gives a false result and a null out value, so DoubleValue's cast
            // is never reached.
            if (IsNull)
                {
                nativeValue = null;
                return false;
                }

            // The double is boxed into the object out parameter.
            nativeValue = DoubleValue;
            return true;
            }

        /// <inheritdoc />
        virtual public void Dump (TextWriter output, string linePrefix)
            {
            }

        /// <inheritdoc />
        virtual public void SetArrayIndex (int arrayIndex)
            {
            }

        /// <inheritdoc />
        virtual public void SetToNull ()
            {
            }

        /// <inheritdoc />
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        virtual public bool TryGetDoubleValue (out double doubleValue)
            {
            // A null point yields false with an out value of 0.0.
            if (IsNull)
                {
                doubleValue = 0.0;
                return false;
                }

            doubleValue = DoubleValue;
            return true;
            }

        /// <inheritdoc />
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        virtual public bool TryGetIntValue (out int intValue)
            {
            if (IsNull)
                {
                intValue = 0;
                return false;
                }

            double doubleValue = this.DoubleValue;
            double minIntValue = (double)int.MinValue;
            double maxIntValue = (double)int.MaxValue;
            // The range check comes before the cast, and NaN fails both comparisons, so it returns
            // false. The cast truncates toward zero: 3.9 gives 3 and -2.5 gives -2.
            if (doubleValue <= maxIntValue && doubleValue >= minIntValue)
                {
                intValue = (int)doubleValue;
                return true;
                }

            intValue = 0;
            return false;
            }

        /// <inheritdoc />
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        virtual public bool TryGetStringValue (out string stringValue)
            {
            if (IsNull)
                {
                stringValue = null;
                return false;
                }

            // Round-trip invariant format, the same as XmlStringValue, so the text reads back as
            // the same double.
            stringValue = this.DoubleValue.ToString ("r", NumberFormatInfo.InvariantInfo);
            return true;
            }

        /// <inheritdoc />
        virtual public string AccessString
            {
            get
                {
                string componentIndexString = null;
                switch (m_componentIndex)
                    {
                    case 1: { componentIndexString = "X"; break; }
                    case 2: { componentIndexString = "Y"; break; }
                    }

                // With a parent access string "Origin" and index 2 this gives "Origin.Y".
                return ((null != componentIndexString) ? string.Format (CultureInfo.InvariantCulture, "{0}.{1}", m_pointValue.AccessString, componentIndexString) : m_pointValue.AccessString);
                }
            }

        /// <inheritdoc />
        virtual public int ArrayIndex
            {
            get
                {
                // A component is never an array element, so the index is fixed at -1.
                return -1;
                }
            }

        /// <inheritdoc />
        virtual public IECValueContainer ContainedValues
            {
            get
                {
                return null;
                }
            }

        /// <inheritdoc />
        virtual public IECValueContainer Container
            {
            get
                {
                // The container is the parent point's; assignments to Container are ignored.
                return this.m_pointValue.Container;
                }
            set
                {
                }
            }

        /// <inheritdoc />
        virtual public double DoubleValue
            {
            get
                {
                // Unboxing requires the parent's NativeValue to be a boxed DPoint2d. The Try
                // methods check IsNull before reaching here.
                DPoint2d point = (DPoint2d)this.m_pointValue.NativeValue;
                switch (m_componentIndex)
                    {
                    case 1: { return point.X; }
                    case 2: { return point.Y; }
                    }

                return 0.0;
                }
            set
                {
                // Unboxing yields a copy of the struct, so changing one coordinate has no effect
                // until the whole point is assigned back below.
                DPoint2d point = (DPoint2d)this.m_pointValue.NativeValue;
                switch (m_componentIndex)
                    {
                    case 1: { point.X = value; break; }
                    case 2: { point.Y = value; break; }
                    }

                m_pointValue.NativeValue = point;
                }
            }

        /// <inheritdoc />
        virtual public int IntValue
            {
            get
                {
                double doubleValue = this.DoubleValue;
                double minIntValue = (double)int.MinValue;
                double maxIntValue = (double)int.MaxValue;
                // Unlike TryGetIntValue, an out-of-range or NaN value throws CantConvert instead
                // of returning a flag.
                if (doubleValue <= maxIntValue && doubleValue >= minIntValue)
                    return (int)doubleValue;

                throw new ECObjectsException.CantConvert ("Double", "Int");
                }
            set
                {
                // Every int converts exactly to a double, so the setter does no range check.
                DoubleValue = value;
                }
            }

        /// <inheritdoc />
        virtual public object NativeValue
            {
            get
                {
                return this.DoubleValue;
                }
            set
                {
                // The cast needs a boxed double; a boxed int or other type throws an
                // InvalidCastException.
                this.DoubleValue = (double)value;
                }
            }

        /// <inheritdoc />
        virtual public IGeometry GeometryValue
            {
            get
                {
                // The message names the parent property's type, not double.
                throw ThrowingPolicy.Apply (new ECObjectsException.CantConvert (this.Property.Type.Name, typeof (IGeometry).Name));
                }
            set
                {
                throw ThrowingPolicy.Apply (new ECObjectsException.CantConvert (value.GetType().Name, this.Property.Type.Name));
                }
            }

        /// <inheritdoc />
        virtual public string StringValue
            {
            get
                {
                // The "r" format with invariant culture gives text that parses back to the same
                // double.
                return this.DoubleValue.ToString ("r", NumberFormatInfo.InvariantInfo);
                }
            set
                {
                double doubleValue = ECObjects.StringToDouble (value);
                this.DoubleValue = doubleValue;
                }
            }

        /// <inheritdoc />
        virtual public string XmlStringValue
            {
            get
                {
                return this.DoubleValue.ToString ("r", NumberFormatInfo.InvariantInfo);
                }
            set
                {
                // XML text is parsed through StringValue, so both setters accept the same format.
                this.StringValue = value;
                }
            }

        /// <inheritdoc />
        virtual public IECType Type
            {
            get
                {
                // Reported as double whatever the parent's property type is.
                return ECObjects.DoubleType;
                }
            }

        /// <inheritdoc />
        virtual public IECProperty Property
            {
            get
                {
                return this.m_pointValue.Property;
                }
            }

        /// <inheritdoc />
        virtual public IECInstance Instance
            {
            get
                {
                return m_pointValue.Instance; 
                }
            }

        /// <inheritdoc />
        virtual public bool IsAlwaysNull
            {
            [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
            get
                {
                // Always false, though IsNull can be true whenever the parent point is null.
                return false;
                }
            }
        
        /// <inheritdoc />
        virtual public bool IsPrimitive
            {
            [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
            get
                {
                return true;
                }
            }

        /// <inheritdoc />
        virtual public bool IsStruct
            {
            [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
            get
                {
                return false;
                }
            }

        /// <inheritdoc />
        virtual public bool IsArray
            {
            [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
            get
                {
                return false;
                }
            }

        /// <inheritdoc />
        virtual public bool IsReadOnly
            {
            [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
            get
                {
                // Read-only exactly when the parent point value is.
                return m_pointValue.IsReadOnly;
                }
            }

        /// <inheritdoc />
        virtual public bool IsNull
            {
            [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
            get
                {
                return m_pointValue.IsNull;
                }
            }
        #endregion

        /// <inheritdoc />
        virtual public void Validate (object value)
            {
            // Builds a candidate point with the new coordinate and validates the whole point
            // through the parent without storing it. For a stored point (1, 2), index 2 and value
            // 5.0, the parent validates (1, 5). The value must be a boxed double.
            DPoint2d pointValue = (DPoint2d)m_pointValue.NativeValue;
            switch (m_componentIndex)
                {
                case 1:
                    {
                    pointValue.X = (double)value;
                    break;
                    }
                case 2:
                    {
                    pointValue.Y = (double)value;
                    break;
                    }
                }
            
            m_pointValue.Validate (pointValue);
            }
        }
    }
