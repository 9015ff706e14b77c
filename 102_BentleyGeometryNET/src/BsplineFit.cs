/*
 * Builds parameter values for a run of points (uniform fractional, uniform integer or cumulative
 * chord length, optionally rescaled by ScaleTo01) and fits a cubic B-spline through the points
 * with them. Both fitting routines turn n parameters into an n+4 entry knot vector with
 * ExpandKnotArray, set up one TriDiagonalSystem row per pole and solve it in place on a copy of
 * the points. Rows 0 and n-1 pin the end poles to the end points, and interior rows interpolate at
 * parameters 2 through n-3. TryCubicFitBessel fills rows 1 and n-2 with end tangents from
 * SetupBesselTangent, while TryCubicInterpolationWithCubicMatch fills them with interpolation at
 * parameters 1 and n-2, reduced to three bands.
 */
using System.Linq;
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
{
    /// <summary>
    /// Auxiliary methods for converting a set of points to bspline
    /// </summary>
    public static class BsplineFit
    {
        /// <summary>
        /// Evaluate a three point lagrange interpolant and its derivative.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool LagrangeQuadraticWithDerivative(double x, double x0, double x1, double x2, out double f, out double df)
            {
            // Computes the quadratic basis that is 1 at x0 and 0 at x1 and x2; df is its
            // derivative because the derivative of (x-x1)(x-x2) is (x-x1)+(x-x2). Example x0=0,
            // x1=1, x2=2, x=0: a=0.5, b=-1, c=-2, so f=1 and df=-1.5.
            double a;
            bool status;
            // f = (x-x1)(x-x2)/(x0-x1)(x0-x2)
            status = Geometry.SafeDivide (out a, 1.0, (x0 - x1) * (x0 - x2), 1.0);
            double b = x - x1;
            double c = x - x2;
            f = b * c * a;
            df = (b + c) * a;
            return status;
            }
        /// <summary>
        /// Compute matrix and rhs for a bessel-like tangent.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool SetupBesselTangent(double knot0, ref DPoint3d xyz0, double knot1, ref DPoint3d xyz1, double knot2, ref DPoint3d xyz2, out DPoint3d rhsPoint, out double factor)
            {
            // Lagrange terms
            double g0, g1, g2, dg0, dg1, dg2;
            // Each call evaluates at knot0 but rotates the node order so the leading node is
            // knot0, knot1, knot2 in turn, giving each point's basis derivative at knot0.
            bool b0 = LagrangeQuadraticWithDerivative(knot0, knot0, knot1, knot2, out g0, out dg0);
            bool b1 = LagrangeQuadraticWithDerivative(knot0, knot1, knot2, knot0, out g1, out dg1);
            bool b2 = LagrangeQuadraticWithDerivative(knot0, knot2, knot0, knot1, out g2, out dg2);
            bool b3;
            // Coincident knots leave a basis undefined, so both outputs are zeroed and the tangent
            // is rejected.
            if (!b0 || !b1 || !b2)
                {
                factor = 0.0;
                rhsPoint = new DPoint3d ();
                return false;
                }
            // Weighting the points by the basis derivatives gives the slope at knot0 of the
            // quadratic through all three points, returned unscaled as a tangent row's right-hand
            // side.
            DPoint3d mapPoint = DPoint3d.Add (xyz0, dg0, xyz1, dg1, xyz2, dg2);
            // factor is 3 over the first parameter step; the division fails when knot1 equals
            // knot0.
            b3 = Geometry.SafeDivide(out factor, 3.0, knot1 - knot0, 0.0);
            if (!b3)
                {
                factor = 0.0;
                rhsPoint = new DPoint3d ();
                return false;
                }
            rhsPoint = mapPoint;
            return true;
            }

        /// <summary>
        /// Ccreate knots so the integer knots have uniform spacing from 0 to 1.
        /// </summary>
        public static double[] ComputeUniformFractionalKnots (int numKnot)
            {
            // Counts below 1 give null; a count of 1 gives the single knot 0.
            if (numKnot < 1)
                return null;
            double[] knots = new double[numKnot];
            int i;
            knots[0] = 0;
            if (numKnot > 1)
                {
                // Example numKnot=5: a=0.25 and the knots are 0, 0.25, 0.5, 0.75, 1.
                double a = 1.0 / (double)(numKnot - 1);
                int n = numKnot - 1;
                for (i = 1; i < n; i++)
                    knots[i] = (double)i * a;
                // The last knot is set to exactly 1 instead of n*a so rounding cannot leave it
                // just off 1.
                knots[n] = 1;
                }
            return knots;
            }

        /// <summary>
        /// Create knots with uniform integer spacing (from 0)
        /// </summary>
        public static double[] ComputeUniformIntegerKnots (int numKnot)
            {
            if (numKnot < 1)
                return null;
            // Knots are 0, 1, ..., numKnot-1.
            double[] knots = new double[numKnot];
            int i;
            knots[0] = 0;
            if (numKnot > 1)
                for (i = 1; i < numKnot; i++)
                    knots[i] = (double)i;
            return knots;
            }

        /// <summary>
        /// Create knots based on point to point distances
        /// </summary>
        public static double[] ComputeChordLengthKnots (DPoint3d[] points, int numPoints) 
            {
            if (numPoints < 1)
                return null;
            double[] knots = new double[numPoints];
            int i;
            int im1;
            knots[0] = 0;
            if (numPoints > 1)
                for (i = 1; i < numPoints; i++)
                    {
                    im1 = i - 1;
                    // Each knot is the running sum of distances, so points (0,0,0), (3,4,0),
                    // (3,4,12) give 0, 5, 17; repeated points give repeated knots, and points must
                    // hold at least numPoints entries.
                    knots[i] = points[im1].Distance(points[i]) + knots[im1];
                    }
            return knots;
            }

        /// <summary>
        /// Scale values from their current range to a 0 to 1 range.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool ScaleTo01(double[] values, int n) 
            {
            int i;
            bool stat;
            double f;

            // Divides by the last value only, so the result spans 0 to 1 only when values[0] is
            // already 0, as the knot builders here produce; chord knots 0, 5, 17 become 0, 5/17,
            // 1. n must be at least 1.
            stat = Geometry.SafeDivide (out f, 1.0, values[n - 1], 1.0);
            // A zero last value, such as chord knots of coincident points, fails the division and
            // leaves the values unchanged.
            if (stat)
                {
                for (i = 1; i < n; i++)
                    values[i] *= f;
                }
            return stat;
            }

        /// <summary>
        /// Expand (replicate) a knot vector.
        /// </summary>
        public static int ExpandKnotArray(double[]source, int index0, int numReplication0,
                int firstCopyIndex, int lastCopyIndex,
                int index1, int numReplication1, double[]dest ) 
            {
            int i, j, k;

            // Writes numReplication0 copies of source[index0], then
            // source[firstCopyIndex..lastCopyIndex] inclusive, then numReplication1 copies of
            // source[index1]; dest must have room, and the return value is the count written.
            for (i = 0; i < numReplication0; i++)
                dest[i] = source[index0];

            // With lastCopyIndex below firstCopyIndex nothing is copied; with counts 4 and 4 and
            // range 2..n-3 the total is n+4, and for n=4 the range is empty, giving 8.
            for (j = firstCopyIndex; j <= lastCopyIndex; j++)
                dest[i++] = source[j];

            for (k = numReplication1; k > 0; k--)
                dest[i++] = source[index1];
            return i;
            }

        /// <summary>
        /// Fits a cubic B-spline whose end poles are the end points, whose end slopes come from
        /// SetupBesselTangent and which passes through points 2 through n-3; points 1 and n-2 only
        /// shape the tangents. Returns false for fewer than 4 points, coincident leading or
        /// trailing parameters, or a failed solve.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool TryCubicFitBessel (
                double[] interpolationKnots,
                DPoint3d[] interpolationPoints,
                int numInterpolationPoints,
                out double[] splineKnots,
                out DPoint3d[] splinePoints
                )
            {
            splineKnots = null;
            splinePoints = null;
            // Each end tangent reads three points and the knot layout below needs at least four.
            if (numInterpolationPoints < 4)
                return false;
            TriDiagonalSystem tds = new TriDiagonalSystem(numInterpolationPoints);
            double h;
            double f;
            double b0, b1, b2;
            DPoint3d u0, u1;
            if (!BsplineFit.SetupBesselTangent (
                    interpolationKnots[0],
                    ref interpolationPoints[0],
                    interpolationKnots[1],
                    ref interpolationPoints[1],
                    interpolationKnots[2],
                    ref interpolationPoints[2],
                    out u0,
                    out f
                    ))
                return false;
            int numMinus1End = numInterpolationPoints - 2;
            // Passing the last three points in reverse order makes the derivative be taken at the
            // last parameter.
            if (!BsplineFit.SetupBesselTangent (
                    interpolationKnots[numInterpolationPoints-1],
                    ref interpolationPoints[numInterpolationPoints - 1],
                    interpolationKnots[numInterpolationPoints - 2],
                    ref interpolationPoints[numInterpolationPoints - 2],
                    interpolationKnots[numInterpolationPoints - 3],
                    ref interpolationPoints[numInterpolationPoints - 3],
                    out u1,
                    out h
                    ))
                return false;

            // There are 4 copies of the first knot, interior knots 2 through n-3, and 4 copies of
            // the last knot, which makes n+4 entries.
            splineKnots = new double[numInterpolationPoints + 4];
            splinePoints = new DPoint3d[numInterpolationPoints];
            BsplineFit.ExpandKnotArray (interpolationKnots,
                        0, 4,
                        2, numInterpolationPoints - 3,
                        numInterpolationPoints - 1, 4, splineKnots
                        );
            // The end tangent of the cubic is 3 over the span to the nearest interior spline knot
            // times the first (last) pole step, so the tangent rows take that span.
            f = 3.0 / (splineKnots[4] - splineKnots[0]);
            // These replace the factors returned by SetupBesselTangent. splineKnots[n-1] is the
            // last interior knot t(n-3) and splineKnots[n+3] is t(n-1), so h is negative and row
            // n-2 reads h*(P(n-2)-P(n-1)), that is 3/span times P(n-1)-P(n-2); for n=4 the spans
            // reach the opposite end parameter.
            h = 3.0 / (splineKnots[numInterpolationPoints - 1] - splineKnots[numInterpolationPoints + 3]);

            for (int i = 2; i < numMinus1End; i++)
                {
                // Knot index i+2 holds parameter t(i), so each interior row makes the curve at
                // t(i) equal point i through poles i-1, i, i+1.
                Bspline.CubicWeightsAtKnot (splineKnots, i + 2, out b2, out b1, out b0);
                tds.SetRow (i, b2, b1, b0);
                }

            // Identity rows make the end poles equal the end points; row 1 sets f*(P1-P0) to u0
            // and row n-2 sets the end slope to u1.
            tds.SetRow (0, 0, 1, 0);
            tds.SetRow (1, -f, f, 0.0);
            tds.SetRow (numMinus1End, 0.0, h, -h);
            tds.SetRow (numInterpolationPoints - 1, 0, 1, 0);

            // The right-hand side starts as the points, with entries 1 and n-2 replaced by the
            // tangent vectors for the tangent rows.
            for (int i = 0; i < numInterpolationPoints; i++)
                splinePoints[i] = interpolationPoints[i];
            splinePoints[1] = u0;
            splinePoints[numMinus1End] = u1;

            // The solve overwrites splinePoints in place, turning right-hand sides into poles.
            return tds.FactorAndBackSubstitute (splinePoints, splinePoints);
            }

        /// <summary>
        /// Fits a cubic B-spline on the same knot vector that passes through all n points: end
        /// poles pinned, interior rows at t(2)..t(n-3), and rows 1 and n-2 interpolating at t(1)
        /// and t(n-2) inside the first and last spans. Returns false for fewer than 4 points or a
        /// failed solve.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool TryCubicInterpolationWithCubicMatch (
                double[] interpolationKnots,
                DPoint3d[] interpolationPoints,
                int numInterpolationPoints,
                out double[] splineKnots,
                out DPoint3d[] splinePoints
                )
            {
            splineKnots = null;
            splinePoints = null;
            if (numInterpolationPoints < 4)
                return false;
            splineKnots = new double[numInterpolationPoints + 4];
            splinePoints = new DPoint3d[numInterpolationPoints];
            BsplineFit.ExpandKnotArray(interpolationKnots, 0, 4, 2,
                    numInterpolationPoints - 3, numInterpolationPoints - 1, 4,
                    splineKnots
                    );
            TriDiagonalSystem tds = new TriDiagonalSystem(numInterpolationPoints);

            int i, numMinus2End, numMinus1End, numMinus3End;

            double h, k, m;      
            DPoint3d p1, p2, q1, q2;
            DPoint3d ait, bit;
            DPoint4d wp, wq;
            DPoint4d wai, wbi, waii, wbii, warem, wbrem;
            wai = new DPoint4d ();
            wbi = new DPoint4d ();
            waii = new DPoint4d ();
            wbii = new DPoint4d ();
            warem = new DPoint4d ();
            wbrem = new DPoint4d ();
            
            numMinus3End = numInterpolationPoints - 3;
            numMinus2End = numInterpolationPoints - 2;
            numMinus1End = numInterpolationPoints - 1;      
            
            p1 = interpolationPoints[1];
            p2 = interpolationPoints[2];
            q1 = interpolationPoints[numMinus2End];
            q2 = interpolationPoints[numMinus3End];

            for (i = 2; i < numInterpolationPoints - 2; i++)
                {
                Bspline.CubicWeightsAtKnot(splineKnots, i + 2, out k, out h, out m);
                // wai records row 2 as weights on poles 0..3, pole 0 weighted 0, and wbi records
                // row n-3 on poles n-4..n-1, for the reductions below.
                if (i == 2)
                    {
                    wp = new DPoint4d (0,k,h,m);
                    wai = wp;
                    }

                if (i == numMinus3End)
                    {
                    wq = new DPoint4d (k, h, m, 0);
                    wbi = wq;
                    }

                tds.SetRow(i, k, h, m);
                }

            double t1 = interpolationKnots[1];
            double t2 = interpolationKnots[numMinus2End];

            // Weights of poles 0..3 for the curve at t(1) in the span starting at knot index 3;
            // this condition touches pole 3, outside row 1's band.
            Bspline.CubicWeights (
                splineKnots, 3, t1,
                out warem.x, out warem.y, out warem.z, out warem.w
                );

            // Likewise the weights of poles n-4..n-1 at t(n-2) in the last span, where pole n-4
            // lies outside row n-2's band.
            Bspline.CubicWeights (
                splineKnots, numMinus1End, t2,
                out wbrem.x, out wbrem.y, out wbrem.z, out wbrem.w
                );

            double[] wNewSlope, wNewLast;
            wNewSlope = new double[4];
            wNewLast = new double[4];

            Bspline.EvaluateWeights (
                    t1, splineKnots, 3, 4, wNewSlope
                    );
            Bspline.EvaluateWeights (
                    t2, splineKnots,
                    numInterpolationPoints - 1,
                    4, wNewLast
                    );

            // With four points, poles 3 and 0 are the pinned end points, so their known
            // contributions move to the right-hand side and their weights are zeroed.
            if (numInterpolationPoints == 4)
                {
                waii = warem;
                wbii = wbrem;
                ait = DPoint3d.Add(p1, 1.0, interpolationPoints[3], -warem.w);
                waii.w = 0.0;
                bit = DPoint3d.Add(q1, 1.0, interpolationPoints[0], -wbrem.x);
                wbii.x = 0.0;
                }
            else
                {
                double g;
                // Row 2, interpolation at t(2) with right-hand side p2, is combined with the t(1)
                // condition so that waii and ait form a row on poles 0, 1, 2 only.
                Bspline.Eliminate4Coefficients(
                                warem.x, warem.y, warem.z, warem.w,
                                ref p1, wai.x, wai.y, wai.z, wai.w,
                                ref p2,
                                out g,
                                out waii.x, out waii.y, out waii.z, out waii.w,
                                out ait
                );

                // Every four-weight group is passed reversed, so, as in the four-point branch, the
                // weight on pole n-4 (wbrem.x) is the one removed, using row n-3 and q2.
                Bspline.Eliminate4Coefficients(
                    wbrem.w, wbrem.z, wbrem.y, wbrem.x,
                    ref q1, wbi.w, wbi.z, wbi.y, wbi.x,
                    ref q2,
                    out g,
                    out wbii.w, out wbii.z, out wbii.y, out wbii.x,
                    out bit
                    );
                }

            tds.SetRow(0, 0.0, 1.0, 0.0);
            // Row 1 takes the weights on poles 0, 1, 2 and row n-2 those on poles n-3, n-2, n-1,
            // the nonzero parts of the reduced rows.
            tds.SetRow(1, waii.x, waii.y, waii.z);
            tds.SetRow(numMinus2End, wbii.y, wbii.z, wbii.w);
            tds.SetRow(numInterpolationPoints - 1, 0.0, 1.0, 0.0);

            for (i = 0; i < numInterpolationPoints; i++)
                splinePoints[i] = interpolationPoints[i];

            // Rows 1 and n-2 take the adjusted right-hand sides from the reduction, so points 1
            // and n-2 are still interpolated.
            splinePoints[1] = ait;
            splinePoints[numMinus2End] = bit;
            return tds.FactorAndBackSubstitute (splinePoints, splinePoints);
            }
        }
    }
