using System.Linq;

namespace Bentley.GeometryNET.Common
{
namespace Construct
    {
    /// <summary>A utiliy class with various methods to construct <see cref="ICircularArc"/>.</summary>
    public static class CircularArc
        {
        /// <summary>
        /// Construct an arc from its start, middle, and end points.
        /// </summary>
        /// <param name="pointA">start point</param>
        /// <param name="pointB">middle point</param>
        /// <param name="pointC">end point</param>
        /// <param name="factory">Will be used to construct the resulting <see cref="ICircularArc"/>.
        /// Default factory will be used if null.</param>
        /// <returns>An <see cref="ICircularArc"/> constructed from the three points, or null if no arc passes through them.</returns>
        public static ICircularArc FromThreePoints (DPoint3d pointA, DPoint3d pointB, DPoint3d pointC, AbstractFactory factory)
            {
            // This initial value is overwritten by the out argument and only satisfies definite
            // assignment.
            DEllipse3d e = DEllipse3d.UnitCircle;
            if (factory == null)
                factory = Factory.DefaultFactory;
            // This fails when the points are collinear or coincide, and in that case the method
            // returns null.
            if (DEllipse3d.TryCircularArcFromStartMiddleEnd (pointA, pointB, pointC, out e))
                {
                // The local frame is built from the center and the 0 and 90 degree vectors, so the
                // start angle is zero at Vector0. The radius is the length of Vector0, since both
                // vectors have that radius on a circle.
                PlacementZX placement = PlacementZX.FromOriginXY (e.Center, e.Vector0, e.Vector90);
                return factory.NewCircularArc (placement, e.Vector0.Magnitude, Angle.Zero, e.SweepAngle);
                }
            return null;
            }
        }
    }
}
