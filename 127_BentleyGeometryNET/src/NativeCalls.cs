/*
 * Gives the wrappers one-line access to native data: the element counts and element addresses of
 * the core's vectors, copies of managed sequences into those vectors, blocking settings for
 * managed collections, smart pointer checks and the curve primitive queries. Where managed and
 * native structs differ, fields are copied one by one by matching name, and colour factors can
 * also be read from vector components. Size and ElementAt read back what CopyToNative writes. No
 * state is kept between calls. Each method acts only on the pointers and collections it is given.
 */
using System.Collections.Generic;

namespace Bentley.GeometryNET
{
/// <summary>
/// Marshalling helpers between managed values and the native geometry core: bvector access,
/// copies of managed sequences into native vectors, smart pointer access and the curve primitive
/// queries the wrappers forward.
/// </summary>
internal static unsafe class NativeCalls
    {
    /// <summary>
    /// Returns the native vector's element count. The other Size overloads do the same for their
    /// element types.
    /// </summary>
    internal static uint Size (Bentley.Bstdcxx.DPoint3dVector* v) { return v->v.Count; }
    internal static uint Size (Bentley.Bstdcxx.DPoint2dVector* v) { return v->v.Count; }
    internal static uint Size (Bentley.Bstdcxx.DVec3dVector* v) { return v->v.Count; }
    internal static uint Size (Bentley.Bstdcxx.FloatRgbVector* v) { return v->v.Count; }
    internal static uint Size (Bentley.Bstdcxx.RgbFactorVector* v) { return v->v.Count; }
    internal static uint Size (Bentley.Bstdcxx.UInt32Vector* v) { return v->v.Count; }
    internal static uint Size (Bentley.Bstdcxx.Int32Vector* v) { return v->v.Count; }
    internal static uint Size (Bentley.Bstdcxx.DoubleVector* v) { return v->v.Count; }

    /// <summary>
    /// Returns the address the native vector's At gives for index i, with i from 0 to Size - 1. At
    /// and Subscript below are further names for the same lookup on some element types.
    /// </summary>
    internal static Bentley.DPoint3d* ElementAt (Bentley.Bstdcxx.DPoint3dVector* v, uint i) { return v->v.At (i); }
    internal static Bentley.DPoint2d* ElementAt (Bentley.Bstdcxx.DPoint2dVector* v, uint i) { return v->v.At (i); }
    internal static Bentley.DVec3d* ElementAt (Bentley.Bstdcxx.DVec3dVector* v, uint i) { return v->v.At (i); }
    internal static Bentley.FloatRgb* ElementAt (Bentley.Bstdcxx.FloatRgbVector* v, uint i) { return v->v.At (i); }
    internal static Bentley.RgbFactor* ElementAt (Bentley.Bstdcxx.RgbFactorVector* v, uint i) { return v->v.At (i); }
    internal static uint* ElementAt (Bentley.Bstdcxx.UInt32Vector* v, uint i) { return v->v.At (i); }
    internal static int* ElementAt (Bentley.Bstdcxx.Int32Vector* v, uint i) { return v->v.At (i); }
    internal static uint* At (Bentley.Bstdcxx.UInt32Vector* v, uint i) { return v->v.At (i); }
    internal static double* At (Bentley.Bstdcxx.DoubleVector* v, uint i) { return v->v.At (i); }
    internal static Bentley.DVec3d* At (Bentley.Bstdcxx.DVec3dVector* v, uint i) { return v->v.At (i); }
    internal static Bentley.DPoint3d* At (Bentley.Bstdcxx.DPoint3dVector* v, uint i) { return v->v.At (i); }
    internal static Bentley.DPoint3d* Subscript (Bentley.Bstdcxx.DPoint3dVector* v, uint i) { return v->v.At (i); }

    // Each copy replaces the native vector's contents with the source sequence.
    internal static void CopyToNative (IEnumerable<double> source, Bentley.Bstdcxx.DoubleVector* dest) { dest->v.Clear (); foreach (double a in source) dest->v.Add (a); }
    internal static void CopyToNative (IEnumerable<uint> source, Bentley.Bstdcxx.UInt32Vector* dest) { dest->v.Clear (); foreach (uint a in source) dest->v.Add (a); }
    internal static void CopyToNative (IEnumerable<int> source, Bentley.Bstdcxx.Int32Vector* dest) { dest->v.Clear (); foreach (int a in source) dest->v.Add (a); }

