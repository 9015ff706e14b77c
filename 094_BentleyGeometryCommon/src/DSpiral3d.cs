using System.Collections.Generic;

namespace Bentley.Geometry.Common
{
    /// <summary>
    /// Places a planar spiral (DSpiral2d) in 3D through a transform and exposes the part between
    /// base fractions A and B; "active" fraction 0..1 maps onto that part. Curve uses it to
    /// evaluate ITransitionSpiral geometry.
    /// </summary>
    internal class DSpiral3d
    {
        private DSpiral2d mSpiral;
        private DTransform3d mTransform;
        private double mBaseFractionA;
        private double mActiveFractionPerBaseFraction;
        private double mBaseFractionPerActiveFraction;

        /// <summary>
        /// Example: A = 0.2, B = 0.6 gives 0.4 base per active; active 0.5 maps to base 0.4.
        /// When A equals B every base fraction maps to active fraction 0.
        /// </summary>
        public DSpiral3d (DSpiral2d spiral, ref DTransform3d transform, double baseFractionA, double baseFractionB)
        {
            mSpiral = spiral;
            mTransform = transform;
            mBaseFractionA = baseFractionA;
            mBaseFractionPerActiveFraction = baseFractionB - baseFractionA;
            Geometry.SafeDivide (out mActiveFractionPerBaseFraction, 1.0, mBaseFractionPerActiveFraction, 0.0);
        }

        public double BaseFractionToActiveFraction (double baseFraction) { return (baseFraction - mBaseFractionA) * mActiveFractionPerBaseFraction; }
        public double ActiveFractionToBaseFraction (double activeFraction) { return activeFraction * mBaseFractionPerActiveFraction + mBaseFractionA; }

        /// <summary>
        /// Derivative with respect to active fraction: the spiral length times (B - A) along the
        /// bearing.
        /// </summary>
        public DVector3d TangentAtActiveFraction (double activeFraction)
        {
            Angle theta = mSpiral.FractionToGlobalAngle (ActiveFractionToBaseFraction (activeFraction));
            double ds = mSpiral.Length * mBaseFractionPerActiveFraction;
            DVector3d tangent = new DVector3d ();
            tangent.ProductOf (ref mTransform, theta.Cos * ds, theta.Sin * ds, 0.0);
            return tangent;
        }

        public DPoint3d PointAtActiveFraction (double activeFraction)
        {
            DVector2d uv;
            DSpiral2d.StrokeBetweenFractions (mSpiral, 0.0, ActiveFractionToBaseFraction (activeFraction), null, null, out uv);
            DPoint3d xyz = new DPoint3d ();
            xyz.ProductOf (ref mTransform, uv.x, uv.y, 0.0);
            return xyz;
        }

        public DPoint3d PointAtActiveFraction (double activeFraction, out DVector3d derivative1)
        {
            derivative1 = TangentAtActiveFraction (activeFraction);
            return PointAtActiveFraction (activeFraction);
        }

        /// <summary>
        /// The second derivative is the tangent turned a quarter turn and scaled by ds squared; it
        /// leaves out the change of curvature with fraction.
        /// </summary>
        public DPoint3d PointAtActiveFraction (double activeFraction, out DVector3d derivative1, out DVector3d derivative2)
        {
            Angle theta = mSpiral.FractionToGlobalAngle (ActiveFractionToBaseFraction (activeFraction));
            double ds = mSpiral.Length * mBaseFractionPerActiveFraction;
            double dsa = ds * ds;
            derivative1 = new DVector3d ();
            derivative1.ProductOf (ref mTransform, theta.Cos * ds, theta.Sin * ds, 0.0);
            derivative2 = new DVector3d ();
            derivative2.ProductOf (ref mTransform, -theta.Sin * dsa, theta.Cos * dsa, 0.0);
            return PointAtActiveFraction (activeFraction);
        }

        /// <summary>
        /// preTransform is applied after the placement, so lengths can be measured in another
        /// frame such as an xy projection.
        /// </summary>
        public double LengthBetweenActiveFractions (double activeFractionA, double activeFractionB, ref DTransform3d preTransform)
        {
            DTransform3d transform = DTransform3d.FromProductOf (ref preTransform, ref mTransform);
            return LengthBetweenActiveFractions (activeFractionA, activeFractionB, transform);
        }

