/*
 * Provides the B-spline arithmetic behind span extraction and cubic interpolation. ExtractBezier
 * turns one knot span into Bezier control points by blending neighbouring control points where the
 * span's end knots lack full multiplicity. It works in weighted (x, y, z, w) or plain xyz form.
 * EvaluateWeights builds every basis value at a parameter by a triangular recurrence, and the
 * CubicWeights and CubicWeightsAtKnot pairs do the same for cubics from explicit knot neighbours.
 * BsplineFit combines these with Eliminate4Coefficients to fill the rows of tridiagonal
 * interpolation systems.
 */
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
    {
    public static class Bspline
        {
        // extract one segment of bspline into a bezier.
        public static void ExtractBezier (DPoint3d[] cp0, double[] w0, int cpIndex0, double[] knots, int knotIndex0,
                        int order, DPoint4d[] cpOut)
            {
            int j;
            int a;
            double cc;
            int i, k;

            // Without weights, w is set to 1. A blend of two 1s stays 1, so the loops below skip
            // the w update in that case.
            if (null != w0)
                {
                for (i = 0; i < order; i++)
                    {
                    cpOut[i].x = cp0[i + cpIndex0].x;
                    cpOut[i].y = cp0[i + cpIndex0].y;
                    cpOut[i].z = cp0[i + cpIndex0].z;
                    cpOut[i].w = w0[i + cpIndex0];
                    }
                }
            else
                {
                for (i = 0; i < order; i++)
                    {
                    cpOut[i].x = cp0[i + cpIndex0].x;
                    cpOut[i].y = cp0[i + cpIndex0].y;
                    cpOut[i].z = cp0[i + cpIndex0].z;
                    cpOut[i].w = 1.0;
                    }
                }




            // n is the degree and the span is [knots[knotIndex0], knots[knotIndex0 + 1]]. cp0 must
            // hold order points from cpIndex0, and knots must be readable from knotIndex0 - n + 1
            // to knotIndex0 + n.
            int n = order - 1;

            double alpha;
            double alphaComplement;

            double knot0 = knots[knotIndex0];
            double knot1 = knots[knotIndex0 + 1];


            j = n;
            // Each pass inserts knot0 once more while the walked knot is still below knot0, and
            // stops at full multiplicity or when j reaches 1. For order 4 with distinct knots, the
            // first pass updates cpOut[0] and cpOut[1] and the second only cpOut[0]. Ascending a
            // means cpOut[a + 1] still holds its old value when read.
            for (i = knotIndex0 - n + 1; (knots[i] < knot0) && (j > 1); i++, j--)
                {
                for (a = 0; a < j - 1; a++)
                    {
                    cc = knots[i + a];

                    alpha = (knot0 - cc) / (knots[i + j + a] - cc);
                    alphaComplement = 1.0 - alpha;

                    cpOut[a].x = cpOut[a + 1].x * alpha + cpOut[a].x * alphaComplement;
                    cpOut[a].y = cpOut[a + 1].y * alpha + cpOut[a].y * alphaComplement;
                    cpOut[a].z = cpOut[a + 1].z * alpha + cpOut[a].z * alphaComplement;
                    if (null != w0)
                        cpOut[a].w = cpOut[a + 1].w * alpha + cpOut[a].w * alphaComplement;

                    }
                }

            // The right side mirrors the left, walking down from knots[knotIndex0 + n] while knots
            // exceed knot1. It updates from cpOut[n] downward, so cpOut[a - 1] is still unchanged
            // when blended in.
            for (j = n, i = n + knotIndex0; (knots[i] > knot1) && (j > 1); i--, j--)
                {
                for (a = n, k = i; a > n + 1 - j; a--, k--)
                    {
                    cc = knots[k];
                    alpha = (knot1 - cc) / (knot0 - cc);
                    alphaComplement = 1.0 - alpha;
                    cpOut[a].x = cpOut[a - 1].x * alpha + cpOut[a].x * alphaComplement;
                    cpOut[a].y = cpOut[a - 1].y * alpha + cpOut[a].y * alphaComplement;
                    cpOut[a].z = cpOut[a - 1].z * alpha + cpOut[a].z * alphaComplement;
                    if (null != w0)
                        cpOut[a].w = cpOut[a - 1].w * alpha + cpOut[a].w * alphaComplement;
                    }

                }


            }

        // extract one segment of bspline into a bezier.
        public static void ExtractBezier (DPoint3d[] cp0, int cpIndex0, double[] knots, int knotIndex0,
                        int order, DPoint3d[] cpOut)
            {
            int j;
            int a;
            double cc;
            int i, k;

            // Uses the same two passes as the weighted version, with DPoint3d.Interpolate taking
            // the place of the per-coordinate blend.
            for (i = 0; i < order; i++)
                {
                cpOut[i] = cp0[i + cpIndex0];
                }






            int n = order - 1;

            double alpha;

            double knot0 = knots[knotIndex0];
            double knot1 = knots[knotIndex0 + 1];

            j = n;

            for (i = knotIndex0 - n + 1; (knots[i] < knot0) && (j > 1); i++, j--)
                {
                for (a = 0; a < j - 1; a++)
                    {
                    cc = knots[i + a];

                    alpha = (knot0 - cc) / (knots[i + j + a] - cc);

                    cpOut[a] = DPoint3d.Interpolate (cpOut[a], alpha, cpOut[a + 1]);
                    }
                }

            for (j = n, i = n + knotIndex0; (knots[i] > knot1) && (j > 1); i--, j--)
                {
                for (a = n, k = i; a > n + 1 - j; a--, k--)
                    {
                    cc = knots[k];
                    alpha = (knot1 - cc) / (knot0 - cc);
                    cpOut[a] = DPoint3d.Interpolate (cpOut[a], alpha, cpOut[a - 1]);
                    }

                }


            }

        /// <summary>
        /// Fills weights[0..order-1], with weights needing order entries, with the basis values at
        /// knotValue for the span at knotIndex0. Pass k splits each weights[m] into a (1 - alpha)
        /// share kept at m and an alpha share carried in a to m + 1. The two shares add back to the
        /// old value, so the weights keep summing to 1. For example, order 2 with knots 0 and 1 and
        /// knotValue 0.25 gives 0.75 and 0.25.
        /// </summary>
        public static void EvaluateWeights (double knotValue, double[] knots, int knotIndex0,
                        int order, double[] weights)
            {
            int m, j, l;
            double alpha;
            double a, c, b;
            int n = order - 1;
            weights[0] = 1.0;

            for (int k = 0; k < n; k++)
                {
                l = 1 + knotIndex0;
                a = 0.0;
                for (m = 0; m <= k; m++)
                    {
                    b = knots[knotIndex0 - k + m];

                    double w1, w2;

                    w1 = knots[l];
                    l++;

                    alpha = (knotValue - b) / (w1 - b);
                    c = weights[m];
                    w2 = c * alpha;
                    weights[m] = ((1.0 - alpha) * c) + a;
                    a = w2;

                    }

                j = k + 1;
                weights[j] = a;

                }

            }




        // Evaluate coefficients for cubic intepolant at a specified interval.
        public static void CubicWeights (double[] knots, int knotIndexAtIntervalLeft,
                double coordinate,
                out double w0, out double w1, out double w2, out double w3
                )
            {
            // For the interval [knots[i], knots[i + 1]] with i = knotIndexAtIntervalLeft, this
            // reads knots from i - 2 to i + 3.
            CubicWeights
                (
                knots[knotIndexAtIntervalLeft - 2],
                knots[knotIndexAtIntervalLeft - 1],
                knots[knotIndexAtIntervalLeft],
                coordinate,
                knots[knotIndexAtIntervalLeft + 1],
                knots[knotIndexAtIntervalLeft + 2],
                knots[knotIndexAtIntervalLeft + 3],
                out w0, out w1, out w2, out w3
                );
            }

        // Evaluate coefficients for cubic interpolant at a specified interval.
        // Cubic interpolant of
        //      w0 * p[i-2] + w1 * p[i-1] + w2 * p[i] + w3 * p[i+1]
        public static void CubicWeights (
                double a0, double a1, double a2, double coordinate, double b0, double b1, double b2,
                out double w0, out double w1, out double w2, out double w3
                )
            {
            // Three first-level blends, each a 4-vector of coefficients on the four control
            // points, merge twice more in a triangle, and the last vector's x, y, z, w are the
            // weights. Every fraction divides by a knot difference, so those spans must be
            // nonzero.
            double alphaA0 = (coordinate - a0) / (b0 - a0);
            double alphaC2 = coordinate - a1;
            double alphaA1 = alphaC2 / (b1 - a1);
            double alphaB0 = coordinate - a2;
            double alphaC0 = alphaB0 / (b2 - a2);
            DPoint4d left = new DPoint4d (1.0 - alphaA0, alphaA0, 0.0, 0.0);
            DPoint4d right = new DPoint4d (0.0, 1.0 - alphaA1, alphaA1, 0.0);
            DPoint4d top = new DPoint4d (0.0, 0.0, (1.0 - alphaC0), alphaC0);

            left = DPoint4d.Interpolate (left, alphaC2 / (b0 - a1), right);
            right = DPoint4d.Interpolate (right, alphaB0 / (b1 - a2), top);
            top = right;
            left = DPoint4d.Interpolate (left, alphaB0 / (b0 - a2), top);
            w0 = left.x;
            w1 = left.y;
            w2 = left.z;
            w3 = left.w;
            return;
            }
        public static void CubicWeightsAtKnot (double[] knots, int knotIndex, out double w0, out double w1, out double w2)
            {
            Bspline.CubicWeightsAtKnot
                (
                knots[knotIndex - 2],
                knots[knotIndex - 1],
                knots[knotIndex],
                knots[knotIndex + 1],
                knots[knotIndex + 2],
                out w0, out w1, out w2
                );

            }
        // Evaluate coefficients for cubic intepolant at a specified knot.
        public static void CubicWeightsAtKnot (
                double a0, double a1, double a2, double b0, double b1,
                out double w0, out double w1, out double w2
                )
            {
            // At a knot only three cubic basis functions are nonzero, so one blend level fewer is
            // needed. For uniform knots 0 to 4 at knot 2, left is (1/3, 2/3, 0) and right is (0,
            // 2/3, 1/3); blending them halfway gives (1/6, 2/3, 1/6).
            double alphaA0 = (a2 - a0) / (b0 - a0);


            double a12 = a2 - a1;
            double alphaA1 = a12 / (b1 - a1);


            DPoint3d left = new DPoint3d (1 - alphaA0, alphaA0, 0);
            DPoint3d right = new DPoint3d (0.0, 1.0 - alphaA1, alphaA1);

            left = DPoint3d.Interpolate (left, a12 / (b0 - a1), right);
            w0 = left.x;
            w1 = left.y;
            w2 = left.z;
            }


        [return: MarshalAs (UnmanagedType.U1)]
        public static bool Eliminate4Coefficients
                (double a0, double a1, double a2, double a3, ref DPoint3d rhsA,
                double b0, double b1, double b2, double b3, ref DPoint3d rhsB,
                out double alpha, out double c0, out double c1, out double c2, out double c3, out DPoint3d rhsC
                )
            {
            // alpha is a3 / b3 from Geometry.SafeDivide with 0.0 as the fallback. Subtracting
            // alpha times row B zeroes c3 and updates the right side to match. The returned flag
            // reports whether that division succeeded.
            bool flag = Geometry.SafeDivide (out alpha, a3, b3, 0.0);
            c0 = a0 - alpha * b0;
            c1 = a1 - alpha * b1;
            c2 = a2 - alpha * b2;
            c3 = a3 - alpha * b3;
            rhsC.x = rhsA.x - rhsB.x * alpha;
            rhsC.y = rhsA.y - rhsB.y * alpha;
            rhsC.z = rhsA.z - rhsB.z * alpha;
            return flag;
            }
        }
    }
