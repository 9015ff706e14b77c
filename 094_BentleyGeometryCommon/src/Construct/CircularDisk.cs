namespace Bentley.Geometry.Common.Construct
    {
    /// <summary>
    /// Various Common CircularDisk construction methods.
    /// </summary>
    public static class CircularDisk
        {

        /// <summary>
        /// Create CircularDisk through given three points.
        /// </summary>
        /// <param name="pointA"></param>
        /// <param name="pointB"></param>
        /// <param name="pointC"></param>
        /// <param name="factory"></param>
        /// <returns></returns>
        public static Bentley.Geometry.Common.ICircularDisk
        FromThreePoints
            (
            DPoint3d pointA,
            DPoint3d pointB,
            DPoint3d pointC,
            AbstractFactory factory
            )
            {
            DEllipse3d ellipse = DEllipse3d.UnitCircle;
            if (factory == null)
                factory = Factory.DefaultFactory;
            // Collinear or coincident points give null, as for the arc.
            if (ellipse.InitCircularArcFromStartMiddleEnd (ref pointA, ref pointB, ref pointC))
                {
                IPlacement placement = PlacementZX.FromOriginXY (ellipse.Center, ellipse.Vector0, ellipse.Vector90);
                // Only the radius is passed; the sweep of the fitted arc is not used for a disk.
                return factory.NewCircularDisk (placement, ellipse.Vector0.Magnitude);
                }
            return null;
            }
        }
    }