        public double LengthBetweenActiveFractions (double activeFractionA, double activeFractionB)
        {
            return LengthBetweenActiveFractions (activeFractionA, activeFractionB, mTransform);
        }

        private double LengthBetweenActiveFractions (double activeFractionA, double activeFractionB, DTransform3d transform)
        {
            // With an identity matrix the length is the fraction span times the spiral length.
            if (transform.Matrix.IsIdentity ())
                return System.Math.Abs ((activeFractionB - activeFractionA) * mBaseFractionPerActiveFraction * mSpiral.Length);
            var accumulator = new DSpiral2d.TransformedSpiralLengthAccumulator (mSpiral, ref transform);
            DSpiral2d.IntegrateBetweenFractions (mSpiral, accumulator,
                        ActiveFractionToBaseFraction (activeFractionA), ActiveFractionToBaseFraction (activeFractionB));
            return System.Math.Abs (accumulator.GlobalSum.x);
        }

        /// <summary>
        /// Appends placed stroke points and their active fractions.
        /// </summary>
        public static void StrokeBetweenActiveFractions (DSpiral3d spiral, double activeFractionA, double activeFractionB,
                List<DPoint3d> points, List<double> fractions)
        {
            double baseFractionA = spiral.ActiveFractionToBaseFraction (activeFractionA);
            double baseFractionB = spiral.ActiveFractionToBaseFraction (activeFractionB);
            DVector2d xy0 = DVector2d.Zero;
            if (baseFractionA != 0.0)
                DSpiral2d.StrokeBetweenFractions (spiral.mSpiral, 0.0, baseFractionA, null, null, out xy0);
            // The accumulator records the start point and then the end of each stroke interval.
            int i0 = null != fractions ? fractions.Count : 0;
            var accumulator = new DSpiral2d.TransformedSpiralPositionAccumulator (spiral.mSpiral, ref spiral.mTransform, ref xy0, points, fractions);
            DSpiral2d.IntegrateBetweenFractions (spiral.mSpiral, accumulator, baseFractionA, baseFractionB);
            // The accumulator records base fractions; convert them so callers see active fractions.
            if (null != fractions)
                for (int i = i0; i < fractions.Count; i++)
                    fractions[i] = spiral.BaseFractionToActiveFraction (fractions[i]);
        }

