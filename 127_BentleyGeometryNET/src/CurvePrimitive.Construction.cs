using System.Collections.Generic;
using Bentley.GeometryNET.Internal;

namespace Bentley.GeometryNET
{
public partial class CurvePrimitive
    {
    protected CurvePrimitive ()
        {
        }

    /// <summary>Wraps an existing native primitive, holding a reference to it.</summary>
    internal unsafe CurvePrimitive (Bentley.ICurvePrimitive* native)
        {
        RegisterNativePointer (native);
        }

    ~CurvePrimitive ()
        {
        Dispose (false);
        }

    /// <summary>Holds a new reference to native, released through the static marshaller.</summary>
    internal unsafe void RegisterNativePointer (Bentley.ICurvePrimitive* native)
        {
        Bentley.NativeHeap.AddRef (native);
        CaptureNativePointer (native);
        }

    /// <summary>Takes over the caller's reference to native.</summary>
    internal unsafe void CaptureNativePointer (Bentley.ICurvePrimitive* native)
        {
        InvokeRelease ();
        m_native = native;
        m_marshaller = BSIJNI.ReleaseMarshaller_GetStaticMarshaller ();
        }

    private unsafe void DisposeNative ()
        {
        InvokeRelease ();
        m_native = null;
        }

    /// <summary>
    /// The managed type that matches the native primitive: Clone wraps a native copy, Capture
    /// wraps the primitive itself. An arc with equal perpendicular vectors is a CircularArc.
    /// </summary>
    internal static unsafe CurvePrimitive CreateStrongTypeFromNativeICurvePrimitive (Bentley.ICurvePrimitive* nativeP, CreateAction action)
        {
        if (null == nativeP)
            return null;
        CurvePrimitive result;
        switch (Bentley.ICurvePrimitive.GetCurvePrimitiveType (nativeP))
            {
            case Bentley.ICurvePrimitive.CurvePrimitiveType.Line:
                result = new LineSegment ();
                break;
            case Bentley.ICurvePrimitive.CurvePrimitiveType.LineString:
                result = new LineString ();
                break;
            case Bentley.ICurvePrimitive.CurvePrimitiveType.BsplineCurve:
                result = new BsplineCurve ();
                break;
            case Bentley.ICurvePrimitive.CurvePrimitiveType.Arc:
                Bentley.DEllipse3d e;
                Bentley.ICurvePrimitive.TryGetArc (nativeP, &e);
                double uu = e.vector0.x * e.vector0.x + e.vector0.y * e.vector0.y + e.vector0.z * e.vector0.z;
                double vv = e.vector90.x * e.vector90.x + e.vector90.y * e.vector90.y + e.vector90.z * e.vector90.z;
                double uv = e.vector0.x * e.vector90.x + e.vector0.y * e.vector90.y + e.vector0.z * e.vector90.z;
                if (System.Math.Abs (uu - vv) <= 1.0e-12 * (uu + vv) && System.Math.Abs (uv) <= 1.0e-12 * (uu + vv))
                    result = new CircularArc ();
                else
                    result = new EllipticArc ();
                break;
            default:
                result = new CurvePrimitive ();
                break;
            }
        if (CreateAction.Clone == action)
            result.CaptureNativePointer (Bentley.ICurvePrimitive.Clone (nativeP));
        else
            result.RegisterNativePointer (nativeP);
        return result;
        }

    /// <summary>The strongly typed wrapper of a new native primitive, which it takes over.</summary>
    private static unsafe CurvePrimitive FromNew (Bentley.ICurvePrimitive* nativeP)
        {
        CurvePrimitive result = CreateStrongTypeFromNativeICurvePrimitive (nativeP, CreateAction.Capture);
        Bentley.NativeHeap.Release (nativeP);
        return result;
        }

    internal static unsafe Bentley.DEllipse3d ToNative (DEllipse3d ellipse)
        {
        Bentley.DEllipse3d e;
        e.center = new Bentley.DPoint3d { x = ellipse.Center.X, y = ellipse.Center.Y, z = ellipse.Center.Z };
        e.vector0 = new Bentley.DVec3d { x = ellipse.Vector0.X, y = ellipse.Vector0.Y, z = ellipse.Vector0.Z };
        e.vector90 = new Bentley.DVec3d { x = ellipse.Vector90.X, y = ellipse.Vector90.Y, z = ellipse.Vector90.Z };
        e.start = ellipse.StartAngle.Radians;
        e.sweep = ellipse.SweepAngle.Radians;
        return e;
        }

    /// <summary>Creates a line segment primitive.</summary>
    public static unsafe CurvePrimitive CreateLine (DSegment3d segment)
        {
        Bentley.DSegment3d s;
        s.point0 = new Bentley.DPoint3d { x = segment.StartPoint.X, y = segment.StartPoint.Y, z = segment.StartPoint.Z };
        s.point1 = new Bentley.DPoint3d { x = segment.EndPoint.X, y = segment.EndPoint.Y, z = segment.EndPoint.Z };
        return FromNew (Bentley.ICurvePrimitive.CreateLine (&s));
        }

