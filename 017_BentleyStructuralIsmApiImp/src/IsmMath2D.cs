/*
 * Two-dimensional geometry helpers for points given as raw coordinates or as IsmPoint2D values,
 * where most point overloads unpack X and Y and forward to the coordinate version. Side,
 * collinearity and area tests rest on Area2, the cross product of AB and AC, whose sign tells
 * which side of line AB point C lies on. Containment and distance tests add dot-product checks of
 * where C projects onto AB. The triangle and polygon tests build on those predicates, and the
 * colinear segment routines work on parameters along a base line. The class is static and keeps no
 * state, and every comparison is exact with no tolerance.
 */
using System;
using System.Collections.Generic;
using Bentley.Geometry.Common;
using Bentley.GeometryNET;

namespace Bentley.Structural.Ism.ApiImp
{
    public static class IsmMath2D
    {
        // MathComputations
        public static double Area2(double ax, double ay, double bx, double by, double cx, double cy) // returns 2x signed triangle area
        {
            return (bx - ax) * (cy - ay) - (cx - ax) * (by - ay);
        }

        /// <summary>
        /// Strict test, so a point exactly on the line gives false; LeftOn is the inclusive form.
        /// </summary>
        public static bool Left(double ax, double ay, double bx, double by, double cx, double cy) // if c is on the left of the line ab
        {
            return ((Area2(ax, ay, bx, by, cx, cy) > 0));
        }
        public static bool Left(IsmPoint2D pointA, IsmPoint2D pointB, IsmPoint2D pointC) // if c is on the left of the line ab
        {
            return ((Area2(pointA.X, pointA.Y, pointB.X, pointB.Y, pointC.X, pointC.Y) > 0));
        }

        public static bool LeftOn(double ax, double ay, double bx, double by, double cx, double cy) // if c is on or on the left of the line ab
        {
            return ((Area2(ax, ay, bx, by, cx, cy) >= 0));
        }
        public static bool LeftOn(IsmPoint2D pointA, IsmPoint2D pointB, IsmPoint2D pointC) // if c is on or on the left of the line ab
        {
            return ((Area2(pointA.X, pointA.Y, pointB.X, pointB.Y, pointC.X, pointC.Y) >= 0));
        }

        /// <summary>
        /// Negative cross product means a clockwise turn; collinear points give false here but true
        /// in RightOn.
        /// </summary>
        public static bool Right(double ax, double ay, double bx, double by, double cx, double cy) // if c is on the right of the line ab
        {
            return ((Area2(ax, ay, bx, by, cx, cy) < 0));
        }
        public static bool Right(IsmPoint2D pointA, IsmPoint2D pointB, IsmPoint2D pointC) // if c is on the right of the line ab
        {
            return ((Area2(pointA.X, pointA.Y, pointB.X, pointB.Y, pointC.X, pointC.Y) < 0));
        }

        public static bool RightOn(double ax, double ay, double bx, double by, double cx, double cy) // if c is on or on the right of the line ab
        {
            return ((Area2(ax, ay, bx, by, cx, cy) <= 0));
        }
        public static bool RightOn(IsmPoint2D pointA, IsmPoint2D pointB, IsmPoint2D pointC) // if c is on or on the right of the line ab
        {
            return ((Area2(pointA.X, pointA.Y, pointB.X, pointB.Y, pointC.X, pointC.Y) <= 0));
        }

