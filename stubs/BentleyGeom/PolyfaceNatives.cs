// Stands in for the native geometry core (BentleyGeom) that Bentley.GeometryNET calls into:
// mesh (polyface) arrays, their queries and the marshalers the mesh wrappers call.
using System;
using Bentley;
using BC = Bentley.bentley_containers;

public enum IndexActionType { None = 0, ForcePositive = 1, ForceNegative = 2, Negate = 3 }

public enum BentleyStatus { Success = 0, Error = 32768 }

/// <summary>Mesh array operations shared by the marshalers below.</summary>
public static unsafe class PolyfaceVectorsOps
    {
    public static PolyfaceVectors* Vectors (PolyfaceHeader* header) { return null == header ? null : &header->vectors; }

    public static void ClearIndices (PolyfaceVectors* v)
        {
        v->pointIndex.v.Clear (); v->paramIndex.v.Clear (); v->normalIndex.v.Clear (); v->colorIndex.v.Clear ();
        }

    public static void ClearAll (PolyfaceVectors* v)
        {
        ClearIndices (v);
        v->point.v.Clear (); v->param.v.Clear (); v->normal.v.Clear (); v->intColor.v.Clear (); v->colorTable.v.Clear ();
        v->doubleColor.v.Clear (); v->floatColor.v.Clear (); v->faceSize.v.Clear (); v->paramOrigin.v.Clear ();
        }

    /// <summary>Facets: zero-terminated loops when numberPerFace is 0 or 1, else fixed-size blocks (zero pads).</summary>
    public static uint FacetCount (PolyfaceVectors* v)
        {
        uint n = v->pointIndex.v.Count;
        if (v->numberPerFace > 1)
            return n / v->numberPerFace;
        uint count = 0, run = 0;
        for (uint i = 0; i < n; i++)
            {
            if (0 == *v->pointIndex.v.At (i))
                { if (run > 0) count++; run = 0; }
            else
                run++;
            }
        return run > 0 ? count + 1 : count;
        }

    /// <summary>Size of each facet in index order.</summary>
    public static System.Collections.Generic.List<uint> FacetSizes (PolyfaceVectors* v)
        {
        var sizes = new System.Collections.Generic.List<uint> ();
        uint n = v->pointIndex.v.Count, run = 0, block = v->numberPerFace > 1 ? v->numberPerFace : 0;
        for (uint i = 0; i < n; i++)
            {
            int index = *v->pointIndex.v.At (i);
            if (0 != index)
                run++;
            if ((0 == block && 0 == index) || (0 != block && (i + 1) % block == 0))
                { if (run > 0) sizes.Add (run); run = 0; }
            }
        if (run > 0)
            sizes.Add (run);
        return sizes;
        }

    public static void CopyArrays (PolyfaceVectors* source, PolyfaceVectors* dest)
        {
        dest->point.v.CopyFrom (&source->point.v); dest->param.v.CopyFrom (&source->param.v); dest->normal.v.CopyFrom (&source->normal.v);
        dest->pointIndex.v.CopyFrom (&source->pointIndex.v); dest->paramIndex.v.CopyFrom (&source->paramIndex.v);
        dest->normalIndex.v.CopyFrom (&source->normalIndex.v); dest->colorIndex.v.CopyFrom (&source->colorIndex.v);
        dest->intColor.v.CopyFrom (&source->intColor.v); dest->colorTable.v.CopyFrom (&source->colorTable.v);
        dest->doubleColor.v.CopyFrom (&source->doubleColor.v); dest->floatColor.v.CopyFrom (&source->floatColor.v);
        dest->numberPerFace = source->numberPerFace; dest->twoSided = source->twoSided; dest->meshStyle = source->meshStyle;
        }

    public static double LargestCoordinate (PolyfaceVectors* v)
        {
        double a = 0.0;
        for (uint i = 0; i < v->point.v.Count; i++)
            {
            DPoint3d* p = v->point.v.At (i);
            a = Math.Max (a, Math.Max (Math.Abs (p->x), Math.Max (Math.Abs (p->y), Math.Abs (p->z))));
            }
        return a;
        }

    /// <summary>Ends the open facet of each index array that has indices.</summary>
    public static void Terminate (PolyfaceVectors* p)
        {
        BVector<int>*[] all = { &p->pointIndex.v, &p->normalIndex.v, &p->paramIndex.v, &p->colorIndex.v };
        foreach (BVector<int>* v in all)
            if (v->Count > 0 && 0 != *v->At (v->Count - 1))
                v->Add (0);
        }

    static void Activate (BlockInfo* dest, bool active) { dest->Active = active; }

    public static void ActivateLike (PolyfaceVectors* dest, PolyfaceVectors* source)
        {
        Activate (&dest->point.info, true); Activate (&dest->pointIndex.info, true);
        bool normals = null != source && source->normal.v.Count > 0, parameters = null != source && source->param.v.Count > 0;
        Activate (&dest->normal.info, normals); Activate (&dest->normalIndex.info, normals);
        Activate (&dest->param.info, parameters); Activate (&dest->paramIndex.info, parameters);
        }

    public static void ReverseFace (BVector<int>* indices, uint first, uint last)
        {
        for (; first < last; first++, last--)
            {
            int a = *indices->At (first);
            *indices->At (first) = *indices->At (last);
            *indices->At (last) = a;
            }
        }
    }

