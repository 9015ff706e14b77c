/*
 * Treats a planar DSpiral2d, placed in space by mTransform, as a curve restricted to the
 * base-fraction interval from mBaseFractionA to mBaseFractionB, and exposes that interval as an
 * "active" fraction running 0 to 1. Every query first maps active fractions linearly to base
 * fractions. Positions come from stroking the 2D spiral from base fraction 0 to the target and
 * transforming the resulting offset. Tangents are built from the spiral's global angle scaled by
 * its length. Length and distance queries take a closed-form shortcut when the transform matrix is
 * identity and otherwise integrate with DSpiral2d accumulators. Closest-point and
 * plane-intersection searches stroke the active interval for starting guesses, then refine them
 * with Newton iterations through the nested function classes, which call back into
 * PointAtActiveFraction.
 */
namespace Bentley.GeometryNET
{
    public class DSpiral3d
    {
        private DSpiral2d mSpiral;
        private DTransform3d mTransform;
        private double mBaseFractionA;
        private double mBaseFractionB;
        /// <summary>
        /// Reciprocal of the base-interval width. It converts base fractions back to active
        /// fractions in BaseFractionToActiveFraction.
        /// </summary>
        private double mActiveFractionPerBaseFraction;
        /// <summary>
        /// Width of the base interval (baseFractionB - baseFractionA). It is multiplied into every
        /// active-to-base mapping and into every derivative scale.
        /// </summary>
        private double mBaseFractionPerActiveFraction;
        public DSpiral3d(DSpiral2d spiral, ref DTransform3d transform, double baseFractionA, double baseFractionB)
        {
            mSpiral = spiral;
            mTransform = transform;
            mBaseFractionA = baseFractionA;
            mBaseFractionB = baseFractionB;
            double denom = baseFractionB - baseFractionA;
            mBaseFractionPerActiveFraction = denom;
            // Obtained through Geometry.SafeDivide with 0.0 as the extra argument, not by plain
            // division. For A=0.2 and B=0.6 the width is 0.4 and the reciprocal is 2.5.
            Geometry.SafeDivide(out mActiveFractionPerBaseFraction, 1.0, denom, 0.0);
        }

        /// <summary>
        /// Inverse of ActiveFractionToBaseFraction. With A=0.2 and width 0.4, base 0.4 gives
        /// (0.4-0.2)*2.5 = 0.5.
        /// </summary>
        public double BaseFractionToActiveFraction(double baseFraction) { return (baseFraction - mBaseFractionA) * mActiveFractionPerBaseFraction; }
        /// <summary>
        /// With A=0.2 and width 0.4, active 0.5 gives 0.5*0.4+0.2 = 0.4, the same mapping the
        /// evaluation methods write inline.
        /// </summary>
        public double ActiveFractionToBaseFraction(double activeFraction) { return activeFraction * mBaseFractionPerActiveFraction + mBaseFractionA; }
        /// <summary>
        /// Derivative of position with respect to active fraction. It is the unit direction at the
        /// global angle, scaled by spiral length times interval width, then mapped as a vector so
        /// translation is ignored. For length 100 and width 0.4 the local magnitude is 40 before
        /// the transform.
        /// </summary>
        public DVector3d TangentAtActiveFraction (double activeFraction)
        {
            Angle theta = mSpiral.FractionToGlobalAngle (activeFraction * mBaseFractionPerActiveFraction + mBaseFractionA);
            double ds = mSpiral.Length * mBaseFractionPerActiveFraction;
            return mTransform.MultiplyVector(theta.Cos * ds, theta.Sin * ds, 0);
        }

