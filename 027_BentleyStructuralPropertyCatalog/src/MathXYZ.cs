using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Geometry helpers over Point2D. Despite the name, Point2D carries a Z coordinate, and many
    /// routines here work in 3D.
    /// </summary>
    public static class MathXYZ
    {
        #region Private Functions

        /// <summary>
        /// This function swaps two Point2D
        /// </summary>
        /// <param name="Point1">Refference to Point2D 1.</param>
        /// <param name="Point2">Refference to Point2D 2.</param>
        private static void Swap(ref Point2D Point1, ref Point2D Point2)
        {
            Point2D PointTemp = Point1;

            Point1 = Point2;
            Point2 = PointTemp;
        }

        /// <summary>
        /// This function calculates whether a point2D is inside a Plane XY, composed of points (CAxis).
        /// </summary>
        /// <param name="Point">Point2D to be checked.</param>
        /// <param name="PlaneVertexes">Plane composed of CAxis.</param>
        /// <returns>True or False.</returns>
        private static bool PointInPoligonPlaneXY(Point2D Point, Point2D[] PlaneVertexes)
        {
            return PointInPoligonPlaneXY(Point, PlaneVertexes, MathEx.ZERO);
        }

        /// <summary>
        /// This function calculates whether a point2D is inside a Plane XY, composed of points.
        /// </summary>
        /// <param name="Point">A point2D to be checked.</param>
        /// <param name="PlaneVertexes">Plane composed of Point2Ds.</param>
        /// <param name="Tolerance">Tolerance</param>
        /// <returns>True or False</returns>
        private static bool PointInPoligonPlaneXY(Point2D Point, Point2D[] PlaneVertexes, double Tolerance)
        {
            int nIndice_i;
            double dProduct1;
            double dProduct2;

            // Only points and polygons lying in the plane Z = 0 are accepted; anything off that
            // plane is reported as outside.
            if (Math.Abs(Point.Z) > Tolerance)
                return false;

            // The centroid is used as a reference interior point. This assumes a convex polygon,
            // because a concave polygon's centroid can lie outside it.
            Point2D dGravityCenter = GravityCenter(PlaneVertexes);

            if (Math.Abs(dGravityCenter.Z) > Tolerance)
                return false;

            for (int i = 0; i < PlaneVertexes.Length; i++)
            {

                if (i < PlaneVertexes.Length - 1)
                    nIndice_i = i + 1;
                else
                    nIndice_i = 0;

                // A point that coincides with a vertex stops the edge scan, so the remaining edges
                // are not checked and the point counts as inside.
                if (PlaneVertexes[i] == Point)
                    break;

                // dProduct1 and dProduct2 are 2D cross products that give the side of edge i on
                // which the centroid and the point lie.
                dProduct1 = (dGravityCenter.Y - PlaneVertexes[i].Y)
                                * (PlaneVertexes[nIndice_i].X - PlaneVertexes[i].X)
                                    - (PlaneVertexes[nIndice_i].Y - PlaneVertexes[i].Y)
                                        * (dGravityCenter.X - PlaneVertexes[i].X);

                dProduct2 = (Point.Y - PlaneVertexes[i].Y)
                                * (PlaneVertexes[nIndice_i].X - PlaneVertexes[i].X)
                                    - (PlaneVertexes[nIndice_i].Y - PlaneVertexes[i].Y)
                                        * (Point.X - PlaneVertexes[i].X);

                // A point lying on an edge's line (cross product near zero) is not rejected by
                // that edge.
                if (Math.Abs(dProduct2) >= MathEx.ZERO)
                {
                    if (Math.Sign(dProduct1) != Math.Sign(dProduct2))
                        return false;
                }
            }
            return true;
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// This function calculates whether a point is between a line.
        /// </summary>
        /// <param name="Point">Point2D to be checked.</param>
        /// <param name="L1">Point2D 1 composing the Line.</param>
        /// <param name="L2">Point2D 2 composing the Line.</param>
        /// <returns>True or False.</returns>
        public static bool PointWithinLine(Point2D Point, Point2D L1, Point2D L2)
        {
            return PointWithinLine(Point, L1, L2, MathEx.ZERO);
        }

        /// <summary>
        /// This function calculates whether a point is between a line.
        /// </summary>
        /// <param name="P">Point to be checked.</param>
        /// <param name="L1">Point 1 composing the Line.</param>
        /// <param name="L2">Point 2 composing the Line.</param>
        /// <returns>True or False.</returns>
        public static bool PointWithinLine(Point2D Point, Point2D L1, Point2D L2, double Tolerance)
        {
            Point2D PointDif1 = L1.DifferenceU(Point);
            Point2D PointDif2 = L2.DifferenceU(Point);

            double DotProductPt = PointDif1.DotBy(PointDif2);

            // A non-negative dot product means Point is outside the open span from L1 to L2 or
            // sits on an endpoint, so both endpoints are excluded.
            if (DotProductPt >= 0)
                return false;
            if (Point.DistanceToLine(L1, L2) > Tolerance)
                return false; 
            
            return true; 
        }        

        /// <summary>
        /// This function calculates whether a point is between a line.
        /// It considers also [x=0, y=0, x=d], where it is continues but not at the same x.
        /// </summary>
        /// <param name="Point">Point2D to be checked.</param>
        /// <param name="L1">Point2D 1 composing the Line.</param>
        /// <param name="L2">Point2D 2 composing the Line.</param>
        /// <param name="Radius">Radius</param>
        /// <returns>True or False.</returns>
        public static bool PointWithinCylinder(Point2D Point, Point2D L1, Point2D L2, double Radius)
        {
            CAxis LineAxis = null;

            // AxisBuilder returns null for a degenerate line, such as L1 equal to L2; that is
            // treated as not within.
            if ((LineAxis = AxisBuilder.CreateFromLine(L1, L2)) == null)
                return false;

            Point2D PointConverted = LineAxis.ToLocal(Point);

            //X > ZERO and X < Distance between Lines
            if (PointConverted.X <= MathEx.ZERO || PointConverted.X >= L1.DistanceToPoint(L2) - MathEx.ZERO)
                return false;

            // This is the radial distance from the segment axis in local Y and Z; the point may
            // exceed Radius by less than ZERO.
            if (Radius - Math.Sqrt(Math.Pow(PointConverted.Y, 2) + Math.Pow(PointConverted.Z, 2)) <= -MathEx.ZERO)
                return false;

            return true;

        }

        public static bool PointInContour(Point2D Point, Point2D[] Polygon)
        {
            return PointInContour(Point, Polygon, MathEx.ZERO);            
        }

        /// <summary>
        /// Tests whether Point lies on the boundary of the closed polygon within Tolerance; the
        /// last vertex connects back to the first.
        /// </summary>
        public static bool PointInContour(Point2D Point, Point2D[] Polygon, double Tolerance)
        {
            for (int i = 0; i < Polygon.Length; i++)
            {
                Point2D L1 = Polygon[i];
                Point2D L2;

                if (i == Polygon.Length - 1)
                    L2 = Polygon[0];
                else
                    L2 = Polygon[i + 1];

                if (Point.DistanceToPoint(L1) <= Tolerance)
                    return true;

                if (MathXYZ.PointWithinCylinder(Point, L1, L2, Tolerance))
                    return true;
            }

            return false;

        }

        /// <summary>
        /// This function calculates whether a point is inside a Line or Plane XY, composed of points (CAxis).
        /// </summary>
        /// <param name="Point">Point2D to be checked.</param>
        /// <param name="Vertexes">Vertices that compose the Line or Plane.</param>
        /// <returns>True or False.</returns>
        public static bool PointInPoligon(Point2D Point, Point2D[] Vertexes)
        {
            return PointInPoligon(Point, Vertexes, MathEx.ZERO);
        }

        /// <summary>
        /// This function calculates whether a point is inside a Line or Plane XY, composed of points (CAxis).
        /// </summary>
        /// <param name="Point">Point2D to be checked.</param>
        /// <param name="Vertexes">Vertices that compose the Line or Plane.</param>
        /// <param name="Tolerance">Tolerance.</param>
        /// <returns>True or False.</returns>
        public static bool PointInPoligon(Point2D Point, Point2D[] Vertexes, double Tolerance)
        {
            //Create an Axis with the vertices to check its coplanarites.
            if (AxisBuilder.Create(Vertexes, Tolerance, false) == null)
                return false;

            return PointInPoligonPlaneXY(Point, Vertexes, Tolerance);
        }

        /// <summary>
        /// This function calculates whether a point is inside a plane XY quad.
        /// </summary>
        /// <param name="Point">Point2D to be checked.</param>
        /// <param name="P1">First point of the quad.</param>
        /// <param name="P2">Second point of the quad.</param>
        /// <param name="P3">Third point of the quad.</param>
        /// <param name="P4">Fourth point of the quad.</param>
        /// <returns>True or False.</returns>
        public static bool PointInQuad(Point2D Point, Point2D P1, Point2D P2, Point2D P3, Point2D P4)
        {
            return PointInQuad(Point, P1, P2, P3, P4, MathEx.ZERO);
        }

        /// <summary>
        /// This function calculates whether a point is inside a plane XY quad.
        /// </summary>
        /// <param name="Point">Point2D to be checked.</param>
        /// <param name="P1">First point of the quad.</param>
        /// <param name="P2">Second point of the quad.</param>
        /// <param name="P3">Third point of the quad.</param>
        /// <param name="P4">Fourth point of the quad.</param>
        /// <param name="Tolerance">Tolerance.</param>
        /// <returns>True or False.</returns>
        public static bool PointInQuad(Point2D Point, Point2D P1, Point2D P2, Point2D P3, Point2D P4, double Tolerance)
        {
            Point2D[] PlaneVertexes = new Point2D[4];
            PlaneVertexes[0] = P1;
            PlaneVertexes[1] = P2;
            PlaneVertexes[2] = P3;
            PlaneVertexes[3] = P4;

            CAxis LocalAxis;

            //Verify if it is tridimensional.
            if ((LocalAxis = AxisBuilder.Create(P1, P2, P3, false)) == null)
                return false;

            //Verify if it is tridimensional.
            if (AxisBuilder.Create(P1, P2, P4, false) == null)
                return false;

            //Point in the Local base of the axis.
            Point2D PointGlobal = LocalAxis.ToLocal(Point);
            Point2D[] PlaneVertexesLocal = LocalAxis.ToLocal(PlaneVertexes);

            return PointInPoligonPlaneXY(PointGlobal, PlaneVertexesLocal, Tolerance);
        }

        /// <summary>
        /// This function calculates if a collection of points can be a contour, then calculates the offset of these points.
        /// </summary>
        /// <param name="Distance">Distance to offset.</param>
        /// <param name="Points">Array of Point2D that composes the polygon.</param>
        /// <returns>True or False.</returns>
        public static bool Offset(double Distance, ref Point2D[] Points)
        {
            return Offset(Distance, MathEx.ZERO, ref Points);
        }

        /// <summary>
        /// This function calculates if a collection of points can be a contour, then calculates the offset of these points.
        /// </summary>
        /// <param name="Distance">Distance to offset.</param>
        /// <param name="Tolerance">Tolerance.</param>
        /// <param name="Points">Array of Point2D that composes the polygon.</param>
        /// <returns>True or False.</returns>
        public static bool Offset(double Distance, double Tolerance, ref Point2D[] Points)
        {
            Point2D Point1;
            Point2D Point2;

            // Each edge stores two points, at indices 2i and 2i+1.
            Point2D[] TempPoints = new Point2D[2 * Points.Length];

            //If it is not a contour.
            if (Points.Length < 3)
                return false;                        
            
            // A collinear or non-planar set gives no axis and cannot be offset.
            CAxis Axis = AxisBuilder.Create(Points, Tolerance, false);

            if (Axis == null)
                return false;

            // Normalized is the polygon normal in global coordinates. It is used to build a
            // per-edge frame whose local Z points away from the edge within the plane.
            Point2D Normalized = Axis.ToGlobal(Point2D.UNITARY_Z, false);

            for (int i = 0; i < Points.Length; i++)
            {
                Point1 = Points[i];

                if (i != Points.Length - 1)
                    Point2 = Points[i + 1];
                else
                    Point2 = Points[0];

                CAxis AxisInternal = AxisBuilder.Create(Point1, Point2, Point1 + Normalized, false);

                // In the edge frame, the edge runs from the origin to (length, 0, 0), so shifting
                // local Z by Distance moves it sideways by that amount.
                Point2 = new Point2D(Point1.DistanceToPoint(Point2), 0, 0);
                Point1 = Point2D.ZERO;

                //Convert To Global.
                Point1 = AxisInternal.ToGlobal(new Point2D(Point1.X, Point1.Y, Point1.Z + Distance));
                Point2 = AxisInternal.ToGlobal(new Point2D(Point2.X, Point2.Y, Point2.Z + Distance));

                //Two Points are required to provide regular space for the upcoming points.
                TempPoints[2 * i] = Point1;
                TempPoints[2 * i + 1] = Point2;                                
            }

            Point2D Point1Line1, Point2Line1, Branch1Line2, Branch2Line2;

            for (int i = 0; i < Points.Length; i++)
            {
                Point1Line1 = TempPoints[2 * i];
                Point2Line1 = TempPoints[2 * i + 1];

                // Vertex i is the meet of edge i and the previous edge; vertex 0 wraps around to
                // the last edge.
                if (i == 0)
                {
                    Branch1Line2 = TempPoints[2 * Points.Length - 2];
                    Branch2Line2 = TempPoints[2 * Points.Length - 1];
                }
                else 
                {
                    Branch1Line2 = TempPoints[2 * (i - 1)];
                    Branch2Line2 = TempPoints[2 * (i - 1) + 1];
                }

                Point2D point;

                //2 Lines intersection.
                if (!MathXYZ.CoplanarIntersection(Point1Line1, Point2Line1, Branch1Line2, Branch2Line2, out point))
                    return false;

                Points[i] = point;
            }
                                    
            return true;
        }

        /// <summary>
        /// This function indicates whether the Points are collinear.
        /// </summary>
        /// <param name="Point1">A point 1.</param>
        /// <param name="Point2">A point 2.</param>
        /// <param name="Point3">A point 3.</param>
        /// <returns>True of False.</returns>
        public static bool Collinear(Point2D Point1, Point2D Point2, Point2D Point3)
        {
            Point2D PointResultDif = Point2.DifferenceU(Point1);
            Point2D PointToVerify = Point3.DifferenceU(Point1);

            Point2D Result = PointResultDif.CrossBy(PointToVerify);

            // Each cross-product component is checked against the absolute ZERO, so long vectors
            // need nearly exact alignment to count as collinear.
            if (Math.Abs(Result.X) < MathEx.ZERO &&
                    Math.Abs(Result.Y) < MathEx.ZERO &&
                        Math.Abs(Result.Z) < MathEx.ZERO)
                return true;
            else
                return false;            
        }        

        /// <summary>
        /// This function returns the intersection of 2 segments (Point1-P2) and (P3-P4).
        /// </summary>
        /// <param name="Point1">First Point of Segment 1.</param>
        /// <param name="Point2">Second Point of Segment 1.</param>
        /// <param name="Point3">First Point of Segment 2.</param>
        /// <param name="Point4">Second Point of Segment 2.</param>
        /// <param name="Intersection">Intersection Point.</param>
        /// <returns>Success if they intersect otherwise False.</returns>
        public static bool Intersection(Point2D Point1, Point2D Point2, Point2D Point3, Point2D Point4, out Point2D Intersection)
        {
            Point2D Rc;
            Point2D Distance;

            //Normal of 2 vectors
            Point2D Difference = Point2.GetMinus(Point1);
            Rc = Difference.CrossByU(Point4.GetMinus(Point3));

            //Parallel, no normal vector.
            if (Rc.Length() < MathEx.ZERO)
            {
                if (Point1 == Point3)
                    Intersection = Point1;
                else if (Point1 == Point4)
                    Intersection = Point1;
                else if (Point2 == Point3)
                    Intersection = Point2;
                else if (Point2 == Point4)
                    Intersection = Point2;
                else
                {
                    Intersection = Point2D.ZERO;
                    return false;
                }
                
                return true;
            }                        

            // This moves segment 2 along the unit common normal Rc so that both lines become
            // coplanar. The closest point on line 1 is then returned, even if the lines are skew.
            Distance = Point1.GetMinus(Point3).DotBy(Rc) * Rc;

            return MathXYZ.CoplanarIntersection(Point1, Point2, Point3 + Distance, Point4 + Distance, out Intersection);
        }
        
        /// <summary>
        /// This function calculates the Intersection between one Plane XY and one Line XYZ.
        /// </summary>
        /// <param name="L1">Point composing the Line XYZ.</param>
        /// <param name="L2">Point composing the Line XYZ.</param>
        /// <param name="Point">Point2D of the Plane XY.</param>
        /// <param name="N">Normal of the Plane XY</param>
        /// <param name="Intersection">Intersection point.</param>
        /// <returns>True or False</returns>
        public static bool IntersectionLineAndPlane(Point2D L1, Point2D L2, Point2D Point, Point2D N,out Point2D Intersection)
        {
            Intersection = Point2D.ZERO;
            
            // A line parallel to the plane, or lying in it, has no single intersection.
            if(Math.Abs(N.DotBy(L2.GetMinus(L1))) < MathEx.ZERO)
                return false;

            // This is the parameter along L1→L2 and is not clamped, so the result can lie outside
            // the segment.
            double t = N.DotBy(Point.GetMinus(L1))/
                    N.DotBy(L2.GetMinus(L1));

            Intersection = L1 + t * L2.GetMinus(L1);

            return true;            
        }

        /// <summary>
        /// This function calculates the intersection of two coplanar lines (A1-A2) and (B1-B2).
        /// </summary>
        /// <param name="A1">First point of line A.</param>
        /// <param name="A2">Second point of line A.</param>
        /// <param name="B1">First point of line B.</param>
        /// <param name="B2">Second point of line B.</param>
        /// <param name="Intersection">Intersection point.</param>
        /// <returns>True or False.</returns>
        public static bool CoplanarIntersection(Point2D A1, Point2D A2, Point2D B1, Point2D B2, out Point2D Intersection)
        {
            Intersection = Point2D.ZERO;

            Point2D DirVectorA = A2.GetMinus(A1);
            Point2D DirVectorB = B2.GetMinus(B1);

            // This is the standard line-line form T = |(B1−A1)×dB| / |dA×dB|, which gives A1 +
            // T·dA as the meet point.
            Point2D CrossProdA = DirVectorA.CrossBy(DirVectorB);

            Point2D Crossproduct = B1.GetMinus(A1).CrossBy(DirVectorB);

            if (CrossProdA.Length() < MathEx.ZERO)
                return false;

            double T = Crossproduct.Length() / CrossProdA.Length();

            // This comparison with NaN is always false, since NaN never equals anything; only the
            // length guard above stops division by zero.
            if (double.NaN == T)
                return false;

            // Taking the length drops the sign, so it is restored when the two cross products
            // point in opposite directions.
            if (CrossProdA.OppositeTo(Crossproduct))
                T = -T;

            Intersection = A1 + T * DirVectorA;

            return true;
        }        

        /// <summary>
        /// This function finds the first non convex index in a vector.
        /// </summary>
        /// <param name="Points">Array of Point2D in this vector.</param>
        /// <param name="FirstNonConvexIndex">First Non Convex Index.</param>
        public static void FirstNonConvexIndexInVector(Point2D[] Points, out int FirstNonConvexIndex)
        {
            // Stays -1 when every vertex is convex. Collinear triples, which give a null axis, are
            // skipped.
            FirstNonConvexIndex = -1;

            for (int i = 0; i < Points.Length; i++)
            {
                Point2D PointA, PointB, PointC;

                PointA = Points[i];

                if (i == Points.Length - 1)
                {
                    PointB = Points[0];
                    PointC = Points[1];
                }
                else
                {
                    PointB = Points[i + 1];

                    if (i == Points.Length - 2)
                        PointC = Points[0];
                    else
                        PointC = Points[i + 2];
                }

                CAxis CAxis = AxisBuilder.Create(PointB, PointA, PointC, false);

                if (CAxis != null)
                {
                    Point2D CrossValue = PointB.GetMinus(PointA).CrossBy(PointC.GetMinus(PointB));

                    PointB = CAxis.ToLocal(PointB);
                    PointA = CAxis.ToLocal(PointA);
                    PointC = CAxis.ToLocal(PointC);

                    // The signed area gives the winding, so a turn opposite to the winding is
                    // non-convex. It is recomputed on every iteration, which costs O(n²).
                    double dArea = Area(Points);

                    if ((CrossValue.Z < 0.0 && dArea > 0.0) ||
                        (CrossValue.Z > 0.0 && dArea < 0.0))
                    {
                        FirstNonConvexIndex = i;
                        break; 
                    }
                }
            }
        }

        /// <summary>
        /// This function returns the area of a polygon.
        /// </summary>
        /// <param name="Points">Array of Point2D.</param>
        /// <returns>Area of the polygon.</returns>
        public static double Area(Point2D[] Points)
        {
            if (Points == null)
                return 0.0;

            double Area = 0.0;
            int Index2;

            // With two points only one edge is summed; otherwise the wrap-around edge would cancel
            // it, giving zero. This is the trapezoid (shoelace) formula, positive for
            // counter-clockwise. For example, the unit square (0,0),(1,0),(1,1),(0,1) gives 1.
            for (int i = 0; i < (Points.GetLength(0) == 2 ? 1 : Points.GetLength(0)); i++)
            {
                //Final
                if (i == Points.Length - 1)
                    Index2 = 0;
                else
                    Index2 = i + 1;

                Area -= ((Points[Index2].X - Points[i].X) * (Points[Index2].Y + Points[i].Y) / 2);
            }

            return Area;
        }

        /// <summary>
        /// This function inverts the order of the points.
        /// </summary>
        /// <param name="Points">Array of Point2D.</param>
        public static void Invert(Point2D[] Points)
        {
            for (int i = 0; i < Points.Length / 2; i++)
            {
                Swap(ref Points[i], ref Points[Points.Length - 1 - i]);
            }
        }

        /// <summary>
        /// This function calculates the average of the points.
        /// </summary>
        /// <param name="Points">Array of Point2D.</param>
        /// <returns>The average of a set of points.</returns>
        public static Point2D Average(Point2D[] Points)
        {
            Point2D PointResult = Point2D.ZERO;

            if (Points.Length == 0)
                return PointResult;

            for (int i = 0; i < Points.Length; i++)
                PointResult += Points[i];

            // With the length check above, Points.Length is never zero here.
            PointResult = ((1) / ((double)Points.Length)) * PointResult;

            return PointResult;
        }

        /// <summary>
        /// This function calculates the geometric center of a polilines.
        /// </summary>
        /// <param name="Points">Array of Point2D.</param>
        /// <returns>Geometric Center.</returns>
        public static Point2D GeometricCenter(Point2D[] Points)
        {
            if (Points == null || Points.Length == 0)
                return Point2D.ZERO;

            Point2D Max;
            Point2D Min;

            Max.X = Points[0].X;
            Min.X = Points[0].X;

            Max.Y = Points[0].Y;
            Min.Y = Points[0].Y;

            Max.Z = Points[0].Z;
            Min.Z = Points[0].Z;

            for (int i = 1; i < Points.Length; i++)
            {
                Min.X = Math.Min(Min.X, Points[i].X);
                Max.X = Math.Max(Max.X, Points[i].X);

                Min.Y = Math.Min(Min.Y, Points[i].Y);
                Max.Y = Math.Max(Max.Y, Points[i].Y);

                Min.Z = Math.Min(Min.Z, Points[i].Z);
                Max.Z = Math.Max(Max.Z, Points[i].Z);
            }

            // This is the centre of the axis-aligned bounding box, not the centroid. It matches
            // the centroid only for symmetric shapes.
            return 0.5 * (Min + Max);
        }

        /// <summary>
        /// This function calculates the gravity center of a polilines.
        /// </summary>
        /// <param name="Points">Array of Point2D.</param>
        /// <param name="GravityCenter">Gravity Center.</param>
        /// <param name="Area">Area.</param>
        public static void CalculateGravityCenterAndArea(Point2D[] Points, out Point2D GravityCenter, out double Area)
        {
            GravityCenter = Point2D.ZERO;
            Area = 0.0;

            if (Points == null)
                return;

            int Index2;

            for (int i = 0; i < (Points.GetLength(0) == 2 ? 1 : Points.GetLength(0)); i++)
            {
                Double Subarea = 0.0;

                //Final
                if (i == Points.Length - 1)
                    Index2 = 0;
                else
                    Index2 = i + 1;

                Subarea = (Points[Index2].X - Points[i].X) * (Points[Index2].Y + Points[i].Y) / 2;

                // Edges with a zero trapezoid, such as vertical ones, are skipped. This also
                // avoids a zero divisor when Y[i] + Y[i+1] is 0.
                if (!MathEx.IsZero(Subarea))
                {
                    Area -= Subarea;

                    // These are the trapezoid-under-edge first moments, which are summed and later
                    // divided by the signed area.
                    GravityCenter.X -= (Double)(Subarea * (Points[i].X + ((Points[Index2].X - Points[i].X) * (2 * Points[Index2].Y + Points[i].Y)) / (3 * (Points[Index2].Y + Points[i].Y))));
                    GravityCenter.Y -= (Double)(Subarea * (Points[i].Y * Points[i].Y + Points[i].Y * Points[Index2].Y + Points[Index2].Y * Points[Index2].Y) / (3 * (Points[Index2].Y + Points[i].Y)));
                }
            }

            // A zero-area polygon has no defined centroid, so the origin is returned.
            if (!MathEx.IsZero(Area))
                GravityCenter = (1 / Area) * GravityCenter;
            else
                GravityCenter = Point2D.ZERO;

            return;
        }

        /// <summary>
        /// This function calculates the gravity center of a polilines.
        /// </summary>
        /// <param name="Points">Array of Point2D.</param>
        public static Point2D GravityCenter(Point2D[] Points)
        {
            Point2D GravityCenter;
            double Area;

            CalculateGravityCenterAndArea(Points, out GravityCenter, out Area);

            return GravityCenter;
        }

        /// <summary>
        /// This function returns a list of points of a catenary curve with the given base and height.
        /// </summary>
        /// <param name="Number">Number of points to generate.</param>
        /// <param name="Base">Base.</param>
        /// <param name="Height">Height.</param>
        /// <returns>List of points in the catenary curve.</returns>
        public static Point2D[] Catenary(int Number, double Base, double Height)
        {
            // Uses bisection-like stepping to solve H + a − a·cosh(B/(2a)) = 0 for the catenary
            // parameter a, giving up after 100000 iterations.
            int Iterations = 100000;
            Double A = Base;
            Double A1 = A / 10;
            double Difference;
            double DifferenceAnt = 0;
            int i;
            int Iterationi = 0;				//Iteration Number

            //Precision
            double Precision = 0.000000000000001 * Math.Max(Base, Height);

            Point2D [] Points = new Point2D[Number];

            // Very flat or very steep ratios would not converge, so a triangle of two straight
            // lines through (B/2, H) is returned instead. Number must be at least 2, and Base must
            // be nonzero.
            if (Math.Abs(Height / Base) < 0.0001 || Math.Abs(Height / Base) > 10000)
            {
                for (i = 0; i < Number; i++)
                {
                    Points[i].X = Base * i / (Number - 1);

                    if (i < (Number / 2))
                        Points[i].Y = 2 * Height / Base * Points[i].X;
                    else
                        Points[i].Y = Height - 2 * Height / Base * (Points[i].X - Base / 2);
                }

                return Points;
            }

            do
            {
                Difference = Height + A - A * Math.Cosh(Base / 2 / A);

                //Bissection
                if (Iterationi > 0)
                {
                    // The step reverses when the residual grows and halves when it changes sign.
                    if (Math.Abs(Difference) > Math.Abs(DifferenceAnt))
                        A1 = -A1;

                    if (Math.Sign(Difference) != Math.Sign(DifferenceAnt))
                        A1 = A1 / 2;
                }

                // a is kept positive so that the division inside cosh stays defined.
                A = Math.Max(MathEx.ZERO, A + A1);
                DifferenceAnt = Difference;

                Iterationi++;

            } while (Iterationi != Iterations && !(Math.Abs(Difference) < Precision));


            //Get the points.
            for (i = 0; i < Number; i++)
            {
                Points[i].X = Base * i / (Number - 1);
                // The curve peaks at H at X = B/2 and is 0 at both ends when converged.
                Points[i].Y = A + Height - A * Math.Cosh((Points[i].X - Base / 2) / A);
            }

            return Points;
        }

        #endregion 
    }
}