/// <summary>The data and index arrays of a mesh header, as the wrapper's collections read them.</summary>
public static unsafe class NORLANIAPolyfaceVectorsMarshaler
    {
    public static NorlaniaCoreGeomBlockedVectorDPoint3dCP GetPointOfPolyface (PolyfaceHeader* h) { return new NorlaniaCoreGeomBlockedVectorDPoint3dCP (&h->vectors.point); }
    public static NorlaniaCoreGeomBlockedVectorDPoint2dCP GetParamOfPolyface (PolyfaceHeader* h) { return new NorlaniaCoreGeomBlockedVectorDPoint2dCP (&h->vectors.param); }
    public static NorlaniaCoreGeomBlockedVectorDVector3dCP GetNormalOfPolyface (PolyfaceHeader* h) { return new NorlaniaCoreGeomBlockedVectorDVector3dCP (&h->vectors.normal); }
    public static BC.BlockedVectorInt32* GetPointIndexOfPolyface (PolyfaceHeader* h) { return &h->vectors.pointIndex; }
    public static BC.BlockedVectorInt32* GetNormalIndexOfPolyface (PolyfaceHeader* h) { return &h->vectors.normalIndex; }
    public static BC.BlockedVectorInt32* GetParamIndexOfPolyface (PolyfaceHeader* h) { return &h->vectors.paramIndex; }
    public static BC.BlockedVectorInt32* GetColorIndexOfPolyface (PolyfaceHeader* h) { return &h->vectors.colorIndex; }
    public static NorlaniaCoreGeomBlockedVectorintP GetIntColorOfPolyface (PolyfaceHeader* h) { return new NorlaniaCoreGeomBlockedVectorintP (&h->vectors.intColor); }
    public static NorlaniaCoreGeomBlockedVectorintP GetColorTbl (PolyfaceHeader* h) { return new NorlaniaCoreGeomBlockedVectorintP (&h->vectors.colorTable); }
    public static NorlaniaCoreGeomBlockedVectorRgbFactorCP GetDblColorOfPolyface (PolyfaceHeader* h) { return new NorlaniaCoreGeomBlockedVectorRgbFactorCP (&h->vectors.doubleColor); }
    public static NorlaniaCoreGeomBlockedVectorFloatRgbCP GetFloatColorOfPolyface (PolyfaceHeader* h) { return new NorlaniaCoreGeomBlockedVectorFloatRgbCP (&h->vectors.floatColor); }
    }

