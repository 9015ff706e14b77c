using System.Collections.Generic;
using Bentley.GeometryNET.Common;
using Bentley.GeometryNET.Internal;

namespace Bentley.GeometryNET
{
public partial class CurveVectorBase
    {
    protected CurveVectorBase ()
        {
        }

    /// <summary>Holds a new reference to native, released through the static marshaller.</summary>
    internal unsafe void RegisterNativePointer (Bentley.CurveVector* native)
        {
        Bentley.NativeHeap.AddRef (native);
        CaptureNativePointer (native);
        }

    /// <summary>Takes over the caller's reference to native.</summary>
    internal unsafe void CaptureNativePointer (Bentley.CurveVector* native)
        {
        ReleaseNative ();
        m_native = native;
        m_marshaller = BSIJNI.ReleaseMarshaller_GetStaticMarshaller ();
        }

    /// <summary>Clone wraps a native copy; Capture wraps the vector itself.</summary>
    internal unsafe void Attach (Bentley.CurveVector* native, CreateAction action)
        {
        if (CreateAction.Clone == action)
            CaptureNativePointer (Bentley.CurveVector.Clone (native));
        else
            RegisterNativePointer (native);
        }

    private unsafe void DestroyNative ()
        {
        ReleaseNative ();
        m_native = null;
        }

    /// <summary>Appends the native primitive of the item (an item with none is not added).</summary>
    public virtual unsafe void Add (CurvePrimitive item)
        {
        Bentley.ICurvePrimitive* nativeItem = null == item ? null : ConvertWrappedTypeToICurvePrimitiveP (item);
        if (null != m_native && null != nativeItem)
            Bentley.CurveVector.Add (m_native, nativeItem);
        System.GC.KeepAlive (item);
        }

    protected static unsafe uint CurveVector_getChildCount (Bentley.CurveVector* native)
        {
        return null == native ? 0u : Bentley.CurveVector.Count (native);
        }

    /// <summary>The child at index as a strongly typed copy.</summary>
    protected static unsafe CurvePrimitive CurveVector_copyChildAt (Bentley.CurveVector* native, uint index)
        {
        return CurvePrimitive.CreateStrongTypeFromNativeICurvePrimitive (Bentley.CurveVector.GetChild (native, index), CreateAction.Clone);
        }

    protected static IPrimitiveCurve CurvePrimitive_getPrimitive (CurvePrimitive curve)
        {
        return curve as IPrimitiveCurve;
        }

    /// <summary>A child curve vector becomes a DgnCurveVector; a curve answers as itself.</summary>
    protected static unsafe IDgnCurveVectorMember DgnShape_getMember (CurvePrimitive curve)
        {
        Bentley.CurveVector* child = null == curve ? null : Bentley.ICurvePrimitive.GetChildCurveVectorCP (curve.m_native);
        if (null != child)
            return new DgnCurveVector (child, CreateAction.Capture);
        return curve as IDgnCurveVectorMember;
        }

    /// <summary>The child curve vector at index as a chain; null when that child is not a curve vector.</summary>
    protected static unsafe ICurveChain CurveVector_getChildAt (Bentley.CurveVector* native, uint index)
        {
        Bentley.ICurvePrimitive* childP = Bentley.CurveVector.GetChild (native, index);
        Bentley.CurveVector* child = null == childP ? null : Bentley.ICurvePrimitive.GetChildCurveVectorCP (childP);
        return null == child ? null : new CurveChain (child, CreateAction.Capture);
        }

    protected static unsafe void CurveVector_setBoundaryType (Bentley.CurveVector* native, CurveVector.BoundaryType boundaryType)
        {
        Bentley.CurveVector.SetBoundaryType (native, (int)boundaryType);
        }

    /// <summary>The single child of a closed loop when it has the given type, else null.</summary>
    internal static unsafe Bentley.ICurvePrimitive* SingleLoopChild (Bentley.CurveVector* native, Bentley.ICurvePrimitive.CurvePrimitiveType type)
        {
        uint boundaryType = CurveVectorNative.ExtensionMethod_boundaryType (native);
        if ((2 != boundaryType && 3 != boundaryType) || 1 != Bentley.CurveVector.Count (native))
            return null;
        Bentley.ICurvePrimitive* child = Bentley.CurveVector.GetChild (native, 0);
        return type == Bentley.ICurvePrimitive.GetCurvePrimitiveType (child) ? child : null;
        }
    }

public partial class CurveVector
    {
    protected CurveVector ()
        {
        }

