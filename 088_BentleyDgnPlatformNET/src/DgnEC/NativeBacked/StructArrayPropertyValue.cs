/*
 * Exposes a struct-array property of a native-backed instance as an IECStructArrayValue. Like the
 * primitive array wrapper, it stores only the fixed-size flag and relies on the owning
 * NativeBackedECInstance and its value accessor for count, removal and element lists. The integer
 * indexer copies the accessor, sets the deepest array index and builds the entry value, growing
 * the array first when allowed. Add by type name resolves a class and passes it to Add(IECClass),
 * and Dump descends into each entry.
 */
namespace Bentley.DgnPlatformNET.DgnEC.NativeBacked
	{
	using System;
    using System.Collections.Generic;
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

	public partial class StructArrayPropertyValue : BasePropertyValue, IECStructArrayValue
        {
		/// <summary>
		/// Read once from the instance in the constructor and returned unchanged by IsFixedSize.
		/// </summary>
		private bool m_isFixedSize;

		internal System.Collections.Generic.List<BasePropertyValue> GetPropertyValues( [MarshalAs(UnmanagedType.I1)] bool includeNullValues )
		    {
		    return NativeBackedECInstance.GetPropertyValues( this, includeNullValues );
		    }


		public StructArrayPropertyValue( NativeBackedInstance instance,  IECProperty prop, ECValueAccessor va  ) : base(instance, prop, va)
			{
			m_isFixedSize = instance.IsFixedSizeArray( this );
			}

        /// <summary>
        /// A struct array as a whole has no native value, so reading and writing both throw
        /// CantConvert.
        /// </summary>
        public override object NativeValue
            {
            set
                {
                throw new ECObjectsException.CantConvert("object", this.Property.Type.Name );
                }
            get
                {
                throw new ECObjectsException.CantConvert(this.Property.Type.Name,"object");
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
                return false;
                }
            }

        public override bool IsArray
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


        /// <summary>
        /// Resolves memberType first in the instance class's schema, searching all referenced
        /// schemas. Failing that, the array's element class is used only when its name matches
        /// memberType exactly, since String.Equals is ordinal and case-sensitive. If neither step
        /// yields a class, null is returned and nothing is added.
        /// </summary>
        public virtual IECStructValue Add( String memberType )
            {
            IECClass classDefinition;

            classDefinition = Instance.ClassDefinition.Schema.GetClass( memberType, SchemaReferenceSearchType.All );
            if ( classDefinition != null )
                {
                return this.Add(classDefinition);
                }

            // Reached only when the schema lookup returned null, so classDefinition is reassigned
            // here from the element type or stays null when the type is not an array type.
            IECArrayType arrayType = this.Type as IECArrayType ;
            if ( null != arrayType )
                {
                classDefinition = arrayType.ElementType as IECClass;
                }
            if ( classDefinition != null && String.Equals( classDefinition.Name, memberType ) )
                {
                return this.Add(classDefinition);
                }

            return null;
            }

        /// <summary>
        /// Creating lookup: all create flags are set, and a null result becomes PropertyNotFound
        /// naming the instance's class rather than the element class.
        /// </summary>
        public virtual IECPropertyValue this[String accessor]
            {
            get
                {
                IECPropertyValue pv = this.FindPropertyValue( accessor, true, true, true );
                if ( pv == null )
                    {
                    throw new ECObjectsException.PropertyNotFound(this.Instance.ClassDefinition,accessor);
                    }
                return pv;
                }
            }

        /// <summary>
        /// Past the end, a fixed-size array throws ArrayFixedSize; otherwise Add() is called index
        /// - (count - 1) times, so with count 0 and index 2 it is called three times. The accessor
        /// copy keeps this array's own accessor pointing at the array while the copy is aimed at
        /// one entry.
        /// </summary>
        public virtual IECPropertyValue this[int index]
            {
            get
                {
                int count = this.Count;
                if ( index >= count ) 
                    {
                    if (this.IsFixedSize)
                        {
                        throw new ECObjectsException.ArrayFixedSize (Property.Name);
                        }

                    int maxIndex = count-1;
                    if (maxIndex < index)
                        {
                        int newEntries = index - maxIndex;
                        do
                            {
                            Add( );
                            newEntries--;
                            } while ( newEntries > 0 );
                        }
                    }

                ECValueAccessor accessor = new ECValueAccessor( this.ValueAccessor );
                accessor.DeepestLocation().arrayIndex = index;

                return BasePropertyValue.CreatePropertyValue( this.Property, this.NativeBackedECInstance, accessor );
                }
            }

        public virtual bool IsFixedSize
            {
            [return: MarshalAs(UnmanagedType.I1)]
            get
                {
                return m_isFixedSize;
                }
            }

        public virtual void Clear()
            {
            // Doing this from the end to the beginning as deleting items at the end
            // is less memory moving around than shifting everything down to fill in
            // the gaps in the front.
            int index = Count;
            // Count is taken once; an empty array leaves index at 0 and removes nothing.
            while (--index >= 0)
                {
                this.NativeBackedECInstance.RemoveArrayEntry( this, index);
                }
            }


        public virtual void RemoveAt( int index )
            {
            this.NativeBackedECInstance.RemoveArrayEntry( this, index);
            }

        /// <summary>
        /// The copy gets its own accessor; the container argument is ignored.
        /// </summary>
        public override IECPropertyValue Clone( IECValueContainer container )
		    {
		    return new StructArrayPropertyValue(NativeBackedECInstance, Property, new ECValueAccessor(ValueAccessor));
		    }

        public virtual System.Collections.Generic.IEnumerator<IECPropertyValue> GetEnumerator()
            {
            return new PropertyValueEnumerator (this.GetPropertyValues( false ).GetEnumerator() );
            }

        public virtual System.Collections.Generic.IEnumerator<IECPropertyValue> GetEnumerator([MarshalAs(UnmanagedType.I1)] bool includeAll)
            {
            return new PropertyValueEnumerator (this.GetPropertyValues( includeAll ).GetEnumerator() );
            }

         /// <summary>
         /// Removes only a value whose Container is this very object, compared by reference, and
         /// whose ArrayIndex lies within 0..Count-1; anything else is ignored without error.
         /// </summary>
         public virtual void RemoveValue( IECPropertyValue propertyValue )
		    {
		    if (propertyValue.Container == this )
				{
				int count = Count;
				if ( count > 0 )
					{
					int indexToRemove = propertyValue.ArrayIndex;
					if ( indexToRemove >= 0 && indexToRemove < count )
						{
						this.RemoveAt( indexToRemove );
						}
					}
				}
		    }

		/// <summary>
		/// Non-creating lookup; a missing member gives null instead of an exception.
		/// </summary>
		public virtual IECPropertyValue GetPropertyValue( String accessor )
            {
            return this.FindPropertyValue(accessor,false,false,false);
            }

        /// <summary>
        /// Asks the instance on every read; the size is not cached.
        /// </summary>
        public virtual int Count
            {
            get
                {
                return this.NativeBackedECInstance.GetArraySize(this);
                }
            }

        public virtual System.Object SyncRoot
            {
            get
                {
                return this;
                }
            }

        public virtual bool IsSynchronized 
            {
            [return: MarshalAs(UnmanagedType.I1)]
            get
                {
                return false;
                }
            }

        /// <summary>
        /// Struct entries have no element-wise copy here; every call ends in an exception built
        /// around NotImplementedException.
        /// </summary>
        public virtual void CopyTo(System.Array target, int index)
            {
            throw ThrowingPolicy.Apply(new NotImplementedException("CopyTo only supported for primitive native-backed array properties"));
            }


        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

		/// <summary>
		/// Unlike the primitive array's Dump, each entry dumps itself with a prefix such as "
		/// [1]", so struct members are written nested under their index.
		/// </summary>
		public override void Dump(TextWriter output, string linePrefix)
		    {
		    base.Dump(output, linePrefix);
			if (null == linePrefix)
				{
				linePrefix = "";
				}

			IECArrayType arrayType = Type as IECArrayType;

            output.WriteLine("{0}ElementType {1}", linePrefix, arrayType.ElementType.Name);

			output.WriteLine("{0}Array Elements : ", linePrefix);
			int index = 0;
			foreach(IECPropertyValue pv in this)
				{
				String newLinePrefix = linePrefix + "  [" + index + "]";
                pv.Dump(output, newLinePrefix);
				index++;
				}
		    }
        }
	}
