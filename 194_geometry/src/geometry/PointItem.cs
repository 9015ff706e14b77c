/*
 * Samples curves into point lists. Line strings and segments give their own vertices. Spirals,
 * arcs and B-splines are sampled through a bounded parametric proxy: first the start point, then
 * the points from recursive bisection in AddMidPoints, then the end point. The three sampling
 * methods share the same body and return null when there is no proxy or the XY length is zero.
 */
using System.Collections.Generic;
using Bentley.Geometry;
using Bentley.Geometry.Common;
using wrapper;

namespace geometry
{
    public class PointItem : Item
    {

        public PointItem()
        {
        }

        /// <summary>
        /// Bisects the fraction range [lhs, rhs] while half the chord between its end points is at
        /// least ratio. It adds the left half's points, then the midpoint, then the right half's
        /// points, so the points come out in curve order.
        /// </summary>
        public static void AddMidPoints(List<WPoint3d> result, IBoundedParametricCurve proxy, double ratio, double lhs, double rhs)
        {
            // Recursion stops once the list holds more than 256 points. Because the test runs at
            // entry, the list can still grow past that by one point for each call that is waiting
            // on its left half.
            const int maxCapacity = 256;
            if (result.Count > maxCapacity)
                return;
            DPoint3d start = proxy.PointAtFraction(lhs);
            DPoint3d end = proxy.PointAtFraction(rhs);
            if (start.Distance(ref end) * 0.5 >= ratio && (rhs - lhs) * 0.5 >= 0)
            {
                // mid is half the width of the range, not a position; the midpoint fraction is lhs
                // + mid.
                double mid = (rhs - lhs) * 0.5;
                AddMidPoints(result, proxy, ratio, lhs, mid + lhs);
                double middle = mid + lhs;
                DPoint3d pt = proxy.PointAtFraction(middle);
                result.Add(Item.CreatePoint(ref pt));
                AddMidPoints(result, proxy, ratio, middle, rhs);
            }
        }

        public static List<WPoint3d> GetPoints(LineString str)
        {
            if (str == null) return null;

            List<WPoint3d> points = new List<WPoint3d>();

            int numOfPoints = str.GetPointCount();
            for (int p = 0; p < numOfPoints; p++)
            {
                DPoint3d pt = new DPoint3d();
                str.TryGetPoint(p, out pt);
                points.Add(Item.CreatePoint(ref pt));
            }
            return points;
        }

        public static List<WPoint3d> GetPoints(LineSegment seg)
        {
            if (seg == null) return null;

            List<WPoint3d> points = new List<WPoint3d>();

            DPoint3d spt = new DPoint3d(), ept = new DPoint3d();
            seg.GetLineSegment(out spt, out ept);
            points.Add(Item.CreatePoint(ref spt));
            points.Add(Item.CreatePoint(ref ept));

            return points;
        }

        public static List<WPoint3d> GetSpiralPoints(TransitionSpiral item)
        {
            if (item == null)
                return null;
            List<WPoint3d> result = new List<WPoint3d>();
            IBoundedParametricCurve proxy = GeometryProxy.BoundedParametricCurveProxy(item);
            if (proxy != null)
            {
                // When Globals.IsNotZero rejects the XY length, null is returned rather than an
                // empty list.
                if (Globals.IsNotZero(proxy.LengthXY()))
                {
                    DPoint3d first = proxy.PointAtFraction(0);
                    result.Add(Item.CreatePoint(ref first));
                    // ratio is 5% of the XY length. For a nearly straight curve of length 100,
                    // ratio is 5, so a range is split while its chord is at least 10. Widths 1,
                    // 1/2, 1/4 and 1/8 split and 1/16 does not, giving 15 interior points and 17
                    // in all.
                    AddMidPoints(result, proxy, proxy.LengthXY() * 0.05, 0.0, 1.0d);
                    DPoint3d last = proxy.PointAtFraction(1);
                    result.Add(Item.CreatePoint(ref last));
                    return result;
                }
            }
            return null;
        }

        public static List<WPoint3d> GetArcPoints(CircularArc item)
        {
            if (item == null)
                return null;
            List<WPoint3d> result = new List<WPoint3d>();
            IBoundedParametricCurve proxy = GeometryProxy.BoundedParametricCurveProxy(item);
            if (proxy != null)
            {
                if (Globals.IsNotZero(proxy.LengthXY()))
                {
                    DPoint3d first = proxy.PointAtFraction(0);
                    result.Add(Item.CreatePoint(ref first));
                    AddMidPoints(result, proxy, proxy.LengthXY() * 0.05, 0.0, 1.0d);
                    DPoint3d last = proxy.PointAtFraction(1);
                    result.Add(Item.CreatePoint(ref last));
                    return result;
                }
            }
            return null;
        }

        public static List<WPoint3d> GetBsplinePoints(BsplineCurve item)
        {
            if (item == null)
                return null;
            List<WPoint3d> result = new List<WPoint3d>();
            IBoundedParametricCurve proxy = GeometryProxy.BoundedParametricCurveProxy(item);
            if (proxy != null)
            {
                if (Globals.IsNotZero(proxy.LengthXY()))
                {
                    DPoint3d first = proxy.PointAtFraction(0);
                    result.Add(Item.CreatePoint(ref first));
                    AddMidPoints(result, proxy, proxy.LengthXY() * 0.05, 0.0, 1.0d);
                    DPoint3d last = proxy.PointAtFraction(1);
                    result.Add(Item.CreatePoint(ref last));
                    return result;
                }
            }
            return null;
        }
    }
}
