/*
 * Holds a three-dimensional point property of a native-backed instance. It stores and fetches the
 * point through the NativeBackedECInstance accessors and raises the instance's change notification
 * after each store. The point can be read as a native DPoint3d, as comma-separated text, as
 * round-trip XML text and as a Coordinate geometry. It can be set from text, a native value or a
 * Coordinate, while conversion to a single double or int is refused. The string indexer returns
 * DPoint3dComponentValue objects whose writes read the point here, change one coordinate and
 * assign it back through NativeValue, ending in the same InternalValue setter.
 */
using System;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.Exceptions;
using Bentley.Geometry;
using Bentley.Geometry.Common;

namespace Bentley.DgnPlatformNET.DgnEC.NativeBacked
    {
    using DPoint3d = Bentley.Geometry.DPoint3d;
    using DPoint2d = Bentley.Geometry.DPoint2d;
    // A structure containing three double components for point
    internal class DPoint3dPropertyValue : PrimitivePropertyValue, IECPrimitiveStructValue
        {
        /// <summary>
        /// Invariant culture fixes the decimal separator, so (1.5, 2, -3.25) is formatted as
        /// "1.5,2,-3.25".
        /// </summary>
        private string FormatAsStringValue ()
            {
            DPoint3d point = this.DPoint3dValue;
            return string.Format (System.Globalization.NumberFormatInfo.InvariantInfo, "{0},{1},{2}", point.x, point.y, point.z);
            }

        public DPoint3dPropertyValue (NativeBackedInstance instance, IECProperty prop, ECValueAccessor va) : base (instance, prop, va)
            {
            }

        #region IECPrimitiveStructValue interface
        /// <summary>
        /// Forwards to InternalValue for the IECPrimitiveStructValue interface.
        /// </summary>
        public DPoint3d DPoint3dValue
            {
            get { return this.InternalValue; }
            set { this.InternalValue = value; }
            }
        #endregion
        # region additional properties supporting IECPrimitiveStructValue interface

        public DPoint3d InternalValue
            {
            get 
                { 
                // Fetched from the native instance on every read, with no cached copy kept here.
                return NativeBackedECInstance.GetPoint3DValue (this);
                }

            set 
                { 
                // The point is stored first and the owning instance, if any, is notified
                // afterwards, so listeners observe the new point.
                NativeBackedECInstance.SetPoint3DValue (this, value);
                
                IECInstance instance = this.Instance;
                if (null != instance)
                    {
                    instance.OnECPropertyValueChanged (this);
                    }
                }
            }

        public override Object NativeValue
            {
            get { return this.InternalValue; }
            // Accepts only a DPoint3d; any other type fails the cast.
            set { this.InternalValue = (DPoint3d) value; }
            }

        public override string StringValue
            {
            get
                {
                // A null point reports NullValue through ThrowingPolicy instead of being
                // formatted.
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, Property));

                return FormatAsStringValue();
                }
            set
                {
                DPoint3d point;
                // ECObjects.StringToPoint does the parsing. The result is written through
                // DPoint3dValue, so it is stored and notified like any other write.
                Bentley.ECObjects.ECObjects.StringToPoint (out point, value);
                DPoint3dValue = point;
                }
            }

        public override string XmlStringValue
            {
            get 
                {
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, Property));

                DPoint3d point = this.DPoint3dValue;
                // The "r" format keeps every digit, so (0.1, 1.0/3, 2) becomes
                // "0.1,0.3333333333333333,2".
                return string.Format (System.Globalization.NumberFormatInfo.InvariantInfo, "{0:r},{1:r},{2:r}", point.x, point.y, point.z);
                }
            }

        public override double DoubleValue
            {
            get
                {
                // Null is reported first; a present point still never reads as a single double.
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, this.Property));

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
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, this.Property));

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
                // This null error is built from the property name alone, while the other null
                // checks here pass the instance and the property.
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Property.Name));

                // Wraps the current point in a new Coordinate on each read.
                return new Coordinate (this.InternalValue);
                }
            set 
                {
                // The read-only and validation checks run before anything is written, so if either
                // throws, the stored point is left as it was.
                CheckReadOnly(); 
                Validate (value);

                Coordinate pnt = value as Coordinate;
                // Any geometry other than a Coordinate is rejected with CantConvert, naming its
                // runtime type and the property's type.
                if (null == pnt)
                    throw ThrowingPolicy.Apply (new ECObjectsException.CantConvert (value.GetType().Name, this.Property.Type.Name));

                DPoint3d native;
                pnt.GetCoordinate (out native);

                // InternalValue's setter both stores the point natively and raises
                // OnECPropertyValueChanged.
                InternalValue = native;
                
                var instance = Instance;
                if (null != instance)
                    {
                    Instance.OnECPropertyValueChanged (this);
                    }
                }
            }

        public IECPropertyValue this[string accessString]
            {
            get
                {
                if (String.IsNullOrEmpty (accessString))
                    return null;

                int componentIndex;
                // Only X, Y and Z, in either case, map to components 1, 2 and 3. Null, empty and
                // any other string return null, and each successful lookup creates a new component
                // object.
                switch (accessString)
                    {
                    case "X":
                    case "x":
                        componentIndex = 1;
                        break;
                    case "Y":
                    case "y":
                        componentIndex = 2;
                        break;
                    case "Z":
                    case "z":
                        componentIndex = 3;
                        break;
                    default:
                        return null;
                    }

                return new DPoint3dComponentValue (this, componentIndex);
                }
            }
        #endregion

        public override IECType Type
            {
            // Reports the three-dimensional point type.
            get { return Bentley.ECObjects.ECObjects.PointType; }
            }

        public override IECPropertyValue Clone (IECValueContainer container)
            {
            // The container argument is not used. The clone targets the same native instance and
            // property through a new accessor created from this one's.
            return new DPoint3dPropertyValue (NativeBackedECInstance, Property, new ECValueAccessor (ValueAccessor));
            }

        public override void Dump (System.IO.TextWriter output, string linePrefix)
            {
            base.Dump (output, linePrefix);
            
            // A null prefix becomes empty, so a point (1, 2, 3) dumps as
            // "IECPrimitiveValue.StringValue = <1,2,3>".
            if (null == linePrefix)
                linePrefix = "";

            if (IsNull)
                output.WriteLine (linePrefix + "IECPrimitiveValue.StringValue = NULL");
            else
                output.WriteLine ("{0}IECPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue);
            }

        public override bool TryGetDoubleValue (out double doubleValue)
            {
            // Always false, because a point has no single-double form.
            doubleValue = 0;
            return false;
            }

        public virtual bool TryGetDPoint3dValue (out DPoint3d dPoint3dValue)
            {
            if (IsNull)
                {
                // When the value is null, the out point is default-constructed and false is
                // returned.
                dPoint3dValue = new DPoint3d();
                return false;
                }

            DPoint3d point = this.InternalValue;
            dPoint3dValue = point;
            return true;
            }

        public override bool TryGetGeometryValue (out IGeometry geometryValue)
            {
            // Gives the same result as GeometryValue's getter, but reports a null value through
            // the return value instead of throwing.
            if (IsNull)
                {
                geometryValue = null;
                return false;
                }

            DPoint3d point = (DPoint3d) this.InternalValue;
            geometryValue = new Coordinate (point);
            return true;
            }

        public override bool TryGetIntValue (out int intValue)
            {
            intValue = 0;
            return false;
            }

        public override bool TryGetNativeValue (out Object nativeValue)
            {
            DPoint3d point = new DPoint3d ();
            if (this.TryGetDPoint3dValue (out point))
                {
                nativeValue = point;
                return true;
                }

            // On failure the out value is the boxed default point, not null.
            nativeValue = point;
            return false;
            }

        public override bool TryGetStringValue (out string stringValue)
            {
            if (IsNull)
                {
                stringValue = null;
                return false;
                }

            // Uses the same invariant comma format as StringValue.
            stringValue = FormatAsStringValue ();
            return true;
            }

        }
    }
