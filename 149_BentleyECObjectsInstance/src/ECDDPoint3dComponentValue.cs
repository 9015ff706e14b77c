/*
 * Exposes one coordinate of a point property as a stand-alone double property value, so a caller
 * can read or write X, Y or Z through the same IECPropertyValue interface used for primitives. It
 * holds no value of its own. Every read fetches the whole DPoint3d from the parent
 * ECDDPoint3dValue and picks one coordinate. Every write reads the point, replaces that coordinate
 * and assigns the whole point back, so the read-only check, validation and change notification are
 * the parent's. Nullness, read-only status, property, instance and container all come from the
 * parent.
 */
using System;
using System.IO;
using System.Globalization;

using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Sub-value of an ECDPoint3dValue which is primitive and represents one of the coordinate values.
    /// </summary>
    internal class ECDDPoint3dComponentValue : IECPropertyValue 
        {
        /// <summary>
        /// Selects the coordinate: 1 is X, 2 is Y, 3 is Z. Any other value matches no case, so
        /// reads give 0.0, writes store the point unchanged and the access string is the parent's
        /// own.
        /// </summary>
        private int m_componentIndex;
        private ECDDPoint3dValue m_pointValue;

        internal ECDDPoint3dComponentValue (ECDDPoint3dValue pointValue, int componentIndex)
            {
            m_pointValue = pointValue;
            m_componentIndex = componentIndex; 
            }

        public virtual IECPropertyValue Clone(IECValueContainer container)
            {
            return null;
            }
        public virtual bool TryGetNativeValue(out object nativeValue)
            {
            if (IsNull)
                {
                nativeValue = null;
                return false;
                }
            nativeValue = DoubleValue;
            return true;
            }
        public virtual void Dump(TextWriter output, string linePrefix)
            {
            }

        public virtual void SetArrayIndex (int arrayIndex)
            {
            }

        public virtual void SetToNull ()
            {
            }
        public virtual bool TryGetDoubleValue(out double doubleValue)
            {
            if (IsNull)
                {
                doubleValue = 0;
                return false;
                }
            doubleValue = DoubleValue;
            return true;
            }
       public virtual bool TryGetIntValue(out int intValue)
            {
            if (IsNull)
                {
                intValue = 0;
                return false;
                }

            // Truncates toward zero after a range check: 2.7 gives 2 and -2.7 gives -2, while 3e9
            // lies above Int32.MaxValue and gives false with 0. A NaN coordinate fails both
            // comparisons and also returns false.
            double tempVal = DoubleValue;
            if (tempVal <= System.Int32.MaxValue && tempVal >= Int32.MinValue)
                {
                intValue = (int)tempVal;
                return true;
                }

            intValue = 0;
            return false; 
            }
        public virtual bool TryGetStringValue(out string stringValue) 
            {
            if (IsNull)
                {
                stringValue = null;
                return false;
                }
            double tempVal = DoubleValue;
            // The "f" format with no provider uses the current culture and its default decimal
            // count, so in the invariant culture 1.2345 becomes "1.23". XmlStringValue is the form
            // that keeps full precision.
            stringValue = tempVal.ToString("f");
            return true;
            }
        
        /// <summary>
        /// Validates the given object
        /// </summary>
        /// <param name="value">The object being assigned to this Value</param>
        public virtual void Validate (object value)
            {
            // we're have one of the three members of a DPoint3d.
            // we don't want to assign the double directly but want to update the coordinate value. 

            // Create copy of of the underlying DPoint3d value
            DPoint3d point = (DPoint3d) m_pointValue.NativeValue;

            // Builds the point as it would be after the assignment and validates that whole point
            // at the parent level, without storing anything. The value must be a boxed double for
            // the unboxing cast to succeed.
            switch (m_componentIndex)
                {
                case 1: point.X = (double) value; break;
                case 2: point.Y = (double) value; break;
                case 3: point.Z = (double) value; break;
                }
            m_pointValue.Validate (point);
            }
        public virtual string AccessString
            {
            get
                {
                string memberString = null;
                switch (m_componentIndex)
                    {
                    case 1: memberString = "X"; break;
                    case 2: memberString = "Y"; break;
                    case 3: memberString = "Z"; break;
                    }

                // For example, a parent access string of Origin with component 2 yields
                // "Origin.Y", formatted with the invariant culture.
                if (null != memberString)
                    return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", m_pointValue.AccessString, memberString);

                return m_pointValue.AccessString;
                }
            }
        /// <summary>
        /// The index is fixed at -1 whatever position the parent point holds.
        /// </summary>
        public virtual int ArrayIndex
            {
            get { return -1; }
            }
        public virtual IECValueContainer ContainedValues
            {
            get { return null; }
            }
        public virtual IECValueContainer Container
            {
            get { return m_pointValue.Container; }
            set { }
            }

        /// <summary>
        /// Gets or sets the double value of this property.
        /// </summary>
        /// <value>The double value of this property.</value>
        public virtual double DoubleValue 
            {
            get 
                { 
                // Each read fetches the point from the parent again, so a wrapper kept across
                // parent changes still reports the current coordinate.
                DPoint3d pt = (DPoint3d) m_pointValue.NativeValue;
                switch (m_componentIndex)
                    {
                    case 1: return pt.X;
                    case 2: return pt.Y;
                    case 3: return pt.Z;
                    }
                return 0.0;
                }
            set 
                { 
                // The point is read, one coordinate is replaced and the whole point is assigned
                // back through the parent's NativeValue. That path runs the parent's read-only
                // check, validation, storage and change notification, and the other two
                // coordinates are written back unchanged.
                DPoint3d pt = (DPoint3d)m_pointValue.NativeValue;
                switch (m_componentIndex)
                    {
                    case 1: pt.X = value; break;
                    case 2: pt.Y = value; break;
                    case 3: pt.Z = value; break;
                    }
                m_pointValue.NativeValue = pt;
                }
            }
        public virtual int IntValue
            {
            get
                {
                // Uses the same range check as TryGetIntValue, but an out-of-range or NaN
                // coordinate throws CantConvert instead of returning false. Setting widens the int
                // to a double, so 5 stores 5.0.
                double tempVal = DoubleValue;
                if (tempVal <= System.Int32.MaxValue && tempVal >= Int32.MinValue)
                    {
                    return (int)tempVal;
                    }
                throw new ECObjectsException.CantConvert ("Double", "Int");
                }
            set
                {
                DoubleValue = value;
                }
            }
        public virtual object NativeValue
            {
            get {return DoubleValue;}
            set {DoubleValue = (double) value;}
            }
        public virtual IGeometry GeometryValue
            {
            get { throw ThrowingPolicy.Apply (new NotImplementedException ("ECDpoint3dComponentValue.GeometryValue.get")); }
            set { throw ThrowingPolicy.Apply (new NotImplementedException ("ECDDPoint3dComponentValue.GeometryValue.set")); }
            }
        public virtual string StringValue
            { 
            get
                {
                double val = DoubleValue;
                return val.ToString("f");
                }
            set
                {
                // Parsing goes through ECObjects.StringToDouble, then follows the same
                // read-modify-write path as DoubleValue.
                double val = ECObjects.StringToDouble(value);
                DoubleValue = val;
                }
            }

        public virtual string XmlStringValue
            {
            get
                {
                double tempVal = DoubleValue;
                // The "r" round-trip format with invariant info gives text that parses back to the
                // identical double. Setting goes through StringValue parsing.
                return tempVal.ToString("r", NumberFormatInfo.InvariantInfo);
                }
            set
                {
                StringValue = value;
                }
            }

        public virtual IECType Type
            { get { return ECObjects.DoubleType; } }

        public virtual IECProperty Property
            {
            get
                { return m_pointValue.Property; }
            }
        public virtual IECInstance Instance
            {
            get 
                {
                return m_pointValue.Instance; 
                }
            }

        public virtual bool IsAlwaysNull
            {
            get { return false; }
            }
        public virtual bool IsPrimitive
            {
            get { return true; }
            }
        public virtual bool IsStruct
            {
            get { return false; }
            }
        public virtual bool IsArray
            {
            get { return false; }
            }
        public virtual bool IsReadOnly
            {
            get { return m_pointValue.IsReadOnly; }
            }
        /// <summary>
        /// A component is null exactly when its parent point is null; there is no per-coordinate
        /// null.
        /// </summary>
        public virtual bool IsNull
            {
            get { return m_pointValue.IsNull; }
            }

        }
    }