        /// <summary>
        /// The cross product equals |AB| times the perpendicular distance, so dividing by |AB|
        /// gives the distance, positive when C is left of A-&gt;B. A zero-length AB divides by
        /// zero.
        /// </summary>
        public static double SignedLinePointDistance(double ax, double ay, double bx, double by, double cx, double cy)
        {
            double area = Area2(ax, ay, bx, by, cx, cy);
            double dx = bx - ax;
            double dy = by - ay;
            return area / Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Horizontal offset from C to the line, measured along y = cy: positive when the line lies
        /// to the right of C. Example: A(0,0), B(2,2), C(0,1) gives lineX = 0 + 1*(2/2) = 1, so the
        /// result is 1.
        /// </summary>
        public static double SignedHorLinePointDistance(double ax, double ay, double bx, double by, double cx, double cy)
        {
            double dy = by - ay;
            // A horizontal line meets y = cy either everywhere or nowhere, so double.MaxValue
            // stands for "no crossing" instead of dividing by zero.
            if (dy == 0.0)
            {
                if (cy == ay)
                    return 0.0;
                else
                    return double.MaxValue;
            }
            double dx = bx - ax;
            double dyToC = cy - ay;
            double lineX = ax + dyToC * (dx / dy);
            return lineX - cx;
        }

        /// <summary>
        /// Mirror of SignedHorLinePointDistance with the axes swapped: the vertical offset at x =
        /// cx, positive when the line lies above C.
        /// </summary>
        public static double SignedVertLinePointDistance(double ax, double ay, double bx, double by, double cx, double cy)
        {
            double dx = bx - ax;
            if (dx == 0.0)
            {
                if (cx == ax)
                    return 0.0;
                else
                    return double.MaxValue;
            }
            double dy = by - ay;
            double dxToC = cx - ax;
            double lineY = ay + dxToC * (dy / dx);
            return lineY - cy;
        }

        public static double SignedHorSegmentPointDistance(double ax, double ay, double bx, double by, double cx, double cy)
        {
            // Both endpoints strictly on the same side of y = cy means a horizontal line through C
            // misses the segment. An endpoint level with C still counts as a hit.
            if ((ay > cy && by > cy) || (ay < cy && by < cy))
                return double.MaxValue;
            return SignedHorLinePointDistance(ax, ay, bx, by, cx, cy);
        }

        public static double SignedVertSegmentPointDistance(double ax, double ay, double bx, double by, double cx, double cy)
        {
            if ((ax > cx && bx > cx) || (ax < cx && bx < cx))
                return double.MaxValue;
            return SignedVertLinePointDistance(ax, ay, bx, by, cx, cy);
        }

        /// <summary>
        /// Exact zero test, so rounding in the inputs can make nearly collinear points report
        /// false.
        /// </summary>
        public static bool Colinear(double ax, double ay, double bx, double by, double cx, double cy)
        {
            return ((Area2(ax, ay, bx, by, cx, cy) == 0));
        }
        public static bool Colinear(IsmPoint2D ptA, IsmPoint2D ptB, IsmPoint2D ptC)
        {
            return ((Area2(ptA.X, ptA.Y, ptB.X, ptB.Y, ptC.X, ptC.Y) == 0));
        }

        public static bool Between(double ax, double ay, double bx, double by, double cx, double cy)
        {
            return (SegmentContainsPoint(ax, ay, bx, by, cx, cy));
        }
        public static bool Between(IsmPoint2D ptA, IsmPoint2D ptB, IsmPoint2D ptC)
        {
            return (SegmentContainsPoint(ptA.X, ptA.Y, ptB.X, ptB.Y, ptC.X, ptC.Y));
        }

        // returns true IFF the unprojected point C is between A and B. Note that projections can exceed the unprojected values.
        public static bool ProjectionBetween(double ax, double ay, double bx, double by, double cx, double cy) // based on the dot product
        {
            // When A and B coincide, both dot products would be zero and accept any C, so only C
            // equal to A is accepted.
            if (ax == bx && ay == by) // annihilated line, all are at 'origin'
            {
                return (ax == cx && ay == cy);
            }
            double dxAB = bx - ax;
            double dyAB = by - ay;
            double dxAC = cx - ax;
            double dyAC = cy - ay;
            double dxBC = cx - bx;
            double dyBC = cy - by;

            // (AB·AC >= 0) keeps C at or past A toward B, and (BA·BC >= 0) keeps it at or before
            // B. Together they place C's projection in the closed slab between the perpendiculars
            // at A and B.
            return ((dxAB * dxAC + dyAB * dyAC) >= 0 && (dxBC * -dxAB + dyBC * -dyAB) >= 0);
        }
        public static bool ProjectionBetween(IsmPoint2D ptA, IsmPoint2D ptB, IsmPoint2D ptC) // based on the dot product
        {
            return ProjectionBetween(ptA.X, ptA.Y, ptB.X, ptB.Y, ptC.X, ptC.Y);
        }

        // returns true IFF the unprojected point C is between A and B. Note that projections can exceed the unprojected values.
        public static bool ProjectionBetweenExclusive(double ax, double ay, double bx, double by, double cx, double cy) // based on the dot product
        {
            double dxAB = bx - ax;
            double dyAB = by - ay;
            double dxAC = cx - ax;
            double dyAC = cy - ay;
            double dxBC = cx - bx;
            double dyBC = cy - by;

            // Strict version of the slab test: a projection landing exactly on A or B gives false,
            // and so does a zero-length AB, because both dot products are then zero.
            return ((dxAB * dxAC + dyAB * dyAC) > 0 && (dxBC * -dxAB + dyBC * -dyAB) > 0);
        }
        public static bool ProjectionBetweenExclusive(IsmPoint2D ptA, IsmPoint2D ptB, IsmPoint2D ptC) // based on the dot product
        {
            return ProjectionBetweenExclusive(ptA.X, ptA.Y, ptB.X, ptB.Y, ptC.X, ptC.Y);
        }

        public static double PointPointDistanceSquared(double ax, double ay, double bx, double by)
        {
            return (IsmMath.Sqr(ax - bx) + IsmMath.Sqr(ay - by));
        }
        public static double PointPointDistanceSquared(IsmPoint2D a, IsmPoint2D b)
        {
            return (IsmMath.Sqr(a.X - b.X) + IsmMath.Sqr(a.Y - b.Y));
        }

        public static double PointPointDistance(double ax, double ay, double bx, double by)
        {
            return (Math.Sqrt(PointPointDistanceSquared(ax, ay, bx, by)));
        }
        public static double PointPointDistance(IsmPoint2D a, IsmPoint2D b)
        {
            return (Math.Sqrt(PointPointDistanceSquared(a, b)));
        }

        /// <summary>
        /// LinePointDistance measures to the infinite line through A and B; SegmentPointDistance
        /// below clamps to the endpoints.
        /// </summary>
        public static double LinePointDistance(double ax, double ay, double bx, double by, double cx, double cy)
        {
            return (Math.Abs(SignedLinePointDistance(ax, ay, bx, by, cx, cy)));
        }
        public static double LinePointDistance(IsmPoint2D a, IsmPoint2D b, IsmPoint2D c)
        {
            return (LinePointDistance(a.X, a.Y, b.X, b.Y, c.X, c.Y));
        }

        // Shortest distance between the segment and the point
        public static double SegmentPointDistance(double ax, double ay, double bx, double by, double cx, double cy)
        {
            double dxAB = bx - ax;
            double dyAB = by - ay;
            double dxAC = cx - ax;
            double dyAC = cy - ay;
            double dxBC = cx - bx;
            double dyBC = cy - by;

            // If the projection lies within the segment, the perpendicular distance is the answer.
            // A zero-length segment is excluded here because SignedLinePointDistance would divide
            // by zero.
            bool pointBetween = ((dxAB * dxAC + dyAB * dyAC) >= 0 && (dxBC * -dxAB + dyBC * -dyAB) >= 0) && (dxAB != 0 || dyAB != 0);
            if (pointBetween)
                return Math.Abs(SignedLinePointDistance(ax, ay, bx, by, cx, cy));

            // AB·BC >= 0 means C lies past B along AB, so B is the nearest point; otherwise C lies
            // before A and A is nearest. A zero-length segment also reaches this branch and
            // returns the distance to B.
            bool projectionBeyondSegment = (dxAB * dxBC + dyAB * dyBC >= 0);
            if (projectionBeyondSegment)
                return Math.Sqrt(dxBC * dxBC + dyBC * dyBC);

            return Math.Sqrt(dxAC * dxAC + dyAC * dyAC);
        }
        public static double SegmentPointDistance(IsmPoint2D a, IsmPoint2D b, IsmPoint2D c)
        {
            return (SegmentPointDistance(a.X, a.Y, b.X, b.Y, c.X, c.Y));
        }

        public static bool SegmentContainsPoint(double ax, double ay, double bx, double by, double cx, double cy)
        {
            double dxAB = bx - ax;
            double dyAB = by - ay;
            double dxAC = cx - ax;
            double dyAC = cy - ay;
            double dxBC = cx - bx;
            double dyBC = cy - by;

            bool pointBetween = ((dxAB * dxAC + dyAB * dyAC) >= 0 && (dxBC * -dxAB + dyBC * -dyAB) >= 0);

            // The slab test only bounds the projection, so the exact collinearity check is needed
            // to require C to be on the segment itself.
            return (pointBetween && IsmMath2D.Colinear(ax, ay, bx, by, cx, cy));
        }
        public static bool SegmentContainsPoint(IsmPoint2D a, IsmPoint2D b, IsmPoint2D c)
        {
            return (SegmentContainsPoint(a.X, a.Y, b.X, b.Y, c.X, c.Y));
        }

        // returns whether the point c is positioned to the left of the Line ab.
        // Used for determining relative position of a point
        public static bool PointLeftOfLine(double ax, double ay, double bx, double by, double cx, double cy)
        {
            // Same test as Left, reached through SignedDoubleTriArea.
            return (SignedDoubleTriArea(ax, ay, bx, by, cx, cy) > 0);
        }
        public static bool PointLeftOfLine(IsmPoint2D a, IsmPoint2D b, IsmPoint2D c)
        {
            return (PointLeftOfLine(a.X, a.Y, b.X, b.Y, c.X, c.Y));
        }

        // returns whether the point c is positioned to the left of or on the Line ab.
        // Used for determining relative position of a point
        public static bool PointLeftOfOrOnLine(double ax, double ay, double bx, double by, double cx, double cy)
        {
            return (SignedDoubleTriArea(ax, ay, bx, by, cx, cy) >= 0);
        }
        public static bool PointLeftOfOrOnLine(IsmPoint2D a, IsmPoint2D b, IsmPoint2D c)
        {
            return (PointLeftOfOrOnLine(a.X, a.Y, b.X, b.Y, c.X, c.Y));
        }

        // takes the cross product of the vector A,B  with the vector B,C to determine 2 times the signed triangle area. Returns 0 if colinear or two of the three points are coincident, 
        public static double SignedDoubleTriArea(double ax, double ay, double bx, double by, double cx, double cy)
        {
            return Area2(ax, ay, bx, by, cx, cy);
        }
        public static double SignedDoubleTriArea(IsmPoint2D a, IsmPoint2D b, IsmPoint2D c)
        {
            return SignedDoubleTriArea(a.X, a.Y, b.X, b.Y, c.X, c.Y);
        }

        /// <summary>
        /// Fans triangles out from points[0] and sums their doubled signed areas; the result is
        /// positive for a counterclockwise ring. Example: square (0,0),(1,0),(1,1),(0,1) gives 1 +
        /// 1 = 2, twice the area. points[0] is read before the loop, so an empty array throws.
        /// Fewer than three points return 0.
        /// </summary>
        public static double SignedDoublePolyArea(IsmPoint2D[] points, int numPts)
        {
            double polyArea = 0;
            IsmPoint2D p0 = points[0];

            for (int i = 1; i < (numPts - 1); i++)
            {
                // Compute the signed area of triangle pointA, pointB, and pointX
                // Add that to S
                IsmPoint2D p1 = points[i];
                IsmPoint2D p2 = points[i + 1];
                polyArea += SignedDoubleTriArea(p0, p1, p2);
            }
            return (polyArea);
        }

        public static bool SegInTriCone(IsmPoint2D testPt, IsmPoint2D triPtA, IsmPoint2D triPtB, IsmPoint2D triPtC)
        {
            // Tests whether the ray from B through testPt lies strictly inside the angle swept
            // counterclockwise from BC to BA. When A is left of or on B->C, that angle is convex,
            // and the ray needs A on its left and C on its right.
            if (IsmMath2D.PointLeftOfOrOnLine(triPtB, triPtC, triPtA))
            {
                return (IsmMath2D.PointLeftOfLine(triPtB, testPt, triPtA) && IsmMath2D.PointLeftOfLine(testPt, triPtB, triPtC));
            }
            else // A is in Left-off or in Right-on
            {
                // The angle is reflex here, so the ray is accepted whenever it is not inside the
                // closed complementary cone swept from BA to BC.
                return (!IsmMath2D.PointLeftOfOrOnLine(triPtB, testPt, triPtC) || !IsmMath2D.PointLeftOfOrOnLine(testPt, triPtB, triPtA));
            }
        }

        /// <summary>
        /// Result codes shared by PointInTri and PointInPoly; IsVertex and OnEdge are checked
        /// before Inside and Outside.
        /// </summary>
        public enum PointInPolyCode
        {
            Inside,
            IsVertex,
            OnEdge,
            Outside
        }

        public static PointInPolyCode PointInTri(IsmPoint2D testPt, IsmPoint2D triPtA, IsmPoint2D triPtB, IsmPoint2D triPtC)
        {
            // Vertex and edge hits are resolved first, so the orientation count below only sees
            // points off the boundary.
            if (testPt.Equals(triPtA) || testPt.Equals(triPtB) || testPt.Equals(triPtC))
            {
                return PointInPolyCode.IsVertex;
            }
            // Look for colinearity between origin and target
            if (IsmMath2D.Between(triPtA, triPtB, testPt) || IsmMath2D.Between(triPtB, triPtC, testPt) || IsmMath2D.Between(triPtC, triPtA, testPt))
            {
                return PointInPolyCode.OnEdge;
            }

            bool abcCounterClockwise = IsmMath2D.SignedDoubleTriArea(triPtA, triPtB, triPtC) > 0;
            bool ccw_refAB = IsmMath2D.SignedDoubleTriArea(triPtA, triPtB, testPt) > 0;
            bool ccw_refBC = IsmMath2D.SignedDoubleTriArea(triPtB, triPtC, testPt) > 0;
            bool ccw_refCA = IsmMath2D.SignedDoubleTriArea(triPtC, triPtA, testPt) > 0;

            // An interior point sees every edge turning the same way as the triangle itself. The
            // four flags are therefore all true (count 4, counterclockwise triangle) or all false
            // (count 0, clockwise triangle). Any mix means the point lies outside.
            int ctCcw = Convert.ToInt32(abcCounterClockwise) + Convert.ToInt32(ccw_refAB) + Convert.ToInt32(ccw_refBC) + Convert.ToInt32(ccw_refCA);
            if (ctCcw == 0 || ctCcw == 4) // three parallel values, so fully contained
            {
                return PointInPolyCode.Inside;
            }
            else // some mix of alignments, so outside whole tri.
            {
                return PointInPolyCode.Outside;
            }
        }

        public static bool InfiniteLineIntersection(
                 double a0x, double a0y, double a1x, double a1y,
                 double b0x, double b0y, double b1x, double b1y,
                 out double interX, out double interY)
        {
            // Direction of line a. cqx below equals dxB*coy - dxA*dyB, the negated cross product
            // of the two directions, so it is zero exactly when the lines are parallel or either
            // one has zero length.
            double cox = a1x - a0x;
            double coy = a1y - a0y;

            double cpx = b1y - b0y;
            double cqx = a0x * cpx - a1x * cpx + b1x * coy - b0x * coy;

            if (cqx == 0) // Parallel Lines
            {
                interX = 0;
                interY = 0;
                return false;
            }

            // topU / cqx is the parameter t along a at which the lines meet: t = 0 at a0 and t = 1
            // at a1. Exact 0 or cqx returns the endpoint itself, avoiding the rounding of the
            // general formula.
            double topU = a0x * cpx + b0x * (a0y - b1y) + b1x * (b0y - a0y);

            if (topU == 0) // line a0 is on line b
            {
                interX = a0x;
                interY = a0y;
                return true;
            }
            if (topU == cqx) // line a1 is on line b
            {
                interX = a1x;
                interY = a1y;
                return true;
            }

            double alpha = topU / cqx;

            // topT / cqx is the matching parameter along b, used here only to snap to b0 or b1
            // when it is exactly 0 or 1.
            double topT = -(a0x * (b0y - a1y) + a1x * (a0y - b0y) + b0x * coy);

            if (topT == 0) // line b0 is on line a
            {
                interX = b0x;
                interY = b0y;
                return true;
            }
            if (topT == cqx) // line b1 is on line a
            {
                interX = b1x;
                interY = b1y;
                return true;
            }

            // Example: a from (0,0) to (2,0) and b from (1,-1) to (1,1) give cqx = -4 and topU =
            // -2, so alpha = 0.5 and the intersection is (1,0).
            interX = a0x + alpha * cox;
            interY = a0y + alpha * coy;

            return true;
        }

        /// <summary>
        /// Same parameter setup as InfiniteLineIntersection, except both parameters must lie in
        /// [0,1] for the segments to meet. The endpoint snaps run only after that range check.
        /// </summary>
        public static bool LineSegmentIntersection(
                double a0x, double a0y, double a1x, double a1y,
                double b0x, double b0y, double b1x, double b1y,
                out double interX, out double interY)
        {
            double cox = a1x - a0x;
            double coy = a1y - a0y;

            double cpx = b1y - b0y;
            double cqx = a0x * cpx - a1x * cpx + b1x * coy - b0x * coy;

            if (cqx == 0) // Parallel Lines
            {
                interX = 0;
                interY = 0;
                return false;
            }

            double topU = a0x * cpx + b0x * (a0y - b1y) + b1x * (b0y - a0y);

            double topT = -(a0x * (b0y - a1y) + a1x * (a0y - b0y) + b0x * coy);

            double t = topU / cqx;
            double u = topT / cqx;

            // lines are outside each other
            if (0 > t || t > 1 || 0 > u || u > 1)
            {
                interX = 0;
                interY = 0;
                return false;
            }

            if (topU == 0) // line a0 is on or within line b
            {
                interX = a0x;
                interY = a0y;
                return true;
            }
            if (topU == cqx) // line a1 is on or within line b
            {
                interX = a1x;
                interY = a1y;
                return true;
            }
            if (topT == 0) // line b0 is on or within line a
            {
                interX = b0x;
                interY = b0y;
                return true;
            }
            if (topT == cqx) // line b1 is on or within line a
            {
                interX = b1x;
                interY = b1y;
                return true;
            }

            interX = a0x + t * cox;
            interY = a0y + t * coy;

            return true;
        }


        /// <summary>
        /// Casts a ray from the point toward +x and counts edge crossings; an odd count means
        /// inside. The polygon is closed implicitly, so vertex 0 pairs with vertex polyPtCount-1.
        /// </summary>
        public static PointInPolyCode PointInPoly(int polyPtCount, double[] polyX, double[] polyY, double ptX, double ptY)
        {
            int count = 0;
            for (int i = 0; i < polyPtCount; i++)
            {
                double vertX = polyX[i];
                double vertY = polyY[i];

                if (vertX == ptX && vertY == ptY)
                    return PointInPolyCode.IsVertex;

                int iPrev = (i + polyPtCount - 1) % polyPtCount;
                double vertXPrev = polyX[iPrev];
                double vertYPrev = polyY[iPrev];

                if (vertXPrev == ptX && vertYPrev == ptY)
                    return PointInPolyCode.IsVertex;

                // Points lying on an edge are reported before any crossing is counted, so boundary
                // points never depend on crossing parity.
                if (Colinear(vertXPrev, vertYPrev, vertX, vertY, ptX, ptY))
                {
                    if (ProjectionBetween(vertXPrev, vertYPrev, vertX, vertY, ptX, ptY))
                        return PointInPolyCode.OnEdge;
                }

                // One endpoint is above the test ray, the other is below
                bool inRange = ((vertY > ptY && vertYPrev <= ptY) || (vertYPrev > ptY && vertY <= ptY));
                if (inRange)
                {
                    // X where the edge crosses y = ptY. Example: square (0,0),(2,0),(2,2),(0,2)
                    // with point (1,1): the right edge crosses at x = 2 > 1, the left edge at x =
                    // 0, so count = 1 and the point is Inside.
                    double wrappedQ = vertXPrev + (ptY - vertYPrev) * (vertX - vertXPrev) / (vertY - vertYPrev);

                    if (wrappedQ > ptX)
                    {
                        count++;
                    }
                }
            }
            if (count % 2 == 1)
                return PointInPolyCode.Inside;
            else
                return PointInPolyCode.Outside;
        }

        /// <summary>
        /// Maps each segment to a parameter range along baseLine via Ratio and intersects every A
        /// range with every B range. Overlaps of zero length, that is touching ends, are dropped.
        /// The overlaps are then merged, so the output is the parts of baseLine covered by both
        /// sets.
        /// </summary>
        public static List<IsmLineSegment2D> ColinearSegmentSetIntersection(IsmLineSegment2D baseLine, IList<IsmLineSegment2D> segmentsA, IList<IsmLineSegment2D> segmentsB)
        {
            List<IsmLineSegment2D> portionsA = new List<IsmLineSegment2D>();
            foreach (IsmLineSegment2D segA in segmentsA)
            {
                double Astart = baseLine.Ratio(segA.StartPoint);
                double Aend = baseLine.Ratio(segA.EndPoint);
                double AsegMin = Math.Min(Astart, Aend);
                double AsegMax = Math.Max(Astart, Aend);

                foreach (IsmLineSegment2D segB in segmentsB)
                {
                    double Bstart = baseLine.Ratio(segB.StartPoint);
                    double Bend = baseLine.Ratio(segB.EndPoint);

                    double BsegMin = Math.Min(Bstart, Bend);
                    double BsegMax = Math.Max(Bstart, Bend);

                    double maxMin = Math.Max(AsegMin, BsegMin);
                    double minMax = Math.Min(AsegMax, BsegMax);
                    if (maxMin < minMax)
                    {
                        portionsA.Add(baseLine.Portion(maxMin, minMax));
                    }
                }
            }
            return ColinearSegmentUnion(baseLine, portionsA);
        }
        public static List<IsmLineSegment2D> ColinearSegmentUnion(IsmLineSegment2D baseLine, List<IsmLineSegment2D> segments)
        {
            List<IsmLineSegment2D> unionSegs = new List<IsmLineSegment2D>();

            int count = segments.Count;
            for (int segI = 0; segI < count; segI++)
            {
                IsmLineSegment2D segmentI = segments[segI];
                double startI = baseLine.Ratio(segmentI.StartPoint);
                double endI = baseLine.Ratio(segmentI.EndPoint);
                double minI = Math.Min(startI, endI);
                double maxI = Math.Max(startI, endI);
                bool unionFound = false;
                for (int segJ = segI + 1; segJ < count; segJ++)
                {
                    IsmLineSegment2D segmentJ = segments[segJ];
                    double startJ = baseLine.Ratio(segmentJ.StartPoint);
                    double endJ = baseLine.Ratio(segmentJ.EndPoint);

                    double minJ = Math.Min(startJ, endJ);
                    double maxJ = Math.Max(startJ, endJ);

                    double maxMin = Math.Max(minI, minJ);
                    double minMax = Math.Min(maxI, maxJ);
                    // Uses <= so ranges that only touch are merged. The intersection routine above
                    // uses a strict < before calling this.
                    if (maxMin <= minMax)
                    {
                        // Update the one inside, and drop this one
                        double maxMinMax = Math.Max(maxI, maxJ);
                        double minMinMin = Math.Min(minI, minJ);
                        segments[segJ] = baseLine.Portion(minMinMin, maxMinMax);
                        unionFound = true;
                        break;
                    }
                }
                if (!unionFound)
                {
                    unionSegs.Add(segmentI);
                }
            }
            return unionSegs;
        }
                                                                        
        /// <summary>
        /// Fillets the corner between segI and segJ with an arc of the given radius. On success it
        /// trims both segments back to the tangent points and returns the arc in bend. Returns
        /// false with bend null when the segments are collinear.
        /// </summary>
        public static bool RadiusSegSeg(ref IsmLineSegment2D segI, out IsmCircularArc2D bend, ref IsmLineSegment2D segJ, double radius)
        {
            IsmPoint2D corner = segI.EndPoint;
            // If the ends do not meet, both are moved to their midpoint, so the fillet always
            // works from one shared corner.
            if (!segI.EndPoint.Equals(segJ.StartPoint))
            {
                corner = segI.EndPoint.Plus(segJ.StartPoint).Times(0.5);
                segI = new IsmLineSegment2D(segI.StartPoint, corner);
                segJ = new IsmLineSegment2D(corner, segJ.EndPoint);
            }

            // Both vectors point away from the corner, one back along segI and one forward along
            // segJ, so theta below is the angle between the legs: pi for a straight run, and
            // smaller for sharper turns.
            IsmPoint2D outA = segI.UnitVector().Times(-1.0);
            IsmPoint2D outB = segJ.UnitVector();

            double cross = outB.CrossProduct(outA);
            double dot = outA.DotProduct(outB);
            if (cross == 0)
            {
                bend = null;
                return false;
            }

            double cos = dot;
            double sin = Math.Abs(cross);
            double theta = Math.Atan2(sin, cos);

            // Tangent length from the corner to each tangent point. Example: a right angle with
            // radius 2 gives 2 / tan(pi/4) = 2.
            double dist = radius / Math.Tan(theta / 2);

            double lenI = segI.Length;
            double lenJ = segJ.Length;
            double distMin = Math.Min(lenI, lenJ);

            // If a tangent point would fall beyond the shorter segment, the radius is scaled down
            // so that tangent length equals that segment's length. The angle is unchanged.
            if (dist > distMin)
            {
                radius *= (distMin / dist);
                dist = distMin;
            }

            // The center lies on the bisector at radius / sin(theta/2). Example: corner (10,0)
            // with legs toward (-1,0) and (0,1) and radius 2 gives 2.83 along (-1,1)/sqrt(2), so
            // the center is (8,2).
            IsmPoint2D direction = outA.Plus(outB).UnitVector();

            double distFromCorner = radius / Math.Sin(theta / 2);

            IsmPoint2D center = corner.Plus(direction.Times(distFromCorner));

            segI = segI.Portion(0.0, 1 - (dist / lenI));
            segJ = segJ.Portion((dist / lenJ), 1.0);

            IsmPoint2D toStart = segI.EndPoint.Minus(center);
            double startAngle = toStart.Angle();
            // Sweep is the turning angle pi - theta. Its sign follows the cross product, so the
            // arc turns the same way as the path.
            double sweep = Math.PI - theta;
            if (cross < 0)
            {
                sweep *= -1;
            }

            bend = new IsmCircularArc2D(center, radius, startAngle, sweep);
            // A segment consumed entirely by the tangent length is returned as null.
            if (lenI == dist)
                segI = null;
            if (lenJ == dist)
                segJ = null;

            return true;
        }
        public static bool RadiusSegArc(ref IsmLineSegment2D segI, out IsmCircularArc2D bend, ref IsmCircularArc2D arcJ, double radius)
        {
            bend = null;
            return false;
        }
        public static bool RadiusArcSeg(ref IsmCircularArc3D arcI, out IsmCircularArc2D bend, ref IsmLineSegment2D segJ, double radius)
        {
            bend = null;
            return false;
        }
        public static bool RadiusArcArc(ref IsmCircularArc2D arcI, out IsmCircularArc2D bend, ref IsmCircularArc2D arcJ, double radius)
        {
            bend = null;
            return false;
        }
    }
}
