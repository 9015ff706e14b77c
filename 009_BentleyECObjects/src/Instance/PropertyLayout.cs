/*
 * Records where one property of an instance lives: its access string, parent struct index, type
 * descriptor, data offset, null-flag offset and bitmask, and modifier flags and data. Each
 * constructor stores these and then derives a set of type flags once, so most Is... properties
 * answer from those bits instead of re-examining the descriptor. GetSizeInFixedSection combines
 * the flags with the descriptor to give the number of bytes a property takes in the fixed section.
 */
using System;
namespace Bentley.ECObjects.Instance
{
    public partial class PropertyLayout
    {
        /// <summary>
        /// Each member is a distinct bit, so several can be ORed into the type flags of one layout.
        /// </summary>
        [Flags]
        private enum PropertyLayoutTypeFlags :uint
        {
            IsFixedSized = 1,
            IsFixedCountArray = 2,
            IsArrayOfFixedSizeElements = 8,
            IsPrimitive = 32,
            IsPrimitiveArray = 64,
            IsArray = 128
        };

        internal string m_accessString;
        internal uint m_parentStructIndex;
        internal uint m_propertyIndex;
        internal ECTypeDescriptor m_typeDescriptor;
        internal uint m_offset;
        /// <summary>
        /// Bit 1 marks a fixed-count array, bit 2 a read-only property and bit 4 a
        /// calculated-property spec; these are the only bits read here.
        /// </summary>
        internal uint m_modifierFlags;
        /// <summary>
        /// Used only for fixed-size primitive arrays, where it is passed to
        /// CalculateSizeInFixedSection; otherwise it is just stored and returned.
        /// </summary>
        internal uint m_modifierData;
        internal uint m_nullflagsOffset;
        internal uint m_nullflagsBitmask;

        /// <summary>
        /// Only sets bits and never clears any, and each constructor calls it once after storing
        /// the descriptor. Fixed count (modifier bit 1) and fixed-size elements are recorded only
        /// for arrays, so bit 1 on a primitive adds nothing here.
        /// </summary>
        private void SetPropertyLayoutTypeFlags(ECTypeDescriptor typeDescriptor, uint modifierFlags)
        {
            if (GetIsFixedSized(typeDescriptor, modifierFlags))
            {
                m_typeFlags |= PropertyLayoutTypeFlags.IsFixedSized;
            }

            if ( typeDescriptor.GetTypeKind () == ValueKind.Primitive )
            {
                m_typeFlags |= PropertyLayoutTypeFlags.IsPrimitive;
            }

            if ( typeDescriptor.IsPrimitiveArray () )
            {
                m_typeFlags |= PropertyLayoutTypeFlags.IsPrimitiveArray;
            }

            if ( typeDescriptor.GetTypeKind() == ValueKind.Array )
            {
                m_typeFlags |= PropertyLayoutTypeFlags.IsArray;

                if (0 != (modifierFlags & 1u))
                {
                    m_typeFlags |= PropertyLayoutTypeFlags.IsFixedCountArray;
                }

                if (ECDValue.IsArrayOfFixedSizeElements(typeDescriptor))
                {
                    m_typeFlags |= PropertyLayoutTypeFlags.IsArrayOfFixedSizeElements;
                }
            }
        }

        public PropertyLayout (
    	    string accessString,
            uint   psi,
            ECTypeDescriptor typeDescriptor,
            uint   offset,
            uint   nullflagsOffset,
            uint   nullflagsBitmask,
            uint   modifierFlags,
            uint   modifierData
            )
        {
            m_accessString       = accessString;
            m_parentStructIndex  = psi;
            m_typeDescriptor     = typeDescriptor;
            m_offset             = offset;
            m_modifierFlags      = modifierFlags;
            m_modifierData       = modifierData;
            m_nullflagsOffset    = nullflagsOffset;
            m_nullflagsBitmask   = nullflagsBitmask;

            SetPropertyLayoutTypeFlags (typeDescriptor, modifierFlags);
        }

        /// <summary>
        /// Leaves the modifier flags and data at zero and passes zero on, so such a layout is never
        /// a fixed-count array, read-only or a calculated-property holder.
        /// </summary>
        internal PropertyLayout(
        string accessString,
        uint psi,
        ECTypeDescriptor typeDescriptor,
        uint offset,
        uint nullflagsOffset,
        uint nullflagsBitmask
        )
        {
            m_accessString = accessString;
            m_parentStructIndex = psi;
            m_typeDescriptor = typeDescriptor;
            m_offset = offset;
            m_nullflagsOffset = nullflagsOffset;
            m_nullflagsBitmask = nullflagsBitmask;

            SetPropertyLayoutTypeFlags (typeDescriptor, 0);
        }

        /// <summary>
        /// Unlike the others, IsStruct reads the descriptor directly because the type flags have no
        /// struct bit.
        /// </summary>
        public bool IsStruct { get { return (m_typeDescriptor.GetTypeKind() == ValueKind.Struct); } }
        public bool IsArray  { get { return (0 != (m_typeFlags & PropertyLayoutTypeFlags.IsArray)); } }
        public bool IsFixedCountArray { get { return (0 != (m_typeFlags & PropertyLayoutTypeFlags.IsFixedCountArray)); } }
        public bool IsArrayOfFixedSizeElements { get { return (0 != (m_typeFlags & PropertyLayoutTypeFlags.IsArrayOfFixedSizeElements)); } }
        public bool IsPrimitive      { get { return (0 != (m_typeFlags & PropertyLayoutTypeFlags.IsPrimitive)); } }
        public bool IsPrimitiveArray { get { return (0 != (m_typeFlags & PropertyLayoutTypeFlags.IsPrimitiveArray)); } }
        public bool HoldsCalculatePropertySpec { get { return (0 != (m_modifierFlags & 4u)); } }

