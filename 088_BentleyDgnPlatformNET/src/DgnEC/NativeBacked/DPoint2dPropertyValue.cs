/*
 * Holds a two-dimensional point property of a native-backed instance. It reads and writes the
 * point through the NativeBackedECInstance accessors and raises the instance's change notification
 * on every write. The point can be read as a native value, as comma-separated text, as round-trip
 * XML text or as a Coordinate geometry; conversion to a single double or int is refused. The
 * string indexer hands out DPoint2dComponentValue objects that edit one coordinate by reading the
 * whole point here, changing it and assigning it back. Writes made here and through components
 * therefore all end in InternalValue's setter.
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
    // A structure containing two double components for point
    internal class DPoint2dPropertyValue : PrimitivePropertyValue
        {
        /// <summary>
        /// Invariant culture keeps the decimal separator fixed, so (1.5, -2) becomes "1.5,-2".
        /// </summary>
        private string FormatAsStringValue ()
            {
            DPoint2d point = this.DPoint2dValue;
            return string.Format (System.Globalization.NumberFormatInfo.InvariantInfo, "{0},{1}", point.x, point.y);
            }

        public DPoint2dPropertyValue (NativeBackedInstance instance, IECProperty prop, ECValueAccessor va) : base (instance, prop, va)
            {
            }

        #region IECPrimitiveStructValue interface
        /// <summary>
        /// Public alias that forwards to InternalValue.
        /// </summary>
        public DPoint2d DPoint2dValue
            {
            get { return this.InternalValue; }
            set { this.InternalValue = value; }
            }
        #endregion
        # region additional properties supporting IECPrimitiveStructValue interface

        public DPoint2d InternalValue
            {
            get
                {
                // Fetched from the native instance on every read; nothing is cached in this
                // object.
                return NativeBackedECInstance.GetPoint2DValue (this);
                }

            set
                {
                // The value is stored before the notification, so listeners see the new point.
                // With no owning instance the value is stored without any notification.
                NativeBackedECInstance.SetPoint2DValue (this, value);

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
            // Accepts only a DPoint2d; any other type fails the cast.
            set { this.InternalValue = (DPoint2d) value; }
            }

        public override string StringValue
            {
            get
                {
                // A null point is reported through ThrowingPolicy rather than being formatted as a
                // default point.
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, Property));

                return FormatAsStringValue();
                }
            set
                {
                DPoint2d point = new DPoint2d();
                // ECObjects.StringToDPoint2d does the parsing. The result is assigned through
                // DPoint2dValue, so a text assignment is stored and notified like any other write.
                Bentley.ECObjects.ECObjects.StringToDPoint2d (out point, value);
                DPoint2dValue = point;
                }
            }

        public override string XmlStringValue
            {
            get
                {
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, Property));

                DPoint2d point = this.DPoint2dValue;
                // The "r" format keeps every digit, so (0.1, 1.0/3) is written as
                // "0.1,0.3333333333333333".
                return string.Format (System.Globalization.NumberFormatInfo.InvariantInfo, "{0:r},{1:r}", point.x, point.y);
                }
            }

        public override double DoubleValue
            {
            get
                {
                // Null is checked first, so a missing point reports NullValue; a present point can
                // still never be read as one double.
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, this.Property));

                throw new ECObjectsException.CantConvert ("DPoint2d", "Double");
                }
            set
                {
                throw new ECObjectsException.CantConvert ("Double", "DPoint2d");
                }
            }

        public override int IntValue
            {
            get
                {
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, this.Property));

                throw new ECObjectsException.CantConvert ("DPoint2d", "Int");
                }
            set
                {
                throw new ECObjectsException.CantConvert ("Int", "DPoint2d");
                }
            }

        /// <summary>
        /// Only the single letters X and Y, in either case, are recognised. Null, empty and any
        /// other string, such as "Z" or "X.Y", return null. Each successful lookup creates a new
        /// component object bound to this value.
        /// </summary>
        public IECPropertyValue this[string accessString]
            {
            get
                {
                if (String.IsNullOrEmpty (accessString))
                    return null;

                int componentIndex;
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
                    default:
                        return null;
                    }

                return new DPoint2dComponentValue (this, componentIndex);
                }
            }
        #endregion

        public override IECType Type
            {
            get { return Bentley.ECObjects.ECObjects.Point2dType; }
            }

        public override IECPropertyValue Clone (IECValueContainer container)
            {
            // The container argument is not used. The clone is bound to the same native instance
            // and property, with a new accessor created from this one's.
            return new DPoint2dPropertyValue (NativeBackedECInstance, Property, new ECValueAccessor (ValueAccessor));
            }

        public override void Dump (System.IO.TextWriter output, string linePrefix)
            {
            base.Dump (output, linePrefix);

            // A null prefix is treated as empty, so a point (1, 2) with no prefix dumps as
            // "IECPrimitiveValue.StringValue = <1,2>".
            if (null == linePrefix)
                linePrefix = "";

            if (IsNull)
                output.WriteLine (linePrefix + "IECPrimitiveValue.StringValue = NULL");
            else
                output.WriteLine ("{0}IECPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue);
            }

        public override bool TryGetDoubleValue (out double doubleValue)
            {
            // A point has no single-double form, so this fails even when a value is present.
            doubleValue = 0;
            return false;
            }

        public virtual bool TryGetDPoint2dValue (out DPoint2d dPoint2dValue)
            {
            if (IsNull)
                {
                // When the value is null, the out value is a default-constructed point and the
                // result is false.
                dPoint2dValue = new DPoint2d();
                return false;
                }

            DPoint2d point = this.InternalValue;
            dPoint2dValue = point;
            return true;
            }

        public override bool TryGetGeometryValue (out IGeometry geometryValue)
            {
            if (IsNull)
                {
                geometryValue = null;
                return false;
                }

            // The 2D point is turned into a DPoint3d by an explicit conversion before being
            // wrapped as a Coordinate.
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
            DPoint2d point = new DPoint2d();
            if (this.TryGetDPoint2dValue (out point))
                {
                nativeValue = point;
                return true;
                }

            // On failure the out value is the boxed default point from the failed attempt, not
            // null.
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
