// Stands in for the native geometry core (BentleyGeom) that Bentley.GeometryNET calls into:
// the module-level native entry points of the mixed-mode assembly (facet options, mesh
// construction, release, rounding), under the short names the assembly's Module1 calls them by.
using System;
using Bentley;

/// <summary>
/// Module-level native functions. Bentley.GeometryNET's Module1 derives from this class, so its
/// calls Module1.xyz (...) reach these.
/// </summary>
public unsafe partial class NativeModule
    {
    protected NativeModule () { }

    // ---- release and rounding
    public static void iy (ReleaseMarshaller* marshaller, IRefCounted* target) { ReleaseMarshaller.ScheduleRelease (marshaller, target); }

    public static double Round (double value, Bentley.Rounding.RoundingMode mode, double lowerValue, double upperValue)
        {
        if (value <= lowerValue || value >= upperValue || lowerValue >= upperValue)
            return value;
        if (Bentley.Rounding.RoundingMode.Up == mode)
            return upperValue;
        if (Bentley.Rounding.RoundingMode.Down == mode)
            return lowerValue;
        return value - lowerValue <= upperValue - value ? lowerValue : upperValue;
        }

    // ---- facet options: a getter and a setter per option
    public static IFacetOptions* FacetOptions_New ()
        {
        IFacetOptions* p = NativeHeap.New<IFacetOptions> ();
        abl (p);
        return p;
        }

    public static IFacetOptions* ye (at* source) { return FacetOptions_New (); }
    public static void aae (IFacetOptions* p, double v) { p->chordTolerance = v; }
    public static double aaf (IFacetOptions* p) { return p->chordTolerance; }
    public static void aag (IFacetOptions* p, double v) { p->maxEdgeLength = v; }
    public static double aah (IFacetOptions* p) { return p->maxEdgeLength; }
    public static void aai (IFacetOptions* p, double v) { p->angleTolerance = v; }
    public static double aaj (IFacetOptions* p) { return p->angleTolerance; }
    public static void aak (IFacetOptions* p, int v) { p->maxPerBezier = v; }
    public static int aal (IFacetOptions* p) { return p->maxPerBezier; }
    public static void aam (IFacetOptions* p, int v) { p->maxPerFace = v; }
    public static int aan (IFacetOptions* p) { return p->maxPerFace; }
    public static void aao (IFacetOptions* p, bool v) { p->edgeHiding = v; }
    public static bool aap (IFacetOptions* p) { return p->edgeHiding; }
    public static void aaq (IFacetOptions* p, bool v) { p->normalsRequired = v; }
    public static bool aar (IFacetOptions* p) { return p->normalsRequired; }
    public static void aas (IFacetOptions* p, bool v) { p->paramsRequired = v; }
    public static bool aat (IFacetOptions* p) { return p->paramsRequired; }
    public static void aau (IFacetOptions* p, bool v) { p->vertexColorsRequired = v; }
    public static bool aav (IFacetOptions* p) { return p->vertexColorsRequired; }
    public static void aaw (IFacetOptions* p, int v) { p->silhouetteType = v; }
    public static int aax (IFacetOptions* p) { return p->silhouetteType; }
    public static void aay (IFacetOptions* p, double v) { p->silhouetteToleranceDivisor = v; }
    public static double aaz (IFacetOptions* p) { return p->silhouetteToleranceDivisor; }
    public static void aba (IFacetOptions* p, int v) { p->curvedSurfaceMaxPerFace = v; }
    public static int abb (IFacetOptions* p) { return p->curvedSurfaceMaxPerFace; }
    public static void abc (IFacetOptions* p, bool v) { p->combineFacets = v; }
    public static bool abd (IFacetOptions* p) { return p->combineFacets; }
    public static void abe (IFacetOptions* p, bool v) { p->convexFacetsRequired = v; }
    public static bool abf (IFacetOptions* p) { return p->convexFacetsRequired; }
    public static int abg (IFacetOptions* p) { return p->paramMode; }
    public static void abh (IFacetOptions* p, double v) { p->paramDistanceScale = v; }
    public static double abi (IFacetOptions* p) { return p->paramDistanceScale; }
    public static void abj (IFacetOptions* p, double v) { p->toleranceDistanceScale = v; }
    public static double abk (IFacetOptions* p) { return p->toleranceDistanceScale; }
    public static void FacetOptions_SetColorTablePresent (IFacetOptions* p, bool v) { p->colorTablePresent = v; }
    public static bool FacetOptions_GetColorTablePresent (IFacetOptions* p) { return p->colorTablePresent; }

    /// <summary>Defaults: no tolerances set (0), 3 sides per face, parameters by distance (mode 2).</summary>
    public static void abl (IFacetOptions* p)
        {
        p->chordTolerance = p->maxEdgeLength = p->angleTolerance = 0.0;
        p->maxPerBezier = 0;
        p->maxPerFace = 3;
        p->curvedSurfaceMaxPerFace = 3;
        p->paramMode = 2;
        p->paramDistanceScale = p->toleranceDistanceScale = 1.0;
        p->silhouetteToleranceDivisor = 1.0;
        p->edgeHiding = true;
        p->combineFacets = false;
        p->convexFacetsRequired = true;
        p->normalsRequired = p->paramsRequired = p->vertexColorsRequired = p->colorTablePresent = false;
        }

    public static void abm (IFacetOptions* p) { abl (p); p->angleTolerance = 0.39269908169872414; }

    public static uint abr (IFacetOptions* p, MSBsplineCurve* curve) { return null == curve ? 0u : (uint)Math.Max (curve->@params.numPoles - 1, 0); }

    // ---- mesh headers
    public static PolyfaceHeader* PolyfaceHeader_New () { return NativeHeap.New<PolyfaceHeader> (); }

    // ---- mesh construction: the client mesh collects points and signed one-based indices
    public static IPolyfaceConstruction* PolyfaceConstruction_New (IFacetOptions* options)
        {
        IPolyfaceConstruction* p = NativeHeap.New<IPolyfaceConstruction> ();
        p->client = PolyfaceHeader_New ();
        p->options = null != options ? options : FacetOptions_New ();
        if (null != options)
            NativeHeap.AddRef (options);
        return p;
        }

    static uint FindOrAdd<T> (BVector<T>* v, T value, Func<T, T, bool> same) where T : unmanaged
        {
        for (uint i = 0; i < v->Count; i++)
            if (same (*v->At (i), value))
                return i;
        v->Add (value);
        return v->Count - 1;
        }

    public static uint PolyfaceConstruction_FindOrAddPoint (IPolyfaceConstruction* p, DPoint3d* xyz)
        {
        return FindOrAdd (&p->client->vectors.point.v, *xyz, (a, b) => a.x == b.x && a.y == b.y && a.z == b.z);
        }

    public static uint PolyfaceConstruction_FindOrAddNormal (IPolyfaceConstruction* p, DVec3d* normal)
        {
        DVec3d n = *normal;
        if (p->reverseNewNormals)
            { n.x = -n.x; n.y = -n.y; n.z = -n.z; }
        return FindOrAdd (&p->client->vectors.normal.v, n, (a, b) => a.x == b.x && a.y == b.y && a.z == b.z);
        }

    public static uint PolyfaceConstruction_FindOrAddParam (IPolyfaceConstruction* p, DPoint2d* uv)
        {
        return FindOrAdd (&p->client->vectors.param.v, *uv, (a, b) => a.x == b.x && a.y == b.y);
        }

    public static uint PolyfaceConstruction_FindOrAddDoubleColor (IPolyfaceConstruction* p, RgbFactor* color)
        {
        return FindOrAdd (&p->client->vectors.doubleColor.v, *color, (a, b) => a.red == b.red && a.green == b.green && a.blue == b.blue);
        }

    /// <summary>Appends an index; a terminator (0) closes the facet, reversing it when new facets are reversed.</summary>
    static uint AddIndex (IPolyfaceConstruction* p, BVector<int>* v, int signedOneBased)
        {
        uint position = v->Count;
        if (0 == signedOneBased && p->reverseNewFacetIndexOrder)
            {
            uint first = position;
            while (first > 0 && 0 != *v->At (first - 1))
                first--;
            if (position > first + 1)
                PolyfaceVectorsOps.ReverseFace (v, first, position - 1);
            }
        v->Add (signedOneBased);
        return position;
        }

    static int Signed (uint zeroBased, bool visible) { return visible ? (int)zeroBased + 1 : -((int)zeroBased + 1); }

    static BVector<int>* PointIndex (IPolyfaceConstruction* p) { return &p->client->vectors.pointIndex.v; }
    static BVector<int>* NormalIndex (IPolyfaceConstruction* p) { return &p->client->vectors.normalIndex.v; }
    static BVector<int>* ParamIndex (IPolyfaceConstruction* p) { return &p->client->vectors.paramIndex.v; }
    static BVector<int>* ColorIndex (IPolyfaceConstruction* p) { return &p->client->vectors.colorIndex.v; }

    public static bool afe (IPolyfaceConstruction* p) { return p->reverseNewFacetIndexOrder; }
    public static void afn (IPolyfaceConstruction* p, bool v) { p->reverseNewFacetIndexOrder = v; }
    public static bool aff (IPolyfaceConstruction* p) { return p->reverseNewNormals; }
    public static void afo (IPolyfaceConstruction* p, bool v) { p->reverseNewNormals = v; }
    public static bool afh (IPolyfaceConstruction* p) { return false; }
    public static double afq (IPolyfaceConstruction* p) { return 1.0; }
    public static double afr (IPolyfaceConstruction* p) { return 1.0; }
    public static bool afa (IPolyfaceConstruction* p) { return p->options->normalsRequired; }
    public static bool afb (IPolyfaceConstruction* p) { return p->options->paramsRequired; }
    public static void aec (IPolyfaceConstruction* p) { PolyfaceVectorsOps.ClearAll (&p->client->vectors); p->faceIndex = 0; }
    public static uint ael (IPolyfaceConstruction* p, int signedOneBased) { return AddIndex (p, PointIndex (p), signedOneBased); }
    public static uint aeh (IPolyfaceConstruction* p, uint zeroBased, bool visible) { return AddIndex (p, PointIndex (p), Signed (zeroBased, visible)); }
    public static uint aei (IPolyfaceConstruction* p, uint zeroBased) { return AddIndex (p, NormalIndex (p), (int)zeroBased + 1); }
    public static uint aej (IPolyfaceConstruction* p, uint zeroBased) { return AddIndex (p, ParamIndex (p), (int)zeroBased + 1); }
    public static uint aek (IPolyfaceConstruction* p, uint zeroBased) { return AddIndex (p, ColorIndex (p), (int)zeroBased + 1); }
    public static uint aem (IPolyfaceConstruction* p) { return AddIndex (p, PointIndex (p), 0); }
    public static uint aen (IPolyfaceConstruction* p) { return AddIndex (p, NormalIndex (p), 0); }
    public static uint aeo (IPolyfaceConstruction* p) { return AddIndex (p, ParamIndex (p), 0); }
    public static uint aep (IPolyfaceConstruction* p) { return AddIndex (p, ColorIndex (p), 0); }

    /// <summary>The client mesh (a wrapper takes its own reference).</summary>
    public static PolyfaceHeader* aeq (IPolyfaceConstruction* p) { return p->client; }
    public static IFacetOptions* aer (IPolyfaceConstruction* p) { return p->options; }
    public static uint aeb (IPolyfaceConstruction* p) { return ++p->faceIndex; }

    static uint AddLoop (IPolyfaceConstruction* p, BVector<int>* v, params int[] signedOneBased)
        {
        uint position = v->Count;
        foreach (int index in signedOneBased)
            AddIndex (p, v, index);
        AddIndex (p, v, 0);
        return position;
        }

    // Triangles and quads: the indices of one facet, then its terminator.
    public static uint aes (IPolyfaceConstruction* p, uint i0, bool v0, uint i1, bool v1, uint i2, bool v2) { return AddLoop (p, PointIndex (p), Signed (i0, v0), Signed (i1, v1), Signed (i2, v2)); }
    public static uint aet (IPolyfaceConstruction* p, uint i0, uint i1, uint i2) { return AddLoop (p, NormalIndex (p), (int)i0 + 1, (int)i1 + 1, (int)i2 + 1); }
    public static uint aeu (IPolyfaceConstruction* p, uint i0, uint i1, uint i2) { return AddLoop (p, ParamIndex (p), (int)i0 + 1, (int)i1 + 1, (int)i2 + 1); }
    public static uint aev (IPolyfaceConstruction* p, uint i0, uint i1, uint i2) { return AddLoop (p, ColorIndex (p), (int)i0 + 1, (int)i1 + 1, (int)i2 + 1); }
    public static uint aew (IPolyfaceConstruction* p, uint i0, bool v0, uint i1, bool v1, uint i2, bool v2, uint i3, bool v3) { return AddLoop (p, PointIndex (p), Signed (i0, v0), Signed (i1, v1), Signed (i2, v2), Signed (i3, v3)); }
    public static uint aex (IPolyfaceConstruction* p, uint i0, uint i1, uint i2, uint i3) { return AddLoop (p, NormalIndex (p), (int)i0 + 1, (int)i1 + 1, (int)i2 + 1, (int)i3 + 1); }
    public static uint aey (IPolyfaceConstruction* p, uint i0, uint i1, uint i2, uint i3) { return AddLoop (p, ParamIndex (p), (int)i0 + 1, (int)i1 + 1, (int)i2 + 1, (int)i3 + 1); }
    public static uint aez (IPolyfaceConstruction* p, uint i0, uint i1, uint i2, uint i3) { return AddLoop (p, ColorIndex (p), (int)i0 + 1, (int)i1 + 1, (int)i2 + 1, (int)i3 + 1); }

    // State stack: each entry packs the two orientation flags.
    static int PackState (IPolyfaceConstruction* p) { return (p->reverseNewFacetIndexOrder ? 1 : 0) | (p->reverseNewNormals ? 2 : 0); }
    public static void afc (IPolyfaceConstruction* p) { p->stateStack.Clear (); afd (p); }
    public static void afd (IPolyfaceConstruction* p) { p->reverseNewFacetIndexOrder = p->reverseNewNormals = false; }
    public static void afl (IPolyfaceConstruction* p, bool initializeCurrentState) { p->stateStack.Add (PackState (p)); if (initializeCurrentState) afd (p); }

    public static bool afm (IPolyfaceConstruction* p)
        {
        if (0 == p->stateStack.Count)
            return false;
        int state = *p->stateStack.At (p->stateStack.Count - 1);
        p->stateStack.RemoveAt (p->stateStack.Count - 1);
        p->reverseNewFacetIndexOrder = 0 != (state & 1);
        p->reverseNewNormals = 0 != (state & 2);
        return true;
        }

    public static void afp (IPolyfaceConstruction* p) { p->reverseNewFacetIndexOrder = !p->reverseNewFacetIndexOrder; p->reverseNewNormals = !p->reverseNewNormals; }

    /// <summary>Adds every facet of source, its points found or added in the client mesh.</summary>
    public static void aft (IPolyfaceConstruction* p, PolyfaceHeader* source)
        {
        if (null == source)
            return;
        BVector<int>* indices = &source->vectors.pointIndex.v;
        for (uint i = 0; i < indices->Count; i++)
            {
            int index = *indices->At (i);
            if (0 == index)
                { aem (p); continue; }
            uint k = PolyfaceConstruction_FindOrAddPoint (p, source->vectors.point.v.At ((uint)(Math.Abs (index) - 1)));
            aeh (p, k, index > 0);
            }
        }

    /// <summary>
    /// This adds nothing to the mesh in the stub, whereas the library facets the B-spline surface
    /// into the mesh under construction.
    /// </summary>
    public static void aft (IPolyfaceConstruction* p, MSBsplineSurface* surface) { }

    /// <summary>A prism over a regular polygon centred on the z axis: one quad per side and optional polygon caps.</summary>
    public static bool agb (IPolyfaceConstruction* p, uint sideCount, double outerRadius, double bottomZ, double topZ, bool bottomCap, bool topCap)
        {
        if (sideCount < 3 || outerRadius <= 0.0)
            return false;
        uint[] bottom = new uint[sideCount], top = new uint[sideCount];
        for (uint i = 0; i < sideCount; i++)
            {
            double theta = 2.0 * Math.PI * i / sideCount;
            DPoint3d xyz = new DPoint3d { x = outerRadius * Math.Cos (theta), y = outerRadius * Math.Sin (theta), z = bottomZ };
            bottom[i] = PolyfaceConstruction_FindOrAddPoint (p, &xyz);
            xyz.z = topZ;
            top[i] = PolyfaceConstruction_FindOrAddPoint (p, &xyz);
            }
        for (uint i = 0; i < sideCount; i++)
            {
            uint j = (i + 1) % sideCount;
            aew (p, bottom[i], true, bottom[j], true, top[j], true, top[i], true);
            }
        if (bottomCap)
            {
            for (uint i = sideCount; i-- > 0;)
                aeh (p, bottom[i], true);
            aem (p);
            }
        if (topCap)
            {
            for (uint i = 0; i < sideCount; i++)
                aeh (p, top[i], true);
            aem (p);
            }
        return true;
        }

    /// <summary>
    /// This always returns false and adds no facets in the stub, whereas the library facets the
    /// solid primitive into the mesh and reports whether that worked.
    /// </summary>
    public static bool agj (IPolyfaceConstruction* p, ISolidPrimitive* primitive) { return false; }
    }