    /// <summary>
    /// Each colour field goes into a new native struct. The vector is cleared first, so an empty
    /// source leaves it empty.
    /// </summary>
    internal static void CopyToNative (IEnumerable<FloatRgb> source, Bentley.Bstdcxx.FloatRgbVector* dest)
        {
        dest->v.Clear ();
        foreach (FloatRgb a in source)
            dest->v.Add (new Bentley.FloatRgb { red = a.Red, green = a.Green, blue = a.Blue });
        }

    internal static void CopyToNative (IEnumerable<RgbFactor> source, Bentley.Bstdcxx.RgbFactorVector* dest)
        {
        dest->v.Clear ();
        foreach (RgbFactor a in source)
            dest->v.Add (new Bentley.RgbFactor { red = a.Red, green = a.Green, blue = a.Blue });
        }

    /// <summary>
    /// Reads each vector as a colour factor, sending X to red, Y to green and Z to blue. For
    /// example, (0.2, 0.5, 1) becomes red 0.2, green 0.5, blue 1.
    /// </summary>
    internal static void CopyToNativeRgbFactor (IEnumerable<DVector3d> source, Bentley.Bstdcxx.RgbFactorVector* dest)
        {
        dest->v.Clear ();
        foreach (DVector3d a in source)
            dest->v.Add (new Bentley.RgbFactor { red = a.X, green = a.Y, blue = a.Z });
        }

    /// <summary>
    /// The conversion is by components, x from X and so on. The 2D and 3D point overloads below
    /// follow the same pattern.
    /// </summary>
    internal static void CopyToNative (IEnumerable<DVector3d> source, Bentley.Bstdcxx.DVec3dVector* dest)
        {
        dest->v.Clear ();
        foreach (DVector3d a in source)
            dest->v.Add (new Bentley.DVec3d { x = a.X, y = a.Y, z = a.Z });
        }

    internal static void CopyToNative (IEnumerable<DPoint2d> source, Bentley.Bstdcxx.DPoint2dVector* dest)
        {
        dest->v.Clear ();
        foreach (DPoint2d a in source)
            dest->v.Add (new Bentley.DPoint2d { x = a.X, y = a.Y });
        }

    internal static void CopyToNative (IEnumerable<DPoint3d> source, Bentley.Bstdcxx.DPoint3dVector* dest)
        {
        dest->v.Clear ();
        foreach (DPoint3d a in source)
            dest->v.Add (new Bentley.DPoint3d { x = a.X, y = a.Y, z = a.Z });
        }

    /// <summary>
    /// Copies the native block layout onto the managed collection: values per struct, structs per
    /// row, tag, index family, indexed-by and the active flag. The managed collection then carries
    /// the same blocking settings as the native array.
    /// </summary>
    static void Initialize<T> (Bentley.BlockInfo info, BlockedCollection<T> list)
        {
        list.SetBlocking (info.NumPerStruct, info.StructsPerRow, info.Tag, info.IndexFamily, info.IndexedBy, info.Active);
        }

    /// <summary>
    /// Each overload passes the native array's info block to Initialize, together with the managed
    /// collection of the same element type.
    /// </summary>
    internal static void InitializeList (Bentley.BlockedVectorFloatRgb* native, BlockedFloatRgbCollection list) { Initialize (native->info, list); }
    internal static void InitializeList (Bentley.BlockedVectorRgbFactor* native, BlockedRgbFactorCollection list) { Initialize (native->info, list); }
    internal static void InitializeList (Bentley.BlockedVectorUInt32* native, BlockedUInt32Collection list) { Initialize (native->info, list); }
    internal static void InitializeList (Bentley.BlockedVectorInt* native, BlockedInt32Collection list) { Initialize (native->info, list); }
    internal static void InitializeList (Bentley.BlockedVectorDVec3d* native, BlockedDVector3dCollection list) { Initialize (native->info, list); }
    internal static void InitializeList (Bentley.BlockedVectorDPoint2d* native, BlockedDPoint2dCollection list) { Initialize (native->info, list); }
    internal static void InitializeList (Bentley.BlockedVectorDPoint3d* native, BlockedDPoint3dCollection list) { Initialize (native->info, list); }

