using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace Bentley.Geometry
{
    /// <summary>
    /// Methods to process closed (and "closable") polygons where xy-plane calculations are used.
    /// (That is, the polygons are described with 3d points and any "in plane" decisions are made by
    /// dropping z coordinates and just using x and y.)
    /// </summary>
    /// <remarks>
    /// In this context, closed polygons may have redundant "neighbor duplicate points".  Hence area calculations use only a single cross product.
    /// </remarks>
    [Serializable]
    [Description("static methods with calculations on XYZ polygons defined by DPoint3d[] arrays")]
    public static class DPoint3dPolygon
    {
        /// <summary>
        /// Return vector of areas on planes perpendicular to respective axes.  For planar polygon, this vector is  perpendicular to the polygon plane.
        /// </summary>
        [Description("Return vector of areas on planes perpendicular to respective axes.  For planar polygon, this vector is  perpendicular to the polygon plane.")]
        public static DVector3d ProjectedAreaVector(DPoint3d[] Points)
        {
            int n = Points.Length;
            DPoint3d point0 = Points[0];
            DVector3d sum = DVector3d.Zero;
            DVector3d vector = DVector3d.Zero;
            for (int i = 2; i < n; i++)
            {
                vector.CrossProductToPoints(ref point0, ref Points[i - 1], ref Points[i]);
                sum.AddInPlace(ref vector);
            }
            sum.ScaleInPlace(0.5);
            return sum;
        }
        /// <summary>
        ///  Compute a centroid that is sure to be ON the plane or facet (even for a concave facet)
        ///  <para>
        ///  The 3x3 matrix of vector products looks like
        ///  <code>
        ///<para>
        /// a0 a1 a2
        ///</para>
        ///<para>
        /// b0 b1 b2
        ///</para>
        ///<para>
        /// c0 c1 c2
        ///</para>
        ///</code>
        /// </para>
        /// </summary>
        /// <param name="Points"></param>
        /// <param name="CentroidXYZ"></param>
        /// <param name="UnitNormal"></param>
        /// <param name="Area"></param>
        /// <returns>true if the area is nonzero.</returns>
        [Description("Compute xyz centroid.  Return false if zero area.")]
        public static bool Centroid(DPoint3d[] Points,
            out DPoint3d CentroidXYZ,
            out DVector3d UnitNormal,
            [Description("Area.   Not meaningful for non-planar points")] out double Area)
        {
            bool boolstat = false;
            DVector3d unnormalized = DVector3d.Zero;
            DVector3d quadraticProducts = DVector3d.Zero;
            DVector3d v0 = DVector3d.Zero;
            DVector3d v1 = DVector3d.Zero;
            DVector3d v2 = DVector3d.Zero;
            UnitNormal = DVector3d.UnitZ;
            int n = Points.Length;
            DVector3d sum = DVector3d.Zero;
            DVector3d sumcx = DVector3d.Zero;
            DVector3d sumcy = DVector3d.Zero;
            DPoint3d point0 = Points[0];
            // Points needs at least 2 entries. The fan is taken from Points[0], and repeated
            // neighbor points add zero cross products.
            v0.DifferenceOf(ref Points[1], ref point0);
            for (int i = 2; i < n; i++)
            {
                v1.DifferenceOf(ref Points[i], ref point0);
                v2.SumOf(ref v0, ref v1);
                quadraticProducts.CrossProduct(ref v0, ref v1);
                unnormalized.AddInPlace(ref quadraticProducts);
                // Each triangle's contribution is weighted by one component of its area vector.
                // The component chosen later keeps the result on the plane even for a concave
                // facet.
                sum.SumOf(ref sum, ref v2, quadraticProducts.z);
                sumcx.SumOf(ref sumcx, ref v2, quadraticProducts.x);
                sumcy.SumOf(ref sumcy, ref v2, quadraticProducts.y);
                v0 = v1;
            }
            int maxAbsCoordinateIndex;
            double maxAbsCoordinate = unnormalized.MaxAbs(out maxAbsCoordinateIndex);
            maxAbsCoordinate = maxAbsCoordinateIndex == 0 ? unnormalized.x : maxAbsCoordinateIndex == 1 ? unnormalized.y : unnormalized.z;
            DVector3d denominatorVector = sumcx;
            // The dominant normal component is used as weight and denominator, which avoids
            // dividing by a near-zero component.
            if (maxAbsCoordinateIndex == 1)
                denominatorVector = sumcy;
            else if (maxAbsCoordinateIndex == 2)
                denominatorVector = sum;
            UnitNormal = unnormalized;
            double areaFactor = UnitNormal.NormalizeInPlace();
            double f;
            // On a degenerate (zero-area) facet f is 0, so the centroid falls back to Points[0]
            // and the method returns false.
            boolstat = Geometry.SafeDivide(out f, 1.0, maxAbsCoordinate * 3.0, 0.0);
            CentroidXYZ = DPoint3d.FromSumOf(ref point0, ref denominatorVector, f);
            Area = areaFactor * 0.5;
            return boolstat;
        }
        /// <summary>
        /// Compute the intersection ray of the planes of two polygons.
        ///        Intersect with the intersecton ray. 
        ///        Convert from ray parameter to intervals of parameters where in the sweep of the polygon.
        ///        intersect the intervals.
        /// </summary>
        /// <param name="polygonA"></param>
        /// <param name="polygonB"></param>
        /// <param name="coincidentEdgeTolerance"></param>
        /// <param name="intersectionRay"></param>
        /// <param name="parameterList"></param>
        /// <returns></returns>
        public static bool PolygonPolygonTransverseIntersection(DPoint3d[] polygonA, DPoint3d[] polygonB, double coincidentEdgeTolerance,
            out DRay3d intersectionRay, IList<double> parameterList)
        {
            intersectionRay = new DRay3d();
            DVector3d unitNormalA, unitNormalB;
            DPoint3d centroidA, centroidB;
            double areaA, areaB;
            bool haveIntersection = false;
            if (
                Centroid(polygonA, out centroidA, out unitNormalA, out areaA)
                && Centroid(polygonB, out centroidB, out unitNormalB, out areaB)
            )
            {
                // The planes pass through the first vertex, not the centroid; for nonplanar input
                // the two choices differ.
                DPlane3d planeA = new DPlane3d(ref polygonA[0], ref unitNormalA);
                DPlane3d planeB = new DPlane3d(ref polygonB[0], ref unitNormalB);
                if (DPlane3d.Intersect(ref planeA, ref planeB, out intersectionRay))
                {
                    var aParams = new List<double>();
                    var bParams = new List<double>();
                    if (RayIntersectSweptPolygon(ref intersectionRay, polygonA, ref unitNormalA, coincidentEdgeTolerance, aParams)
                        && RayIntersectSweptPolygon(ref intersectionRay, polygonB, ref unitNormalB, coincidentEdgeTolerance, bParams)
                        )
                    {
                        // Ray parameters are kept only where the ray lies within both polygons.
                        // Regularize then removes slivers below the data-scaled tolerance.
                        ParameterIntervals.Intersect(aParams, bParams, parameterList);
                        ParameterIntervals.Regularize(parameterList);
                        haveIntersection = true;
                    }
                }
            }

            return haveIntersection;
        }
        private class CrossingManager
        {
            DPoint3d m_rayOrigin;
            DVector3d m_vector;
            List<double> m_sortParams;
            double m_coincidentEdgeTolerance;
            IList<DInterval1d> m_coincidentIntervals;

            public CrossingManager(ref DRay3d ray, double coincidentEdgeTolerance)
            {
                m_rayOrigin = ray.Origin;
                m_vector = ray.Direction;
                double magnitudeSquared = m_vector.DotProduct(ref m_vector);
                // Dividing by the squared length makes SortCoordinate return the true ray
                // parameter. E.g. with direction (2,0,0), a point at x=4 gives 8/4 = 2.
                if (magnitudeSquared != 0.0)
                    m_vector.ScaleInPlace(1.0 / magnitudeSquared);  // don't use Normalize method -- it might be billions of units ! 

                m_sortParams = new List<double>();
                m_coincidentEdgeTolerance = coincidentEdgeTolerance;
            }

            public double SortCoordinate(ref DPoint3d xyz)
            {
                return m_vector.DotVectorToTarget(ref m_rayOrigin, ref xyz);
            }


            public void RecordCrossing(ref DPoint3d xyz)
            {
                m_sortParams.Add(SortCoordinate(ref xyz));
            }

            public void CheckCoincidentEdge(double h0, double h1, ref DPoint3d point0, ref DPoint3d point1)
            {
                // An edge is coincident only when both ends lie within tolerance of the ray line.
                // Its span becomes an interval that is merged with the crossings.
                if (Math.Abs(h0) <= m_coincidentEdgeTolerance && Math.Abs(h1) <= m_coincidentEdgeTolerance)
                {
                    var interval = new DInterval1d(SortCoordinate(ref point0), SortCoordinate(ref point1));
                    if (m_coincidentIntervals == null)
                    {
                        m_coincidentIntervals = new List<DInterval1d>();
                    }
                    m_coincidentIntervals.Add(interval);
                }
            }
            public void MergeAndSort(IList<double> resultList)
            {
                // The crossings, sorted, pair up as entry/exit intervals. The union then fills in
                // coincident edge spans.
                m_sortParams.Sort();
                if (m_coincidentIntervals != null)
                {
                    List<double> coincidentList = new List<double>();
                    List<double> crossingList = new List<double>();
                    ParameterIntervals.SortAndSimplify(m_coincidentIntervals);
                    ParameterIntervals.CopyTo(m_coincidentIntervals, coincidentList);

                    crossingList.AddRange(m_sortParams);
                    ParameterIntervals.Union(coincidentList, crossingList, m_sortParams);
                }
                resultList.Clear();
                for (int i = 0; i < m_sortParams.Count; i++)
                    resultList.Add(m_sortParams[i]);
            }
        }
        /// <summary>
        /// Find crossings with a polygon that is being swept by a ray in space.
        /// A point is "on" if it has a stab with polygon.
        /// </summary>
        /// <param name="ray"></param>
        /// <param name="polygonPoints"></param>
        /// <param name="sweepDirection"></param>
        /// <param name="coincidentEdgeTolerance"></param>
        /// <param name="parameterList"></param>
        /// <returns></returns>
        public static bool RayIntersectSweptPolygon(ref DRay3d ray, DPoint3d[] polygonPoints, ref DVector3d sweepDirection, double coincidentEdgeTolerance, IList<double> parameterList)
        {
            parameterList.Clear();
            CrossingManager manager = new CrossingManager(ref ray, coincidentEdgeTolerance);
            DPoint3d rayOrigin = ray.Origin;
            DVector3d rayVector = ray.Direction;
            // find the coordinate that is transverse to both ray vector and sweep direction . . 
            DVector3d transverse = DVector3d.FromCrossProduct(ref rayVector, ref sweepDirection);
            transverse.NormalizeInPlace();
            // The transverse direction is normalized before this check, which only rejects
            // polygons with fewer than 3 points.
            if (polygonPoints.Length < 3)
                return false;   // should have been eliminated in interface checks ...

            // A ray parallel to the sweep gives no transverse direction, so false is returned and
            // parameterList stays empty.
            if (rayVector.IsParallelOrOppositeTo(ref sweepDirection))
                return false;   // ignore error

            int n = polygonPoints.Length;
            double x0 = transverse.DotVectorToTarget(ref rayOrigin, ref polygonPoints[n - 1]);
            int i0 = n - 1, i1;

            // test edgeCoincidence
            int numCoincident = 0;
            DPoint3d P = DPoint3d.Zero;
            double x1 = 0.0;
            for (i1 = 0; i1 < n; i1++)
            {
                x1 = transverse.DotVectorToTarget(ref rayOrigin, ref polygonPoints[i1]);
                manager.CheckCoincidentEdge(x0, x1, ref polygonPoints[i0], ref polygonPoints[i1]);
                double product = x0 * x1;
                // Only count interior traversals to prevent double counting at exact vertex ---
                // (and ignore extrapolatons entirely)
                if (product <= 0.0)
                {
                    if (product < 0.0)
                    {
                        double a = -x0 / (x1 - x0);         // SIGNED area ratio for triangle
                        P.Interpolate(ref polygonPoints[i0],
                                                    a, ref polygonPoints[i1]);
                        manager.RecordCrossing(ref P);
                    }
                    else if (x1 > 0.0)
                    {
                        // A vertex on the ray counts as a crossing.
                        manager.RecordCrossing(ref polygonPoints[i0]);
                    }
                    else if (x0 > 0.0)
                    {
                        manager.RecordCrossing(ref polygonPoints[i1]);
                    }
                    else
                        numCoincident++;
                }
                i0 = i1;
                x0 = x1;
            }
            manager.MergeAndSort(parameterList);
            return true;
        }
        /// <summary>
        /// Test if a ray strikes a polygon.  
        /// </summary>
        /// <param name="Points"></param>
        /// <param name="ray"></param>
        /// <param name="rayParameter"></param>
        /// <param name="UnitNormal"></param>
        /// <returns></returns>
        [Description("Test if a ray strikes a polygon. ")]
        public static bool RayStrikesPolygon(
        [Description("Polgon vertices")]DPoint3d[] Points,
        [Description("Ray to test")] ref DRay3d ray,
        [Description("Ray parameter where plane is struck.")] out double rayParameter,
        [Description("Plane normal. Oriented for counterclockwise boundary.")] out DVector3d UnitNormal
        )
        {

            int i0;
            int n = Points.Length;
            DVector3d vectorW = ray.Direction;
            DPoint3d rayOrigin = ray.Origin;
            DPoint3d point0 = Points[0];
            DVector3d quadraticProducts = DVector3d.Zero;
            DVector3d vectorV0 = new DVector3d(ref point0, ref rayOrigin);
            double tol = Geometry.TightRelTol;
            DVector3d vectorV1 = new DVector3d(ref point0, ref Points[1]);
            DVector3d vectorV2 = DVector3d.Zero;
            DVector3d cWV0 = DVector3d.FromCrossProduct(ref vectorW, ref vectorV0);
            DVector3d crossProduct = DVector3d.FromCrossProduct(ref vectorV1, ref vectorV2);
            double h0 = 0.0, h1 = 0.0;
            double hw = 0.0;
            double q0 = 0.0;
            int i1 = 0;

            int numPlus = 0;
            int numMinus = 0;
            rayParameter = 0.0;
            UnitNormal = DVector3d.Zero;
            // The polygon is fanned into triangles from Points[0], and the ray is tested against
            // each triangle by signed barycentric volumes.
            for (i0 = 2; i0 < n; i0++)
            {
                vectorV2.DifferenceOf(ref Points[i0], ref point0);
                crossProduct.CrossProduct(ref vectorV1, ref vectorV2);
                quadraticProducts.AddInPlace(ref crossProduct);
                hw = crossProduct.DotProduct(ref vectorW);
                h0 = vectorV2.DotProduct(ref cWV0);
                bool crossesTriangle = false;
                // hw == 0 means the ray is parallel to this triangle, so the triangle is skipped.
                if (hw != 0.0)
                {
                    if (hw > 0.0)
                    {
                        if (h0 >= 0)
                        {
                            h1 = -vectorV1.DotProduct(ref cWV0);
                            if (h1 >= 0.0 && (h0 + h1) <= hw)
                                crossesTriangle = true;
                        }
                    }
                    else
                    {
                        if (h0 <= 0.0)
                        {
                            h1 = -vectorV1.DotProduct(ref cWV0);
                            if (h1 <= 0.0 && (h0 + h1) >= hw)
                                crossesTriangle = true;
                        }
                    }
                }
                if (crossesTriangle)
                {
                    q0 = crossProduct.DotProduct(ref vectorV0);

                    double barycentric = h0 / hw;
                    double barycentricV1 = h1 / hw;
                    double t = -q0 / hw;
                    rayParameter = t;
                    // A hit on the edge shared with the previous triangle, seen with the same
                    // orientation, is not counted again.
                    if (i1 == 0 || !(i1 * hw > 0.0) || !(Math.Abs(barycentricV1) < tol))
                    {
                        if (hw > 0.0)
                            numPlus++;
                        else
                            numMinus++;
                    }


                    i1 = 0;
                    if (Math.Abs(barycentric) < tol)
                        i1 = hw > 0.0 ? 1 : -1;
                }
                else
                {
                    i1 = 0;
                }
                vectorV1 = vectorV2;
            }
            // The sign comes from orientation, so triangles of a folded fan cancel; an odd net
            // count means the polygon was struck.
            int numCrossings = numPlus - numMinus;

            // The normal follows the total area vector, so it points along the counterclockwise
            // side.
            UnitNormal.Normalize(ref quadraticProducts);

            bool boolstat = (numPlus + numMinus > 0) && ((numCrossings & 1) != 0);
            return boolstat;


        }


        /// <summary>
        /// Test of the xy (viewport) coordinates of a point is inside a polygon.
        /// Coordinate values indicate inside, outside, or On (within a tolerance "tol" of the polygon)
        /// </summary>
        /// <param name="WorldToLocal">transformation to be applied to both the polygon and the test point.</param>
        /// <param name="Points">Polgon vertices </param>
        /// <param name="TestPoint">x and y used</param>
        /// <param name="tol">Tolerance for on-edge decisions</param>
        [Description("Test if a point is OUT, ON, or IN the xy projection of a transformed polygon.  Indicate by 0,1,2 return value.")]
        public static int ClassifyXYAfterTransform(
                [Description("Transformation to be applied to both the polygon and the test point.")] ref DTransform3d WorldToLocal,
                [Description("Polgon vertices")]DPoint3d[] Points,
                [Description("Point to test")] ref DPoint3d TestPoint,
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
            // Only the local x and y of the transformed test point are used; local z is ignored.
            double u0 = WorldToLocal.MultiplyX(TestPoint.x, TestPoint.y, TestPoint.z, 1.0);
            double v0 = WorldToLocal.MultiplyY(TestPoint.x, TestPoint.y, TestPoint.z, 1.0);
            if (tol < 0.0)
                tol = 0.0;

            if (nPnts <= 2)
                return 0;

            iA = nPnts - 1;
            fA = WorldToLocal.MultiplyY(ref Points[iA]) - v0;
            isStartOnLine = (Math.Abs(fA) <= tol);
            for (iB = 0; iB < nPnts; iB++)
            {
                fB = WorldToLocal.MultiplyY(ref Points[iB]) - v0;
                isEndOnLine = (Math.Abs(fB) <= tol);
                if (isEndOnLine)
                {
                    double u = WorldToLocal.MultiplyX(ref Points[iA]) - u0;
                    double v = WorldToLocal.MultiplyX(ref Points[iB]) - u0;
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
                    double u = WorldToLocal.MultiplyX(ref Points[iA]) - u0;
                    // b case.  If prior was +, collapse to + case . . 
                    if (fB > 0.0)
                        IntUtils.SelectAndIncrementCounter(u, ref numMinusToPlus, ref numPlusToMinus);
                }
                else if (fA * fB < 0.0)
                {
                    // Possible proper crossing.
                    double a = -fA / (fB - fA);        // SIGNED area ratio for triangle
                    double vA = WorldToLocal.MultiplyX(ref Points[iA]) - u0;
                    double vB = WorldToLocal.MultiplyX(ref Points[iB]) - u0;
                    double u = vA + a * (vB - vA);
                    if (Math.Abs(u) <= tol)
                        return 1;

                    IntUtils.SelectAndIncrementCounter(u, ref numMinusToPlus, ref numPlusToMinus);
                }

                iA = iB;
                isStartOnLine = isEndOnLine;
                fA = fB;
            }
            // As in the untransformed Classify, the result is IN only when both counters are odd.
            if ((numMinusToPlus & 1) == 0 || (numPlusToMinus & 1) == 0)
                return 0;
            return 2;
        }



    }
}
