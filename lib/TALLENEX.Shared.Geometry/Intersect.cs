using System;
using System.Collections.Generic;
using TALLENEX.Shared.Geometry.SolidModel;

namespace TALLENEX.Shared.Geometry
{
    public static class Intersect
    {
        /// <summary>
        /// Directions whose dot product is within this of 1 count as parallel.
        /// </summary>
        public const double AngularTolerance = 1e-6;

        /// <summary>
        /// Points closer than this count as the same point.
        /// </summary>
        public const double LinearTolerance = 0.001;

        /// <summary>
        /// Points where the unbounded line meets the cone surface (only the sheet on the side of
        /// the cone's radius, not its mirror beyond the apex); null when there are none.
        /// </summary>
        public static Vector3[] LineCone(Line line, Cone cone)
        {
            double s = cone.SinAngle, c = cone.CosAngle, r = cone.Radius;
            Vector3 d0 = line.Origin - cone.Origin;
            Vector3 dir = line.Direction;
            double h0 = d0 % cone.Axis, hd = dir % cone.Axis;
            double k = r * s + c * h0;
            // rho² s² = (r s + h c)² along the line, as a quadratic in the line parameter.
            double a = s * s * (dir % dir - hd * hd) - c * c * hd * hd;
            double b = 2 * s * s * (d0 % dir - h0 * hd) - 2 * c * hd * k;
            double e = s * s * (d0 % d0 - h0 * h0) - k * k;
            List<double> roots = new List<double>();
            if (Math.Abs(a) < 1e-12)
            {
                if (Math.Abs(b) > 1e-12)
                    roots.Add(-e / b);
            }
            else
            {
                double disc = b * b - 4 * a * e;
                if (disc >= 0)
                {
                    roots.Add((-b - Math.Sqrt(disc)) / (2 * a));
                    if (disc > 0)
                        roots.Add((-b + Math.Sqrt(disc)) / (2 * a));
                }
            }
            List<Vector3> points = new List<Vector3>();
            foreach (double t in roots)
            {
                Vector3 p = line.EvaluatePosition(t);
                if (Math.Abs(cone.Evaluate(p)) <= LinearTolerance)
                    points.Add(p);
            }
            return points.Count > 0 ? points.ToArray() : null;
        }

        /// <summary>
        /// Points where the full circle of the arc crosses the cone surface, found by sampling the
        /// circle every 5° and refining each change of side; circles that only touch the surface
        /// are not found. Null when there are none.
        /// </summary>
        public static Vector3[] ArcCone(Arc arc, Cone cone)
        {
            const int samples = 72;
            List<Vector3> points = new List<Vector3>();
            double step = 2 * Math.PI / samples;
            double f0 = cone.Evaluate(arc.EvaluatePosition(0));
            for (int i = 1; i <= samples; i++)
            {
                double t0 = (i - 1) * step, t1 = i * step;
                double f1 = cone.Evaluate(arc.EvaluatePosition(t1));
                if (f0 == 0)
                    points.Add(arc.EvaluatePosition(t0));
                else if (f0 * f1 < 0)
                {
                    double lo = t0, hi = t1, flo = f0;
                    for (int n = 0; n < 50; n++)
                    {
                        double mid = (lo + hi) / 2, fm = cone.Evaluate(arc.EvaluatePosition(mid));
                        if (flo * fm <= 0)
                            hi = mid;
                        else
                        {
                            lo = mid;
                            flo = fm;
                        }
                    }
                    points.Add(arc.EvaluatePosition((lo + hi) / 2));
                }
                f0 = f1;
            }
            return points.Count > 0 ? points.ToArray() : null;
        }
    }
}