    /// <summary>
    /// True only when both the smart pointer and the object it holds exist. The &amp;&amp; stops
    /// before p-&gt;ptr is read when p is null.
    /// </summary>
    internal static bool IsNotNullPtr (Bentley.ICurvePrimitivePtr* p) { return null != p && null != p->ptr; }
    internal static bool IsNotNullPtr (Bentley.CurveVectorPtr* p) { return null != p && null != p->ptr; }
    internal static bool IsNotNullPtr (Bentley.MSBsplineCurvePtr* p) { return null != p && null != p->ptr; }
    internal static bool IsNotNullPtr (Bentley.MSBsplineSurfacePtr* p) { return null != p && null != p->ptr; }
    /// <summary>
    /// Unlike IsNotNullPtr, these read p-&gt;ptr without checking p, so p must not be null.
    /// </summary>
    internal static Bentley.ICurvePrimitive* GetPointer (Bentley.ICurvePrimitivePtr* p) { return p->ptr; }
    internal static Bentley.CurveVector* GetPointer (Bentley.CurveVectorPtr* p) { return p->ptr; }
    internal static char* GetWCharCP (Bentley.WString* s) { return s->chars; }
    /// <summary>
    /// Hands the release of p to the marshaller's schedule instead of releasing it during this
    /// call.
    /// </summary>
    internal static void ReleaseThroughMarshaller (Bentley.ReleaseMarshaller* marshaller, Bentley.IRefCounted* p) { Bentley.ReleaseMarshaller.ScheduleRelease (marshaller, p); }

    /// <summary>
    /// From here down, each query passes the primitive pointer, and any bit, tolerance or fraction
    /// arguments, unchanged to the matching static of the native curve primitive.
    /// </summary>
    internal static bool IsExtensibleFractionSpace (Bentley.ICurvePrimitive* p) { return Bentley.ICurvePrimitive.IsExtensibleFractionSpace (p); }
    internal static bool IsMappableFractionSpace (Bentley.ICurvePrimitive* p) { return Bentley.ICurvePrimitive.IsMappableFractionSpace (p); }
    internal static bool GetMarkerBit (Bentley.ICurvePrimitive* p, Bentley.ICurvePrimitive.CurvePrimitiveMarkerBit bit) { return Bentley.ICurvePrimitive.GetMarkerBit (p, bit); }
    internal static void SetMarkerBit (Bentley.ICurvePrimitive* p, Bentley.ICurvePrimitive.CurvePrimitiveMarkerBit bit, bool value) { Bentley.ICurvePrimitive.SetMarkerBit (p, bit, value); }
    internal static Bentley.ICurvePrimitive.CurvePrimitiveType GetCurvePrimitiveType (Bentley.ICurvePrimitive* p) { return Bentley.ICurvePrimitive.GetCurvePrimitiveType (p); }
    /// <summary>
    /// Gives the native point vector of a line string primitive, as the native query returns it.
    /// </summary>
    internal static Bentley.Bstdcxx.DPoint3dVector* GetLineStringCP (Bentley.ICurvePrimitive* p) { return Bentley.ICurvePrimitive.GetLineStringCP (p); }

    /// <summary>No curve of the native core here is an interpolation curve.</summary>
    internal static Bentley.MSInterpolationCurve* GetInterpolationCurveCP (Bentley.ICurvePrimitive* p) { return null; }
    internal static double FastMaxAbs (Bentley.ICurvePrimitive* p) { return Bentley.ICurvePrimitive.FastMaxAbs (p); }
    internal static bool IsSameStructure (Bentley.ICurvePrimitive* a, Bentley.ICurvePrimitive* b) { return Bentley.ICurvePrimitive.IsSameStructure (a, b); }
    internal static bool IsSameStructureAndGeometry (Bentley.ICurvePrimitive* a, Bentley.ICurvePrimitive* b, double tolerance) { return Bentley.ICurvePrimitive.IsSameStructureAndGeometry (a, b, tolerance); }
    /// <summary>
    /// Returns the native core's count of strokes needed between fractions f0 and f1 of the
    /// primitive under the given facet options.
    /// </summary>
    internal static uint GetStrokeCount (Bentley.ICurvePrimitive* p, Bentley.IFacetOptions* options, double f0, double f1) { return Bentley.ICurvePrimitive.GetStrokeCount (p, options, f0, f1); }

    /// <summary>Conversion of a curve to B-spline form is not done by the native core here.</summary>
    internal static bool GetMSBsplineCurve (Bentley.ICurvePrimitive* p, Bentley.MSBsplineCurve* curve, double f0, double f1) { return false; }
    }
}
