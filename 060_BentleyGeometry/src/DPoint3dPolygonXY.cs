using System;
using System.ComponentModel;

namespace Bentley.Geometry
{
    /// <summary>
    /// Methods to process closed (and "closable") polygons where xy-plane calculations are used.
    /// (That is, the polygons are described with 3d points and any "in plane" decisions are made by
    /// dropping z coordinates and just using x and y.)
    /// </summary>
    [Serializable]
    [Description("static methods with calculations on XY plane polygons defined by DPoint3d[] arrays")]
    public static class DPoint3dPolygonXY
    {
        /// <summary>
        /// Compute the area of the projection to the xy plane.
        /// </summary>
        [Description("Return xy area")]
        public static double Area(DPoint3d[] Points)
        {
            // This is the fan triangulation from Points[0]. Counterclockwise order gives a
            // positive area. Points must hold at least one element.
            double sum = 0;
            int count = Points.Length;
            DPoint3d Point0 = Points[0];
            for (int i = 2; i < count; i++)
                sum += Point0.CrossProductToPointsXY(ref Points[i - 1], ref Points[i]);
            return sum * 0.5;
        }

        /// <summary>
        /// Test of the xy (viewport) coordinates of a point is inside a polygon.
        /// Coordinate values indicate inside, outside, or On (within a tolerance "tol" of the polygon)
        /// </summary>
        /// <param name="Points">Polygon vertices </param>
        /// <param name="xx">x coordinate </param>
        /// <param name="yy">Y Coordinate</param>
        /// <param name="tol">Tolerance for on-edge decisions</param>
        [Description("Test if a point is OUT, ON, or IN the xy projection of a polygon.  Indicate by 0,1,2 return value.")]
        public static int Classify(
        [Description("Polgon vertices")]DPoint3d[] Points,
        [Description("x coordinate")] double xx,
        [Description("y coordinate")]double yy,
        [Description("Tolerance for on-edge decisions")] double tol
        )
        {
            int iA, iB;
            double fA, fB;
            bool isStartOnLine, isEndOnLine;

            // Crossings that straddle a vertical ray without coincidences:
            int numMinusToPlus = 0;
            int numPlusToMinus = 0;
            int nPnts = Points.Length;

            // A negative tolerance is clamped to 0, so every "on" test becomes an exact
            // comparison.
            if (tol < 0.0)
                tol = 0.0;

            // Fewer than 3 points cannot enclose area, so the point is always reported OUT (0).
            if (nPnts <= 2)
                return 0;

            // The walk starts with the closing edge from the last point to the first, so the
            // polygon needs no repeated closure point.
            iA = nPnts - 1;
            fA = Points[iA].y - yy;
            isStartOnLine = (Math.Abs(fA) <= tol);
            for (iB = 0; iB < nPnts; iB++)
            {
                fB = Points[iB].y - yy;
                isEndOnLine = (Math.Abs(fB) <= tol);
                // A vertex lying on the horizontal line is counted only when the previous vertex
                // is above it. The matching case for the next edge is handled below, so a touching
                // vertex is not counted twice.
                if (isEndOnLine)
                {
                    double u = Points[iA].x - xx;
                    double v = Points[iB].x - xx;
                    if (Math.Abs(v) <= tol)
                        return 1;   // vertex on line
                    if (isStartOnLine)
                    {
                        if (Math.Abs(u) <= tol)
                            return 1;   // collapsed segment on line
                        if (u * v < 0.0)
                            return 1;   // segment on line
                    }
                    else if (fA > 0.0)
                    {
                        // a + case 
                        IntUtils.SelectAndIncrementCounter(v, ref numMinusToPlus, ref numPlusToMinus);
                    }
                }
                else if (isStartOnLine)
                {
                    double u = Points[iA].x - xx;
                    // b case.  If prior was +, collapse to + case . . 
                    if (fB > 0.0)
                        IntUtils.SelectAndIncrementCounter(u, ref numMinusToPlus, ref numPlusToMinus);
                }
                else if (fA * fB < 0.0)
                {
                    // Possible proper crossing.
                    double a = -fA / (fB - fA);        // SIGNED area ratio for triangle
                    double u = Points[iA].x + a * (Points[iB].x - Points[iA].x) - xx;
                    if (Math.Abs(u) <= tol)
                        return 1;

                    IntUtils.SelectAndIncrementCounter(u, ref numMinusToPlus, ref numPlusToMinus);
                }

                iA = iB;
                isStartOnLine = isEndOnLine;
                fA = fB;
            }
            // The point is reported IN only when both counters are odd; otherwise it is OUT.
            if ((numMinusToPlus & 1) == 0 || (numPlusToMinus & 1) == 0)
                return 0;
            return 2;
        }

        /// <summary>
        /// Test of the xy (viewport) coordinates of a point is inside a polygon.
        /// Coordinate values indicate inside, outside, or On (within a tolerance "tol" of the polygon)
        /// </summary>
        /// <param name="Points">Polgon vertices </param>
        /// <param name="xyz">Point</param>
        /// <param name="tol">Tolerance for on-edge decisions</param>
        [Description("Test if a point is OUT, ON, or IN the xy projection of a polygon.  Indicate by 0,1,2 return value.")]
        static public int Classify(
                [Description("Polgon vertices")]DPoint3d[] Points,
                [Description("Test point")] ref DPoint3d xyz,
                [Description("Tolerance for on-edge decisions")] double tol
                )
        {
            return Classify(Points, xyz.x, xyz.y, tol);
        }

        /// <summary>
        /// Compute the centroid of the polygon in xy plane.
        /// The returned z is interpolated within the plane of the polygon.
        ///  </summary>
        /// <param name="Points"></param>
        /// <param name="CentroidXY">output: Centroid in plane .. with xyz coordinates</param>
        /// <param name="Area">output area</param>
        /// <returns></returns>
        [Description("Compute xy centroid.  Return false if zero area.")]
        static public bool Centroid(DPoint3d[] Points, out DPoint3d CentroidXY, [Description("Area of projection to xy plane.")] out double Area)
        {
            bool boolstat = false;
            double areaSum = 0.0;
            double a;
            DVector3d sum = DVector3d.Zero;
            DVector3d v1 = DVector3d.Zero;
            DVector3d v2 = DVector3d.Zero;

            int n = Points.Length;
            // At least 2 points are needed before Points[1] is read.
            DPoint3d point0 = Points[0];
            CentroidXY = point0;
            Area = 0.0;
            v1.DifferenceOf(ref Points[1], ref point0);
            for (int i = 2; i < n; i++)
            {
                v2.DifferenceOf(ref Points[i], ref point0);
                // a is twice the signed area of triangle (p0, p[i-1], p[i]); each triangle
                // centroid is p0 + (v1+v2)/3, hence the divide by 6*Area later.
                areaSum += a = v1.CrossProductXY(ref v2);
                sum.SumOf(ref sum, ref v1, a, ref v2, a);
                v1 = v2;
            }
            Area = areaSum * 0.5;
            // A zero area makes the division fail. The method then returns false with CentroidXY =
            // Points[0] and Area = 0.
            if (Geometry.SafeDivideInPlace(ref sum.x, ref sum.y, ref sum.z, 6.0 * Area))
            {
                CentroidXY.SumOf(ref point0, ref sum);
                boolstat = true;
            }
            else
            {
                boolstat = false;
                Area = 0.0;
                CentroidXY = point0;
            }
            return boolstat;
        }
    }
}