        public bool IsFixedSized { get { return (0 != (m_typeFlags & PropertyLayoutTypeFlags.IsFixedSized)); } }

        /// <summary>
        /// Neither constructor sets the index, so it stays 0 until assigned internally.
        /// </summary>
        public uint PropertyIndex { get { return m_propertyIndex; } internal set { m_propertyIndex = value; } }

        /// <summary>
        /// Structs are always fixed sized. A primitive, or a primitive array whose modifier bit 1
        /// fixes its count, is fixed sized when its primitive type is. Struct arrays and
        /// variable-count primitive arrays are not. Example: a primitive array with modifierFlags 1
        /// is fixed sized only if IsFixedSizedType accepts its element type, while the same array
        /// with modifierFlags 0 returns false at once.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms")]
        public static bool GetIsFixedSized(ECTypeDescriptor typeDescriptor, uint modifierFlags)
        {
            if (typeDescriptor.GetTypeKind() == ValueKind.Struct)
                return true;

            if (typeDescriptor.GetTypeKind() == ValueKind.Primitive ||
                (typeDescriptor.IsPrimitiveArray() && (0 != (modifierFlags & 1u))))
                return (ECDValue.IsFixedSizedType(typeDescriptor.GetPrimitiveType()));

            return false;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public string GetAccessString()
        {
            return m_accessString;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public uint GetParentStructIndex()
        {
            return m_parentStructIndex;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public uint GetOffset()
        {
            return m_offset;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public uint GetNullflagsOffset()
        {
            return m_nullflagsOffset;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public uint GetNullflagsBitmask()
        {
            return m_nullflagsBitmask;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public ECTypeDescriptor GetTypeDescriptor()
        {
            return m_typeDescriptor;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public uint GetModifierFlags()
        {
            return m_modifierFlags;
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public uint GetModifierData()
        {
            return m_modifierData;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public bool IsReadOnlyProperty()
        {
            return (0 != (m_modifierFlags & 2u));
        }

        /// <summary>
        /// Sets or clears modifier bit 2 and returns whether it was set before, which lets a caller
        /// put the old state back. Example: flags 3 with readOnly false become 1, and the call
        /// returns true.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public bool SetReadOnlyMask(bool readOnly)
        {
            uint modifierFlags = m_modifierFlags;
            bool result = (0 != (modifierFlags & 2u));

            if (readOnly)
                m_modifierFlags = modifierFlags | 2u;
            else
                m_modifierFlags = modifierFlags & ~2u;

            return result;
        }

        /// <summary>
        /// Anything not fixed sized takes 4 bytes in the fixed section. Fixed primitives take the
        /// byte count of their type, such as 24 for Point3D. A fixed-count primitive array defers
        /// to CalculateSizeInFixedSection with the modifier data. Structs, and fixed primitive
        /// types absent from the switch, give 0.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public uint GetSizeInFixedSection()
        {
            if (0 == (m_typeFlags & PropertyLayoutTypeFlags.IsFixedSized))
                return 4;

            if (m_typeDescriptor.GetTypeKind () == ValueKind.Primitive)
            {
                switch (m_typeDescriptor.GetPrimitiveType ())
                {
                case PrimitiveType.Boolean: return 1;
                case PrimitiveType.DateTime: return 8;
                case PrimitiveType.Double: return 8;
                case PrimitiveType.Integer: return 4;
                case PrimitiveType.Long: return 8;
                case PrimitiveType.Point2D: return 16;
                case PrimitiveType.Point3D: return 24;
                }
            }
            else if (m_typeDescriptor.IsPrimitiveArray())
            {
                return ECDValue.CalculateSizeInFixedSection(m_modifierData, m_typeDescriptor.GetPrimitiveType());
            }

            return 0;
        }

        public PrimitiveType PrimitiveValueType { get { return m_typeDescriptor.GetPrimitiveType(); } }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider")]
        public override string ToString()
        {
            // Primitives and primitive arrays show their element type name, while structs and
            // struct arrays both print as struct.
            string typeString =
                (m_typeDescriptor.GetTypeKind() == ValueKind.Primitive || m_typeDescriptor.IsPrimitiveArray())
                    ? GetPrimitiveTypeName(m_typeDescriptor.GetPrimitiveType())
                    : "struct";

            // The bitmask is formatted as eight uppercase hex digits, so a mask of 4 prints as
            // 00000004.
            return String.Format("{0} {1} offset={2} nullflagsOffset={3}, nullflagsBitmask={4:X8}",
                m_accessString, typeString, m_offset, m_nullflagsOffset, m_nullflagsBitmask);
        }

        /// <summary>
        /// Maps each listed primitive type to a short lower-case name. Any other type, including
        /// Unknown and None, falls to the default and yields an empty name.
        /// </summary>
        public static string GetPrimitiveTypeName(PrimitiveType primitiveType)
        {
            switch (primitiveType)
            {
                case PrimitiveType.String:
                    return "string";
                case PrimitiveType.Integer:
                    return "int";
                case PrimitiveType.Long:
                    return "long";
                case PrimitiveType.Boolean:
                    return "boolean";
                case PrimitiveType.DateTime:
                    return "dateTime";
                case PrimitiveType.Point2D:
                    return "point2d";
                case PrimitiveType.Point3D:
                    return "point3d";
                case PrimitiveType.Double:
                    return "double";
                case PrimitiveType.Binary:
                    return "binary";
                default:
                    break;
            }

            return "";
        }
    }
}