    public unsafe CurveVector (CurveVector.BoundaryType boundaryType)
        {
        CaptureNativePointer (Bentley.CurveVector.Create ((int)boundaryType));
        }

    internal unsafe CurveVector (Bentley.CurveVector* native)
        {
        RegisterNativePointer (native);
        }

    internal unsafe CurveVector (Bentley.CurveVector* native, CreateAction action)
        {
        Attach (native, action);
        }

    /// <summary>A vector of the given boundary type holding one elliptic arc.</summary>
    public static CurveVector CreateDisk (DEllipse3d ellipse, CurveVector.BoundaryType boundaryType)
        {
        CurveVector vector = new CurveVector (boundaryType);
        vector.Add (CurvePrimitive.CreateArc (ellipse));
        return vector;
        }

    /// <summary>
    /// A vector holding one line string through the points; an Outer or Inner loop is closed
    /// back to its first point when the last point differs.
    /// </summary>
    public static CurveVector CreateLinear (IList<DPoint3d> points, CurveVector.BoundaryType boundaryType, bool forceXYOrientation)
        {
        List<DPoint3d> loop = new List<DPoint3d> (points);
        if ((BoundaryType.Outer == boundaryType || BoundaryType.Inner == boundaryType) && loop.Count > 2 && !loop[0].Equals (loop[loop.Count - 1]))
            loop.Add (loop[0]);
        CurveVector vector = new CurveVector (boundaryType);
        vector.Add (CurvePrimitive.CreateLineString (loop));
        return vector;
        }
    }

/// <summary>Location on a curve: the curve and the fraction along it.</summary>
public class CurveLocationDetail
    {
    private CurvePrimitive m_curve;
    private double m_fraction;

    public CurveLocationDetail (CurvePrimitive curve, double fraction)
        {
        m_curve = curve;
        m_fraction = fraction;
        }

    public CurvePrimitive Curve { get { return m_curve; } }

    public double Fraction { get { return m_fraction; } }
    }

public partial class CurveChain
    {
    public CurveChain ()
        : base (CurveVector.BoundaryType.Open)
        {
        }

    internal unsafe CurveChain (Bentley.CurveVector* native, CreateAction action)
        : base (native, action)
        {
        }

    /// <summary>An open path of curves is a chain.</summary>
    internal static unsafe CurveChain CreateAsCurveChain (Bentley.CurveVector* nativeP, CreateAction action)
        {
        if (null == nativeP || 1 != CurveVectorNative.ExtensionMethod_boundaryType (nativeP))
            return null;
        return new CurveChain (nativeP, action);
        }

    /// <summary>Appends the curve; a curve of another implementation is converted first.</summary>
    public virtual bool AddCurve (IPrimitiveCurve curve)
        {
        CurvePrimitive primitive = curve as CurvePrimitive ?? CommonGeometryToBGNet.IGeometryToCurvePrimitive (curve);
        if (null == primitive)
            return false;
        Add (primitive);
        return true;
        }
    }

public partial class SurfacePatch
    {
    public SurfacePatch ()
        : base (CurveVector.BoundaryType.ParityRegion)
        {
        }

    internal unsafe SurfacePatch (Bentley.CurveVector* native, CreateAction action)
        : base (native, action)
        {
        }

    /// <summary>A parity region whose children are all curve vectors (loops) is a surface patch.</summary>
    internal static unsafe SurfacePatch CreateAsSurfacePatch (Bentley.CurveVector* nativeP, CreateAction action)
        {
        if (null == nativeP || 4 != CurveVectorNative.ExtensionMethod_boundaryType (nativeP) || 0 == Bentley.CurveVector.Count (nativeP))
            return null;
        for (uint i = 0; i < Bentley.CurveVector.Count (nativeP); i++)
            if (null == Bentley.ICurvePrimitive.GetChildCurveVectorCP (Bentley.CurveVector.GetChild (nativeP, i)))
                return null;
        return new SurfacePatch (nativeP, action);
        }

