/*
 * Represents a string property value whose text lives in the owning ECDInstance rather than in
 * this object. Reads and writes go through InternalValue, which calls the instance's
 * GetStringValue and SetStringValue and, after a successful write, notifies the containing
 * instance of the change. The numeric getters and setters convert through ECObjects.StringToDouble
 * and StringToInt. The Try variants turn empty text or a CantConvert failure into a false result
 * with 0.
 */
using System;
using System.Globalization;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Internal class implementing IECPropertyValue for Strings
    /// </summary>
    internal partial class ECDStringValue : ECDPrimitiveValue
        {
        public override string StringValue
            {
            get
                {
                return InternalValue;
                }

            set
                {
                // Validate runs before any storage write, so a value it rejects never reaches the
                // instance and raises no change notification.
                Validate ( value );
                InternalValue = value;
                }
            }

        public virtual string InternalValue
            {
            get { return (BaseECDInstance.GetStringValue (this)); }

            set
                {
                // Listeners are notified only on a Success status, so a failed store leaves them
                // unnotified. The write targets BaseECDInstance, while the event goes to Instance,
                // which for nested values is the outermost instance found through the parent
                // chain.
                if ( ECOStatus.Success == (BaseECDInstance.SetStringValue (this, value)) )
                    {
                    IECInstance instance = Instance;
                    if ( null != instance )
                        instance.OnECPropertyValueChanged (this);
                    }
                }
            }
        
        //--------------------------------------------------------------------------------------
        // Gets or sets a native object of the string type of this ECDStringValue 
        //--------------------------------------------------------------------------------------
        public override object NativeValue
            {
            get { return (InternalValue); }
            // Any object is turned into text with the invariant culture, so for example 1.5 is
            // stored as "1.5" on every locale.
            set { InternalValue = Convert.ToString(value, CultureInfo.InvariantCulture); }
            }

        //--------------------------------------------------------------------------------------
        // IECTypedValue members
        //--------------------------------------------------------------------------------------
        public override IECType Type
            {
            get { return ECObjects.StringType; }
            }

        public override bool TryGetStringValue ( out string stringValue )
            {
            // A null string fails, but an empty string counts as success and is returned as is.
            string value = StringValueWithoutNullCheck;
            stringValue = value;
            return value != null;
            }

        public override bool TryGetNativeValue ( out object nativeValue )
            {
            string value = StringValueWithoutNullCheck;
            if ( null == value )
                {
                nativeValue = null;
                return false;
                }
            nativeValue = value;
            return true;
            }


        public override bool TryGetDoubleValue ( out double doubleValue )
            {
            string	value = StringValueWithoutNullCheck;

            // Empty or null text is rejected before parsing, so "" yields false and 0 without
            // calling StringToDouble.
            if ( string.IsNullOrEmpty(value) )
                {
                doubleValue = 0;
                return false;
                }

            try
                {
                // Only ECObjectsException.CantConvert is caught here: text that StringToDouble
                // rejects with it yields false and 0, and any other exception reaches the caller.
                doubleValue = ECObjects.StringToDouble(value);
                return true;
                }
            catch (ECObjectsException.CantConvert)
                {
                doubleValue = 0;
                return false;
                }
            }

        public override bool TryGetIntValue ( out int intValue )
            {
            string	value = StringValueWithoutNullCheck;

            if ( string.IsNullOrEmpty(value) )
                {
                intValue = 0;
                return false;
                }

            try
                {
                // Same pattern as TryGetDoubleValue: only CantConvert is turned into false with 0,
                // and empty text never reaches StringToInt.
                intValue = ECObjects.StringToInt(value);
                return true;
                }
            catch (ECObjectsException.CantConvert)
                {
                intValue = 0;
                return false;
                }
            }
        //--------------------------------------------------------------------------------------
        // return null if value is null. 
        //--------------------------------------------------------------------------------------
        public override IECPropertyValue Clone ( IECValueContainer container )
            {
            return (null);
            }

        public override double DoubleValue
            {
            get
                {
                // Unlike TryGetDoubleValue, nothing is caught here, so a CantConvert raised by
                // StringToDouble for non-numeric text propagates to the caller.
                return ECObjects.StringToDouble ( StringValue );
                  
                  }
            set
                {
                double valueAs = value;
                // Formats with the invariant culture, so StringToDouble parses the text back
                // regardless of the user's locale.
                StringValue = valueAs.ToString(CultureInfo.InvariantCulture);
                }
            }

        public override int IntValue
            {
            get { return (ECObjects.StringToInt ( StringValue ));  }
            set
                {
                int valueAs = value;
                // The formatted int goes through the StringValue setter, so Validate and the
                // change notification apply just as for a direct string assignment.
                StringValue = valueAs.ToString();
                }
            }

        protected virtual string StringValueWithoutNullCheck
            {
            // The Try getters read through this hook. Here it returns InternalValue unchanged, and
            // derived classes may override it to supply the text another way.
            get { return InternalValue; }
            }

        }
    }
