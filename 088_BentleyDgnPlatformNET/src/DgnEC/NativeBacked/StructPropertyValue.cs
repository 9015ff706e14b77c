namespace Bentley.DgnPlatformNET.DgnEC.NativeBacked
	{
	using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Collections;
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

	/// <summary>
	/// A struct-valued property that is not an array entry; its class is the property's type.
	/// </summary>
	public class StructPropertyValue : BasePropertyValue, IECStructValue
		{
		internal System.Collections.Generic.List<BasePropertyValue> GetPropertyValues( [MarshalAs(UnmanagedType.I1)] bool includeNullValues )
		    {
		    return NativeBackedECInstance.GetPropertyValues( this, includeNullValues );
		    }


		public StructPropertyValue( NativeBackedInstance instance,  IECProperty prop, ECValueAccessor va  ) : base(instance, prop, va)
			{
			}

        public override object NativeValue
            {
            set
                {
                // A struct cannot be assigned as a whole; members must be set through their access
                // strings.
                throw new ECObjectsException.CantConvert("object", this.Property.Type.Name);
                }
            get
                {
                return this.ContainedValues;
                }
            }

        public override bool IsPrimitive
            {
            [return: MarshalAs(UnmanagedType.I1)]
            get
                {
                return false;
                }
            }

        public override bool IsStruct
            {
            [return: MarshalAs(UnmanagedType.I1)]
            get
                {
                return true;
                }
            }

        public override bool IsNull
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return false;
                }
            }

	unsafe public override IECValueContainer ContainedValues
		{
		get
			{
			return this;
			}
		}

        public override IECType Type
		    {
		    get
			    {
			    return this.Property.Type;
			    }
            }

        public virtual IECClass ClassDefinition
            {
            get
                {
                // The property type of a struct property is expected to be a class, so this cast
                // throws otherwise.
                return (IECClass)this.Type;
                }
            }


        public virtual String GetAsString( String accessString )
            {
            return this[accessString].StringValue;
            }

        public virtual void SetAsString( String accessString, String value )
            {
            this[accessString].StringValue = value;
            }

        public virtual IECPropertyValue this[String accessor]
            {
            get
                {
                // The indexer creates missing properties, structs and arrays on the way;
                // GetPropertyValue creates nothing.
                IECPropertyValue pv = this.FindPropertyValue( accessor, true, true, true );
                if ( pv == null )
                    {
                    throw new ECObjectsException.PropertyNotFound(this.Instance.ClassDefinition,accessor);
                    }
                return pv;
                }
            }

        public virtual System.Collections.Generic.IEnumerator<IECPropertyValue> GetEnumerator()
            {
            return new PropertyValueEnumerator(this.GetPropertyValues( false ).GetEnumerator());
            }

        public virtual System.Collections.Generic.IEnumerator<IECPropertyValue> GetEnumerator([MarshalAs(UnmanagedType.I1)] bool includeAll)
            {
            return new PropertyValueEnumerator (this.GetPropertyValues( includeAll ).GetEnumerator() );
            }

        /// <summary>
        /// Members of a struct are fixed by its class, so removing a value does nothing.
        /// </summary>
        public virtual void RemoveValue( IECPropertyValue propertyValue )
            {
            }

        public virtual IECPropertyValue GetPropertyValue( String accessor )
            {
            return this.FindPropertyValue(accessor,false,false, false);
            }

		public virtual unsafe IECPropertyValue FindPropertyValue( String accessor, [MarshalAs(UnmanagedType.I1)] bool createPropertyIfNotFound, [MarshalAs(UnmanagedType.I1)] bool createStructIfNotFound, [MarshalAs(UnmanagedType.I1)] bool createArrayIfNotFound )
			{
			// Copied so the pops below leave this value's own accessor unchanged.
			ECValueAccessor accessor2 = new ECValueAccessor(this.ValueAccessor);	// very lightweight copy constructor
			// Ok, this is where it gets a little screw-guliy.
			// The problem here is that this particular class represents 'this' instance of
			// a struct instance with n needed elements to get to the actual "base" of the instance
			// In other words, a lookup taking a value accessor will assume the last entry in the
			// value accessor is the base "this" pointer - which is not true here.
			// StructPropertyValues also don't, in and of themselves, know anything about the structure containing
			// them other than the ECProperty built by the structEnabler as well as a value accessor with n entries pointing
			// to their location. Thus:
			//		In order not to muck everything else up, I'm going to make a copy of the value accessor, pop the
			// last entry off it so it doesn't overrun and then pop the last enabler off and use it.
			String tmpName = accessor2.GetAccessString( accessor2.GetDepth() - 1 );
			// The member access string is prefixed with this struct's name and a dot, e.g. struct
			// "Pos" and accessor "X" give the prefix "Pos." so the lookup resolves "Pos.X".
			StringBuilder sb = new StringBuilder(tmpName);
			sb.Append(".");
			// The enabler must be read from the deepest location before it is popped; swapping
			// these two lines would take the parent's enabler.
			EC.ECEnabler *structEnablerP = accessor2.DeepestLocation().enabler;
			// After the pop the accessor points at the containing level, which the lookup treats
			// as its base.
			accessor2.PopLocation();
			IECPropertyValue pv = BasePropertyValue.FindPropertyValue( NativeBackedECInstance, ClassDefinition, accessor2, structEnablerP, accessor,createPropertyIfNotFound,createStructIfNotFound, createArrayIfNotFound, sb.ToString() );
			return pv;
			}



        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            return GetEnumerator();
            }

        #endregion

		public override void Dump(TextWriter output, string linePrefix)
		    {
		    base.Dump(output, linePrefix);
            DumpProperties(output, linePrefix, this);
            }

		}
	}