        /// <summary>
        /// Evaluates position plus two derivative vectors at an active fraction. Position is the 2D
        /// offset from the spiral start, found by stroking from base 0, transformed as a point.
        /// </summary>
        public DPoint3d PointAtActiveFraction(double activeFraction, out DVector3d activeFractionDerivative1, out DVector3d activeFractionDerivative2)
        {
            double cosTheta, sinTheta, ds;
            double baseFractionScale = mBaseFractionPerActiveFraction;
            double baseFraction = activeFraction * baseFractionScale + mBaseFractionA;
            var baseFractionStartXY = DVector2d.Zero;
            DSpiral2d.StrokeBetweenFractions(mSpiral, 0.0, baseFraction, null, null, out baseFractionStartXY);
            var xyz = mTransform.MultiplyPoint(baseFractionStartXY.x, baseFractionStartXY.y, 0);
            var fraction1Local = mSpiral.FractionToGlobalAngle(baseFraction);
            ds = mSpiral.Length * baseFractionScale;
            // ds squared scales the second output, which is the tangent direction rotated a
            // quarter turn left, (-sin, cos), times ds*ds, mapped through the transform.
            double dsa = ds * ds;
            cosTheta = fraction1Local.Cos;
            sinTheta = fraction1Local.Sin;
            var dxyz0 = new DVector3d();
            var dxyz = mTransform.MultiplyVector(cosTheta * ds, sinTheta * ds, 0);
            activeFractionDerivative1 = dxyz;
            dxyz0 = mTransform.MultiplyVector(-sinTheta * dsa, cosTheta * dsa, 0);
            activeFractionDerivative2 = dxyz0;
            return xyz;
        }
		
        /// <summary>
        /// Same position and first derivative as the three-output overload without the second
        /// derivative. Both nested function classes use this overload for Newton evaluation.
        /// </summary>
        public DPoint3d PointAtActiveFraction(double activeFraction, out DVector3d activeFractionDerivative1)
        {
            double cosTheta, sinTheta, ds;
            double baseFractionScale = mBaseFractionPerActiveFraction;
            double baseFraction = activeFraction * baseFractionScale + mBaseFractionA;
            var baseFractionStartXY = DVector2d.Zero;
            DSpiral2d.StrokeBetweenFractions(mSpiral, 0.0, baseFraction, null, null, out baseFractionStartXY);
            var xyz = mTransform.MultiplyPoint(baseFractionStartXY.x, baseFractionStartXY.y, 0);
            var fraction1Local = mSpiral.FractionToGlobalAngle(baseFraction);
            ds = mSpiral.Length * baseFractionScale;
            cosTheta = fraction1Local.Cos;
            sinTheta = fraction1Local.Sin;
            var dxyz = mTransform.MultiplyVector(cosTheta * ds, sinTheta * ds, 0);
            activeFractionDerivative1 = dxyz;
            return xyz;
        }

        /// <summary>
        /// Position-only evaluation: one stroke from base fraction 0 to the mapped fraction, then
        /// the point transform.
        /// </summary>
        public DPoint3d PointAtActiveFraction(double activeFraction) {
            var baseFractionStartXY = DVector2d.Zero;
            DSpiral2d.StrokeBetweenFractions(mSpiral, 0.0, mBaseFractionPerActiveFraction * activeFraction + mBaseFractionA, null, null, out baseFractionStartXY);
            
            var xyz = mTransform.MultiplyPoint(baseFractionStartXY.x, baseFractionStartXY.y, 0);

            return xyz;
        }

        /// <summary>
        /// Length of the active range as seen after applying preTransform. The two transforms are
        /// combined with DTransform3d.Multiply before measuring.
        /// </summary>
        public double LengthBetweenActiveFractions (double activeFractionA, double activeFractionB, ref DTransform3d preTransform)
        {
            var Transform = DTransform3d.Multiply(preTransform, mTransform);
            // Only the matrix part is tested, because translation cannot change length.
            var T = Transform.Matrix;
            // With an identity matrix, length is just the fraction span times active length; Abs
            // makes reversed fractions give a positive length.
            if (T.IsIdentity()) {
                double ds = activeFractionB - activeFractionA;
                return System.Math.Abs(ds * mSpiral.Length * mBaseFractionPerActiveFraction);
            }
            // For a non-identity matrix, lengths in the transformed plane differ from spiral arc
            // length, so the accumulator integrates transformed lengths over the base range. The
            // length is read from the x component of GlobalSum.
            var accumulator = new DSpiral2d.TransformedSpiralLengthAccumulator(mSpiral, ref Transform);
            // These fractions are mapped from active to base fractions before integration.
            DSpiral2d.IntegrateBetweenFractions(mSpiral, accumulator, ActiveFractionToBaseFraction(activeFractionA), ActiveFractionToBaseFraction(activeFractionB));
            DVector2d global_sum = accumulator.GlobalSum;
            return global_sum.x;
        }

