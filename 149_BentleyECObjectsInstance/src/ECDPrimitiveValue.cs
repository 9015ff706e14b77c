/*
 * Base behaviour for primitive-typed property values, built on ECDValue: a read-only guard for
 * subclasses to call before writing, a debug dump of the string form, and validation against a
 * custom validator or a minimum/maximum range. Every such value reports IsPrimitive as true.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Instance
    {
	internal abstract class ECDPrimitiveValue : ECDValue
	    {
        protected ECDPrimitiveValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue)
            : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            }

        /// <summary>
        /// Throws ReadOnly when the value may not change, checking the owning instance first and
        /// then the property itself.
        /// </summary>
        protected virtual void CheckReadOnly ()
            {
            IECInstance parentInstance = this.Instance;
            if (null != parentInstance && parentInstance.IsReadOnly)
                {
                // Bit 0x04 is the calculated flag, as CreatePropertyValue reads it; on a read-only
                // instance, only a calculated property whose value is still null escapes this
                // throw.
                if (0 == (Layout.m_modifierFlags & 0x04) || ! ECDValueContainer.IsNullProperty(this))
                    throw ThrowingPolicy.Apply (new ECObjectsException.ReadOnly (this));
                }

            // A read-only property only blocks writes once it holds a value, so a null cell passes
            // this check.
            if (!ECDValueContainer.IsNullProperty (this) && this.Property.IsReadOnly)
                throw ThrowingPolicy.Apply (new ECObjectsException.ReadOnly (this));
            }
        
        public override void Dump(System.IO.TextWriter output, string linePrefix)
            {
            // The base call throws on a null output, so the writes below always have a writer.
            base.Dump (output, linePrefix);

            if (null == linePrefix)
                linePrefix = string.Empty;

            if (IsNull)
                output.WriteLine (linePrefix + "ECDPrimitiveValue.StringValue = NULL");
            else
                {
                output.WriteLine ("{0}ECDPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue);
                }
            }

        /// <summary>
        /// A property's own validator replaces the range check entirely. Example with minimum 0 and
        /// maximum 10: 12 compares above the maximum and throws Validation("MaximumValue"), while
        /// -1 fails the minimum check first.
        /// </summary>
        public override void Validate(object value)
            {
            IECProperty ecProperty = this.Property;

            if ( (null != ecProperty) )
                {
                IECValidatorDelegate validator = ecProperty.Validator;
                if (null != validator)
                    {
                    validator (this, value);
                    }
                else
                    {
                    // Values that are not IComparable, and bounds that are not IComparable, skip
                    // the range check.
                    System.IComparable comparableValue = value as System.IComparable;
                    if (null != comparableValue)
                        {
                        System.IComparable maximumValue = ecProperty.MaximumValue as System.IComparable;
                        System.IComparable minimumValue = ecProperty.MinimumValue as System.IComparable;

                        if (null != minimumValue && comparableValue.CompareTo (minimumValue) < 0)
                            throw new ECObjectsException.Validation ("MinimumValue");
                        else if (null != maximumValue && comparableValue.CompareTo (maximumValue) > 0)
                            throw new ECObjectsException.Validation ("MaximumValue");
                        }
                    }
                }
            }

        public override bool IsPrimitive
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return true; }
            }
        }	
    }
