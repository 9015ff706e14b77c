using System;
using System.Linq;
using System.Collections.Generic;


namespace Bentley.GeometryNET
{
//! Konvex Algorithm Structure Class. This is used to compute a convex hull from a set of 2D points.
public class ConvexHull
    {
    //! Compare function for sorting by angle around p0
    private class LeftComparer : IComparer<DPoint2d>
        {
        private readonly DPoint2d m_p0;
        public LeftComparer(DPoint2d p0)
            {
            m_p0 = p0;
            }

        public int Compare(DPoint2d p1, DPoint2d p2)
            {
            // Points more counter-clockwise around p0 sort later, so the sorted list runs
            // counter-clockwise from the pivot.
            int num = Math.Sign(IsLeft(p2, p1, m_p0));
            if (num != 0)
                return num;
            // Collinear points are ordered by distance from p0, nearer first.
            return Math.Sign(m_p0.Distance(p2) - m_p0.Distance(p1));
            }
        }

    //! get lower right hull point of the set of input points
    static private DPoint2d LowerRight(IReadOnlyList<DPoint2d> points)
        {
        DPoint2d lowerRight = points[0];

        for (int i = 1; i < points.Count; i++)
            {
            // Keeps the smallest Y, and among equal Y the largest X, so the pivot lies on the
            // hull.
            if (points[i].Y > lowerRight.Y)
                continue;

            if (points[i].Y == lowerRight.Y && points[i].X <= lowerRight.X)
                continue;

            lowerRight = points[i];
            }

        return lowerRight;
        }

    /// <summary>
    ///   <para>Returns > 0 for P2 left of the line through P0 and P1</para>
    ///   <para>
    ///     &lt; 0 for P2  right of the line through P0 and P1 ,
    ///     = 0 for P2  on the line.
    ///</para>
    ///</summary>
    static private double IsLeft(DPoint2d p0, DPoint2d p1, DPoint2d p2)
        {
        // Twice the signed area of triangle p0,p1,p2; e.g. (0,0),(1,0),(0,1) gives 1.
        return (p1.X - p0.X) * (p2.Y - p0.Y) - (p2.X - p0.X) * (p1.Y - p0.Y);
        }

        //! Calculates the convex hull.
        //! @param[in] points Input points.
        //! @return convex hull.
        static public IReadOnlyList<DPoint2d> Calculate(IReadOnlyList<DPoint2d> points)
            {
            // Duplicates are removed so the pivot appears only once and the sort has no
            // zero-distance ties.
            List<DPoint2d> pts = new List<DPoint2d>(points.Distinct());

            if (pts.Count < 3)
                return null;

            DPoint2d lowerRight = LowerRight(pts);

            List<DPoint2d> rest = new List<DPoint2d>(pts.Count - 1);
            foreach (DPoint2d point in pts)
                {
                if (point != lowerRight)
                    rest.Add(point);
                }

            // After removing the pivot at least two points must remain to form a triangle.
            if (rest.Count < 2)
                return null;

            rest.Sort(new LeftComparer(lowerRight));

            // The hull never holds more points than the distinct input, so this array cannot
            // overflow.
            DPoint2d[] hull = new DPoint2d[pts.Count];
            hull[0] = lowerRight;
            hull[1] = (rest[0]);
            int k = 2;
            int j = 1;
            while (j < rest.Count)
                {
                DPoint2d p2 = hull[k - 1];
                DPoint2d p3 = hull[k - 2];
                if (p2 == lowerRight)
                    {
                    //  the lowerRight point is in the list twice.
                    hull[k++] = rest[j++];
                    }
                else if (IsLeft(p3, p2, rest[j]) >= 0.0)
                    {
                    //  extend hull up to rest[j]
                    hull[k++] = rest[j++];
                    }
                else
                    {
                    // back up one point of the hull in an attempt to find a convexity
                    k--;
                    }
                }

            // Trims the unused tail so the result holds only hull points, in counter-clockwise
            // order.
            Array.Resize(ref hull, k);
            return hull;
            }

    /// <summary>
    /// Test if a set of (ASSUMED VALID) hull points satisfies the convex hull property.
    /// </summary>
    static public bool IsConvex(IReadOnlyList<DPoint2d> points)
        {
        for (int i = 0; i < points.Count; i++)
            {
            var xz = points[i == 0 ? points.Count - 1 : i - 1];
            var zy = points[i == points.Count - 1 ? 0 : i + 1];
            // Wraps around both ends; collinear neighbours pass, only a right turn fails.
            if (IsLeft(xz, points[i], zy) < 0.0)
                return false;
            }
        return true;
        }

    /// <summary>
    /// Test if a point is inside a CCW hull.
    ///</summary>
    static public bool HullContainsPoint(IReadOnlyList<DPoint2d> hull, DPoint2d testPoint)
        {
        for (int i = 0; i < hull.Count; i++)
            {
            var wy = hull[i == hull.Count - 1 ? 0 : i + 1];
            // Points on an edge give zero and count as inside.
            if (IsLeft(hull[i], wy, testPoint) < 0.0)
                return false;
            }
        return true;
        }
    }
}