    private bool AddLoop (ICurveChain loop, CurveVector.BoundaryType boundaryType)
        {
        CurveVector vector = CommonGeometryToBGNet.ICurveChainToCurveVector (loop, boundaryType);
        if (null == vector)
            return false;
        Add (CurvePrimitive.CreateChildCurveVectorSwapFromSource (vector));
        return true;
        }

    public virtual bool SetExteriorLoop (ICurveChain exteriorLoop)
        {
        m_exteriorIndex = Count;
        return AddLoop (exteriorLoop, CurveVector.BoundaryType.Outer);
        }

    public virtual bool AddHoleLoop (ICurveChain holeLoop)
        {
        return AddLoop (holeLoop, CurveVector.BoundaryType.Inner);
        }
    }

public partial class DgnCurveVector
    {
    internal unsafe DgnCurveVector (Bentley.CurveVector* native, CreateAction action)
        : base (native, action)
        {
        }

    /// <summary>A curve vector member becomes a child vector; a curve is converted to a primitive.</summary>
    public virtual bool AddMember (IDgnCurveVectorMember member)
        {
        CurveVector vector = member as CurveVector;
        CurvePrimitive primitive = null != vector ? CurvePrimitive.CreateChildCurveVectorSwapFromSource (vector)
                                                  : CommonGeometryToBGNet.IGeometryToCurvePrimitive (member);
        if (null == primitive)
            return false;
        Add (primitive);
        return true;
        }
    }

public partial class CircularDisk
    {
    internal unsafe CircularDisk (Bentley.CurveVector* native, CreateAction action)
        : base (native, action)
        {
        }

    public CircularDisk (IPlacement placement, double radius)
        : base (CurveVector.BoundaryType.Outer)
        {
        DEllipse3d ellipse;
        PlacementZX.ToDEllipse3d (placement, radius, radius, Angle.Zero, Angle.TWOPI, out ellipse);
        Add (CurvePrimitive.CreateArc (ellipse));
        }

    /// <summary>A loop of one full circular arc is a circular disk.</summary>
    internal static unsafe CircularDisk CreateAsCircularDisk (Bentley.CurveVector* nativeP, CreateAction action)
        {
        Bentley.ICurvePrimitive* arc = null == nativeP ? null : SingleLoopChild (nativeP, Bentley.ICurvePrimitive.CurvePrimitiveType.Arc);
        if (null == arc)
            return null;
        DEllipse3d ellipse;
        new CurvePrimitive (arc).TryGetArc (out ellipse);
        return ellipse.IsCircular () && ellipse.SweepAngle.IsFullCircle ? new CircularDisk (nativeP, action) : null;
        }
    }

/// <summary>A loop of one full elliptic arc.</summary>
public class EllipticDisk : CurveVector, IEllipticDisk
    {
    internal unsafe EllipticDisk (Bentley.CurveVector* native, CreateAction action)
        : base (native, action)
        {
        }

    public EllipticDisk (IPlacement placement, double radiusA, double radiusB)
        : base (CurveVector.BoundaryType.Outer)
        {
        DEllipse3d ellipse;
        PlacementZX.ToDEllipse3d (placement, radiusA, radiusB, Angle.Zero, Angle.TWOPI, out ellipse);
        Add (CurvePrimitive.CreateArc (ellipse));
        }

    public virtual void DispatchToDDHandler (AbstractDDHandler handler)
        {
        handler.DDHandle ((IEllipticDisk)this);
        }

    public override IGeometry AsIGeometry { get { return this; } }

    internal static unsafe EllipticDisk CreateAsEllipticDisk (Bentley.CurveVector* nativeP, CreateAction action)
        {
        Bentley.ICurvePrimitive* arc = null == nativeP ? null : SingleLoopChild (nativeP, Bentley.ICurvePrimitive.CurvePrimitiveType.Arc);
        if (null == arc)
            return null;
        DEllipse3d ellipse;
        new CurvePrimitive (arc).TryGetArc (out ellipse);
        return ellipse.SweepAngle.IsFullCircle ? new EllipticDisk (nativeP, action) : null;
        }

