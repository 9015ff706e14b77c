using Net = Bentley.GeometryNET;

namespace Bentley.Geometry.Common
{
    /// <summary>
    /// Knot code of IInterpolatingCurve.GetKnotCode that Bspline.ConvertToBspline fits with
    /// uniform knots; the numbers are those of CurveKnotCondition.
    /// </summary>
    internal enum KnotStyle
    {
        Uniform = CurveKnotCondition.Uniform,
    }

    /// <summary>
    /// End code of IInterpolatingCurve.GetEndConditionCode that Bspline.ConvertToBspline fits with
    /// the cubic-match fit, which leaves the first and last interior knots out of the spline (the
    /// two end spans continue the neighbouring cubic): CurveEndCondition.SkipKnotAtFirstInteriorPoint.
    /// </summary>
    internal enum EndCondition
    {
        ConstantSecondDerivative = CurveEndCondition.SkipKnotAtFirstInteriorPoint,
    }

    /// <summary>
    /// The cubic interpolation fits of Bentley.GeometryNET.BsplineFit for points of
    /// Bentley.Geometry, which the common geometry computes with.
    /// </summary>
    internal static class BsplineFit
    {
        public static double[] ComputeUniformFractionalKnots (int numKnot)
        {
            return Net.BsplineFit.ComputeUniformFractionalKnots (numKnot);
        }

        public static double[] ComputeChordLengthKnots (DPoint3d[] points, int numPoints)
        {
            return Net.BsplineFit.ComputeChordLengthKnots (ToNet (points), numPoints);
        }

        public static bool TryCubicFitBessel (double[] interpolationKnots, DPoint3d[] interpolationPoints, int numInterpolationPoints,
                out double[] splineKnots, out DPoint3d[] splinePoints)
        {
            Net.DPoint3d[] poles;
            bool ok = Net.BsplineFit.TryCubicFitBessel (interpolationKnots, ToNet (interpolationPoints), numInterpolationPoints, out splineKnots, out poles);
            splinePoints = FromNet (poles);
            return ok;
        }

        public static bool TryCubicInterpolationWithCubicMatch (double[] interpolationKnots, DPoint3d[] interpolationPoints, int numInterpolationPoints,
                out double[] splineKnots, out DPoint3d[] splinePoints)
        {
            Net.DPoint3d[] poles;
            bool ok = Net.BsplineFit.TryCubicInterpolationWithCubicMatch (interpolationKnots, ToNet (interpolationPoints), numInterpolationPoints, out splineKnots, out poles);
            splinePoints = FromNet (poles);
            return ok;
        }

        internal static Net.DPoint3d[] ToNet (DPoint3d[] points)
        {
            Net.DPoint3d[] result = new Net.DPoint3d[points.Length];
            for (int i = 0; i < points.Length; i++)
                result[i] = new Net.DPoint3d (points[i].x, points[i].y, points[i].z);
            return result;
        }

        static DPoint3d[] FromNet (Net.DPoint3d[] points)
        {
            if (null == points)
                return null;
            DPoint3d[] result = new DPoint3d[points.Length];
            for (int i = 0; i < points.Length; i++)
                result[i] = new DPoint3d (points[i].X, points[i].Y, points[i].Z);
            return result;
        }
    }

    internal static class Roots
    {
        /// <summary>
        /// Fractions in [0,1] where the Bezier polynomial with the given order coefficients equals
        /// target, in increasing order; returns their count (at most roots.Length). A span that
        /// lies on the target gives no roots. Found by subdivision: a piece whose coefficients all
        /// lie on one side of the target cannot reach it (convex hull).
        /// </summary>
        public static int SolveBezier (double[] coffs, int order, double target, double[] roots)
        {
            double[] b = new double[order];
            for (int i = 0; i < order; i++)
                b[i] = coffs[i] - target;
            int numRoots = 0;
            Subdivide (b, order, 0.0, 1.0, roots, ref numRoots);
            return numRoots;
        }

        static void Subdivide (double[] b, int order, double f0, double f1, double[] roots, ref int numRoots)
        {
            bool positive = false, negative = false;
            for (int i = 0; i < order; i++)
            {
                if (b[i] > 0.0) positive = true;
                if (b[i] < 0.0) negative = true;
            }
            if (!negative && !positive)
                return;
            if (positive != negative && b[0] != 0.0 && b[order - 1] != 0.0)
                return;
            if (f1 - f0 < 1.0e-13)
            {
                double root = 0.5 * (f0 + f1);
                if (numRoots < roots.Length && (numRoots == 0 || root - roots[numRoots - 1] > 1.0e-8))
                    roots[numRoots++] = root;
                return;
            }
            // de Casteljau split at the middle: the left piece takes the first entry of each row
            // of the triangle, the right piece the last entry.
            double[] work = (double[])b.Clone ();
            double[] left = new double[order];
            double[] right = new double[order];
            for (int k = 0; k < order; k++)
            {
                left[k] = work[0];
                right[order - 1 - k] = work[order - 1 - k];
                for (int i = 0; i < order - 1 - k; i++)
                    work[i] = 0.5 * (work[i] + work[i + 1]);
            }
            double fm = 0.5 * (f0 + f1);
            Subdivide (left, order, f0, fm, roots, ref numRoots);
            Subdivide (right, order, fm, f1, roots, ref numRoots);
        }
    }
}

namespace Bentley.Geometry
{
    /// <summary>
    /// Bezier extraction of Bentley.GeometryNET.Bspline for the Bentley.Geometry points that the
    /// common geometry's bezier servers hold.
    /// </summary>
    internal static class Bspline
    {
        /// <summary>
        /// Extract the bezier of the span starting at knots[knotIndex0] from order poles (and
        /// weights, or null for non-rational) starting at cpIndex0; writes order points to cpOut.
        /// </summary>
        public static void ExtractBezier (DPoint3d[] cp0, double[] w0, int cpIndex0, double[] knots, int knotIndex0,
                        int order, DPoint4d[] cpOut)
        {
            Bentley.GeometryNET.DPoint3d[] poles = Bentley.Geometry.Common.BsplineFit.ToNet (cp0);
            Bentley.GeometryNET.DPoint4d[] bezier = new Bentley.GeometryNET.DPoint4d[order];
            Bentley.GeometryNET.Bspline.ExtractBezier (poles, w0, cpIndex0, knots, knotIndex0, order, bezier);
            for (int i = 0; i < order; i++)
                cpOut[i] = new DPoint4d (bezier[i].X, bezier[i].Y, bezier[i].Z, bezier[i].W);
        }
    }
}
