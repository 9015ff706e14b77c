using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// COM view of a 3D surface with point and curve queries. The transforms return new surfaces.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("1EF0EC95-7C83-4056-90B0-C4F5F2C1591F")]
    public interface IIsmSurface3D : IIsmGeometric3D
    {
        /// <summary>
        /// Gets the surface type.
        /// </summary>
        IsmSurface3DType SurfaceType { get; }

        /// <summary>
        /// True when every point of the surface lies in one plane.
        /// </summary>
        bool IsPlanar { get; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSurface3D GetInterface();

        /// <summary>
        /// Returns the point on this surface nearest to the given point.
        /// </summary>
        IIsmPoint3D ClosestPoint(IIsmPoint3D point);

        /// <summary>
        /// Gets the normal vector at the given point
        /// </summary>
        /// <param name='point'>
        /// The point at which to get the normal vector.
        /// </param>
        IIsmPoint3D NormalVectorAt(IIsmPoint3D point);

        /// <summary>
        /// Returns true if the given point lies on this surface within the given tolerance.
        /// </summary>
        /// <param name='point'>
        /// The point to lie on this surface.
        /// </param>
        /// <param name='tolerance'>
        /// The tolerance the point must lie on this surface.
        /// </param>
        bool IsPointOnSurface(IIsmPoint3D point, double tolerance);

        /// <summary>
        /// Returns true if the given curve lies on this surface within the given tolerance.
        /// </summary>
        /// <param name='curve'>
        /// The curve to lie on this surface.
        /// </param>
        /// <param name='tolerance'>
        /// The tolerance the points of the curve must lie on this surface.
        /// </param>
        bool IsCurveOnSurface(IIsmCurve3D curve, double tolerance);

        /// <summary>
        /// Returns a new surface moved by the given vector.
        /// </summary>
        IIsmSurface3D Offset(IIsmPoint3D distance);

        /// <summary>
        /// Result is expressed in the given coordinate system.
        /// </summary>
        IIsmSurface3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);

        /// <summary>
        /// Result is mapped from the given local system back to global coordinates.
        /// </summary>
        IIsmSurface3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);

        #endregion Methods
    }
}
