using System;

namespace Bentley.ECObjects.Instance
{
    #region ENUM:PrimitiveType

    /// <summary>
    /// Enumeration containing the different types of primitive ECDValues.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum PrimitiveType : ushort
    {
        /// <summary>
        /// The ECDValue is uninitialized uninitialized
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Each type code ends in 01 and the type goes in the high byte, so Binary is 0x101 and
        /// String is 0x901.
        /// </summary>
        Binary = 0x101,
        Boolean = 0x201,
        DateTime = 0x301,
        Double = 0x401,
        Integer = 0x501,
        Long = 0x601,
        Point2D = 0x701,
        Point3D = 0x801,
        String = 0x901,
        IGeometry = 0xA01,
    }

    #endregion
}
