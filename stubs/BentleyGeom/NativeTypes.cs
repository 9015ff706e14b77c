// Stands in for the native geometry core (BentleyGeom) that Bentley.GeometryNET calls into:
// the layouts of its value types, arrays and reference-counted objects, as the managed wrappers
// read them (a reference count at offset 0, the embedded part at offset 8).
using System.Runtime.InteropServices;

namespace Bentley
    {
    public struct DPoint2d { public double x, y; }
    public struct DPoint3d { public double x, y, z; }
    public struct DVec3d { public double x, y, z; }
    public struct RgbFactor { public double red, green, blue; }
    public struct FloatRgb { public float red, green, blue; }
    public struct DSegment3d { public DPoint3d point0, point1; }
    public struct DPlane3d { public DPoint3d origin; public DVec3d normal; }
    public unsafe struct DMatrix4d { public fixed double coff[16]; }
    public unsafe struct Transform { public fixed double form3d[12]; }
    public struct DEllipse3d { public DPoint3d center; public DVec3d vector0, vector90; public double start, sweep; }
    public unsafe struct WString { public char* chars; }
    public struct at { internal int unused; }
    public struct trimCurve { internal int unused; }
    public struct bsurfBoundary { internal int unused; }

    public static class Rounding
        {
        public enum RoundingMode { Round = 0, Up = 1, Down = 2 }
        }

    public struct BsplineParam { public int order, closed, numPoles, numKnots, numRules; }

    public unsafe struct MSBsplineCurve
        {
        public int type, rational;
        public BsplineParam @params;
        public DPoint3d* poles;
        public double* knots;
        public double* weights;
        }

    /// <summary>Reference count, then the curve itself (offset 8).</summary>
    public unsafe struct RefCountedMSBsplineCurve
        {
        internal IRefCounted rc;
        public int type, rational;
        public BsplineParam @params;
        public DPoint3d* poles;
        public double* knots;
        public double* weights;
        public MSBsplineCurve* GetCountedPointer () { fixed (RefCountedMSBsplineCurve* p = &this) return (MSBsplineCurve*)((byte*)p + 8); }
        }

    public unsafe struct MSBsplineCurvePtr { public RefCountedMSBsplineCurve* ptr; }

    public unsafe struct MSBsplineSurface
        {
        public int type, rational;
        public BsplineParam uParams, vParams;
        public DPoint3d* poles;
        public double* uKnots, vKnots, weights;
        public int holeOrigin;
        }

    public unsafe struct RefCountedMSBsplineSurface
        {
        internal IRefCounted rc;
        public int type, rational;
        public BsplineParam uParams, vParams;
        public DPoint3d* poles;
        public double* uKnots, vKnots, weights;
        public int holeOrigin;
        public MSBsplineSurface* GetCountedPointer () { fixed (RefCountedMSBsplineSurface* p = &this) return (MSBsplineSurface*)((byte*)p + 8); }
        }

    public unsafe struct MSBsplineSurfacePtr { public RefCountedMSBsplineSurface* ptr; }

    public struct MSInterpolationCurve { public int order, numPoints; }

    public unsafe struct RefCountedMSInterpolationCurve
        {
        internal IRefCounted rc;
        public int order, numPoints;
        public MSInterpolationCurve* GetCountedPointer () { fixed (RefCountedMSInterpolationCurve* p = &this) return (MSInterpolationCurve*)((byte*)p + 8); }
        }

    /// <summary>Reference count, then the placement frame (offset 8) and the active fractions (offsets 104, 112).</summary>
    public struct DSpiral2dPlacement
        {
        internal IRefCounted rc;
        public Transform frame;
        public double fractionA, fractionB;
        }

    /// <summary>A curve primitive: its type and the data of that type.</summary>
    public unsafe partial struct ICurvePrimitive
        {
        internal IRefCounted rc;
        internal int type;
        internal int markerBits;
        internal Bstdcxx.DPoint3dVector points;
        internal DEllipse3d arc;
        internal CurveVector* child;
        internal RefCountedMSBsplineCurve* bcurve;

        public enum CurvePrimitiveMarkerBit { None = 0, GapCurve = 0x00010000, AllApplicationBits = 0x0000FFFF }

        public enum CurvePrimitiveType
            {
            Invalid = 0, Line = 1, LineString = 2, Arc = 3, BsplineCurve = 4, InterpolationCurve = 5, AkimaCurve = 6,
            PointString = 7, CurveVector = 8, Spiral = 9, PartialCurve = 10, NotClassified = -1
            }
        }

    public unsafe struct CurvePrimitivePtr { public ICurvePrimitive* ptr; }
    public unsafe struct ICurvePrimitivePtr { public ICurvePrimitive* ptr; }

    /// <summary>Reference count, then the children (offset 8) and the boundary type.</summary>
    public partial struct CurveVector
        {
        internal IRefCounted rc;
        internal Bstdcxx.CurvePrimitivePtrVector children;
        internal int boundaryType;
        }

    public unsafe struct CurveVectorPtr { public CurveVector* ptr; }

    /// <summary>A solid primitive: its type, up to 24 scalars and up to two base curves.</summary>
    public unsafe partial struct ISolidPrimitive
        {
        internal IRefCounted rc;
        internal int type;
        internal bool capped;
        internal fixed double data[24];
        internal Bstdcxx.CurvePrimitivePtrVector curves;
        }

    public struct IFacetOptions
        {
        internal IRefCounted rc;
        internal double chordTolerance, maxEdgeLength, angleTolerance, silhouetteToleranceDivisor, paramDistanceScale, toleranceDistanceScale;
        internal int maxPerBezier, maxPerFace, silhouetteType, curvedSurfaceMaxPerFace, paramMode;
        internal bool edgeHiding, normalsRequired, paramsRequired, vertexColorsRequired, combineFacets, convexFacetsRequired, colorTablePresent;
        }

    /// <summary>Read-only view of mesh data; it has the layout of PolyfaceVectors.</summary>
    public struct PolyfaceQuery { internal int unused; }

    /// <summary>The data and index arrays of a mesh.</summary>
    public struct PolyfaceVectors
        {
        internal bentley_containers.BlockedVectorDPoint3d point;
        internal bentley_containers.BlockedVectorDPoint2d param;
        internal bentley_containers.BlockedVectorDVec3d normal;
        internal bentley_containers.BlockedVectorInt32 pointIndex, paramIndex, normalIndex, colorIndex;
        internal bentley_containers.BlockedVectorUInt32 intColor, colorTable;
        internal bentley_containers.BlockedVectorRgbFactor doubleColor;
        internal bentley_containers.BlockedVectorFloatRgb floatColor;
        internal bentley_containers.BlockedVectorDPoint2d faceSize, paramOrigin;
        internal uint numberPerFace, meshStyle;
        internal bool twoSided;
        }

    /// <summary>Reference count, then the mesh arrays (offset 8).</summary>
    public unsafe struct PolyfaceHeader
        {
        internal IRefCounted rc;
        internal PolyfaceVectors vectors;

        public static PolyfaceHeader* GetPolyfaceHeaderCP (PolyfaceHeader** entry) { return null == entry ? null : *entry; }
        }

    /// <summary>Reference count, then the arrays of the current face (offset 8), its client mesh and read position.</summary>
    public unsafe struct PolyfaceVisitor
        {
        internal IRefCounted rc;
        internal PolyfaceVectors vectors;
        internal PolyfaceHeader* client;
        internal uint numberWrap, readIndex;
        }

    /// <summary>Builds a mesh: the client mesh, its options, the orientation flags and a stack of saved flags.</summary>
    public unsafe struct IPolyfaceConstruction
        {
        internal IRefCounted rc;
        internal PolyfaceHeader* client;
        internal IFacetOptions* options;
        internal bool reverseNewFacetIndexOrder, reverseNewNormals;
        internal uint faceIndex;
        internal BVector<int> stateStack;
        }

    public enum vumergetype { VU_MERGE_FULL = 0, VUUNION_PARITY = 1 }

    public struct BlockedVectorInt
        {
        public BVector<int> v;
        public BlockInfo info;
        public enum IndexAction { None = 0, ForcePositive = 1, ForceNegative = 2, Negate = 3 }
        }

    public struct BlockedVectorUInt32 { public BVector<uint> v; public BlockInfo info; }
    public struct BlockedVectorRgbFactor { public BVector<RgbFactor> v; public BlockInfo info; }
    public struct BlockedVectorFloatRgb { public BVector<FloatRgb> v; public BlockInfo info; }
    public struct BlockedVectorDVec3d { public BVector<DVec3d> v; public BlockInfo info; }
    public struct BlockedVectorDPoint3d { public BVector<DPoint3d> v; public BlockInfo info; }
    public struct BlockedVectorDPoint2d { public BVector<DPoint2d> v; public BlockInfo info; }
    }

