using System;

namespace Bentley.GeometryNET
    {
    /// <summary>
    /// Real roots of low degree polynomials. Power coefficient arrays hold c[i] for t^i.
    /// </summary>
    internal static class Roots
        {
        const double s_relTol = 1.0e-14;

        static double Cbrt (double x)
            {
            return x < 0.0 ? -Math.Pow (-x, 1.0 / 3.0) : Math.Pow (x, 1.0 / 3.0);
            }

        /// <summary>Real roots of c0 + c1 t + c2 t^2 (c2 nonzero). A double root is reported once.</summary>
        internal static int SolveQuadric (double[] c, double[] roots)
            {
            double p = c[1] / (2.0 * c[2]);
            double q = c[0] / c[2];
            double d = p * p - q;
            if (Math.Abs (d) <= s_relTol * Math.Max (p * p, Math.Abs (q)))
                {
                roots[0] = -p;
                return 1;
                }
            if (d < 0.0)
                return 0;
            double sqrtD = Math.Sqrt (d);
            roots[0] = -p - sqrtD;
            roots[1] = -p + sqrtD;
            return 2;
            }

        /// <summary>Real roots of c0 + c1 t + c2 t^2 + c3 t^3 (c3 nonzero).</summary>
        internal static int SolveCubic (double[] c, double[] roots)
            {
            // Normal form t^3 + A t^2 + B t + C, then t = x - A/3 gives x^3 + 3 p x + 2 q = 0.
            double A = c[2] / c[3], B = c[1] / c[3], C = c[0] / c[3];
            double sqA = A * A;
            double p = (-sqA / 3.0 + B) / 3.0;
            double q = (2.0 / 27.0 * A * sqA - A * B / 3.0 + C) / 2.0;
            double cbP = p * p * p;
            double d = q * q + cbP;
            int rootCount;
            if (Math.Abs (d) <= s_relTol * Math.Max (q * q, Math.Abs (cbP)))
                {
                if (q == 0.0)
                    {
                    roots[0] = 0.0;
                    rootCount = 1;
                    }
                else
                    {
                    double u = Cbrt (-q);
                    roots[0] = 2.0 * u;
                    roots[1] = -u;
                    rootCount = 2;
                    }
                }
            else if (d < 0.0)
                {
                double phi = Math.Acos (Math.Max (-1.0, Math.Min (1.0, -q / Math.Sqrt (-cbP)))) / 3.0;
                double t = 2.0 * Math.Sqrt (-p);
                roots[0] = t * Math.Cos (phi);
                roots[1] = -t * Math.Cos (phi + Math.PI / 3.0);
                roots[2] = -t * Math.Cos (phi - Math.PI / 3.0);
                rootCount = 3;
                }
            else
                {
                double sqrtD = Math.Sqrt (d);
                roots[0] = Cbrt (sqrtD - q) - Cbrt (sqrtD + q);
                rootCount = 1;
                }
            for (int i = 0; i < rootCount; i++)
                roots[i] -= A / 3.0;
            return rootCount;
            }

        /// <summary>Real roots of c0 + ... + c4 t^4 (c4 nonzero), by the resolvent cubic.</summary>
        internal static int SolveQuartic (double[] c, double[] roots)
            {
            // Normal form t^4 + A t^3 + B t^2 + C t + D, then t = x - A/4 gives x^4 + p x^2 + q x + r = 0.
            double A = c[3] / c[4], B = c[2] / c[4], C = c[1] / c[4], D = c[0] / c[4];
            double sqA = A * A;
            double p = -3.0 / 8.0 * sqA + B;
            double q = sqA * A / 8.0 - A * B / 2.0 + C;
            double r = -3.0 / 256.0 * sqA * sqA + sqA * B / 16.0 - A * C / 4.0 + D;
            double[] coeffs = new double[4];
            double[] work = new double[3];
            int rootCount;
            if (Math.Abs (r) <= s_relTol * Math.Max (1.0, Math.Abs (p) + Math.Abs (q)))
                {
                // x (x^3 + p x + q) = 0
                coeffs[0] = q; coeffs[1] = p; coeffs[2] = 0.0; coeffs[3] = 1.0;
                rootCount = SolveCubic (coeffs, roots);
                roots[rootCount++] = 0.0;
                }
            else
                {
                coeffs[0] = r * p / 2.0 - q * q / 8.0;
                coeffs[1] = -r;
                coeffs[2] = -p / 2.0;
                coeffs[3] = 1.0;
                SolveCubic (coeffs, work);
                double z = work[0];
                double u = z * z - r;
                double v = 2.0 * z - p;
                if (Math.Abs (u) <= s_relTol * Math.Max (1.0, z * z)) u = 0.0;
                else if (u > 0.0) u = Math.Sqrt (u);
                else return 0;
                if (Math.Abs (v) <= s_relTol * Math.Max (1.0, Math.Abs (z))) v = 0.0;
                else if (v > 0.0) v = Math.Sqrt (v);
                else return 0;
                double[] quad = new double[3];
                double[] sub = new double[2];
                quad[0] = z - u; quad[1] = q < 0.0 ? -v : v; quad[2] = 1.0;
                rootCount = SolveQuadric (quad, sub);
                for (int i = 0; i < rootCount; i++) roots[i] = sub[i];
                quad[0] = z + u; quad[1] = q < 0.0 ? v : -v;
                int secondRootCount = SolveQuadric (quad, sub);
                for (int i = 0; i < secondRootCount; i++) roots[rootCount + i] = sub[i];
                rootCount += secondRootCount;
                }
            for (int i = 0; i < rootCount; i++)
                roots[i] -= A / 4.0;
            return rootCount;
            }

        /// <summary>Roots of a power polynomial whose negligible leading terms are dropped; sorted, optionally kept to [0,1].</summary>
        static int SolvePower (double[] c, double[] roots, bool restrictTo01)
            {
            double maxAbs = 0.0;
            foreach (double a in c) maxAbs = Math.Max (maxAbs, Math.Abs (a));
            int degree = c.Length - 1;
            while (degree > 0 && Math.Abs (c[degree]) <= s_relTol * maxAbs)
                degree--;
            double[] work = new double[4];
            int rootCount = 0;
            if (degree == 1)
                {
                work[0] = -c[0] / c[1];
                rootCount = 1;
                }
            else if (degree == 2)
                rootCount = SolveQuadric (c, work);
            else if (degree == 3)
                rootCount = SolveCubic (c, work);
            Array.Sort (work, 0, rootCount);
            int count = 0;
            for (int i = 0; i < rootCount; i++)
                {
                double t = work[i];
                if (restrictTo01)
                    {
                    if (t < -1.0e-12 || t > 1.0 + 1.0e-12)
                        continue;
                    t = Math.Max (0.0, Math.Min (1.0, t));
                    }
                roots[count++] = t;
                }
            return count;
            }

        /// <summary>Parameters where the quadratic Bezier with coefficients b0,b1,b2 equals target.</summary>
        internal static int SolveBezierQuadric (double b0, double b1, double b2, double target, double[] roots, bool restrictTo01)
            {
            b0 -= target; b1 -= target; b2 -= target;
            return SolvePower (new[] { b0, 2.0 * (b1 - b0), b0 - 2.0 * b1 + b2 }, roots, restrictTo01);
            }

        /// <summary>Parameters where the cubic Bezier with coefficients b0..b3 equals target.</summary>
        internal static int SolveBezierCubic (double b0, double b1, double b2, double b3, double target, double[] roots, bool restrictTo01)
            {
            b0 -= target; b1 -= target; b2 -= target; b3 -= target;
            return SolvePower (new[] { b0, 3.0 * (b1 - b0), 3.0 * (b0 - 2.0 * b1 + b2), b3 - 3.0 * b2 + 3.0 * b1 - b0 }, roots, restrictTo01);
            }

        /// <summary>
        /// Intersect the line a + b x + c y = 0 with the unit circle.
        /// solutionType: -2 the line is undefined (b, c and a all zero: every point qualifies), -1 no line (b, c zero),
        /// 0 no intersection, 1 tangent, 2 two points. Returns the number of points.
        /// </summary>
        internal static int IntersectImplicitLineUnitCircle (out double cos0, out double sin0, out double cos1, out double sin1,
                    out int solutionType, double a, double b, double c, double relTol)
            {
            cos0 = sin0 = cos1 = sin1 = 0.0;
            double r = Math.Sqrt (b * b + c * c);
            double scale = Math.Max (Math.Abs (a), r);
            if (r <= relTol * scale || r == 0.0)
                {
                solutionType = Math.Abs (a) <= relTol * scale ? -2 : -1;
                return 0;
                }
            // Foot of the perpendicular from the origin is d * n, with n the unit normal (b,c)/r.
            double nx = b / r, ny = c / r, d = -a / r;
            double hh = 1.0 - d * d;
            if (Math.Abs (hh) <= relTol * 16.0)
                {
                cos0 = cos1 = d * nx;
                sin0 = sin1 = d * ny;
                solutionType = 1;
                return 1;
                }
            if (hh < 0.0)
                {
                solutionType = 0;
                return 0;
                }
            double h = Math.Sqrt (hh);
            cos0 = d * nx + h * ny;
            sin0 = d * ny - h * nx;
            cos1 = d * nx - h * ny;
            sin1 = d * ny + h * nx;
            solutionType = 2;
            return 2;
            }
        }
    }