        /// <summary>
        /// Same computation as the preTransform overload, measured through mTransform alone.
        /// </summary>
        public double LengthBetweenActiveFractions(double activeFractionA, double activeFractionB)
        {
            var T = mTransform.Matrix;
            if (T.IsIdentity())
            {
                double ds = activeFractionB - activeFractionA;
                return System.Math.Abs(ds * mSpiral.Length * mBaseFractionPerActiveFraction);
            }
            // mTransform is passed by ref directly to the accumulator; no combined copy is made
            // here.
            var accumulator = new DSpiral2d.TransformedSpiralLengthAccumulator(mSpiral, ref mTransform);
            DSpiral2d.IntegrateBetweenFractions(mSpiral, accumulator, ActiveFractionToBaseFraction(activeFractionA), ActiveFractionToBaseFraction(activeFractionB));
            DVector2d global_sum = accumulator.GlobalSum;
            return global_sum.x;
        }

        /// <summary>
        /// Appends transformed stroke points between two active fractions to points, with their
        /// fractions to fractions. Fractions are produced as base fractions and rewritten in place
        /// to active fractions at the end.
        /// </summary>
        public static void StrokeBetweenActiveFractions (DSpiral3d spiral, 
            double activeFractionA, double activeFractionB,
            System.Collections.Generic.List<DPoint3d> points, System.Collections.Generic.List<double> fractions)
        {
            var baseFractionA = spiral.mBaseFractionPerActiveFraction * activeFractionA + spiral.mBaseFractionA;
            var baseFractionB = spiral.mBaseFractionPerActiveFraction * activeFractionB + spiral.mBaseFractionA;
            var xy0 = new DVector2d();
            xy0 = DVector2d.Zero;
            // Positions are offsets from the spiral start, so a range beginning past base 0 first
            // needs its start offset xy0. When baseFractionA is exactly 0 the zero vector already
            // serves.
            if (baseFractionA != 0)
                DSpiral2d.StrokeBetweenFractions(spiral.mSpiral, 0.0, baseFractionA, null, null, out xy0);

            var accumulator = new DSpiral2d.TransformedSpiralPositionAccumulator(spiral.mSpiral, ref spiral.mTransform, ref xy0, points, fractions);
            DSpiral2d.IntegrateBetweenFractions(spiral.mSpiral, accumulator, baseFractionA, baseFractionB);
            // Converts only the entries present after integration. With A=0.2 and width 0.4, base
            // fractions 0.2, 0.4 and 0.6 become 0, 0.5 and 1.
            if (fractions != null)
            {
                for (int i = 0; i < fractions.Count; i++)
                    fractions[i] = spiral.BaseFractionToActiveFraction(fractions[i]);
            }
        }

        /// <summary>
        /// Handles only an identity transform matrix. Otherwise it returns false, leaving
        /// resultFraction equal to startFraction.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool ActiveFractionAtSignedDistance(double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
        {
            resultFraction = startFraction;
            var T = mTransform.Matrix;
            if (T.IsIdentity())
            {
                // Arc length covered by one unit of active fraction, for example 100*0.4 = 40 for
                // a spiral of length 100 on a 0.4-wide interval.
                double denominatorLength = mSpiral.Length * mBaseFractionPerActiveFraction;
                return Geometry.AdvanceFractionByRatioAndClampTo01(out resultFraction, startFraction,
                                                    signedDistance, denominatorLength, extend);
            }

            return false;
        }


