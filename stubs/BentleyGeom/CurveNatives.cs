// Stands in for the native geometry core (BentleyGeom) that Bentley.GeometryNET calls into:
// curve primitives (line, line string, arc, child curve vector, B-spline reference) and curve
// vectors, with their lengths, counts and queries. Freeing an object frees its own block only.
using System;
using Bentley;
using Bentley.Bstdcxx;

namespace Bentley
    {
    public unsafe partial struct ICurvePrimitive
        {
        static ICurvePrimitive* New (CurvePrimitiveType type)
            {
            ICurvePrimitive* p = NativeHeap.New<ICurvePrimitive> ();
            p->type = (int)type;
            return p;
            }

        public static ICurvePrimitive* CreateLine (DSegment3d* segment)
            {
            ICurvePrimitive* p = New (CurvePrimitiveType.Line);
            p->points.v.Add (segment->point0);
            p->points.v.Add (segment->point1);
            return p;
            }

        public static ICurvePrimitive* CreateLineString (DPoint3dVector* points)
            {
            ICurvePrimitive* p = New (CurvePrimitiveType.LineString);
            p->points.v.CopyFrom (&points->v);
            return p;
            }

        public static ICurvePrimitive* CreateArc (DEllipse3d* ellipse)
            {
            ICurvePrimitive* p = New (CurvePrimitiveType.Arc);
            p->arc = *ellipse;
            return p;
            }

        public static ICurvePrimitive* CreateBsplineCurve (RefCountedMSBsplineCurve* curve)
            {
            ICurvePrimitive* p = New (CurvePrimitiveType.BsplineCurve);
            NativeHeap.AddRef (curve);
            p->bcurve = curve;
            return p;
            }

        public static ICurvePrimitive* CreateChildCurveVector (CurveVector* child)
            {
            ICurvePrimitive* p = New (CurvePrimitiveType.CurveVector);
            NativeHeap.AddRef (child);
            p->child = child;
            return p;
            }

        /// <summary>
        /// The B-spline curve is shared with the source through an added reference, not copied,
        /// unlike the library's Clone, which makes a deep copy of the primitive.
        /// </summary>
        public static ICurvePrimitive* Clone (ICurvePrimitive* source)
            {
            ICurvePrimitive* p = New ((CurvePrimitiveType)source->type);
            p->markerBits = source->markerBits;
            p->points.v.CopyFrom (&source->points.v);
            p->arc = source->arc;
            p->child = null == source->child ? null : CurveVector.Clone (source->child);
            p->bcurve = source->bcurve;
            NativeHeap.AddRef (p->bcurve);
            return p;
            }

        public static CurvePrimitiveType GetCurvePrimitiveType (ICurvePrimitive* p) { return (CurvePrimitiveType)p->type; }
        public static bool GetMarkerBit (ICurvePrimitive* p, CurvePrimitiveMarkerBit bit) { return 0 != (p->markerBits & (int)bit); }
        public static void SetMarkerBit (ICurvePrimitive* p, CurvePrimitiveMarkerBit bit, bool value) { p->markerBits = value ? p->markerBits | (int)bit : p->markerBits & ~(int)bit; }

        public static DPoint3dVector* GetLineStringCP (ICurvePrimitive* p)
            {
            return (int)CurvePrimitiveType.LineString == p->type || (int)CurvePrimitiveType.PointString == p->type ? &p->points : null;
            }

        public static bool TryGetLine (ICurvePrimitive* p, DSegment3d* segment)
            {
            if ((int)CurvePrimitiveType.Line != p->type)
                return false;
            segment->point0 = *p->points.v.At (0);
            segment->point1 = *p->points.v.At (1);
            return true;
            }

        public static bool TryGetArc (ICurvePrimitive* p, DEllipse3d* ellipse)
            {
            if ((int)CurvePrimitiveType.Arc != p->type)
                return false;
            *ellipse = p->arc;
            return true;
            }

        public static CurveVector* GetChildCurveVectorCP (ICurvePrimitive* p) { return p->child; }
        public static RefCountedMSBsplineCurve* GetBsplineCurveCP (ICurvePrimitive* p) { return p->bcurve; }

        public static bool IsExtensibleFractionSpace (ICurvePrimitive* p) { return (int)CurvePrimitiveType.Line == p->type || (int)CurvePrimitiveType.Arc == p->type; }

        public static bool IsMappableFractionSpace (ICurvePrimitive* p)
            {
            return (int)CurvePrimitiveType.Line == p->type || (int)CurvePrimitiveType.Arc == p->type || (int)CurvePrimitiveType.LineString == p->type;
            }

        static DPoint3d ArcPoint (DEllipse3d* e, double theta)
            {
            double c = Math.Cos (theta), s = Math.Sin (theta);
            return new DPoint3d
                {
                x = e->center.x + c * e->vector0.x + s * e->vector90.x,
                y = e->center.y + c * e->vector0.y + s * e->vector90.y,
                z = e->center.z + c * e->vector0.z + s * e->vector90.z
                };
            }

        static double Distance (DPoint3d a, DPoint3d b) { return Math.Sqrt ((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y) + (b.z - a.z) * (b.z - a.z)); }

        /// <summary>Curve length; an arc is integrated by Simpson's rule over its sweep, a B-spline is measured by its pole polygon.</summary>
        public static double Length (ICurvePrimitive* p)
            {
            double length = 0.0;
            switch ((CurvePrimitiveType)p->type)
                {
                case CurvePrimitiveType.Line:
                case CurvePrimitiveType.LineString:
                    for (uint i = 1; i < p->points.v.Count; i++)
                        length += Distance (*p->points.v.At (i - 1), *p->points.v.At (i));
                    return length;
                case CurvePrimitiveType.Arc:
                    {
                    const int n = 256;
                    double h = p->arc.sweep / n;
                    for (int i = 0; i <= n; i++)
                        {
                        double theta = p->arc.start + i * h, c = Math.Cos (theta), s = Math.Sin (theta);
                        double dx = -s * p->arc.vector0.x + c * p->arc.vector90.x, dy = -s * p->arc.vector0.y + c * p->arc.vector90.y, dz = -s * p->arc.vector0.z + c * p->arc.vector90.z;
                        length += (0 == i || n == i ? 1 : (1 == i % 2 ? 4 : 2)) * Math.Sqrt (dx * dx + dy * dy + dz * dz);
                        }
                    return Math.Abs (length * h / 3.0);
                    }
                case CurvePrimitiveType.CurveVector:
                    return CurveVector.SumLengths (p->child);
                // This stub sums the distances between successive poles, while the library
                // measures along the curve itself. A B-spline is never longer than its pole
                // polygon, so for a curved spline this value is larger than the library's length.
                case CurvePrimitiveType.BsplineCurve:
                    for (int i = 1; null != p->bcurve && i < p->bcurve->@params.numPoles; i++)
                        length += Distance (p->bcurve->poles[i - 1], p->bcurve->poles[i]);
                    return length;
                }
            return 0.0;
            }

        /// <summary>Largest absolute coordinate of the curve's points (an arc's center plus its vector lengths).</summary>
        public static double FastMaxAbs (ICurvePrimitive* p)
            {
            double a = 0.0;
            for (uint i = 0; i < p->points.v.Count; i++)
                a = Math.Max (a, MaxAbs (*p->points.v.At (i)));
            if ((int)CurvePrimitiveType.Arc == p->type)
                a = Math.Max (a, MaxAbs (p->arc.center) + Math.Sqrt (p->arc.vector0.x * p->arc.vector0.x + p->arc.vector0.y * p->arc.vector0.y + p->arc.vector0.z * p->arc.vector0.z)
                                 + Math.Sqrt (p->arc.vector90.x * p->arc.vector90.x + p->arc.vector90.y * p->arc.vector90.y + p->arc.vector90.z * p->arc.vector90.z));
            if (null != p->child)
                a = Math.Max (a, CurveVector.FastMaxAbs (p->child));
            return a;
            }

        static double MaxAbs (DPoint3d xyz) { return Math.Max (Math.Abs (xyz.x), Math.Max (Math.Abs (xyz.y), Math.Abs (xyz.z))); }

        public static bool IsSameStructure (ICurvePrimitive* a, ICurvePrimitive* b)
            {
            return null != a && null != b && a->type == b->type && a->points.v.Count == b->points.v.Count
                && (null == a->child) == (null == b->child) && (null == a->child || CurveVector.IsSameStructure (a->child, b->child));
            }

        public static bool IsSameStructureAndGeometry (ICurvePrimitive* a, ICurvePrimitive* b, double tolerance)
            {
            if (!IsSameStructure (a, b))
                return false;
            for (uint i = 0; i < a->points.v.Count; i++)
                if (Distance (*a->points.v.At (i), *b->points.v.At (i)) > tolerance)
                    return false;
            if ((int)CurvePrimitiveType.Arc == a->type)
                {
                DEllipse3d ea = a->arc, eb = b->arc;
                if (Distance (ArcPoint (&ea, ea.start), ArcPoint (&eb, eb.start)) > tolerance
                    || Distance (ArcPoint (&ea, ea.start + 0.5 * ea.sweep), ArcPoint (&eb, eb.start + 0.5 * eb.sweep)) > tolerance
                    || Distance (ArcPoint (&ea, ea.start + ea.sweep), ArcPoint (&eb, eb.start + eb.sweep)) > tolerance)
                    return false;
                }
            return null == a->child || CurveVector.IsSameStructureAndGeometry (a->child, b->child, tolerance);
            }

        /// <summary>Stroke count: the segments of a line string, else 1 for a line and 8 per quarter turn of an arc.</summary>
        public static uint GetStrokeCount (ICurvePrimitive* p, IFacetOptions* options, double startFraction, double endFraction)
            {
            // The options argument is ignored here, and the fractions only matter for arcs; the
            // library takes the stroke count from the facet options' tolerances. Example: a
            // half-turn arc over fractions 0 to 1 gives ceil(π / (π/16)) = 16 strokes.
            if ((int)CurvePrimitiveType.Arc == p->type)
                return (uint)Math.Max (1.0, Math.Ceiling (Math.Abs (p->arc.sweep * (endFraction - startFraction)) / (Math.PI / 16.0)));
            return p->points.v.Count > 1 ? p->points.v.Count - 1 : 1u;
            }
        }

    public unsafe partial struct CurveVector
        {
        public static CurveVector* Create (int boundaryType)
            {
            CurveVector* cv = NativeHeap.New<CurveVector> ();
            cv->boundaryType = boundaryType;
            return cv;
            }

        public static CurveVector* Clone (CurveVector* source)
            {
            CurveVector* cv = Create (source->boundaryType);
            for (uint i = 0; i < source->children.v.Count; i++)
                {
                ICurvePrimitive* child = ICurvePrimitive.Clone (source->children.v.At (i)->ptr);
                cv->children.v.Add (new CurvePrimitivePtr { ptr = child });
                }
            return cv;
            }

        public static void Add (CurveVector* cv, ICurvePrimitive* child)
            {
            NativeHeap.AddRef (child);
            cv->children.v.Add (new CurvePrimitivePtr { ptr = child });
            }

        /// <summary>Exchanges the curves and boundary types of the two vectors.</summary>
        public static void Swap (CurveVector* a, CurveVector* b)
            {
            CurveVector t = *a;
            a->children = b->children; a->boundaryType = b->boundaryType;
            b->children = t.children; b->boundaryType = t.boundaryType;
            }

        public static void SetBoundaryType (CurveVector* cv, int boundaryType) { cv->boundaryType = boundaryType; }
        public static uint Count (CurveVector* cv) { return cv->children.v.Count; }
        public static ICurvePrimitive* GetChild (CurveVector* cv, uint i) { return i < cv->children.v.Count ? cv->children.v.At (i)->ptr : null; }

        public static double SumLengths (CurveVector* cv)
            {
            double sum = 0.0;
            for (uint i = 0; null != cv && i < cv->children.v.Count; i++)
                sum += ICurvePrimitive.Length (cv->children.v.At (i)->ptr);
            return sum;
            }

        public static double FastMaxAbs (CurveVector* cv)
            {
            double a = 0.0;
            for (uint i = 0; i < cv->children.v.Count; i++)
                a = Math.Max (a, ICurvePrimitive.FastMaxAbs (cv->children.v.At (i)->ptr));
            return a;
            }

        public static bool IsSameStructure (CurveVector* a, CurveVector* b)
            {
            if (null == a || null == b || a->boundaryType != b->boundaryType || a->children.v.Count != b->children.v.Count)
                return false;
            for (uint i = 0; i < a->children.v.Count; i++)
                if (!ICurvePrimitive.IsSameStructure (a->children.v.At (i)->ptr, b->children.v.At (i)->ptr))
                    return false;
            return true;
            }

        public static bool IsSameStructureAndGeometry (CurveVector* a, CurveVector* b, double tolerance)
            {
            if (!IsSameStructure (a, b))
                return false;
            for (uint i = 0; i < a->children.v.Count; i++)
                if (!ICurvePrimitive.IsSameStructureAndGeometry (a->children.v.At (i)->ptr, b->children.v.At (i)->ptr, tolerance))
                    return false;
            return true;
            }

        internal static CurveVector* FromChildren (CurvePrimitivePtrVector* children) { return (CurveVector*)((byte*)children - 8); }
        }
    }

