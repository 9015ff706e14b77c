/*
 * Wraps a DPoint2d property value stored in an ECDInstance. InternalValue does the actual read and
 * write through ECDValueContainer, and a write notifies the instance only when the container
 * reports Success. DPoint2dValue, NativeValue and StringValue all go through InternalValue. The
 * string indexer hands out ECDDPoint2dComponentValue views so that X and Y can be reached as
 * separate double values. The point converts to text and to a Coordinate geometry, but not to an
 * int or a double.
 */
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Bentley.GeometryNET;
using Bentley.Geometry.Common;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    // The value implementation for EC DPoint2d values
    // If the property is of type DPoint2d, then the value object will be of this type
    internal class ECDDPoint2dValue : ECDPrimitiveValue, IECPrimitiveStructValue
        {
        internal ECDDPoint2dValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue)
            : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            }

        #region implementation
        /// <summary>
        /// Uses invariant formatting with a comma between the coordinates, so the point (1.5,-2)
        /// gives "1.5,-2". The point is read through the virtual DPoint2dValue.
        /// </summary>
        private string FormatAsStringValue ()
            {
            DPoint2d value = this.DPoint2dValue;
            return string.Format (NumberFormatInfo.InvariantInfo, "{0},{1}", value.X, value.Y);
            }
        #endregion
        #region IECPrimitiveStructValue Implementation
        /// <inheritdoc />
        virtual public DPoint2d DPoint2dValue
            {
            get
                {
                // Reads and writes pass straight through to InternalValue, which does the checks
                // and the storage.
                return this.InternalValue;
                }
            set
                {
                this.InternalValue = value;
                }
            }

        /// <summary> Indexer implementation - enables access to component values (.X and .Y) on this struct value </summary>
        /// <param name="accessor"> access string of value (not the full property accessor, just the X and Y) </param>
        /// <returns> value for the requested access string. Returns NULL if no name found</returns>
        virtual public IECPropertyValue this [string accessor]
            {
            get
                {
                // A null or empty accessor returns null instead of throwing.
                if (string.IsNullOrEmpty (accessor))
                    return null;

                int componentIndex = 0;
                // Only "X", "x", "Y" and "y" are accepted. Any other text, such as "Z" or "Xy",
                // returns null.
                if (accessor == "X" || accessor == "x")
                    componentIndex = 1/*X*/;
                else if (accessor == "Y" || accessor == "y")
                    componentIndex = 2/*Y*/;
                else
                    return null;

                // A new view is made on every call, and it reads and writes the point live rather
                // than holding a copy.
                return new ECDDPoint2dComponentValue (this, componentIndex);
                }
            }
        #endregion

        #region ECDValueTypeObject implementation
        /// <summary> Value access to contained DPoint2d value. No type checking - callers must ensure type safety. </summary>
        virtual public DPoint2d InternalValue
            {
            get
                {
                return ECDValueContainer.GetPoint2DValue (this);
                }
            set
                {
                // The read-only check and validation both run before anything is stored. A failure
                // leaves the stored point unchanged.
                this.CheckReadOnly();
                this.Validate (value);

                ECOStatus status = ECDValueContainer.SetPoint2DValue (this, value);
                // The instance is notified only when the container reports Success, so a failed
                // store raises no event.
                if (ECOStatus.Success == status)
                    {
                    IECInstance instance = this.Instance;
                    if (null != instance)
                        instance.OnECPropertyValueChanged (this);
                    }
                }
            }
        #endregion

        #region IECPropertyValue implementation
        /// <inheritdoc />
        public override object NativeValue
            {
            get
                {
                return this.DPoint2dValue;
                }
            set
                {
                // Unboxing needs a boxed DPoint2d, so any other object makes the cast throw.
                this.DPoint2dValue = (DPoint2d)value;
                }
            }

        /// <inheritdoc />
        public override string StringValue
            {
            get
                {
                // A NULL value reports NullValue through the throwing policy instead of
                // formatting.
                if (IsNull)
                    throw Exceptions.ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, Property));

                return FormatAsStringValue();
                }
            set
                {
                // ECObjects.StringToDPoint2d fills a Bentley.Geometry.DPoint2d, which is then
                // copied into the GeometryNET DPoint2d that the store expects.
                Bentley.Geometry.DPoint2d point;
                ECObjects.StringToDPoint2d (out point, value);
                this.DPoint2dValue = new DPoint2d (point.X, point.Y);
                }
            }

        /// <inheritdoc />
        public override string XmlStringValue
            {
            get
                {
                if (IsNull)
                    throw Exceptions.ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, this.Property));

                DPoint2d value = this.DPoint2dValue;
                // The "r" format with invariant info round-trips both coordinates, while
                // StringValue uses the default formatting.
                return string.Format (NumberFormatInfo.InvariantInfo, "{0:r},{1:r}", value.X, value.Y);
                }
            }
        
        /// <inheritdoc />
        public override double DoubleValue
            {
            get
                {
                // A NULL value reports NullValue. A non-null point always ends in CantConvert.
                if (IsNull)
                    throw Exceptions.ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, Property));

                throw new ECObjectsException.CantConvert ("DPoint2d", "Double");
                }
            set
                {
                throw new ECObjectsException.CantConvert ("Double", "DPoint2d");
                }
            }

        /// <inheritdoc />
        public override int IntValue
            {
            get
                {
                if (IsNull)
                    throw Exceptions.ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, Property));

                throw new ECObjectsException.CantConvert ("DPoint2d", "Int");
                }
            set
                {
                throw new ECObjectsException.CantConvert ("Int", "DPoint2d");
                }
            }

        /// <inheritdoc />
        public override IECType Type
            {
            get
                {
                return ECObjects.Point2dType;
                }
            }
        #endregion

        #region ECDPrimitiveValue implementation
        /// <inheritdoc />
        public override void Dump (TextWriter output, string linePrefix)
            {
            base.Dump (output, linePrefix);
            if (linePrefix == null)
                linePrefix = "";

            // The NULL case is handled on its own, because StringValue throws on NULL.
            if (IsNull)
                output.WriteLine (linePrefix + "IECPrimitiveValue.StringValue = NULL");
            else
                output.WriteLine ("{0}IECPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue);
            }

        /// <inheritdoc />
        [return: MarshalAs (UnmanagedType.U1)]
        public override bool TryGetDoubleValue (out double doubleValue)
            {
            // A point never converts to double, so this always fails.
            doubleValue = 0.0;
            return false;
            }

        /// <inheritdoc />
        [return: MarshalAs (UnmanagedType.U1)]
        public virtual bool TryGetDPoint2dValue (out DPoint2d dPoint2dValue)
            {
            // A NULL value gives a default DPoint2d with false, and never throws.
            if (IsNull)
                {
                dPoint2dValue = new DPoint2d();
                return false;
                }

            DPoint2d value = this.DPoint2dValue;
            dPoint2dValue = value;
            return true;
            }

        /// <inheritdoc />
        [return: MarshalAs (UnmanagedType.U1)]
        public override bool TryGetGeometryValue (out IGeometry geometryValue)
            {
            if (IsNull)
                {
                geometryValue = null;
                return false;
                }

            // The point is converted to DPoint3d with an explicit cast, and the Coordinate takes
            // all three coordinates from that result.
            DPoint3d value = (DPoint3d)this.DPoint2dValue;
            geometryValue = new Coordinate (new Bentley.Geometry.DPoint3d (value.X, value.Y, value.Z));
            return true;
            }

        /// <inheritdoc />
        [return: MarshalAs (UnmanagedType.U1)]
        public override bool TryGetIntValue(out int intValue)
            {
            // A point never converts to int, so this always fails.
            intValue = 0;
            return false;
            }

        /// <inheritdoc />
        [return: MarshalAs (UnmanagedType.U1)]
        public override bool TryGetStringValue(out string stringValue)
            {
            if (IsNull)
                {
                stringValue = null;
                return false;
                }

            // Uses the same invariant "x,y" text as StringValue, but returns false instead of
            // throwing when the value is NULL.
            stringValue = FormatAsStringValue();
            return true;
            }
        #endregion
        }
    }
