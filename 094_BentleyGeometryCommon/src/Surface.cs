namespace Bentley.Geometry.Common
{
    public static class Surface
    {
        // Classify a query point.
        public static bool TryInOutXY (ISurface surface, DPoint3d spacePoint, out InOnOut classification)
        {
            // The scanner is a struct held in a local, so each call starts from fresh counts.
            ScanLine scanner = new ScanLine (spacePoint);
            classification = scanner.Classify (surface);
            // Unknown means the scan could not settle, for example vertices kept landing on the
            // scan line, or the surface was neither a polygon nor a patch.
            return classification != InOnOut.Unknown;
            }

        /// <summary>
        /// Compute xy area and xy perimeter of a surface.
        /// </summary>
        /// <param name="surface">Input surface</param>
        /// <param name="area">Output area</param>
        /// <param name="perimeter">Output perimeter</param>
        /// <returns>True if area and perimeter computed, false  if surface not a polygon.</returns>
        public static bool TrySignedAreaXY(ISurface surface, out double area, out double perimeter)
            {
            LoopPropertySummations loopSums;
            loopSums = new LoopPropertySummations();
            area = 0.0;
            perimeter = 0.0;
            if (null == surface)
                {
                return false;
                }
            // If we have a polygon, we can summararize the area calculations along the way.
            IPolygon polygon = surface as IPolygon;

            if (polygon != null)
                {
                int pointIndex = 0;
                DPoint3d point0 = DPoint3d.Zero;
                DPoint3d point1 = DPoint3d.Zero;

                // PointsWithClosure repeats the start point, so the last segment closes the loop
                // before EndLoop runs.
                foreach (DPoint3d xyz in ((IPolygonTraversal)polygon).PointsWithClosure())
                    {
                    point1 = xyz;
                    // The first point only seeds point0; segments begin at the second point.
                    if (pointIndex++ > 0)
                        {
                        loopSums.AccumulateUnderSegment (ref point0, ref point1);
                        }
                    point0 = point1;
                    }
                // Any remaining closing contribution back to the first recorded point is added
                // here.
                loopSums.EndLoop();
                area = loopSums.Area;
                perimeter = loopSums.Perimeter;
                return true;
                }
            // General Surface: No computation.
            return false;
            }

        }
    }