    public static CurvePrimitive CreateLine (ref DSegment3d segment)
        {
        return CreateLine (segment);
        }

    /// <summary>Creates an elliptic (or circular) arc primitive.</summary>
    public static unsafe CurvePrimitive CreateArc (DEllipse3d ellipse)
        {
        Bentley.DEllipse3d e = ToNative (ellipse);
        return FromNew (Bentley.ICurvePrimitive.CreateArc (&e));
        }

    public static CurvePrimitive CreateArc (ref DEllipse3d ellipse)
        {
        return CreateArc (ellipse);
        }

    /// <summary>Creates a line string primitive through the points.</summary>
    public static unsafe CurvePrimitive CreateLineString (IList<DPoint3d> points)
        {
        Bentley.Bstdcxx.DPoint3dVector nativePoints = default (Bentley.Bstdcxx.DPoint3dVector);
        NativeCalls.CopyToNative (points, &nativePoints);
        return FromNew (Bentley.ICurvePrimitive.CreateLineString (&nativePoints));
        }

    /// <summary>Creates a primitive that references the B-spline curve (null for a null curve).</summary>
    public static unsafe CurvePrimitive CreateBsplineCurve (MSBsplineCurve curve)
        {
        if (null == curve || null == curve.m_native)
            return null;
        CurvePrimitive result = FromNew (Bentley.ICurvePrimitive.CreateBsplineCurve (curve.m_native));
        System.GC.KeepAlive (curve);
        return result;
        }

    /// <summary>
    /// Creates a primitive holding a curve vector: the new child takes the source's curves and
    /// boundary type, and the source is left empty.
    /// </summary>
    public static unsafe CurvePrimitive CreateChildCurveVectorSwapFromSource (CurveVector source)
        {
        Bentley.CurveVector* child = Bentley.CurveVector.Create (0);
        Bentley.CurveVector.Swap (child, source.m_native);
        CurvePrimitive result = FromNew (Bentley.ICurvePrimitive.CreateChildCurveVector (child));
        Bentley.NativeHeap.Release (child);
        System.GC.KeepAlive (source);
        return result;
        }

    /// <summary>True and the segment when this is a line.</summary>
    public unsafe bool TryGetLine (out DSegment3d segment)
        {
        Bentley.DSegment3d s;
        segment = new DSegment3d (0, 0, 0, 0, 0, 0);
        if (null == m_native || !Bentley.ICurvePrimitive.TryGetLine (m_native, &s))
            return false;
        segment = new DSegment3d (s.point0.x, s.point0.y, s.point0.z, s.point1.x, s.point1.y, s.point1.z);
        return true;
        }

    /// <summary>True and the ellipse when this is an arc.</summary>
    public unsafe bool TryGetArc (out DEllipse3d ellipse)
        {
        Bentley.DEllipse3d e;
        ellipse = new DEllipse3d ();
        if (null == m_native || !Bentley.ICurvePrimitive.TryGetArc (m_native, &e))
            return false;
        ellipse = new DEllipse3d (new DPoint3d (e.center.x, e.center.y, e.center.z), new DVector3d (e.vector0.x, e.vector0.y, e.vector0.z),
                                  new DVector3d (e.vector90.x, e.vector90.y, e.vector90.z), Angle.FromRadians (e.start), Angle.FromRadians (e.sweep));
        return true;
        }
    }

public partial class LineSegment
    {
    internal LineSegment ()
        {
        }

    public unsafe LineSegment (DSegment3d segment)
        {
        Bentley.DSegment3d s;
        s.point0 = new Bentley.DPoint3d { x = segment.StartPoint.X, y = segment.StartPoint.Y, z = segment.StartPoint.Z };
        s.point1 = new Bentley.DPoint3d { x = segment.EndPoint.X, y = segment.EndPoint.Y, z = segment.EndPoint.Z };
        CaptureNativePointer (Bentley.ICurvePrimitive.CreateLine (&s));
        }

    public LineSegment (DPoint3d point0, DPoint3d point1)
        : this (new DSegment3d (point0, point1))
        {
        }
    }

public partial class CircularArc
    {
    internal CircularArc ()
        {
        }

    public unsafe CircularArc (DEllipse3d ellipse)
        {
        Bentley.DEllipse3d e = ToNative (ellipse);
        CaptureNativePointer (Bentley.ICurvePrimitive.CreateArc (&e));
        }

    /// <summary>A copy of the other arc.</summary>
    public unsafe CircularArc (CircularArc other)
        {
        CaptureNativePointer (Bentley.ICurvePrimitive.Clone (other.m_native));
        System.GC.KeepAlive (other);
        }
    }

public partial class EllipticArc
    {
    internal EllipticArc ()
        {
        }

    public unsafe EllipticArc (DEllipse3d ellipse)
        {
        Bentley.DEllipse3d e = ToNative (ellipse);
        CaptureNativePointer (Bentley.ICurvePrimitive.CreateArc (&e));
        }
    }
}
