/*
 * Represents one entry of a struct array as a struct value whose class is passed in at
 * construction rather than read from the property. Member lookups go through FindPropertyValue,
 * which asks the owning instance for this entry's native struct enabler on first use and caches
 * it. It then hands the enabler and a copy of the value accessor to the shared BasePropertyValue
 * lookup. Enumeration and GetAsString/SetAsString are built on that lookup and on the instance's
 * value list.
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
    using Bentley.ECObjects;
    using System.IO;

	public class StructArrayEntryPropertyValue : BasePropertyValue, IECStructValue
		{
		internal System.Collections.Generic.List<BasePropertyValue> GetPropertyValues( [MarshalAs(UnmanagedType.I1)] bool includeNullValues )
		    {
		    return NativeBackedECInstance.GetPropertyValues( this, includeNullValues );
		    }

		/// <summary>
		/// The entry's struct class; Type and ClassDefinition both return it, not Property.Type.
		/// </summary>
		private IECClass m_type;
		/// <summary>
		/// Native enabler pointer cached by FindPropertyValue; null until a lookup succeeds in
		/// obtaining one.
		/// </summary>
		private unsafe EC.ECEnabler *m_structEnablerP;

		public StructArrayEntryPropertyValue( NativeBackedInstance instance,  IECProperty prop, ECValueAccessor va, IECClass type ) : base(instance, prop, va)
			{
			m_type = type;
			}

        /// <summary>
        /// Reading gives back this entry as its own container; setting a whole struct from an
        /// object is refused with CantConvert.
        /// </summary>
        public override object NativeValue
		    {
            set
			    {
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
			    return m_type;
			    }
            }

        public virtual IECClass ClassDefinition
            {
            get
                {
                return m_type;
                }
            }

        /// <summary>
        /// Both string helpers go through the indexer, so a missing member is created where
        /// possible and otherwise raises PropertyNotFound rather than returning null.
        /// </summary>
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
        /// Does nothing; the entry's members are left as they are.
        /// </summary>
        public virtual void RemoveValue( IECPropertyValue propertyValue )
            {
            }

        public virtual IECPropertyValue GetPropertyValue( String accessor )
            {
            return FindPropertyValue(accessor, false, false, false);
            }

		/// <summary>
		/// The enabler is requested only while the cached pointer is null, so a failed fetch is
		/// retried on the next call, and a still-null result throws NullValue. The accessor is
		/// copied so that whatever the shared lookup does with it leaves this entry's accessor as
		/// it was.
		/// </summary>
		public virtual unsafe IECPropertyValue FindPropertyValue( String accessor, [MarshalAs(UnmanagedType.I1)] bool createPropertyIfNotFound, [MarshalAs(UnmanagedType.I1)] bool createStructIfNotFound, [MarshalAs(UnmanagedType.I1)] bool createArrayIfNotFound )
			{
			if( m_structEnablerP == null )
				m_structEnablerP = NativeBackedECInstance.GetNativeStructEnablerP( this );
			EC.ECEnabler *structEnablerP = m_structEnablerP;
			if( structEnablerP == null )
				{
				throw new ECObjectsException.NullValue( "Unable to get structEnabler" );
				}

            IECPropertyValue pv = BasePropertyValue.FindPropertyValue(this.NativeBackedECInstance,this.ClassDefinition, new ECValueAccessor(this.ValueAccessor),structEnablerP, accessor, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);

			return pv;
			}

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            return GetEnumerator();
            }

        #endregion

		/// <summary>
		/// Writes the base description, then each member through DumpProperties with the same
		/// prefix.
		/// </summary>
		public override void Dump(TextWriter output, string linePrefix)
		    {
		    base.Dump(output, linePrefix);
            DumpProperties(output, linePrefix, this);
            }

		}
	}
