/*
 * Describes what kind of value a property holds: primitive, struct or array, plus an array kind
 * and a primitive type. The static factories and constructors set three private fields once, and
 * the Get and Is methods only read them back. Each ValueKind, ArrayKind and PrimitiveType value
 * converts to and from a short qualifier through a ushort cast, which lets a kind and its
 * qualifier travel as two plain numbers.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    public class ECTypeDescriptor
        {
        public static ECTypeDescriptor CreatePrimitiveTypeDescriptor( PrimitiveType primitiveType )
            {
            return new ECTypeDescriptor( ValueKind.Primitive, ArrayKind.None, primitiveType );
            }

        public static ECTypeDescriptor CreatePrimitiveArrayTypeDescriptor( PrimitiveType primitiveType )
            {
            return new ECTypeDescriptor( ValueKind.Array, ArrayKind.Primitive, primitiveType );
            }

        /// <summary>
        /// Struct descriptors, single or array, carry PrimitiveType.Unknown because there is no
        /// primitive element type to record.
        /// </summary>
        public static ECTypeDescriptor CreateStructArrayTypeDescriptor()
            {
            return new ECTypeDescriptor( ValueKind.Array, ArrayKind.Struct, PrimitiveType.Unknown );
            }

        public static ECTypeDescriptor CreateStructTypeDescriptor()
            {
            return new ECTypeDescriptor( ValueKind.Struct, ArrayKind.None, PrimitiveType.Unknown );
            }

        /// <summary>
        /// Reads the qualifier by the value kind: a primitive type for Primitive, an array kind for
        /// Array, and nothing for any other kind.
        /// </summary>
        public ECTypeDescriptor( ValueKind valueKind, short valueKindQualifier )
            {
            m_typeKind = valueKind;
            // The switch compares ushort casts of the enum values, so each case label matches its
            // ValueKind exactly.
            switch( (ushort)m_typeKind )
                {
                case (ushort) ValueKind.Primitive:
                    // The short goes through ushort before the enum cast, so a negative qualifier
                    // such as -1 becomes 65535 rather than staying negative.
                    m_primitiveType = (PrimitiveType) (ushort) valueKindQualifier;
                    break;

                case (ushort) ValueKind.Array:
                    // Only the array kind is taken here, so m_primitiveType keeps its initializer
                    // value of Unknown.
                    m_arrayKind = (ArrayKind) (ushort) valueKindQualifier;
                    break;

                // Struct, Uninitialized and any other kind ignore the qualifier and reset both
                // fields to their neutral values.
                default:
                    m_arrayKind = ArrayKind.None;
                    m_primitiveType = PrimitiveType.Unknown;
                    break;
                }
            }

        /// <summary>
        /// Stores the three values as given, with no check that they fit together.
        /// </summary>
        public ECTypeDescriptor( ValueKind valueKind, ArrayKind arrayKind, PrimitiveType primitiveType )
            {
            m_typeKind = valueKind;
            m_arrayKind = arrayKind;
            m_primitiveType = primitiveType;
            }

        public ECTypeDescriptor( PrimitiveType primitiveType )
            {
            m_typeKind = ValueKind.Primitive;
            m_arrayKind = ArrayKind.None;
            m_primitiveType = primitiveType;
            }

        /// <summary>
        /// Field initializers run before every constructor body, so the branches that set only one
        /// field still leave the other at None or Unknown.
        /// </summary>
        private ValueKind m_typeKind = ValueKind.Uninitialized;
        private ArrayKind m_arrayKind = ArrayKind.None;
        private PrimitiveType m_primitiveType = PrimitiveType.Unknown;

        /// <summary>
        /// Leaves the kind Uninitialized, so IsPrimitive, IsStruct and IsArray all return false.
        /// </summary>
        public ECTypeDescriptor()
            {}

        [ SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate" ) ]
        public ValueKind GetTypeKind()
            {
            return m_typeKind;
            }

        [ SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate" ) ]
        public ArrayKind GetArrayKind()
            {
            return m_arrayKind;
            }

        [ SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate" ) ]
        [ return: MarshalAs( UnmanagedType.U1 ) ]
        public bool IsPrimitive()
            {
            return ( m_typeKind == ValueKind.Primitive );
            }

        [ SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate" ) ]
        [ return: MarshalAs( UnmanagedType.U1 ) ]
        public bool IsStruct()
            {
            return ( m_typeKind == ValueKind.Struct );
            }

        [ SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate" ) ]
        [ return: MarshalAs( UnmanagedType.U1 ) ]
        public bool IsArray()
            {
            return ( m_typeKind == ValueKind.Array );
            }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsPrimitiveArray()
            {
            // Both tests are needed because the three-argument constructor can pair a non-array
            // kind with ArrayKind.Primitive.
            return ( (m_typeKind == ValueKind.Array) && (m_arrayKind == ArrayKind.Primitive) );
            }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsStructArray()
            {
            return ( (m_typeKind == ValueKind.Array) && (m_arrayKind == ArrayKind.Struct) );
            }

        [ SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate" ) ]
        public PrimitiveType GetPrimitiveType()
            {
            return m_primitiveType;
            }

        /// <summary>
        /// Returns the array kind for arrays and the primitive type otherwise, so it round-trips
        /// the qualifier accepted by the two-argument constructor.
        /// </summary>
        [ SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate" ) ]
        public short GetTypeKindQualifier()
            {
            if ( m_typeKind == ValueKind.Array )
                return (short) (ushort) m_arrayKind;
            // Struct and Uninitialized descriptors fall through to here and return the qualifier
            // for PrimitiveType.Unknown.
            return (short) (ushort) m_primitiveType;
            }
        }
    }