/// <summary>The arrays of the visitor's current face.</summary>
public static unsafe class NORLANIAPolyfaceVisitorMarshaler
    {
    public static NorlaniaCoreGeomBlockedVectorDPoint3dCP GetPointOfPolyface (PolyfaceVisitor* v) { return new NorlaniaCoreGeomBlockedVectorDPoint3dCP (&v->vectors.point); }
    public static NorlaniaCoreGeomBlockedVectorDPoint2dCP GetParamOfPolyface (PolyfaceVisitor* v) { return new NorlaniaCoreGeomBlockedVectorDPoint2dCP (&v->vectors.param); }
    public static NorlaniaCoreGeomBlockedVectorDVector3dCP GetNormalOfPolyface (PolyfaceVisitor* v) { return new NorlaniaCoreGeomBlockedVectorDVector3dCP (&v->vectors.normal); }
    public static NorlaniaCoreGeomBlockedVectorintP GetIntColor (PolyfaceVisitor* v) { return new NorlaniaCoreGeomBlockedVectorintP (&v->vectors.intColor); }
    public static NorlaniaCoreGeomBlockedVectorintP GetColorTbl (PolyfaceVisitor* v) { return new NorlaniaCoreGeomBlockedVectorintP (&v->vectors.colorTable); }
    public static NorlaniaCoreGeomBlockedVectorRgbFactorCP GetDoubleColorOfPolyface (PolyfaceVisitor* v) { return new NorlaniaCoreGeomBlockedVectorRgbFactorCP (&v->vectors.doubleColor); }
    public static NorlaniaCoreGeomBlockedVectorFloatRgbCP GetFloatColorOfPolyface (PolyfaceVisitor* v) { return new NorlaniaCoreGeomBlockedVectorFloatRgbCP (&v->vectors.floatColor); }

    public static PolyfaceVisitor* GetPolyfaceVisitorP (RefCountedPtr.IRefCounted* p) { return (PolyfaceVisitor*)p; }

    public static void Release (ReleaseMarshaller* marshaller, PolyfaceVisitor* v)
        {
        if (1 == v->rc.refCount)
            NativeHeap.Release (v->client);
        NativeHeap.Release (v);
        }
    }

public static unsafe class NORLANIAPolyfaceHeaderMarshaler
    {
    public static void Release (ReleaseMarshaller* marshaller, PolyfaceHeader* h) { NativeHeap.Release (h); }
    }

public static unsafe class NativeFunctions
    {
    public static PolyfaceQuery* GetNorlaniaPolyfaceQueryFromPolyfaceHeader (PolyfaceHeader* h) { return (PolyfaceQuery*)PolyfaceVectorsOps.Vectors (h); }
    }