        /// <summary>
        /// Same as ActiveFractionAtSignedDistance, but measured after preTransform. The
        /// non-identity case is solved by integrating to the target distance instead of returning
        /// false.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool ActiveFractionAtSignedDistanceXY(double activeStartFraction, double signedDistance, ParameterExtensionCode extend, ref DTransform3d preTransform, out double activeResultFraction)
        {
            // Set first so that a failed integration still leaves the start fraction in the out
            // value.
            activeResultFraction = activeStartFraction;
            var Transform = DTransform3d.Multiply(preTransform, mTransform);
            var T = Transform.Matrix;
            if (T.IsIdentity())
            {
                double denominatorLength = mSpiral.Length * mBaseFractionPerActiveFraction;
                return Geometry.AdvanceFractionByRatioAndClampTo01(out activeResultFraction, activeStartFraction,
                                                    signedDistance, denominatorLength, extend);
            }
            // In this branch extend is not consulted; the result is whatever base fraction
            // IntegrateToTarget reaches from the mapped start, converted back to active.
            var accumulator = new DSpiral2d.TransformedSpiralLengthAccumulator(mSpiral, ref Transform);
            var baseFraction = mBaseFractionPerActiveFraction * activeStartFraction + mBaseFractionA;
            double baseFractionResult = 0;

            if (DSpiral2d.IntegrateToTarget (mSpiral, accumulator, baseFraction, signedDistance, ref baseFractionResult))
            {
                activeResultFraction = BaseFractionToActiveFraction(baseFractionResult);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Finds the point of the active range nearest spacePoint. A stroked polyline gives an
        /// estimate that Newton iteration then refines.
        /// </summary>
        public void ClosestActiveFractionAndPoint (ref DPoint3d spacePoint, double activeFractionA, double activeFractionB,
                out double activeFraction, out DPoint3d xyz)
        {
            // Ordering the ends lets the stroke and the interpolation below run with increasing
            // fractions.
            if (activeFractionA > activeFractionB)
            {
                double a = activeFractionA;
                activeFractionA = activeFractionB;
                activeFractionB = a;
            }
            var fractions = new System.Collections.Generic.List<double>();
            var points = new System.Collections.Generic.List<DPoint3d>();
            DSpiral3d.StrokeBetweenActiveFractions (this, activeFractionA, activeFractionB, points, fractions);
            int baseIndex;
            double baseFraction;
            // Find the closest stroke of the stroked spiral . .
            DPoint3dLineString.ClosestPoint (points, ref spacePoint, out xyz, out baseIndex, out baseFraction);
            // The stroke index and the fraction within that stroke are converted to an active
            // fraction by linear interpolation between neighbouring stroke fractions. The last
            // point has no following stroke and takes its own fraction.
            if (baseIndex < fractions.Count - 1)
            {
                // Interpolate within the stroke.
                double baseFractionA = fractions[baseIndex];
                double baseFractionB = fractions[baseIndex + 1];
                // Example: stroke fractions 0.25 and 0.5 with a local fraction of 0.4 give 0.25 +
                // 0.25*0.4 = 0.35.
                double baseFractionC = (baseFractionB - baseFractionA) * baseFraction;
                activeFraction = baseFractionA + baseFractionC;
            }
            else
            {
                activeFraction = fractions[baseIndex];
            }
            // Newton iterations to minimize distance-squared to point, 
            //   i.e. make the derivative function zero
            var processor = new Bentley.GeometryNET.Solvers.NewtonIterationsRToR();
            var f = new ClosestPointFunction(this, ref spacePoint);
            double newActiveFraction = activeFraction;
            // Only a converged run replaces the polyline estimate and recomputes the point;
            // otherwise the polyline estimate and point are returned as found.
            if (processor.RunApproximateNewton(ref newActiveFraction, f, 1.0))
            {
                activeFraction = newActiveFraction;
                var xyz1 = PointAtActiveFraction(newActiveFraction);
                xyz = xyz1;
            }
        }
        /// <summary>
        /// Given a plane, append the intersections of the plane and spiral in a specified range.
        /// </summary>
        public void AppendPlaneIntersectionIntervals(double activeFractionA, double activeFractionB, ref DPlane3d plane, System.Collections.Generic.IList<DSegment1d> intervals)
        {
            var fractions = new System.Collections.Generic.List<double>();
            var points = new System.Collections.Generic.List<DPoint3d>();
            DSpiral3d.StrokeBetweenActiveFractions(this, activeFractionA, activeFractionB, points, fractions);
            // sa carries the signed plane altitude of the previous stroke point between loop
            // passes.
            double sa = default(double), sb;
            PlaneIntersectionFunction g = new PlaneIntersectionFunction (this, ref plane);
            var processor = new Bentley.GeometryNET.Solvers.NewtonIterationsRToR();
            double aFraction;
            for (int i = 0; i < points.Count; i++)
            {
                var point = points[i];
                sb = g.EvaluateRToR (ref point);
                // An exactly zero altitude records that stroke point's fraction directly. The next
                // pass then sees sa = 0, so the product test cannot add the same root again.
                if (sb == 0.0)
                {
                    var inter = new DSegment1d(fractions[i]);
                    intervals.Add(inter);
                }
                else if (i > 0)
                {
                    var q = new DSegment1d(fractions[i - 1], fractions[i]);
                    DSegment1d segment = q;
                    // A sign change between neighbouring points brackets a crossing. The starting
                    // guess is the linear root: for sa=-2 and sb=6 it is AtFraction(-1/8*-2) =
                    // AtFraction(0.25).
                    if (sb * sa < 0.0)
                    {
                        aFraction = segment.AtFraction(-1.0 / (sb - sa) * sa);
                        if (processor.RunNewton(ref aFraction, g))
                        {
                            // A Newton result that leaves the bracketing stroke is dropped rather
                            // than recorded.
                            if (segment.Contains(aFraction))
                            {
                                var inter = new DSegment1d(aFraction);
                                intervals.Add(inter);
                            }
                        }
                    }
                }
                sa = sb;
            }
        }

        /// <summary>
        /// Newton target for closest approach. (X(t)-P)·X'(t) is half the derivative of squared
        /// distance, so its zeros are where the distance is stationary.
        /// </summary>
        private class ClosestPointFunction : Bentley.GeometryNET.Functions.IRToR
        {
            private DPoint3d mSpacePoint;
            private DSpiral3d mSpiral;

            public ClosestPointFunction(DSpiral3d spiral, ref DPoint3d spacePoint)
            {
                mSpacePoint = spacePoint;
                mSpiral = spiral;
            }

            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            public virtual bool EvaluateRToR(double activeFraction, out double targetFunc)
            {
                var xyz = new DPoint3d();
                var derivative = new DVector3d();
                xyz = mSpiral.PointAtActiveFraction(activeFraction, out derivative);
                var vector = new DVector3d();
                vector = xyz - mSpacePoint;
                targetFunc = vector.DotProduct(derivative);
                return true;
            }
        }

        /// <summary>
        /// Signed altitude of the spiral above the plane, measured along mNormal. It is supplied as
        /// a function of active fraction together with its derivative for Newton iteration.
        /// </summary>
        public class PlaneIntersectionFunction : Bentley.GeometryNET.Functions.IRToRD
        {
            private DPlane3d mPlane;
            private DSpiral3d mSpiral;

            public PlaneIntersectionFunction(DSpiral3d spiral, ref DPlane3d plane)
            {
                mPlane = plane;
                mSpiral = spiral;
            }

            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            public virtual bool EvaluateRToRD(double activeFraction, out double targetFunc, out double derivative)
            {
                var xyz = new DPoint3d();
                var d = new DVector3d();
                xyz = mSpiral.PointAtActiveFraction( activeFraction, out d);
                var vector = new DVector3d();
                vector = xyz - mPlane.mOrigin;
                targetFunc = vector.DotProduct(mPlane.mNormal);
                // The altitude derivative is the curve derivative projected onto the normal,
                // matching the altitude's own projection.
                derivative = d.DotProduct(mPlane.mNormal);
                return true;
            }
            /// <summary>
            /// Evaluates the altitude of a point that is already known, so stroke points are tested
            /// without evaluating the spiral again.
            /// </summary>
            public double EvaluateRToR(ref DPoint3d curvePoint)
            {
                var vector = new DVector3d();
                vector = curvePoint - mPlane.mOrigin;
                return vector.DotProduct(mPlane.mNormal);
            }
            /// <summary>
            /// Discards the derivative so the same function also satisfies the value-only
            /// interface.
            /// </summary>
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            public virtual bool EvaluateRToR(double activeFraction, out double targetFunc)
            {
                double derivative = 0;
                return EvaluateRToRD(activeFraction, out targetFunc, out derivative);
            }
        }
    }
}
