using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// COM view of a 2D shape made of one or more simple surfaces. Boolean operations, offset,
    /// rotation and mirroring return new shapes, so the receiver is left as it is. Surface takes an
    /// index from 0 to SurfaceCount minus 1, and angles are in radians.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("F8B2E21A-BF0B-4DF9-8C5B-E7E85C0B0D30")]
    public interface IIsmShape2D : IIsmGeometric2D
    {
        /// <summary>
        /// Gets the shape type of this shape.
        /// </summary>
        IsmShape2DType ShapeType { get; }

        /// <summary>
        /// Gets the number of simple surfaces that form this shape.
        /// </summary>
        int SurfaceCount { get; }

        /// <summary>
        /// Gets the area of this shape.
        /// </summary>
        double Area { get; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmShape2D GetInterface();

        /// <summary>
        /// Performs the Union of this shape with the given shape.
        /// </summary>
        /// <param name='otherShape'>
        /// The shape to work with.
        /// </param>
        IIsmShape2D Union(IIsmShape2D otherShape);

        /// <summary>
        /// Performs the Intersection of this shape with the given shape.
        /// </summary>
        /// <param name='otherShape'>
        /// The shape to work with.
        /// </param>
        IIsmShape2D Intersection(IIsmShape2D otherShape);

        /// <summary>
        /// Performs the Difference of this shape with the given shape.
        /// </summary>
        /// <param name='otherShape'>
        /// The shape to work with.
        /// </param>
        IIsmShape2D Subtract(IIsmShape2D otherShape);

        /// <summary>
        /// Gets the simple surface with the given index.
        /// </summary>
        /// <param name='index'>
        /// The index in the range of SurfaceCount.
        /// </param>
        IIsmSurface2D Surface(int index);

        /// <summary>
        /// Returns a new shape which is offset by the given distance.
        /// </summary>
        /// <param name='distance'>
        /// The offset distance to use for the offset.
        /// </param>
        IIsmShape2D Offset(IIsmPoint2D distance);

        /// <summary>
        /// Returns a new shape which is rotated about the given center point and rotation angle.
        /// </summary>
        /// <param name='center'>
        /// The point about which to rotate
        /// </param>
        /// <param name='angle'>
        /// The angle to rotate in radians.
        /// </param>
        IIsmShape2D RotatedAbout(IIsmPoint2D center, double angle);

        /// <summary>
        /// Returns a new shape which is rotated by the given angle.
        /// </summary>
        /// <param name='angle'>
        /// The angle to rotate in radians.
        /// </param>
        IIsmShape2D Rotated(double angle);

        /// <summary>
        /// Returns a new shape which is mirrored about the y axis.
        /// </summary>
        IIsmShape2D MirroredAboutYAxis();

        /// <summary>
        /// Returns true if this shape and the other shape are the same within the given tolerance.
        /// </summary>
        /// <param name='other'>
        /// The other shape to compare.
        /// </param>
        /// <param name='proportionalTolerance'>
        /// The tolerance to use for comparison of position and size, scaled to the given shape size.
        /// </param>
        /// <param name='absoluteTolerance'>
        /// The absolute tolerance to use for comparison of position and size.
        /// </param>
        bool Equals(IIsmShape2D other, double proportionalTolerance, double absoluteTolerance);

        #endregion Methods
    }
}