/// <summary>Queries and edits of a mesh: a header, or its arrays (PolyfaceVectors/PolyfaceQuery at offset 8).</summary>
public static unsafe class PolyfaceVectorsMarshaler
    {
    static PolyfaceVectors* V (PolyfaceQuery* q) { return (PolyfaceVectors*)q; }

    public static void ClearAllIndexVectors (PolyfaceHeader* h) { PolyfaceVectorsOps.ClearIndices (&h->vectors); }
    public static void ClearAllVectors (PolyfaceHeader* h) { PolyfaceVectorsOps.ClearAll (&h->vectors); }

    public static void TerminateAllActiveIndexVectors (PolyfaceHeader* h) { PolyfaceVectorsOps.Terminate (&h->vectors); }

    public static void ActivateVectorsForIndexing (PolyfaceHeader* h, PolyfaceQuery* source) { PolyfaceVectorsOps.ActivateLike (&h->vectors, V (source)); }
    public static void ActivateVectorsForPolylineIndexing (PolyfaceHeader* h, PolyfaceQuery* source) { PolyfaceVectorsOps.ActivateLike (&h->vectors, V (source)); }
    public static void CopyAllActiveFlagsFrom (PolyfaceVectors* dest, PolyfaceQuery* source) { PolyfaceVectorsOps.ActivateLike (dest, V (source)); }

    public static uint NumberPerFace (PolyfaceQuery* q) { return V (q)->numberPerFace; }
    public static void SetNumberPerFace (PolyfaceVectors* v, uint value) { v->numberPerFace = value; }
    public static bool TwoSided (PolyfaceQuery* q) { return V (q)->twoSided; }
    public static void SetTwoSided (PolyfaceVectors* v, bool value) { v->twoSided = value; }

    /// <summary>Closed when every edge (by point index pair) is used once in each direction.</summary>
    public static bool IsClosedByEdgePairing (PolyfaceQuery* q)
        {
        PolyfaceVectors* v = V (q);
        var edges = new System.Collections.Generic.Dictionary<long, int> ();
        uint position = 0;
        foreach (uint size in PolyfaceVectorsOps.FacetSizes (v))
            {
            while (0 == *v->pointIndex.v.At (position)) position++;
            for (uint k = 0; k < size; k++)
                {
                long a = Math.Abs (*v->pointIndex.v.At (position + k)), b = Math.Abs (*v->pointIndex.v.At (position + (k + 1) % size));
                edges[a * 0x100000000L + b] = edges.TryGetValue (a * 0x100000000L + b, out int n) ? n + 1 : 1;
                }
            position += size;
            }
        foreach (var edge in edges)
            if (!edges.TryGetValue ((edge.Key % 0x100000000L) * 0x100000000L + edge.Key / 0x100000000L, out int mate) || mate != edge.Value)
                return false;
        return edges.Count > 0;
        }

    public static bool HasFacets (PolyfaceQuery* q) { return PolyfaceVectorsOps.FacetCount (V (q)) > 0; }

    public static bool IsTriangulated (PolyfaceQuery* q)
        {
        var sizes = PolyfaceVectorsOps.FacetSizes (V (q));
        return sizes.Count > 0 && sizes.TrueForAll (s => 3 == s);
        }

    public static bool HasConvexFacets (PolyfaceQuery* q) { return IsTriangulated (q); }

    public static void ReverseIndicesOneFace (PolyfaceQuery* q, uint first, uint last, IndexActionType normalAction)
        {
        PolyfaceVectorsOps.ReverseFace (&V (q)->pointIndex.v, first, last);
        }

    public static bool ReverseIndicesAllFaces (PolyfaceQuery* q, bool negateNormals, bool flipMarked, bool flipUnmarked, IndexActionType normalAction)
        {
        PolyfaceVectors* v = V (q);
        uint position = 0;
        foreach (uint size in PolyfaceVectorsOps.FacetSizes (v))
            {
            while (0 == *v->pointIndex.v.At (position)) position++;
            PolyfaceVectorsOps.ReverseFace (&v->pointIndex.v, position, position + size - 1);
            position += size;
            }
        return true;
        }

    public static uint FacetCount (PolyfaceQuery* q) { return PolyfaceVectorsOps.FacetCount (V (q)); }
    public static double LargestCoordinate (PolyfaceQuery* q) { return PolyfaceVectorsOps.LargestCoordinate (V (q)); }
    public static uint GetMeshStyle (PolyfaceQuery* q) { return V (q)->meshStyle; }
    public static void SetMeshStyle (PolyfaceVectors* v, uint style) { v->meshStyle = style; }
    public static void CopyTo (PolyfaceHeader* source, PolyfaceHeader* dest) { PolyfaceVectorsOps.CopyArrays (&source->vectors, &dest->vectors); }
    public static BentleyStatus Triangulate (PolyfaceHeader* h) { return IsTriangulated ((PolyfaceQuery*)&h->vectors) ? BentleyStatus.Success : BentleyStatus.Error; }
    public static void CopyFrom (PolyfaceHeader* dest, PolyfaceQuery* source) { if (null != source) PolyfaceVectorsOps.CopyArrays (V (source), &dest->vectors); }
    public static double TightTolerance (PolyfaceQuery* q) { return 1.0e-12 * (1.0 + PolyfaceVectorsOps.LargestCoordinate (V (q))); }
    public static double MediumTolerance (PolyfaceQuery* q) { return 1.0e-8 * (1.0 + PolyfaceVectorsOps.LargestCoordinate (V (q))); }
    public static void Compress (PolyfaceHeader* h) { }
    }

