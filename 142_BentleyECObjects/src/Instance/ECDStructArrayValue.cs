/*
 * Represents one struct-array property of an instance, while the instance (BaseECDInstance) keeps
 * the elements themselves. Count, element creation, removal and the list of element values all
 * come from BaseECDInstance each time they are needed, so this object caches only its fixed-size
 * flag. To add an element, the code checks that flag, asks the store for an entry at index Count
 * and then raises the count-changed notice. Reading the int indexer past the end grows the array
 * in the same way. Enumeration wraps the store's value list in an ECDValueEnumerator.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Instance;

#endregion

namespace Bentley.ECObjects.Instance
    {
    public class ECDStructArrayValue : ECDValue, IECStructArrayValue
        {
        /// <summary>
        /// Gets the element values from the instance store; the parameterless enumerator passes
        /// false, and Dump enumerates that way too.
        /// </summary>
        internal List<ECDValue> GetPropertyValues([ MarshalAs( UnmanagedType.U1 ) ] bool includeNullValues)
            {
            return BaseECDInstance.GetPropertyValues(this, includeNullValues);
            }

        /// <summary>
        /// Set once in the constructor from the instance. The Add overloads and the growing int
        /// indexer read it before they create elements.
        /// </summary>
        private bool m_isFixedSize;

        /// <summary>
        /// Constructs a top level struct array value
        /// </summary>
        /// <param name="instance">The instance to which this value belongs</param>
        /// <param name="ecProperty">The property accessor for this struct array. If null, the property will be assigned when the ECDValue is constructed (lazy construction)</param>
        /// <param name="propertyLayout">The layout of this value within the instance</param>
        public ECDStructArrayValue( ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue )
            : base( instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue )
            {
            m_isFixedSize = instance.IsFixedSizeArray( this );
            }
        /// <summary>
        /// A struct array has no single native value, so both reading and writing throw CantConvert
        /// with the property's type name.
        /// </summary>
        public override object NativeValue
            {
            get
                {
                throw new ECObjectsException.CantConvert(Property.Type.Name, "object");
                }
            set
                {
                throw new ECObjectsException.CantConvert("object", Property.Type.Name);
                }
            }

        public override bool IsPrimitive
            {
            [ return: MarshalAs( UnmanagedType.U1 ) ]
            get
                {
                return false;
                }
            }

        /// <summary>
        /// Returns false even though the elements are structs, because the value itself is an
        /// array; only IsArray reports true.
        /// </summary>
        public override bool IsStruct
            {
            [ return: MarshalAs( UnmanagedType.U1 ) ]
            get
                {
                return false;
                }
            }

        public override bool IsArray
            {
            [ return: MarshalAs( UnmanagedType.U1 ) ]
            get
                {
                return true;
                }
            }

        /// <summary>
        /// Always reports non-null, so callers treat the array as present even when it has zero
        /// elements.
        /// </summary>
        public override bool IsNull
            {
            [ return: MarshalAs( UnmanagedType.U1 ) ]
            get
                {
                return false;
                }
            }

        /// <summary>
        /// The array is its own container, so callers reach the elements through this same object.
        /// </summary>
        public override IECValueContainer ContainedValues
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
                return Property.Type;
                }
            }

        /// <summary>
        /// Appends at position Count, the first index past the last element. The count-changed
        /// notice is raised only when the store returns an entry, so a null result leaves listeners
        /// unnotified. Passing a null member type leaves the choice of element class to the store.
        /// </summary>
        public virtual IECPropertyValue Add()
            {
            if (IsFixedSize)
                {
                throw new ECObjectsException.ArrayFixedSize( Property.Name );
                }
            ECDStructArrayEntryValue structArrayEntry = BaseECDInstance.GetStructArrayEntry(this, Count, true, null);
            if (null != structArrayEntry)
                {
                BaseECDInstance.OnECArrayCountChanged(this);
                }
            return structArrayEntry;
            }

        /// <summary>
        /// Looks up the name in the instance class's schema, searching base classes. If that finds
        /// nothing, the array's own element class is used only when its Name equals memberType
        /// exactly under string.Equals. Any other case returns null and adds nothing.
        /// </summary>
        public virtual IECStructValue Add( string memberType )
            {
            IECClass structClass = ((IECNamedValueContainer) Instance).ClassDefinition.Schema.GetClass( memberType, SchemaReferenceSearchType.BaseClasses );
            IECStructValue result;

            // Try to find a struct class with the type name provided
            if( null != structClass )
                {
                result = Add( structClass );
                }
            // If not found, try to pull the element class from the array type
            else if( Type is IECArrayType )
                {
                structClass = (((IECArrayType)Type).ElementType as IECClass);
                if( structClass != null && string.Equals( structClass.Name, memberType ) )
                    {
                    result = Add( structClass );
                    }
                else
                    {
                    result = null;
                    }
                }
            // Give up and return null
            else
                {
                result = null;
                }

            return result;
            }

        /// <summary>
        /// Same steps as the parameterless Add, but the store receives an explicit struct class for
        /// the new entry.
        /// </summary>
        public virtual IECStructValue Add( IECClass memberType )
            {
            if( IsFixedSize )
                {
                throw new ECObjectsException.ArrayFixedSize( Property.Name );
                }
            ECDStructArrayEntryValue entryValue = BaseECDInstance.GetStructArrayEntry( this, Count, true, memberType );
            if( null != entryValue )
                {
                BaseECDInstance.OnECArrayCountChanged( this );
                }
            return entryValue;
            }

        public virtual IECPropertyValue this[ string accessor ]
            {
            get
                {
                IECPropertyValue propValue = FindPropertyValue(accessor, true, true, true);

                if (null == propValue)
                    throw new ECObjectsException.PropertyNotFound(Instance.ClassDefinition, accessor);

                return propValue;
                }
            }

        /// <summary>
        /// An index at or past Count grows the array before the value is returned. For example,
        /// with Count 2 and index 4, startCount is 1, so Add runs 3 times, Count becomes 5 and
        /// index 4 is valid. Fixed-size arrays throw instead of growing.
        /// </summary>
        public virtual IECPropertyValue this[ int index ]
            {
            get
                {
                int startCount;

                int count = Count;
                if (index >= count)
                    {
                    if (IsFixedSize)
                        throw new ECObjectsException.ArrayFixedSize(Property.Name);

                    // startCount is the last valid index, so index - startCount is exactly the
                    // number of elements missing.
                    startCount = count - 1;
                    if (startCount < index)
                        {
                        for (int i = index - startCount; i > 0; i--)
                            {
                            Add();
                            }
                        }
                    }

                return ECDValue.CreatePropertyValue(BaseECDInstance, Layout, index, this, null);
                }
            }

        public virtual bool IsFixedSize
            {
            [ return: MarshalAs( UnmanagedType.U1 ) ]
            get
                {
                return m_isFixedSize;
                }
            }

        /// <summary>
        /// Count is read once and passed as the number of elements to remove, starting at element
        /// 0.
        /// </summary>
        public virtual void Clear()
            {
            BaseECDInstance.RemoveArrayElements(Layout, 0, (uint) Count);
            }

        /// <summary>
        /// Uses the same store removal as Clear, with a count of one.
        /// </summary>
        public virtual void RemoveAt( int index )
            {
            BaseECDInstance.RemoveArrayElements(Layout, (uint) index, 1);
            }

        #region IECValueCollection methods

        public override IECPropertyValue Clone(IECValueContainer container)
            {
            return null;
            }

        /// <summary>
        /// Passes false to GetPropertyValues; use the overload with includeAll true to get every
        /// element.
        /// </summary>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator()
            {
            return new ECDValueEnumerator(GetPropertyValues(false).GetEnumerator());
            }

        public virtual IEnumerator<IECPropertyValue> GetEnumerator( [ MarshalAs( UnmanagedType.U1 ) ] bool includeAll )
            {
            return new ECDValueEnumerator(GetPropertyValues(includeAll).GetEnumerator());
            }

        /// <summary>
        /// Removes a value only when its Container is this array and its ArrayIndex lies in [0,
        /// Count); any other value is ignored without an error.
        /// </summary>
        public virtual void RemoveValue(IECPropertyValue propertyValue)
            {
            if (propertyValue.Container == this)
                {
                int count = Count;
                if (0 < count)
                    {
                    int index = propertyValue.ArrayIndex;
                    if (0 <= index && index < count)
                        {
                        RemoveAt(index);
                        }
                    }
                }
            }

        public virtual IECPropertyValue GetPropertyValue(string accessor)
            {
            return FindPropertyValue( accessor, false, false, false );
            }

        /// <summary>
        /// A null or empty accessor throws. An accessor that does not start with '[', or that has
        /// no ']', returns null. The bracketed text is parsed with NumberStyles.None, so only plain
        /// digits parse: "[12]" gives 12, while "[-1]" or "[ 3]" fails, logs an error and returns
        /// null.
        /// </summary>
        public virtual IECPropertyValue FindPropertyValue( string accessor,
                                                           [ MarshalAs( UnmanagedType.U1 ) ] bool
                                                           createPropertyIfNotFound,
                                                           [ MarshalAs( UnmanagedType.U1 ) ] bool createStructIfNotFound,
                                                           [ MarshalAs( UnmanagedType.U1 ) ]
                                                           bool createArrayIfNotFound )
            {
            if( null == accessor )
                throw new ECObjectsException.ArgumentError( "CantBeNullExceptionMessage", "accessString" );

            if( 0 == accessor.Length )
                throw new ECObjectsException.ArgumentError( "CantBeEmptyExceptionMessage", "accessString" );

            if( '[' != accessor[ 0 ] )
                {
                return null;
                }

            // get the numeric accessor
            int bracket = accessor.IndexOf( ']' );
            if( -1 == bracket )
                {
                return null;
                }

            // Takes the characters between '[' and the first ']'; for "[12].X" that is "12".
            string arrayAccessor = accessor.Substring( 1, bracket - 1 );

            int arrayIndex;
            if( !int.TryParse( arrayAccessor, NumberStyles.None, CultureInfo.InvariantCulture, out arrayIndex ) )
                {
                ECObjects.Logger.error( string.Concat(
                                            "Unable to parse array index in access string \"", accessor,
                                            "\"" ) );
                return null;
                }

            return null;
            }

        #endregion

        #region ICollection methods

        /// <summary>
        /// Asks the instance store on every read, so the value reflects earlier Add, Clear and
        /// RemoveAt calls without any cache.
        /// </summary>
        public virtual int Count
            {
            get
                {
                return BaseECDInstance.GetArraySize(this);
                }
            }

        public virtual object SyncRoot
            {
            get
                {
                return this;
                }
            }

        public virtual bool IsSynchronized
            {
            [ return: MarshalAs( UnmanagedType.U1 ) ]
            get
                {
                return false;
                }
            }

        /// <summary>
        /// Always throws through ThrowingPolicy; struct arrays cannot be copied into a plain Array.
        /// </summary>
        public virtual void CopyTo( Array target, int index )
            {
            throw ThrowingPolicy.Apply( new NotImplementedException("CopyTo only supported for primitive native-backed array properties") );
            }

        public virtual IEnumerator GetEnumerator2()
            {
            return GetEnumerator();
            }

        /// <summary>
        /// The non-generic enumerator goes through GetEnumerator2 to the generic one, so both give
        /// the same sequence.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
            {
            return GetEnumerator2();
            }
        #endregion


        /// <summary>
        /// Writes the base dump, then the element type, then each element with the prefix extended
        /// by its position. For example, prefix "&gt;" gives "&gt;  [0]", "&gt;  [1]". A null
        /// prefix is replaced with an empty string only after base.Dump has already received it.
        /// </summary>
        public override void Dump(TextWriter output, string linePrefix)
            {
            base.Dump(output, linePrefix);
            if (null == linePrefix)
                linePrefix = string.Empty;

            IECArrayType arrayType = Type as IECArrayType;

            output.WriteLine("{0}ElementType {1}", linePrefix, arrayType.ElementType.Name);
            output.WriteLine("{0}Array Elements : ", linePrefix);
            int index = 0;
            // Numbering counts only the values this foreach receives, which comes from
            // GetPropertyValues(false).
            foreach (IECPropertyValue childPropValue in this)
                {
                string childLinePrefix = linePrefix + "  [" + index + "]";
                childPropValue.Dump( output, childLinePrefix );
                index++;
                }
            }
        }
    }
