using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    public partial class PropertyLayout
        {
        /// <summary>Bit 0 of the modifier flags: the array has a fixed count (held in the modifier data).</summary>
        internal const uint MODIFIER_FIXED_ARRAY_PROPERTY = 1;

        /// <summary>Bit 1 of the modifier flags: the property is read-only.</summary>
        internal const uint MODIFIER_READONLY_PROPERTY = 2;

        /// <summary>Type flag of a value that sits inline in the fixed section.</summary>
        internal const PropertyLayoutTypeFlags TYPEFLAG_IS_FIXED_LENGTH = PropertyLayoutTypeFlags.IsFixedSized;

        /// <summary>Kind of the property as set from its type descriptor and modifier flags.</summary>
        internal PropertyLayoutTypeFlags m_typeFlags;

        /// <summary>True for the primitive types whose values have one size (all but string, binary and geometry).</summary>
        internal static bool IsFixedSizePrimitiveType (PrimitiveType primitiveType)
            {
            return 0 != SizeCalculator.GetPrimitiveDataTypeSizeInBytes (primitiveType);
            }

        /// <summary>Bytes a fixed-size primitive value takes in the fixed section.</summary>
        internal static uint GetSizeForFixedPrimitiveType (PrimitiveType primitiveType)
            {
            return SizeCalculator.GetPrimitiveDataTypeSizeInBytes (primitiveType);
            }

        /// <summary>Bytes a fixed-count array of a fixed-size type takes inline: its null-flag words, then its elements.</summary>
        internal static uint GetSizeForFixedPrimitiveArray (uint arrayCount, PrimitiveType primitiveType)
            {
            return SizeCalculator.GetNullflagBitmapSizeInElements (arrayCount) * 4 + SizeCalculator.GetPrimitiveDataTypeSizeInBytes (primitiveType) * arrayCount;
            }
        }

    /// <summary>
    /// Byte sizes of the values kept in an ECD memory buffer.
    /// </summary>
    internal static class SizeCalculator
        {
        /// <summary>Size of one value of the type, or 0 for the variable-size types.</summary>
        internal static uint GetPrimitiveDataTypeSizeInBytes (PrimitiveType primitiveType)
            {
            switch (primitiveType)
                {
                case PrimitiveType.Boolean:  return 1;
                case PrimitiveType.Integer:  return 4;
                case PrimitiveType.Long:
                case PrimitiveType.Double:
                case PrimitiveType.DateTime: return 8;
                case PrimitiveType.Point2D:  return 16;
                case PrimitiveType.Point3D:  return 24;
                }
            return 0;
            }

        /// <summary>Number of 32-bit null-flag words for the given number of array elements.</summary>
        internal static uint GetNullflagBitmapSizeInElements (uint elementCount)
            {
            return (elementCount + 31) / 32;
            }

        /// <summary>True for a primitive array whose elements all have the same size.</summary>
        internal static bool IsArrayOfFixedSizeableElements (ECTypeDescriptor typeDescriptor)
            {
            return typeDescriptor.IsPrimitiveArray () && 0 != GetPrimitiveDataTypeSizeInBytes (typeDescriptor.GetPrimitiveType ());
            }
        }

    /// <summary>
    /// Maps EC primitive types to the kinds of value an ECD memory buffer stores.
    /// </summary>
    internal static class PrimitiveTypeExtensions
        {
        internal static PrimitiveType GetPrimitiveType (this IECPrimitiveType type)
            {
            if (ECObjects.IntegerType == type)  return PrimitiveType.Integer;
            if (ECObjects.LongType == type)     return PrimitiveType.Long;
            if (ECObjects.DoubleType == type)   return PrimitiveType.Double;
            if (ECObjects.BooleanType == type)  return PrimitiveType.Boolean;
            if (ECObjects.DateTimeType == type) return PrimitiveType.DateTime;
            if (ECObjects.StringType == type)   return PrimitiveType.String;
            if (ECObjects.BinaryType == type)   return PrimitiveType.Binary;
            if (ECObjects.PointType == type)    return PrimitiveType.Point3D;
            if (ECObjects.Point2dType == type)  return PrimitiveType.Point2D;
            if (type is ECGeometryType)         return PrimitiveType.IGeometry;
            return PrimitiveType.Unknown;
            }
        }
    }
