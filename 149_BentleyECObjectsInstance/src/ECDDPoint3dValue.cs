/*
 * Stores a three-coordinate point for a primitive property and presents it as a DPoint3d, as text,
 * as XML text and as a Coordinate geometry. Reads go to ECDValueContainer.GetPoint3DValue. Writes
 * pass from DPoint3dValue to InternalValue, which checks read-only status, and then to
 * InternalValueNoReadOnlyCheck. That last step validates, stores through
 * ECDValueContainer.SetPoint3DValue and notifies the owning instance only when the store succeeds.
 * The string indexer hands out ECDDPoint3dComponentValue wrappers for single coordinates, while
 * conversions to or from a lone double or int are refused.
 */
using System;
using System.IO;
using System.Globalization;

using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;
using Bentley.Exceptions;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;


namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Represents a Geometric Point.
    /// </summary>
    internal class ECDDPoint3dValue : ECDPrimitiveValue, IECPrimitiveStructValue
        {
        /// <summary>
        /// Gets or sets the Point value of this property
        /// </summary>
        /// <value>The Point value of this property.</value>
        public virtual DPoint3d DPoint3dValue
            {
            get
                {
                return InternalValue;
                }
            set
                {
                InternalValue = value;
                }
            }

        /// <summary>
        /// Read-only status is checked here before storing. Code that must bypass that check sets
        /// InternalValueNoReadOnlyCheck directly.
        /// </summary>
        public virtual DPoint3d InternalValue
            {
            get
                {
                return ECDValueContainer.GetPoint3DValue (this);
                }
            set
                {
                CheckReadOnly();
                InternalValueNoReadOnlyCheck = value;
                }
            }

        /// <summary>
        /// The unboxing cast accepts only a boxed DPoint3d; any other object throws
        /// InvalidCastException before anything is stored.
        /// </summary>
        public override object NativeValue
            {
            get { return DPoint3dValue; }
            set { DPoint3dValue = (DPoint3d)value; }
            }

        private string FormatAsStringValue ()
            {
            DPoint3d pt = DPoint3dValue;
            // Coordinates use invariant formatting and default double text, so (1.5, -2, 0)
            // becomes "1.5,-2,0". The comma separator stays unambiguous because the decimal mark
            // is always a dot.
            return string.Format(NumberFormatInfo.InvariantInfo, "{0},{1},{2}", pt.X, pt.Y, pt.Z);
            }

        public override string StringValue
            {
            get 
                {
                // Unlike TryGetStringValue, a null point throws NullValue here rather than
                // returning a failure flag.
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue(Instance, Property));
                
                return FormatAsStringValue();
                }
            set
                {
                DPoint3d dpV;
                // Parsing is left to ECObjects.StringToPoint. The parsed point then takes the full
                // write path with read-only check, validation and notification.
                ECObjects.StringToPoint (out dpV, value);
                DPoint3dValue = dpV;
                }
            }

        public override string XmlStringValue
            {
            get
                {
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue(Instance, Property));

                DPoint3d tempVal = DPoint3dValue;
                // The "r" round-trip format keeps full precision for each coordinate, so XML text
                // reads back to the exact same point, unlike the default formatting used by
                // StringValue.
                return String.Format(NumberFormatInfo.InvariantInfo, "{0:r},{1:r},{2:r}", tempVal.X, tempVal.Y, tempVal.Z);
                }
            }

        public override double DoubleValue 
            {
            get 
                { 
                // A point is not converted to a single number. A null point reports NullValue, any
                // other state reports CantConvert, and the setter throws whatever value it is
                // given.
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue(Instance, Property));
                throw new ECObjectsException.CantConvert ("DPoint3d", "Double");
                }
            set 
                { 
                throw new ECObjectsException.CantConvert ("Double", "DPoint3d");
                }
            }

        public override int IntValue
            {
            get 
                { 
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue(Instance, Property));
                throw new ECObjectsException.CantConvert ("DPoint3d", "Int");
                }
            set 
                { 
                throw new ECObjectsException.CantConvert ("Int", "DPoint3d");
                }
            }

         public override IGeometry GeometryValue
            {
            get 
                {
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue(Property.Name));
                return new Coordinate (DPoint3dValue);
                }
            set
                {
                // Read-only status is checked and the incoming geometry is validated before the
                // type test. Only a Coordinate is converted; any other geometry type throws
                // CantConvert naming both type names.
                CheckReadOnly();
                Validate (value);

                Coordinate point = value as Coordinate;
                if (null == point)
                    throw ThrowingPolicy.Apply (new ECObjectsException.CantConvert(value.GetType().Name, Property.Type.Name));
                
                DPoint3d pointValue;
                point.GetCoordinate(out pointValue);
                // Assigning DPoint3dValue runs the normal store path, including its own read-only
                // check and validation of the extracted point.
                DPoint3dValue = pointValue;
                
                IECInstance instance = Instance;
                if (null != instance)
                    instance.OnECPropertyValueChanged (this);
                }
            }

        public virtual IECPropertyValue this [string accessString] 
            {
            get
                {
                // Member names match as one letter of either case, so "y" gives component 2.
                // Longer names such as "XY", and null or empty strings, give null. Each call
                // builds a new wrapper that holds no value of its own.
                if (string.IsNullOrEmpty (accessString))
                    return null;

                int member;
                if ("X" == accessString || "x" == accessString)
                    member = 1;
                else if ("Y" == accessString || "y" == accessString)
                    member = 2;
                else if ("Z" == accessString || "z" == accessString)
                    member = 3;
                else
                    return null;
                
                return new ECDDPoint3dComponentValue (this, member);
                }
            }

        public override IECType Type
            { get { return ECObjects.PointType; } }

        public override void Dump(TextWriter output, string linePrefix)
            {
            base.Dump(output, linePrefix);

            if (null == linePrefix)
                linePrefix = "";

            // The null branch avoids reading StringValue, whose getter throws on a null point.
            if (IsNull)
                {
                output.WriteLine(linePrefix + "IECPrimitiveValue.StringValue = NULL");
                }
            else
                {
                output.WriteLine("{0}IECPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue);
                }
            }

        /// <summary>
        /// These scalar tries report failure whether or not the point is null, matching the
        /// DoubleValue and IntValue getters, which throw.
        /// </summary>
        public override bool TryGetDoubleValue(out double doubleValue)
            {
            doubleValue = 0;
            return false;
            }
     
        /// <summary>
        /// Try to get the <see cref="ECDDPoint3dValue"/> value.
        /// </summary>
        /// <param name="dPoint3dValue">(output) The Point3d value.</param>
        /// <returns>True if the value was able to be retrieved.</returns>
        public virtual bool TryGetDPoint3dValue (out DPoint3d dPoint3dValue)
            {
            if (IsNull)
                {
                // A null point yields a default DPoint3d alongside false, so callers must check
                // the result rather than the coordinates.
                dPoint3dValue = new DPoint3d();
                return false;
                }
            dPoint3dValue = DPoint3dValue;
            return true;
            }
        public override bool TryGetGeometryValue(out IGeometry geometryValue)
            {
            if (IsNull)
                {
                geometryValue = null;
                return false;
                }
            DPoint3d p3d = DPoint3dValue;
            geometryValue=new Coordinate(p3d);
            return true;
            }
        public override bool TryGetIntValue(out int intValue)
            {
            intValue = 0;
            return false;
            }

        public override bool TryGetStringValue(out string stringValue) 
            {
            if (IsNull)
                {
                stringValue = null;
                return false;
                }
            stringValue = FormatAsStringValue();
            return true;
            }

        /// <summary>
        /// Allows caller to directly change the IECPoint Value.
        /// This API BYPASSES any calculated property evaluation or testing for read-only status.
        /// </summary>
        internal DPoint3d InternalValueNoReadOnlyCheck
            {
            set
                {
                Validate (value);

                // Notification happens only when the container reports success, and only if the
                // value belongs to an instance. A failed store raises no notification.
                if (ECOStatus.Success == ECDValueContainer.SetPoint3DValue(this, value))
                    {
                    IECInstance instance = Instance;

                    if (null != instance)
                        instance.OnECPropertyValueChanged(this);
                    }
                }
            }
        }
    }
