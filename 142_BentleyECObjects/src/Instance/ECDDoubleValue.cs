/*
 * Wraps a double-typed EC property value, reading and writing it through BaseECDInstance and
 * exposing it as a double, int, string, XML string or boxed object. Every setter funnels into
 * InternalValue, which stores the value and tells the owning instance about the change only when
 * the store reports success. Int access goes through CanConvertToInt, so out-of-range values throw
 * in IntValue but return false in TryGetIntValue. The TryGet methods check IsNull first and hand
 * back a default with false instead of reading.
 */
using System;
using System.IO;
using System.Globalization;

using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Instance
    {
    internal class ECDDoubleValue : ECDPrimitiveValue
        {
        /// <summary>
        /// NaN fails both comparisons and is rejected; fractional values inside the range pass,
        /// e.g. 2147483647.4 fails because it exceeds 2147483647.0, while -3.7 passes.
        /// </summary>
        internal static bool CanConvertToInt (double doubleValue)
            {
            return doubleValue <= (double) Int32.MaxValue
                && doubleValue >= (double) Int32.MinValue;
            }

        #region ECDPrimitiveValue Members
        public override double DoubleValue
            {
            get { return (double)this.InternalValue; }
            set { this.InternalValue = value; }
            }

        public virtual double InternalValue
            {
            get { return BaseECDInstance.GetDoubleValue (this); }
            // If SetDoubleValue returns anything but Success, nothing is raised and no change
            // notification is sent.
            set
                {
                if (ECOStatus.Success == BaseECDInstance.SetDoubleValue(this, value))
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
            // Unboxing needs an exact double, so a boxed int throws InvalidCastException and null
            // throws NullReferenceException.
            set { this.InternalValue = (double) value; }
            }

        public override string StringValue
            {
            get
                {
                    double doubleValue = this.DoubleValue;
                    // The "g" form is for display; XmlStringValue uses "r" so that parsing the
                    // text gives back the identical double.
                    return doubleValue.ToString("g", NumberFormatInfo.InvariantInfo);
                }
            set
                {
                // Parsing is delegated to ECObjects.StringToDouble, and the result goes through
                // the same notifying setter as DoubleValue.
                this.DoubleValue = ECObjects.StringToDouble (value);
                }
            }

        public override string XmlStringValue
            {
            get
                {
                    double doubleValue = this.DoubleValue;
                    return doubleValue.ToString("r", NumberFormatInfo.InvariantInfo);      // round-trip
                }
            }

        public override int IntValue
            {
            get
                {
                double thisValue = this.DoubleValue;
                if (!CanConvertToInt(thisValue))
                    throw new ECObjectsException.CantConvert ("Double", "Int");

                // The cast truncates toward zero, so 3.9 becomes 3 and -3.9 becomes -3.
                return (int)thisValue;
                }
            set { this.DoubleValue = (double)value; }
            }

        public override IECType Type
            {
            get { return ECObjects.DoubleType; }
            }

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

        public override bool TryGetIntValue (out int intValue)
            {
            // The range check runs before IntValue, so that getter's exception is never reached
            // from here.
            if (IsNull || !CanConvertToInt(this.InternalValue))
                {
                intValue = 0;
                return false;
                }
            intValue = this.IntValue;
            return true;
            }

        public override bool TryGetNativeValue (out object nativeValue)
            {
            if (IsNull)
                {
                nativeValue = null;
                return false;
                }
            // The double is boxed, so callers receive a new object rather than a reference to
            // stored state.
            nativeValue = (object)this.InternalValue;
            return true;
            }

        public override bool TryGetStringValue (out string stringValue)
            {
            if (IsNull)
                    {
                    stringValue = null;
                    return false;
                    }
            double dv  = this.InternalValue;
            // Like StringValue, this uses the invariant culture, so the decimal separator
            // matches the getter's output.
            stringValue = dv.ToString("g", NumberFormatInfo.InvariantInfo);
            return true;
            }

        public override IECPropertyValue Clone (IECValueContainer container)
            {
            return null;
            }

        public override void Dump (TextWriter output, string linePrefix)
            {
            base.Dump (output, linePrefix);
            // A null prefix is treated as empty so that each line starts with the prefix, with
            // nothing before it.
            if (null == linePrefix)
                linePrefix = "";

            // A null value writes NULL markers instead of reading StringValue and DoubleValue.
            if (this.IsNull)
                {
                output.WriteLine(linePrefix + "ECDPrimitiveValue.StringValue = NULL");
                output.WriteLine(linePrefix + "ECDDoubleValue.DoubleValue = NULL");
                }
            else
                {
                output.WriteLine ("{0}ECDPrimitiveValue.StringValue = <{1}>"   , linePrefix, this.StringValue);
                output.WriteLine ("{0}ECDDoubleValue.DoubleValue = <{1}>"      , linePrefix, this.DoubleValue);
                }
            }
        #endregion
    }
    }
