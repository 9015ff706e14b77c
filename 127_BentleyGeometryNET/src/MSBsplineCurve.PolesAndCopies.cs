// Members of the B-spline curve that the structural model implementation (017) calls and no file held:
// creation through points, weights and knots as lists, pole access, tangent, closest point and the
// transformed/reversed copies, all over the curve's own poles, knots and point evaluation.
namespace Bentley.GeometryNET
{
    using System;
    using System.Collections.Generic;

    public partial class MSBsplineCurve
    {
        /// <summary>A curve from poles whose weights are not yet applied.</summary>
        public static MSBsplineCurve CreateFromPoles (IList<DPoint3d> poles, IList<double> weights, IList<double> knots, int order, bool closed)
            {
            return CreateFromPoles (poles, weights, knots, order, closed, false);
            }

        /// <summary>A curve through the points (order 2: it passes through every point).</summary>
        public static MSBsplineCurve CreateFromPoints (DPoint3d[] points)
            {
            return CreateFromPoles (points, null, null, 2, false, false);
            }

        /// <summary>The weights, or null for a non-rational curve.</summary>
        public IList<double> Weights
            {
            get
                {
                if (!IsRational)
                    return null;
                List<double> weights = new List<double> ();
                for (uint i = 0; i < PoleCount; i++)
                    weights.Add (get_WeightAt (i));
                return weights;
                }
            }

        public IList<double> Knots
            {
            get
                {
                List<double> knots = new List<double> ();
                for (uint i = 0; i < KnotCount; i++)
                    knots.Add (get_KnotAt (i));
                return knots;
                }
            }

        /// <summary>The pole at the index, with its weight taken off.</summary>
        public DPoint3d get_PoleAt (uint index)
            {
            DPoint3d p = Poles[(int)index];
            double w = IsRational ? get_WeightAt (index) : 1.0;
            return new DPoint3d (p.X / w, p.Y / w, p.Z / w);
            }

        /// <summary>Point and tangent (derivative by fraction, by central difference) at a fraction.</summary>
        public void FractionToPoint (out DPoint3d point, out DVector3d tangent, double fraction)
            {
            const double h = 1.0e-6;
            FractionToPoint (out point, fraction);
            double f0 = Math.Max (0.0, fraction - h), f1 = Math.Min (1.0, fraction + h);
            DPoint3d p0, p1;
            FractionToPoint (out p0, f0);
            FractionToPoint (out p1, f1);
            double d = f1 - f0;
            tangent = new DVector3d ((p1.X - p0.X) / d, (p1.Y - p0.Y) / d, (p1.Z - p0.Z) / d);
            }

        /// <summary>Closest point of the curve to a space point, and its fraction (sampled, then refined).</summary>
        public void ClosestPoint (out DPoint3d curvePoint, out double fraction, ref DPoint3d spacePoint)
            {
            const int n = 256;
            DPoint3d target = spacePoint;
            Func<double, double> dist = f => { DPoint3d q; FractionToPoint (out q, f); return Sq (q.X - target.X) + Sq (q.Y - target.Y) + Sq (q.Z - target.Z); };
            int best = 0;
            double bestD = double.MaxValue;
            for (int i = 0; i <= n; i++)
                {
                double d = dist ((double)i / n);
                if (d < bestD) { bestD = d; best = i; }
                }
            double a = Math.Max (0.0, (best - 1.0) / n), b = Math.Min (1.0, (best + 1.0) / n);
            for (int k = 0; k < 60; k++)
                {
                double m1 = a + (b - a) / 3.0, m2 = b - (b - a) / 3.0;
                if (dist (m1) <= dist (m2)) b = m2; else a = m1;
                }
            fraction = 0.5 * (a + b);
            FractionToPoint (out curvePoint, fraction);
            }

        static double Sq (double x) { return x * x; }

        /// <summary>A copy with every pole transformed (weights, knots, order and closure kept).</summary>
        public MSBsplineCurve CopyTransformed (ref DTransform3d transform)
            {
            List<DPoint3d> poles = new List<DPoint3d> ();
            for (uint i = 0; i < PoleCount; i++)
                {
                DPoint3d p;
                transform.Multiply (out p, get_PoleAt (i));
                poles.Add (p);
                }
            return CreateFromPoles (poles, Weights, Knots, Order, IsClosed, false);
            }

        public MSBsplineCurve CopyReversed ()
            {
            MSBsplineCurve copy = CreateFromPoles (new List<DPoint3d> (PoleArray ()), Weights, Knots, Order, IsClosed, false);
            copy.MakeReversed ();
            return copy;
            }

        IEnumerable<DPoint3d> PoleArray ()
            {
            for (uint i = 0; i < PoleCount; i++)
                yield return get_PoleAt (i);
            }
    }
}
