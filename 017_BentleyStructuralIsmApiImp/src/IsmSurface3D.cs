using Bentley.Structural.Ism.Api_5_0;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Surfaces can be planar or non-planar. Non-planar surfaces are typically parts of a sphere, an
    /// ellipsoidal surface, or a cylindrically shaped surface.
    /// Please ensure IsmSurface functions consider a given boundary polygon as open: the
    /// IsmCurve3d derived class can have the same start and end point, but they are not themselves
    /// joined.
    /// </summary>
    public abstract class IsmSurface3D : IsmGeometric3D
    {
        /// <summary>
        /// The surface type.
        /// </summary>
        public abstract IsmSurface3DType SurfaceType { get; }
        /// <summary>
        /// Whether the surface is planar.
        /// </summary>
        public abstract bool IsPlanar { get;}
        /// <summary>
        /// Retrieves the closet point on the surface in relation to the given point.
        /// </summary>
        /// <param name="point">Given point</param>
        /// <returns>Closet point</returns>
        public abstract IsmPoint3D ClosestPoint(IsmPoint3D point);

        /// <summary>
        /// Retreives the unit normal of the given point relative to the surface. 
        /// </summary>
        /// <param name="point">The given point.</param>
        /// <returns>The normal of the point.</returns>
        public abstract IsmPoint3D NormalVectorAt(IsmPoint3D point);

        /// <summary>
        /// Calculates the signed distance from a given point to the surface.
        /// </summary>
        /// <param name="point">The given point.</param>
        /// <returns>The signed distance from the given point to the surface.</returns>
        public abstract double SignedDistanceFromPoint(IsmPoint3D point);

        /// <summary>
        /// Returns true if the point is on the surface.
        /// </summary>
        /// <param name="point">The given point.</param>
        /// <param name="tolerance">The distance tolerance of 'point' from the surface plane.</param>
        /// <returns>Whether the point is on the surface.</returns>
        public abstract bool IsPointOnSurface(IsmPoint3D point, double tolerance);

        /// <summary>
        /// Returns true if the given line or curve is on the surface.
        /// </summary>
        /// <param name="curve">The given line or curve.</param>
        /// <param name="tolerance">The distance tolerance of 'curve' from the surface plane.</param>
        /// <returns>Whether the line or curve is on the surface.</returns>
        public abstract bool IsCurveOnSurface(IsmCurve3D curve, double tolerance);

        /// <summary>
        /// Offsets the surface by the given distance in each direction.
        /// </summary>
        /// <param name="distance">The distance the surface is to be offset by.</param>
        /// <returns>The offset surface.</returns>
        public abstract IsmSurface3D Offset(IsmPoint3D distance);

        /// <summary>
        /// Converts the surface from its local coordinate system to the global coordinate system.
        /// </summary>
        /// <param name="coordinateSystem">The surface's coordinate system.</param>
        /// <returns>The surface in global coordinates.</returns>
        /// <seealso cref="InLocalCoordinates"/>
        public abstract IsmSurface3D InGlobalCoordinates(IsmCoordinateSystem3D coordinateSystem);

        /// <summary>
        /// Converts the surface from the global coordinate system to its local coordinate system.
        /// </summary>
        /// <param name="coordinateSystem">The surface's coordinate system.</param>
        /// <returns>The surface in local coordinates.</returns>
        /// <seealso cref="InGlobalCoordinates"/>
        public abstract IsmSurface3D InLocalCoordinates(IsmCoordinateSystem3D coordinateSystem);

        /// <summary>
        /// Returns the surface scaled by the given factor.
        /// </summary>
        /// <param name="scaleFactor">The factor to scale the surface by.</param>
        /// <returns>The scaled surface.</returns>
        public abstract IsmSurface3D Scaled_Surface(Double scaleFactor);

        /// <summary>
        /// Scaling through the general geometry type keeps the surface type, because it forwards to
        /// the surface-specific override.
        /// </summary>
        public override IsmGeometric Scaled_Geometric(double scaleFactor)
        { return Scaled_Surface(scaleFactor); }

        /// <summary>
        /// Comparing with a geometry that is not a surface is false rather than an error. A surface
        /// argument goes to the abstract overload, which subclasses implement.
        /// </summary>
        public override bool Equals(IsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            var o = other as IsmSurface3D;
            if (o == null)
                return false; 
            return Equals(o, proportionalTolerance, absoluteTolerance);
        }

        /// <summary>
        /// Returns true if both surfaces are the same.
        /// </summary>
        /// <param name="other">The surface being compared against.</param>
        /// <param name="proportionalTolerance">The difference tolerance in terms of the length.</param>
        /// <param name="absoluteTolerance">The maximum absolute difference allowed.</param>
        /// <returns>Whether both surfaces are the same.</returns>
        public abstract bool Equals(IsmSurface3D other, double proportionalTolerance, double absoluteTolerance);

        /// <summary>
        /// Generates a trim surface section to cut out the specified boundary of the given surface.
        /// </summary>
        /// <param name="openingBoundary">The boundary of the surface to be trimmed.</param>
        /// <param name="projectionDirection">The projection direction.</param>
        /// <returns>The operning suface.</returns>
        public abstract IsmTrimmedSurface3D CreateOpeningLocation(IsmCurve3D openingBoundary, IsmPoint3D projectionDirection);

        /// <summary>
        /// Generates a trim surface section to cut out the specified boundary of the given surface.
        /// </summary>
        /// <param name="openingBoundary">The boundary of the surface to be trimmed.</param>
        /// <returns>The opening surface.</returns>
        public abstract IsmTrimmedSurface3D CreateOpeningLocation(IsmCurve3D openingBoundary);

        /// <summary>
        /// Returns the intersection points of a line with this surface.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <param name="tolerance">The distance tolerance for precision</param>
        /// <returns>List of all points of intersection.</returns>
        public abstract List<IsmPoint3D> IntersectLine(IsmLineSegment3D line,double tolerance);
    }

}
