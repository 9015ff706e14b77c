using System.Linq;

namespace Bentley.GeometryNET.Common
{
    namespace Construct
    {
    /// <summary>Utility for constructing circular disks</summary>
    public static class CircularDisk
        {
        /// <summary>
        /// Construct a circular disk from three points that would be on its circle.
        /// </summary>
        /// <param name="pointA">first point</param>
        /// <param name="pointB">second point</param>
        /// <param name="pointC">third point</param>
        /// <param name="factory">Will be used to construct the resulting circular disk.
        /// Default factory will be used if null.</param>
        /// <returns>A circular disk constructed from the three points, or null if no circle passes through them.</returns>
        public static ICircularDisk FromThreePoints (DPoint3d pointA, DPoint3d pointB, DPoint3d pointC, AbstractFactory factory)
            {
            // This initial value is overwritten by the out argument and only satisfies definite
            // assignment.
            DEllipse3d e = DEllipse3d.UnitCircle;
            if (factory == null)
                factory = Factory.DefaultFactory;
            // The arc construction is reused only for its circle, and the sweep is ignored.
            // Collinear or coincident points give null.
            if (DEllipse3d.TryCircularArcFromStartMiddleEnd (pointA, pointB, pointC, out e))
                {
                // The orientation of the disk follows the order of points A, B and C through
                // Vector0 and Vector90.
                PlacementZX placement = PlacementZX.FromOriginXY (e.Center, e.Vector0, e.Vector90);
                return factory.NewCircularDisk (placement, e.Vector0.Magnitude);
                }
            return null;
            }
        }
    }
}
