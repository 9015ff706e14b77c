using System.Runtime.InteropServices;

namespace Bentley.ECObjects.Private
{
    /// <summary>
    /// X and Y value representing the projection of a point onto a 2D plane.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct DPoint2d
    {
        /// <summary>
        /// Value of the point along the X axis.
        /// </summary>
        double X;
        /// <summary>
        /// Value of the point along the Y axis.
        /// </summary>
        double Y;
    };

    
    
    /// <summary>
    /// X, Y, and Z value representing the projection of a point onto 3D a space.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct DPoint3d
    {
        /// <summary>
        /// Value of the point along the X axis.
        /// </summary>
        double X;
        /// <summary>
        /// Value of the point along the Y axis.
        /// </summary>
        double Y;
        /// <summary>
        /// Value of the point along the Z axis.
        /// </summary>
        double Z;
    };
}
