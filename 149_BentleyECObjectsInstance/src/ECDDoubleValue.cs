using System;
using System.Globalization;
using System.IO;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// A concrete implementation of the abstract <see cref="IECPrimitiveValue"/>, <see cref="IECDoubleValue"/>, and
    /// <see cref="IECStructValue"/> types where the underlying storage of the value is just a double. This is used when
    /// the underlying structures cannot be normal <see cref="IECInstance"/>s. They can be used in the place of an
    /// <see cref="IECDoubleProperty"/> and also as a value in a primitive array. This class does take hooks for
    /// instance modification notifications (<see cref="IECInstance.OnECPropertyValueChanged"/>) however.
    /// </summary>
    internal class ECDDoubleValue : ECDPrimitiveValue
        {
        /// <summary>
        /// Determines whether a double can be converted to an int value.
        /// </summary>
        internal static bool CanConvertToInt(double doubleValue)
            {
            // Values outside the int range fail here; NaN fails both comparisons and also returns
            // false.
            return (doubleValue <= int.MaxValue && doubleValue >= int.MinValue);
            }

        /// <summary>
        /// <see cref="IECDoubleValue.DoubleValue"/>
        /// </summary>
        public override double DoubleValue {
            get { return this.InternalValue; }
            set { this.InternalValue = value; }
            }

        /// <summary>
        /// The private access to the actual storage of this value. This is virtual so that derived classes can
        /// intercept the getter and setter and add calculations or complex lookups
        /// </summary>
        public virtual double InternalValue
            {
            get 
                {
                return ECDValueContainer.GetDoubleValue(this);
                }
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
            get { return this.DoubleValue;}

            // A boxed value of any other type, such as a boxed int, makes this unboxing cast throw
            // instead of converting.
            set {this.InternalValue = (double)value; }
            }
            
        /// <summary>
        /// <see cref="IECPrimitiveValue.StringValue"/>
        /// </summary>
        public override string StringValue
            {
            // The "g" format can drop precision, so StringValue may not round-trip; XmlStringValue
            // uses "r" for that.
            get { return DoubleValue.ToString("g", NumberFormatInfo.InvariantInfo); }
            set { this.DoubleValue = ECObjects.StringToDouble(value); }
            }

        /// <summary>
        /// <see cref="IECPrimitiveValue.XmlStringValue"/>
        /// </summary>
        public override string XmlStringValue
            {
            get { return DoubleValue.ToString("r", NumberFormatInfo.InvariantInfo);} // "r" round trippable
            }                

        /// <summary>
        /// <see cref="IECDoubleValue.IntValue"/>
        /// </summary>
        public override int IntValue
            {
            get 
                { 
                double value = this.DoubleValue;
                // The range check guards the cast, because a cast of an out-of-range value or NaN
                // would give an unspecified result instead of failing.
                if (!CanConvertToInt(value))
                    throw new ECObjectsException.CantConvert("Double", "Int");

                // The cast truncates toward zero, so 3.7 gives 3 and -3.7 gives -3.
                return (int)value; 
                }
            set 
                {
                this.DoubleValue = value; 
                }
            }
        /// <summary>
        /// This is the same as the Singleton returned by <see cref="ECObjects.DoubleType"/>
        /// </summary>
        public override IECType Type
            {
            get { return ECObjects.DoubleType; }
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

            double dbl = this.DoubleValue;
            // This repeats the range test that IntValue applies, so an out-of-range value returns
            // false instead of throwing.
            if (dbl >= int.MinValue && dbl <= int.MaxValue)
                {
                intValue = IntValue;
                return true;
                }

            intValue = 0;
            return false;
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

            double dbl = InternalValue;
            stringValue = dbl.ToString("g", NumberFormatInfo.InvariantInfo);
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

            // IsNull is virtual, so in a calculated subclass this check may run a calculation
            // first.
            if (IsNull)
                {
                output.WriteLine (linePrefix + "ECDPrimitiveValue.StringValue = NULL");
                output.WriteLine (linePrefix + "ECDDoubleValue.DoubleValue = NULL");
                }
            else
                {
                output.WriteLine ("{0}ECDPrimitiveValue.StringValue = <{1}>", linePrefix, this.StringValue);
                output.WriteLine ("{0}ECDDoubleValue.DoubleValue = <{1}>",     linePrefix, this.DoubleValue);
                }
            }

        /// <summary>
        /// A setter on the underlying storage that does not run the IsReadOnly check.
        /// If this is succesful it also calls the <see cref="IECInstance.OnECPropertyValueChanged"/>
        /// </summary>
        internal double InternalValueNoReadOnlyCheck
            {
            set
                {
                // Validation runs before storage, so a value that fails validation is never
                // written.
                this.Validate(value);
                if (ECOStatus.Success == ECDValueContainer.SetDoubleValue(this, value))
                    {
                    IECInstance instance = Instance;
                    if (null != instance)
                        instance.OnECPropertyValueChanged(this);
                    }
                }
            }
        }
    }
