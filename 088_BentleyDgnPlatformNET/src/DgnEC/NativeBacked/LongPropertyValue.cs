using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using System;
using System.IO;

namespace Bentley.DgnPlatformNET.DgnEC.NativeBacked
{
    /// <summary>
    /// <see cref="IECPropertyValue"/> implementation for values that are expected to be primitives.
    /// </summary>
    internal class LongPropertyValue : PrimitivePropertyValue
    {
        
        /// <summary>
        /// Determines whether a long value is within Int32 range.
        /// </summary>
        /// <param name="longValue">The long value.</param>
        /// <returns><c>true</c> if the long value is within range, or <c>false</c> if it is outside Int32 range.</returns>
        private bool CanConvertToInt (long longValue)
        {
            // Inclusive Int32 bounds, e.g. 2147483648 fails and -2147483648 passes.
            return (longValue <= Int32.MaxValue && longValue >= Int32.MinValue);
        }  

        public LongPropertyValue(NativeBackedInstance instance, IECProperty prop, ECValueAccessor va)
            : base(instance, prop, va)
        {}

        #region Overridables
        /// <summary>
        /// Gets/Sets the value of this <see cref="IECPropertyValue"/> as a <c>long</c>.
        /// </summary>
        public virtual long InternalValue 
        {
            get
            {
                return NativeBackedECInstance.GetLongValue(this);
            }

            set
            {
                NativeBackedECInstance.SetLongValue(this, value);
            }
        }
        
        /// <summary>
        /// Gets/sets this <see cref="IECPropertyValue"/> as a <c>long</c>.
        /// </summary>
        public override long LongValue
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
                // Unboxing cast: a boxed int is not accepted and throws InvalidCastException.
                this.InternalValue = (long) value;
            }
        }

        /// <summary>
        /// Gets this <see cref="IECPropertyValue"/> as a <c>string</c>.
        /// </summary>
        public override string StringValue
        {
            get
            {
                // Invariant "d" format gives plain digits, e.g. -9000000000 becomes "-9000000000".
                return this.LongValue.ToString ("d", System.Globalization.NumberFormatInfo.InvariantInfo);
            }
        }

        /// <summary>
        /// Gets/sets this <see cref="IECPropertyValue"/> as a <c>double</c>.
        /// </summary>
        public override double DoubleValue
        {
            get
            {
                // Longs beyond 2^53 in magnitude lose precision as doubles, e.g. 9007199254740993
                // reads as 9007199254740992.
                return this.LongValue;
            }
            set
            {
                // The read-only check is done here and in the IntValue setter, but not on
                // LongValue or NativeValue.
                this.CheckReadOnly();
                // The cast truncates toward zero, e.g. 2.9 stores 2.
                this.LongValue = (long) value;
            }
        }

        /// <summary>
        /// Gets/sets this <see cref="IECPropertyValue"/> as a <c>int</c>.
        /// </summary>
        /// <exception cref="ECObjectsException.CantConvert">The value of the long is outside the range of a 32 bit signed integer.</exception>
        public override int IntValue
        {
            get
            {
                long longValue = this.LongValue;
                // Checked before the cast because a plain cast would silently keep only the low 32
                // bits.
                if (!CanConvertToInt (longValue))
                    throw new ECObjectsException.CantConvert("Long", "Int");

                return (int) longValue;
            }
            set
            {
                this.CheckReadOnly();
                // Widening an int to long is always exact.
                this.LongValue = (long)value;
            }
        }

        /// <summary>
        /// Gets the <see cref="ECObjects.LongType"/>.
        /// </summary>
        public override Bentley.ECObjects.Schema.IECType Type
        {
            get
            {
                return Bentley.ECObjects.ECObjects.LongType;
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

            doubleValue = this.DoubleValue;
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
                long doubleValue = this.InternalValue;
                // An out-of-range value gives false and 0 instead of the exception from IntValue.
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
        /// Gets the requested value.
        /// </summary>
        /// <param name="nativeValue">[out] The long value.</param>
        /// <returns>Returns <c>true</c> if this value is valid, or <c>false</c> otherwise.</returns>
        public override bool TryGetLongValue (out long nativeValue)
        {
            if (this.IsNull)
            {
                nativeValue = 0;
                return false;
            }
            
            nativeValue = this.LongValue;
            return true;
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
            
            // Reads through NativeValue, so an override of that property affects this result too.
            nativeValue = this.NativeValue;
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
            stringValue = this.StringValue;
            return true;
        }
        #endregion

        /// <seealso cref="IECPropertyValue.Clone(IECValueContainer)"/>
        public override IECPropertyValue Clone (IECValueContainer container)
        {
            // The clone shares the native instance and property with its own accessor copy; the
            // container argument is not used.
            return new LongPropertyValue (this.NativeBackedECInstance, this.Property, new ECValueAccessor(this.ValueAccessor));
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
                output.WriteLine(linePrefix + "LongPropertyValue.IntValue = NULL");
            }
            else
            {
                output.WriteLine("{0}PrimitivePropertyValue.StringValue = <{1}>", linePrefix, this.StringValue);
                output.WriteLine("{0}LongPropertyValue.IntValue = <{1}", linePrefix, this.LongValue);

            }
        }
    }
}
