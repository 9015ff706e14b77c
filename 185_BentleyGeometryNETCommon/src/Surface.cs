/*
 * Static entry points for XY point classification and signed area of surfaces. TryInOutXY runs a
 * ScanLine from the point and reports failure when it cannot decide. TrySignedAreaXY dispatches on
 * runtime type to a polygon, curve chain or patch, measuring each loop with a fresh
 * LoopPropertySummations. For a patch it sums the outer loop and holes and checks that holes run
 * opposite to the outer loop.
 */
namespace Bentley.GeometryNET.Common
{
    public static class Surface
    {
        /// <summary>
        /// * Test a point for inside or outside a surface.
        /// </summary> 
        public static bool TryInOutXY (ISurface surface, DPoint3d spacePoint, out InOnOut classification)
        {
            ScanLine scanLine = new ScanLine(spacePoint);   // CTOR for ScanLine structure with data members set.
            classification = scanLine.Classify (surface);
            // Unknown results from a null or unsupported surface, from all twenty tried slopes
            // meeting a vertex or an unsupported curve, or from the final analysis finding too few
            // vertices or unequal crossing parity.
            return (classification != InOnOut.Unknown);
        }

        public static bool TrySignedAreaXY (ISurface surface, out double area, out double perimeter)
        {
            area = 0.0;
            perimeter = 0.0;
            if (null == surface)
                return false;

            IPolygon polygon = surface as IPolygon;
            ICurveChain chain = null;
            ISurfacePatch patch = null;
        
            // The type tests run in this order, so an object implementing more than one interface
            // is handled as the first that matches.
            if (null != polygon)
            return Surface.TrySignedAreaXY (polygon, out area, out perimeter);

            if (null != (chain = surface as ICurveChain))
                return Surface.TrySignedAreaXY (chain, out area, out perimeter);
        
            if (null != (patch = surface as ISurfacePatch))
                {
                double outerArea, outerPerimeter;
                double totalArea = 0.0;
                double totalPerimeter = 0.0;
                int numPositive = 0;
                int numNegative = 0;
                int numBad = 0;
                if (Surface.TrySignedAreaXY (patch.GetExteriorLoop(), out outerArea, out outerPerimeter))
                    {
                    totalArea += outerArea;
                    totalPerimeter += outerPerimeter;                   
                    }
                else
                    numBad++;

                // Hole areas are added with their own signs, so holes wound opposite to the outer
                // loop shrink the magnitude of the total.
                double holeArea, holePerimeter;
                foreach (ICurveChain board in patch.HoleLoops())
                    {
                    if (Surface.TrySignedAreaXY (board, out holeArea, out holePerimeter))
                        {
                        totalArea += holeArea;
                        totalPerimeter += holePerimeter;
                        if (holeArea > 0.0)
                            numPositive++;
                        else
                            numNegative++;
                        }
                    else
                        numBad++;
                    }
                // A null outer loop leaves outerArea at 0, which takes the else branch. Example:
                // outer +10 with holes -2 and -3 gives area 5 and success; a hole of +2 instead
                // marks the result bad.
                if (outerArea > 0.0)
                    {
                    if (numPositive != 0)
                        numBad++;
                    }
                else
                    {
                    if (numNegative != 0)
                        numBad++;
                    }

                area = totalArea;
                perimeter = totalPerimeter;
                return numBad == 0;
                }
            return false;
        }


        public static bool TrySignedAreaXY (IPolygon polygon, out double area, out double perimeter)
        {
            area = 0.0;
            perimeter = 0.0;
            if (null == polygon)
                return false;

            LoopPropertySummations summations = new LoopPropertySummations ();
            foreach (DPoint3d p in polygon.PointsWithClosure())
                summations.AnnouncePoint(p, true);

            summations.EndLoop(out area, out perimeter);

            return true;
        }  


        public static bool TrySignedAreaXY (ICurveChain chain, out double area, out double perimeter)
        {
            area = 0.0;
            perimeter = 0.0;
            if (null == chain)
                return false;

            LoopPropertySummations summations = new LoopPropertySummations ();
            int errorCount = 0;
            foreach (ICurve curve in chain.Curves())
                {
                ILineSegment  lineSegment;
                ILineString lineString;
                ICircularArc circularArc;
                IEllipticArc ellipticArc;
                if (null != (lineSegment = curve as ILineSegment))
                    summations.AccumulateUnderLineSegment(lineSegment);
                else if (null != (lineString = curve as ILineString))
                    summations.AccumulateUnderLineString(lineString);
                else if (null != (circularArc = curve as ICircularArc))
                    summations.AccumulateUnderCircularArc(circularArc);
                else if (null != (ellipticArc = curve as IEllipticArc))
                    summations.AccumulateUnderEllipticArc(ellipticArc);
                else
                    errorCount++;
                }
            // Unsupported curve types are skipped and only counted. Area and perimeter still come
            // back, but the call then reports false.
            summations.EndLoop(out area, out perimeter);

            return errorCount == 0;
        }
    }
}
