using System;
using System.IO;
using System.Globalization;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Concrete bool IECPropertyValue
    /// </summary>
    internal class ECDBooleanValue : ECDPrimitiveValue
        {
        /// <summary>
        /// Gets the value of the Bool, this value is read/write for Standard Properties, but is fixed for calculated values.
        /// </summary>
        public virtual bool BooleanValue
            {
            get { return InternalValue; }
            set { InternalValue = value; }
            }

        /// <summary>
        /// Interface for environments with no boolean lookup tables, returns BooleanValue.
        /// </summary>
        public virtual bool InternalValue
            {
            get { return ECDValueContainer.GetBooleanValue (this); }
            set 
                {
                // Every setter path ends here, so the read-only check and validation run before
                // the container is touched. A rejected value throws and leaves the stored value
                // unchanged.
                CheckReadOnly();
                Validate (value);
                // Listeners are notified only when the container reports success, so a failed
                // store raises no change event.
                if (ECOStatus.Success == ECDValueContainer.SetBooleanValue (this, value))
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
            get { return this.BooleanValue; }
            // A value that is not a boxed bool throws an invalid cast here, before any check or
            // store.
            set { BooleanValue = (bool)value; }
            }

        /// <summary>
        /// Gets or sets the value of the property as a string.
        /// </summary>
        public override string StringValue
            {
            get 
                {
                bool booleanValue = BooleanValue;
                // The invariant format gives "True" or "False" whatever the current culture, so
                // the text can be read back on any machine.
                return booleanValue.ToString (NumberFormatInfo.InvariantInfo);    
                }
            set { BooleanValue = ECObjects.StringToBoolean (value); }
            }

        /// <summary>
        /// Gets or sets the value of the property as a double.
        /// </summary>
        public override double DoubleValue
            {
            get { return BooleanValue ? 1.0 : 0.0; }
            // Any nonzero double becomes true, so 0.5 and -2.0 both store true and only 0.0 stores
            // false. The byte literal is widened to 0.0 for the comparison.
            set { BooleanValue = ((byte)0 != value); }
            }

        /// <summary>
        /// Gets or sets the value of the property as an int.
        /// </summary>
        public override int IntValue
            {
            get { return BooleanValue ? 1 : 0; }
            set { BooleanValue = (0 != value); }
            }

        /// <summary>
        /// Gets the type of the contained value
        /// </summary>
        public override IECType Type
            {
            get { return ECObjects.BooleanType; }
            }

        /// <summary>
        /// Returns true if the value is not NULL
        /// </summary>
        /// <param name="booleanValue"></param>
        public virtual bool TryGetBooleanValue (out bool booleanValue)
            {
            // The null check comes first because BooleanValue on a null property would give the
            // container's default rather than signal absence.
            if (IsNull)
                {
                booleanValue = false;
                return false;
                }

            booleanValue = BooleanValue;
            return true;
            }

        /// <summary>
        /// Returns true if the value is not NULL
        /// </summary>
        /// <param name="doubleValue"></param>
        public override bool TryGetDoubleValue (out double doubleValue)
            {
            if (IsNull)
                {
                doubleValue = 0.0;
                return false;
                }

            doubleValue = BooleanValue ? 1.0 : 0.0;
            return true;
            }

        /// <summary>
        /// Returns true if the value is not NULL
        /// </summary>
        /// <param name="intValue"></param>
        public override bool TryGetIntValue (out int intValue)
            {
            if (IsNull)
                {
                intValue = 0;
                return false;
                }

            intValue = BooleanValue ? 1 : 0;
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

            bool booleanValue = BooleanValue;
            stringValue = booleanValue.ToString (NumberFormatInfo.InvariantInfo);
            return true;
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

            // This is tested before reading StringValue so a null property prints a marker instead
            // of attempting a conversion.
            if (IsNull)
                {
                output.WriteLine (linePrefix + "ECDPrimitiveValue.StringValue = NULL");
                output.WriteLine (linePrefix + "ECDBooleanValue.BooleanValue = NULL");
                }
            else
                {
                output.WriteLine ("{0}ECDPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue);
                output.WriteLine ("{0}ECDBooleanValue.BooleanValue = <{1}", linePrefix, BooleanValue);
                }
            }
        }
    }
