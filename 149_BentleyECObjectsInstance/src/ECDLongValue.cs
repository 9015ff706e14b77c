using System;
using System.Globalization;
using System.IO;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// A concrete implementation of the abstract <see cref="IECPrimitiveValue"/>, <see cref="IECLongValue"/>, and
    /// <see cref="IECStructValue"/> types where the underlying storage of the value is just a long. This is used when
    /// the underlying structures cannot be normal <see cref="IECInstance"/>s. They can be used in the place of an
    /// <see cref="IECLongProperty"/> and also as a
    /// value in a primitive array. This class does take hooks for instance modification notifications
    /// (<see cref="IECInstance.OnECPropertyValueChanged"/>) however.
    /// </summary>
    internal class ECDLongValue : ECDPrimitiveValue
        {       
        private bool CanConvertToInt(long longValue)
            {
            // This private helper is not used by IntValue or TryGetIntValue, which repeat the same
            // range test inline.
            return (longValue <= int.MaxValue && longValue >= int.MinValue);
            }
        
        /// <summary>
        /// <see cref="IECLongValue.LongValue"/>
        /// </summary>
        public override long LongValue {
            get { return this.InternalValue; }
            set { this.InternalValue = value; }
            }

        /// <summary>
        /// The private access to the actual storage of this value. This is virtual so that derived classes can
        /// intercept the getter and setter and add calculations or complex lookups
        /// </summary>
        public virtual long InternalValue
            {
            get { return ECDValueContainer.GetLongValue(this); }
            set
                {
                CheckReadOnly();
                this.InternalValueNoReadOnlyCheck = value;
                }
            }

        /// <summary>
        /// <see cref="IECPrimitiveValue.NativeValue"/>
        /// </summary>
        public override object NativeValue
            {
            get { return this.LongValue;}
            // Only a boxed long unboxes here; a boxed int makes the cast throw.
            set { CheckReadOnly(); LongValue = (long)value; }
            }

        /// <summary>
        /// <see cref="IECPrimitiveValue.StringValue"/>
        /// </summary>
        public override string StringValue
            {
            // No setter is overridden here, so writes to StringValue do not go through a
            // conversion defined in this class.
            get { return LongValue.ToString("d", NumberFormatInfo.InvariantInfo); }
            }

        /// <summary>
        /// <see cref="IECLongValue.DoubleValue"/>
        /// </summary>
        public override double DoubleValue
            {
            get { return LongValue;}
            set
                {
                CheckReadOnly();
                // The cast truncates toward zero, so 2.9 is stored as 2; a value outside the long
                // range or NaN gives an unspecified result.
                LongValue = (long)value;
                }
            }

        /// <summary>
        /// <see cref="IECLongValue.IntValue"/>
        /// </summary>
        public override int IntValue
            {
            get 
                { 
                long value = LongValue;
                // A value outside the int range throws, for example 3000000000 does, instead of
                // being silently wrapped.
                if (value > int.MaxValue || value < int.MinValue)
                    throw new ECObjectsException.CantConvert("Long", "Int");

                return (int)value; 
                }
            set 
                {
                CheckReadOnly();
                LongValue = (long)value; 
                }
            }

        /// <summary>
        /// This is the same as the <see cref="ECObjects.LongType"/> singleton type.
        /// </summary>
        public override IECType Type
            {
            get { return ECObjects.LongType; }
            }

        /// <summary>
        /// <see cref="IECPrimitiveValue.TryGetDoubleValue"/>
        /// </summary>
        public override bool TryGetDoubleValue (out double doubleValue)
            {
            if (IsNull)
                {
                doubleValue = 0.0;
                return false;
                }

            doubleValue = DoubleValue;
            return true;
            }

        /// <summary>
        /// <see cref="IECPrimitiveValue.TryGetIntValue"/>
        /// </summary>
        public override bool TryGetIntValue (out int intValue)
            {
            if (IsNull)
                {
                intValue = 0;
                return false;
                }

            long value = this.LongValue;
            // This repeats the range test in IntValue, so an out-of-range value returns false
            // instead of throwing.
            if (value >= int.MinValue && value <= int.MaxValue)
                {
                intValue = IntValue;
                return true;
                }

            intValue = 0;
            return false;
            }

        /// <summary>
        /// <see cref="IECPrimitiveValue.TryGetLongValue"/>
        /// </summary>
        public override bool TryGetLongValue (out long nativeValue)
            {
            if (IsNull)
                {
                nativeValue = 0;
                return false;
                }

            nativeValue  = this.LongValue;
            return true;
            }

        /// <summary>
        /// <see cref="IECPrimitiveValue.TryGetStringValue"/>
        /// </summary>
        public override bool TryGetStringValue (out string stringValue)
            {
            if (IsNull)
                {
                stringValue = null;
                return false;
                }

            stringValue = StringValue;
            return true;
            }

        /// <summary>
        /// <see cref="IECValue.Dump"/>
        /// </summary>
        public override void Dump (TextWriter output, string linePrefix)
            {
            base.Dump(output, linePrefix);

            if (null == linePrefix)
                linePrefix = "";

            if (IsNull)
                {
                output.WriteLine (linePrefix + "ECDPrimitiveValue.StringValue = NULL");
                output.WriteLine (linePrefix + "ECDLongValue.IntValue = NULL");
                }
            else
                {
                output.WriteLine ("{0}ECDPrimitiveValue.StringValue = <{1}>", linePrefix, this.StringValue);
                // The label reads IntValue, but the full LongValue is printed, so a large value is
                // shown without truncation.
                output.WriteLine ("{0}ECDLongValue.IntValue = <{1}>",         linePrefix, this.LongValue);
                }
            }

        /// <summary>
        /// A setter on the underlying storage that does not run the IsReadOnly check.
        /// If this is succesful it also calls the <see cref="IECInstance.OnECPropertyValueChanged"/>
        /// </summary>
        internal long InternalValueNoReadOnlyCheck
            {
            set
                {
                // Validation runs before storage, so a value that fails validation is never
                // written.
                this.Validate(value);

                if (ECOStatus.Success == ECDValueContainer.SetLongValue(this, value))
                    {
                    IECInstance instance = Instance;
                    if (null != instance)
                        instance.OnECPropertyValueChanged(this);
                    }
                }
            }
        }
    }