/// <summary>Walks the facets of the visitor's client mesh, loading each into the visitor's arrays.</summary>
public static unsafe class PolyfaceVisitorMarshaler
    {
    public static uint NumberWrap (PolyfaceVisitor* v) { return v->numberWrap; }
    public static void SetNumberWrap (PolyfaceVisitor* v, uint value) { v->numberWrap = value; }
    public static void Reset (PolyfaceVisitor* v) { v->readIndex = 0; PolyfaceVectorsOps.ClearAll (&v->vectors); }

    public static bool AdvanceToNextFace (PolyfaceVisitor* v)
        {
        PolyfaceVectorsOps.ClearAll (&v->vectors);
        if (null == v->client)
            return false;
        BVector<int>* indices = &v->client->vectors.pointIndex.v;
        while (v->readIndex < indices->Count && 0 == *indices->At (v->readIndex))
            v->readIndex++;
        if (v->readIndex >= indices->Count)
            return false;
        uint start = v->readIndex;
        while (v->readIndex < indices->Count && 0 != *indices->At (v->readIndex))
            {
            int index = *indices->At (v->readIndex++);
            v->vectors.pointIndex.v.Add (index);
            v->vectors.point.v.Add (*v->client->vectors.point.v.At ((uint)(Math.Abs (index) - 1)));
            }
        for (uint k = 0; k < v->numberWrap && k < v->readIndex - start; k++)
            v->vectors.point.v.Add (*v->vectors.point.v.At (k));
        return true;
        }

    public static uint NumberEdgesThisFace (PolyfaceVisitor* v) { return v->vectors.pointIndex.v.Count; }
    public static void CompressClosePoints (PolyfaceVisitor* v, double tolerance) { }
    }

