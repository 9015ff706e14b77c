#region

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;

#endregion

namespace Bentley.ECObjects.Instance
    {
    public partial class PropertyLayout
        {
        /// <summary>
        /// Bit flags describing characteristics of a property.
        /// </summary>
        [ Flags ]
        internal enum PropertyLayoutTypeFlags : uint
            {
            /// <summary>
            /// Flag indicating whether the property type is ValueKind.Array.
            /// </summary>
            IsArray = 0x00000080,

            /// <summary>
            /// Flag indicating whether the property type is PrimitiveArray (additionally to IsArray).
            /// </summary>
            IsPrimitiveArray = 0x00000040,

            /// <summary>
            /// Flag indicating whether the property type is a primitive type.
            /// </summary>
            IsPrimitive = 0x00000020,

            /// <summary>
            /// Flag indicating whether the property type is ValueKind.Array having a fixed number of elements
            /// where each element has a fixed size as well. Used for EC 3.x fixed size array as well as StructArrays
            /// containing only fixed size properties.
            /// </summary>
            IsArrayOfFixedSizeElements = 0x00000008,

            /// <summary>
            /// Flag indicating whether the property holds a CalcaulatedECPropertySpecification.
            /// </summary>
            HoldsCalculateECPropertySpec = 0x00000004,

            /// <summary>
            /// Flag indicating whether the property was defined as a fixed-count array in EC 2.0.
            /// </summary>
            IsFixedCountArray = 0x00000002,

            /// <summary>
            /// Flag indicating whether the property has a fixed size (such as double and integer, but not strings or byte arrays)
            /// </summary>
            IsFixedSized = 0x00000001,

            // Names the memory-buffer code uses for the same flags.
            IS_FIXED_SIZE_ARRAY = IsFixedCountArray,
            IS_PRIMITIVE_ARRAY = IsPrimitiveArray
            }


        public PropertyLayout( 
            string accessString, 
            uint psi,
            Schema.IECProperty ecProperty,
            ECTypeDescriptor typeDescriptor,
            uint offset,
            uint nullflagsOffset,
            uint nullflagsBitmask )
            {
            m_accessString = accessString;
            m_parentStructIndex = psi;
            m_typeDescriptor = typeDescriptor;
            m_offset = offset;
            m_nullflagsOffset = nullflagsOffset;
            m_nullflagsBitmask = nullflagsBitmask;
            // With modifier flags 0 no array is treated as fixed-count, and the modifier data
            // stays 0.
            SetPropertyLayoutTypeFlags( ecProperty, typeDescriptor, 0 );
            }


        public PropertyLayout( 
            string accessString, 
            uint psi,
            Schema.IECProperty ecProperty,
            ECTypeDescriptor typeDescriptor,
            uint offset,
            uint nullflagsOffset,
            uint nullflagsBitmask,
            uint modifierFlags,
            uint modifierData )
            {
            m_accessString = accessString;
            m_parentStructIndex = psi;
            m_typeDescriptor = typeDescriptor;
            m_offset = offset;
            m_modifierFlags = modifierFlags;
            m_modifierData = modifierData;
            m_nullflagsOffset = nullflagsOffset;
            m_nullflagsBitmask = nullflagsBitmask;
            // The flags are derived after the modifier fields are stored. Bit 1 of modifierFlags
            // decides fixed count and fixed size.
            SetPropertyLayoutTypeFlags( ecProperty, typeDescriptor, modifierFlags );
            }


        internal PropertyLayout( 
            string accessString, 
            uint psi,
            ECTypeDescriptor typeDescriptor,
            uint offset,
            uint nullflagsOffset,
            uint nullflagsBitmask )
            {
            m_accessString = accessString;
            m_parentStructIndex = psi;
            m_typeDescriptor = typeDescriptor;
            m_offset = offset;
            m_nullflagsOffset = nullflagsOffset;
            m_nullflagsBitmask = nullflagsBitmask;
            SetPropertyLayoutTypeFlags( null, typeDescriptor, 0 );
            }


        /// <summary>
        /// Detects whether the property is a struct property
        /// </summary>
        public Boolean IsStruct
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_typeDescriptor.GetTypeKind() == ValueKind.Struct; }
            }


        /// <summary>
        /// Detects whether the property denotes an array
        /// </summary>
        public Boolean IsArray
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return ( (uint) m_typeFlags & (uint) PropertyLayoutTypeFlags.IsArray ) == (uint) PropertyLayoutTypeFlags.IsArray; }
            }


        /// <summary>
        /// Detects whether the property denotes a fixed-count array in EC 2.0
        /// </summary>
        public Boolean IsFixedCountArray
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return ( (uint) m_typeFlags & (uint) PropertyLayoutTypeFlags.IsFixedCountArray ) == (uint) PropertyLayoutTypeFlags.IsFixedCountArray; }
            }

        public Boolean IsArrayOfFixedSizeElements
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return ( (uint) m_typeFlags & (uint) PropertyLayoutTypeFlags.IsArrayOfFixedSizeElements ) == (uint) PropertyLayoutTypeFlags.IsArrayOfFixedSizeElements; }
            }


        /// <summary>
        /// Detects whether the property type is a primitive type (e.g. integer or double)
        /// </summary>
        public Boolean IsPrimitive
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return ( (uint) m_typeFlags & (uint) PropertyLayoutTypeFlags.IsPrimitive ) == (uint) PropertyLayoutTypeFlags.IsPrimitive; }
            }


        /// <summary>
        /// Detects whether the property is a primitive array property. A primitive array property is an array property
        /// whose elements are primitive values.
        /// </summary>
        public Boolean IsPrimitiveArray
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return ( (uint) m_typeFlags & (uint) PropertyLayoutTypeFlags.IsPrimitiveArray ) == (uint) PropertyLayoutTypeFlags.IsPrimitiveArray; }
            }


        /// <summary>
        /// Detects whether the class defines a calculated property via a CalculatedECPropertySpecification.
        /// </summary>
        public Boolean HoldsCalculatePropertySpec
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return ( (uint) m_typeFlags & (uint) PropertyLayoutTypeFlags.HoldsCalculateECPropertySpec ) == (uint) PropertyLayoutTypeFlags.HoldsCalculateECPropertySpec; }
            }

        /// <summary>
        /// Detects whether the property has a fixed size (such as double and integer, but not strings or byte arrays)
        /// </summary>
        public Boolean IsFixedSized
            {
            [return: MarshalAs( UnmanagedType.U1 )]
            get { return ( (uint) m_typeFlags & (uint) PropertyLayoutTypeFlags.IsFixedSized ) == (uint) PropertyLayoutTypeFlags.IsFixedSized; }
            }


        /// <summary>
        /// Gets the PropertyIndex - unique within for each ECProperty
        /// </summary>
        public uint PropertyIndex
            {
            get { return m_propertyIndex; }

            internal set { m_propertyIndex = value; }
            }


        /// <summary>
        /// Returns true if the specified type descriptor refers to a fixed-size type. Usually string, struct or array types
        /// are variable-sized, whereas primitives like double or integer are fixed-sized.
        /// E.g. an array of primitives is fixed sized if it is a fixed count array.
        /// </summary>
        /// <param name="typeDescriptor">The type descriptor</param>
        /// <param name="modifierFlags">Array modifier flags</param>
        /// <returns>true if the specified type descriptor refers to a fixed-size type.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool GetIsFixedSized( ECTypeDescriptor typeDescriptor, uint modifierFlags )
            {
            // Struct properties always count as fixed-size.
            if ( typeDescriptor.GetTypeKind() == ValueKind.Struct )
                return true;

            // Bit 1 of the modifier flags marks a fixed-count array. Only then can a primitive
            // array be fixed-size, and only when its elements are neither binary nor string.
            if ( typeDescriptor.GetTypeKind() == ValueKind.Primitive ||
                 ( typeDescriptor.IsPrimitiveArray() && 1u == (modifierFlags & 1u) ) )
                {
                return ( typeDescriptor.GetPrimitiveType() != PrimitiveType.Binary &&
                         typeDescriptor.GetPrimitiveType() != PrimitiveType.String &&
                         typeDescriptor.GetPrimitiveType() != PrimitiveType.IGeometry );
                }

            return false;
            }


        /// <summary>
        /// Gets the access string.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public string GetAccessString()
            {
            return m_accessString;
            }


        /// <summary>
        /// Gets the parent struct index.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public uint GetParentStructIndex()
            {
            return m_parentStructIndex;
            }


        /// <summary>
        /// Gets the offset.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public uint GetOffset()
            {
            return m_offset;
            }


        /// <summary>
        /// Gets the nullflags offset.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public uint GetNullflagsOffset()
            {
            return m_nullflagsOffset;
            }


        /// <summary>
        /// Gets the nullflags bitmask.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public uint GetNullflagsBitmask()
            {
            return m_nullflagsBitmask;
            }


        /// <summary>
        /// Gets the type descriptor.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate" )]
        public ECTypeDescriptor GetTypeDescriptor()
            {
            return m_typeDescriptor;
            }


        /// <summary>
        /// Gets the modifier flags
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public uint GetModifierFlags()
            {
            return m_modifierFlags;
            }


        /// <summary>
        /// Gets the modifier data
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public uint GetModifierData()
            {
            return m_modifierData;
            }


        /// <summary>
        /// Gets whether the property refers to a read only mask.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsReadOnlyProperty()
            {
            // Bit 2 of the modifier flags holds the read-only state. Bit 1 is the fixed-count
            // array flag.
            return ( ( m_modifierFlags & 2u ) == 2u );
            }


        /// <summary>
        /// Sets whether the property refers to a read only mask.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool SetReadOnlyMask( 
            [MarshalAs(UnmanagedType.U1)] bool readOnly )
            {
            // Returns the previous read-only state and leaves every other modifier bit unchanged.
            bool outValue = ( ( m_modifierFlags & 2u ) == 2u );

            if ( readOnly )
                m_modifierFlags |= 2u;
            else
                m_modifierFlags &= ~2u;

            return outValue;
            }


        /// <summary>
        /// Gets the size of the property in the fixed section of an instance.
        /// </summary>
        /// <returns>sizeof( value ) if the property is inlined, 4 otherwise.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public uint GetSizeInFixedSection()
            {
            // Notes: Size is fixed for all fixed sized types, 4 if inlining 
            // into single data structures is not possible
            if ( ( (uint) m_typeFlags & (uint) PropertyLayoutTypeFlags.IsFixedSized ) != (uint) PropertyLayoutTypeFlags.IsFixedSized )
                return 4;

            ECTypeDescriptor descriptor = m_typeDescriptor;

            if ( descriptor.GetTypeKind() == ValueKind.Primitive )
                return SizeCalculator.GetPrimitiveDataTypeSizeInBytes( descriptor.GetPrimitiveType() );

            // A fixed-size primitive array is stored inline. Its element count comes from the
            // modifier data, and 4 bytes are added per null-flag bitmap element.
            if ( descriptor.IsPrimitiveArray() )
                {
                uint size = m_modifierData;
                // If the PropertyLayout describes the memory area of a primitive array with a fixed count of members,
                // the memory consumed by that array property is sizeof( fixed size element type ) * array size
                return ( ( SizeCalculator.GetPrimitiveDataTypeSizeInBytes( descriptor.GetPrimitiveType() ) * size ) +
                         ( SizeCalculator.GetNullflagBitmapSizeInElements( size ) * 4 ) );
                }

            // This also covers fixed-size structs, which take no bytes of their own in the fixed
            // section.
            return 0;
            }

        /// <summary>
        /// Returns a string representation of the PropertyLayout
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider")]
        public override string ToString()
            {
            ECTypeDescriptor actualType = m_typeDescriptor;
            string typeName;
            if ( actualType.GetTypeKind() == ValueKind.Primitive ||
                 actualType.IsPrimitiveArray() )
                {
                typeName = GetPrimitiveTypeName( actualType.GetPrimitiveType() );
                }
            else
                {
                typeName = "struct";
                }

            // Arrays get "[]" after the type name, so a struct array shows as "struct[]" and a
            // double array as "double[]".
            if ( m_typeDescriptor.GetTypeKind() == ValueKind.Array )
                typeName += "[]";

            return string.Format( "{0} {1} offset={2} nullflagsOffset={3}, nullflagsBitmask={4:X8}",
                                  m_accessString, typeName, m_offset, m_nullflagsOffset, m_nullflagsBitmask );
            }


        public PrimitiveType PrimitiveValueType
            {
            get { return m_typeDescriptor.GetPrimitiveType(); }
            }


        public static string GetPrimitiveTypeName( PrimitiveType primitiveType )
            {
            switch ( (ushort) primitiveType )
                {
                case (ushort) PrimitiveType.Binary:
                    return "binary";

                case (ushort) PrimitiveType.Boolean:
                    return "boolean";

                case (ushort) PrimitiveType.DateTime:
                    return "dateTime";

                case (ushort) PrimitiveType.Double:
                    return "double";

                case (ushort) PrimitiveType.Integer:
                    return "int";

                case (ushort) PrimitiveType.Long:
                    return "long";

                case (ushort) PrimitiveType.Point2D:
                    return "point2d";

                case (ushort) PrimitiveType.Point3D:
                    return "point3d";

                case (ushort) PrimitiveType.String:
                    return "string";
                }
            // Any type without a listed name, such as Unknown, yields an empty name.
            return string.Empty;
            }


        /// <summary>
        /// Flags are only ever OR-ed in, so each constructor must call this exactly once, on a
        /// fresh layout.
        /// </summary>
        private void SetPropertyLayoutTypeFlags( 
            Bentley.ECObjects.Schema.IECProperty ecProperty, 
            Instance.ECTypeDescriptor typeDescriptor, 
            uint modifierFlags )
            {
            bool isFixedSize = GetIsFixedSized( typeDescriptor, modifierFlags );
            if ( isFixedSize )
                m_typeFlags |= PropertyLayoutTypeFlags.IsFixedSized;
            if ( typeDescriptor.GetTypeKind() == ValueKind.Primitive )
                {
                m_typeFlags |= PropertyLayoutTypeFlags.IsPrimitive;
                }
            if ( typeDescriptor.IsPrimitiveArray() )
                {
                m_typeFlags |= PropertyLayoutTypeFlags.IsPrimitiveArray;
                }
            if ( typeDescriptor.GetTypeKind() == ValueKind.Array )
                {
                m_typeFlags |= PropertyLayoutTypeFlags.IsArray;
                // The fixed-count flag comes from bit 1 of the modifier flags and is set only for
                // arrays.
                if ( 1u == (modifierFlags & 1u) )
                    m_typeFlags |= PropertyLayoutTypeFlags.IsFixedCountArray;
                if ( SizeCalculator.IsArrayOfFixedSizeableElements( typeDescriptor ) )
                    m_typeFlags |= PropertyLayoutTypeFlags.IsArrayOfFixedSizeElements;
                }

            // The calculated-spec flag is checked only for variable-sized primitives such as
            // strings, and only when a property is supplied. The internal constructor passes null,
            // so it never sets this flag.
            if ( !isFixedSize &&
                 typeDescriptor.GetTypeKind() == ValueKind.Primitive &&
                 ecProperty != null &&
                 EncapsulatedECCustomAttribute<Bentley.ECObjects.Schema.IECProperty, Bentley.ECObjects.Standards.CalculatedECPropertySpecification>.ExistsOn( ecProperty ) )
                {
                m_typeFlags |= PropertyLayoutTypeFlags.HoldsCalculateECPropertySpec;
                }
            }


        // Member variables
        internal string m_accessString;
        internal uint m_parentStructIndex;
        internal uint m_propertyIndex;
        internal ECTypeDescriptor m_typeDescriptor;
        internal uint m_offset;
        internal uint m_modifierFlags;
        internal uint m_modifierData;
        internal uint m_nullflagsOffset;
        internal uint m_nullflagsBitmask;
        }
    }
