using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using System;
using System.IO;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET.DgnEC.NativeBacked
{
    /// <summary>
    /// <see cref="IECPropertyValue"/> implementation for values that are expected to be primitives.
    /// </summary>
    internal class BooleanPropertyValue : PrimitivePropertyValue
    {

        public BooleanPropertyValue(NativeBackedInstance instance, IECProperty prop, ECValueAccessor va)
            : base(instance, prop, va)
        {}

        #region Overridables

        /// <summary>
        /// Gets/sets this <see cref="IECPropertyValue"/> as a <c>bool</c>.
        /// </summary>
        public virtual bool BooleanValue
        {
            // The I1 marshalling attributes give one-byte booleans when these members are reached
            // through interop.
            [return : MarshalAs (UnmanagedType.I1)]
            get
            {
                return this.InternalValue;
            }
            
            [param : MarshalAs (UnmanagedType.I1)]
            set   
            { 
                this.InternalValue = value;
            }
        }

        /// <summary>
        /// Gets/Sets the value of this <see cref="IECPropertyValue"/> as a <c>bool</c>. 
        /// </summary>
        public virtual bool InternalValue 
        {
            [return : MarshalAs (UnmanagedType.I1)]
            get
            {
                return NativeBackedECInstance.GetBooleanValue(this);
            }

            [param: MarshalAs (UnmanagedType.I1)]
            set
            {
                // Notification follows every write, even when the new value equals the old one.
                NativeBackedECInstance.SetBooleanValue(this, value);
       
                // A value with no owning instance still writes to storage; only the notification
                // is skipped.
                if (null != this.Instance)
                    this.Instance.OnECPropertyValueChanged (this);
            }
        }

        /// <summary>
        /// Gets/sets this <see cref="IECPropertyValue"/> as a <c>object</c>.
        /// </summary>
        public override object NativeValue
        {
            get
            {
                return this.InternalValue;
            }
            set 
            {
                // Unboxing cast: only a boxed bool is accepted, so a boxed 0 or 1 throws
                // InvalidCastException.
                this.InternalValue = (bool) value;
            }
        }

        /// <summary>
        /// Gets/sets this <see cref="IECPropertyValue"/> as a <c>string</c>.
        /// </summary>
        public override string StringValue
        {
            get
            {
                // bool.ToString ignores the provider and always gives "True" or "False".
                return this.BooleanValue.ToString (NumberFormatInfo.InvariantInfo);
            }
            set
            {
                // Which spellings are accepted is decided by StringToBoolean.
                this.BooleanValue = Bentley.ECObjects.ECObjects.StringToBoolean (value);
            }
        }


        /// <summary>
        /// Gets/sets this <see cref="IECPropertyValue"/> as a <c>double</c>.
        /// TRUE is 1, FALSE is 0.
        /// </summary>
        public override double DoubleValue
        {
            get
            {
                return this.BooleanValue ? 1.0 : 0.0;
            }
            set
            {
                // Any non-zero value, including NaN and negative numbers, becomes true; only 0.0
                // and -0.0 give false.
                this.BooleanValue = value != 0;
           }
        }

        /// <summary>
        /// Gets/sets this <see cref="IECPropertyValue"/> as a <c>int</c>.
        /// TRUE is 1, FALSE is 0.
        /// </summary>
        public override int IntValue
        {
            get
            {
                return this.BooleanValue ? 1 : 0;
            }
            set
            {
                // Any non-zero int is true, e.g. -5 stores true, and reading back through IntValue
                // gives 1, not -5.
                bool booleanValue = (value == 0) ? false : true;
                this.BooleanValue = booleanValue;
            }
        }

        /// <summary>
        /// Gets the <see cref="ECObjects.BooleanType"/>.
        /// </summary>
        public override Bentley.ECObjects.Schema.IECType Type
        {
            get
            {
                return Bentley.ECObjects.ECObjects.BooleanType;
            }
        }

        #endregion

        #region TypesafeMembers

        /// <summary>
        /// Gets the requested value.
        /// </summary>
        /// <param name="booleanValue">[out] The boolean value.</param>
        /// <returns>Returns <c>true</c> if this value is valid, or <c>false</c> otherwise.</returns>
        [return : MarshalAs (UnmanagedType.I1)]
        public virtual bool TryGetBooleanValue ([MarshalAs (UnmanagedType.I1)] out bool booleanValue)
        {
            // A null value gives false both as the result and as the out value, so the return
            // value is the only way to tell null from false.
            if (this.IsNull)
            {
                booleanValue = false;
                return false;
            }

            booleanValue = this.InternalValue;
            return true;
        }

        /// <summary>
        /// Gets the requested value.
        /// </summary>
        /// <param name="doubleValue">[out] The double value.</param>
        /// <returns>Returns <c>true</c> if this value is valid, or <c>false</c> otherwise.</returns>
        [return : MarshalAs (UnmanagedType.I1)]
        public override bool TryGetDoubleValue ([MarshalAs (UnmanagedType.R8)] out double doubleValue)
        {
            if (this.IsNull)
            {
                doubleValue = 0;
                return false;
            }
            
            // Same 1/0 mapping as DoubleValue, so the try path and the plain getter agree.
            int tempDouble = (false == this.InternalValue) ? 0 : 1;

            doubleValue = tempDouble;
            return true;
        }

        /// <summary>
        /// Obtains the <c>int</c> value of this <see cref="IECPropertyValue"/>. If this <see cref="IECPropertyValue"/> represents a valid int (as judged by its
        /// <see cref="IECProperty.Type"/>), then the valid value is returned, otherwise <c>false</c> is returned and the value of <paramref name="intValue"/> is undefined.
        /// </summary>
        /// <param name="intValue">[out] The <c>int</c> value if this function succeeds.</param>
        /// <returns><c>true</c> on success.</returns>
        [return : MarshalAs (UnmanagedType.I1)]
        public override bool TryGetIntValue ([Out, MarshalAs (UnmanagedType.I4)] out int intValue)
        {
            if (this.IsNull)
            {
                intValue = 0;
                return false;
            }

            int tempInt = (false == this.InternalValue) ? 0 : 1;

            intValue = tempInt;
            return true;
        }

        /// <summary>
        /// Gets the native value without first checking for null.
        /// </summary>
        /// <param name="nativeValue">[out] The native value.</param>
        /// <returns>Returns <c>true</c> if this value is valid, or <c>false</c> otherwise.</returns>
        [return : MarshalAs (UnmanagedType.I1)]
        public override bool TryGetNativeValue (out object nativeValue)
        {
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
        [return : MarshalAs (UnmanagedType.I1)]
        public override bool TryGetStringValue (out string stringValue)
        {
            if (this.IsNull)
            {
                stringValue = null;
                return false;
            }
             
            bool boolValue = this.InternalValue;
            // Gives "True" or "False", the same as StringValue.
            stringValue = boolValue.ToString (NumberFormatInfo.InvariantInfo);
            return true;
        }
        #endregion

        /// <seealso cref="IECPropertyValue.Clone(IECValueContainer)"/>
        public override IECPropertyValue Clone (IECValueContainer container)
        {
            // The clone shares the native instance and property with its own accessor copy; the
            // container argument is not used.
            return new BooleanPropertyValue (this.NativeBackedECInstance, this.Property, new ECValueAccessor(this.ValueAccessor));
        }

        /// <seealso cref="IECPropertyValue.Dump(TextWriter, string)"/>
        public override void Dump (TextWriter output, string linePrefix)
        {
            base.Dump (output, linePrefix);
            if (null == linePrefix)
                linePrefix = "";

            if (this.IsNull)
            {
                output.WriteLine(linePrefix + "PrimitivePropertyValue.StringValue = NULL");
                output.WriteLine(linePrefix + "BooleanPropertyValue.BooleanValue = NULL");
            }
            else
            {
                output.WriteLine("{0}PrimitivePropertyValue.StringValue = <{1}>", linePrefix, this.StringValue);
                output.WriteLine("{0}BooleanPropertyValue.BooleanValue = <{1}", linePrefix, this.BooleanValue);
            }

         }
    }
}
