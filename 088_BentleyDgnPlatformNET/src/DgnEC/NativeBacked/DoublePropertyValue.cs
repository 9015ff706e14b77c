using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using System;
using System.IO;
using System.Globalization;

namespace Bentley.DgnPlatformNET.DgnEC.NativeBacked
{
    /// <summary>
    /// <see cref="IECPropertyValue"/> implementation for values that are expected to be primitives.
    /// </summary>
    internal class DoublePropertyValue : PrimitivePropertyValue
    {
        /// <summary>
        /// Determines whether a double is value is within Int32 range.
        /// </summary>
        /// <param name="doubleValue">The double value.</param>
        /// <returns><c>true</c> if the double value is within range, or <c>false</c> if it is outside Int32 range.</returns>
        internal static bool CanConvertToInt (double doubleValue)
        {
            // Bounds are inclusive, so 2147483647.9 passes and the cast truncates it to
            // Int32.MaxValue.
            return (doubleValue <= Int32.MaxValue && doubleValue >= Int32.MinValue);
        }  

        public DoublePropertyValue(NativeBackedInstance instance, IECProperty prop, ECValueAccessor va)
            : base(instance, prop, va)
        {}

        #region Overridables
        /// <summary>
        /// Gets/Sets the value of this <see cref="IECPropertyValue"/> as a <c>double</c>.
        /// </summary>
        public virtual double InternalValue 
        {
            get
            {
                return NativeBackedECInstance.GetDoubleValue(this);
            }

            set
            {
                NativeBackedECInstance.SetDoubleValue(this, value);
            }
        }
        
        /// <summary>
        /// Gets/sets this <see cref="IECPropertyValue"/> as a <c>double</c>.
        /// </summary>
        public override double DoubleValue
        {
            get
            {
                return this.InternalValue;
            }
            set   
            { 
                this.InternalValue = value;
            }
            
        }

        /// <summary>
        /// Gets/sets this <see cref="IECPropertyValue"/> as a <c>object</c>.
        /// </summary>
        public override object NativeValue
        {
            get
            {
                return this.InternalValue;
            }
            set 
            {
                // An unboxing cast: a boxed int or float throws InvalidCastException instead of
                // widening.
                this.InternalValue = (double) value;
            }
        }

        /// <summary>
        /// Gets/sets this <see cref="IECPropertyValue"/> as a <c>string</c>.
        /// </summary>
        public override string StringValue
        {
            get
            {
                // Invariant "g" gives shortest general form with a dot, e.g. 0.1 becomes "0.1" and
                // 1e20 becomes "1E+20"; it may not round-trip every double.
                return this.DoubleValue.ToString ("g", NumberFormatInfo.InvariantInfo);
            }
            set
            {
                this.DoubleValue = Bentley.ECObjects.ECObjects.StringToDouble (value);
            }
        }

        /// <summary>
        /// Gets this <see cref="IECPropertyValue"/> as a xml raw <c>string</c>
        /// </summary>
        public override string XmlStringValue
        {
            // "r" is round-trip format, so parsing the XML text gives back exactly the same
            // double.
            get { return this.DoubleValue.ToString ("r", NumberFormatInfo.InvariantInfo); }
        }