        /// <summary>
        /// Only an untransformed spiral is handled; otherwise false with the start fraction.
        /// </summary>
        public bool ActiveFractionAtSignedDistance (double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
        {
            resultFraction = startFraction;
            if (mTransform.Matrix.IsIdentity ())
                return Geometry.AdvanceFractionByRatioAndClampTo01 (out resultFraction, startFraction,
                            signedDistance, mSpiral.Length * mBaseFractionPerActiveFraction, extend);
            return false;
        }

        public bool ActiveFractionAtSignedDistanceXY (double activeStartFraction, double signedDistance, ParameterExtensionCode extend,
                ref DTransform3d preTransform, out double activeResultFraction)
        {
            activeResultFraction = activeStartFraction;
            DTransform3d transform = DTransform3d.FromProductOf (ref preTransform, ref mTransform);
            if (transform.Matrix.IsIdentity ())
                return Geometry.AdvanceFractionByRatioAndClampTo01 (out activeResultFraction, activeStartFraction,
                            signedDistance, mSpiral.Length * mBaseFractionPerActiveFraction, extend);
            var accumulator = new DSpiral2d.TransformedSpiralLengthAccumulator (mSpiral, ref transform);
            double baseFractionResult = 0.0;
            if (DSpiral2d.IntegrateToTarget (mSpiral, accumulator, ActiveFractionToBaseFraction (activeStartFraction), signedDistance, ref baseFractionResult))
            {
                activeResultFraction = BaseFractionToActiveFraction (baseFractionResult);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Closest stroke point, refined by Newton iteration on the chord-tangent dot product; if
        /// Newton fails the stroke estimate is kept.
        /// </summary>
        public void ClosestActiveFractionAndPoint (ref DPoint3d spacePoint, double activeFractionA, double activeFractionB,
                out double activeFraction, out DPoint3d xyz)
        {
            if (activeFractionA > activeFractionB)
            {
                double a = activeFractionA;
                activeFractionA = activeFractionB;
                activeFractionB = a;
            }
            var fractions = new List<double> ();
            var points = new List<DPoint3d> ();
            StrokeBetweenActiveFractions (this, activeFractionA, activeFractionB, points, fractions);
            int index;
            double segmentFraction;
            DPoint3dLineString.ClosestPoint (points, ref spacePoint, out xyz, out index, out segmentFraction);
            if (index < fractions.Count - 1)
                activeFraction = fractions[index] + (fractions[index + 1] - fractions[index]) * segmentFraction;
            else
                activeFraction = fractions[index];
            var processor = new Bentley.Geometry.Solvers.NewtonIterationsRToR ();
            double newActiveFraction = activeFraction;
            if (processor.RunApproximateNewton (ref newActiveFraction, new ClosestPointFunction (this, ref spacePoint), 1.0))
            {
                activeFraction = newActiveFraction;
                xyz = PointAtActiveFraction (newActiveFraction);
            }
        }

        /// <summary>
        /// Appends single-fraction intervals where the spiral crosses the plane between the given
        /// active fractions.
        /// </summary>
        public void AppendPlaneIntersectionIntervals (double activeFractionA, double activeFractionB, ref DPlane3d plane, IList<DInterval1d> intervals)
        {
            var fractions = new List<double> ();
            var points = new List<DPoint3d> ();
            StrokeBetweenActiveFractions (this, activeFractionA, activeFractionB, points, fractions);
            var g = new PlaneIntersectionFunction (this, ref plane);
            var processor = new Bentley.Geometry.Solvers.NewtonIterationsRToR ();
            double sa = 0.0;
            for (int i = 0; i < points.Count; i++)
            {
                DPoint3d point = points[i];
                double sb = g.Altitude (ref point);
                if (sb == 0.0)
                    intervals.Add (new DInterval1d (fractions[i]));
                else if (i > 0 && sb * sa < 0.0)
                {
                    // A sign change brackets a crossing; start Newton from linear interpolation
                    // and drop roots that leave the bracketing stroke.
                    var segment = new DInterval1d (fractions[i - 1], fractions[i]);
                    double fraction = segment.AtFraction (-sa / (sb - sa));
                    if (processor.RunNewton (ref fraction, g) && segment.Contains (fraction))
                        intervals.Add (new DInterval1d (fraction));
                }
                sa = sb;
            }
        }

        /// <summary>
        /// Zero where the chord to the space point is perpendicular to the tangent.
        /// </summary>
        private class ClosestPointFunction : Bentley.Geometry.Functions.IRToR
        {
            private DPoint3d mSpacePoint;
            private DSpiral3d mSpiral;
            public ClosestPointFunction (DSpiral3d spiral, ref DPoint3d spacePoint)
            {
                mSpacePoint = spacePoint;
                mSpiral = spiral;
            }
            public bool EvaluateRToR (double activeFraction, out double f)
            {
                DVector3d derivative;
                DPoint3d xyz = mSpiral.PointAtActiveFraction (activeFraction, out derivative);
                DVector3d vector = new DVector3d ();
                vector.DifferenceOf (ref xyz, ref mSpacePoint);
                f = vector.DotProduct (ref derivative);
                return true;
            }
        }

        /// <summary>
        /// Altitude above the plane (scaled by the normal length), with its derivative along the
        /// spiral.
        /// </summary>
        private class PlaneIntersectionFunction : Bentley.Geometry.Functions.IRToRD
        {
            private DPlane3d mPlane;
            private DSpiral3d mSpiral;
            public PlaneIntersectionFunction (DSpiral3d spiral, ref DPlane3d plane)
            {
                mPlane = plane;
                mSpiral = spiral;
            }
            public double Altitude (ref DPoint3d xyz)
            {
                DVector3d vector = new DVector3d ();
                vector.DifferenceOf (ref xyz, ref mPlane.mOrigin);
                return vector.DotProduct (ref mPlane.mNormal);
            }
            public bool EvaluateRToRD (double activeFraction, out double f, out double df)
            {
                DVector3d derivative;
                DPoint3d xyz = mSpiral.PointAtActiveFraction (activeFraction, out derivative);
                f = Altitude (ref xyz);
                df = derivative.DotProduct (ref mPlane.mNormal);
                return true;
            }
            public bool EvaluateRToR (double activeFraction, out double f)
            {
                double df;
                return EvaluateRToRD (activeFraction, out f, out df);
            }
        }
    }
}