namespace Bentley.Bstdcxx
    {
    public struct DoubleVector { public BVector<double> v; }
    public struct UInt32Vector { public BVector<uint> v; }
    public struct Int32Vector { public BVector<int> v; }
    public struct FloatRgbVector { public BVector<FloatRgb> v; }
    public struct RgbFactorVector { public BVector<RgbFactor> v; }
    public struct DVec3dVector { public BVector<DVec3d> v; }
    public struct DPoint2dVector { public BVector<DPoint2d> v; }
    public struct DPoint3dVector { public BVector<DPoint3d> v; }
    public struct CurvePrimitivePtrVector { public BVector<CurvePrimitivePtr> v; }
    }

namespace Bentley.bentley_containers
    {
    // Blocked vectors: the bvector first (so they cast to it), then the blocking description.
    public struct BlockedVectorInt32 { public BVector<int> v; public BlockInfo info; }
    public struct BlockedVectorUInt32 { public BVector<uint> v; public BlockInfo info; }
    public struct BlockedVectorDPoint3d { public BVector<DPoint3d> v; public BlockInfo info; }
    public struct BlockedVectorDPoint2d { public BVector<DPoint2d> v; public BlockInfo info; }
    public struct BlockedVectorDVec3d { public BVector<DVec3d> v; public BlockInfo info; }
    public struct BlockedVectorRgbFactor { public BVector<RgbFactor> v; public BlockInfo info; }
    public struct BlockedVectorFloatRgb { public BVector<FloatRgb> v; public BlockInfo info; }
    }

namespace RefCountedPtr
    {
    public struct IRefCounted { internal long refCount; }
    }