        /// <summary>
        /// Gets/sets this <see cref="IECPropertyValue"/> as a <c>int</c>.
        /// </summary>
        /// <exception cref="ECObjectsException.CantConvert">The value of the double is outside the range of a 32 bit signed integer.</exception>
        public override int IntValue
        {
            get
            {
                double doubleValue = this.DoubleValue;
                // Checked first because casting an out-of-range double to int gives an unspecified
                // value rather than an error.
                if (!CanConvertToInt (doubleValue))
                    throw new ECObjectsException.CantConvert("Double", "Int");

                // Truncates toward zero, e.g. -3.7 becomes -3.
                return (int) doubleValue;
            }
            set
            {
                // Every int is exactly representable as a double, so this widening loses nothing.
                this.DoubleValue = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="ECObjects.DoubleType"/>.
        /// </summary>
        public override Bentley.ECObjects.Schema.IECType Type
        {
            get
            {
                return Bentley.ECObjects.ECObjects.DoubleType;
            }
        }

        #endregion

        #region TypesafeMembers

        /// <summary>
        /// Gets the requested value.
        /// </summary>
        /// <param name="doubleValue">[out] The double value.</param>
        /// <returns>Returns <c>true</c> if this value is valid, or <c>false</c> otherwise.</returns>
        public override bool TryGetDoubleValue (out double doubleValue)
        {
            if (this.IsNull)
            {
                doubleValue = 0;
                return false;
            }
            
            doubleValue = this.InternalValue;
            return true;
        }

        /// <summary>
        /// Obtains the <c>int</c> value of this <see cref="IECPropertyValue"/>. If this <see cref="IECPropertyValue"/> represents a valid int (as judged by its
        /// <see cref="IECProperty.Type"/>), then the valid value is returned, otherwise <c>false</c> is returned and the value of <paramref name="intValue"/> is undefined.
        /// </summary>
        /// <param name="intValue">[out] The <c>int</c> value if this function succeeds.</param>
        /// <returns><c>true</c> on success.</returns>
        public override bool TryGetIntValue (out int intValue)
        {
            if (!this.IsNull)
            {
                double doubleValue = this.InternalValue;
                // Out-of-range values give false and 0 instead of the exception the IntValue
                // getter would throw.
                if (CanConvertToInt (doubleValue))
                {
                    intValue = this.IntValue;
                    return true;
                }
            }

            intValue = 0;
            return false;
        }

        /// <summary>
        /// Gets the native value without first checking for null.
        /// </summary>
        /// <param name="nativeValue">[out] The native value.</param>
        /// <returns>Returns <c>true</c> if this value is valid, or <c>false</c> otherwise.</returns>
        public override bool TryGetNativeValue (out object nativeValue)
        {
            if (this.IsNull)
            {
                nativeValue = null;
                return false;
            }
            
            nativeValue = this.InternalValue;
            return true;
        }

        /// <summary>
        /// Obtains the <c>string</c> value of this <see cref="IECPropertyValue"/>. If this <see cref="IECPropertyValue"/> represents a valid string (as judged by its
        /// <see cref="IECProperty.Type"/>), then the valid value is returned, otherwise <c>false</c> is returned and the value of <paramref name="stringValue"/> is undefined.
        /// </summary>
        /// <param name="stringValue">[out] The <c>string</c> value if this function succeeds.</param>
        /// <returns><c>true</c> on success.</returns>
        public override bool TryGetStringValue (out string stringValue)
        {
            if (this.IsNull)
            {
                stringValue = null;
                return false;
            }
            double value = this.InternalValue;
            // Same invariant "g" format as StringValue, not the round-trip "r" format used for
            // XML.
            stringValue = value.ToString ("g", NumberFormatInfo.InvariantInfo);
            return true;
        }
        #endregion

        /// <seealso cref="IECPropertyValue.Clone(IECValueContainer)"/>
        public override IECPropertyValue Clone (IECValueContainer container)
        {
            // The copy shares the native instance and property, with its own accessor copy; the
            // container argument is not used.
            return new DoublePropertyValue (this.NativeBackedECInstance, this.Property, new ECValueAccessor(this.ValueAccessor));
        }

        /// <seealso cref="IECPropertyValue.Dump(TextWriter, string)"/>
        public override void Dump (TextWriter output, string linePrefix)
        {
            base.Dump (output, linePrefix);
            if (null == linePrefix)
                linePrefix = "";

            if (this.IsNull)
            {
                output.WriteLine(linePrefix + "PrimitivePropertyValue.StringValue = NULL");
                output.WriteLine(linePrefix + "DoublePropertyValue.DoubleValue = NULL");
            }
            else
            {
                output.WriteLine("{0}PrimitivePropertyValue.StringValue = <{1}>", linePrefix, this.StringValue);
                output.WriteLine("{0}DoublePropertyValue.DoubleValue = <{1}", linePrefix, this.DoubleValue);

            }
        }
    }
}
