using Bentley.Geometry;

namespace Bentley.Structural.Ism.ApiImp
    {
    ///<summary>
    ///Multi-purpose (static) Cylinder surface calculation helper functions.
    ///</summary>
    internal static class IsmCylinderSurfaceCalc
        {
        ///<summary>
        ///Calculate the corrected cylinder coordinate system such that the origin lies on the cylinder centreline
        ///at the point closest to the global origin.
        ///</summary>
        ///<param name="coordinateSystem">The coordinate system.</param>
        ///<returns>The corrected Coordinate System.</returns>
        public static IsmCoordinateSystem3D CalculateCoordinateSystem(IsmCoordinateSystem3D coordinateSystem)
            {
            // The input's axes are reused unchanged. Only the origin is replaced.
            IsmExceptionHelper.CheckForNullArgument(coordinateSystem, "coordinateSystem");

            double parameter;
            DPoint3d closestpoint;
            DPoint3d origin = DPoint3d.Zero;
            DPoint3d startpoint = coordinateSystem.Origin.ToDPoint3d();
            DVector3d tAxis = coordinateSystem.TAxis.ToDVector3d();
            DRay3d centreline = DRay3d.FromOriginAndDirection(ref startpoint, ref tAxis);

            // Passing false leaves the ray unbounded, so the projection of the global origin onto
            // the infinite axis line is found even when it falls behind the start point. The
            // resulting point becomes the new origin.
            centreline.ClosestFractionAndPoint(ref origin, false, out parameter, out closestpoint);

            return new IsmCoordinateSystem3D(new IsmPoint3D(closestpoint), coordinateSystem.Axes);
            }
        }
    }
