/*
 * Forms the base for primitive ECD values: it reports IsPrimitive as true and adds a read-only
 * check that derived setters can call. It extends Dump with the string form and validates a
 * candidate value against the property's own rules.
 */
using System;
using Bentley.ECObjects.Schema;
using System.IO;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Abstract class implementing IECPrimitiveValue
    /// </summary>
    internal abstract class ECDPrimitiveValue : ECDValue
        {
        protected ECDPrimitiveValue ( ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue )
            : base ( instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue )
            {
            }

        /// <summary>
        /// Throws the read-only error, passed through ThrowingPolicy, when the containing instance
        /// is read-only. A read-only property throws only once it holds a value, so a null
        /// read-only property can still receive its first value.
        /// </summary>
        protected virtual void CheckReadOnly ( )
            {
            IECInstance instance = Instance;

            if ( null != instance && instance.IsReadOnly )
                throw Bentley.Exceptions.ThrowingPolicy.Apply ( new Bentley.ECObjects.ECObjectsException.ReadOnly ( this ) );

            if ( false == IsNull && Property.IsReadOnly )
                throw Bentley.Exceptions.ThrowingPolicy.Apply ( new Bentley.ECObjects.ECObjectsException.ReadOnly ( this ) );
            }

        //--------------------------------------------------------------------------------------
        // Dump this ECDValue -
        //--------------------------------------------------------------------------------------
        public override void Dump ( TextWriter output, string linePrefix )
            {
            base.Dump ( output, linePrefix );

            if ( linePrefix == null )
                linePrefix = "";

            // Checks IsNull first, so a null property prints NULL instead of reading StringValue.
            if ( this.IsNull )
                output.WriteLine ( linePrefix + "ECDPrimitiveValue.StringValue = NULL" );
            else
                output.WriteLine ( "{0}ECDPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue );
            }

        /// <summary>
        /// A validator delegate on the property replaces the range check entirely. Without one, a
        /// value that implements IComparable is compared with MinimumValue and MaximumValue, and
        /// each check is skipped when that bound is null or not comparable. With minimum 0 and
        /// maximum 10, 11 throws Validation("MaximumValue") and 5 passes. When there is no
        /// property, or the value is not comparable, nothing is checked.
        /// </summary>
        public override void Validate ( object value )
            {
            IECProperty prop = this.Property;

            if ( null != prop )
                {
                IECValidatorDelegate validator = prop.Validator;
                if ( null != validator )
                    validator (this, value);
                else
                    {
                    IComparable comp = value as IComparable;
                    if ( null != comp )
                        {
                        IComparable minValue = prop.MinimumValue as IComparable;
                        if ( null != minValue && comp.CompareTo ( minValue ) < 0 )
                            throw new ECObjectsException.Validation ( "MinimumValue" );
                        IComparable maxValue = prop.MaximumValue as IComparable;
                        if ( null != maxValue && comp.CompareTo ( maxValue ) > 0 )
                            throw new ECObjectsException.Validation ( "MaximumValue" );
                        }
                    }
                }
            }

        public override bool IsPrimitive
            {
            get { return (true); }
            }
        }
    }
