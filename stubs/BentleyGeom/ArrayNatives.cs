// Stands in for the native geometry core (BentleyGeom) that Bentley.GeometryNET calls into:
// the array typedefs the wrappers cast to, and the count/element accessors of the native arrays.
using System;
using Bentley;
using BC = Bentley.bentley_containers;

/// <summary>Count and element pointer of the native arrays that the managed collections view.</summary>
public static unsafe class NativeArrays
    {
    public static uint norlaniaIntArray_getCount (BC.BlockedVectorInt32* a) { return a->v.Count; }
    public static int* norlaniaIntArray_getCP (BC.BlockedVectorInt32* a, uint i) { return a->v.At (i); }
    public static uint norlaniaUint32Array_getCount (BC.BlockedVectorUInt32* a) { return a->v.Count; }
    public static uint* norlaniaUint32Array_getCP (BC.BlockedVectorUInt32* a, uint i) { return a->v.At (i); }
    public static uint norlaniaDPoint3dArray_getCount (BC.BlockedVectorDPoint3d* a) { return a->v.Count; }
    public static DPoint3d* norlaniaDPoint3dArray_getCP (BC.BlockedVectorDPoint3d* a, uint i) { return a->v.At (i); }
    public static uint norlaniaDPoint2dArray_getCount (BC.BlockedVectorDPoint2d* a) { return a->v.Count; }
    public static DPoint2d* norlaniaDPoint2dArray_getCP (BC.BlockedVectorDPoint2d* a, uint i) { return a->v.At (i); }
    public static uint norlaniaDVector3dArray_getCount (BC.BlockedVectorDVec3d* a) { return a->v.Count; }
    public static DVec3d* norlaniaDVector3dArray_getCP (BC.BlockedVectorDVec3d* a, uint i) { return a->v.At (i); }
    public static uint norlaniaRgbFactorArray_getCount (BC.BlockedVectorRgbFactor* a) { return a->v.Count; }
    public static RgbFactor* norlaniaRgbFactorArray_getCP (BC.BlockedVectorRgbFactor* a, uint i) { return a->v.At (i); }
    public static uint norlaniaFloatRgbArray_getCount (BC.BlockedVectorFloatRgb* a) { return a->v.Count; }
    public static FloatRgb* norlaniaFloatRgbArray_getCP (BC.BlockedVectorFloatRgb* a, uint i) { return a->v.At (i); }
    }

// Pointers to a blocked vector that the wrappers pass both as the blocked vector and as its bvector.
public unsafe struct NorlaniaCoreGeomBlockedVectorDPoint3dCP
    {
    readonly BC.BlockedVectorDPoint3d* p;
    public NorlaniaCoreGeomBlockedVectorDPoint3dCP (BC.BlockedVectorDPoint3d* p) { this.p = p; }
    public static implicit operator BC.BlockedVectorDPoint3d* (NorlaniaCoreGeomBlockedVectorDPoint3dCP a) { return a.p; }
    public static implicit operator Bentley.Bstdcxx.DPoint3dVector* (NorlaniaCoreGeomBlockedVectorDPoint3dCP a) { return (Bentley.Bstdcxx.DPoint3dVector*)a.p; }
    }

public unsafe struct NorlaniaCoreGeomBlockedVectorDPoint2dCP
    {
    readonly BC.BlockedVectorDPoint2d* p;
    public NorlaniaCoreGeomBlockedVectorDPoint2dCP (BC.BlockedVectorDPoint2d* p) { this.p = p; }
    public static implicit operator BC.BlockedVectorDPoint2d* (NorlaniaCoreGeomBlockedVectorDPoint2dCP a) { return a.p; }
    public static implicit operator Bentley.Bstdcxx.DPoint2dVector* (NorlaniaCoreGeomBlockedVectorDPoint2dCP a) { return (Bentley.Bstdcxx.DPoint2dVector*)a.p; }
    }

public unsafe struct NorlaniaCoreGeomBlockedVectorDVector3dCP
    {
    readonly BC.BlockedVectorDVec3d* p;
    public NorlaniaCoreGeomBlockedVectorDVector3dCP (BC.BlockedVectorDVec3d* p) { this.p = p; }
    public static implicit operator BC.BlockedVectorDVec3d* (NorlaniaCoreGeomBlockedVectorDVector3dCP a) { return a.p; }
    public static implicit operator Bentley.Bstdcxx.DVec3dVector* (NorlaniaCoreGeomBlockedVectorDVector3dCP a) { return (Bentley.Bstdcxx.DVec3dVector*)a.p; }
    }

public unsafe struct NorlaniaCoreGeomBlockedVectorintP
    {
    readonly BC.BlockedVectorUInt32* p;
    public NorlaniaCoreGeomBlockedVectorintP (BC.BlockedVectorUInt32* p) { this.p = p; }
    public static implicit operator BC.BlockedVectorUInt32* (NorlaniaCoreGeomBlockedVectorintP a) { return a.p; }
    public static implicit operator Bentley.Bstdcxx.UInt32Vector* (NorlaniaCoreGeomBlockedVectorintP a) { return (Bentley.Bstdcxx.UInt32Vector*)a.p; }
    }

public unsafe struct NorlaniaCoreGeomBlockedVectorRgbFactorCP
    {
    readonly BC.BlockedVectorRgbFactor* p;
    public NorlaniaCoreGeomBlockedVectorRgbFactorCP (BC.BlockedVectorRgbFactor* p) { this.p = p; }
    public static implicit operator BC.BlockedVectorRgbFactor* (NorlaniaCoreGeomBlockedVectorRgbFactorCP a) { return a.p; }
    public static implicit operator Bentley.Bstdcxx.RgbFactorVector* (NorlaniaCoreGeomBlockedVectorRgbFactorCP a) { return (Bentley.Bstdcxx.RgbFactorVector*)a.p; }
    }

public unsafe struct NorlaniaCoreGeomBlockedVectorFloatRgbCP
    {
    readonly BC.BlockedVectorFloatRgb* p;
    public NorlaniaCoreGeomBlockedVectorFloatRgbCP (BC.BlockedVectorFloatRgb* p) { this.p = p; }
    public static implicit operator BC.BlockedVectorFloatRgb* (NorlaniaCoreGeomBlockedVectorFloatRgbCP a) { return a.p; }
    public static implicit operator Bentley.Bstdcxx.FloatRgbVector* (NorlaniaCoreGeomBlockedVectorFloatRgbCP a) { return (Bentley.Bstdcxx.FloatRgbVector*)a.p; }
    }

/// <summary>Reference to a native array of mesh pointers.</summary>
public unsafe struct NorlaniaCoreGeomBlockedVectorNORLANIAPolyfaceHeaderPtrCR
    {
    internal BVector<IntPtr>* v;
    }

namespace BentleyApi.Dgn
    {
    public static unsafe class NorlaniaCoreGeomBlockedVectorNORLANIAPolyfaceHeaderP
        {
        public static uint Size (NorlaniaCoreGeomBlockedVectorNORLANIAPolyfaceHeaderPtrCR source) { return null == source.v ? 0 : source.v->Count; }
        public static PolyfaceHeader** GetCPtr (NorlaniaCoreGeomBlockedVectorNORLANIAPolyfaceHeaderPtrCR source, uint i) { return (PolyfaceHeader**)source.v->At (i); }
        }
    }
