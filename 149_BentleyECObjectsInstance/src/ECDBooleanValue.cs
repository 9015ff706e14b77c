using System;
using System.IO;
using System.Globalization;

using Bentley.Exceptions;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    ///***************************************************************************************
    /// Wrapper around an ECPropertyValue that is known to be an  ECBoolean
    ///***************************************************************************************
    internal class ECDBooleanValue : ECDPrimitiveValue
        {
        internal ECDBooleanValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue)
            : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            }

        /// <summary>
        /// Gets or sets the Boolean value of this property.
        /// </summary>
        /// <value>The Boolean value of this property.</value>
        public virtual bool BooleanValue
            {
            // Reads and writes go through InternalValue, so a derived class can override this
            // property to add evaluation without changing the storage path.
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
        /// The getter reads straight from the value container, and the setter throws through
        /// CheckReadOnly before anything is stored.
        /// </summary>
        public virtual bool InternalValue
            {
            get
                {
                return ECDValueContainer.GetBooleanValue(this);
                }
            set
                {
                CheckReadOnly();
                // The read-only check must come first; the unchecked setter below only validates,
                // stores and notifies.
                InternalValueNoReadOnlyCheck = value;
                }
            }

        public override object NativeValue
            {
            get
                {
                return BooleanValue;
                }
            set
                {
                BooleanValue = (bool) value;
                }
            }
        /// <summary>
        /// Text is written with the invariant format, so it does not change with the current
        /// culture when it is read back.
        /// </summary>
        public override string StringValue
            {
            get
                {
                return BooleanValue.ToString(NumberFormatInfo.InvariantInfo);
                }
            set
                {
                BooleanValue = ECObjects.StringToBoolean (value);
                }
            }

        public override double DoubleValue
            {
            get 
                { 
                return (BooleanValue) ? 1.0 : 0.0; 
                }
            set 
                { 
                // Any nonzero number reads as true; for example 0.5 and -1.0 both give true, and
                // only exactly 0 gives false.
                BooleanValue = ((byte)0 == value) ? false : true; 
                }
            }

        public override int IntValue
            {
            get 
                { 
                return (BooleanValue) ? 1 : 0; 
                }
            set 
                { 
                // As in DoubleValue, any nonzero integer gives true and only 0 gives false.
                BooleanValue = ((byte)0 == value) ? false : true;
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
                return ECObjects.BooleanType;
                }
            }

        /// <summary>
        /// Try to get Boolean value.
        /// </summary>
        /// <param name="booleanValue">(output) The Boolean value.</param>
        /// <returns>true if the value was able to be retrieved.</returns>
        /// <seealso cref="InternalValue"/>
        /// <seealso cref="BooleanValue"/>
        public virtual bool TryGetBooleanValue (out bool booleanValue)
            {
            // A null property reports false with an output of false, so callers must check the
            // return value to tell null apart from a stored false.
            if (IsNull)
                {
                booleanValue = false;
                return false;
                }
            booleanValue = BooleanValue;
            return true;
            }

        /// <summary>
        /// Try to get double value.
        /// </summary>
        /// <param name="doubleValue">(output) The double value.</param>
        /// <returns>true if the value was able to be retrieved.</returns>
        public override bool TryGetDoubleValue(out double doubleValue)
            {
            if (IsNull)
                {
                doubleValue = 0;
                return false;
                }
            doubleValue = (BooleanValue) ? 1 : 0;
            return true;
            }

        /// <summary>
        /// Try to get int value.
        /// </summary>
        /// <param name="intValue">(output) The int value.</param>
        /// <returns>true if the value was able to be retrieved.</returns>
        public override bool TryGetIntValue (out int intValue)
            {
            if (IsNull)
                {
                intValue = 0;
                return false;
                }
            intValue = (BooleanValue) ? 1 : 0;
            return true;
            }

        /// <summary>
        /// A null property gives a null string and false rather than text such as "False".
        /// </summary>
        public override bool TryGetStringValue(out string stringValue)
            {
            if (IsNull)
                {
                stringValue = null;
                return false;
                }
            stringValue = BooleanValue.ToString(NumberFormatInfo.InvariantInfo);
            return true;
            }

        public override void Dump(TextWriter output, string linePrefix)
            {
            base.Dump(output, linePrefix);

            // A null prefix is treated as empty, so the lines written below never start with
            // missing text.
            if (null == linePrefix)
                linePrefix = "";

            // StringValue and BooleanValue are only read when the value is not null, so the dump
            // does not read a value that is absent.
            if (IsNull)
                {
                output.WriteLine(linePrefix + "ECDPrimitiveValue.StringValue = NULL");
                output.WriteLine(linePrefix + "ECDBooleanValue.BooleanValue = NULL");
                }
            else
                {
                output.WriteLine("{0}ECDPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue);
                output.WriteLine("{0}ECDBooleanValue.BooleanValue = <{1}>", linePrefix, BooleanValue);
                }
            }

        /// <summary>
        /// Allows caller to directly change the Bool value.
        /// This API BYPASSES any calculated property evaluation or testing for read-only status.
        /// </summary>
        internal bool InternalValueNoReadOnlyCheck
            {
            set
                {
                Validate (value);

                // Listeners are told about the change only when the container reports success, and
                // only when the value belongs to an instance.
                if (ECOStatus.Success == ECDValueContainer.SetBooleanValue(this, value))
                    {
                    IECInstance instance = Instance;

                    if (null != instance)
                        instance.OnECPropertyValueChanged (this);
                    }
                }
            }

        } // ECDBooleanValue
    }
