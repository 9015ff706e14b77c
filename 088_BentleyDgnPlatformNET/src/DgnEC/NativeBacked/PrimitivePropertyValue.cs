/*
 * Provides a read-only guard, a validation routine and a dump format shared by native-backed
 * primitive property values.
 */
namespace Bentley.DgnPlatformNET.DgnEC.NativeBacked
    {
    using System;
     using Bentley.ECObjects.Instance;
	using Bentley.ECObjects.Schema;
	using Bentley.ECObjects.Expressions;
	using Bentley.ECObjects.Units;
	using Bentley.Collections;
	using Bentley.ECObjects.XML;
	

    using Bentley.DgnPlatformNET;
    using Bentley.DgnPlatformNET.Elements;
    using System.Runtime.InteropServices;
    using Bentley.Exceptions;
    using Bentley.ECObjects;
    using System.IO;

	public abstract class PrimitivePropertyValue : BasePropertyValue
		{
 
		protected PrimitivePropertyValue(NativeBackedInstance instance, IECProperty prop, ECValueAccessor va ) : base(instance, prop, va)
			{
			}

		/// <summary>
		/// Throws ReadOnly when the owning instance is read-only, or when the property is read-only
		/// and already holds a value; a read-only property that is still null passes, so it can
		/// receive its first value.
		/// </summary>
		protected virtual void CheckReadOnly()
			{
			// If we aren't in the middle of adding properties and someone is trying to set this
			// property then we will throw the correct exception require by the ECAPI.
			IECInstance inst = Instance;
            if (null != inst && inst.IsReadOnly)
			    {
			    throw new ECObjectsException.ReadOnly(this);
			    }
            if (!this.IsNull && this.Property.IsReadOnly)
            {
                throw new ECObjectsException.ReadOnly(this);
            }
			}

		public override void Dump(TextWriter output, string linePrefix)
		    {
		    base.Dump(output, linePrefix);
		    if (linePrefix == null)
			    {
			    linePrefix = "";
			    }

            // Null values print the literal NULL instead of reading StringValue; others are
            // wrapped in angle brackets.
            if (IsNull)
                {
                output.WriteLine(linePrefix + "PrimitivePropertyValue.StringValue = NULL");
                }
            else
                {
                output.WriteLine("{0}PrimitivePropertyValue.StringValue = <{1}>", linePrefix, this.StringValue);
                }
		    }

		/// <summary>
		/// A validator delegate on the property replaces the built-in check entirely. Otherwise an
		/// IComparable value is compared with any IComparable MinimumValue and MaximumValue: with
		/// min 0, max 10 and value 12, the second comparison is positive and
		/// Validation("MaximumValue") is thrown. A null property, or a value that is not
		/// IComparable, passes unchecked.
		/// </summary>
		public override void Validate(object value)
		    {
		    IECProperty prop = Property;
		    if (null != prop)
			    {
			    IECValidatorDelegate validator = prop.Validator;
			    if (null != validator)
				    {
				    validator(this, value);
				    }
			    else
				    {
				    IComparable iCVal = value as IComparable;
				    if (null != iCVal)
					    {
					    IComparable minVal = prop.MinimumValue as IComparable;
					    if (null != minVal)
						    {
						    if (iCVal.CompareTo(minVal) < 0)
							    {
							    throw new ECObjectsException.Validation("MinimumValue");
							    }
						    }

					    IComparable maxVal = prop.MaximumValue as IComparable;
					    if (null != maxVal)
						    {
						    if (iCVal.CompareTo(maxVal) > 0)
							    {
							    throw new ECObjectsException.Validation("MaximumValue");
							    }
						    }
					    }
				    }
				    }
            
		    }

        public override bool IsPrimitive
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return true;
                }
            }
		}
	}