namespace Bentley.GeometryNET.FfiHelpers
    {
    /// <summary>Entry points on a curve vector's child array (8 bytes into the curve vector) and its smart pointers.</summary>
    public static unsafe class DllExtern
        {
        public static ICurvePrimitive* CurvePrimitivePtr_get (CurvePrimitivePtr* p) { return p->ptr; }
        public static void ReleaseRefCounted (ReleaseMarshaller* marshaller, IRefCounted* p) { ReleaseMarshaller.ScheduleRelease (marshaller, p); }
        public static CurvePrimitivePtr* bvector_pointer_begin (CurvePrimitivePtrVector* v) { return v->v.Begin (); }
        public static CurvePrimitivePtr* bvector_pointer_const_at (CurvePrimitivePtrVector* v, uint i) { return v->v.At (i); }

        public static void bvector_pointer_erase (CurvePrimitivePtrVector* v, CurvePrimitivePtr* position)
            {
            uint i = (uint)(position - v->v.Begin ());
            if (i < v->v.Count)
                {
                NativeHeap.Release (position->ptr);
                v->v.RemoveAt (i);
                }
            }

        public static void norlaniaCurveVector_empty (CurvePrimitivePtrVector* v)
            {
            for (uint i = 0; i < v->v.Count; i++)
                NativeHeap.Release (v->v.At (i)->ptr);
            v->v.Clear ();
            }

        public static uint norlaniaCurveVector_getCount (CurvePrimitivePtrVector* v) { return v->v.Count; }
        public static bool norlaniaCurveVector_isOpenPath (CurveVector* cv) { return 1 == cv->boundaryType; }
        public static bool norlaniaCurveVector_isClosedPath (CurveVector* cv) { return 2 == cv->boundaryType || 3 == cv->boundaryType; }
        public static bool norlaniaCurveVector_isParityRegion (CurveVector* cv) { return 4 == cv->boundaryType; }
        public static bool norlaniaCurveVector_isUnionRegion (CurveVector* cv) { return 5 == cv->boundaryType; }

        /// <summary>Only spirals carry a placement; no curve of this stand-in is a spiral.</summary>
        public static DSpiral2dPlacement* norlaniaDSpiral2dbase_getPlacementCP (ICurvePrimitive* p) { return null; }
        }
    }

