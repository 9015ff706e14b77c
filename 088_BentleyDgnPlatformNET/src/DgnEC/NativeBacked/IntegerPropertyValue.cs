using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using System;
using System.IO;
using System.Globalization;

namespace Bentley.DgnPlatformNET.DgnEC.NativeBacked
{
    /// <summary>
    /// Integer property value whose storage lives in the native instance; every read and write goes
    /// through NativeBackedECInstance, so no value is cached on the managed side.
    /// </summary>
    internal class IntegerPropertyValue : PrimitivePropertyValue
    {
        public IntegerPropertyValue(NativeBackedInstance instance, IECProperty prop, ECValueAccessor va)
            : base(instance, prop, va)

        { }

        #region Overridables

        public virtual int InternalValue 
        {
            get
            {
                // Reads straight from native memory each time, so two reads can differ if the
                // native side changed in between.
                return NativeBackedECInstance.GetIntegerValue(this);
            }

            set
            {
                NativeBackedECInstance.SetIntegerValue(this, value);
            }
        }

        public override int IntValue
        {
            get
            {
                return this.InternalValue;
            }
            set   
            { 
                this.InternalValue = value;
            }
            
        }

        public override object NativeValue
        {
            get
            {
                return this.InternalValue;
            }
            set 
            {
                // An unboxing cast: only a boxed int is accepted, so a boxed long or double throws
                // InvalidCastException instead of converting.
                this.InternalValue = (int) value;
            }
        }

        public override string StringValue
        {
            get
            {
                // Invariant "d" formatting gives plain digits with a leading minus and no group
                // separators in every culture, e.g. -1234 becomes "-1234".
                return this.IntValue.ToString ("d", System.Globalization.NumberFormatInfo.InvariantInfo);
            }
            set
            {
                // Parsing is left to StringToInt, so what counts as a valid integer string and
                // what is thrown on bad text are decided there.
                this.IntValue = Bentley.ECObjects.ECObjects.StringToInt (value);
            }
        }

        public override double DoubleValue
        {
            get
            {
                return this.IntValue;
            }
            set
            {
                // The cast truncates toward zero, e.g. 2.9 stores 2 and -2.9 stores -2; values
                // outside the Int32 range are not checked here.
                this.IntValue = (int) value;
            }
        }

        public override Bentley.ECObjects.Schema.IECType Type
        {
            get
            {
                return Bentley.ECObjects.ECObjects.IntegerType;
            }
        }

        #endregion

        #region TypesafeMembers

        /// <summary>
        /// Gets the requested value.
        /// </summary>
        /// <param name="doubleValue">[out] The double value.</param>
        /// <returns>Returns <c>true</c> if this value is valid, or <c>false</c> otherwise.</returns>
        public override bool TryGetDoubleValue (out double doubleValue)
        {
            // A null value reports false and 0 rather than throwing, so callers must test the
            // return value and not the out value.
            if (this.IsNull)
            {
                doubleValue = 0;
                return false;
            }
            
            doubleValue = this.InternalValue;
            return true;
        }

        /// <summary>
        /// Obtains the <c>int</c> value of this <see cref="IECPropertyValue"/>. If this <see cref="IECPropertyValue"/> represents a valid int (as judged by its
        /// <see cref="IECProperty.Type"/>), then the valid value is returned, otherwise <c>false</c> is returned and the value of <paramref name="intValue"/> is undefined.
        /// </summary>
        /// <param name="intValue">[out] The <c>int</c> value if this function succeeds.</param>
        /// <returns><c>true</c> on success.</returns>
        public override bool TryGetIntValue (out int intValue)
        {
            if (this.IsNull)
            {
                intValue = 0;
                return false;
            }

            intValue = this.InternalValue;
            return true;
        }

        /// <summary>
        /// Gets the native value without first checking for null.
        /// </summary>
        /// <param name="nativeValue">[out] Value of the native.</param>
        /// <returns>Returns <c>true</c> if this value is valid, or <c>false</c> otherwise.</returns>
        public override bool TryGetNativeValue (out object nativeValue)
        {
            // A null value gives a null object; a non-null one gives a boxed int.
            if (this.IsNull)
            {
                nativeValue = null;
                return false;
            }
            
            nativeValue = this.InternalValue;
            return true;
        }

        /// <summary>
        /// Obtains the <c>string</c> value of this <see cref="IECPropertyValue"/>. If this <see cref="IECPropertyValue"/> represents a valid string (as judged by its
        /// <see cref="IECProperty.Type"/>), then the valid value is returned, otherwise <c>false</c> is returned and the value of <paramref name="stringValue"/> is undefined.
        /// </summary>
        /// <param name="stringValue">[out] The <c>string</c> value if this function succeeds.</param>
        /// <returns><c>true</c> on success.</returns>
        public override bool TryGetStringValue (out string stringValue)
        {
            if (this.IsNull)
            {
                stringValue = null;
                return false;
            }
            int value = this.InternalValue;
            // Same invariant format as StringValue, so both paths give identical text for the same
            // number.
            stringValue = value.ToString ("d", System.Globalization.NumberFormatInfo.InvariantInfo);
            return true;
        }
        #endregion

        /// <seealso cref="IECPropertyValue.Clone(IECValueContainer)"/>
        public override IECPropertyValue Clone (IECValueContainer container)
        {
            // The copy refers to the same native instance and property, with its own copy of the
            // accessor; the container argument is not used, so writes through the clone reach the
            // same native storage.
            return new IntegerPropertyValue (this.NativeBackedECInstance, this.Property, new ECValueAccessor(this.ValueAccessor));
        }

        /// <seealso cref="IECPropertyValue.Dump(TextWriter, string)"/>
        public override void Dump (TextWriter output, string linePrefix)
        {
            base.Dump (output, linePrefix);
            // A null prefix is replaced so that the concatenations below do not print a missing
            // prefix.
            if (null == linePrefix)
                linePrefix = "";

            if (this.IsNull)
            {
                output.WriteLine(linePrefix + "IECPrimitiveValue.StringValue = NULL");
                output.WriteLine(linePrefix + "IECIntegerValue.IntValue = NULL");
            }
            else
            {
                output.WriteLine("{0}PrimitivePropertyValue.StringValue = <{1}>", linePrefix, this.StringValue);
                output.WriteLine("{0}IntegerPropertyValue.IntValue = <{1}>", linePrefix, this.IntValue);

            }
        }
    }
}
