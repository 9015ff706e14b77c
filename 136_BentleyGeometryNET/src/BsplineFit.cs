using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
    {
    /* @doc BCBSplineFitClass
    @abrev BsplineFit
    @member Provides methods for:
    &bull Generation of knot vectors
    */
    public static class BsplineFit
        {
        /*-----------------------------------------------------------------------------------**//**
        * @description Compute second order lagrange quadratic interpolation and derivative.
        * @param x => coordinate
        * @param x0 => known coordinate
        * @param x1 => known coordinate
        * @param x2 => known coordinate
        * @param f <= basis values
        * @param df <= basis derivatives
        +----------------+----------------+----------------+----------------+----------------+------*/
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool LagrangeQuadraticWithDerivative (double x, double x0, double x1, double x2, out double f, out double df)
            {
            bool newTest;
            double factor, a, b;

            // Returns the Lagrange basis for node x0, which is 1 at x0 and 0 at x1 and x2;
            // coincident nodes give factor 1 and return false.
            newTest = Geometry.SafeDivide (out factor, 1.0, (x0 - x1) * (x0 - x2), 1.0);
            b = x - x1;
            a = x - x2;
            f = a * b * factor;
            df = (a + b) * factor;
            return newTest;
            }
        // Set up the normal equations for a cubic spline, from a bessel endpoint tangent.
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool SetupBesselTangent (double knot0, ref DPoint3d xyz0, double knot1, ref DPoint3d xyz1, double knot2, ref DPoint3d xyz2,
                                                        out DPoint3d rhsPoint, out double factor)
            {
            // Each of the three pairwise knot differences must be nonzero, or the method fails
            // with zero outputs.
            double l1 = knot0 - knot1;
            double l2 = knot0 - knot2;
            bool toReturn = Geometry.SafeDivide (out double invl2, 1.0, l2 * l1, 1.0); //if invl2 exists
            if (toReturn)
                {
                double d21 = knot1 - knot0;
                if (Geometry.SafeDivide (out double invl1, 1.0, (knot1 - knot2) * d21, 1.0)
                    && Geometry.SafeDivide (out double invl3, 1.0, (knot2 - knot0) * (knot2 - knot1), 1.0)
                    && Geometry.SafeDivide (out factor, 3.0, d21, 0.0))
                    {
                    double b = l1 + l2;
                    // Right-hand side combines the derivative of the quadratic through the three
                    // points at knot0, so the end tangent matches that parabola.
                    rhsPoint = DPoint3d.Add (xyz0, b * invl2, xyz1, l2 * invl1, xyz2, l1 * invl3);
                    return true;
                    }
                }
            rhsPoint = DPoint3d.Zero;
            factor = 0.0;
            return false;
            }
        /// <summary>
        /// Return an array with knots at integer indices: 0,1,2,...
        /// </summary>
        /// <param name="numKnot">number of knots</param>
        /// <returns>new allocated array</returns>
        public static double[] ComputeUniformIntegerKnots (int numKnot)
            {
            if (numKnot < 1)
                return null;
            double[] knots = new double[numKnot];
            knots[0] = 0.0;
            if (numKnot > 1)
                {
                for (int i = 1; i < numKnot; i++)
                    knots[i] = i;
                }
            return knots;
            }
        /// <summary>
        /// Return an array with knots at fractional index so the array has knots with values exactly from 0 to 1.
        /// In an application that will scale to another range, the result could be scaled.
        /// </summary>
        /// <param name="numKnot">number of knots</param>
        /// <returns>new allocated array</returns>
        public static double[] ComputeUniformFractionalKnots (int numKnot)
            {
            if (numKnot < 1)
                return null;
            double[] knots = new double[numKnot];
            knots[0] = 0.0;
            if (numKnot > 1)
                {
                int numInterval = numKnot - 1;
                // The last knot is set to exactly 1.0 so rounding in i*df cannot leave it short.
                double df = 1.0 / numInterval;
                for (int i = 1; i < numInterval; i++)
                    {
                    knots[i] = i * df;
                    }
                knots[numInterval] = 1.0;
                }
            return knots;
            }


        public static double[] ComputeChordLengthKnots (DPoint3d[] points, int numPoints)
            {
            if (numPoints < 1) return null;
            double[] knots = new double[numPoints];

            knots[0] = 0.0;
            if (numPoints > 1)
                {
                for (int i = 1; i < numPoints; i++)
                    {
                    int lastBase = i - 1;
                    // Knots accumulate point-to-point distances, so duplicate consecutive points
                    // produce repeated knots.
                    knots[i] = points[lastBase].Distance (points[i]) + knots[lastBase];
                    }
                }
            return knots;
            }

        /// <summary>
        /// scale an increasing set of numbers (preferred starting at absolute 0) to the range 0...1
        /// </summary>
        /// <returns>true if scaling was possible; if false, array is unchanged</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool ScaleTo01 (double[] values, int n)
            {
            // Divides by the last value; when it is zero the method returns false and leaves the
            // array unchanged. Index 0 is never scaled, so it is assumed to be 0.
            bool norlaniaTest = Geometry.SafeDivide (out double inv, 1.0, values[n - 1], 1.0);
            if (norlaniaTest == true)
                {
                for (int i = 1; i < n; i++)
                    {
                    values[i] = values[i] * inv;
                    }
                }
            return norlaniaTest;
            }

        /// <summary>
        /// Writes numReplication0 copies of source[index0], then
        /// source[firstCopyIndex..lastCopyIndex], then numReplication1 copies of source[index1];
        /// returns the count written, and dest must be large enough.
        /// </summary>
        public static int ExpandKnotArray
                (double[] source, int index0, int numReplication0, int firstCopyIndex,
                int lastCopyIndex, int index1, int numReplication1, double[] dest)
            {
            int sourcePointer = 0;
            int i;
            for (i = 0; i < numReplication0; i++)
                {
                dest[sourcePointer++] = source[index0];
                }
            for (i = firstCopyIndex; i <= lastCopyIndex; i++)
                {
                dest[sourcePointer++] = source[i];
                }
            for (i = 0; i < numReplication1; i++)
                {
                dest[sourcePointer++] = source[index1];
                }
            return sourcePointer;
            }

        // Primary interface for cubic spline interpolation in xyz space.
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool TryCubicFitBessel (double[] interpolationKnots, DPoint3d[] interpolationPoints, int numInterpolationPoints,
                        out double[] splineKnots, out DPoint3d[] splinePoints)
            {
            // Output parameters during return conditions
            splineKnots = null;
            splinePoints = null;
            // At least four points are needed, because each end tangent uses three points and the
            // interior rows need the fourth.
            if (numInterpolationPoints < 4)
                return false;
            int i;
            // Bessel at interpolationKnots[0]
            double fac0, fac1;
            if (!SetupBesselTangent (interpolationKnots[0], ref interpolationPoints[0],
                        interpolationKnots[1], ref interpolationPoints[1], interpolationKnots[2], ref interpolationPoints[2],
                        out DPoint3d rhsPoint0, out fac0))
                return false;
            int lastPointIndex = numInterpolationPoints - 1;
            if (!SetupBesselTangent (interpolationKnots[lastPointIndex], ref interpolationPoints[lastPointIndex],
                        interpolationKnots[lastPointIndex - 1], ref interpolationPoints[lastPointIndex - 1],
                        interpolationKnots[lastPointIndex - 2], ref interpolationPoints[lastPointIndex - 2],
                        out DPoint3d rhsPoint1, out fac1))
                return false;

            int numUnknownPoints = numInterpolationPoints - 2;
            int lastUnknownPointIndex = numUnknownPoints;



            // Allocate points and knot vector:
            int splineNumKnots = numInterpolationPoints + 4;
            splineKnots = new double[splineNumKnots];
            splinePoints = new DPoint3d[numInterpolationPoints];

            int rightKnotIndex = numInterpolationPoints - 1;

            // Form the spline knots (4 copies at the left and right, interior knots 2 through n-3 copied once)
            ExpandKnotArray (interpolationKnots, 0, 4, 2, rightKnotIndex - 2, rightKnotIndex, 4, splineKnots);
            // The end tangent of the cubic is 3 over the span to the nearest interior spline knot
            // times the first (last) pole step, so the tangent rows take that span.
            fac0 = 3.0 / (splineKnots[4] - splineKnots[0]);
            fac1 = 3.0 / (splineKnots[numInterpolationPoints - 1] - splineKnots[splineNumKnots - 1]);

            TriDiagonalSystem system = new TriDiagonalSystem (numInterpolationPoints);
            // Setup cubic spline at interior points:
            // indices in the system array are off by 2 relative to the knot and interpolation point associated with weights[3]
            for (i = 2; i < numInterpolationPoints - 2; i++)
                {
                // Weights come out in reverse order (w2, w1, w0) so that they fill the row as
                // sub-, main and super-diagonal entries.
                Bspline.CubicWeightsAtKnot (splineKnots, i + 2, out double w2, out double w1, out double w0);
                system.SetRow (i, w2, w1, w0);
                }

            // The first and last rows are identity rows, so the end poles equal the end points;
            // rows 1 and n-2 impose the Bessel tangents.
            system.SetRow (0, 0.0, 1.0, 0.0);
            system.SetRow (1, -fac0, fac0, 0.0);
            system.SetRow (lastUnknownPointIndex, 0.0, fac1, -fac1);
            system.SetRow (numInterpolationPoints - 1, 0.0, 1.0, 0.0);

            // Set and copy the interpolation points
            for (i = 0; i < numInterpolationPoints; i++)
                splinePoints[i] = interpolationPoints[i];
            // The tangent rows replace points 1 and n-2 as right-hand sides, so those input points
            // are not interpolated.
            splinePoints[1] = rhsPoint0;
            splinePoints[lastUnknownPointIndex] = rhsPoint1;

            // solve in place !!!
            return system.FactorAndBackSubstitute (splinePoints, splinePoints);
            }
        // Primary interface for cubic spline interpolation in xyz space, with matching cubic
        // polynomials across the second and next-to-last span.
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool TryCubicInterpolationWithCubicMatch
                (double[] interpolationKnots, DPoint3d[] interpolationPoints, int numInterpolationPoints,
                out double[] splineKnots, out DPoint3d[] splinePoints)
            {
            // Output parameters during return conditions
            splineKnots = null;
            splinePoints = null;
            if (numInterpolationPoints < 4)
                return false;
            // Allocate points and knot vector:
            int splineNumKnots = numInterpolationPoints + 4;
            int rightKnotIndex = numInterpolationPoints - 1;
            splineKnots = new double[splineNumKnots];
            splinePoints = new DPoint3d[numInterpolationPoints];

            // Form the spline knots (4 copies at the left, regular at interior points, 4 copies at the right)
            ExpandKnotArray (interpolationKnots, 0, 4, 2, numInterpolationPoints - 3,
                                rightKnotIndex, 4, splineKnots);

            TriDiagonalSystem system = new TriDiagonalSystem (numInterpolationPoints);
            int lastUnknownPointIndex = numInterpolationPoints - 2;
            int lastInteriorRowIndex = numInterpolationPoints - 3;
            DPoint3d point0 = interpolationPoints[1];
            DPoint3d point1 = interpolationPoints[2];
            DPoint3d pointN_3 = interpolationPoints[lastUnknownPointIndex];
            DPoint3d pointN_2 = interpolationPoints[lastInteriorRowIndex];
            DPoint4d rowWeights0 = new DPoint4d ();
            DPoint4d rowWeights1 = new DPoint4d ();
            // Setup cubic spline at interior points:
            // indices in the system array are off by 2 relative to the knot and interpolation point associated with weights[3]
            for (int i = 2; i < numInterpolationPoints - 2; i++)
                {
                Bspline.CubicWeightsAtKnot (splineKnots, i + 2, out double w2, out double w1, out double w0);
                if (i == 2)
                    rowWeights0 = new DPoint4d (0.0, w2, w1, w0);
                if (i == lastInteriorRowIndex)
                    rowWeights1 = new DPoint4d (w2, w1, w0, 0.0);
                system.SetRow (i, w2, w1, w0);
                }
            DPoint4d coefficient0 = new DPoint4d ();
            DPoint4d coefficient1 = new DPoint4d ();

            // Basis weights where the curve meets interpolationKnots[1], which is no longer a
            // knot; they span four poles and cannot go directly into a tridiagonal row.
            Bspline.CubicWeights (splineKnots, 3, interpolationKnots[1],
                            out coefficient0.x, out coefficient0.y, out coefficient0.z, out coefficient0.w);
            Bspline.CubicWeights (splineKnots, numInterpolationPoints - 1, interpolationKnots[lastUnknownPointIndex],
                            out coefficient1.x, out coefficient1.y, out coefficient1.z, out coefficient1.w);

            double[] lagrangeWeightsL = new double[4];
            double[] lagrangeWeightsR = new double[4];

            Bspline.EvaluateWeights (interpolationKnots[1], splineKnots, 3, 4, lagrangeWeightsL);
            Bspline.EvaluateWeights (interpolationKnots[lastUnknownPointIndex], splineKnots, numInterpolationPoints - 1,
                            4, lagrangeWeightsR);

            // For 4 points, there are no interior rows to eliminate with.
            DPoint3d point2, pointN_1;
            DPoint4d reduced0 = new DPoint4d ();
            DPoint4d reduced1 = new DPoint4d ();
            // With exactly four points there are no interior rows, so the fourth coefficient's
            // term is moved to the right-hand side using a known end point.
            if (numInterpolationPoints == 4)
                {
                reduced0 = coefficient0;
                reduced1 = coefficient1;
                point2 = DPoint3d.Add (point0, 1.0, interpolationPoints[3], -coefficient0.w);
                reduced0.w = 0.0;
                pointN_1 = DPoint3d.Add (pointN_3, 1.0, interpolationPoints[0], -coefficient1.x);
                reduced1.x = 0.0;
                }
            else
                {
                // With more points, the neighbouring interior row is used to cancel the
                // out-of-band coefficient so the row fits the tridiagonal band.
                Bspline.Eliminate4Coefficients (coefficient0.x, coefficient0.y, coefficient0.z, coefficient0.w, ref point0,
                                        rowWeights0.x, rowWeights0.y, rowWeights0.z, rowWeights0.w, ref point1,
                                        out double alpha, out reduced0.x, out reduced0.y, out reduced0.z, out reduced0.w, out point2);

                Bspline.Eliminate4Coefficients (coefficient1.w, coefficient1.z, coefficient1.y, coefficient1.x, ref pointN_3,
                                        rowWeights1.w, rowWeights1.z, rowWeights1.y, rowWeights1.x, ref pointN_2,
                                        out double beta, out reduced1.w, out reduced1.z, out reduced1.y, out reduced1.x, out pointN_1);
                }


            system.SetRow (0, 0.0, 1.0, 0.0);
            system.SetRow (1, reduced0.x, reduced0.y, reduced0.z);
            system.SetRow (lastUnknownPointIndex, reduced1.y, reduced1.z, reduced1.w);
            system.SetRow (numInterpolationPoints - 1, 0.0, 1.0, 0.0);

            // Set and copy the interpolation points
            for (int i = 0; i < numInterpolationPoints; i++)
                splinePoints[i] = interpolationPoints[i];
            splinePoints[1] = point2;
            splinePoints[lastUnknownPointIndex] = pointN_1;

            // The solution overwrites splinePoints in place, and the method returns false if
            // factoring fails.
            return system.FactorAndBackSubstitute (splinePoints, splinePoints);
            }

        }
    }