namespace Bentley.GeometryNET.Internal
    {
    /// <summary>Curve vector member functions, called as extension methods by the native wrappers.</summary>
    public static unsafe class CurveVectorNative
        {
        public static bool ExtensionMethod_isOpenPath (CurveVector* cv) { return FfiHelpers.DllExtern.norlaniaCurveVector_isOpenPath (cv); }
        public static bool ExtensionMethod_isClosedPath (CurveVector* cv) { return FfiHelpers.DllExtern.norlaniaCurveVector_isClosedPath (cv); }
        public static bool ExtensionMethod_isParityRegion (CurveVector* cv) { return FfiHelpers.DllExtern.norlaniaCurveVector_isParityRegion (cv); }
        public static bool ExtensionMethod_isUnionRegion (CurveVector* cv) { return FfiHelpers.DllExtern.norlaniaCurveVector_isUnionRegion (cv); }
        public static uint ExtensionMethod_count (CurveVector* cv) { return cv->children.v.Count; }

        public static uint ExtensionMethod_count (CurveVector* cv, ICurvePrimitive.CurvePrimitiveType type)
            {
            uint n = 0;
            for (uint i = 0; i < cv->children.v.Count; i++)
                if ((int)type == cv->children.v.At (i)->ptr->type)
                    n++;
            return n;
            }

        public static void ExtensionMethod_clear (CurveVector* cv) { FfiHelpers.DllExtern.norlaniaCurveVector_empty (&cv->children); }
        public static ICurvePrimitive* ExtensionMethod_getPrimitivePCP (CurveVector* cv, uint i) { return CurveVector.GetChild (cv, i); }
        public static void ExtensionMethod_removeAt (CurveVector* cv, uint i) { FfiHelpers.DllExtern.bvector_pointer_erase (&cv->children, cv->children.v.At (i)); }
        public static uint ExtensionMethod_boundaryType (CurveVector* cv) { return (uint)cv->boundaryType; }

        public static bool ExtensionMethod_swapAt (CurveVector* cv, uint i, uint j)
            {
            if (i >= cv->children.v.Count || j >= cv->children.v.Count)
                return false;
            CurvePrimitivePtr a = *cv->children.v.At (i);
            *cv->children.v.At (i) = *cv->children.v.At (j);
            *cv->children.v.At (j) = a;
            return true;
            }

        /// <summary>Region splitting is not done by this stand-in: the collectors are left unchanged.</summary>
        public static void ExtensionMethod_appendSplitCurvesByRegionByReference (CurveVector* cv, CurveVector* region, CurveVector* inside, CurveVector* outside, CurveVector* on) { }
        public static double ExtensionMethod_sumLengths (CurveVector* cv) { return CurveVector.SumLengths (cv); }
        public static double ExtensionMethod_fastMaxAbs (CurveVector* cv) { return CurveVector.FastMaxAbs (cv); }
        public static bool ExtensionMethod_isSameStructure (CurveVector* a, CurveVector* b) { return CurveVector.IsSameStructure (a, b); }
        public static bool ExtensionMethod_isSameStructureAndGeometry (CurveVector* a, CurveVector* b, double tolerance) { return CurveVector.IsSameStructureAndGeometry (a, b, tolerance); }

        public static uint ExtensionMethod_cyclicIndex (CurveVector* cv, int index)
            {
            int n = (int)cv->children.v.Count;
            return 0 == n ? 0u : (uint)(((index % n) + n) % n);
            }

        public static uint ExtensionMethod_curveLocationDetailIndex (CurveVector* cv, ICurvePrimitive* curve)
            {
            for (uint i = 0; i < cv->children.v.Count; i++)
                if (cv->children.v.At (i)->ptr == curve)
                    return i;
            return uint.MaxValue;
            }

        public static double ExtensionMethod_resolveTolerance (CurveVector* cv, double tolerance) { return Math.Max (tolerance, 1.0e-10 * (1.0 + CurveVector.FastMaxAbs (cv))); }
        /// <summary>
        /// This does nothing in the stub, whereas the library merges adjacent primitives that can
        /// be joined into one, such as collinear lines.
        /// </summary>
        public static void ExtensionMethod_consolidateAdjacentPrimitives (CurveVector* cv) { }
        public static bool ExtensionMethod_fixupXYOuterInner (CurveVector* cv, bool fullGeometryCheck) { return false; }
        }

    /// <summary>Curve-curve intersection is not done by this stand-in: the collectors are left unchanged.</summary>
    public static unsafe class CurveCurveNative
        {
        public static void ExtensionMethod_intersectionsXYbyRef (CurveVector* intersectionA, CurveVector* intersectionB, ICurvePrimitive* curveA, ICurvePrimitive* curveB, int matrix, bool extend) { }
        public static void ExtensionMethod_intersectionsXYbyRef (CurveVector* intersectionA, CurveVector* intersectionB, CurveVector* curveA, CurveVector* curveB, int matrix) { }
        }

    public static unsafe class BSIJNI
        {
        public static ReleaseMarshaller* ReleaseMarshaller_GetStaticMarshaller () { return ReleaseMarshaller.GetStatic (); }
        public static void ReleaseMarshaller_ScheduleRelease (ReleaseMarshaller* marshaller, IRefCounted* p) { ReleaseMarshaller.ScheduleRelease (marshaller, p); }
        }
    }
