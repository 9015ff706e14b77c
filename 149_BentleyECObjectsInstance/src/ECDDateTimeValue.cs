using System;
using System.IO;
using System.Globalization;

using Bentley.Exceptions;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    ///***************************************************************************************
    /// Wrapper around an ECPropertyValue that is known to be an ECDateTime
    ///***************************************************************************************
    internal class ECDDateTimeValue : ECDPrimitiveValue
        {
        internal ECDDateTimeValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue)
            : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            }

        /// <summary>
        /// Gets or sets the DateTime value of this property in ECObjects.
        /// </summary>
        /// <value>The DateTime value of this property.</value>
        public virtual DateTime DateTimeValue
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
        /// The setter throws through CheckReadOnly before the unchecked setter validates and stores
        /// the value.
        /// </summary>
        public virtual DateTime InternalValue
            {
            get
                {
                return ECDValueContainer.GetDateTimeValue (this);
                }
            set
                {
                CheckReadOnly();
                InternalValueNoReadOnlyCheck = value;
                }
            }
            
        public override object NativeValue
            {
            get { return DateTimeValue; }
            set { DateTimeValue = (DateTime)value; }
            }

        /// <summary>
        /// Uses the invariant sortable pattern "s", for example 2001-02-03T04:05:06. This drops
        /// fractions of a second and the time zone kind.
        /// </summary>
        public override string StringValue
            {
            get 
                { 
                DateTime tempVal = DateTimeValue;
                return tempVal.ToString ("s", DateTimeFormatInfo.InvariantInfo);
                }
            set 
                {
                DateTime val;
                ECObjects.StringToDateTime(out val, value);
                DateTimeValue = val;
                }
            }

        /// <summary>
        /// XML text holds the tick count as a whole number, so it keeps full precision; for example
        /// 10000000 ticks is one second past year 1.
        /// </summary>
        public override string XmlStringValue
            {
            get
                {
                DateTime tempVal = DateTimeValue;
                return String.Format(CultureInfo.InvariantCulture, "{0:g}", tempVal.Ticks);
                }
            set
                {
                // Reading ticks back gives a DateTime with an Unspecified kind.
                DateTimeValue = new DateTime(ECObjects.StringToInt64 (value));
                }
            }

        /// <summary>
        /// Gets the <see cref="IECType">type</see> of this <see cref="IECValue"/> from the metadata in the ECSchema.
        /// </summary>
        /// <value>The ECType of this <see cref="IECValue"/> from your ECSchema.</value>
        public override IECType Type
            {
            get 
                {
                return ECObjects.DateTimeType;
                }
            }

        public override void Dump(TextWriter output, string linePrefix)
            {
            base.Dump(output, linePrefix);

            // A null prefix is treated as empty, so the lines written below never start with
            // missing text.
            if (null == linePrefix)
                linePrefix = "";

            if (IsNull)
                {
                output.WriteLine(linePrefix + "ECDPrimitiveValue.StringValue = NULL");
                output.WriteLine(linePrefix + "ECDDateTimeValue.DateTimeValue = NULL");
                }
            else
                {
                output.WriteLine("{0}ECDPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue);
                DateTime dtv = DateTimeValue;
                // This line uses the current culture's default DateTime format, unlike the
                // invariant text written on the line above.
                output.WriteLine("{0}ECDDateTimeValue.DateTimeValue = <{1}>", linePrefix, dtv);
                }
            }

        /// <summary>
        /// Try to get the DateTime value.
        /// </summary>
        /// <param name="dateTimeValue">(output) The DateTime value.</param>
        /// <returns>True if the value was able to be retrieved.</returns>
        /// <seealso cref="InternalValue"/>
        /// <seealso cref="DateTimeValue"/>
        public virtual bool TryGetDateTimeValue (out DateTime dateTimeValue)
            {
            if (IsNull)
                {
                // A null property gives default(DateTime) and false, so callers must check the
                // return value.
                dateTimeValue = new DateTime();
                return false;
                }
            dateTimeValue = DateTimeValue;
            return true;
            }

        /// <summary>
        /// A null property gives a null string and false rather than formatted text.
        /// </summary>
        public override bool TryGetStringValue(out string stringValue) 
            {
            if (IsNull)
                {
                stringValue = null;
                return false;
                }
            DateTime tempVal = DateTimeValue;
            stringValue = tempVal.ToString("s", DateTimeFormatInfo.InvariantInfo);
            return true;
            }
        /// <summary>
        /// Allows caller to directly change the DateTime value.
        /// This API BYPASSES any calculated property evaluation or testing for read-only status.
        /// </summary>
        internal DateTime InternalValueNoReadOnlyCheck
            {
            set
                {
                Validate (value);

                // Listeners are told about the change only when the container accepted the value
                // and an instance exists.
                if (ECOStatus.Success == ECDValueContainer.SetDateTimeValue(this, value))
                    {
                    IECInstance instance = Instance;

                    if (null != instance)
                        instance.OnECPropertyValueChanged (this);
                    }
                }
            }

    
        } // ECDDateTimeValue
    }
