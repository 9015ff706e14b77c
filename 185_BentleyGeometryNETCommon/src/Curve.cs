/*
 * Public queries are thin wrappers: each passes its client through Of, which picks an Evaluator
 * subclass for the curve kind, then hands that evaluator to a private routine in the numeric core.
 * The XY variants run the same routines with the z component of every vector dropped. An evaluator
 * supplies only its point with two derivatives, its break fractions and a few flags (extension
 * range, continuity, period, closure). A new curve kind therefore needs one evaluator and one test
 * in Of. The arc helpers near the end turn arc clients into the ellipses ArcEvaluator works on.
 */
using System;
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Curve queries behind the curve primitives and their proxies. The client is a curve kind:
    /// <see cref="ILineSegment"/>, <see cref="IEllipticArc"/>, <see cref="ICircularArc"/>,
    /// <see cref="ILineString"/> (indexed or not), <see cref="ITransitionSpiral"/> (a clothoid) or
    /// the Bezier spans of a B-spline (<see cref="IBsplineGetIndexedBezier"/>); any other object
    /// gives ArgumentException. Every call reads the client afresh as a point function of the 0..1
    /// fraction, split into smooth pieces at its breaks (linestring vertices, Bezier knots). Lengths
    /// are Gauss sums of the speed, signed distances and closest points are Newton iterations kept
    /// inside the allowed fraction range, strokes are even fraction steps counted by
    /// <see cref="StrokeOptions"/> from each piece's length and turning angle.
    /// </summary>
    public static class Curve
        {
        #region Evaluators
        /// <summary>
        /// Each subclass constructor fills these fields once, and the numeric core and queries only
        /// read them.
        /// </summary>
        abstract class Evaluator
            {
            public IGeometry Client;
            public double MinFraction = 0.0, MaxFraction = 1.0;  // how far an extension may reach
            /// <summary>
            /// Returned unchanged by DegreeOfContinuity. It stays -1 for segments, arcs and
            /// spirals, because only the linestring and Bezier evaluators set it.
            /// </summary>
            public int Continuity = -1;
            public double Period;                                 // of the extended curve, in fractions; 0 when not periodic
            /// <summary>
            /// Read by both IsClosed and IsPeriodic. Only ArcEvaluator sets it, so a linestring
            /// whose first and last points coincide still reports false.
            /// </summary>
            public bool Closed;
            /// <summary>
            /// Derivatives are taken with respect to the fraction, not arc length. That is why
            /// lengths integrate the magnitude of d1 rather than a constant.
            /// </summary>
            public abstract DPoint3d Point (double f, out DVector3d d1, out DVector3d d2);
            /// <summary>
            /// Returns ascending fractions where the curve may lose smoothness, with the first and
            /// last entries at the curve's ends. ClosestPoint overwrites those two entries in the
            /// list it receives, so every override returns a new list on each call.
            /// </summary>
            public virtual List<double> Breaks () { return new List<double> { 0.0, 1.0 }; }
            }

        /// <summary>
        /// A straight line from A to B: the first derivative is the constant B - A and the second
        /// is zero. So the first Newton step in the closest-point and distance searches is already
        /// exact.
        /// </summary>
        class SegmentEvaluator : Evaluator
            {
            DPoint3d mA; DVector3d mU;
            public SegmentEvaluator (ILineSegment client)
                {
                DPoint3d pointB;
                client.GetLineSegment (out mA, out pointB);
                mU = pointB - mA;
                Client = client;
                MinFraction = -1.0e10; MaxFraction = 1.0e10;      // the line extends without end
                }
            public override DPoint3d Point (double f, out DVector3d d1, out DVector3d d2)
                {
                d1 = mU; d2 = DVector3d.Zero;
                return mA + mU * f;
                }
            }

        class ArcEvaluator : Evaluator
            {
            DEllipse3d mArc;
            public ArcEvaluator (DEllipse3d arc, IGeometry client)
                {
                mArc = arc; Client = client;
                // An extension may run one full sweep past either end, so fractions from -1 to 2
                // are reachable when the extension code allows.
                MinFraction = -1.0; MaxFraction = 2.0;
                Closed = arc.IsFull ();
                double sweep = Math.Abs (arc.SweepAngle.Radians);
                // Period is the number of fractions that span a full turn. A 90-degree sweep gives
                // 2*pi/(pi/2) = 4, a full circle gives 1, and a zero sweep gives 0, which is read
                // as not periodic.
                Period = sweep > 0.0 ? 2.0 * Math.PI / sweep : 0.0;
                }
            public override DPoint3d Point (double f, out DVector3d d1, out DVector3d d2) { return mArc.PointAtFraction (f, out d1, out d2); }
            }

        class LineStringEvaluator : Evaluator
            {
            List<DPoint3d> mPoints = new List<DPoint3d> ();
            public LineStringEvaluator (ILineString client)
                {
                mPoints.AddRange (client.Points ());
                Client = client; Continuity = 0;
                }
            public override DPoint3d Point (double f, out DVector3d d1, out DVector3d d2)
                {
                int n = mPoints.Count - 1;
                d1 = d2 = DVector3d.Zero;
                // With one point every fraction gives that point, and with none it gives the
                // origin; both cases report zero derivatives.
                if (n < 1)
                    return n == 0 ? mPoints[0] : DPoint3d.Zero;
                // Each edge takes an equal share of the fraction.
                int i = Math.Max (0, Math.Min (n - 1, (int)Math.Floor (f * n)));
                // Example: with 3 points, n = 2, and f = 0.75 gives i = floor(1.5) = 1, so the
                // result is the middle of the second edge with d1 = 2 * edge. Clamping i lets f =
                // 1 land exactly on the last point (i = 1, local 1.0). It also lets fractions
                // outside 0..1 run on along the end edges.
                DVector3d edge = mPoints[i + 1] - mPoints[i];
                d1 = edge * n;
                return mPoints[i] + edge * (f * n - i);
                }
            public override List<double> Breaks ()
                {
                int n = mPoints.Count - 1;
                // A single edge has no interior vertex and uses the default breaks. Otherwise
                // every vertex is a break, so 4 points give 0, 1/3, 2/3 and 1.
                if (n < 2)
                    return base.Breaks ();
                var breaks = new List<double> ();
                for (int i = 0; i <= n; i++)
                    breaks.Add ((double)i / n);
                return breaks;
                }
            }

        class SpiralEvaluator : Evaluator
            {
            DSpiral3d mSpiral;
            public SpiralEvaluator (ITransitionSpiral client)
                {
                double curvature0, curvature1;
                // A zero radius stands for a straight end (zero curvature).
                Geometry.SafeDivide (out curvature0, 1.0, client.GetStartRadius (), 0.0);
                Geometry.SafeDivide (out curvature1, 1.0, client.GetEndRadius (), 0.0);
                DSpiral2d spiral = new DClothoid2d ();
                spiral.SetBearingCurvatureBearingCurvature (client.GetStartBearing (), curvature0, client.GetEndBearing (), curvature1);
                DTransform3d frame = DTransform3d.Identity;
                IPlacement placement = client.GetPlacement ();
                if (null != placement)
                    placement.GetNormalizedFrame (out frame);
                // The clothoid runs between the start and end bearings with the curvatures above.
                // It is placed in the client's normalized frame (the identity when there is no
                // placement) and limited to the client's active start and end fractions.
                mSpiral = new DSpiral3d (spiral, ref frame, client.GetActiveStartFraction (), client.GetActiveEndFraction ());
                Client = client;
                }
            public override DPoint3d Point (double f, out DVector3d d1, out DVector3d d2) { return mSpiral.PointAtActiveFraction (f, out d1, out d2); }
            }

        class BezierEvaluator : Evaluator
            {
            IBsplineGetIndexedBezier mServer;
            /// <summary>
            /// Scratch pole buffer, at least one entry long, refilled by each Point and Breaks
            /// call. Of builds a new evaluator for every public query, so two queries never share
            /// it.
            /// </summary>
            DPoint4d[] mPoles;
            public BezierEvaluator (IBsplineGetIndexedBezier server)
                {
                mServer = server; Client = server.ParentGeometry;
                mPoles = new DPoint4d[Math.Max (1, server.GetOrder ())];
                // Set from the order alone, so order 4 reports 2 whatever the knots are.
                Continuity = server.GetOrder () - 2;
                }
            public override DPoint3d Point (double f, out DVector3d d1, out DVector3d d2)
                {
                double knot = mServer.KnotAtFraction (f), knot0, knot1;
                int index, order;
                d1 = d2 = DVector3d.Zero;
                // When the knot falls in no interval, the interval is empty, or its poles cannot
                // be read, the point and both derivatives are zero.
                if (!mServer.TryGetIntervalForKnotValue (knot, out index, out knot0, out knot1) || knot1 <= knot0
                    || !mServer.TryGetIndexedBezier (index, mPoles, out order))
                    return DPoint3d.Zero;
                // This is the knot distance per unit fraction over the whole curve. Divided by the
                // span's knot width, it scales span derivatives to fraction derivatives: knots
                // 0..3 and a span 1..2 give 3 / 1 = 3.
                double knotsPerFraction = mServer.KnotAtFraction (1.0) - mServer.KnotAtFraction (0.0);
                return EvaluateBezier (mPoles, order, (knot - knot0) / (knot1 - knot0), knotsPerFraction / (knot1 - knot0), out d1, out d2);
                }
            public override List<double> Breaks ()
                {
                var breaks = new List<double> ();
                double knot0, knot1;
                bool isRational;
                int order;
                for (int i = 0; i < mServer.GetBezierCount (); i++)
                    if (mServer.TryGetIndexedBezier (i, mPoles, out knot0, out knot1, out isRational, out order))
                        {
                        // Only the first readable span adds its start, and each span adds its end,
                        // so adjacent spans share one break. Spans whose poles cannot be read are
                        // left out.
                        if (breaks.Count == 0)
                            breaks.Add (mServer.FractionAtKnot (knot0));
                        breaks.Add (mServer.FractionAtKnot (knot1));
                        }
                // Fewer than two breaks means no span was read, and the whole range becomes one
                // piece.
                return breaks.Count > 1 ? breaks : base.Breaks ();
                }
            }

        /// <summary>
        /// Evaluates a Bezier of count homogeneous poles by repeated interpolation on a copy,
        /// leaving the caller's buffer untouched. Count 0 gives the zero point, which is how an
        /// absent second difference reads as zero.
        /// </summary>
        static DPoint4d DeCasteljau (DPoint4d[] poles, int count, double u)
            {
            if (count < 1)
                return new DPoint4d (0, 0, 0, 0);
            var work = new DPoint4d[count];
            Array.Copy (poles, work, count);
            for (int level = count - 1; level > 0; level--)
                for (int i = 0; i < level; i++)
                    work[i] = DPoint4d.Interpolate (work[i], u, work[i + 1]);
            return work[0];
            }

        /// <summary>Point and derivatives (scaled by dudf per fraction) of a (rational) Bezier span at local parameter u.</summary>
        static DPoint3d EvaluateBezier (DPoint4d[] poles, int order, double u, double dudf, out DVector3d d1, out DVector3d d2)
            {
            int n = order - 1;
            var diff1 = new DPoint4d[Math.Max (n, 0)];
            for (int i = 0; i < n; i++)
                diff1[i] = (poles[i + 1] - poles[i]) * n;
            var diff2 = new DPoint4d[Math.Max (n - 1, 0)];
            for (int i = 0; i < n - 1; i++)
                diff2[i] = (diff1[i + 1] - diff1[i]) * (n - 1);
            DPoint4d x = DeCasteljau (poles, order, u), x1 = DeCasteljau (diff1, n, u), x2 = DeCasteljau (diff2, n - 1, u);
            // A zero weight is taken as 1 so the divisions below stay finite.
            double w = x.W == 0.0 ? 1.0 : x.W;
            // Quotient rule for X/w, then the chain rule to the curve fraction.
            var p = new DVector3d (x.X / w, x.Y / w, x.Z / w);
            var p1 = (new DVector3d (x1.X, x1.Y, x1.Z) - p * x1.W) * (1.0 / w);
            var p2 = (new DVector3d (x2.X, x2.Y, x2.Z) - p1 * (2.0 * x1.W) - p * x2.W) * (1.0 / w);
            // The span parameter u is linear in the fraction, so d1 scales by dudf and d2 by its
            // square: dudf = 3 triples d1 and multiplies d2 by 9.
            d1 = p1 * dudf;
            d2 = p2 * (dudf * dudf);
            return new DPoint3d (p);
            }

        /// <summary>
        /// The tests run in the order below and the first match wins, so an object that is both a
        /// segment and a linestring is evaluated as a segment. A null or any other object throws.
        /// </summary>
        static Evaluator Of (object client)
            {
            if (client is ILineSegment)
                return new SegmentEvaluator ((ILineSegment)client);
            if (client is IEllipticArc)
                return new ArcEvaluator (AsDEllipse3d ((IEllipticArc)client), (IGeometry)client);
            if (client is ICircularArc)
                return new ArcEvaluator (AsDEllipse3d ((ICircularArc)client), (IGeometry)client);
            if (client is ILineString)
                return new LineStringEvaluator ((ILineString)client);
            if (client is ITransitionSpiral)
                return new SpiralEvaluator ((ITransitionSpiral)client);
            if (client is IBsplineGetIndexedBezier)
                return new BezierEvaluator ((IBsplineGetIndexedBezier)client);
            throw new ArgumentException ("Curve: not a curve primitive: " + (null == client ? "null" : client.GetType ().FullName), "client");
            }
        #endregion

        #region Numeric core
        /// <summary>
        /// Five-point Gauss-Legendre nodes on -1..1, with weights summing to 2; the rule is exact
        /// for polynomials up to degree 9.
        /// </summary>
        static readonly double[] sGaussNodes = { -0.9061798459386640, -0.5384693101056831, 0.0, 0.5384693101056831, 0.9061798459386640 };
        static readonly double[] sGaussWeights = { 0.2369268850561891, 0.4786286704993665, 0.5688888888888889, 0.4786286704993665, 0.2369268850561891 };
        /// <summary>
        /// Each smooth piece is cut into 8 equal steps, both for integration and for turning-angle
        /// sampling. So one piece costs 40 speed evaluations in SignedLength.
        /// </summary>
        const int sStepsPerPiece = 8;

        static DVector3d Flat (DVector3d v, bool xy) { return xy ? new DVector3d (v.X, v.Y, 0.0) : v; }

        static double Speed (Evaluator e, double f, bool xy)
            {
            DVector3d d1, d2;
            e.Point (f, out d1, out d2);
            return Flat (d1, xy).Magnitude;
            }

        /// <summary>
        /// Bit 1 of the extension code allows going past the start (end 0) and bit 2 past the end;
        /// a code with both bits set extends both ends.
        /// </summary>
        static bool Extends (ParameterExtensionCode extend, int end) { return ((int)extend & (end == 0 ? 1 : 2)) != 0; }

        /// <summary>The breaks strictly between f0 and f1, with f0 and f1 at the ends.</summary>
        static List<double> Pieces (Evaluator e, double f0, double f1)
            {
            // Breaks equal to f0 or f1 are left out, so no piece has zero width. With breaks 0,
            // 0.5, 1 and the range 0.25 to 2, the cuts are 0.25, 0.5, 2.
            var cuts = new List<double> { f0 };
            foreach (double b in e.Breaks ())
                if (b > f0 && b < f1)
                    cuts.Add (b);
            cuts.Add (f1);
            return cuts;
            }

        /// <summary>Length from f0 to f1, negative when f1 is below f0.</summary>
        static double SignedLength (Evaluator e, double f0, double f1, bool xy)
            {
            if (f1 < f0)
                return -SignedLength (e, f1, f0, xy);
            // Equal fractions give cuts [f0, f0] and so a length of 0.
            List<double> cuts = Pieces (e, f0, f1);
            double sum = 0.0;
            for (int i = 0; i + 1 < cuts.Count; i++)
                {
                // Each step maps the nodes into its own interval: node x sits at the step centre
                // plus x*h/2 and carries weight*h/2.
                double h = (cuts[i + 1] - cuts[i]) / sStepsPerPiece;
                for (int k = 0; k < sStepsPerPiece; k++)
                    for (int g = 0; g < sGaussNodes.Length; g++)
                        sum += sGaussWeights[g] * 0.5 * h * Speed (e, cuts[i] + (k + 0.5 + 0.5 * sGaussNodes[g]) * h, xy);
                }
            return sum;
            }

        static bool FractionAtSignedDistance (Evaluator e, double startFraction, double signedDistance, ParameterExtensionCode extend, bool xy, out double resultFraction)
            {
            bool forward = signedDistance >= 0.0;
            // The walk may reach MaxFraction or MinFraction only when the extension code opens
            // that end. Otherwise it stops at 1 going forward and 0 going back.
            double limit = forward ? (Extends (extend, 1) ? e.MaxFraction : 1.0) : (Extends (extend, 0) ? e.MinFraction : 0.0);
            double target = Math.Abs (signedDistance);
            double available = Math.Abs (SignedLength (e, startFraction, limit, xy));
            double tolerance = 1.0e-10 * (1.0 + target);
            // This branch also catches a zero available length, so the proportion below never
            // divides by zero. Example: a segment of length 10 with no extension, start 0.5 and
            // distance 7 gives available 5; the result is 1 and the call returns false. A distance
            // of exactly 5 returns true.
            if (target >= available - tolerance)
                {
                // Too far: stop at the last reachable fraction.
                resultFraction = limit;
                return target <= available + tolerance;
                }
            // Newton on length(start,f) - target, falling back to bisection of [lo,hi] when a step leaves it.
            double lo = Math.Min (startFraction, limit), hi = Math.Max (startFraction, limit);
            // The first guess is in proportion to length: with start 0.5, limit 1, available 5 and
            // target 3 it is 0.8, which is already exact on a segment.
            double f = startFraction + (limit - startFraction) * target / available;
            for (int iteration = 0; iteration < 100; iteration++)
                {
                double g = Math.Abs (SignedLength (e, startFraction, f, xy)) - target;
                if (Math.Abs (g) <= tolerance)
                    break;
                // Keeps [lo, hi] around the answer. A negative g means the walk has not gone far
                // enough, which raises lo going forward and lowers hi going back.
                if ((g < 0.0) == forward) lo = f; else hi = f;
                double speed = Speed (e, f, xy);
                // Going back, the fraction must drop as length grows, hence the sign flip. Zero
                // speed, or a step that leaves the bracket, falls back to the bracket's midpoint.
                // After 100 iterations the last fraction is returned as a success.
                double next = speed > 0.0 ? f - (forward ? g : -g) / speed : 0.5 * (lo + hi);
                f = next > lo && next < hi ? next : 0.5 * (lo + hi);
                }
            resultFraction = f;
            return true;
            }

        static void ClosestPoint (Evaluator e, DPoint3d spacePoint, ParameterExtensionCode extend, bool xy, out double fraction, out DPoint3d xyz)
            {
            // Searches only the fractions the extension code opens. The first and last breaks are
            // moved out to those limits so the end pieces cover the extension.
            double lo = Extends (extend, 0) ? e.MinFraction : 0.0, hi = Extends (extend, 1) ? e.MaxFraction : 1.0;
            List<double> cuts = e.Breaks ();
            cuts[0] = lo;
            cuts[cuts.Count - 1] = hi;
            fraction = 0.0;
            double best = double.MaxValue;
            DVector3d d1, d2;
            for (int i = 0; i + 1 < cuts.Count; i++)
                {
                double a = cuts[i], b = cuts[i + 1];
                // Sample the piece (at most its -1..2 part), then refine the best sample by Newton on (P-X).P' = 0.
                double a1 = Math.Max (a, -1.0), b1 = Math.Min (b, 2.0), f = a1, d = double.MaxValue;
                // Sampling is clipped to -1..2, which matters only for the segment, whose range
                // reaches 1e10; the Newton steps below may still move over the whole piece.
                for (int k = 0; k <= 16; k++)
                    {
                    double s = a1 + (b1 - a1) * k / 16.0;
                    double ds = Flat (e.Point (s, out d1, out d2) - spacePoint, xy).Magnitude;
                    if (ds < d) { d = ds; f = s; }
                    }
                for (int iteration = 0; iteration < 30; iteration++)
                    {
                    DVector3d r = Flat (e.Point (f, out d1, out d2) - spacePoint, xy);
                    d1 = Flat (d1, xy);
                    // h1 is the derivative of r.d1, so a positive value means the Newton step
                    // heads toward a minimum. At a non-positive value the best sample is kept as
                    // it stands.
                    double h1 = d1.DotProduct (d1) + r.DotProduct (Flat (d2, xy));
                    if (h1 <= 0.0)
                        break;
                    // Steps are clamped to the piece. Example: for a segment from (0,0,0) to
                    // (10,0,0) and the point (15,3,0), the step from fraction 1 reaches 1.5. That
                    // is clamped back to 1 without extension, and stays 1.5 with the end extended.
                    double step = r.DotProduct (d1) / h1, next = Math.Max (a, Math.Min (b, f - step));
                    bool done = Math.Abs (next - f) <= 1.0e-15 * (1.0 + Math.Abs (f));
                    f = next;
                    if (done)
                        break;
                    }
                d = Flat (e.Point (f, out d1, out d2) - spacePoint, xy).Magnitude;
                // The strict comparison keeps the earlier piece when two pieces tie.
                if (d < best) { best = d; fraction = f; }
                }
            // The returned point is the full 3D point, even for the XY variants that only measured
            // in plan.
            xyz = e.Point (fraction, out d1, out d2);
            }

        static void AppendPlaneIntersectionIntervals (Evaluator e, DPlane3d plane, IList<DSegment1d> intervals)
            {
            var fractions = new List<double> ();
            // Samples 16 points per piece plus the last end, over the breaks' range only;
            // extension codes play no part here.
            List<double> cuts = e.Breaks ();
            for (int i = 0; i + 1 < cuts.Count; i++)
                for (int k = 0; k < 16; k++)
                    fractions.Add (cuts[i] + (cuts[i + 1] - cuts[i]) * k / 16.0);
            fractions.Add (cuts[cuts.Count - 1]);
            DVector3d d1, d2;
            var altitudes = new double[fractions.Count];
            double maxAbs = 0.0;
            for (int i = 0; i < fractions.Count; i++)
                {
                altitudes[i] = plane.Evaluate (e.Point (fractions[i], out d1, out d2));
                maxAbs = Math.Max (maxAbs, Math.Abs (altitudes[i]));
                }
            // The tolerance follows the largest sampled value, so the in-plane test passes only
            // when every sample is almost exactly zero.
            double tolerance = 1.0e-12 * (1.0 + maxAbs);
            if (maxAbs <= tolerance)
                {
                // The whole curve lies in the plane.
                intervals.Add (new DSegment1d (fractions[0], fractions[fractions.Count - 1]));
                return;
                }
            for (int i = 0; i < fractions.Count; i++)
                {
                // Each on-plane sample gives its own one-point interval. A sign change needs both
                // neighbours off the plane, so a crossing exactly at a sample is reported once, by
                // that sample.
                if (Math.Abs (altitudes[i]) <= tolerance)
                    intervals.Add (new DSegment1d (fractions[i], fractions[i]));
                else if (i + 1 < fractions.Count && Math.Abs (altitudes[i + 1]) > tolerance && altitudes[i] * altitudes[i + 1] < 0.0)
                    {
                    // Bisection of the sign change.
                    double a = fractions[i], b = fractions[i + 1], ha = altitudes[i];
                    // Sixty halvings shrink a sample gap of 1/16 to well under 1e-18 before the
                    // midpoint is taken.
                    for (int iteration = 0; iteration < 60; iteration++)
                        {
                        double m = 0.5 * (a + b), hm = plane.Evaluate (e.Point (m, out d1, out d2));
                        if (hm * ha > 0.0) { a = m; ha = hm; } else b = m;
                        }
                    intervals.Add (new DSegment1d (0.5 * (a + b), 0.5 * (a + b)));
                    }
                }
            }

        static int StrokeCount (Evaluator e, IStrokeOptions options, double a, double b)
            {
            DVector3d d1, d2, previous;
            e.Point (a, out previous, out d2);
            double turn = 0.0;
            // Turning is summed over 9 tangent samples: a quarter-circle piece gives 8 angles of
            // pi/16, pi/2 in total, while a segment gives 0. A zero tangent drops the angles on
            // both sides of it.
            for (int k = 1; k <= sStepsPerPiece; k++)
                {
                e.Point (a + (b - a) * k / sStepsPerPiece, out d1, out d2);
                if (previous.Magnitude > 0.0 && d1.Magnitude > 0.0)
                    turn += previous.AngleTo (d1).Radians;
                previous = d1;
                }
            // The piece's 3D length and total turn go to StrokeOptions, which decides the count.
            return StrokeOptions.StrokeCountFromArcLengthAndTurningAngle (options, Math.Abs (SignedLength (e, a, b, false)), Angle.FromRadians (turn));
            }

        static void Stroke (Evaluator e, IStrokeOptions options, IStrokeCollector collector)
            {
            bool needTangents = collector.NeedTangents, needDistances = collector.NeedDistances;
            // The collector sees the start, then the points in increasing fraction, then the end,
            // all tagged with the same client.
            collector.AnnounceStartPrimitive (e.Client);
            List<double> cuts = e.Breaks ();
            double distance = 0.0, previousFraction = cuts[0];
            DVector3d d1, d2, inbound;
            for (int i = 0; i + 1 < cuts.Count; i++)
                {
                double a = cuts[i], b = cuts[i + 1];
                int n = StrokeCount (e, options, a, b);
                // Pieces after the first skip k = 0, because their start point was already sent as
                // the previous piece's end.
                for (int k = i == 0 ? 0 : 1; k <= n; k++)
                    {
                    // The last point uses b itself rather than a computed value, so each break is
                    // hit exactly.
                    double f = k == n ? b : a + (b - a) * k / n;
                    DPoint3d xyz = e.Point (f, out d1, out d2);
                    if (!needTangents)
                        collector.AddPoint (xyz, f);
                    else if (k == n && i + 2 < cuts.Count)
                        {
                        // A break inside the curve: the tangent coming in from this piece and the one going on.
                        e.Point (b - 1.0e-10 * (b - a), out inbound, out d2);
                        // Example: for a linestring with 3 points, the break 0.5 evaluates on the
                        // second edge, while 0.5 minus a tiny step falls on the first. The
                        // collector therefore gets the first edge as inbound and the second as
                        // outbound.
                        collector.AddPoint (xyz, f, inbound, d1);
                        }
                    else
                        collector.AddPoint (xyz, f, d1);
                    if (needDistances)
                        {
                        // Distance is the 3D length from the first stroke point, summed stroke by
                        // stroke. The first point adds 0 because previousFraction starts there.
                        distance += Math.Abs (SignedLength (e, previousFraction, f, false));
                        collector.AddDistance (distance);
                        }
                    previousFraction = f;
                    }
                }
            collector.AnnounceEndPrimitive (e.Client);
            }
        #endregion

        #region Arcs as DEllipse3d
        static DEllipse3d ArcFromPlacement (IPlacement placement, double radiusA, double radiusB, Angle startAngle, Angle sweepAngle)
            {
            DTransform3d frame = DTransform3d.Identity;
            if (null != placement)
                placement.GetNormalizedFrame (out frame);
            // Without a placement the frame is the identity: the center is at the origin and the
            // axes run along x and y.
            return new DEllipse3d (frame.Translation, frame.ColumnX * radiusA, frame.ColumnY * radiusB, startAngle, sweepAngle);
            }

        /// <summary>The circular arc as an ellipse: center and axes from the placement frame, both axes scaled by the radius.</summary>
        public static DEllipse3d AsDEllipse3d (ICircularArc client)
            {
            IPlacement placement; double radius; Angle startAngle, sweepAngle;
            client.GetCircularArc (out placement, out radius, out startAngle, out sweepAngle);
            return ArcFromPlacement (placement, radius, radius, startAngle, sweepAngle);
            }

        /// <summary>The elliptic arc as an ellipse: center and axes from the placement frame, x axis scaled by radiusA, y by radiusB.</summary>
        public static DEllipse3d AsDEllipse3d (IEllipticArc client)
            {
            IPlacement placement; double radiusA, radiusB; Angle startAngle, sweepAngle;
            client.GetEllipticArc (out placement, out radiusA, out radiusB, out startAngle, out sweepAngle);
            return ArcFromPlacement (placement, radiusA, radiusB, startAngle, sweepAngle);
            }
        #endregion

        #region Queries
        /// <summary>
        /// Each query builds a new evaluator through Of, so a linestring's points are read again on
        /// every call.
        /// </summary>
        public static DPoint3d PointAtFraction (object client, double fraction) { DVector3d d1, d2; return Of (client).Point (fraction, out d1, out d2); }
        public static DPoint3d PointAtFraction (object client, double fraction, out DVector3d derivative) { DVector3d d2; return Of (client).Point (fraction, out derivative, out d2); }
        public static DPoint3d PointAtFraction (object client, double fraction, out DVector3d derivative1, out DVector3d derivative2) { return Of (client).Point (fraction, out derivative1, out derivative2); }

        /// <summary>
        /// The absolute value makes the length positive whichever way the fractions run.
        /// </summary>
        public static double Length (object client) { return Math.Abs (SignedLength (Of (client), 0.0, 1.0, false)); }
        public static double Length (object client, double fraction0, double fraction1) { return Math.Abs (SignedLength (Of (client), fraction0, fraction1, false)); }
        public static double LengthXY (object client) { return Math.Abs (SignedLength (Of (client), 0.0, 1.0, true)); }
        public static double LengthXY (object client, double fraction0, double fraction1) { return Math.Abs (SignedLength (Of (client), fraction0, fraction1, true)); }

        /// <summary>Moves a signed distance from startFraction; false (with the reachable end fraction) when the extension code stops it short.</summary>
        public static bool FractionAtSignedDistance (object client, double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
            { return FractionAtSignedDistance (Of (client), startFraction, signedDistance, extend, false, out resultFraction); }
        public static bool FractionAtSignedDistanceXY (object client, double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
            { return FractionAtSignedDistance (Of (client), startFraction, signedDistance, extend, true, out resultFraction); }
        /// <summary>
        /// Without an extension code the walk is held to 0..1.
        /// </summary>
        public static bool FractionAtSignedDistance (object client, double startFraction, double signedDistance, out double resultFraction)
            { return FractionAtSignedDistance (client, startFraction, signedDistance, ParameterExtensionCode.None, out resultFraction); }
        public static bool FractionAtSignedDistanceXY (object client, double startFraction, double signedDistance, out double resultFraction)
            { return FractionAtSignedDistanceXY (client, startFraction, signedDistance, ParameterExtensionCode.None, out resultFraction); }

        public static void ClosestPoint (object client, DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
            { ClosestPoint (Of (client), spacePoint, extend, false, out fraction, out xyz); }
        public static void ClosestPointXY (object client, DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
            { ClosestPoint (Of (client), spacePoint, extend, true, out fraction, out xyz); }
        /// <summary>
        /// Without an extension code the search covers only 0..1.
        /// </summary>
        public static void ClosestPoint (object client, DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
            { ClosestPoint (client, spacePoint, ParameterExtensionCode.None, out fraction, out xyz); }
        public static void ClosestPointXY (object client, DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
            { ClosestPointXY (client, spacePoint, ParameterExtensionCode.None, out fraction, out xyz); }

        /// <summary>Appends [f,f] for each crossing of the plane, or the whole range when the curve lies in it.</summary>
        public static void AppendPlaneIntersectionIntervals (object client, DPlane3d plane, IList<DSegment1d> intervals) { AppendPlaneIntersectionIntervals (Of (client), plane, intervals); }
        public static void Stroke (object client, IStrokeOptions options, IStrokeCollector collector) { Stroke (Of (client), options, collector); }

        /// <summary>-1 for lines, arcs and spirals (curvature jumps at the ends), 0 for linestrings, order-2 for B-splines.</summary>
        public static int DegreeOfContinuity (object client) { return Of (client).Continuity; }
        /// <summary>
        /// Only arcs with a nonzero sweep report a period; a half circle returns true with period
        /// 2.
        /// </summary>
        public static bool IsExtensionPeriodic (object client, out double period) { period = Of (client).Period; return period > 0.0; }
        /// <summary>
        /// IsPeriodic and IsClosed both read Closed, so they agree for every client, and only a
        /// full arc gives true.
        /// </summary>
        public static bool IsPeriodic (object client) { return Of (client).Closed; }
        public static bool IsClosed (object client) { return Of (client).Closed; }
        #endregion
        }
    }
