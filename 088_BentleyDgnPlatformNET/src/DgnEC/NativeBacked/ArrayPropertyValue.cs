/*
 * Exposes one array-valued property of a native-backed EC instance as an IECArrayValue collection
 * that holds no element data itself. Count, removal and element lists all come from the owning
 * NativeBackedECInstance, which is handed this object, while the inherited value accessor says
 * where the array sits. The integer indexer copies that accessor, sets its deepest array index and
 * builds a fresh element value on each call. Before that, it grows the array through Add when the
 * index is past the end. Enumeration, CopyTo and Dump read elements through
 * PropertyValueEnumerator.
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

	public partial class ArrayPropertyValue : BasePropertyValue, IECArrayValue
		{
		/// <summary>
		/// Cached once by the constructor from the instance and returned by IsFixedSize, so a later
		/// change in the native array's fixed-size status is not seen here.
		/// </summary>
		private bool m_isFixedSize;

		/// <summary>
		/// The flag is forwarded unchanged to the instance; GetEnumerator() passes false, so
		/// foreach, CopyTo and Dump see the list returned for that setting.
		/// </summary>
		internal System.Collections.Generic.List<BasePropertyValue> GetPropertyValues( bool includeNullValues )
		    {
		    return NativeBackedECInstance.GetPropertyValues( this, includeNullValues );
		    }


		public ArrayPropertyValue( NativeBackedInstance instance,  IECProperty prop, ECValueAccessor va  ) : base(instance, prop, va)
			{
			m_isFixedSize = instance.IsFixedSizeArray( this );
			}

        /// <summary>
        /// An array has no single native value, so both directions throw CantConvert: setting names
        /// object as the source and the property type as the target, getting the reverse.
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

	/// <summary>
	/// The array is its own value container, so callers descending through ContainedValues reach
	/// this object's indexers and enumerators.
	/// </summary>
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


        public override void SetToNull( )
		    {
		    }

		
        /// <summary>
        /// The clone gets its own copy of the value accessor, so later changes to one object's
        /// accessor do not move the other; the container argument is not used.
        /// </summary>
        public override IECPropertyValue Clone( IECValueContainer container )
		    {
		    return new ArrayPropertyValue(NativeBackedECInstance, Property, new ECValueAccessor(ValueAccessor));
		    }


        /// <summary>
        /// Looks the accessor up with every create flag set and turns a null result into
        /// PropertyNotFound, reported against the owning instance's class; GetPropertyValue below
        /// does the same lookup without creating anything and may return null.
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
        /// Reading past the end grows a variable-size array: for count 3 and index 5, maxIndex is 2
        /// and Add is called 5 - 2 = 3 times, which gives slots 3 through 5 if each call appends
        /// one entry; a fixed-size array throws ArrayFixedSize instead.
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

                // The accessor is copied before its deepest array index is set, so this array's
                // own accessor keeps pointing at the array rather than at one element.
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
            while (--index >= 0)
                {
                this.NativeBackedECInstance.RemoveArrayEntry( this, index);
                }
            }


        public virtual void RemoveAt( int index )
            {
            this.NativeBackedECInstance.RemoveArrayEntry( this, index);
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
        /// Removes only when the value's container is an ArrayPropertyValue whose accessor equals
        /// this one's and its ArrayIndex lies in 0..Count-1; any other value, including one from a
        /// different array, is ignored without error.
        /// </summary>
        public virtual void RemoveValue( IECPropertyValue propertyValue )
		    {
		    ArrayPropertyValue containingArray = propertyValue.Container as ArrayPropertyValue;

		    if  ( null != containingArray && !this.ValueAccessor.op_Inequality(containingArray.ValueAccessor) )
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

		public virtual IECPropertyValue GetPropertyValue( String accessor )
            {
            return this.FindPropertyValue(accessor,false,false,false);
            }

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
        /// Checks target for null and index for negative first, then needs a one-dimensional array
        /// with room from index on: with Length 5 and Count 3, index 2 passes since 2 + 3 = 5,
        /// while index 3 fails with ArgumentError.
        /// </summary>
        public virtual void CopyTo(System.Array target, int index)
            {
            if (null == target)
                {
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage","target");
                }
            if (index < 0)
                {
                throw new ECObjectsException.ArgumentError("OutOfRangeExceptionMessage","targetIndex");
                }
            if (target.Rank == 1 && index <= target.Length && (index + this.Count) <= target.Length)
                {
                int targetIndex = 0;
                // The target's element type picks how each value is read: int uses IntValue,
                // string uses StringValue, object uses NativeValue, and any other element type
                // raises InvalidCastException before anything is written.
                System.Type elementType = target.GetType().GetElementType();
                if (elementType == typeof(int))
                    {
                    foreach(IECPropertyValue pv in this)
                        {
                        target.SetValue(pv.IntValue, targetIndex + index);
                        targetIndex++;
                        }
                    }
                else if (elementType == typeof(String))
                    {
                    foreach(IECPropertyValue pv in this)
                        {
                        target.SetValue(pv.StringValue, targetIndex + index);
                        targetIndex++;
                        }
                    }
                else if (elementType == typeof(object))
                    {
                    foreach(IECPropertyValue pv in this)
                        {
                        target.SetValue(pv.NativeValue, targetIndex + index);
                        targetIndex++;
                        }
                    }
                else
                    throw new System.InvalidCastException() ;
                }
            else
                {
                throw new ECObjectsException.ArgumentError("IncorrectArrayExceptionMessage","target");
                }
            }

        /// <summary>
        /// The non-generic IEnumerable path comes through here to the generic enumerator, so both
        /// forms yield the same values.
        /// </summary>
        public virtual IEnumerator GetEnumerator2()
            {
            return this.GetEnumerator();
            }

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator2();
        }

        #endregion

		/// <summary>
		/// base.Dump gets the caller's prefix as passed; the null-to-empty replacement only affects
		/// the lines written here, each element shown by StringValue after a prefix such as "
		/// [0]".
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
				output.WriteLine( "{0} : {1}", newLinePrefix, pv.StringValue);
				index++;
				}
		    }

		}
	}
