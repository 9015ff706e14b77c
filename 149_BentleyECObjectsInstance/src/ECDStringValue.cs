using System;
using System.Globalization;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// A concrete implementation of the abstract <see cref="IECPrimitiveValue"/> and <see cref="IECStringValue"/>
    /// types where the underlying storage of the value is just a string. This is used when the underlying structures
    /// cannot be normal <see cref="IECInstance"/>s. This class does take hooks for instance modification
    /// notifications (<see cref="IECInstance.OnECPropertyValueChanged"/>) however.
    /// </summary>
    internal class ECDStringValue : ECDPrimitiveValue
        {
        /// <summary>
        /// <see cref="IECStringValue.StringValue"/>
        /// </summary>
        public override string StringValue
            {
            get { return this.InternalValue; }
            set
                {
                // The read-only check and validation run here, before InternalValue, because the
                // InternalValue setter itself performs neither check.
                CheckReadOnly();
                this.Validate(value);
                this.InternalValue = value;
                }
            }

        /// <summary>
        /// The private access to the actual storage of this value.
        /// </summary>
        public virtual string InternalValue
            {
            get { return ECDValueContainer.GetStringValue(this); }
            set 
                { 
                // Unlike the numeric value types, this setter neither checks read-only nor
                // validates, so callers that write through it skip both checks.
                if (ECOStatus.Success == ECDValueContainer.SetStringValue(this, value))
                    { 
                    IECInstance instance = Instance;
                    if (null != instance)
                        instance.OnECPropertyValueChanged(this);
                    } 
                }
            }

        /// <summary>
        /// <see cref="IECPrimitiveValue.NativeValue"/>
        /// </summary>
        public override object NativeValue
            {
            get { return this.InternalValue; }
            // Non-string values are converted with the invariant culture, so 1.5 becomes "1.5"
            // whatever the current culture is.
            set { CheckReadOnly(); this.InternalValue = Convert.ToString(value, CultureInfo.InvariantCulture); }
            }

        /// <summary>
        /// This is the same as the <see cref="ECObjects.StringType"/> singleton type.
        /// </summary>
        public override IECType Type
            {
            get { return ECObjects.StringType; }
            }

        /// <summary>
        /// <see cref="IECPrimitiveValue.TryGetStringValue"/>
        /// </summary>
        public override bool TryGetStringValue (out string stringValue)
            {
            string retVal = StringValue;
            // Null is reported as failure, but an empty string counts as success and comes back as
            // an empty string.
            return (stringValue = retVal) != null;
            }

        /// <summary>
        /// <see cref="IECPrimitiveValue.TryGetNativeValue"/>
        /// </summary>
        public override bool TryGetNativeValue (out object nativeValue)
            {
            string retVal = StringValue;
            if (null == retVal)
                {
                nativeValue = null;
                return false;
                }
            nativeValue = retVal;
            return true;
            }

        /// <summary>
        /// <see cref="IECPrimitiveValue.TryGetDoubleValue"/>
        /// </summary>
        public override bool TryGetDoubleValue (out double doubleValue)
            {
            // This reads the stored text without going through the StringValue override, so a
            // calculated subclass does not trigger a recalculation and loop back here.
            string strVal = StringValueWithoutNullCheck;
            // Null and empty text both report false with 0 rather than attempting a parse that
            // could throw.
            if (string.IsNullOrEmpty(strVal))
                {
                doubleValue = 0;
                return false;
                }

            try
                {
                doubleValue = ECObjects.StringToDouble(strVal);
                return true;
                }
            catch (ECObjectsException.CantConvert)
                {
                doubleValue = 0;
                return false;
                }
            }

        /// <summary>
        /// <see cref="IECPrimitiveValue.TryGetIntValue"/>
        /// </summary>
        public override bool TryGetIntValue (out int intValue)
            {
            string strVal = StringValueWithoutNullCheck;
            if (string.IsNullOrEmpty(strVal))
                {
                intValue = 0;
                return false;
                }

            try
                {
                intValue = ECObjects.StringToInt(strVal);
                return true;
                }
            catch (ECObjectsException.CantConvert)
                {
                intValue = 0;
                return false;
                }
            }

        /// <summary>
        /// <see cref="IECDoubleValue.DoubleValue"/>
        /// </summary>
        public override double DoubleValue {
            // Unlike TryGetDoubleValue, this throws when the text is null or cannot be parsed.
            get { return ECObjects.StringToDouble(StringValue); }
            // Formats with the invariant culture, so StringToDouble parses the text back
            // regardless of the user's locale.
            set { StringValue = value.ToString(CultureInfo.InvariantCulture); }
            }

        /// <summary>
        /// <see cref="IECIntegerValue.IntValue"/>
        /// </summary>
        public override int IntValue
            {
            get { return ECObjects.StringToInt(StringValue); }
            // value.ToString() uses the current culture, for example a negative sign may differ,
            // and StringValue is then parsed again by later reads.
            set { CheckReadOnly(); StringValue = value.ToString(); }
            }

        /// <summary>
        /// Get the underlying string value without also causing a facility to calculate the value. This isvirtual so
        /// that derived classes that do a calculation, notably <see cref="ECDCalculatedStringValue"/> can return the
        /// underlying valeu without causing infinite loops.
        /// </summary>
        protected virtual string StringValueWithoutNullCheck
            {
            get { return this.InternalValue; }
            }
        }
    }
