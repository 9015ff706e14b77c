/*
 * Exposes a boolean property value of an instance through the generic primitive accessors,
 * converting to and from strings, doubles, ints and boxed objects. Every getter and setter funnels
 * through InternalValue, which reads and writes the stored bool via BaseECDInstance and raises the
 * owning instance's change notification after a successful write. The TryGet methods check IsNull
 * first and return false with a default output instead of reading. Dump writes the base details
 * followed by the string and boolean forms.
 */
using System;
using System.IO;
using System.Globalization;

using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Instance
    {
    internal class ECDBooleanValue : ECDPrimitiveValue
        {
        #region ECDPrimitiveValue Members
        public virtual bool BooleanValue
            {
            get { return InternalValue; }
            set { this.InternalValue = value; }
            }

        /// <summary>
        /// This is the single point of storage access: the value lives in the instance data reached
        /// through BaseECDInstance, not in a field of this object.
        /// </summary>
        public virtual bool InternalValue
            {
            get { return BaseECDInstance.GetBooleanValue (this); }
            set
                {
                // OnECPropertyValueChanged fires only when the store reports Success and the value
                // is attached to an instance, so a failed write or a detached value sends no
                // notification.
                if (ECOStatus.Success == BaseECDInstance.SetBooleanValue(this, value))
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
            // The unboxing cast requires a boxed bool; any other boxed type, such as an int 1,
            // throws InvalidCastException before the store is touched.
            set { this.InternalValue = (bool) value; }
            }

        public override string StringValue
            {
            get
                {
                    bool boolValue = this.BooleanValue;
                    // Invariant formatting yields "True" or "False", the same text
                    // TryGetStringValue produces.
                    return boolValue.ToString(NumberFormatInfo.InvariantInfo);
                }
            set
                {
                this.BooleanValue = ECObjects.StringToBoolean (value);
                }
            }

        public override double DoubleValue
            {
            get
                {
                return this.BooleanValue ? 1.0 : 0.0;
                }
            set
                {
                // Any non-zero number counts as true: 0.5 gives true, while 0.0 and -0.0 give
                // false.
                this.BooleanValue = ((double)value) != 0.0;
                }
            }

        public override int IntValue
            {
            get { return (this.BooleanValue) ? 1 : 0; }
            // This follows the same rule as DoubleValue: 7 or -1 give true, and 0 gives false.
            set { this.BooleanValue = ((int) value != 0); }
            }

        public override IECType Type
            {
            get { return ECObjects.BooleanType; }
            }

        public virtual bool TryGetBooleanValue (out bool booleanValue)
            {
            // A null value reports false with booleanValue false, so callers must use the return
            // value, not the output, to tell null from a stored false.
            if (this.IsNull)
                {
                booleanValue = false;
                return false;
                }
            booleanValue = this.InternalValue;
            return true;
            }

        public override bool TryGetDoubleValue (out double doubleValue)
            {
            if (this.IsNull)
                {
                doubleValue = 0;
                return false;
                }

            // This mirrors DoubleValue's mapping of true to 1 and false to 0, but returns false on
            // null instead of reading.
            doubleValue     = InternalValue ? 1 : 0;
            return true;
            }

        public override bool TryGetIntValue (out int intValue)
            {
            if (this.IsNull)
                {
                intValue = 0;
                return false;
                }
            intValue        = InternalValue ? 1 : 0;
            return true;
            }

        public override bool TryGetNativeValue (out object nativeValue)
            {
            if (IsNull)
                {
                nativeValue = null;
                return false;
                }
            nativeValue = (object)this.InternalValue;
            return true;
            }

        public override bool TryGetStringValue (out string stringValue)
            {
            if (IsNull)
                    {
                    stringValue = null;
                    return false;
                    }
            bool b = this.InternalValue;
            stringValue = b.ToString (NumberFormatInfo.InvariantInfo);
            return true;
            }

        public override IECPropertyValue Clone (IECValueContainer container)
            {
            return null;
            }

        public override void Dump (TextWriter output, string linePrefix)
            {
            base.Dump (output, linePrefix);
            // A null prefix is replaced so the concatenations below still work; base.Dump has
            // already received the original prefix.
            if (null == linePrefix)
                linePrefix = "";

            if (this.IsNull)
                {
                output.WriteLine(linePrefix + "ECDPrimitiveValue.StringValue = NULL");
                output.WriteLine(linePrefix + "ECDBooleanValue.BooleanValue = NULL");
                }
            else
                {
                output.WriteLine ("{0}ECDPrimitiveValue.StringValue = <{1}>"   , linePrefix, this.StringValue);
                output.WriteLine ("{0}ECDBooleanValue.BooleanValue = <{1}>"    , linePrefix, this.BooleanValue);
                }
            }
        #endregion
    }
    }
