/*
 * Exposes a 64-bit integer property value through the generic accessors, storing it via
 * BaseECDInstance and raising the instance's change notification after each successful write.
 * Double and int views are derived from LongValue: reads widen or range-check, and writes check
 * read-only state before converting into a long. The TryGet methods return false with a default
 * output when the value is null, and TryGetIntValue also returns false when the long lies outside
 * the Int32 range.
 */
using System;
using System.IO;
using System.Globalization;

using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Instance
    {
    internal class ECDLongValue : ECDPrimitiveValue
        {
        private bool CanConvertToInt (long longValue)
            {
            // Shifting by 2^31 maps the Int32 range onto 0 to 0xFFFFFFFF, so one unsigned
            // comparison checks both bounds. For example, -2147483648 maps to 0 and 2147483647
            // maps to 0xFFFFFFFF, and both pass, while 2147483648 maps to 0x100000000 and
            // -2147483649 maps to -1, which becomes huge as a ulong, and both fail.
            return (ulong)(longValue + 0x80000000u) <= 0xFFFFFFFFu;
            }
        #region ECDPrimitiveValue Members
        public override long LongValue
            {
            get { return this.InternalValue; }
            set { this.InternalValue = value; }
            }

        public virtual long InternalValue
            {
            get { return BaseECDInstance.GetLongValue (this); }
            set
                {
                // The notification fires only when the store reports Success and an owning
                // instance exists.
                if (ECOStatus.Success == BaseECDInstance.SetLongValue(this, value))
                    {
                    IECInstance containerInstance = this.Instance;
                    if (null != containerInstance)
                        containerInstance.OnECPropertyValueChanged (this);
                    }
                }
            }

        public override object NativeValue
            {
            get { return this.InternalValue; }
            // The unboxing cast requires a boxed long; a boxed int throws InvalidCastException
            // even though its value would fit.
            set { this.InternalValue = (long) value; }
            }

        public override string StringValue
            {
            get
                {
                long intValue = LongValue;
                // "d" with the invariant culture writes plain digits, with a leading minus sign
                // for negatives; for example, -42 gives "-42".
                return intValue.ToString ("d", NumberFormatInfo.InvariantInfo);
                }
            }

        public override double DoubleValue
            {
            // The implicit long-to-double conversion rounds values above 2^53; for example,
            // 9007199254740993 reads back as 9007199254740992.
            get { return LongValue; }
            set
                {
                CheckReadOnly();
                // The explicit cast truncates toward zero, so 3.9 stores 3 and -3.9 stores -3.
                LongValue = (long) value;
                }
            }

        public override int IntValue
            {
            get
                {
                long longValue = LongValue;
                // Values outside Int32, such as 3000000000, throw CantConvert instead of wrapping.
                if (!CanConvertToInt(longValue))
                    throw new ECObjectsException.CantConvert ("Long", "Int");

                return (int)longValue;
                }
            set
                {
                CheckReadOnly();
                // Widening an int to a long is exact, so every int value is stored unchanged.
                LongValue = (long) value;
                }
            }

        public override IECType Type
            {
            get { return ECObjects.LongType; }
            }

        public override bool TryGetDoubleValue (out double doubleValue)
            {
            if (IsNull)
                {
                doubleValue = 0;
                return false;
                }

            doubleValue = DoubleValue;
            return true;
            }

        public override bool TryGetIntValue (out int intValue)
            {
            long longValue = InternalValue;
            // This returns false for null or out-of-range values, so the IntValue call below never
            // reaches its throw.
            if (IsNull || !CanConvertToInt(longValue))
                {
                intValue = 0;
                return false;
                }

            intValue = this.IntValue;
            return true;
            }

        public override bool TryGetLongValue(out long nativeValue)
            {
                if (IsNull)
                {
                    nativeValue = 0;
                    return false;
                }

                nativeValue = this.LongValue;
                return true;
            }

        public override bool TryGetNativeValue (out object nativeValue)
            {
            if (IsNull)
                {
                nativeValue = null;
                return false;
                }
            nativeValue = this.NativeValue;
            return true;
            }

        public override bool TryGetStringValue (out string stringValue)
            {
            if (IsNull)
                    {
                    stringValue = null;
                    return false;
                    }
            // This reuses StringValue, so both outputs share the invariant "d" format.
            stringValue = this.StringValue;
            return true;
            }

        public override IECPropertyValue Clone (IECValueContainer container)
            {
            return null;
            }

        public override void Dump (TextWriter output, string linePrefix)
            {
            base.Dump (output, linePrefix);
            if (null == linePrefix)
                linePrefix = "";

            if (this.IsNull)
                {
                output.WriteLine(linePrefix + "ECDPrimitiveValue.StringValue = NULL");
                output.WriteLine(linePrefix + "ECDLongValue.IntValue = NULL");
                }
            else
                {
                output.WriteLine ("{0}ECDPrimitiveValue.StringValue = <{1}>"   , linePrefix, this.StringValue);
                output.WriteLine ("{0}ECDLongValue.IntValue = <{1}>"      , linePrefix, this.LongValue);
                }
            }
        #endregion
    }
    }
