/*
 * Describes the type of an EC value as a value kind (primitive, struct or array), an array kind
 * and a primitive type. The static factories and the three-argument constructor set all three
 * fields directly. The short-qualifier constructor and GetTypeKindQualifier pack the second or
 * third field into a single short, chosen by the value kind. The Is… predicates and getters only
 * read the fields, which nothing changes after construction.
 */
using System;
namespace Bentley.ECObjects.Instance
{
    public class ECTypeDescriptor
    {
        /// <summary>
        /// These initializers are what the parameterless constructor leaves in place:
        /// Uninitialized, None and Unknown.
        /// </summary>
        private ValueKind m_typeKind = ValueKind.Uninitialized;
        private ArrayKind m_arrayKind = ArrayKind.None;
        private PrimitiveType m_primitiveType = PrimitiveType.Unknown;

        public static ECTypeDescriptor CreatePrimitiveTypeDescriptor(PrimitiveType primitiveType)
        {
            return new ECTypeDescriptor(ValueKind.Primitive, ArrayKind.None, primitiveType);
        }

        public static ECTypeDescriptor CreatePrimitiveArrayTypeDescriptor(PrimitiveType primitiveType)
        {
            return new ECTypeDescriptor(ValueKind.Array, ArrayKind.Primitive, primitiveType);
        }

        public static ECTypeDescriptor CreateStructArrayTypeDescriptor()
        {
            // Struct arrays carry PrimitiveType.None, not the Unknown that the qualifier
            // constructor leaves for non-primitive kinds.
            return new ECTypeDescriptor(ValueKind.Array, ArrayKind.Struct, PrimitiveType.None);
        }

        public static ECTypeDescriptor CreateStructTypeDescriptor()
        {
            return new ECTypeDescriptor(ValueKind.Struct, ArrayKind.None, PrimitiveType.None);
        }

        /// <summary>
        /// The qualifier means the primitive type for Primitive and the array kind for Array. For
        /// an array, the primitive type therefore stays Unknown, so a primitive array built this
        /// way does not record its element type.
        /// </summary>
        public ECTypeDescriptor(ValueKind valueKind, short valueKindQualifier)
        {
            m_typeKind = valueKind;
            switch (m_typeKind)
            {
                case ValueKind.Primitive:
                    m_primitiveType = (PrimitiveType)valueKindQualifier;
                    break;
                case ValueKind.Array:
                    m_arrayKind = (ArrayKind)valueKindQualifier;
                    break;
                // Struct, Uninitialized and any other kind ignore the qualifier, so, for example,
                // (Struct, 5) gives ArrayKind.None and PrimitiveType.Unknown.
                default:
                    m_arrayKind = ArrayKind.None;
                    m_primitiveType = PrimitiveType.Unknown;
                    break;
            }
        }

        /// <summary>
        /// The three values are stored as given, with no check that they agree; for example,
        /// Primitive may be paired with ArrayKind.Struct.
        /// </summary>
        public ECTypeDescriptor(ValueKind valueKind, ArrayKind arrayKind, PrimitiveType primitiveType)
        {
            m_typeKind = valueKind;
            m_arrayKind = arrayKind;
            m_primitiveType = primitiveType;
        }

        public ECTypeDescriptor(PrimitiveType primitiveType)
        {
            m_typeKind = ValueKind.Primitive;
            m_arrayKind = ArrayKind.None;
            m_primitiveType = primitiveType;
        }

        public ECTypeDescriptor ()
            {
            }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public ValueKind GetTypeKind()
        {
            return m_typeKind;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public ArrayKind GetArrayKind()
        {
            return m_arrayKind;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public bool IsPrimitive()
        {
            return (m_typeKind == ValueKind.Primitive);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public bool IsStruct()
        {
            return (m_typeKind == ValueKind.Struct);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public bool IsArray()
        {
            return (m_typeKind == ValueKind.Array);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public bool IsPrimitiveArray()
        {
            // The array kind counts only when the value kind is Array, so a mismatched array kind
            // on a primitive or struct descriptor never makes this true.
            return ((m_typeKind == ValueKind.Array) && (m_arrayKind == ArrayKind.Primitive));
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public bool IsStructArray()
        {
            return ((m_typeKind == ValueKind.Array) && (m_arrayKind == ArrayKind.Struct));
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public PrimitiveType GetPrimitiveType()
        {
            return m_primitiveType;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public short GetTypeKindQualifier()
        {
            // The array kind for arrays and the primitive type otherwise, as the two-argument
            // constructor reads the qualifier.
            if (m_typeKind == ValueKind.Array)
                return (short)m_arrayKind;
            // For a struct, the result depends on the constructor: the struct factory yields
            // PrimitiveType.None, while the qualifier constructor yields Unknown.
            return (short)m_primitiveType;
        }
    }
}
