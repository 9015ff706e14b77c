using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using Bentley.Geometry.Common;

namespace Bentley.ECObjects.Instance
    {
    using GeometryNET;

    /// <summary>
    /// This is a live view of one coordinate of an owning point. Index 1 is X, 2 is Y and 3 is Z.
    /// It stores nothing itself, so every read and write goes through the owner.
    /// </summary>
    internal class ECDDPoint3dComponentValue : IECPropertyValue
        {
        int m_componentIndex;
        ECDDPoint3dValue m_pointValue;

        internal ECDDPoint3dComponentValue (ECDDPoint3dValue pointValue, int componentIndex)
            {
            m_pointValue = pointValue;
            m_componentIndex = componentIndex;
            }

        public virtual IECPropertyValue Clone (IECValueContainer container)
            {
            // Cloning a component is not supported and always yields null.
            return null;
            }

        public virtual bool TryGetNativeValue (out object nativeValue)
            {
            if (IsNull)
                {
                nativeValue = null;
                return false;
                }

            nativeValue = this.DoubleValue;
            return true;
            }

        public virtual void Dump (TextWriter output, string linePrefix)
            {
            }

        public virtual void SetArrayIndex (int arrayIndex)
            {
            }

        public virtual void SetToNull()
            {
            }

        public virtual bool TryGetDoubleValue (out double doubleValue)
            {
            if (IsNull)
                {
                doubleValue = 0;
                return false;
                }

            doubleValue = this.DoubleValue;
            return true;
            }

        public virtual bool TryGetIntValue (out int intValue)
            {
            double dValue;

            if (IsNull)
                {
                intValue = 0;
                return false;
                }

            dValue = this.DoubleValue;
            // The range test is written as a negation so that NaN fails it too. NaN compares false
            // both ways, so NaN gives 0 and false.
            if (!(dValue <= int.MaxValue && dValue >= int.MinValue))
                {
                intValue = 0;
                return false;
                }

            // The cast truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
            intValue = (int) dValue;
            return true;
            }

        public virtual bool TryGetStringValue (out string stringValue)
            {
            double value;

            if (IsNull)
                {
                stringValue = null;
                return false;
                }

            value = this.DoubleValue;
            // Round-trip invariant format, as XmlStringValue, so the text reads back as the same double.
            stringValue = value.ToString ("r", NumberFormatInfo.InvariantInfo);
            return true;
            }

        public virtual void Validate (object value)
            {
            // DPoint3d is a struct, so the unboxed value is a copy. Changing a component here only
            // builds the candidate point to validate, and the owner is not modified.
            DPoint3d      pointValue = (DPoint3d) m_pointValue.NativeValue;

            switch (m_componentIndex)
                {
                case 1: pointValue.X = (double) value;  break;
                case 2: pointValue.Y = (double) value;  break;
                case 3: pointValue.Z = (double) value;  break;
                }

                // The candidate is checked against the whole point's rules, so component edits
                // meet the same constraints as whole-point writes.
                m_pointValue.Validate (pointValue);
            }


        /// <summary>
        /// Gets a specialized accessor used to get and set the value
        /// This is the property name for non-array values, or is an
        /// array element specifier.  For example, "MyArray[2]".
        /// </summary>
        public virtual string AccessString
            {
            get 
                { 
                string componentSpec = null;

                switch (m_componentIndex)
                    {
                    case 1: componentSpec = "X";  break;
                    case 2: componentSpec = "Y";  break;
                    case 3: componentSpec = "Z";  break;
                    }
                
                // This gives, for example, "Location.Y" for the Y component. An index outside 1 to
                // 3 falls back to the owner's access string.
                if (null != componentSpec)
                    return string.Format (CultureInfo.InvariantCulture, "{0}.{1}", m_pointValue.AccessString, componentSpec);
                else
                    return m_pointValue.AccessString;
                }
            }

        /// <summary>
        /// Gets this element's zero-based array index, or -1 if it is not an array element.
        /// </summary>
        public virtual int ArrayIndex
            { 
            get { return -1; }
            }

        /// <summary>
        /// Gets a value cast to IECValueContainer to support IECPropertyValues containing other IECPropertyValues:  <br/>
        /// Returns null if this value is of a primitive type, an array, or a null structure/struct-array element.
        /// </summary>
        public virtual IECValueContainer ContainedValues
            {
            get { return null; }
            }

        /// <summary>
        /// Gets or sets the value container that contains this cell.
        /// </summary>
        public virtual IECValueContainer Container
            {
            get { return m_pointValue.Container; }
            // A component always lives in its owner's container, so it cannot be reassigned.
            set { Debug.Assert (false);}
            }


        /// <summary>
        /// Gets or sets the value of the property as a double.
        /// </summary>
        public virtual double DoubleValue
            {
            get 
                { 
                DPoint3d pointValue = (DPoint3d) m_pointValue.NativeValue;

                switch (m_componentIndex)
                    {
                    case 1: return pointValue.X;
                    case 2: return pointValue.Y;
                    case 3: return pointValue.Z;
                    }

                // An index outside 1 to 3 reads as 0 instead of throwing.
                return 0;
                }

            set 
                { 
                DPoint3d pointValue = (DPoint3d) m_pointValue.NativeValue;

                switch (m_componentIndex)
                    {
                    case 1: pointValue.X = value;  break;
                    case 2: pointValue.Y = value;  break;
                    case 3: pointValue.Z = value;  break;
                    }

                // The modified copy must be written back to the owner. Otherwise the change is
                // lost, because pointValue is an unboxed struct copy. The owner's setter does the
                // read-only check, validation and change event.
                m_pointValue.NativeValue = pointValue;
                }
            }

        /// <summary>
        /// Gets or sets the value of the property as an int.
        /// </summary>
        public virtual int IntValue
            {
            get 
                { 
                // Reading a null owner throws from within the owner's accessor.
                double value = this.DoubleValue;                                        // May throw null exc

                // NaN and values beyond the int range throw CantConvert, rather than producing an
                // undefined cast result.
                if (!(value <= int.MaxValue && value >= int.MinValue))
                    throw new ECObjectsException.CantConvert ("Double", "Int");
                
                return (int) value;
                }

            // The int widens to double exactly, so every int round-trips.
            set { this.DoubleValue = value; }
            }
        
        /// <summary>
        /// Gets or sets the value of the property as an Object.
        /// </summary>
        public virtual object NativeValue
            {
            // The value is boxed as a double, not the owner's DPoint3d.
            get { return this.DoubleValue; }
            set { this.DoubleValue = (double) value; }
            }

        /// <summary>
        /// Gets or sets the value of the property as an IGeometry.
        /// </summary>
        public virtual IGeometry GeometryValue
            {
            get { throw ThrowingPolicy.Apply (new NotImplementedException ("ECDpoint3dComponentValue.GeometryValue.get")); }
            set { throw ThrowingPolicy.Apply (new NotImplementedException ("ECDDPoint3dComponentValue.GeometryValue.set")); }
            }

        /// <summary>
        /// Sets the value from a string.  Implementations may throw a cast exception
        /// if the underlying type is not one of the included .Value types.
        /// </summary>
        public virtual string StringValue
            {
            get 
                { 
                double dValue = this.DoubleValue;

                return dValue.ToString ("r", NumberFormatInfo.InvariantInfo);
                }

            set 
                {
                double dValue;

                // The parsed double is stored only after parsing succeeds, so text that fails to
                // parse leaves the point unchanged.
                dValue = ECObjects.StringToDouble (value);             // Throws conversion exception, if any.
                this.DoubleValue = dValue;
                }
            }

        public virtual string XmlStringValue
            {
            get
                {
                // Provide exact serialization of doubles for Xml
                double dValue = this.DoubleValue;

                // The "r" format with invariant info writes digits that parse back to the
                // identical double, such as 0.1 written as "0.1".
                return dValue.ToString ("r", NumberFormatInfo.InvariantInfo);
                }

            set
                {
                // This parses with StringToDouble, so XML text follows the same rules as
                // StringValue.
                this.StringValue = value;
                }
            }

        public virtual IECType Type
            { 
            get { return ECObjects.DoubleType; }
            }

        public virtual IECProperty Property
            {
            get { return m_pointValue.Property; }
            }
   
        public virtual IECInstance Instance
            {
            get { return m_pointValue.Instance; }
            }

        public virtual bool IsAlwaysNull
            {
            get { return false; }
            }

        /// <summary>
        /// Gets a value indicating whether the value is a primitive.
        /// </summary>
        public virtual bool IsPrimitive
            {
            get { return true; }
            }

        /// <summary>
        /// Gets a value indicating whether this value is a structure.
        /// </summary>
        public virtual bool IsStruct
            {
            get { return false; }
            }

        /// <summary>
        /// Gets a value indicating whether this value is an array.
        /// </summary>
        public virtual bool IsArray
            {
            get { return false; }
            }

        /// <summary>
        /// Gets a value indicating whether this value may be changed.
        /// </summary>
        public virtual bool IsReadOnly
            {
            get { return m_pointValue.IsReadOnly; }
            }

        /// <summary>
        /// Gets a value indicating whether this value is unset.
        /// </summary>
        public virtual bool IsNull
            {
            // A component is null exactly when its whole point is null. There is no per-coordinate
            // null.
            get { return m_pointValue.IsNull; }
            }

        }   // ECDDPoint3dComponentValue



    internal class ECDDPoint3dValue : ECDPrimitiveValue, IECPrimitiveStructValue
        {
        internal ECDDPoint3dValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue)
            : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            }

        private string FormatAsStringValue()
            {
            // Callers check IsNull first, because the accessor itself may throw for a null point.
            DPoint3d aPoint = this.DPoint3dValue;       // Throws an exception for NULL value.

            // Invariant formatting with commas between the parts gives, for example, "1.5,2,-3". A
            // culture with a decimal comma would make this text ambiguous.
            return string.Format (NumberFormatInfo.InvariantInfo, "{0},{1},{2}", aPoint.X, aPoint.Y, aPoint.Z);
            }

        /// <summary>
        /// Gets the value of the _DPoint3d, this value is read/write for Standard Properties, but is fixed for calculated values.
        /// </summary>
        public virtual DPoint3d DPoint3dValue
            {
            get { return InternalValue; }
            set { InternalValue = value; }
            }

        /// <summary>
        /// Interface for environments with no _DPoint3d lookup tables, returns _DPoint3dValue.
        /// </summary>
        public virtual DPoint3d InternalValue
            {
            get { return ECDValueContainer.GetPoint3DValue (this); }
            set 
                {
                CheckReadOnly();
                Validate (value);
                // A change event fires only after a successful store.
                if (ECOStatus.Success == ECDValueContainer.SetPoint3DValue (this, value))
                    {
                    IECInstance instance = this.Instance;
                    if (null != instance)
                        instance.OnECPropertyValueChanged (this);
                    }
                }
            }

        /// <summary>
        /// Gets or sets the value of the property as an Object.
        /// </summary>
        public override object NativeValue
            {
            get { return DPoint3dValue; }
            set { DPoint3dValue = (DPoint3d)value; }
            }

        /// <summary>
        /// Gets or sets the value of the property as a string.
        /// </summary>
        public override string StringValue
            {
            get 
                {
                // A null point cannot be formatted, so it raises NullValue rather than printing
                // the default coordinates.
                if (this.IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, Property));

                return FormatAsStringValue();
                }

            set 
                {
                DPoint3d _dPoint3dValue;

                _dPoint3dValue = new DPoint3d();
                // The parser result replaces the initial value, and the assignment runs only if
                // StringToPoint returns without throwing.
                ECObjects.StringToPoint (out Bentley.Geometry.DPoint3d parsed, value);
                _dPoint3dValue = new DPoint3d (parsed.X, parsed.Y, parsed.Z);

                DPoint3dValue = _dPoint3dValue;
                }
            }

        /// <summary>
        /// Gets or sets the XmlString value of the property 
        /// </summary>
        public override string XmlStringValue
            {
            get
                {
                if (this.IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, Property));

                DPoint3d aPoint = this.DPoint3dValue;

                // Uses .NET round-trip format specifier "r"
                return string.Format (NumberFormatInfo.InvariantInfo, "{0:r},{1:r},{2:r}", aPoint.X, aPoint.Y, aPoint.Z);
                }
            }


        /// <summary>
        /// Gets or sets the value of the property as a double.
        /// </summary>
        public override double DoubleValue
            {
            get 
                {
                if (this.IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, Property));

                // A point has no scalar form, so a non-null value always throws CantConvert. The
                // null check only picks which exception is raised.
                throw new ECObjectsException.CantConvert ("DPoint3d", "Double");
                }
            set { throw new ECObjectsException.CantConvert ("Double", "DPoint3d"); }
            }

        /// <summary>
        /// Gets or sets the value of the property as an int.
        /// </summary>
        public override int IntValue
            {
            get
                {
                if (this.IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, Property));

                // Like DoubleValue, this always throws, reporting NullValue first when the point
                // is null.
                throw new ECObjectsException.CantConvert ("DPoint3d", "Int");
                }
            set { throw new ECObjectsException.CantConvert ("Int", "DPoint3d"); }
            }

        /// <summary>
        /// Gets or sets the value of the property as an IGeometry.
        /// </summary>
        public override IGeometry GeometryValue
            {
            get 
                {
                if (this.IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Property.Name));
                                    
                DPoint3d point = this.DPoint3dValue;
                return new Coordinate (new Bentley.Geometry.DPoint3d (point.X, point.Y, point.Z));
                }
            set 
                {
                DPoint3d    dPoint3d;
                IECInstance instance;

                CheckReadOnly();
                // This is base validation of the raw object, before it is known to be a
                // Coordinate. The point itself is validated again by DPoint3dValue.
                base.Validate (value);

                Coordinate coordinate = value as Coordinate;
                // A value that is not a Coordinate throws CantConvert. A null value would first
                // fail on value.GetType().
                if (null == coordinate)
                    throw ThrowingPolicy.Apply (new ECObjectsException.CantConvert (value.GetType().Name, Property.Type.Name));

                coordinate.GetCoordinate (out Bentley.Geometry.DPoint3d xyz);
                dPoint3d = new DPoint3d (xyz.X, xyz.Y, xyz.Z);
                // The setter already raises a change event on success, so the extra notification
                // below makes listeners see two events for one assignment.
                DPoint3dValue = dPoint3d;

                instance = this.Instance;
                if (null != instance)
                    instance.OnECPropertyValueChanged (this);
                }
            }

        
        
        /// <summary>
        /// Gets a property value representing a statically-known member of the struct:  Use as a string-indexed accessor into this DPoint3d, e.g. ["X"]. <br />
        /// Use the Property's Name property to enumerate the names of the members.
        /// </summary>
        public virtual IECPropertyValue this [string memberName]
            {
            get
                {
                // For efficiency, left as static strings
                int componentIndex;

                if (string.IsNullOrEmpty (memberName))
                    return null;

                // Only single letters in either case are accepted, so "X" and "x" both map to
                // index 1. Any other name, including "X " with a trailing space, gives null.
                if ("X" == memberName || "x" == memberName)
                    componentIndex = 1;
                else if ("Y" == memberName || "y" == memberName)
                    componentIndex = 2;
                else if ("Z" == memberName || "z" == memberName)
                    componentIndex = 3;
                else                          
                    return null;

                // A new component view is created on each call and holds a reference to this
                // point, so views never go stale.
                return new ECDDPoint3dComponentValue (this, componentIndex);
                }
            }

        /// <summary>
        /// Gets the type of the contained value
        /// </summary>
        public override IECType Type
            {
            get { return ECObjects.PointType; }
            }

        /// <summary>
        /// Dump the contained value readably.
        /// </summary>
        /// <param name="output"></param>
        /// <param name="linePrefix"></param>
        public override void Dump (TextWriter output, string linePrefix)
            {
            base.Dump (output, linePrefix);

            if (linePrefix == null)
                linePrefix = "";

            if (IsNull)
                {
                output.WriteLine (linePrefix + "IECPrimitiveValue.StringValue = NULL");
                }
            else
                {
                output.WriteLine ("{0}IECPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue);
                }
            }

        /// <summary>
        /// Returns true if the value is not NULL
        /// </summary>
        /// <param name="doubleValue"></param>
        public override bool TryGetDoubleValue (out double doubleValue)
            {
            // A point never converts to a double, so this reports false even when the point holds
            // a value.
            doubleValue = 0;
            return false;
            }

        /// <summary>
        /// Returns true if the value is not NULL
        /// </summary>
        /// <param name="dPoint3dValue"></param>
        public virtual bool TryGetDPoint3dValue (out DPoint3d dPoint3dValue)
            {
            DPoint3d dpv;

            if (IsNull)
                {
                dPoint3dValue = new DPoint3d();
                return false;
                }

            dpv = DPoint3dValue;
            dPoint3dValue = dpv;
            return true;
            }

        /// <summary>
        /// Returns true if the value is not NULL
        /// </summary>
        /// <param name="geometryValue"></param>
        public override bool TryGetGeometryValue (out IGeometry geometryValue)
            {
            DPoint3d dpv;

            if (IsNull)
                {
                geometryValue = null;
                return false;
                }

            dpv = DPoint3dValue;
            geometryValue = new Coordinate (new Bentley.Geometry.DPoint3d (dpv.X, dpv.Y, dpv.Z));
            return true;
            }

        /// <summary>
        /// Returns true if the value is not NULL
        /// </summary>
        /// <param name="intValue"></param>
        public override bool TryGetIntValue (out int intValue)
            {
            // As with doubles, a point never converts to an int, and this reports false regardless
            // of nullness.
            intValue = 0;
            return false;
            }

        /// <summary>
        /// Returns true if the value is not NULL
        /// </summary>
        /// <param name="stringValue"></param>
        public override bool TryGetStringValue (out string stringValue)
            {
            if (IsNull)
                {
                stringValue = null;
                return false;
                }

            stringValue = this.FormatAsStringValue();
            return true;
            }
        }
    }
