namespace Bentley.Geometry.Common.Construct
    {
    /// <summary>
    /// Various Common CircularArc construction methods.
    /// </summary>
    public static class CircularArc
        {

        /// <summary>
        /// Create arc through given three points.
        /// </summary>
        /// <param name="pointA">start point</param>
        /// <param name="pointB">mid point</param>
        /// <param name="pointC">end point</param>
        /// <param name="factory">Factory used to create output arc.</param>
        /// <returns>arc through given points</returns>
        public static Bentley.Geometry.Common.ICircularArc
        FromThreePoints
            (
            DPoint3d pointA,
            DPoint3d pointB,
            DPoint3d pointC,
            AbstractFactory factory
            )
            {
            DEllipse3d arc = DEllipse3d.UnitCircle;
            if (factory == null)
                factory = Factory.DefaultFactory;
            // If the points are collinear or coincident, the construction fails and the method
            // returns null.
            if (arc.InitCircularArcFromStartMiddleEnd (ref pointA, ref pointB, ref pointC))
                {
                IPlacement placement = PlacementZX.FromOriginXY (arc.Center, arc.Vector0, arc.Vector90);
                // The radius is the length of Vector0 and the start angle is 0, because the
                // placement's x axis is aimed at the start point.
                return factory.NewCircularArc (placement, arc.Vector0.Magnitude, Angle.Zero, arc.SweepAngle);
                }
            return null;
            }
        }
    }
