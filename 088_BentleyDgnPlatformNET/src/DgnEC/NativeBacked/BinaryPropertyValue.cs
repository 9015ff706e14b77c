/*
 * Represents a binary ECProperty value whose bytes live in a native-backed instance. BinaryValue
 * reads and writes through NativeBackedECInstance, and each write then tells the owning instance
 * that the value changed. StringValue and TryGetStringValue present the bytes as Base64. Numeric
 * access never succeeds: the throwing members raise CantConvert and the TryGet members return
 * false. NativeValue, TryGetNativeValue and Dump are all built on BinaryValue.
 */
using System;
using System.IO;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.Exceptions;
using Bentley.ECObjects.Instance;

using Bentley.DgnPlatformNET;
using COMPILER_INFO = System.Runtime.CompilerServices;
using SWIG = System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET.DgnEC.NativeBacked
    {
    internal class BinaryPropertyValue : PrimitivePropertyValue
        {
        /// <summary>
        /// Compares contents, not references. Two nulls are equal; one null or different lengths
        /// are not. Otherwise the bytes are checked in order, so {1,2} against {1,3} fails at index
        /// 1.
        /// </summary>
        private bool Equals (byte[] value)
            {
            if (this.BinaryValue == null && value == null)
                return true;
            else if (this.BinaryValue == null || value == null)
                return false;
            else if (this.BinaryValue.Length != value.Length)
                return false;
            // The getter calls into NativeBackedECInstance on each read, so the array is fetched
            // once before the loop rather than once per byte.
            byte[] bytes = this.BinaryValue;
            for (int i = 0; i < bytes.Length; i++)
                {
                if (bytes [i] != value [i])
                    return false;
                }

            return true;
            }

        public BinaryPropertyValue (NativeBackedInstance instance, IECProperty prop, ECValueAccessor va)
            : base (instance, prop, va)
            {
            }

        public virtual byte[] BinaryValue
            {
            get
                {
                return NativeBackedECInstance.GetBinaryValue (this);
                }

            set
                {
                // The native write happens before the notification. With no Instance the value is
                // still written, but no change is reported.
                NativeBackedECInstance.SetBinaryValue (this, value);

                if (null != this.Instance)
                    this.Instance.OnECPropertyValueChanged (this);
                }
            }

        public override object NativeValue
            {
            get
                {
                return this.BinaryValue;
                }

            set
                {
                // A value that is not a byte[] throws InvalidCastException; null passes the cast
                // and goes on to SetBinaryValue.
                this.BinaryValue = (byte[]) value;
                }
            }

        public override string StringValue
            {
            get
                {
                // A null value is reported through ThrowingPolicy.Apply. Otherwise the bytes are
                // Base64-encoded, so {1,2,3} becomes "AQID".
                if (this.IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, this.Property));

                return Convert.ToBase64String (this.BinaryValue);
                }
            }

        public override double DoubleValue
            {
            get
                {
                if (this.IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, this.Property));

                // Binary never converts to a number, so a non-null value always ends in
                // CantConvert.
                throw new ECObjectsException.CantConvert ("Binary", "Double");
                }

            set
                {
                // Writes are refused whatever the value, and nothing reaches native storage.
                throw new ECObjectsException.CantConvert ("Double", "Binary");
                }
            }

        public override int IntValue
            {
            get
                {
                if (this.IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, this.Property));

                throw new ECObjectsException.CantConvert ("Binary", "Int");
                }

            set
                {
                throw new ECObjectsException.CantConvert ("Int", "Binary");
                }
            }

        public override IECType Type
            {
            get
                {
                return Bentley.ECObjects.ECObjects.BinaryType;
                }
            }

        public override IECPropertyValue Clone (IECValueContainer container)
            {
            // The container argument is not used. The clone is bound to the same
            // NativeBackedECInstance and property, with a new ECValueAccessor built from this one.
            return new BinaryPropertyValue (this.NativeBackedECInstance, this.Property, new ECValueAccessor (this.ValueAccessor));
            }

        public override void Dump (TextWriter output, string linePrefix)
            {
            base.Dump (output, linePrefix);
            if (null == linePrefix)
                linePrefix = "";
            if (this.IsNull)
                output.WriteLine (linePrefix + "IECPrimitiveValue.StringValue = NULL");
            else
                {
                output.WriteLine ("{0}StringValue = <{1}>", linePrefix, this.StringValue);
                // ToString on a byte array yields its type name, so the Base64 StringValue line is
                // the one that shows the content.
                output.WriteLine ("{0}BinaryValue = <{1}>", linePrefix, this.NativeValue.ToString ());
                }
            }

        /// <summary>
        /// Always fails and sets the out value to 0, matching the DoubleValue and IntValue getters,
        /// which throw.
        /// </summary>
        public override bool TryGetDoubleValue (out double doubleValue)
            {
            doubleValue = 0.0;
            return false;
            }

        public override bool TryGetIntValue (out int intValue)
            {
            intValue = 0;
            return false;
            }

        /// <summary>
        /// Succeeds exactly when TryGetBinaryValue does, and hands back the same array as the
        /// native value.
        /// </summary>
        public override bool TryGetNativeValue (out object nativeValue)
            {
            byte[] byteVal;
            if (this.TryGetBinaryValue (out byteVal))
                {
                nativeValue = byteVal;
                return true;
                }

            nativeValue = null;
            return false;
            }

        public override bool TryGetStringValue (out string stringValue)
            {
            // Unlike StringValue, a null value returns false here instead of throwing.
            if (this.IsNull)
                {
                stringValue = null;
                return false;
                }

            stringValue = Convert.ToBase64String (this.BinaryValue);
            return true;
            }

        public virtual bool TryGetBinaryValue (out byte[] value)
            {
            if (this.IsNull)
                {
                value = null;

                return false;
                }
            value = this.BinaryValue;
            return true;
            }
        }
    }
