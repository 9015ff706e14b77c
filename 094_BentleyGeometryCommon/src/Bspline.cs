namespace Bentley.Geometry.Common
    {
        /// <summary> B-Spline curve utility methods </summary>
        public static class Bspline
        {
            /// <summary>
            /// Get an object which has convenient per-curve services.
            /// All the object access is based on indices, allowing the software to optimize the internal calculations.
            /// </summary>
            public static IBsplineGetIndexedBezier GetBezierServer (IBsplineCurveGetIndexedData curve)
                {
                // Order must be at least 1 and there must be at least order poles; anything less
                // returns null before any server is built.
                int order = curve.GetOrder ();
                int numPole = curve.GetControlPointCount ();
                int numWeight = curve.GetWeightCount ();
                int numKnot = curve.GetKnotCount ();
                // Insufficient data ..
                if (order < 1 || numPole < order)
                    return null;
                // Weights are used only when there is at least one per pole; a shorter weight list
                // makes the curve treated as non-rational.
                bool hasWeight = numWeight >= numPole;
                
                bool isClosed = curve.GetClosed ();
                // Closed curves are not handled and fall through to return null.
                if (!isClosed)
                    {
                    // standard case - number of Bezier curves is numPoints - (order - 1)
                    int numBezier = numPole - order + 1;
                    // A full knot vector has numPole + order knots; with it the first interior
                    // knot sits at index order - 1.
                    if (numKnot >= numPole + order)
                        return new BsplineBezierServer_OpenFull (curve, order, order - 1, numBezier, hasWeight);
                    else if (numKnot == 0)
                        return new BsplineBezierServer_OpenClampedUniform (curve, order, numBezier, hasWeight);
                    }
                // Closed curves, and open curves whose knot count is neither full nor zero, get no
                // server.
                return null;
                }
            /// <summary> Interpolate points in a PointsCurveInterface to produce a bspline </summary>
            public static IBsplineCurveGetIndexedData ConvertToBspline (IInterpolatingCurve pointCurve, AbstractFactory factory)
                {
                    
                // The points array is sized from GetPointCount, so Points() must yield no more
                // than that many values or the copy overruns.
                int m = pointCurve.GetPointCount ();
                DPoint3d[] points = new DPoint3d[m];
                int i = 0;
                int endCode = pointCurve.GetEndConditionCode ();
                int knotCode = pointCurve.GetKnotCode ();
                // The start and end vectors are read but their values are not used by this fit.
                pointCurve.GetStartVector ();
                pointCurve.GetEndVector ();
                foreach (DPoint3d xyz in pointCurve.Points ())
                    points[i++] = xyz;

                double[] gaussKnots = null;
                DPoint3d[] gaussPoints = null;
                // Uniform knot style spaces the fit parameters evenly; any other code uses
                // chord-length spacing from the points.
                if (knotCode == (int) KnotStyle.Uniform)
                    gaussKnots = BsplineFit.ComputeUniformFractionalKnots (m);
                else
                    gaussKnots = BsplineFit.ComputeChordLengthKnots (points, m);
                double[] knots;
                bool success;
                // The constant second derivative end condition selects the cubic-match fit; every
                // other end code uses the Bessel fit.
                if (endCode == (int) EndCondition.ConstantSecondDerivative)
                    success = BsplineFit.TryCubicInterpolationWithCubicMatch (gaussKnots, points, m, out knots, out gaussPoints);
                else
                    success = BsplineFit.TryCubicFitBessel (gaussKnots, points, m, out knots, out gaussPoints);
                if (success)
                    {
                    // The curve is built by the factory argument, or by the default factory when none
                    // is given; with a factory that returns null this method fails.
                    IBsplineCurveConstruction bs = (factory ?? Factory.DefaultFactory).NewBsplineCurve ();
                    for (int k = 0; k < knots.Length; k++)
                        bs.AddKnot (knots[k]);
                    for (int k = 0; k < gaussPoints.Length; k++)
                        bs.AddControlPoint (gaussPoints[k]);
                    // Both fits are cubic, so the result is always order 4 and open.
                    bs.SetOrder (4);
                    bs.SetClosed (false);
                    return bs as IBsplineCurveGetIndexedData;
                    }
                // A failed fit returns null, so callers must check the result.
                return null;
                }
            /// <summary>
            /// Shared state for the index-based Bezier servers; the point, weight and knot arrays
            /// are scratch buffers reused by every extraction, so one instance must not be used
            /// from two threads at once.
            /// </summary>
            internal abstract class BsplineBezierServerBase : IBsplineGetIndexedBezier
                {
                protected IBsplineCurveGetIndexedData mCurve;
                protected int mOrder;
                protected int mNumBezier;
                // mKnot0 and mKnot1 are NOT simply the curve knots (which may include sweetners).
                // They are inner values from the interior of the curve.
                // mKnot0 and mKnot1 are used as limits to define the "relative" parameter space of the beziers . .
                protected double mKnot0;
                protected double mKnot1;
                protected DPoint3d [] mPoints;
                protected double [] mWeights;
                protected double [] mKnots;
                /// <summary> Restricted setup for derived class use. </summary>
                protected void Setup (IBsplineCurveGetIndexedData curve, int order, int numBezier, double knot0, double knot1, bool allocateWeights)
                    {
                    mCurve = curve;
                    mOrder = order;
                    mNumBezier = numBezier;
                    // Weights are allocated only for rational curves, and a non-null mWeights is
                    // what marks each extracted Bezier as rational.
                    mWeights = allocateWeights ? new double[order] : null;
                    mPoints = new DPoint3d[order];
                    // An order-k Bezier extraction reads 2k knots around its span, k - 1 below,
                    // the span ends and k - 1 above.
                    mKnots = new double[2 * order];
                    mKnot0 = knot0;
                    mKnot1 = knot1;
                    }

                /// <summary> Returns the parent curve. </summary>
                public IGeometry ParentGeometry
                    {
                    get {  return mCurve;  }
                    }
                
                /// <summary> Returns the knot at a fractional position. </summary>
                public double KnotAtFraction (double fraction)
                    {
                    // Linear map from fraction to knot; with mKnot0 = 2 and mKnot1 = 6, fraction
                    // 0.25 gives 3.
                    return mKnot0 * (1.0 - fraction) + mKnot1 * fraction;
                    }
                /// <summary> Returns the fractional position at a knot. </summary>
                public double FractionAtKnot (double knot)
                    {
                    // An empty or reversed knot range maps every knot to fraction 0 rather than
                    // dividing by zero or a negative width.
                    double a = mKnot1 - mKnot0;
                    if (a <= 0.0)
                        return 0.0;
                    return (knot - mKnot0) / a;
                    }
                /// <summary> Return the number of Bezier curves. </summary>
                public int GetBezierCount ()
                    {
                    return mNumBezier;
                    }

                /// <summary> Returns the number of points in each bezier, i.e. the degree or order of the Bezier segments. </summary>
                public int GetOrder ()
                    {
                    return mOrder;
                    }


                /// <summary> Find the knot <i>values</i>at intervalIndex. </summary>
                public abstract bool TryGetIndexedIntervalKnotRange(int intervalIndex, out double knot0, out double knot1);
                /// <summary> Search for the interval (integer index on Bezier intervals) over which a knot appears. </summary>
                public abstract bool TryGetIntervalForKnotValue(double targetKnot, out int intervalIndex, out double knot0, out double knot1);
                /// <summary> Access a numbered Bezier segment</summary>
                public abstract bool TryGetIndexedBezier (int bezierIndex, DPoint4d[] points, out int order);
                /// <summary> Access a numbered Bezier segment</summary>
                public abstract bool TryGetIndexedBezier (int bezierIndex, DPoint4d[] points, out double knot0, out double knot1, out bool bIsRational, out int order);         
                }
            /// <summary>
            /// Server for an open curve with a full knot vector, where Bezier interval i spans
            /// knots mKnotIndex0 + i to mKnotIndex0 + i + 1.
            /// </summary>
            internal class BsplineBezierServer_OpenFull : BsplineBezierServerBase
                {
                /* for open clamped full, the bezier intervals correspond exactly to curve param intervals */
                int mKnotIndex0;
                internal BsplineBezierServer_OpenFull (IBsplineCurveGetIndexedData curve, int order, int knotIndex0, int numBezier, bool accessWeights)
                    {
                    // The knot range of the whole curve runs from the knot at index order - 1 to
                    // the one numBezier places later.
                    mKnotIndex0 = knotIndex0;
                    curve.TryGetKnot (mKnotIndex0, out double knot0);
                    curve.TryGetKnot (mKnotIndex0 + numBezier, out double knot1);
                    base.Setup (curve, order, numBezier, knot0, knot1, accessWeights);
                    }

                /// <summary> Find the knot values at intervalIndex. </summary>
                public override bool TryGetIndexedIntervalKnotRange(int intervalIndex, out double knot0, out double knot1)
                    {
                    knot0 = knot1 = 0.0;
                    return
                        intervalIndex >= 0
                        && intervalIndex < mNumBezier
                        && mCurve.TryGetKnot (mKnotIndex0 + intervalIndex,     out knot0)
                        && mCurve.TryGetKnot (mKnotIndex0 + intervalIndex + 1, out knot1);
                    }

                /// <summary> Search for the interval (integer index on Bezier intervals) over which a knot appears. </summary>
                public override bool TryGetIntervalForKnotValue(double targetKnot, out int intervalIndex, out double knot0, out double knot1)
                    {
                    // Binary search over interval starts, keeping knot(i0) <= target < knot(i1);
                    // i1 begins at mNumBezier, past the last interval start.
                    int i0 = 0;
                    int i1 = this.mNumBezier;
                    intervalIndex = this.mNumBezier/2;
                    int i = this.mNumBezier >> 1;
                    double d;
                    // A failed knot read stops the search early, and the gap check below then
                    // reports failure.
                    for (; i1 - i0 > 1 && this.mCurve.TryGetKnot (this.mKnotIndex0 + i, out d); i = i0 + i1 >> 1)
                        {
                        if (d <= targetKnot)
                            i0 = i;
                        else
                            i1 = i;
                        }
                    // The search has narrowed to one interval; a target below the first knot still
                    // lands in interval 0, and one above the last in the final interval.
                    if (i1 == i0 + 1)
                        {     // have exact hit
                        intervalIndex = i0;
                        bool t0 = this.mCurve.TryGetKnot (this.mKnotIndex0 + i0, out knot0);
                        bool t1 = this.mCurve.TryGetKnot (this.mKnotIndex0 + i1, out knot1);
                        return t0 && t1;
                        }
                    knot0 = knot1 = 0.0;
                    intervalIndex = 0;
                    return false;
                    }
                /// <summary> Access a numbered Bezier segment</summary>
                public override bool TryGetIndexedBezier (int bezierIndex, DPoint4d[] points, out int order)
                    {
                    return TryGetIndexedBezier (bezierIndex, points, out double knot0, out double knot1, out bool bIsRational, out order);
                    }
                
                /// <summary> Access a numbered Bezier segment</summary>
                public override bool TryGetIndexedBezier (int bezierIndex, DPoint4d[] points, out double knot0, out double knot1, out bool bIsRational, out int order)
                    {
                    order = mOrder;
                    bIsRational = mWeights != null;
                    knot0 = 0.0;
                    knot1 = 1.0;
                    if (bezierIndex >= 0 && bezierIndex < mNumBezier)
                        {
                        // Bezier i uses poles i through i + order - 1, the window of a clamped
                        // open B-spline.
                        for (int i = 0; i < order; i++)
                            this.mCurve.TryGetControlPoint (bezierIndex + i, out this.mPoints[i]);
                        int i1;
                        if (mWeights != null)
                            {
                            for (i1 = 0; i1 < order; i1++)
                                this.mCurve.TryGetWeight (bezierIndex + i1, out this.mWeights[i1]);
                            }
                        // The 2 * order knot window starts order - 1 knots before the span start,
                        // so knot pairs order - 1 and order bound this span.
                        int indexK = mKnotIndex0 - order + 1 + bezierIndex;
                        for (int i = 0; i < 2 * order; i++)
                            mCurve.TryGetKnot (indexK + i, out this.mKnots[i]);
                        knot0 = this.mKnots[order - 1];
                        knot1 = this.mKnots[order];
                        Bentley.Geometry.Bspline.ExtractBezier (this.mPoints, this.mWeights, 0, this.mKnots, order - 1, order, points);
                        return true;
                        }
                    return false;
                    }
                }
            /// <summary>
            /// Server for an open curve with no stored knots, treated as clamped with uniform
            /// interior knots over 0 to 1.
            /// </summary>
            internal class BsplineBezierServer_OpenClampedUniform : BsplineBezierServerBase
                {
                internal BsplineBezierServer_OpenClampedUniform (IBsplineCurveGetIndexedData curve, int order, int numBezier, bool allocateWeights)
                    {
                    base.Setup (curve, order, numBezier, 0.0, 1.0, allocateWeights);
                    }

                /// <summary>Access '''ordinal''' knot values for interval intervalIndex.</summary>
                public override bool TryGetIndexedIntervalKnotRange(int intervalIndex, out double knot0, out double knot1)
                    {
                    knot0 = knot1 = 0.0;
                    if (intervalIndex >= 0 && intervalIndex < this.mNumBezier)
                        {
                        // Example: 4 pieces give width 0.25, so interval 2 spans 0.5 to 0.75.
                        double d = (this.mKnot1 - this.mKnot0) / this.mNumBezier;
                        knot0 = this.mKnot0 + intervalIndex * d;
                        // The last interval ends exactly at mKnot1 so rounding in index * width
                        // cannot leave a gap at the curve end.
                        knot1 = intervalIndex == this.mNumBezier - 1 ? this.mKnot1 : this.mKnot0 + (intervalIndex + 1) * d;
                        return true;
                        }
                    return false;
                    }

                /// <summary>Search for the interval index over which the given knot 'value' appears. Return false if not found. </summary>
                /// <remarks>Out of bounds values are clamped and return false: intervalIndex=0 knot0=mKnot0 knot1=knot0+(mKnot1-mKnot0)/mNumBezier when value is below mKnot0, and intervalIndex=mNumBezier-1 knot0=mKnot1-(mKnot1-mKnot0)/mNumBezier knot1=mKnot1 when value is above mKnot1.</remarks>
                public override bool TryGetIntervalForKnotValue(double targetKnot, out int intervalIndex, out double knot0, out double knot1)
                    {
                    double knotStep = (this.mKnot1 - this.mKnot0) / this.mNumBezier;
                    if (targetKnot < this.mKnot0)
                        {
                        intervalIndex = 0;
                        knot0 = this.mKnot0;
                        knot1 = this.mKnot0 + knotStep;
                        return false;
                        }
                    if (targetKnot > this.mKnot1)
                        {
                        intervalIndex = this.mNumBezier - 1;
                        knot0 = this.mKnot1 - knotStep;
                        knot1 = this.mKnot1;
                        return false;
                        }
                    // A target exactly at mKnot1 computes index mNumBezier, which the next check
                    // pulls back into the last interval.
                    double fraction = this.mNumBezier * ((targetKnot - this.mKnot0) / (this.mKnot1 - this.mKnot0));
                    intervalIndex = (int)fraction;
                    if (intervalIndex >= this.mNumBezier)
                        intervalIndex = this.mNumBezier - 1;
                    knot0 = this.mKnot0 + intervalIndex * knotStep;
                    knot1 = this.mKnot0 + (intervalIndex + 1) * knotStep;
                    if (intervalIndex >= this.mNumBezier - 1)
                        knot1 = this.mKnot1;
                    return true;
                    }

                /// <summary>Access a numbered Bezier segment</summary>
                public override bool TryGetIndexedBezier (int bezierIndex, DPoint4d[] points, out int order)
                    {
                    return TryGetIndexedBezier (bezierIndex, points, out double knot0, out double knot1, out bool bIsRational, out order);
                    }


                /// <summary>Access the Bezier polynomial segment at a given index</summary>
                public override bool TryGetIndexedBezier(int bezierIndex, DPoint4d[] points, out double knot0, out double knot1, out bool bIsRational, out int order)
                    {
                    order = mOrder;
                    bIsRational = mWeights != null;
                    knot0 = 0.0;
                    knot1 = 1.0;
                    if (bezierIndex >= 0 && bezierIndex < mNumBezier)
                        {
                        for (int i = 0; i < order; i++)
                            this.mCurve.TryGetControlPoint (bezierIndex + i, out this.mPoints[i]);
                        int i1;
                        if (mWeights != null)
                            {
                            for (i1 = 0; i1 < order; i1++)
                                this.mCurve.TryGetWeight (bezierIndex + i1, out this.mWeights[i1]);
                            }
                        double knotStep = (this.mKnot1 - this.mKnot0) / this.mNumBezier;
                        int knotIndex = 0;
                        // Knots at or below index 0 are clamped to mKnot0, repeating the start
                        // knot as a clamped curve needs.
                        for (int i = bezierIndex - order + 1; i <= bezierIndex; i++)
                            this.mKnots[knotIndex++] = i <= 0 ? this.mKnot0 : this.mKnot0 + i * knotStep;
                        // Knots at or past mNumBezier are clamped to mKnot1; example with 4
                        // pieces, order 3, piece 3 fills 0.25, 0.5, 0.75, 1, 1, 1.
                        for (int i = bezierIndex + 1; i <= bezierIndex + this.mOrder; i++)
                            this.mKnots[knotIndex++] = i >= this.mNumBezier ? this.mKnot1 : this.mKnot0 + i * knotStep;
                        knot0 = this.mKnots[order - 1];
                        knot1 = this.mKnots[order];
                        Bentley.Geometry.Bspline.ExtractBezier (this.mPoints, this.mWeights, 0, this.mKnots, order - 1, order, points);
                        return true;
                        }
                    return false;
                    }
                }
            }
        }
