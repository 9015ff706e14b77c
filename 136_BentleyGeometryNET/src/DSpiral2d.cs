using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Bentley.GeometryNET
{
    /// <summary>
    /// quadrature and stroking for common 2d spirals.
    /// 
    /// Due to parameter and interface differences, these seem best to be outside the class hierarchy.
    /// </summary>
    public abstract class DSpiral2d
    {
        /// <summary>
        /// Bearing angle at start of transition
        /// </summary>
        protected Angle mTheta0;
        /// <summary>
        /// Bearing angle at end of transition
        /// </summary>
        protected Angle mTheta1;
        /// <summary>
        /// curvature at start of transition.
        /// </summary>
        protected double mCurvature0;
        /// <summary>
        /// curvature at end of transition.
        /// </summary>
        protected double mCurvature1;
        /// <summary>
        /// Curve length.
        /// </summary>
        protected double mLength;

        /// <summary>
        /// Compute the derivative (wrt curve fraction) of the curvature function at the specified fraction.
        /// </summary>
        /// <param name="fraction">Fractional variable for computation</param>
        /// <returns>curvature function derivative</returns>
        public abstract double FractionToCurvatureFunctionDerivative (double fraction);
        /// <summary>
        /// Compute the value of the curvature function for the specified fraction.
        /// </summary>
        /// <param name="fraction">Fractional variable for computation</param>
        /// <returns>curvature function value</returns>
        public abstract double FractionToCurvatureFunction (double fraction);
        /// <summary>
        /// Compute the function to integrate to get local turning angle for given fractional position.
        /// </summary>
        /// <param name="fraction">Fraction along curve</param>
        /// <returns>local angle function value</returns>
        public abstract double FractionToLocalAngleFunction (double fraction);

        /// <summary>
        /// default constructor.  Specific spiral methods are used to set data.
        /// </summary>
        public DSpiral2d ()
            {
            mCurvature1 = 0.0;
            mCurvature0 = 0.0;
            mLength = 0.0;
            Angle zeroAngle = Angle.Zero;
            mTheta1 = zeroAngle;
            mTheta0 = zeroAngle;
            }
        /// <summary>
        /// Get the rectangular standard angle for integration and stroking.
        /// </summary>
        public static Angle DefaultStrokeAngle
            {
            get
                {
                // 0.08 rad is about 4.6 degrees of turn per integration interval. Making it
                // smaller gives more intervals and higher accuracy.
                return Angle.FromRadians (0.08);
                }
            }
        /// <summary>
        /// Set start and end bearing and curvaturves, and  compute length.
        /// </summary>
        /// <param name="theta0">Start theta</param>
        /// <param name="curvature0">Start curvature</param>
        /// <param name="theta1">end Bearing angle</param>
        /// <param name="curvature1">end Bearing curvature</param>
        /// <returns>true if construction successful.</returns>
        public bool SetBearingCurvatureBearingCurvature
            (
            Angle theta0, double curvature0,
            Angle theta1, double curvature1
            )
            {
            mTheta0 = theta0;
            mTheta1 = theta1;
            mCurvature0 = curvature0;
            mCurvature1 = curvature1;
            // Estimate arc length as turning angle times avergae curvature.  For 0-1 and 1-0 cases this is exact.
            double averageCurvature = 0.5 * (Math.Abs (curvature0) + Math.Abs (curvature1));
            double turn = theta1.Radians - theta0.Radians;
            // If both curvatures are zero the division fails, mLength is set to 0, and the method
            // returns false. The bearings and curvatures are still stored in that case.
            bool result = Geometry.SafeDivide (out this.mLength, Math.Abs (turn), averageCurvature, 0.0);
            return result;
            }

        /// <summary>
        /// Set start bearing, length and curvatures, and compute end bearing.
        /// </summary>
        /// <param name="theta0">Start theta</param>
        /// <param name="curvature0">Start curvature</param>
        /// <param name="length">Length</param>
        /// <param name="curvature1">End curvature</param>
        /// <returns>true if construction successful.</returns>
        public bool SetBearingCurvatureLengthCurvature
            (
            Angle theta0, double curvature0,
            double length,
            double curvature1
            )
            {
            mTheta0 = theta0;
            mCurvature0 = curvature0;
            mCurvature1 = curvature1;
            // Estimate turning angle as arc length times average curvature.
            double averageCurvature = 0.5 * (Math.Abs (curvature0) + Math.Abs (curvature1));
            // The magnitude of length is stored, so a negative length is treated as positive.
            double dTheta = Math.Abs (length);
            this.mLength = dTheta;
            double dTheta1 = dTheta * averageCurvature;
            // The turn direction follows the sign of the mean signed curvature. Example: length 10
            // with curvatures 0 and 0.01, or 0.01 and 0, turns by +0.05 rad; with -0.01 and 0, by
            // -0.05 rad.
            if (curvature0 + curvature1 < 0.0)
                dTheta1 = -dTheta1;
    
            Angle theta1 = Angle.FromRadians (mTheta0.Radians + dTheta1);
            mTheta1 = theta1;
            return true;
            }

        /// <summary>
        /// Compute local tangent angle (with respect to x axis at local tangent)
        /// </summary>
        /// <param name="fraction">fraction along from initial point</param>
        /// <returns>Local tangent angle</returns>
        public Angle FractionToLocalAngle (double fraction)
            {
            double c0, c1;
            double u1 = FractionToLocalAngleFunction (fraction);
            c0 = mCurvature0;
            // This is linear interpolation of curvature between c0 and c1, shaped by the subclass
            // curvature function. The angle is the integral of curvature, c0*f + (c1-c0)*u1(f),
            // scaled to arc length by mLength.
            c1 = mCurvature1 - c0;
            return Angle.FromRadians (
                (c1 * u1 + c0 * fraction) * mLength);
            }
        /// <summary>
        /// Compute local tangent angle (with respect to x axis at local tangent)
        /// </summary>
        /// <param name="distance">Curve length from start to stroke point.</param>
        /// <returns>Local tangent angle</returns>
        public Angle DistanceToLocalAngle (double distance)
            {
            double fraction;
            double L = mLength;
            // A zero-length spiral maps every distance to fraction 0, so no division by zero
            // occurs.
            if (L == 0.0)
                fraction = 0.0;
            else
                fraction = distance / L;
            return FractionToLocalAngle (fraction);
            }

        /// <summary>
        /// Compute local curvature  at given fraction along
        /// </summary>
        /// <param name="fraction">fraction along from initial point</param>
        /// <returns>curvature</returns>
        public double FractionToCurvature (double fraction)
            {
            double u1 = FractionToCurvatureFunction (fraction);
            double c0 = mCurvature0;
            double curvature = (mCurvature1 - c0) * u1 + c0;
            return curvature;
            }
        /// <summary>
        /// Compute local curvature  at given fraction along
        /// </summary>
        /// <param name="distance">Curve length from start to stroke point.</param>
        /// <returns>curvature</returns>
        public double DistanceToCurvature (double distance)
            {
            double fraction;
            double L = mLength;
            if (L == 0.0)
                fraction = 0.0;
            else
                fraction = distance / L;
            return FractionToCurvature (fraction);
            }
        /// <summary>
        /// Computethe derivative of curvature  with respect to arc length.
        /// </summary>
        /// <param name="distance">Curve length from start to stroke point.</param>
        /// <returns>derivative of curvature wrt arc length</returns>
        public double DistanceToCurvatureDerivative (double distance)
            {
            double fraction;
            double L = mLength;
            if (L == 0.0)
                fraction = 0.0;
            else
                fraction = distance / L;
            double d1 = FractionToCurvatureFunctionDerivative (fraction);
            // The chain rule through f = s/L gives dk/ds = (k1-k0)*dg/df / L. Unlike the fraction
            // conversion above, this line divides by mLength with no guard, so a zero length gives
            // infinity or NaN.
            double result = ((mCurvature1 - mCurvature0) * d1) / mLength;
            return result;
            }
        /// <summary>
        /// Compute global angle (on curve) from start of spiral to stroke point.
        /// </summary>
        /// <param name="distance">Curve length from start to stroke point.</param>
        /// <returns>global tangent angle from start towards end</returns>
        public Angle DistanceToGlobalAngle (double distance)
            {
            Angle localAngle = DistanceToLocalAngle (distance);
            return mTheta0 + localAngle;
            }
        /// <summary>
        /// Compute global angle (on curve) from start of spiral to fractional position.
        /// </summary>
        /// <param name="fraction">fraction along spiral</param>
        /// <returns>global angle</returns>
        public Angle  FractionToGlobalAngle (double fraction)
            {
            Angle localAngle = FractionToLocalAngle (fraction);
            return mTheta0 + localAngle;
            }
        /// <summary>
        /// Get the curve length from the curve start to the specified fraction along.
        /// </summary>
        /// <param name="fraction">fractional position</param>
        /// <returns>corresponding distance</returns>
        public double FractionToDistance (double fraction)
            {
            return mLength * fraction;
            }
        /// <summary>
        /// Get the fractional position on the curve corresponding to the specified curve distance
        /// </summary>
        /// <param name="distance">distance from start</param>
        /// <returns>fractional position</returns>
        public double DistanceToFraction (double distance)
            {
            double L = mLength;
            if (L == 0.0)
                return 0.0;
            return distance / L;
            }
        /// <summary>
        /// Compute the cartesian derivatives at a given fractional position.
        /// </summary>
        /// <param name="fraction">Fraction to evaluate at</param>
        /// <param name="dXdf">First derivative with respect to fraction</param>
        /// <param name="ddXdfdf">second derivative with respect to fraction</param>
        /// <param name="dddXdfdfdf">third derivative with respect to fraction</param>
        /// <returns>true if computation successful.</returns>
        public bool FractionToDerivatives (double fraction, out DVector2d dXdf, out DVector2d ddXdfdf, out DVector2d dddXdfdfdf)
            {
            double L = mLength;
            double df = L;
            double a, sinTheta, cosTheta, curvature, dCurvature;

            // s is the arc length at the fraction. Unit tangent, curvature and its derivative are
            // first computed with respect to s.
            double s = L * fraction;   // getFractionToDistance (fraction)

            Angle localAngle = DistanceToLocalAngle (s);
            Angle theta = mTheta0 + localAngle;
            double radians = theta.Radians;
            curvature = DistanceToCurvature (s);
            dCurvature = DistanceToCurvatureDerivative (s);
            sinTheta = Math.Sin (radians);
            cosTheta = Math.Cos (radians);
            double df2 = df * df;

            // With respect to arc length, the first derivative is the unit tangent, the second is
            // curvature times the normal, and the third adds the k^2 and k' terms.
            dXdf = new DVector2d (cosTheta, sinTheta);
            ddXdfdf = new DVector2d (-sinTheta * curvature, cosTheta * curvature);
            a = curvature * curvature;
            dddXdfdfdf = new DVector2d (-a * cosTheta - sinTheta * dCurvature, cosTheta * dCurvature - a * sinTheta);
            // scale by p'[f] to get wrt f
            dXdf.ScaleInPlace (df);
            ddXdfdf.ScaleInPlace (df2);
            dddXdfdfdf.ScaleInPlace (df2 * df);
            return true;
            }

        /// <summary>
        /// Integrate to find the fraction position which produces an arc length from (0,f0) to (0,f1) matching the target value.
        /// </summary>
        /// <param name="spiral">spiral </param>
        /// <param name="accumulator">The integration accumulator.</param>
        /// <param name="fractionA">Starting fraction for integration.</param>
        /// <param name="targetValue">Target distance.</param>
        /// <param name="fractionB">End-of-integration fraction.</param>
        /// <returns>true if search succeeeds.</returns>
        public static bool IntegrateToTarget (DSpiral2d spiral, SpiralAccumulator accumulator, double fractionA, double targetValue, ref double fractionB)
            {
            double L = spiral.mLength;
            double distance0 = L * 0.0;
            double distance1 = L;
            Angle localAngle = spiral.DistanceToLocalAngle (distance0);
            Angle globalAngle = spiral.mTheta0 + localAngle;
            Angle localAngleB = spiral.DistanceToLocalAngle (distance1);
            Angle globalAngleB = spiral.mTheta0 + localAngleB;

            Angle angleStep = DefaultStrokeAngle;
            double rectangularStrokeAngle = angleStep.Radians;
            accumulator.InitGlobalSum (0.0, 1.0);
            // Round the angle ratio up to a whole number of steps, with the 0.9999999999 term
            // doing the ceiling, so each step turns by at most DefaultStrokeAngle. Example: a
            // total turn of 0.2 rad gives 0.2/0.08 = 2.5, which becomes 3 and is then bumped to 4
            // so the count stays even.
            int numPass = (int)(Math.Abs (globalAngleB.Radians - globalAngle.Radians) / rectangularStrokeAngle + 0.9999999999);
            // Zero passes would make step zero and the division in SafeDivide below would fail, so
            // at least one step is forced. An odd count is rounded up to the next even number.
            if (numPass == 0)
                numPass = 1;
            else if ((numPass & 1) != 0)
                numPass = numPass + 1;
            double totalDistance = distance1 - distance0;
            double step = totalDistance / (double)numPass;
            double tolerance = step * 1E-10;
            // The search starts at fractionA and moves forward one step. The sum, however, starts
            // at zero, so the target is the length measured from fractionA rather than from the
            // start of the curve.
            double distanceLo = totalDistance * fractionA + distance0;
            double distanceHi = distanceLo + step;
            // The iteration count is capped at 500, and the method returns false if it has not
            // converged by then. The global sum keeps growing across iterations because
            // AcceptIntervalSum adds each interval into it.
            for (int k = 0; k < 500; k++)
                {
                double delta = distanceHi - distanceLo;
                double coordinate0 = delta * 0.0 + distanceLo;
                double coordinate1 = delta + distanceLo;

                accumulator.InitIntervalSum (coordinate0, coordinate1);
                GaussianQuadrature.Integrate (accumulator, coordinate0, coordinate1, 3, 4);
                L = spiral.mLength;
                // Fractions are passed to AcceptIntervalSum only for recording. A zero-length
                // spiral reports 0 so that no division by zero occurs.
                double b = L == 0.0 ? 0.0 : coordinate1 / L;
                double a = L == 0.0 ? 0.0 : coordinate0 / L;
                accumulator.AcceptIntervalSum (a, b);
                DVector2d D = accumulator.GlobalSum;
                double stepFraction;
                // The x part of the global sum is the arc length accumulated so far. Dividing the
                // remaining shortfall by the interval width gives a secant-style estimate of how
                // far past distanceHi the target lies, measured in interval widths. A zero-width
                // interval makes SafeDivide fail, and the search then reports failure.
                if (!Geometry.SafeDivide (out stepFraction, targetValue - D.x, delta, 0.0))
                    return false;

                double newDistance = delta * stepFraction + distanceHi;
                // An estimate within roughly one interval is accepted as the next bracket.
                // Anything further out only advances by one fixed step in the indicated direction,
                // which keeps a poor estimate from jumping far away.
                if (stepFraction >= -0.1 && stepFraction <= 1.1)
                    {
                    distanceLo = distanceHi;
                    distanceHi = newDistance;
                    // Convergence is reached when the newest interval is shorter than 1e-10 of a
                    // step. fractionB is then expressed relative to the full length.
                    if (Math.Abs (newDistance - distanceLo) < tolerance)
                        {
                        fractionB = (newDistance - distance0) / totalDistance;
                        accumulator.AcceptGlobalSum (fractionA, fractionB);
                        return true;
                        }
                    }
                else
                    {
                    distanceLo = distanceHi;
                    if (newDistance > distanceHi)
                        distanceHi = distanceHi + step;
                    else
                        distanceHi = distanceHi - step;
                    }
                }
            return false;
            }

        /// <summary>
        /// Integrate function, with arc length as a function of fractional distance, between fractions.  Specifically, compute xy coordinates assuming
        ///     the spiral is in its local coordinates (starting at 0,0).
        /// </summary>
        /// <param name="spiral"></param>
        /// <param name="accumulator"></param>
        /// <param name="startFraction"></param>
        /// <param name="endFraction"></param>
        /// <returns></returns>
        public static bool IntegrateBetweenFractions(DSpiral2d spiral, IWeightedAccumulator accumulator, double startFraction, double endFraction)
            {
            int i, numPass;
            double a, b;
            double distance0, distance1;
            double lastDistance;
            double localDistance;
            double coordinate, incrementalDistance;
            double L = spiral.mLength;
            double distanceA = L * startFraction;
            double distanceB = L * endFraction;
            Angle localAngle = spiral.DistanceToLocalAngle(distanceA);
            Angle globalAngle = spiral.mTheta0 + localAngle;
            Angle localAngleB = spiral.DistanceToLocalAngle(distanceB);
            Angle globalAngleB = spiral.mTheta0 + localAngleB;

            Angle angleStep = DefaultStrokeAngle;

            accumulator.InitGlobalSum (startFraction, endFraction);
            // The interval count again follows the turn between the two fractions at
            // DefaultStrokeAngle per interval, rounded up and made even. As in IntegrateToTarget,
            // zero turn between different fractions still takes one interval.
            numPass = (int)  (Math.Abs(globalAngleB.Radians - globalAngle.Radians) / angleStep.Radians + 0.9999999999);
            if (numPass == 0 && distanceB != distanceA)
                numPass = 1;
            if ((numPass & 1) != 0)
                numPass++;
            if (numPass > 0)
                incrementalDistance = (distanceB - distanceA) /  (double) numPass;
            else
                incrementalDistance = 0.0;

            i = 0;

            if (i < numPass)
                {
                do
                    {
                    // Each interval's start is recomputed from its index rather than added up step
                    // by step, so rounding error does not build up across intervals.
                    distance0 = i *  incrementalDistance + distanceA;
                    i++;
                    lastDistance = i * incrementalDistance + distanceA;
                    localDistance = (lastDistance - distance0);
                    coordinate = 0.0 * localDistance + distance0;
                    distance1 = localDistance + distance0;
                    accumulator.InitIntervalSum (coordinate, distance1);
                    // Each interval is integrated with Gaussian quadrature, using the 3 and 4
                    // arguments as given. The accumulator receives weighted samples through
                    // EvaluateAndAccumulate.
                    GaussianQuadrature.Integrate (accumulator, coordinate, distance1, 3, 4);
                    L = spiral.mLength;
                    b =        L == 0.0 ? 0.0 : distance1 / L;
                    a =         L == 0.0 ? 0.0 :    coordinate / L;
                    accumulator.AcceptIntervalSum (a, b);
                    }   while (i < numPass);
                }

            // AcceptGlobalSum does nothing in the base accumulator. It is called so that
            // subclasses can finish the whole range.
            accumulator.AcceptGlobalSum (startFraction,  endFraction);
            return true;
            }

        /// <summary>
        /// Strokes the curve  between the given fractions.
        /// </summary>
        /// <param name="spiral">The spiral.</param>
        /// <param name="startFraction">The start fraction.</param>
        /// <param name="endFraction">The end fraction.</param>
        /// <param name="vectors">The vectors.</param>
        /// <param name="fractions">The fractions.</param>
        /// <param name="finalVector">The accumulated sum at the end fraction.</param>
        /// <returns></returns>
        public static bool StrokeBetweenFractions(DSpiral2d spiral,  double startFraction, double endFraction, IList<DVector2d> vectors, IList<double>fractions, out DVector2d finalVector)
            {
            SpiralPositionAccumulator accumulator = new SpiralPositionAccumulator (spiral, vectors, fractions);
            IntegrateBetweenFractions (spiral, accumulator, startFraction, endFraction);
            finalVector = accumulator.GlobalSum;
            return true;
            }

        /// <summary>
        /// Compute the transformed point and first and second derivatives at a fractional position.
        /// </summary>
        /// <param name="fraction">fractional position</param>
        /// <param name="transform">placement transform</param>
        /// <param name="derivative1">transformed first derivative</param>
        /// <param name="derivative2">transformed second derivative</param>
        /// <returns>transformed point</returns>
        public DPoint3d PointAtFraction (double fraction, ref DTransform3d transform, out DVector3d derivative1, out DVector3d derivative2)
            {
            // The position is found by integrating the unit tangent from fraction 0. The cost
            // therefore grows with the turn between the start and the fraction.
            SpiralPositionAccumulator accumulator = new SpiralPositionAccumulator (this, null, null);
            IntegrateBetweenFractions (this, accumulator, 0.0, fraction);
            DVector2d uv = accumulator.GlobalSum;
            // The integrated uv is in local coordinates starting at (0,0). The transform places
            // it, and the derivatives go through the vector part only.
            DPoint3d point = transform.MultiplyPoint (uv.x, uv.y, 0.0);
            DVector2d dXdf, ddXdfdf, dddXdfdfdf;
            FractionToDerivatives (fraction, out dXdf, out ddXdfdf, out dddXdfdfdf);
            derivative1 = transform.MultiplyVector (dXdf.x, dXdf.y, 0.0);
            derivative2 = transform.MultiplyVector (ddXdfdf.x, ddXdfdf.y, 0.0);
            return point;
            }

        /// <summary>
        /// Compute the transformed point and first derivative at a fractional position.
        /// </summary>
        /// <param name="fraction">fractional position</param>
        /// <param name="transform">placement transform</param>
        /// <param name="derivative1">transformed first derivative</param>
        /// <returns>transformed point</returns>
        public DPoint3d PointAtFraction (double fraction, ref DTransform3d transform, out DVector3d derivative1)
            {
            SpiralPositionAccumulator accumulator = new SpiralPositionAccumulator (this, null, null);
            IntegrateBetweenFractions (this, accumulator, 0.0, fraction);
            DVector2d uv = accumulator.GlobalSum;
            DPoint3d point = transform.MultiplyPoint (uv.x, uv.y, 0.0);
            DVector2d dXdf, ddXdfdf, dddXdfdfdf;
            FractionToDerivatives (fraction, out dXdf, out ddXdfdf, out dddXdfdfdf);
            derivative1 = transform.MultiplyVector (dXdf.x, dXdf.y, 0.0);
            return point;
            }

        /// <summary>
        /// Compute the transformed point at a fractional position.
        /// </summary>
        /// <param name="fraction">fractional position</param>
        /// <param name="transform">placement transform</param>
        /// <returns>transformed point</returns>
        public DPoint3d PointAtFraction (double fraction, ref DTransform3d transform)
            {
            SpiralPositionAccumulator accumulator = new SpiralPositionAccumulator (this, null, null);
            IntegrateBetweenFractions (this, accumulator, 0.0, fraction);
            DVector2d uv = accumulator.GlobalSum;
            return transform.MultiplyPoint (uv.x, uv.y, 0.0);
            }

        /// <summary>
        /// Length between fractions under a transform.
        /// </summary>
        /// <param name="fractionA">start fraction</param>
        /// <param name="fractionB">end fraction</param>
        /// <param name="transform">placement transform</param>
        /// <returns>always zero</returns>
        public double LengthBetweenFractions (double fractionA, double fractionB, ref DTransform3d transform)
            {
            // The transform and fractions are ignored here, and the result is always zero.
            return 0.0;
            }

        /// <summary>
        /// Parameterizable integrators for arc length and xy coordinates.
        /// </summary>
        public abstract class SpiralAccumulator : IWeightedAccumulator
            {
            /// <summary>
            /// Accumulator for global sum
            /// </summary>
            protected DVector2d mGlobalSum;
            /// <summary>
            /// Accumulator for local sum
            /// </summary>
            protected DVector2d mIntervalSum;
            /// <summary>
            /// Spiral being accumulated.
            /// </summary>
            protected DSpiral2d mSpiral;
            /// <summary>
            /// list of point coordinates.
            /// </summary>
            protected IList<DVector2d> mVectors;
            /// <summary>
            /// List of fractional coordinates.
            /// </summary>
            protected IList<double> mFractions;
            /// <summary>
            /// Evaluate integrand (either simple distance or local unit vector), at a given curve distance from start.
            /// </summary>
            /// <param name="distance"></param>
            /// <param name="w"></param>
            public abstract void EvaluateAndAccumulate(double distance, double w);

            /// <summary>
            /// Weighted sum for single integration interval
            /// </summary>
            [Description("Weighted sum for single integration interval")]
            public DVector2d LocalSum
                {
                get
                {
                return this.mIntervalSum;
                }
                }

            /// <summary>
            /// Overall sum
            /// </summary>
            [Description("Overall sum")]
            public DVector2d GlobalSum
                {
                get
                {
                return this.mGlobalSum;
                }
                }

            /// <summary>
            /// Initialize (but don't start) the accumulation.
            /// </summary>
            /// <param name="fraction0">Start of range</param>
            /// <param name="fraction1">End of range</param>
            public virtual void InitGlobalSum(double fraction0, double fraction1)
                {
                // Both sums are zeroed and then one zero-length interval is accepted. When lists
                // are attached, this records the starting point with fraction 0 as their first
                // entry.
                this.mIntervalSum = DVector2d.Zero;
                this.mGlobalSum = this.mIntervalSum;
                this.AcceptIntervalSum (0.0, 0.0);
                }
            /// <summary>
            /// Set inner sums to zero.
            /// </summary>
            /// <param name="fraction0"></param>
            /// <param name="fraction1"></param>
            public virtual void InitIntervalSum(double fraction0, double fraction1)
                {
                this.mIntervalSum.y = 0.0;
                this.mIntervalSum.x = 0.0;
                }
            
            /// <summary>
            ///constructor.  No integration is performed.
            /// </summary>
            /// <param name="spiral">Spiral to integrate</param>
            /// <param name="vectors">Optional list to receive accumulated vectors</param>
            /// <param name="fractions">Optional list to receive fractions</param>
            public SpiralAccumulator(DSpiral2d spiral, IList<DVector2d> vectors, IList<double> fractions)
                {
                this.mGlobalSum = DVector2d.Zero;
                mSpiral = spiral;
                // InitGlobalSum runs before mVectors and mFractions are assigned, so the starting
                // entry from the constructor is never added to the caller's lists.
                InitGlobalSum(0.0, 0.0);
                mVectors = vectors;
                mFractions = fractions;
                }

            /// <summary>
            /// Accept the current interval sum.
            /// </summary>
            /// <param name="fraction0"></param>
            /// <param name="fraction1"></param>
            public virtual void AcceptIntervalSum(double fraction0, double fraction1)
                {
                IList<double> fractions;
                IList<DVector2d> vectors;
                // The interval sum must be added to the global sum before it is cleared. Swapping
                // these two lines would lose each interval's contribution.
                this.mGlobalSum +=this.mIntervalSum;
                this.InitIntervalSum(fraction0, fraction1);
                // mGlobalSum holds the xy coordinates pointof the latest interval.
                vectors = this.mVectors;
                if (vectors != null)
                    vectors.Add(this.mGlobalSum);
                fractions = this.mFractions;
                if (fractions != null)
                    fractions.Add(fraction1);
                }
            /// <summary>
            /// Accept the overall sums
            /// </summary>
            /// <param name="fraction0">Start of range</param>
            /// <param name="fraction1">End of range</param>
            public virtual void AcceptGlobalSum(double fraction0, double fraction1) { }
            }

        /// <summary>
        /// Accumulator class for spiral position.
        /// </summary>
        public class SpiralPositionAccumulator : SpiralAccumulator
            {
            /// <summary>
            /// constructor
            /// </summary>
            /// <param name="spiral"></param>
            /// <param name="vectors"></param>
            /// <param name="fractions"></param>
            public SpiralPositionAccumulator(DSpiral2d spiral, IList<DVector2d> vectors, IList<double> fractions) : base (spiral, vectors, fractions)
                {
                }

            /// <summary>
            /// Evaluate the unit xy vector at a specified distance along, and accumulate.
            /// </summary>
            public override void EvaluateAndAccumulate(double distance, double w)
                {
                Angle globalAngle = this.mSpiral.DistanceToGlobalAngle ( distance);
                // The integrand is the unit tangent weighted by the quadrature weight, so the
                // summed vector is the displacement along the curve.
                this.mIntervalSum.x +=globalAngle.Cos * w;
                this.mIntervalSum.y +=globalAngle.Sin * w;
                }
            }


        /// <summary>
        /// Accumulator class for spiral position, saving transformed points.
        /// </summary>
        public class TransformedSpiralPositionAccumulator : SpiralAccumulator
            {
            private DTransform3d mTransform;
            private IList<DPoint3d> mXYZ;

            /// <summary>
            /// constructor
            /// </summary>
            /// <param name="spiral"></param>
            /// <param name="transform"></param>
            /// <param name="uv0"></param>
            /// <param name="points"></param>
            /// <param name="fractions"></param>
            public TransformedSpiralPositionAccumulator(DSpiral2d spiral, ref DTransform3d transform , ref DVector2d uv0, IList<DPoint3d> points, IList<double> fractions)
                : base(spiral, null, fractions)
                {
                this.mTransform = transform;
                // This overrides the zero global sum set by the base constructor, so accumulation
                // continues from uv0 instead of the origin.
                this.mGlobalSum = uv0;
                this.mXYZ = points;
                }

            /// <summary>
            /// Evaluate the unit xy vector at a specified distance along, and accumulate.
            /// </summary>
            public override void EvaluateAndAccumulate(double distance, double w)
                {
                Angle globalAngle = this.mSpiral.DistanceToGlobalAngle (distance);
                this.mIntervalSum.x += globalAngle.Cos * w;
                this.mIntervalSum.y += globalAngle.Sin * w;
                }


            /// <summary>
            /// Accept the current interval sum.
            /// </summary>
            public override void AcceptIntervalSum(double fraction0, double fraction1)
                {
                // The transformed point is recorded after the interval is added, so each entry is
                // the world position at the end of an interval.
                this.mGlobalSum += this.mIntervalSum;
                IList<double> fractions = this.mFractions;
                if (fractions != null)
                    fractions.Add(fraction1);
                if (mXYZ != null)
                    {
                    // Only x and y of the running sum are used, with z set to 0, before the
                    // transform is applied.
                    DPoint3d worldPoint  = this.mTransform.MultiplyPoint (this.mGlobalSum.x, this.mGlobalSum.y, 0.0);
                    this.mXYZ.Add(worldPoint);
                    }
                InitIntervalSum(fraction0, fraction1);
                }
            }
        /// <summary>
        /// Accumulator class for transformed spiral length.
        /// </summary>
        public class TransformedSpiralLengthAccumulator : SpiralAccumulator
            {
            private DTransform3d mTransform;

            /// <summary>
            /// constructor
            /// </summary>
            /// <param name="spiral"></param>
            /// <param name="transform"></param>
            public TransformedSpiralLengthAccumulator(DSpiral2d spiral, ref DTransform3d transform) : base (spiral, null, null)
                {
                this.mTransform = transform;
                }

            /// <summary>
            /// Accept an actual distance point -- value and weight.
            /// </summary>
            public override void EvaluateAndAccumulate(double distance, double w)
                {
                Angle theta = this.mSpiral.DistanceToGlobalAngle(distance);
                DVector3d dXYZ = new DVector3d();
                dXYZ = mTransform.MultiplyVector (theta.Cos, theta.Sin, 0.0);
                // The magnitude of the transformed unit tangent is the local length scale, so only
                // x accumulates transformed arc length. y stays zero.
                this.mIntervalSum.x += dXYZ.Magnitude * w;
                }
            }

        /// <summary>
        /// Bearing angle at start of transition
        /// </summary>
        [Description("Bearing Angle at start of transition")]
        public Angle StartBearing
            {
            get
                {
                return this.mTheta0;
                }
            }
        /// <summary>
        /// curvature at start of transition
        /// </summary>
        [Description("Curvature at start of transition")]
        public double StartCurvature
            {
            get
                {
                return this.mCurvature0;
                }
            }
        /// <summary>
        /// Bearing angle at end of transition
        /// </summary>
        [Description("Bearing Angle at end of transition")]
        public Angle EndBearing
            {
            get
                {
                return this.mTheta1;
                }
            }
        /// <summary>
        /// curvature at end of transition
        /// </summary>
        [Description("Curvature at end of transition")]
        public double EndCurvature
            {
            get
                {
                return this.mCurvature1;
                }
            }
        /// <summary>
        /// true curve length
        /// </summary>
        [Description("true curve length")]
        public double Length
            {
            get
                {
                return this.mLength;
                }
            }
        }

    /// <summary>
    /// the classic CUBIC clothoid.
    /// </summary>
    public class DClothoid2d : DSpiral2d
        {
        /// <summary>
        /// constructor.  No spiral data is filled in.
        /// </summary>
        public DClothoid2d() : base()
            {
            }
        /// <summary>
        /// Compute the function to integrate to get local turning angle for given fractional position.
        /// e.g. for Cornu's spiral, this is u^2/2
        /// </summary>
        /// <param name="u">Fraction along curve</param>
        /// <returns> u^2/2</returns>
        public override double FractionToLocalAngleFunction (double u)
            {
            // The integral of the linear curvature function u from 0 to u, giving u^2/2.
            return u * 0.5 * u;
            }

        /// <summary>
        /// Compute the value of the curvature function for the specified fraction.
        /// </summary>
        /// <param name="u">Fractional vaiable for computation</param>
        /// <returns>curvature function value</returns>
        public override double FractionToCurvatureFunction (double u)
            {
            // Curvature varies linearly with fraction, so the curvature function is the fraction
            // itself and its derivative is 1.
            return u;
            }
        /// <summary>
        /// Compute the derivatives (wrt curve fraction) of the  function the specified fraction.
        /// </summary>
        /// <param name="fraction">Fractional vaiable for computation</param>
        /// <returns>curvature function value</returns>
        public override double FractionToCurvatureFunctionDerivative (double fraction)
            {
            return 1.0;
            }
        }

    }
