/*
 * Enumerates anchor points on a section for placement.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("633A7A7E-3F2D-4227-A9B5-E8C17C1AAB2C")]
    public enum IsmSectionPlacementPoint
    {
        Unset = 0,
        /// <summary>
        /// Values 1 to 9 equal 3 × row + column + 1, with rows counted from the bottom and columns
        /// from the left; for example, RightMiddle = 3 × 1 + 2 + 1 = 6.
        /// </summary>
        LeftBottom = 1,
        MiddleBottom = 2,
        RightBottom = 3,
        LeftMiddle = 4,
        MiddleMiddle = 5,
        RightMiddle = 6,
        LeftTop = 7,
        MiddleTop = 8,
        RightTop = 9,
        CentroidCentroid = 10,
        /// <summary>
        /// Centroid here and ShearCenter below are aliases equal to 10 and 15.
        /// </summary>
        Centroid = CentroidCentroid,
        CentroidBottom = 11,
        LeftCentroid = 12,
        RightCentroid = 13,
        CentroidTop = 14,
        ShearShear = 15,
        ShearCenter = ShearShear,
        ShearBottom = 16,
        LeftShear = 17,
        RightShear = 18,
        ShearTop = 19
    }
}