    public virtual void GetEllipticDisk (out IPlacement placement, out double radiusA, out double radiusB)
        {
        DEllipse3d ellipse;
        PlacementZX placementZX = null;
        Angle startAngle, sweepAngle;
        CurvePrimitive primitive = GetPrimitive (0);
        if (null == primitive || !primitive.TryGetArc (out ellipse)
            || !PlacementZX.FromDEllipse3d (ellipse, out placementZX, out radiusA, out radiusB, out startAngle, out sweepAngle))
            throw new System.ArgumentException ("EllipticDisk object does not have correct supporting native data");
        placement = placementZX;
        }
    }

/// <summary>A closed loop of one line string; points added for construction become that loop.</summary>
public class Polygon : CurveVector, IPolygon, IPolygonConstruction
    {
    private List<DPoint3d> m_constructionPoints;

    public Polygon ()
        : base (CurveVector.BoundaryType.Outer)
        {
        }

    internal unsafe Polygon (Bentley.CurveVector* native, CreateAction action)
        : base (native, action)
        {
        }

    public virtual void DispatchToDDHandler (AbstractDDHandler handler)
        {
        handler.DDHandle ((IPolygon)this);
        }

    public override IGeometry AsIGeometry { get { return this; } }

    internal static unsafe Polygon CreateAsPolygon (Bentley.CurveVector* nativeP, CreateAction action)
        {
        if (null == nativeP || null == SingleLoopChild (nativeP, Bentley.ICurvePrimitive.CurvePrimitiveType.LineString))
            return null;
        return new Polygon (nativeP, action);
        }

    public virtual IEnumerable<DPoint3d> Points ()
        {
        List<DPoint3d> points = new List<DPoint3d> ();
        CurvePrimitive primitive = GetPrimitive (0);
        if (null != primitive)
            primitive.TryGetLineString (points);
        else if (null != m_constructionPoints)
            points.AddRange (m_constructionPoints);
        return points;
        }

    public virtual int GetPointCount ()
        {
        return new List<DPoint3d> (Points ()).Count;
        }

    // The stored loop repeats its first point at the end (the closure point).
    private List<DPoint3d> LoopWithClosure ()
        {
        List<DPoint3d> points = new List<DPoint3d> (Points ());
        if (points.Count > 0 && !points[0].Equals (points[points.Count - 1]))
            points.Add (points[0]);
        return points;
        }

    public virtual IEnumerable<DPoint3d> PointsWithClosure () { return LoopWithClosure (); }
    public virtual int PointCountWithClosure () { return LoopWithClosure ().Count; }
    public virtual int PointCountNoClosure () { return System.Math.Max (LoopWithClosure ().Count - 1, 0); }
    public virtual int EdgeCount () { return PointCountNoClosure (); }

    public virtual IEnumerable<DPoint3d> PointsNoClosure ()
        {
        List<DPoint3d> points = LoopWithClosure ();
        if (points.Count > 0)
            points.RemoveAt (points.Count - 1);
        return points;
        }

    public virtual IEnumerable<DSegment3d> Edges ()
        {
        List<DPoint3d> points = LoopWithClosure ();
        List<DSegment3d> edges = new List<DSegment3d> ();
        for (int i = 1; i < points.Count; i++)
            edges.Add (new DSegment3d (points[i - 1], points[i]));
        return edges;
        }

    public virtual bool AddPoint (DPoint3d point)
        {
        if (null == m_constructionPoints)
            m_constructionPoints = new List<DPoint3d> ();
        m_constructionPoints.Add (point);
        return true;
        }

    public virtual bool ValidateConstruction ()
        {
        if (null == m_constructionPoints || m_constructionPoints.Count < 3)
            return 0 != Count;
        List<DPoint3d> loop = new List<DPoint3d> (m_constructionPoints);
        if (!loop[0].Equals (loop[loop.Count - 1]))
            loop.Add (loop[0]);
        Clear ();
        Add (CurvePrimitive.CreateLineString (loop));
        m_constructionPoints = null;
        return true;
        }
    }
}
