// Stands in for the native geometry core (BentleyGeom) that Bentley.GeometryNET calls into:
// B-spline curves and surfaces, kept as their poles, weights and full knot vectors. Queries of the
// stored data answer; knot insertion/removal, degree elevation and other rebuilding operations
// are not done by this stand-in and report failure (non-zero status).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley;

namespace Bentley
    {
    public static unsafe class Native
        {
        const int Error = 32768;

        /// <summary>Knots a pole count needs: numPoles + order, or numPoles + 2 order - 1 when closed.</summary>
        public static int KnotCount (int numPoles, int order, bool closed) { return closed ? numPoles + 2 * order - 1 : numPoles + order; }

        static T* Copy<T> (IList<T> values) where T : unmanaged
            {
            if (null == values || 0 == values.Count)
                return null;
            T* p = (T*)Marshal.AllocHGlobal (values.Count * sizeof (T));
            for (int i = 0; i < values.Count; i++)
                p[i] = values[i];
            return p;
            }

        /// <summary>Uniform knots, clamped (order-fold end knots) when open.</summary>
        static List<double> DefaultKnots (int numPoles, int order, bool closed)
            {
            var knots = new List<double> ();
            int n = KnotCount (numPoles, order, closed);
            for (int i = 0; i < n; i++)
                knots.Add (closed ? i - (order - 1) : Math.Min (Math.Max (i - (order - 1), 0), numPoles - order + 1));
            double a = knots[order - 1], b = knots[n - order];
            for (int i = 0; i < n; i++)
                knots[i] = (knots[i] - a) / (b - a);
            return knots;
            }

        /// <summary>A curve from poles, optional weights (already applied to the poles) and optional full knots; null when the counts do not fit.</summary>
        public static RefCountedMSBsplineCurve* CreateCurve (IList<DPoint3d> poles, IList<double> weights, IList<double> knots, int order, bool closed)
            {
            if (null == poles || order < 2 || poles.Count < order || (null != weights && weights.Count != poles.Count)
                || (null != knots && knots.Count != KnotCount (poles.Count, order, closed)))
                return null;
            RefCountedMSBsplineCurve* c = NativeHeap.New<RefCountedMSBsplineCurve> ();
            c->@params = new BsplineParam { order = order, closed = closed ? 1 : 0, numPoles = poles.Count, numKnots = KnotCount (poles.Count, order, closed) };
            c->rational = null != weights ? 1 : 0;
            c->poles = Copy (poles);
            c->weights = Copy (weights);
            c->knots = Copy (knots ?? DefaultKnots (poles.Count, order, closed));
            return c;
            }

        public static RefCountedMSBsplineSurface* CreateSurface (IList<DPoint3d> poles, IList<double> weights, IList<double> uKnots, int uOrder, int numU, bool uClosed,
                                                                  IList<double> vKnots, int vOrder, int numV, bool vClosed)
            {
            if (null == poles || uOrder < 2 || vOrder < 2 || numU < uOrder || numV < vOrder || poles.Count != numU * numV
                || (null != weights && weights.Count != poles.Count))
                return null;
            RefCountedMSBsplineSurface* s = NativeHeap.New<RefCountedMSBsplineSurface> ();
            s->uParams = new BsplineParam { order = uOrder, closed = uClosed ? 1 : 0, numPoles = numU, numKnots = KnotCount (numU, uOrder, uClosed) };
            s->vParams = new BsplineParam { order = vOrder, closed = vClosed ? 1 : 0, numPoles = numV, numKnots = KnotCount (numV, vOrder, vClosed) };
            s->rational = null != weights ? 1 : 0;
            s->poles = Copy (poles);
            s->weights = Copy (weights);
            s->uKnots = Copy (null != uKnots && uKnots.Count == s->uParams.numKnots ? uKnots : DefaultKnots (numU, uOrder, uClosed));
            s->vKnots = Copy (null != vKnots && vKnots.Count == s->vParams.numKnots ? vKnots : DefaultKnots (numV, vOrder, vClosed));
            return s;
            }

        public static RefCountedMSBsplineCurve* GetRefCountedMSBsplineCurvePFromMSBsplineCurveP (MSBsplineCurve* p) { return null == p ? null : (RefCountedMSBsplineCurve*)((byte*)p - 8); }
        public static RefCountedMSInterpolationCurve* GetRefCountedMSInterpolationCurvePFromMSInterpolationCurveP (MSInterpolationCurve* p) { return null == p ? null : (RefCountedMSInterpolationCurve*)((byte*)p - 8); }
        public static void ReleaseManagedMarshaller (ReleaseMarshaller* marshaller, IRefCounted* p) { ReleaseMarshaller.ScheduleRelease (marshaller, p); }
        public static bool SameWeights (double w0, double w1) { return Math.Abs (w0 - w1) <= 1.0e-10; }

        // ---- curves
        public static int GetOrder (MSBsplineCurve* c) { return c->@params.order; }
        public static bool IfClosed (MSBsplineCurve* c) { return 0 != c->@params.closed; }
        public static int GetKnotCount (MSBsplineCurve* c) { return c->@params.numKnots; }
        public static int GetNumPoles (MSBsplineCurve* c) { return c->@params.numPoles; }
        public static double GetKnot (MSBsplineCurve* c, uint i) { return c->knots[i]; }
        public static double GetWeight (MSBsplineCurve* c, int i) { return null == c->weights ? 1.0 : c->weights[i]; }
        static double KnotA (MSBsplineCurve* c) { return c->knots[c->@params.order - 1]; }
        static double KnotB (MSBsplineCurve* c) { return c->knots[c->@params.numKnots - c->@params.order]; }
        public static double FractionToKnot (MSBsplineCurve* c, double f) { return KnotA (c) + f * (KnotB (c) - KnotA (c)); }
        public static double KnotToFraction (MSBsplineCurve* c, double k) { return (k - KnotA (c)) / (KnotB (c) - KnotA (c)); }

        /// <summary>Point at the fraction of the active knot interval (de Boor, in weighted coordinates).</summary>
        public static void FractionToPoint (MSBsplineCurve* c, double fraction, DPoint3d* xyz)
            {
            int p = c->@params.order - 1, n = c->@params.numPoles, m = c->@params.numKnots;
            double u = FractionToKnot (c, fraction);
            int s = p;
            while (s < m - p - 2 && c->knots[s + 1] <= u)
                s++;
            double[] x = new double[p + 1], y = new double[p + 1], z = new double[p + 1], w = new double[p + 1];
            for (int j = 0; j <= p; j++)
                {
                int k = (j + s - p) % n;
                x[j] = c->poles[k].x; y[j] = c->poles[k].y; z[j] = c->poles[k].z; w[j] = GetWeight (c, k);
                }
            for (int r = 1; r <= p; r++)
                for (int j = p; j >= r; j--)
                    {
                    double a = c->knots[j + 1 + s - r] - c->knots[j + s - p];
                    double alpha = 0.0 == a ? 0.0 : (u - c->knots[j + s - p]) / a;
                    x[j] = (1 - alpha) * x[j - 1] + alpha * x[j];
                    y[j] = (1 - alpha) * y[j - 1] + alpha * y[j];
                    z[j] = (1 - alpha) * z[j - 1] + alpha * z[j];
                    w[j] = (1 - alpha) * w[j - 1] + alpha * w[j];
                    }
            double weight = null == c->weights ? 1.0 : w[p];
            xyz->x = x[p] / weight; xyz->y = y[p] / weight; xyz->z = z[p] / weight;
            }

        static DPoint3d Pole (MSBsplineCurve* c, int i)
            {
            DPoint3d p = c->poles[i];
            double w = GetWeight (c, i);
            return new DPoint3d { x = p.x / w, y = p.y / w, z = p.z / w };
            }

        public static double PolygonLength (MSBsplineCurve* c)
            {
            double length = 0.0;
            for (int i = 1; i < c->@params.numPoles; i++)
                {
                DPoint3d a = Pole (c, i - 1), b = Pole (c, i);
                length += Math.Sqrt ((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y) + (b.z - a.z) * (b.z - a.z));
                }
            return length;
            }

        public static double Resolution (MSBsplineCurve* c)
            {
            double a = 0.0;
            for (int i = 0; i < c->@params.numPoles; i++)
                a = Math.Max (a, Math.Max (Math.Abs (c->poles[i].x), Math.Max (Math.Abs (c->poles[i].y), Math.Abs (c->poles[i].z))));
            return 1.0e-10 * (1.0 + a);
            }

        /// <summary>This stand-in measures the pole polygon, which equals the length for order 2 and bounds it above otherwise.</summary>
        public static double Length (MSBsplineCurve* c) { return PolygonLength (c); }
        /// <summary>
        /// Scales the pole polygon length by the span of the two fractions, where the geometry
        /// library measures the arc length of the curve between them.
        /// </summary>
        public static double LengthBetweenFractions (MSBsplineCurve* c, double f0, double f1) { return Math.Abs (f1 - f0) * PolygonLength (c); }

        public static bool IsSameGeometry (MSBsplineCurve* a, MSBsplineCurve* b)
            {
            if (null == b || a->@params.numPoles != b->@params.numPoles || a->@params.order != b->@params.order)
                return false;
            for (int i = 0; i < a->@params.numPoles; i++)
                if (a->poles[i].x != b->poles[i].x || a->poles[i].y != b->poles[i].y || a->poles[i].z != b->poles[i].z)
                    return false;
            return true;
            }

        public static bool IsPhysicallyClosed (MSBsplineCurve* c, double tolerance)
            {
            if (0 != c->@params.closed)
                return true;
            DPoint3d a = Pole (c, 0), b = Pole (c, c->@params.numPoles - 1);
            return Math.Sqrt ((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y) + (b.z - a.z) * (b.z - a.z)) <= tolerance;
            }

        /// <summary>
        /// Ignores the chord, angle and edge-length tolerances, which the geometry library uses to
        /// choose the stroke count. Here the count is (poles - 1) times (order - 1), at least 1;
        /// for example, 4 poles of order 3 give 6.
        /// </summary>
        public static uint GetStrokeCount (MSBsplineCurve* c, double chordTolerance, double angleTolerance, double maxEdgeLength)
            {
            return (uint)Math.Max (1, (c->@params.numPoles - 1) * (c->@params.order - 1));
            }

        /// <summary>Maps the active knot interval linearly onto [a, b].</summary>
        public static bool MapKnots (MSBsplineCurve* c, double a, double b)
            {
            double a0 = KnotA (c), b0 = KnotB (c);
            if (a0 == b0 || a == b)
                return false;
            for (int i = 0; i < c->@params.numKnots; i++)
                c->knots[i] = a + (c->knots[i] - a0) * (b - a) / (b0 - a0);
            return true;
            }

        /// <summary>Reverses the pole order (and weights) and reflects the knots.</summary>
        public static int Reverse (MSBsplineCurve* c)
            {
            int n = c->@params.numPoles, m = c->@params.numKnots;
            for (int i = 0, j = n - 1; i < j; i++, j--)
                {
                DPoint3d t = c->poles[i]; c->poles[i] = c->poles[j]; c->poles[j] = t;
                if (null != c->weights) { double w = c->weights[i]; c->weights[i] = c->weights[j]; c->weights[j] = w; }
                }
            double a = c->knots[0], b = c->knots[m - 1];
            for (int i = 0, j = m - 1; i <= j; i++, j--)
                {
                double ki = c->knots[i], kj = c->knots[j];
                c->knots[i] = a + b - kj;
                c->knots[j] = a + b - ki;
                }
            return 0;
            }

        public static int InsertKnot (MSBsplineCurve* c, double knot, int newMultiplicity) { return Error; }
        public static int OpenAtFraction (MSBsplineCurve* c, double fraction) { return Error; }
        public static int Close (MSBsplineCurve* c) { return Error; }
        public static int MakeRational (MSBsplineCurve* c) { return Error; }
        public static int Append (MSBsplineCurve* c, MSBsplineCurve* other) { return Error; }
        public static int ElevateDegree (MSBsplineCurve* c, int newDegree) { return Error; }
        /// <summary>
        /// Returns a fixed 0 instead of the bound that the geometry library computes for removing
        /// the knot.
        /// </summary>
        public static double GetRemovalKnotBound (MSBsplineCurve* c, int r, int s) { return 0.0; }
        public static int RemoveKnotsBounded (MSBsplineCurve* c, double tol, int startPreservation, int endPreservation) { return Error; }
        public static int CleanKnots (MSBsplineCurve* c) { return Error; }

        // ---- surfaces
        public static bool IsPlane (MSBsplineSurface* s)
            {
            int n = s->uParams.numPoles * s->vParams.numPoles;
            if (n < 3)
                return true;
            DPoint3d o = s->poles[0];
            double nx = 0, ny = 0, nz = 0;
            for (int i = 1; i + 1 < n && nx * nx + ny * ny + nz * nz == 0.0; i++)
                {
                DPoint3d a = s->poles[i], b = s->poles[i + 1];
                double ax = a.x - o.x, ay = a.y - o.y, az = a.z - o.z, bx = b.x - o.x, by = b.y - o.y, bz = b.z - o.z;
                nx = ay * bz - az * by; ny = az * bx - ax * bz; nz = ax * by - ay * bx;
                }
            double size = Math.Sqrt (nx * nx + ny * ny + nz * nz);
            for (int i = 0; size > 0.0 && i < n; i++)
                if (Math.Abs ((s->poles[i].x - o.x) * nx + (s->poles[i].y - o.y) * ny + (s->poles[i].z - o.z) * nz) > 1.0e-10 * size * (1.0 + Math.Abs (o.x) + Math.Abs (o.y) + Math.Abs (o.z)))
                    return false;
            return true;
            }

        public static int GetBSplineKnotCount (BsplineParam* p) { return KnotCount (p->numPoles, p->order, 0 != p->closed); }
        public static uint GetNumPoles (MSBsplineSurface* s) { return (uint)(s->uParams.numPoles * s->vParams.numPoles); }
        public static uint GetNumUKnots (MSBsplineSurface* s) { return (uint)s->uParams.numKnots; }
        public static uint GetNumVKnots (MSBsplineSurface* s) { return (uint)s->vParams.numKnots; }
        public static double GetUKnot (MSBsplineSurface* s, uint i) { return s->uKnots[i]; }
        public static double GetVKnot (MSBsplineSurface* s, uint i) { return s->vKnots[i]; }
        public static double GetWeight (MSBsplineSurface* s, int i) { return null == s->weights ? 1.0 : s->weights[i]; }

        static void KnotInterval (MSBsplineSurface* s, int direction, out double a, out double b)
            {
            BsplineParam p = 0 == direction ? s->uParams : s->vParams;
            double* knots = 0 == direction ? s->uKnots : s->vKnots;
            a = knots[p.order - 1];
            b = knots[p.numKnots - p.order];
            }

        public static double FractionToKnot (MSBsplineSurface* s, double f, int direction) { KnotInterval (s, direction, out double a, out double b); return a + f * (b - a); }
        public static double KnotToFraction (MSBsplineSurface* s, double k, int direction) { KnotInterval (s, direction, out double a, out double b); return (k - a) / (b - a); }

        public static double Resolution (MSBsplineSurface* s)
            {
            double a = 0.0;
            for (int i = 0; i < s->uParams.numPoles * s->vParams.numPoles; i++)
                a = Math.Max (a, Math.Max (Math.Abs (s->poles[i].x), Math.Max (Math.Abs (s->poles[i].y), Math.Abs (s->poles[i].z))));
            return 1.0e-10 * (1.0 + a);
            }

        /// <summary>Normalizes both knot vectors to [0, 1] over their active intervals.</summary>
        public static void NormalizeKnotRange (MSBsplineSurface* s)
            {
            for (int direction = 0; direction < 2; direction++)
                {
                KnotInterval (s, direction, out double a, out double b);
                BsplineParam p = 0 == direction ? s->uParams : s->vParams;
                double* knots = 0 == direction ? s->uKnots : s->vKnots;
                for (int i = 0; a != b && i < p.numKnots; i++)
                    knots[i] = (knots[i] - a) / (b - a);
                }
            }

        public static int AddKnot (MSBsplineSurface* s, double knot, int newMultiplicity, int direction) { return Error; }
        /// <summary>
        /// Always false here, and the tolerance is never looked at. The geometry library instead
        /// tests whether the given edge collapses within the tolerance.
        /// </summary>
        public static bool IsDegenerateEdge (MSBsplineSurface* s, int edgeCode, double tolerance) { return false; }
        public static int ElevateDegree (MSBsplineSurface* s, int newDegree, int edge) { return Error; }
        public static int CleanKnots (MSBsplineSurface* s) { return Error; }
        public static int RemoveKnotsBounded (MSBsplineSurface* s, int dir, double tol) { return Error; }
        /// <summary>
        /// Does nothing in this stub; the geometry library records whether the surface's outer
        /// boundary is in effect.
        /// </summary>
        public static void SetOuterBoundaryActive (MSBsplineSurface* s, bool active) { }
        public static int MakeOpen (MSBsplineSurface* s, double uv, int direction) { return Error; }
        public static int Close (MSBsplineSurface* s, int direction) { return Error; }
        public static int MakeRational (MSBsplineSurface* s) { return Error; }
        public static int SwapUV (MSBsplineSurface* s) { return Error; }
        public static int Reverse (MSBsplineSurface* s, int direction) { return Error; }
        public static int MakeBezier (MSBsplineSurface* s, MSBsplineSurface* outSurface) { return Error; }
        }

    public static class NativeMethods
        {
        public static int BsplineParameterSetByPoleCount (int numPoles, int order, int closed) { return Native.KnotCount (numPoles, order, 0 != closed); }
        }
    }
