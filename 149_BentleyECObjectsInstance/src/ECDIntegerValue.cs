using System;
using System.Globalization;
using System.IO;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
{
    /// <summary>
    /// A concrete implementation of the abstract <see cref="IECPrimitiveValue"/>, <see cref="IECIntegerValue"/>, and
    /// <see cref="IECStructValue"/> types where the underlying storage of the value is just an integer. This is used
    /// when the underlying structures cannot be normal <see cref="IECInstance"/>s. They can be used in the place of an <see cref="IECIntegerProperty"/> and also as a
    /// value in a primitive array. This class does take hooks for instance modification notifications (<see cref="IECInstance.OnECPropertyValueChanged"/>)
    /// however.
    /// </summary>
    internal class ECDIntegerValue : ECDPrimitiveValue
    {
        internal ECDIntegerValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue)
            : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
        {
        }

        /// <summary>
        /// <see cref="IECIntegerValue.IntValue"/>
        /// </summary>
        public override int IntValue
        {
            // IntValue routes through InternalValue so that a derived class that overrides
            // InternalValue also intercepts reads and writes made through IntValue.
            get { return this.InternalValue; }
            set { this.InternalValue = value; }
        }

        /// <summary>
        /// The private access to the actual storage of this value. This is virtual so that derived classes can
        /// intercept the getter and setter and add calculations or complex lookups
        /// </summary>
        public virtual int InternalValue
        {
            get { return ECDValueContainer.GetIntegerValue(this); }
            set
                {
                // The read-only check runs before validation and storage, so a rejected write
                // leaves the stored value untouched and raises no change notification.
                CheckReadOnly();
                this.InternalValueNoReadOnlyCheck = value;
                }
        }

        /// <summary>
        /// <see cref="IECPrimitiveValue.NativeValue"/>
        /// </summary>
        public override object NativeValue
            {
            get { return this.IntValue;}

            // A boxed value of any other type, such as a boxed long or double, makes this unboxing
            // cast throw instead of converting.
            set {this.InternalValue = (int)value; }
            }

        /// <summary>
        /// <see cref="IECPrimitiveValue.StringValue"/>
        /// </summary>
        public override string StringValue
            {
            // The invariant "d" format gives culture-independent digits, for example -42 becomes
            // "-42" on every machine.
            get { return IntValue.ToString("d", NumberFormatInfo.InvariantInfo); }
            set { this.IntValue = ECObjects.StringToInt (value); }
            }

        /// <summary>
        /// <see cref="IECIntegerValue.DoubleValue"/>
        /// </summary>
        public override double DoubleValue
            {
            get { return this.IntValue;}
            // The cast truncates toward zero, so 2.9 is stored as 2 and -2.9 as -2.
            set { this.IntValue = (int)value; }
            }

        /// <summary>
        /// This is the same as the <see cref="ECObjects.IntegerType"/> singleton.
        /// </summary>
        public override IECType Type
            {
            get { return ECObjects.IntegerType; }
            }

        /// <summary>
        /// <see cref="IECPrimitiveValue.TryGetDoubleValue"/>
        /// </summary>
        public override bool TryGetDoubleValue (out double doubleValue)
            {
            // A null value reports false with 0, so callers must check the return value rather
            // than treat 0 as a real value.
            if (IsNull)
                {
                doubleValue = 0;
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

            intValue = this.IntValue;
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

            // This reads InternalValue directly, so an override of IntValue does not change the
            // text produced here.
            stringValue = InternalValue.ToString("d", NumberFormatInfo.InvariantInfo);
            return true;
            }

        /// <summary>
        /// <see cref="IECValue.Dump"/>
        /// </summary>
        public override void Dump (TextWriter output, string linePrefix)
            {
            base.Dump(output, linePrefix);

            // A null prefix is replaced with an empty string so the concatenations below never
            // print a null prefix.
            if (null == linePrefix)
                linePrefix = "";

            if (IsNull)
                {
                output.WriteLine (linePrefix + "IECPrimitiveValue.StringValue = NULL");
                output.WriteLine (linePrefix + "IECIntegerValue.IntValue = NULL");
                }
            else
                {
                output.WriteLine ("{0}ECDPrimitiveValue.StringValue = <{1}>", linePrefix, this.StringValue);
                output.WriteLine ("{0}ECDIntegerValue.IntValue = <{1}>",      linePrefix, this.IntValue);
                }
            }

        /// <summary>
        /// A setter on the underlying storage that does not run the IsReadOnly check.
        /// If this is succesful it also calls the <see cref="IECInstance.OnECPropertyValueChanged"/>
        /// </summary>
        internal int InternalValueNoReadOnlyCheck
            {
            set
                {
                // Validation runs before storage, so a value that fails validation is never
                // written.
                this.Validate(value);
                // The change notification is raised only when the container reports success, so a
                // failed store raises no notification.
                if (ECOStatus.Success == ECDValueContainer.SetIntegerValue(this, value))
                    {
                    IECInstance instance = Instance;
                    // A value that has no owning instance is still stored, but nobody is notified.
                    if (null != instance)
                        instance.OnECPropertyValueChanged(this);
                    }
                }
            }
        }
    }
