using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Simple 2D surface made of one perimeter curve and HoleCount hole curves. HolePerimeter takes
    /// an index from 0 to HoleCount minus 1. Transforms return new surfaces.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("78E691F3-B363-4D9E-B119-C8C0AA6A9F48")]
    public interface IIsmSurface2D : IIsmShape2D
    {
        /// <summary>
        /// Gets the surface type.
        /// </summary>
        IsmSurface2DType SurfaceType { get; }

        /// <summary>
        /// Gets the perimeter curve of this surface.
        /// </summary>
        IIsmCurve2D Perimeter { get; }

        /// <summary>
        /// Gets the number of holes in this surface.
        /// </summary>
        int HoleCount { get; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSurface2D GetInterface();

        /// <summary>
        /// Gets the hole at the specified index.
        /// </summary>
        /// <param name='index'>
        /// The index in the range of HoleCount
        /// </param>
        IIsmCurve2D HolePerimeter(int index);

        /// <summary>
        /// Returns a new surface which is offset by the given distance.
        /// </summary>
        /// <param name='distance'>
        /// The offset distance to use for the offset.
        /// </param>
        IIsmSurface2D Offset(IIsmPoint2D distance);

        /// <summary>
        /// Returns a new surface which is rotated by the given angle.
        /// </summary>
        /// <param name='center'>
        /// The point about which to rotate
        /// </param>
        /// <param name='angle'>
        /// The angle to rotate in radians.
        /// </param>
        IIsmSurface2D RotatedAbout(IIsmPoint2D center, double angle);

        /// <summary>
        /// Returns a new surface which is rotated by the given angle.
        /// </summary>
        /// <param name='angle'>
        /// The angle to rotate in radians.
        /// </param>
        IIsmSurface2D Rotated(double angle);

        /// <summary>
        /// Returns a new surface which is mirrored about the y axis.
        /// </summary>
        IIsmSurface2D MirroredAboutYAxis();

        /// <summary>
        /// Returns true if this surface and the other surface are the same within the given tolerance.
        /// </summary>
        /// <param name='other'>
        /// The other surface to compare.
        /// </param>
        /// <param name='proportionalTolerance'>
        /// The tolerance to use for comparison of position and size, scaled to the given surface size.
        /// </param>
        /// <param name='absoluteTolerance'>
        /// The absolute tolerance to use for comparison of position and size.
        /// </param>
        bool Equals(IIsmSurface2D other, double proportionalTolerance, double absoluteTolerance);

        #endregion Methods
    }
}
