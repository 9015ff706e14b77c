/*
 * Exposes a date-time property value of an instance through the generic accessors. All reads and
 * writes go through InternalValue, which uses BaseECDInstance for storage and raises the
 * instance's change notification after a successful write. Two text forms are kept apart:
 * StringValue uses the invariant sortable format, while XmlStringValue stores the raw tick count
 * for exact round trips. The TryGet methods check IsNull first and return false with a default
 * output.
 */
using System;
using System.IO;
using System.Globalization;

using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Instance
    {
    internal class ECDDateTimeValue : ECDPrimitiveValue
        {
        #region ECDPrimitiveValue Members
        public virtual DateTime DateTimeValue
            {
            get { return InternalValue; }
            set { this.InternalValue = value; }
            }

        public virtual DateTime InternalValue
            {
            get { return BaseECDInstance.GetDateTimeValue (this); }
            set
                {
                // The notification fires only when the store reports Success and the value belongs
                // to an instance.
                if (ECOStatus.Success == BaseECDInstance.SetDateTimeValue(this, value))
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
            // The unboxing cast requires a boxed DateTime; any other boxed type throws
            // InvalidCastException.
            set { this.InternalValue = (DateTime) value; }
            }

        public override string StringValue
            {
            get
                {
                // The "s" pattern has no fraction of a second, so a time of 10:30:00.750 is
                // written ending in T10:30:00, and reading it back loses the 750 milliseconds.
                DateTime dateTimeValue = this.DateTimeValue;
                //c# tip, ISO 8601 (sortable) date format ie "2006-01-04T10:30:00"
                return dateTimeValue.ToString("s", DateTimeFormatInfo.InvariantInfo);
                }
            set
                {
                // This placeholder is overwritten through the out parameter of StringToDateTime
                // before it is used.
                DateTime dateTimeValue = new DateTime ();
                ECObjects.StringToDateTime (out dateTimeValue, value);
                this.DateTimeValue = dateTimeValue;
                }
            }

        public override string XmlStringValue
            {
            get
                {
                // Ticks is a long, so "g" with the invariant culture writes plain decimal digits;
                // for example, one tick past the DateTime origin gives "1". This keeps the
                // sub-second precision that StringValue drops.
                return string.Format (CultureInfo.InvariantCulture, "{0:g}", DateTimeValue.Ticks);
                }
            set
                {
                // The ticks constructor produces DateTimeKind.Unspecified, so the Kind of the
                // original value is not carried through this text.
                DateTime dateTime = new DateTime (ECObjects.StringToInt64 (value));
                DateTimeValue = dateTime;
                }
            }

        public override IECType Type
            {
            get { return ECObjects.DateTimeType; }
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
                output.WriteLine(linePrefix + "ECDDateTimeValue.DateTimeValue = NULL");
                }
            else
                {
                output.WriteLine ("{0}ECDPrimitiveValue.StringValue = <{1}>"   , linePrefix, this.StringValue);
                DateTime dateTimeValue = DateTimeValue;
                // This line uses DateTime's default ToString, which follows the current culture,
                // unlike the invariant StringValue line above.
                output.WriteLine ("{0}ECDDateTimeValue.DateTimeValue = <{1}>"  , linePrefix, dateTimeValue);
                }
            }
        #endregion

        #region IECPrimitiveValue Members
        public virtual bool TryGetDateTimeValue (out DateTime dateTimeValue)
            {
            if (this.IsNull)
                {
                // A null value reports false with the default DateTime, so only the return value
                // distinguishes null from a stored default.
                dateTimeValue = new DateTime ();
                return false;
                }

            DateTime dt = this.InternalValue;
            dateTimeValue = dt;
            return true;
            }

        public override bool TryGetNativeValue (out object nativeValue)
            {
            if (IsNull)
                {
                nativeValue = null;
                return false;
                }
            DateTime dt = InternalValue;
            nativeValue = (object)dt;
            return true;
            }

        public override bool TryGetStringValue (out string stringValue)
            {
            if (IsNull)
                    {
                    stringValue = null;
                    return false;
                    }
            DateTime dt = this.InternalValue;
            stringValue = dt.ToString ("s", DateTimeFormatInfo.InvariantInfo);
            return true;
            }
        #endregion
    }
    }