/// <summary>Entry points on a stand-alone PolyfaceVectors (the query view has the same address).</summary>
public static unsafe class BGRANATIVE
    {
    static PolyfaceVectors* V (PolyfaceQuery* q) { return (PolyfaceVectors*)q; }

    public static void BGRA_COPYTO (PolyfaceVectors* source, PolyfaceVectors* dest) { PolyfaceVectorsOps.CopyArrays (source, dest); }
    public static BC.BlockedVectorDPoint3d* BGRA_GET_LXYZ (PolyfaceVectors* v) { return &v->point; }
    public static BC.BlockedVectorDPoint2d* BGRA_GET_LPARAM (PolyfaceVectors* v) { return &v->param; }
    public static BC.BlockedVectorDVec3d* BGRA_GET_LNORM (PolyfaceVectors* v) { return &v->normal; }
    public static BC.BlockedVectorDPoint2d* BGRA_GET_LFSIZE (PolyfaceVectors* v) { return &v->faceSize; }
    public static BC.BlockedVectorDPoint2d* BGRA_GET_LPORIGIN (PolyfaceVectors* v) { return &v->paramOrigin; }
    public static BC.BlockedVectorInt32* BGRA_GET_IPOINT (PolyfaceVectors* v) { return &v->pointIndex; }
    public static BC.BlockedVectorInt32* BGRA_GET_INORM (PolyfaceVectors* v) { return &v->normalIndex; }
    public static BC.BlockedVectorInt32* BGRA_GET_IPARAM (PolyfaceVectors* v) { return &v->paramIndex; }
    public static BC.BlockedVectorInt32* BGRA_GET_IFCOL (PolyfaceVectors* v) { return &v->colorIndex; }
    public static BC.BlockedVectorUInt32* BGRA_GET_LINTCOLOR (PolyfaceVectors* v) { return &v->intColor; }
    public static BC.BlockedVectorUInt32* BGRA_GET_LCOLORTABLE (PolyfaceVectors* v) { return &v->colorTable; }
    public static BC.BlockedVectorRgbFactor* BGRA_GET_DOUBLECOLOR (PolyfaceVectors* v) { return &v->doubleColor; }
    public static BC.BlockedVectorFloatRgb* BGRA_GET_FLOATRGB (PolyfaceVectors* v) { return &v->floatColor; }
    public static void BGRA_CLEAR_ALLOWEDINDEX (PolyfaceVectors* v) { PolyfaceVectorsOps.ClearIndices (v); }
    public static void BGRA_CLEAR_ALLVECTORS (PolyfaceVectors* v) { PolyfaceVectorsOps.ClearAll (v); }
    public static void BGRA_TERMINATECURRENTINDICES (PolyfaceVectors* v) { PolyfaceVectorsOps.Terminate (v); }
    public static void BGRA_ACTIVATEFORINDEXING (PolyfaceVectors* v, PolyfaceQuery* source) { PolyfaceVectorsOps.ActivateLike (v, V (source)); }
    public static void BGRA_ACTIVATEFORLINEINDEXING (PolyfaceVectors* v, PolyfaceQuery* source) { PolyfaceVectorsOps.ActivateLike (v, V (source)); }
    public static void BGRA_COPYALL_ACTIVEVECTORFLAGS (PolyfaceVectors* v, PolyfaceVectors* source) { PolyfaceVectorsOps.ActivateLike (v, source); }
    public static uint BGRA_GET_NUMBERPERFACE (PolyfaceQuery* q) { return V (q)->numberPerFace; }
    public static void BGRA_SET_NUMBERPERFACE (PolyfaceQuery* q, uint value) { V (q)->numberPerFace = value; }
    public static bool BGRA_GET_TWOSIDED (PolyfaceQuery* q) { return V (q)->twoSided; }
    public static void BGRA_SET_TWOSIDED (PolyfaceQuery* q, bool value) { V (q)->twoSided = value; }
    public static bool BGRA_IS_CLOSED (PolyfaceQuery* q) { return PolyfaceVectorsMarshaler.IsClosedByEdgePairing (q); }
    public static bool BGRA_HAS_FACETS (PolyfaceQuery* q) { return PolyfaceVectorsMarshaler.HasFacets (q); }
    public static bool BGRA_IS_TRIANGULATED (PolyfaceQuery* q) { return PolyfaceVectorsMarshaler.IsTriangulated (q); }
    public static bool BGRA_HAS_CONVEX_FACETS (PolyfaceQuery* q) { return PolyfaceVectorsMarshaler.HasConvexFacets (q); }
    public static void BGRA_REVERSEINDICES_ONE_FACE (PolyfaceQuery* q, uint first, uint last, BlockedVectorInt.IndexAction action) { PolyfaceVectorsOps.ReverseFace (&V (q)->pointIndex.v, first, last); }
    public static bool BGRA_REVERSEINDICES_ALL_FACES (PolyfaceQuery* q, bool negateNormals, bool flipMarked, bool flipUnmarked, BlockedVectorInt.IndexAction action) { return PolyfaceVectorsMarshaler.ReverseIndicesAllFaces (q, negateNormals, flipMarked, flipUnmarked, (IndexActionType)action); }
    public static ulong BGRA_FACET_COUNT (PolyfaceQuery* q) { return PolyfaceVectorsOps.FacetCount (V (q)); }
    public static double BGRA_LARGEST_COORDINATE (PolyfaceQuery* q) { return PolyfaceVectorsOps.LargestCoordinate (V (q)); }
    }
