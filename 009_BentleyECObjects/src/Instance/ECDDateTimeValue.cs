using System;
using System.IO;
using System.Globalization;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Concrete DateTime IECPropertyValue
    /// </summary>
    internal class ECDDateTimeValue : ECDPrimitiveValue
        {
        /// <summary>
        /// Gets the value of the DateTime, this value is read/write for Standard Properties, but is fixed for calculated values.
        /// </summary>
        public virtual DateTime DateTimeValue
            {
            get { return InternalValue; }
            set { InternalValue = value; }
            }

        /// <summary>
        /// Interface for environments with no DateTime lookup tables, returns DateTimeValue.
        /// </summary>
        public virtual DateTime InternalValue
            {
            get { return ECDValueContainer.GetDateTimeValue (this); }
            set 
                {
                CheckReadOnly();
                Validate (value);
                // Listeners are notified only after the container reports a successful store.
                if (ECOStatus.Success == ECDValueContainer.SetDateTimeValue (this, value))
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
            get { return DateTimeValue; }
            set { DateTimeValue = (DateTime)value; }
            }

        /// <summary>
        /// Gets or sets the value of the property as a string.
        /// </summary>
        public override string StringValue
            {
            // The sortable "s" pattern, such as 2020-01-02T03:04:05, has no fractional seconds or
            // offset, so sub-second ticks and Kind are lost in this form.
            get { return this.DateTimeValue.ToString ("s", DateTimeFormatInfo.InvariantInfo);}
            set
                {
                DateTime dateTimeValue;

                // This initial value is replaced by the out parameter. It exists only to satisfy
                // definite assignment.
                dateTimeValue = new DateTime();
                ECObjects.StringToDateTime (out dateTimeValue, value);

                DateTimeValue = dateTimeValue;
                }
            }
        
        /// <summary>
        /// Gets or sets the XmlString value of the property 
        /// </summary>
        public override string XmlStringValue
            {
            get 
                {
                // Raw ticks are written for XML so the exact value, including sub-second
                // precision, survives a round trip. Kind is not written.
                return string.Format (System.Globalization.CultureInfo.InvariantCulture, "{0:g}", DateTimeValue.Ticks);
                }
            set
                {
                // The ticks are read back with DateTimeKind.Unspecified. Values outside the
                // DateTime tick range throw an ArgumentOutOfRangeException.
                DateTime dt = new DateTime (ECObjects.StringToInt64(value));
                DateTimeValue = dt;
                }
            }

        /// <summary>
        /// Gets the type of the contained value
        /// </summary>
        public override IECType Type
            {
            get { return ECObjects.DateTimeType; }
            }

        /// <summary>
        /// Dump the contained value readably.
        /// </summary>
        /// <param name="output"></param>
        /// <param name="linePrefix"></param>
        public override  void Dump (TextWriter output, string linePrefix)
            {
            base.Dump (output, linePrefix);

            if (linePrefix == null)
                linePrefix = "";

            if (IsNull)
                {
                output.WriteLine (linePrefix + "ECDPrimitiveValue.StringValue = NULL");
                output.WriteLine (linePrefix + "ECDDateTimeValue.DateTimeValue = NULL");
                }
            else
                {
                output.WriteLine ("{0}ECDPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue);
                DateTime dt = DateTimeValue;
                output.WriteLine ("{0}ECDDateTimeValue.BooleanValue = <{1}", linePrefix, dt);
                }
            }

        /// <summary>
        /// Returns true if the value is not NULL
        /// </summary>
        /// <param name="dateTimeValue"></param>
        public virtual bool TryGetDateTimeValue (out DateTime dateTimeValue)
            {
            DateTime dtv;

            // A null property reports default(DateTime), which is 0001-01-01, together with false.
            if (IsNull)
                {
                dateTimeValue = new DateTime();
                return false;
                }

            dtv = DateTimeValue;
            dateTimeValue = dtv;
            return true;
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

            DateTime dtv = DateTimeValue;
            stringValue = dtv.ToString ("s", DateTimeFormatInfo.InvariantInfo);
            return true;
            }
        }
    }
