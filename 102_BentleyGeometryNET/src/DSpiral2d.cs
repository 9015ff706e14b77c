/*
 * Models a planar transition spiral by its start and end bearings, start and end curvatures and
 * length. Curvature varies between the two curvatures according to shape functions supplied by
 * each subclass. Bearing and curvature at a distance come straight from those functions, while
 * position is found by integrating the unit tangent (cos, sin) of the bearing over distance. The
 * integrators split the span into equal-length strokes whose count is the total turn divided by
 * 0.08 radian, rounded up. They run Gaussian quadrature per stroke through an accumulator in the
 * order InitGlobalSum, then InitIntervalSum, Integrate and AcceptIntervalSum per stroke, then
 * AcceptGlobalSum. Accumulator subclasses decide what is summed and what is recorded.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace Bentley.GeometryNET
    {
    /// <summary>
    /// Abstract parent for planar transition spirals.
    /// </summary>
    public abstract class DSpiral2d
        {
        /// <summary>
        /// Bearing Angle at start of transition
        /// </summary>
        [System.ComponentModel.Description("Bearing Angle at start of transition")]
        public Angle StartBearing { get { return mTheta0; } }
        /// <summary>
        /// Curvature at start of transition
        /// </summary>
        [System.ComponentModel.Description("Curvature at start of transition")]
        public double StartCurvature { get { return mCurvature0; } }

        /// <summary>
        /// Bearing Angle at end of transition
        /// </summary>
        [System.ComponentModel.Description("Bearing Angle at end of transition")]
        public Angle EndBearing { get { return mTheta1; } }

        /// <summary>
        /// Curvature at end of transition
        /// </summary>
        [System.ComponentModel.Description("Curvature at end of transition")]
        public double EndCurvature { get { return mCurvature1; } }
        /// <summary>
        /// true curve length
        /// </summary>
        [System.ComponentModel.Description("true curve length")]
        public double Length { get { return mLength; } }

        /// <summary>
        /// Start bearing; local angles measure the turn relative to it.
        /// </summary>
        protected Angle mTheta0;
        /// <summary>
        /// End bearing, either given directly or derived from length and curvatures.
        /// </summary>
        protected Angle mTheta1;
        /// <summary>
        /// Start and end curvatures; curvature at any fraction is blended from these two.
        /// </summary>
        protected double mCurvature0;
        protected double mCurvature1;
        /// <summary>
        /// True length; distance is fraction times this value, and zero makes DistanceToFraction
        /// return 0.
        /// </summary>
        protected double mLength;

        /// <summary>
        /// Starts as a degenerate spiral with zero length, curvatures and bearings until one of the
        /// Set methods runs.
        /// </summary>
        public DSpiral2d ()
            {
            mCurvature1 = 0.0;
            mCurvature0 = 0.0;
            mLength = 0.0;
            mTheta1 = Angle.Zero;
            mTheta0 = mTheta1;
            }

        /// <summary>
        /// Subclass shape functions of fraction: the curvature blend factor, its derivative with
        /// respect to fraction, and the factor applied to the curvature difference in the local
        /// angle.
        /// </summary>
        public abstract double FractionToCurvatureFunctionDerivative (double fraction);
        public abstract double FractionToCurvatureFunction (double fraction);
        public abstract double FractionToLocalAngleFunction (double fraction);

        /// <summary>
        /// Turn per stroke used to size integration steps, 0.08 radian.
        /// </summary>
        public static Angle DefaultStrokeAngle
            {
            get
                {
                return Angle.FromRadians (0.08);
                }
            }
        /// <summary>
        /// Set both bearings and curvatures.  Compute the implied true length.
        /// </summary>
        /// <param name="theta0"></param>
        /// <param name="curvature0"></param>
        /// <param name="theta1"></param>
        /// <param name="curvature1"></param>
        /// <returns>false if curvature products are too small for reliable division.</returns>
        public bool SetBearingCurvatureBearingCurvature(Angle theta0, double curvature0, Angle theta1, double curvature1)
            {
            // Length comes from the total turn divided by the mean absolute curvature. Example:
            // bearings 0 and 0.1 radian with curvatures 0 and 0.002 give a mean of 0.001 and a
            // length of 100. The fields are stored before the division, so they keep the new
            // values even when false is returned.
            mTheta0 = theta0;
            mTheta1 = theta1;
            mCurvature0 = curvature0;
            mCurvature1 = curvature1;
            double avgCurvature, deltaTheta;
            deltaTheta = theta1.Radians - theta0.Radians;

            avgCurvature = (Math.Abs (curvature0) + Math.Abs (curvature1)) * 0.5;
            return Geometry.SafeDivide (out mLength, Math.Abs (deltaTheta), avgCurvature, 0.0);
            }


        /// <summary>
        /// Stores the absolute length and derives the end bearing. Example: length 100 with
        /// curvatures 0 and -0.002 gives a turn of 0.1 radian, negated because the curvature sum is
        /// negative, so the end bearing is 0.1 radian below the start. Always returns true.
        /// </summary>
        public bool SetBearingCurvatureLengthCurvature
            (
            Angle theta0,
            double curvature0,
            double length,
            double curvature1
            )
            {
            mTheta0 = theta0;
            mCurvature0 = curvature0;
            mCurvature1 = curvature1;
            double avgCurvature = (Math.Abs (curvature0) + Math.Abs (curvature1)) * 0.5;
            double thetaMove;
            mLength = Math.Abs (length);
            thetaMove = mLength * avgCurvature;
            // The end bearing moves by length times mean absolute curvature. The sign follows the
            // sign of the mean signed curvature.
            if (curvature0 + curvature1 < 0.0)
                thetaMove = -thetaMove;
            mTheta1 = Angle.FromRadians(mTheta0.Radians + thetaMove);
            return true;
            }

        /// <summary>
        /// Turn from the start to fraction: length times the sum of start curvature times fraction
        /// and curvature difference times the subclass angle factor.
        /// </summary>
        public Angle FractionToLocalAngle (double fraction)
            {
            double u = FractionToLocalAngleFunction (fraction);
            double avgCurvature =
                        (mCurvature1 - mCurvature0) * u
                        + mCurvature0 * fraction;
            return Angle.FromRadians(avgCurvature * mLength);
            }
        /// <summary>
        /// Converts distance to fraction first, so a zero length maps every distance to fraction 0.
        /// </summary>
        public Angle DistanceToLocalAngle (double distance)
            {
            return FractionToLocalAngle (DistanceToFraction (distance));
            }


        /// <summary>
        /// Blends start and end curvature by the subclass factor: factor 0 gives the start
        /// curvature and factor 1 the end curvature.
        /// </summary>
        public double FractionToCurvature (double fraction)
            {
            double u = FractionToCurvatureFunction (fraction);
            double curvature = (mCurvature1 - mCurvature0) * u + mCurvature0;
            return curvature;
            }

        public double DistanceToCurvature (double distance)
            {
            return FractionToCurvature (DistanceToFraction (distance));
            }

        /// <summary>
        /// Chain rule from fraction to distance: the curvature difference times the factor's
        /// derivative, divided by length. A zero length makes the quotient infinite or NaN.
        /// </summary>
        public double DistanceToCurvatureDerivative (double distance)
            {
            double u = FractionToCurvatureFunctionDerivative (DistanceToFraction (distance));
            double dCurvDF = (mCurvature1 - mCurvature0) / mLength;
            return dCurvDF * u;
            }

        /// <summary>
        /// Adds the start bearing to the turn so far.
        /// </summary>
        public Angle DistanceToGlobalAngle (double distance)
            {
            Angle localAngle = DistanceToLocalAngle (distance);
            Angle globalAngle = mTheta0 + localAngle;
            return globalAngle;
            }


        public Angle FractionToGlobalAngle (double fraction)
            {
            Angle localAngle = FractionToLocalAngle (fraction);
            Angle globalAngle = mTheta0 + localAngle;
            return globalAngle;
            }


        public double FractionToDistance (double fraction)
            {
            return mLength * fraction;
            }



        public double DistanceToFraction (double distance)
            {
            if (mLength == 0.0)
                return 0.0;
            else
                return distance / mLength;
            }

        /// <summary>
        /// Derivatives of position with respect to fraction. With respect to distance, the tangent
        /// is (cos, sin) and the second derivative is curvature times the left normal. The third
        /// derivative adds minus curvature squared times the tangent to the curvature rate times
        /// the normal. Multiplying by length, length squared and length cubed converts them to
        /// fraction. Always returns true.
        /// </summary>
        public bool FractionToDerivatives
            (
            double fraction,
            out DVector2d dXdf,
            out DVector2d ddXdfdf,
            out DVector2d dddXdfdfdf
            )
            {
            double distance;

            distance = mLength * fraction;
            Angle thetaAngle = DistanceToGlobalAngle (distance);
            double theta = thetaAngle.Radians;
            double curvature = DistanceToCurvature (distance);
            double dGdt = DistanceToCurvatureDerivative (distance);

            double cosTheta = Math.Cos (theta);
            double sinTheta = Math.Sin (theta);
            double lengthSquared = mLength * mLength;

            DVector2d result1 = new DVector2d(cosTheta, sinTheta);
            dXdf = result1;
            DVector2d result2 = new DVector2d(- sinTheta * curvature, cosTheta * curvature);
            ddXdfdf = result2;
            double curvatureSquared = curvature * curvature;

            DVector2d result3 = new DVector2d(
                        - curvatureSquared * cosTheta - sinTheta * dGdt,
                        cosTheta * dGdt - curvatureSquared * sinTheta
                        );

            dddXdfdfdf = result3;
            dXdf.ScaleInPlace (mLength);
            ddXdfdf.ScaleInPlace (lengthSquared);
            dddXdfdfdf.ScaleInPlace (lengthSquared * mLength);

            return true;
            }

        /// <summary>
        /// Searches for fractionB at which the x part of the integrated tangent, the local x
        /// displacement from fractionA, equals targetValue. Each pass integrates one more piece,
        /// adds it to the running sum, then extrapolates assuming x grows one-for-one with
        /// distance. Returns false if a step has zero length or 500 passes go by without
        /// converging.
        /// </summary>
        public static bool IntegrateToTarget
            (
            DSpiral2d spiral,
            SpiralAccumulator accumulator,
            double fractionA,
            double targetValue,
            ref double fractionB
            )
            {
            double stroke = DefaultStrokeAngle.Radians;
            double deltaTheta;
            double cartsianTolerance;

            // Stroke size is set from the full spiral, distance 0 to length, regardless of
            // fractionA.
            double distanceA = spiral.mLength * 0.0;
            double distanceB = spiral.mLength * 1.0;
            double distanceTruncated;
            Angle thetaA = spiral.DistanceToGlobalAngle (distanceA);
            Angle thetaB = spiral.DistanceToGlobalAngle (distanceB);
            Angle strokeAngle = Angle.FromRadians (stroke);
            accumulator.InitGlobalSum (0.0, 1.0);

            // Example: a total turn of 0.2 radian gives 2.5, rounded up to 3 and bumped to 4
            // segments. No turn gives one segment, which stays odd.
            int numSegment = (int)((Math.Abs (thetaB.Radians - thetaA.Radians) / (strokeAngle.Radians)) + 0.9999999999);
            if (numSegment == 0)
                {
                numSegment = 1;
                }
            else if (0 != (numSegment & 1))
                {
                numSegment += 1;
                }
            double deltaDistance = (distanceB - distanceA) / numSegment;
            // The convergence tolerance is relative to the segment length.
            cartsianTolerance = deltaDistance * 1.0e-10;
            DVector2d sum;
            deltaTheta = (distanceB - distanceA);
            double newU;
            double newDistance;
            // deltaTheta holds the length here, so this is the distance at fractionA.
            double currentDistance = deltaTheta * fractionA + distanceA;
            double newDistanceTry;
            double resultFraction;
            double incrementalDistance;
            double localDelta;
            int numDo = 0;
            newDistance = deltaDistance + currentDistance;
            do
                {
                numDo++;
                newDistanceTry = newDistance;
                // The piece runs from the current distance to the trial distance, which lies
                // behind it after a backward step.
                incrementalDistance = newDistance - currentDistance;
                distanceTruncated = incrementalDistance * 0.0 + currentDistance;
                localDelta = incrementalDistance + currentDistance;
                accumulator.InitIntervalSum (distanceTruncated, localDelta);
                GaussianQuadrature.Integrate(accumulator, distanceTruncated, localDelta, 3, 4);
                accumulator.AcceptIntervalSum (spiral.DistanceToFraction (distanceTruncated), spiral.DistanceToFraction (localDelta));
                sum = accumulator.GlobalSum;
                double fractionInStep;
                // fractionInStep is the remaining shortfall as a multiple of the last step, and
                // newU adds that shortfall, in distance, to the trial distance. Example: a step of
                // 10 and a shortfall of 3 give 0.3, which is accepted, and the next trial is 3
                // beyond.
                if (!Geometry.SafeDivide (out fractionInStep, targetValue - sum.x, incrementalDistance, 0.0))
                    return false;
                newU = incrementalDistance * fractionInStep + newDistanceTry;
                // Estimates outside -0.1 to 1.1 steps are not used. Example: a shortfall of 20
                // with a step of 10 gives 2.0, and the search instead moves one segment length
                // toward the target.
                if (((-0.1 <= fractionInStep) && (fractionInStep <= 1.1)))
                    {
                    currentDistance = newDistanceTry;
                    newDistance = newU;
                    // Converged once the next trial is within tolerance of the distance just
                    // integrated to.
                    if (Math.Abs (newU - currentDistance) < cartsianTolerance)
                        {
                        // Converts the distance back to a fraction of the whole length.
                        resultFraction = (newU - distanceA) / deltaTheta;
                        fractionB = resultFraction;
                        accumulator.AcceptGlobalSum (fractionA, resultFraction);
                        return true;
                        }
                    }
                else
                    {
                    currentDistance = newDistanceTry;
                    if (newU > newDistanceTry)
                        newDistance = deltaDistance + newDistanceTry;
                    else
                        newDistance = newDistanceTry - deltaDistance;
                    }
                }
            while (numDo < 500);

            return false;
            }

        /// <summary>
        /// Integrate from a start fraction to an end fraction.
        /// </summary>
        /// <param name="spiral"></param>
        /// <param name="accumulator"></param>
        /// <param name="startFraction"></param>
        /// <param name="endFraction"></param>
        /// <returns></returns>
        public static bool IntegrateBetweenFractions
            (
            DSpiral2d spiral,
            IWeightedAccumulator accumulator,
            double startFraction,
            double endFraction
            )
            {
            // Integrates the accumulator's quantity from startFraction to endFraction in
            // equal-distance strokes. It calls InitIntervalSum with distances and
            // AcceptIntervalSum with the matching fractions. An endFraction below startFraction
            // gives negative stroke lengths. Always returns true.
            int   i, strokeCount;
            double stroke = DefaultStrokeAngle.Radians;
            double distanceA, distanceB;
            double distanceTruncatedA;
            Angle thetaA, thetaB;
            double distance;
            double distanceTruncatedB;
            double deltaDistance;

            distanceA = spiral.mLength * startFraction;
            distanceB = spiral.mLength * endFraction;

            thetaA = spiral.DistanceToGlobalAngle (distanceA);
            thetaB = spiral.DistanceToGlobalAngle (distanceB);

            // We stroke on a standard angle.
            Angle strokeAngle = Angle.FromRadians (stroke);
            accumulator.InitGlobalSum (startFraction, endFraction);
            // Stroke count rounds the turn up to 0.08-rad strokes and is bumped to an even number.
            // A spiral with no turn but nonzero length takes a single stroke.
            strokeCount = (int)(Math.Abs (thetaB.Radians - thetaA.Radians) / strokeAngle.Radians + 0.9999999999);
            // Example: a turn of 0.2 radian gives 3 strokes, bumped to 4. A straight piece of
            // nonzero length gets 1, bumped to 2. Zero length with zero turn gives no strokes, so
            // only the initial and final calls reach the accumulator.
            if (strokeCount == 0 && distanceB != distanceA)
                strokeCount = 1;
            if ((strokeCount & 1) != 0)
                strokeCount += 1;
            if (strokeCount > 0)
                deltaDistance = (distanceB - distanceA) / strokeCount;
            else
                deltaDistance = 0;
            for (i = 0; i < strokeCount; i++)
                {
                // Both ends come from the stroke index rather than repeated addition, so rounding
                // does not build up and adjacent strokes share endpoints.
                distance = i * deltaDistance + distanceA;
                distanceTruncatedB = (double)(i + 1) * deltaDistance + distanceA;
                double intervalLength = distanceTruncatedB - distance;
                distanceTruncatedA = intervalLength * 0.0 + distance;
                distanceTruncatedB = intervalLength + distance;

                accumulator.InitIntervalSum (distanceTruncatedA, distanceTruncatedB);
                GaussianQuadrature.Integrate(accumulator, distanceTruncatedA, distanceTruncatedB, 3, 4);
                accumulator.AcceptIntervalSum (spiral.DistanceToFraction (distanceTruncatedA), spiral.DistanceToFraction (distanceTruncatedB));
                }
            accumulator.AcceptGlobalSum (startFraction, endFraction);

            return true;
            }

        /// <summary>
        /// Return a stroking (series of vectors) for parts of the spiral.  Optionally recieve the fractions.
        /// </summary>
        /// <param name="spiral"></param>
        /// <param name="startFraction"></param>
        /// <param name="endFraction"></param>
        /// <param name="vectors"></param>
        /// <param name="fractions"></param>
        /// <param name="finalVector"></param>
        /// <returns></returns>
        public static bool StrokeBetweenFractions(
                DSpiral2d spiral,
                double startFraction,
                double endFraction,
                IList<DVector2d> vectors,
                IList<double> fractions,
                out DVector2d finalVector
                )
            {
            // finalVector is the local displacement from startFraction to endFraction, with the
            // start as origin. When vectors and fractions are given, each stroke appends the
            // running displacement and its end fraction. These entries are preceded by a zero
            // vector paired with fraction 0.0 from InitGlobalSum. Always returns true.
            SpiralPositionAccumulator accumulator
                    = new SpiralPositionAccumulator (spiral, vectors, fractions);
            IntegrateBetweenFractions (spiral, accumulator, startFraction, endFraction);
            DVector2d result = accumulator.GlobalSum;
            finalVector = result;
            return true;
            }

        /// <summary>
        /// xyz coordinates, but spiral only occupies x and y.
        /// </summary>
        /// <param name="fraction"></param>
        /// <param name="transform"></param>
        /// <param name="derivative1"></param>
        /// <param name="derivative2"></param>
        /// <returns></returns>
        public DPoint3d PointAtFraction (double fraction, ref DTransform3d transform,
                    out DVector3d derivative1, out DVector3d derivative2
                    )
            {
            // Position integrates from fraction 0, so the work grows with the turn up to fraction.
            // The local xy point is mapped by transform, while derivatives are mapped as vectors
            // so translation is left out.
            DVector2d xyzLocal;      
            DPoint3d return1;
            DVector2d derivative2Local;
            DVector2d derivative1Local;
            DVector2d result;
            xyzLocal = DVector2d.Zero;
            StrokeBetweenFractions (this, 0.0, fraction, null, null, out xyzLocal);
            result = DVector2d.Zero;
            return1 = transform.MultiplyPoint (xyzLocal.x, xyzLocal.y, 0.0);
            derivative2Local = DVector2d.Zero;
            derivative1Local = DVector2d.Zero;

            // The local names are swapped relative to their contents: derivative2Local receives
            // the first derivative and derivative1Local the second. As a result, derivative1 and
            // derivative2 come out in the expected order, and the third derivative is discarded.
            FractionToDerivatives (fraction, out derivative2Local, out derivative1Local, out result);

            // Leave origin out of derivatives

            DVector3d result1 = transform.MultiplyVector(derivative2Local.x, derivative2Local.y, 0.0);
            derivative1 = result1;

            DVector3d result2 = transform.MultiplyVector(derivative1Local.x, derivative1Local.y, 0.0);
            derivative2 = result2;

            return return1;
            }

        /// <summary>
        /// Same as the overload above without the second derivative.
        /// </summary>
        public DPoint3d PointAtFraction (double fraction, ref DTransform3d transform,
                    out DVector3d derivative1)
            {
            DVector2d xyzLocal;
            DPoint3d return1;
            DVector2d derivative2Local;
            DVector2d derivative1Local;
            DVector2d result;
            xyzLocal = DVector2d.Zero;
            StrokeBetweenFractions (this, 0.0, fraction, null, null, out xyzLocal);
            result = DVector2d.Zero;
            return1 = transform.MultiplyPoint (xyzLocal.x, xyzLocal.y, 0.0);
            derivative2Local = DVector2d.Zero;
            derivative1Local = DVector2d.Zero;

            FractionToDerivatives(fraction, out derivative2Local, out derivative1Local, out result);

            // Leave origin out of derivatives

            DVector3d result1 = transform.MultiplyVector(derivative2Local.x, derivative2Local.y, 0.0);
            derivative1 = result1;

            return return1;
            }
        /// <summary>
        /// Position only, from the same integration starting at fraction 0.
        /// </summary>
        public DPoint3d PointAtFraction (double fraction, ref DTransform3d transform)
            {
            DVector2d xyzLocal;
            DPoint3d return1;
            xyzLocal = DVector2d.Zero;
            StrokeBetweenFractions (this, 0.0, fraction, null, null, out xyzLocal);
            return1 = transform.MultiplyPoint (xyzLocal.x, xyzLocal.y, 0.0);
            return return1;
            }


        public double LengthBetweenFractions (double fractionA, double fractionB, ref DTransform3d transform)
            {
            return 0.0;
            }


        /// <summary>
        /// This accumulator does one part of a integration using 
        ///  Gauss quadrature.
        /// </summary>
        public abstract class SpiralAccumulator : IWeightedAccumulator
            {
            /// <summary>
            /// Weighted sum for single integration interval
            /// </summary>
            [System.ComponentModel.Description ("Weighted sum for single integration interval")]
            public DVector2d LocalSum { get { return mIntervalSum; } }

            /// <summary>
            /// Overall sum
            /// </summary>
            [System.ComponentModel.Description ("Overall sum")]
            public DVector2d GlobalSum { get { return mGlobalSum; } }

            /// <summary>
            /// Called with a distance along the spiral and a quadrature weight; subclasses add the
            /// weighted sample into mIntervalSum.
            /// </summary>
            public abstract void EvaluateAndAccumulate(double distance, double w);

            /// <summary>
            /// Running total over accepted intervals.
            /// </summary>
            protected DVector2d mGlobalSum;
            /// <summary>
            /// Sum for the interval being integrated; cleared by InitIntervalSum.
            /// </summary>
            protected DVector2d mIntervalSum;
            protected DSpiral2d mSpiral;
            /// <summary>
            /// Optional lists; when not null they receive the global sum and end fraction after
            /// each accepted interval.
            /// </summary>
            protected IList<DVector2d> mVectors;
            protected IList<double> mFractions;

            /// <summary>
            /// Zeroes both sums, then calls AcceptIntervalSum with fraction 0.0, which through
            /// virtual dispatch may record a zero entry. The fraction arguments are not used here.
            /// </summary>
            public virtual void InitGlobalSum (double fraction0, double fraction1)
                {
                mIntervalSum = DVector2d.Zero;
                mGlobalSum = mIntervalSum;
                AcceptIntervalSum (0.0, 0.0);

                }

            /// <summary>
            /// Arguments are ignored; only the interval sum is cleared.
            /// </summary>
            public virtual void InitIntervalSum (double fraction0, double fraction1)
                {
                mIntervalSum.y = 0.0;
                mIntervalSum.x = 0.0;
                }

            /// <summary>
            /// InitGlobalSum runs before mVectors and mFractions are set, so nothing is recorded
            /// during construction. In derived classes, the call also reaches their override before
            /// their own fields are set.
            /// </summary>
            public SpiralAccumulator (DSpiral2d spiral, IList<DVector2d> vectors, IList<double> fractions)
                {
                mGlobalSum = DVector2d.Zero;
                mSpiral = spiral;
                InitGlobalSum (0.0, 0.0);
                mVectors = vectors;
                mFractions = fractions;
                }

            /// <summary>
            /// Adds the interval into the global sum, clears the interval, and records the new
            /// global sum and fraction1; fraction0 is not used.
            /// </summary>
            public virtual void AcceptIntervalSum (double fraction0, double fraction1)
                {
                DVector2d globalSum = mGlobalSum + mIntervalSum;
                mGlobalSum = globalSum;
                InitIntervalSum (fraction0, fraction1);

                IList<DVector2d> vectors = mVectors;
                if (null != vectors)
                    vectors.Add (mGlobalSum);
                IList<double> fractions = mFractions;
                if (null != fractions)
                    fractions.Add (fraction1);
                }
            /// <summary>
            /// No-op hook, called once after all intervals.
            /// </summary>
            public virtual void AcceptGlobalSum (double fraction0, double fraction1)
                {
                }

            }

        /// <summary>
        /// Accumulate position of points along a spiral.
        /// </summary>
        public class SpiralPositionAccumulator : SpiralAccumulator
            {
            public SpiralPositionAccumulator (DSpiral2d spiral, IList<DVector2d> vectors, IList<double> fractions)
                : base(spiral, vectors, fractions)
                {
                }

            /// <summary>
            /// Adds the weighted unit tangent, so the integral over an interval is the displacement
            /// across it.
            /// </summary>
            public override void EvaluateAndAccumulate (double distance, double w)
                {
                Angle theta = mSpiral.DistanceToGlobalAngle (distance);
                mIntervalSum.x += theta.Cos * w;
                mIntervalSum.y += theta.Sin * w;
                }
            }

        /// <summary>
        /// Integrates displacement like SpiralPositionAccumulator but records points mapped through
        /// a transform instead of raw sums.
        /// </summary>
        public class TransformedSpiralPositionAccumulator : SpiralAccumulator
            {
            DTransform3d mTransform;
            IList<DPoint3d> mXYZ;
            /// <summary>
            /// mGlobalSum starts from uv0 instead of zero, so recorded points are offset by it, but
            /// a later InitGlobalSum call sets it back to zero. The base vector list is null, so
            /// only points and fractions are recorded.
            /// </summary>
            public TransformedSpiralPositionAccumulator (DSpiral2d spiral, ref DTransform3d transform,
                        ref DVector2d uv0, IList<DPoint3d> points, IList<double> fractions)
                : base(spiral, null, fractions)
                {
                mTransform = transform;
                mGlobalSum = uv0;
                mXYZ = points;
                }

            public override void EvaluateAndAccumulate (double distance, double w)
                {
                Angle theta = mSpiral.DistanceToGlobalAngle (distance);
                mIntervalSum.x += theta.Cos * w;
                mIntervalSum.y += theta.Sin * w;
                }

            /// <summary>
            /// Records the fraction and the transformed point of the new global sum, with z 0,
            /// before clearing the interval.
            /// </summary>
            public override void AcceptIntervalSum (double fraction0, double fraction1)
                {
                DVector2d globSum = mGlobalSum + mIntervalSum;
                IList<double> currentFractions;
                DPoint3d xyz;
                mGlobalSum = globSum;
                currentFractions = mFractions;
                if (currentFractions != null)
                    {
                    currentFractions.Add (fraction1);
                    }
                if (mXYZ != null)
                    {
                    xyz = mTransform.MultiplyPoint (mGlobalSum.x, mGlobalSum.y, 0.0);
                    mXYZ.Add (xyz);
                    }
                InitIntervalSum (fraction0, fraction1);
                }
            }

        /// <summary>
        /// Accumulate length along a transformed spiral.
        /// </summary>
        public class TransformedSpiralLengthAccumulator : SpiralAccumulator
            {
            DTransform3d mTransform;
            public TransformedSpiralLengthAccumulator (DSpiral2d spiral, ref DTransform3d transform)
                : base(spiral, null, null)
                {
                mTransform = transform;
                }

            /// <summary>
            /// Sums, in x only, the length of the transformed unit tangent times the weight, giving
            /// arc length in transformed space. Example: a uniform scale of 2 turns a spiral of
            /// length 100 into a sum of 200.
            /// </summary>
            public override void EvaluateAndAccumulate (double distance, double w)
                {
                Angle theta = mSpiral.DistanceToGlobalAngle (distance);
                DVector3d tangent;
                tangent = mTransform.MultiplyVector (theta.Cos, theta.Sin, 0.0);
                mIntervalSum.x += tangent.Magnitude * w;
                }
            }

        }
    }
