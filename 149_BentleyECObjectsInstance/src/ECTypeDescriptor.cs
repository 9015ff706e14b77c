/*
 * Describes the shape of a value as a kind (primitive, struct, array or uninitialized) plus a
 * detail that depends on the kind: the primitive type for primitives and primitive arrays, and the
 * array kind for arrays. Constructors and factories set the three fields, and nothing changes them
 * afterward, so the query methods only read them. The short-qualifier constructor and
 * GetTypeKindQualifier pack that detail into one number, so a descriptor can travel as two plain
 * values. Defining CODE_ANALYSIS keeps the SuppressMessage attributes in the build, because that
 * attribute is conditional on the symbol.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Bentley.ECObjects.Instance
    {
    public class ECTypeDescriptor
        {
        /// <summary>
        /// Primitive arrays keep the element's primitive type, while both struct forms record
        /// Unknown because they have no primitive type.
        /// </summary>
        public static ECTypeDescriptor CreatePrimitiveTypeDescriptor (PrimitiveType primitiveType) { return new ECTypeDescriptor (ValueKind.Primitive, ArrayKind.None, primitiveType); }
        public static ECTypeDescriptor CreatePrimitiveArrayTypeDescriptor (PrimitiveType primitiveType) { return new ECTypeDescriptor (ValueKind.Array, ArrayKind.Primitive, primitiveType); }
        public static ECTypeDescriptor CreateStructArrayTypeDescriptor () { return new ECTypeDescriptor (ValueKind.Array, ArrayKind.Struct, PrimitiveType.Unknown); }
        public static ECTypeDescriptor CreateStructTypeDescriptor () { return new ECTypeDescriptor (ValueKind.Struct, ArrayKind.None, PrimitiveType.Unknown); }

        ValueKind m_typeKind;
        ArrayKind m_arrayKind;
        PrimitiveType m_primitiveType;

        /// <summary>
        /// The qualifier is a primitive type when the kind is Primitive and an array kind when it
        /// is Array. Any other kind ignores it and resets both details. The field the qualifier
        /// does not name keeps its enum's default zero value.
        /// </summary>
        public ECTypeDescriptor (ValueKind valueKind, short valueKindQualifier)
            {
            m_typeKind = valueKind;

            switch ((UInt16) m_typeKind)
                {
                case (UInt16) ValueKind.Primitive:
                    // Casting through UInt16 reads the short's bits as unsigned, so -1 becomes
                    // 65535 before the enum conversion, and the result is stored as it is.
                    m_primitiveType = (PrimitiveType) (UInt16) valueKindQualifier;
                    break;
                case (UInt16) ValueKind.Array:
                    m_arrayKind = (ArrayKind) (UInt16) valueKindQualifier;
                    break;
                default:
                    m_arrayKind = ArrayKind.None;
                    m_primitiveType = PrimitiveType.Unknown;
                    break;
                }
            }

        public ECTypeDescriptor (ValueKind valueKind, ArrayKind arrayKind, PrimitiveType primitiveType)
            {
            m_typeKind = valueKind;
            m_arrayKind = arrayKind;
            m_primitiveType = primitiveType;
            }

        /// <summary>
        /// Produces the same state as CreatePrimitiveTypeDescriptor.
        /// </summary>
        public ECTypeDescriptor (PrimitiveType primitiveType)
            {
            m_typeKind = ValueKind.Primitive;
            m_arrayKind = ArrayKind.None;
            m_primitiveType = primitiveType;
            }

        /// <summary>
        /// With the Uninitialized kind, IsPrimitive, IsStruct and IsArray all return false.
        /// </summary>
        public ECTypeDescriptor ()
            {
            m_typeKind = ValueKind.Uninitialized;
            m_arrayKind = ArrayKind.None;
            m_primitiveType = PrimitiveType.Unknown;
            }

        [SuppressMessage ("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public ValueKind GetTypeKind () { return m_typeKind; }

        [SuppressMessage ("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public ArrayKind GetArrayKind () { return m_arrayKind; }

        /// <summary>
        /// U1 marshals the result as a one-byte boolean for native callers, and the other Is
        /// methods do the same.
        /// </summary>
        [SuppressMessage ("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        [return: MarshalAs (UnmanagedType.U1)]
        public Boolean IsPrimitive () { return (m_typeKind == ValueKind.Primitive); }

        [SuppressMessage ("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        [return: MarshalAs (UnmanagedType.U1)]
        public Boolean IsStruct () { return (m_typeKind == ValueKind.Struct); }

        [SuppressMessage ("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        [return: MarshalAs (UnmanagedType.U1)]
        public Boolean IsArray () { return (m_typeKind == ValueKind.Array); }

        /// <summary>
        /// Both the Array kind and a matching array kind are required, so an Array descriptor with
        /// ArrayKind.None returns false here and in IsStructArray but true in IsArray.
        /// </summary>
        [SuppressMessage ("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        [return: MarshalAs (UnmanagedType.U1)]
        public Boolean IsPrimitiveArray () { return (m_typeKind == ValueKind.Array && m_arrayKind == ArrayKind.Primitive); }

        [SuppressMessage ("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        [return: MarshalAs (UnmanagedType.U1)]
        public Boolean IsStructArray () { return (m_typeKind == ValueKind.Array && m_arrayKind == ArrayKind.Struct); }

        /// <summary>
        /// For primitive arrays this is the element type.
        /// </summary>
        [SuppressMessage ("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public PrimitiveType GetPrimitiveType () { return m_primitiveType; }

        [SuppressMessage ("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public short GetTypeKindQualifier ()
            {
            // The array kind for arrays and the primitive type otherwise, as the constructor reads
            // the qualifier.
            if (m_typeKind == ValueKind.Array)
                return (short) (UInt16) m_arrayKind;
            // For example, a struct descriptor returns Unknown's number. Passing that number back
            // to the short constructor with Struct gives the same state, because the default
            // branch resets the primitive type to Unknown.
            return (short) (UInt16) m_primitiveType;
            }
        };
    }
