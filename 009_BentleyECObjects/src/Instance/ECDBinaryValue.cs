/*
 * Wraps a Binary property value stored in an ECDInstance so it can be read and written as a byte
 * array. Reads and writes go through ECDValueContainer. A write notifies the owning instance after
 * the bytes are stored. Conversion to a string uses Base64. Conversion to a number, or from one,
 * throws CantConvert.
 */
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    // The value implementation for all EC Binary values
    // If the property is of type Binary, then the value object will be of this type
    internal class ECDBinaryValue : ECDPrimitiveValue
        {
        internal ECDBinaryValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue)
            : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            }

        #region Implementation
        /// <summary>
        /// Compares contents, not references. Two nulls are equal. A null and a non-null are not
        /// equal, so null and an empty array differ. Arrays of different length are not equal.
        /// Otherwise the bytes are compared one by one, so {1,2} equals {1,2} but not {1,3}.
        /// BinaryValue is read once per use, and each read goes to the container.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        protected bool Equals (byte[] value)
            {
            if ((null != BinaryValue) || (null != value))
                {
                if ((null == BinaryValue) || (null == value))
                    return false;
                if (BinaryValue.Length != value.Length)
                    return false;
                for (int i = 0, count = BinaryValue.Length; (i < count); i++)
                    if (BinaryValue[i] != value[i])
                        return false;
                }
            return true;
            }
        #endregion
        #region IECPrimitiveValue implementation
        /// <summary> Gets array of bytes </summary>
        /// <remarks>
        /// The array may be null to indicate that this value is NULL
        /// You can set the value to null such as value.BinaryValue = null;
        /// </remarks>
        virtual public byte[] BinaryValue
            {
            get
                {
                // Null stands for a NULL value, as the property remarks state.
                return ECDValueContainer.GetBinaryValue (this);
                }
            set
                {
                    // The read-only check and validation both run before the container is touched.
                    // If either one throws, the stored bytes stay as they were and no change event
                    // fires.
                    CheckReadOnly ();
                    this.Validate (value);
                    ECDValueContainer.SetBinaryValue (this, value);
                    // The instance is notified only after SetBinaryValue has run, so listeners see
                    // the new bytes.
                    IECInstance instance = this.Instance;
                    if (null != instance)
                        instance.OnECPropertyValueChanged (this);
                }
            }
        #endregion

        #region IECPropertyValue implementation
        /// <inheritdoc />
        public override object NativeValue
            {
            get
                {
                return this.BinaryValue;
                }
            set
                {
                // A null object casts to a null array and sets the value to NULL. Any object that
                // is not a byte[] makes the cast throw InvalidCastException.
                this.BinaryValue = (byte[])value;
                }
            }

        /// <inheritdoc />
        public override string StringValue
            {
            get
                {
                // Nullness is checked first, so a NULL value reports NullValue through the
                // throwing policy rather than an encoding result.
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, Property));

                // The string is standard Base64, so the bytes {1,2,3} give "AQID".
                return System.Convert.ToBase64String (BinaryValue);
                }
            }

        /// <inheritdoc />
        public override double DoubleValue
            {
            get
                {
                // A NULL value reports NullValue. A non-null value always ends in CantConvert,
                // because binary has no numeric form.
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));

                throw new ECObjectsException.CantConvert ("Binary", "Double");
                }
            set
                {
                // The setter rejects every double without looking at it.
                throw new ECObjectsException.CantConvert ("Double", "Binary");
                }
            }

        /// <inheritdoc />
        public override int IntValue
            {
            get
                {
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue(this.Instance, Property));

                throw new ECObjectsException.CantConvert ("Binary", "Int");
                }
            set
                {
                // The setter rejects every int without looking at it.
                throw new ECObjectsException.CantConvert ("Int", "Binary");
                }
            }

        /// <inheritdoc />
        public override IECType Type
            {
            get
                {
                return ECObjects.BinaryType;
                }
            }
        #endregion
        #region ECDValueTypeObject implementation
        /// <inheritdoc />
        public override void Dump (System.IO.TextWriter output, string linePrefix)
            {
            base.Dump (output, linePrefix);
            if (linePrefix == null)
                linePrefix = "";

            // The NULL case is written on its own so StringValue, which throws on NULL, is never
            // reached.
            if (IsNull)
                output.WriteLine (linePrefix + "IECPrimitiveValue.StringValue = NULL");
            else
                {
                output.WriteLine ("{0}StringValue = <{1}>", linePrefix, StringValue);
                // This line writes NativeValue.ToString() as the array object formats itself, not
                // the Base64 text written on the line before.
                output.WriteLine ("{0}BinaryValue = <{1}>", linePrefix, NativeValue.ToString());
                }
            }
        #endregion
        #region ECDPrimitiveValue implementation
        /// <inheritdoc />
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        public override bool TryGetDoubleValue (out double doubleValue)
            {
            // Binary never converts to double, so this always fails with 0.0.
            doubleValue = 0.0;
            return false;
            }

        /// <inheritdoc />
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        public override bool TryGetIntValue(out int intValue)
            {
            // Binary never converts to int, so this always fails with 0.
            intValue = 0;
            return false;
            }

        /// <inheritdoc />
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        public override bool TryGetNativeValue(out object nativeValue)
            {
            byte[] binaryValue = null;
            // Goes through the virtual TryGetBinaryValue, so a subclass override also decides the
            // native value.
            if (TryGetBinaryValue (out binaryValue))
                {
                nativeValue = binaryValue;
                return true;
                }

            nativeValue = null;
            return false;
            }

        /// <inheritdoc />
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        public override bool TryGetStringValue (out string stringValue)
            {
            if (IsNull)
                {
                stringValue = null;
                return false;
                }

            // Uses the same Base64 form as StringValue, but returns false instead of throwing when
            // the value is NULL.
            stringValue = System.Convert.ToBase64String (BinaryValue);
            return true;
            }

        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        public virtual bool TryGetBinaryValue (out byte[] value)
            {
            // Returns the array that BinaryValue gives back, or null with false when the value is
            // NULL.
            if (IsNull)
                {
                value = null;
                return false;
                }

            value = BinaryValue;
            return true;
            }
        #endregion
        }
    }
