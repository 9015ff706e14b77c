/*
 * Describes where one property of an instance sits in a flat layout: its access string, parent
 * struct index, type, offset, null-flag position and modifier bits. Both constructors store the
 * raw values and then call SetPropertyLayoutTypeFlags, which caches the type's classification as
 * bits in m_typeFlags so each Is… property becomes a single mask test. Modifier bits are read
 * directly: bit 0 marks a fixed-count array, bit 1 read-only, and bit 2 a calculated property.
 * GetSizeInFixedSection combines these to report how many bytes the property takes in the fixed
 * section of the layout.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    public partial class PropertyLayout
        {
        #region PropertyLayout vtable

        /// <summary>
        /// The constructors set these fields. Within this class, only m_propertyIndex and the
        /// read-only bit of m_modifierFlags change afterwards, through PropertyIndex and
        /// SetReadOnlyMask.
        /// </summary>
        internal String
        m_accessString;

        internal UInt32
        m_parentStructIndex;

        internal UInt32
        m_propertyIndex;

        internal ECTypeDescriptor
        m_typeDescriptor;

        internal UInt32
        m_offset;

        internal UInt32
        m_modifierFlags;

        internal UInt32
        m_modifierData;

        /// <summary>
        /// These are stored as given and only read back through the getters and ToString. ToString
        /// prints the mask as eight hex digits, so 0x10 appears as 00000010.
        /// </summary>
        internal UInt32
        m_nullflagsOffset;

        internal UInt32
        m_nullflagsBitmask;

        #endregion PropertyLayout vtable

        /// <summary>
        /// Only adds bits to m_typeFlags and never clears any, so the result is the union of these
        /// bits with whatever m_typeFlags held before. Example: an array of Integer with modifier
        /// bit 0 set gains IsPrimitiveArray 0x40, IsArray 0x80 and IsFixedCountArray 0x02, giving
        /// 0xC2 over an empty set, plus IsFixedSized 0x01 when GetIsFixedSized accepts it.
        /// </summary>
        private void SetPropertyLayoutTypeFlags (ECTypeDescriptor typeDescriptor, UInt32 modifierFlags)
            {
            if (GetIsFixedSized (typeDescriptor, modifierFlags))
                m_typeFlags |= PropertyLayoutTypeFlags.IsFixedSized;
            if (typeDescriptor.GetTypeKind () == ValueKind.Primitive)
                m_typeFlags |= PropertyLayoutTypeFlags.IsPrimitive;
            if (typeDescriptor.IsPrimitiveArray ())
                m_typeFlags |= PropertyLayoutTypeFlags.IsPrimitiveArray;

            if (typeDescriptor.GetTypeKind () == ValueKind.Array)
                {
                // The local copy is needed because the fixed-count step below assigns m_typeFlags
                // from it instead of OR-ing into the field.
                UInt32 flags = (UInt32) m_typeFlags | (UInt32) PropertyLayoutTypeFlags.IsArray;
                m_typeFlags = (PropertyLayoutTypeFlags) flags;

                // Modifier bit 0 (value 1) marks a fixed-count array. ECDStructArrayValue reads it
                // through IsFixedCountArray to refuse Add, InsertAt and growth by index.
                if (0 != (modifierFlags & 1))
                    m_typeFlags = (PropertyLayoutTypeFlags) (flags | (UInt32) PropertyLayoutTypeFlags.IsFixedCountArray);

                // This test must stay after the assignment above, which rebuilds m_typeFlags from
                // the local copy and would otherwise drop the bit set here.
                if (CanStructArrayElementBeFixedSize (typeDescriptor))
                    m_typeFlags |= PropertyLayoutTypeFlags.IsArrayOfFixedSizeElements;
                }
            }

        /// <summary>
        /// Takes the modifier flags and data from the caller, so fixed-count, read-only and
        /// calculated state all come from here.
        /// </summary>
        public PropertyLayout (String accessString, UInt32 psi, ECTypeDescriptor typeDescriptor, UInt32 offset,
            UInt32 nullflagsOffset, UInt32 nullflagsBitmask, UInt32 modifierFlags, UInt32 modifierData)
            {
            m_accessString = accessString;
            m_parentStructIndex = psi;
            m_typeDescriptor = typeDescriptor;
            m_offset = offset;
            m_modifierFlags = modifierFlags;
            m_modifierData = modifierData;
            m_nullflagsOffset = nullflagsOffset;
            m_nullflagsBitmask = nullflagsBitmask;

            SetPropertyLayoutTypeFlags (typeDescriptor, modifierFlags);
            }

        /// <summary>
        /// Leaves m_modifierFlags and m_modifierData at zero. A layout built here therefore reports
        /// no fixed-count array, read-only or calculated state until SetReadOnlyMask changes bit 1.
        /// </summary>
        internal PropertyLayout (String accessString, UInt32 psi, ECTypeDescriptor typeDescriptor, UInt32 offset,
            UInt32 nullflagsOffset, UInt32 nullflagsBitmask)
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
        /// No type flag exists for structs, so this property asks the descriptor directly.
        /// </summary>
        public Boolean IsStruct
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return (m_typeDescriptor.GetTypeKind () == ValueKind.Struct); }
            }

        public Boolean IsArray
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return 0 != ((uint) m_typeFlags & (uint) PropertyLayoutTypeFlags.IsArray); }
            }

        public Boolean IsFixedCountArray
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return 0 != ((uint) m_typeFlags & (uint) PropertyLayoutTypeFlags.IsFixedCountArray); }
            }

        public Boolean IsArrayOfFixedSizeElements
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return 0 != ((uint) m_typeFlags & (uint) PropertyLayoutTypeFlags.IsArrayOfFixedSizeElements); }
            }

        public Boolean IsPrimitive
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return 0 != ((uint) m_typeFlags & (uint) PropertyLayoutTypeFlags.IsPrimitive); }
            }

        public Boolean IsPrimitiveArray
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return 0 != ((uint) m_typeFlags & (uint) PropertyLayoutTypeFlags.IsPrimitiveArray); }
            }

        /// <summary>
        /// if given property is a Calculated Property then holdsCalculatePropertySpec is true.
        /// </summary>
        public Boolean HoldsCalculatePropertySpec
            {
            // Tests modifier bit 2 (value 4); for example, flags 5 give true and flags 3 give
            // false.
            [return: MarshalAs (UnmanagedType.U1)]
            get { return 0 != ((m_modifierFlags >> 2) & 1); }
            }

        public Boolean IsFixedSized
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return 0 != ((uint) m_typeFlags & (uint) PropertyLayoutTypeFlags.IsFixedSized); }
            }

        /// <summary>
        /// Neither constructor sets this, so it reads 0 until the internal setter assigns it.
        /// </summary>
        public UInt32 PropertyIndex
            {
            get { return m_propertyIndex; }
            internal set { m_propertyIndex = value; }
            }

        [SuppressMessage ("Microsoft.Naming", "CA1726:UsePreferredTerms")]
        [return: MarshalAs (UnmanagedType.U1)]
        public static Boolean GetIsFixedSized (ECTypeDescriptor typeDescriptor, UInt32 modifierFlags)
            {
            // Structs always count as fixed-sized. Other kinds qualify only when
            // IsPrimitiveFixedSize accepts their primitive type and they are either a primitive or
            // a primitive array with modifier bit 0 set. Struct arrays and variable-count arrays
            // are never fixed-sized.
            if (typeDescriptor.GetTypeKind () == ValueKind.Struct)
                return true;
            return (typeDescriptor.GetTypeKind () == ValueKind.Primitive || (typeDescriptor.IsPrimitiveArray () && 0 != (modifierFlags & 1))) &&
                IsPrimitiveFixedSize (typeDescriptor.GetPrimitiveType ());
            }

        [SuppressMessage ("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public String GetAccessString ()
            {
            return m_accessString;
            }

        [SuppressMessage ("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public UInt32 GetParentStructIndex ()
            {
            return m_parentStructIndex;
            }

        [SuppressMessage ("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public UInt32 GetOffset ()
            {
            return m_offset;
            }

        [SuppressMessage ("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public UInt32 GetNullflagsOffset ()
            {
            return m_nullflagsOffset;
            }

        [SuppressMessage ("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public UInt32 GetNullflagsBitmask ()
            {
            return m_nullflagsBitmask;
            }

        [SuppressMessage ("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public ECTypeDescriptor GetTypeDescriptor ()
            {
            return m_typeDescriptor;
            }

        [SuppressMessage ("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public UInt32 GetModifierFlags ()
            {
            return m_modifierFlags;
            }

        [SuppressMessage ("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public UInt32 GetModifierData ()
            {
            return m_modifierData;
            }

        [SuppressMessage ("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        [return: MarshalAs (UnmanagedType.U1)]
        public Boolean IsReadOnlyProperty ()
            {
            // Bit 1 (value 2) of the modifier flags holds the read-only state.
            return 0 != ((m_modifierFlags >> 1) & 1);
            }

        [SuppressMessage ("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        [return: MarshalAs (UnmanagedType.U1)]
        public Boolean SetReadOnlyMask([MarshalAs(UnmanagedType.U1)] Boolean readOnly)
            {
            // Changes only bit 1 and returns its previous state; for example, flags 5 with
            // readOnly true become 7 and the call returns false.
            UInt32 flags = m_modifierFlags;
            Boolean previousValue = 0 != ((flags >> 1) & 1);

            if (readOnly)
                m_modifierFlags = flags | 2u;
            else
                m_modifierFlags = flags & ~2u;

            return previousValue;
            }

        [SuppressMessage ("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        [SuppressMessage ("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public UInt32 GetSizeInFixedSection ()
            {
            // Anything not fixed-sized, including every struct array and variable-count array,
            // takes 4 bytes here.
            if (0 == (m_typeFlags & PropertyLayoutTypeFlags.IsFixedSized))
                return 4; //Pointer Size

            // Fixed-sized primitives map to byte widths, such as 24 for Point3d and 1 for Boolean.
            // Any other fixed-sized primitive type yields 0.
            if (m_typeDescriptor.GetTypeKind () == ValueKind.Primitive)
                {
                switch (m_typeDescriptor.GetPrimitiveType ())
                    {
                    case PrimitiveType.Boolean:   return 1;
                    case PrimitiveType.DateTime:  return 8;
                    case PrimitiveType.Double:    return 8;
                    case PrimitiveType.Integer:   return 4;
                    case PrimitiveType.Long:      return 8;
                    case PrimitiveType.Point2d:   return 16;
                    case PrimitiveType.Point3d:   return 24;
                    default:                      return 0;
                    }
                }

            // A fixed-count primitive array takes the size that GetPrimitiveArraySize computes
            // from m_modifierData and the element type.
            if (m_typeDescriptor.IsPrimitiveArray ())
                return GetPrimitiveArraySize (m_modifierData, m_typeDescriptor.GetPrimitiveType ());

            // Only structs reach this line, since they are always fixed-sized, so a struct itself
            // takes no bytes in this section.
            return 0;
            }

        [SuppressMessage ("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider")]
        public override String ToString ()
            {
            String propTypeName;

            // Struct and struct-array layouts both print as struct.
            if (m_typeDescriptor.GetTypeKind () == ValueKind.Primitive || m_typeDescriptor.IsPrimitiveArray ())
                propTypeName = GetPrimitiveTypeName (m_typeDescriptor.GetPrimitiveType ());
            else
                propTypeName = "struct";

            return String.Format ("{0} {1} offset={2} nullflagsOffset={3}, nullflagsBitmask={4:X8}", m_accessString, propTypeName,
                                  m_offset, m_nullflagsOffset, m_nullflagsBitmask);
            }

        public PrimitiveType PrimitiveValueType => m_typeDescriptor.GetPrimitiveType ();

        /// <summary>
        /// Unlisted types, such as PrimitiveType.Unknown, map to String.Empty.
        /// </summary>
        public static String GetPrimitiveTypeName (PrimitiveType primitiveType)
            {
            switch (primitiveType)
                {
                case PrimitiveType.Integer:   return "int";
                case PrimitiveType.Binary:    return "binary";
                case PrimitiveType.Boolean:   return "boolean";
                case PrimitiveType.DateTime:  return "dateTime";
                case PrimitiveType.Double:    return "double";
                case PrimitiveType.Long:      return "long";
                case PrimitiveType.Point2d:   return "point2d";
                case PrimitiveType.Point3d:   return "point3d";
                case PrimitiveType.String:    return "string";
                default:
                break;
                }
            return String.Empty;
            }

        /// <summary>
        /// SetPropertyLayoutTypeFlags combines these bit values with OR into m_typeFlags, and the
        /// Is… properties read them back with mask tests.
        /// </summary>
        [Flags]
        enum PropertyLayoutTypeFlags : UInt32
            {
            IsFixedSized = 0x00000001,
            IsFixedCountArray = 0x00000002,
            IsArrayOfFixedSizeElements = 0x00000008,

            IsPrimitive = 0x00000020,
            IsPrimitiveArray = 0x00000040,
            IsArray = 0x00000080,
            };
        }

    }
