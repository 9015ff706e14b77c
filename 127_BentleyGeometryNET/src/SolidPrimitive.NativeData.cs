using System.Collections.Generic;
using Bentley.GeometryNET.Common;

namespace Bentley.GeometryNET
{
/// <summary>
/// Native storage of the solid details: the defining points, vectors and scalars in a fixed order
/// per solid type, and the base curves of the sweeps.
/// </summary>
public partial class SolidPrimitive
    {
    protected SolidPrimitive ()
        {
        }

    /// <summary>Wraps an existing native solid, holding a reference to it.</summary>
    internal unsafe SolidPrimitive (Bentley.ISolidPrimitive* native)
        {
        Bentley.NativeHeap.AddRef (native);
        RegisterNativePointer (native);
        }

    /// <summary>Clone wraps a native copy; Capture wraps the solid itself.</summary>
    internal unsafe void Attach (Bentley.ISolidPrimitive* native, CreateAction action)
        {
        if (CreateAction.Clone == action)
            native = Bentley.ISolidPrimitive.Clone (native);
        else
            Bentley.NativeHeap.AddRef (native);
        RegisterNativePointer (native);
        }

    /// <summary>A new native solid of the type, which this wrapper takes over.</summary>
    internal unsafe void CreateNative (SolidPrimitiveType type, List<double> data, bool capped, params CurveVector[] curves)
        {
        Bentley.ISolidPrimitive* native = Bentley.ISolidPrimitive.Create ((int)type, data.ToArray (), capped);
        foreach (CurveVector curve in curves)
            if (null != curve)
                Bentley.ISolidPrimitive.AddCurve (native, curve.m_native);
        RegisterNativePointer (native);
        }

    internal static DVector3d Unit (DVector3d vector)
        {
        DVector3d unit;
        vector.TryNormalize (out unit);
        return unit;
        }

    internal static void Put (List<double> data, DPoint3d xyz) { data.Add (xyz.X); data.Add (xyz.Y); data.Add (xyz.Z); }
    internal static void Put (List<double> data, DVector3d xyz) { data.Add (xyz.X); data.Add (xyz.Y); data.Add (xyz.Z); }
    internal static DPoint3d PointAt (double[] data, int i) { return new DPoint3d (data[i], data[i + 1], data[i + 2]); }
    internal static DVector3d VectorAt (double[] data, int i) { return new DVector3d (data[i], data[i + 1], data[i + 2]); }

    /// <summary>The defining scalars when the native solid has the type, else null.</summary>
    internal unsafe double[] DataOfType (SolidPrimitiveType type)
        {
        if (null == m_nativeData || type != PrimitiveType)
            return null;
        return Bentley.ISolidPrimitive.GetData (Native);
        }

    internal unsafe bool NativeCapped { get { return Bentley.ISolidPrimitive.GetCapped (Native); } }

    internal unsafe List<CurveVector> NativeCurves ()
        {
        List<CurveVector> curves = new List<CurveVector> ();
        for (int i = 0; i < Bentley.ISolidPrimitive.GetCurveCount (Native); i++)
            curves.Add (new CurveVector (Bentley.ISolidPrimitive.GetCurve (Native, i)));
        return curves;
        }

    /// <summary>Replaces the base curves (sweeps) of the native solid.</summary>
    internal unsafe void SetNativeCurves (IEnumerable<CurveVector> curves)
        {
        Bentley.ISolidPrimitive.ClearCurves (Native);
        foreach (CurveVector curve in curves)
            if (null != curve)
                Bentley.ISolidPrimitive.AddCurve (Native, curve.m_native);
        }

    internal static unsafe void DgnExtrusion_setCapped (Bentley.ISolidPrimitive* native, bool capped)
        {
        global::Module1.SolidPrimitive_SetCapped (native, capped);
        }

    public static SolidPrimitive CreateDgnCone (DgnConeDetail detail) { return new DgnCone (detail.CenterA, detail.CenterB, detail.Vector0, detail.Vector90, detail.RadiusA, detail.RadiusB, detail.Capped); }

    public static SolidPrimitive CreateDgnBox (DgnBoxDetail detail)
        {
        return new DgnBox (detail.BaseOrigin, detail.TopOrigin, detail.VectorX, detail.VectorY, detail.BaseX, detail.BaseY, detail.TopX, detail.TopY, detail.Capped);
        }

    public static SolidPrimitive CreateDgnSphere (DgnSphereDetail detail) { return new DgnSphere (detail); }

    public static SolidPrimitive CreateDgnTorusPipe (DgnTorusPipeDetail detail)
        {
        return new DgnTorusPipe (detail.Center, detail.VectorX, detail.VectorY, detail.MajorRadius, detail.MinorRadius, Angle.FromRadians (detail.SweepAngle), detail.Capped);
        }

    public static SolidPrimitive CreateDgnExtrusion (DgnExtrusionDetail detail)
        {
        DgnExtrusion extrusion = new DgnExtrusion ();
        extrusion.SetDetail (detail.BaseCurve, detail.ExtrusionVector, detail.Capped);
        return extrusion;
        }

    public static SolidPrimitive CreateDgnRotationalSweep (DgnRotationalSweepDetail detail)
        {
        DgnRotationalSweep sweep = new DgnRotationalSweep ();
        sweep.SetDetail (detail.BaseCurve, detail.AxisOfRotation, detail.SweepAngle, detail.Capped);
        return sweep;
        }

    public static SolidPrimitive CreateDgnRuledSweep (DgnRuledSweepDetail detail)
        {
        DgnRuledSweep sweep = new DgnRuledSweep ();
        sweep.SetNativeCurves (detail.Curves);
        sweep.SetCapped (detail.Capped);
        return sweep;
        }

    // Cone: centerA, centerB, vector0, vector90, radiusA, radiusB.
    public DgnConeDetail TryGetDgnConeDetail ()
        {
        double[] d = DataOfType (SolidPrimitiveType.DgnCone);
        return null == d ? null : new DgnConeDetail (PointAt (d, 0), PointAt (d, 3), VectorAt (d, 6), VectorAt (d, 9), d[12], d[13], NativeCapped);
        }

    // Box: baseOrigin, topOrigin, vectorX, vectorY, baseX, baseY, topX, topY.
    public DgnBoxDetail TryGetDgnBoxDetail ()
        {
        double[] d = DataOfType (SolidPrimitiveType.DgnBox);
        return null == d ? null : new DgnBoxDetail (PointAt (d, 0), PointAt (d, 3), VectorAt (d, 6), VectorAt (d, 9), d[12], d[13], d[14], d[15], NativeCapped);
        }

    // Sphere: local-to-world columns x, y, z and origin, start latitude, latitude sweep.
    public DgnSphereDetail TryGetDgnSphereDetail ()
        {
        double[] d = DataOfType (SolidPrimitiveType.DgnSphere);
        return null == d ? null : new DgnSphereDetail (DTransform3d.FromOriginAndColumns (PointAt (d, 9), VectorAt (d, 0), VectorAt (d, 3), VectorAt (d, 6)), d[12], d[13], NativeCapped);
        }

    // Torus: center, vectorX, vectorY, major radius, minor radius, sweep radians.
    public DgnTorusPipeDetail TryGetDgnTorusPipeDetail ()
        {
        double[] d = DataOfType (SolidPrimitiveType.DgnTorusPipe);
        return null == d ? null : new DgnTorusPipeDetail (PointAt (d, 0), VectorAt (d, 3), VectorAt (d, 6), d[9], d[10], d[11], NativeCapped);
        }

    // Extrusion: extrusion vector; the base curve.
    public DgnExtrusionDetail TryGetDgnExtrusionDetail ()
        {
        double[] d = DataOfType (SolidPrimitiveType.DgnExtrusion);
        if (null == d)
            return null;
        List<CurveVector> curves = NativeCurves ();
        return new DgnExtrusionDetail (0 == curves.Count ? null : curves[0], VectorAt (d, 0), NativeCapped);
        }

    // Rotational sweep: axis origin, axis direction, sweep radians; the base curve.
    public DgnRotationalSweepDetail TryGetDgnRotationalSweepDetail ()
        {
        double[] d = DataOfType (SolidPrimitiveType.DgnRotationalSweep);
        if (null == d)
            return null;
        List<CurveVector> curves = NativeCurves ();
        return new DgnRotationalSweepDetail (0 == curves.Count ? null : curves[0], new DRay3d (PointAt (d, 0), VectorAt (d, 3)), Angle.FromRadians (d[6]), NativeCapped);
        }

    // Ruled sweep: the section curves.
    public DgnRuledSweepDetail TryGetDgnRuledSweepDetail ()
        {
        double[] d = DataOfType (SolidPrimitiveType.DgnRuledSweep);
        return null == d ? null : new DgnRuledSweepDetail (NativeCurves (), NativeCapped);
        }
    }

public partial class DgnSphereDetail
    {
    internal DgnSphereDetail (DTransform3d localToWorld, double startLatitude, double latitudeSweep, bool capped)
        {
        m_localToWorld = localToWorld;
        m_startLatitude = startLatitude;
        m_latitudeSweep = latitudeSweep;
        m_capped = capped;
        }
    }

public partial class DgnCone
    {
    internal unsafe DgnCone (Bentley.ISolidPrimitive* native, CreateAction action) { Attach (native, action); }

    public DgnCone (DPoint3d centerA, DPoint3d centerB, DVector3d vectorX, DVector3d vectorY, double radiusA, double radiusB, bool capped)
        {
        List<double> data = new List<double> ();
        Put (data, centerA); Put (data, centerB); Put (data, vectorX); Put (data, vectorY);
        data.Add (radiusA); data.Add (radiusB);
        CreateNative (SolidPrimitiveType.DgnCone, data, capped);
        }

    internal static unsafe DgnCone CreateAsDgnCone (Bentley.ISolidPrimitive* nativeP, CreateAction action)
        {
        return (int)SolidPrimitiveType.DgnCone == Bentley.ISolidPrimitive.bmdlDgnGeomTypeAdapter_solidPrimitiveType_toInt (nativeP) ? new DgnCone (nativeP, action) : null;
        }
    }

public partial class DgnBox
    {
    internal unsafe DgnBox (Bentley.ISolidPrimitive* native, CreateAction action) { Attach (native, action); }

    public DgnBox (DPoint3d baseOrigin, DPoint3d topOrigin, DVector3d vectorX, DVector3d vectorY, double baseX, double baseY, double topX, double topY, bool capped)
        {
        List<double> data = new List<double> ();
        Put (data, baseOrigin); Put (data, topOrigin); Put (data, vectorX); Put (data, vectorY);
        data.Add (baseX); data.Add (baseY); data.Add (topX); data.Add (topY);
        CreateNative (SolidPrimitiveType.DgnBox, data, capped);
        }

    internal static unsafe DgnBox CreateAsDgnBox (Bentley.ISolidPrimitive* nativeP, CreateAction action)
        {
        return (int)SolidPrimitiveType.DgnBox == Bentley.ISolidPrimitive.bmdlDgnGeomTypeAdapter_solidPrimitiveType_toInt (nativeP) ? new DgnBox (nativeP, action) : null;
        }
    }

public partial class DgnSphere
    {
    internal unsafe DgnSphere (Bentley.ISolidPrimitive* native, CreateAction action) { Attach (native, action); }

    internal DgnSphere (DgnSphereDetail detail)
        {
        DTransform3d localToWorld = detail.LocalToWorld;
        List<double> data = new List<double> ();
        Put (data, localToWorld.ColumnX); Put (data, localToWorld.ColumnY); Put (data, localToWorld.ColumnZ); Put (data, localToWorld.Translation);
        data.Add (detail.StartLatitude); data.Add (detail.LatitudeSweep);
        CreateNative (SolidPrimitiveType.DgnSphere, data, detail.Capped);
        }

    /// <summary>Sphere (or ellipsoid) with radiusXY along vectorX and its perpendicular, radiusZ along vectorZ.</summary>
    public DgnSphere (DPoint3d center, DVector3d vectorX, DVector3d vectorZ, double radiusXY, double radiusZ, Angle startLatitude, Angle latitudeSweep, bool capped)
        : this (new DgnSphereDetail (DTransform3d.FromOriginAndColumns (center, radiusXY * Unit (vectorX), radiusXY * Unit (vectorZ.CrossProduct (vectorX)), radiusZ * Unit (vectorZ)),
                                     startLatitude.Radians, latitudeSweep.Radians, capped))
        {
        }

    internal static unsafe DgnSphere CreateAsDgnSphere (Bentley.ISolidPrimitive* nativeP, CreateAction action)
        {
        return (int)SolidPrimitiveType.DgnSphere == Bentley.ISolidPrimitive.bmdlDgnGeomTypeAdapter_solidPrimitiveType_toInt (nativeP) ? new DgnSphere (nativeP, action) : null;
        }
    }

public partial class DgnTorusPipe
    {
    internal unsafe DgnTorusPipe (Bentley.ISolidPrimitive* native, CreateAction action) { Attach (native, action); }

    public DgnTorusPipe (DPoint3d center, DVector3d vectorX, DVector3d vectorY, double majorRadius, double minorRadius, Angle sweepAngle, bool capped)
        {
        List<double> data = new List<double> ();
        Put (data, center); Put (data, vectorX); Put (data, vectorY);
        data.Add (majorRadius); data.Add (minorRadius); data.Add (sweepAngle.Radians);
        CreateNative (SolidPrimitiveType.DgnTorusPipe, data, capped);
        }

    internal static unsafe DgnTorusPipe CreateAsDgnTorusPipe (Bentley.ISolidPrimitive* nativeP, CreateAction action)
        {
        return (int)SolidPrimitiveType.DgnTorusPipe == Bentley.ISolidPrimitive.bmdlDgnGeomTypeAdapter_solidPrimitiveType_toInt (nativeP) ? new DgnTorusPipe (nativeP, action) : null;
        }
    }

public partial class DgnExtrusion
    {
    internal unsafe DgnExtrusion (Bentley.ISolidPrimitive* native, CreateAction action) { Attach (native, action); }

    /// <summary>An extrusion along z with no base curve yet.</summary>
    public DgnExtrusion ()
        {
        List<double> data = new List<double> ();
        Put (data, DVector3d.UnitZ);
        CreateNative (SolidPrimitiveType.DgnExtrusion, data, false);
        }

    internal void SetDetail (CurveVector baseCurve, DVector3d extrusionVector, bool capped)
        {
        SetNativeCurves (new CurveVector[] { baseCurve });
        SetExtrusionVector (extrusionVector);
        SetCapped (capped);
        }

    internal static unsafe DgnExtrusion CreateAsDgnExtrusion (Bentley.ISolidPrimitive* nativeP, CreateAction action)
        {
        return (int)SolidPrimitiveType.DgnExtrusion == Bentley.ISolidPrimitive.bmdlDgnGeomTypeAdapter_solidPrimitiveType_toInt (nativeP) ? new DgnExtrusion (nativeP, action) : null;
        }

    public virtual ISweepable GetBaseGeometry ()
        {
        DgnExtrusionDetail detail = TryGetDgnExtrusionDetail ();
        return null == detail ? null : detail.BaseCurve as ISweepable;
        }

    public virtual unsafe bool SetExtrusionVector (DVector3d extrusionVector)
        {
        List<double> data = new List<double> ();
        Put (data, extrusionVector);
        Bentley.ISolidPrimitive.SetData (Native, data.ToArray ());
        return true;
        }

    public virtual bool SetBaseGeometry (ISweepable baseGeometry)
        {
        CurveVector curve = CommonGeometryToBGNet.ISweepableToCurveVector (baseGeometry);
        SetNativeCurves (new CurveVector[] { curve });
        return null != curve;
        }
    }

public partial class DgnRotationalSweep
    {
    internal unsafe DgnRotationalSweep (Bentley.ISolidPrimitive* native, CreateAction action) { Attach (native, action); }

    /// <summary>A full turn about the z axis through the origin, with no base curve yet.</summary>
    public DgnRotationalSweep ()
        {
        List<double> data = new List<double> ();
        Put (data, DPoint3d.Zero); Put (data, DVector3d.UnitZ);
        data.Add (Angle.TWOPI.Radians);
        CreateNative (SolidPrimitiveType.DgnRotationalSweep, data, false);
        }

    internal void SetDetail (CurveVector baseCurve, DRay3d axis, Angle sweepAngle, bool capped)
        {
        SetNativeCurves (new CurveVector[] { baseCurve });
        SetAxisData (axis.Origin, axis.Direction, sweepAngle);
        SetCapped (capped);
        }

    private unsafe void SetAxisData (DPoint3d center, DVector3d axis, Angle sweepAngle)
        {
        List<double> data = new List<double> ();
        Put (data, center); Put (data, axis);
        data.Add (sweepAngle.Radians);
        Bentley.ISolidPrimitive.SetData (Native, data.ToArray ());
        }

    internal static unsafe DgnRotationalSweep CreateAsDgnRotationalSweep (Bentley.ISolidPrimitive* nativeP, CreateAction action)
        {
        return (int)SolidPrimitiveType.DgnRotationalSweep == Bentley.ISolidPrimitive.bmdlDgnGeomTypeAdapter_solidPrimitiveType_toInt (nativeP) ? new DgnRotationalSweep (nativeP, action) : null;
        }

    public virtual ISweepable GetBaseGeometry ()
        {
        DgnRotationalSweepDetail detail = TryGetDgnRotationalSweepDetail ();
        return null == detail ? null : detail.BaseCurve as ISweepable;
        }

    public virtual bool SetCenter (DPoint3d center) { SetAxisData (center, GetAxis (), GetSweepAngle ()); return true; }
    public virtual bool SetAxis (DVector3d axis) { SetAxisData (GetCenter (), axis, GetSweepAngle ()); return true; }
    public virtual bool SetSweepAngle (Angle sweepAngle) { SetAxisData (GetCenter (), GetAxis (), sweepAngle); return true; }

    public virtual bool SetBaseGeometry (ISweepable baseGeometry)
        {
        CurveVector curve = CommonGeometryToBGNet.ISweepableToCurveVector (baseGeometry);
        SetNativeCurves (new CurveVector[] { curve });
        return null != curve;
        }
    }

public partial class DgnRuledSweep
    {
    internal unsafe DgnRuledSweep (Bentley.ISolidPrimitive* native, CreateAction action) { Attach (native, action); }

    /// <summary>A ruled sweep with no sections yet.</summary>
    public DgnRuledSweep ()
        {
        CreateNative (SolidPrimitiveType.DgnRuledSweep, new List<double> (), false);
        }

    internal static unsafe DgnRuledSweep CreateAsDgnRuledSweep (Bentley.ISolidPrimitive* nativeP, CreateAction action)
        {
        return (int)SolidPrimitiveType.DgnRuledSweep == Bentley.ISolidPrimitive.bmdlDgnGeomTypeAdapter_solidPrimitiveType_toInt (nativeP) ? new DgnRuledSweep (nativeP, action) : null;
        }

    public virtual unsafe int GetContourCount () { return Bentley.ISolidPrimitive.GetCurveCount (Native); }

    public virtual unsafe IEnumerable<ISweepable> Contours ()
        {
        List<ISweepable> contours = new List<ISweepable> ();
        foreach (CurveVector curve in NativeCurves ())
            contours.Add (curve as ISweepable ?? CurveVector.CreateStrongTypeFromNativeCurveVector (CurveVectorBase.GetNativeCurveVectorP (curve, false), CreateAction.Capture) as ISweepable);
        return contours;
        }

    public virtual unsafe bool AddContour (ISweepable contour)
        {
        CurveVector curve = CommonGeometryToBGNet.ISweepableToCurveVector (contour);
        if (null == curve)
            return false;
        Bentley.ISolidPrimitive.AddCurve (Native, curve.m_native);
        return true;
        }
    }

/// <summary>Analytic solids of the common geometry interfaces, kept as native cones, tori and spheres.</summary>
public partial class Block
    {
    internal unsafe Block (Bentley.ISolidPrimitive* native, CreateAction action) { Attach (native, action); }

    /// <summary>The box between two corners of the placement's local frame.</summary>
    public Block (IPlacement placement, DPoint3d cornerA, DPoint3d cornerB, bool bSolidFlag)
        {
        DTransform3d frame;
        placement.GetNormalizedFrame (out frame);
        DRange3d range = DRange3d.FromPoints (cornerA, cornerB);
        double dx = range.High.X - range.Low.X, dy = range.High.Y - range.Low.Y;
        List<double> data = new List<double> ();
        Put (data, frame * range.Low); Put (data, frame * new DPoint3d (range.Low.X, range.Low.Y, range.High.Z));
        Put (data, frame.ColumnX); Put (data, frame.ColumnY);
        data.Add (dx); data.Add (dy); data.Add (dx); data.Add (dy);
        CreateNative (SolidPrimitiveType.DgnBox, data, bSolidFlag);
        }
    }

public partial class CircularCylinder
    {
    public CircularCylinder (IPlacement placement, double height, double radius, bool bSolidFlag)
        {
        CreateNative (SolidPrimitiveType.DgnCone, CircularCone.ConeData (placement, height, radius, radius), bSolidFlag);
        }
    }

/// <summary>A cone of the placement's z axis: radiusA at its origin, radiusB at height.</summary>
public class CircularCone : SolidPrimitive, ICircularCone
    {
    public CircularCone (IPlacement placement, double height, double radiusA, double radiusB, bool bSolidFlag)
        {
        CreateNative (SolidPrimitiveType.DgnCone, ConeData (placement, height, radiusA, radiusB), bSolidFlag);
        }

    internal static List<double> ConeData (IPlacement placement, double height, double radiusA, double radiusB)
        {
        DTransform3d frame;
        placement.GetNormalizedFrame (out frame);
        List<double> data = new List<double> ();
        Put (data, frame.Translation); Put (data, frame.Translation + height * frame.ColumnZ);
        Put (data, frame.ColumnX); Put (data, frame.ColumnY);
        data.Add (radiusA); data.Add (radiusB);
        return data;
        }

    public virtual void DispatchToDDHandler (AbstractDDHandler handler) { handler.DDHandle ((ICircularCone)this); }
    public override IGeometry AsIGeometry { get { return this; } }

    public virtual void GetCircularCone (out IPlacement placement, out double height, out double radiusA, out double radiusB, out bool bSolidFlag)
        {
        DgnConeDetail detail = TryGetDgnConeDetail ();
        if (null == detail)
            throw new System.ArgumentException ("CircularCone object does not have supporting native data");
        DVector3d axis = detail.CenterB - detail.CenterA;
        height = axis.Magnitude;
        placement = new PlacementZX (detail.CenterA, axis, detail.Vector0);
        radiusA = detail.RadiusA;
        radiusB = detail.RadiusB;
        bSolidFlag = detail.Capped;
        }
    }

/// <summary>A cone from the placement's circle (radiusA) to a parallel circle (radiusB) at centerB.</summary>
public class SkewedCone : SolidPrimitive, ISkewedCone
    {
    public SkewedCone (IPlacement placement, DPoint3d centerB, double radiusA, double radiusB, bool bSolidFlag)
        {
        DTransform3d frame;
        placement.GetNormalizedFrame (out frame);
        List<double> data = new List<double> ();
        Put (data, frame.Translation); Put (data, centerB); Put (data, frame.ColumnX); Put (data, frame.ColumnY);
        data.Add (radiusA); data.Add (radiusB);
        CreateNative (SolidPrimitiveType.DgnCone, data, bSolidFlag);
        }

    public virtual void DispatchToDDHandler (AbstractDDHandler handler) { handler.DDHandle ((ISkewedCone)this); }
    public override IGeometry AsIGeometry { get { return this; } }

    public virtual void GetSkewedCone (out IPlacement placement, out DPoint3d centerB, out double radiusA, out double radiusB, out bool bSolidFlag)
        {
        DgnConeDetail detail = TryGetDgnConeDetail ();
        if (null == detail)
            throw new System.ArgumentException ("SkewedCone object does not have supporting native data");
        placement = new PlacementZX (detail.CenterA, detail.Vector0.CrossProduct (detail.Vector90), detail.Vector0);
        centerB = detail.CenterB;
        radiusA = detail.RadiusA;
        radiusB = detail.RadiusB;
        bSolidFlag = detail.Capped;
        }
    }

/// <summary>A torus about the placement's z axis, its sweep starting at startAngle from the x axis.</summary>
public class TorusPipe : SolidPrimitive, ITorusPipe
    {
    public TorusPipe (IPlacement placement, double radiusA, double radiusB, Angle startAngle, Angle sweepAngle, bool bSolidFlag)
        {
        DTransform3d frame;
        placement.GetNormalizedFrame (out frame);
        double c = System.Math.Cos (startAngle.Radians), s = System.Math.Sin (startAngle.Radians);
        List<double> data = new List<double> ();
        Put (data, frame.Translation); Put (data, c * frame.ColumnX + s * frame.ColumnY); Put (data, c * frame.ColumnY - s * frame.ColumnX);
        data.Add (radiusA); data.Add (radiusB); data.Add (sweepAngle.Radians);
        CreateNative (SolidPrimitiveType.DgnTorusPipe, data, bSolidFlag);
        }

    public virtual void DispatchToDDHandler (AbstractDDHandler handler) { handler.DDHandle ((ITorusPipe)this); }
    public override IGeometry AsIGeometry { get { return this; } }

    public virtual void GetTorusPipe (out IPlacement placement, out double radiusA, out double radiusB, out Angle startAngle, out Angle sweepAngle, out bool bSolidFlag)
        {
        DgnTorusPipeDetail detail = TryGetDgnTorusPipeDetail ();
        if (null == detail)
            throw new System.ArgumentException ("TorusPipe object does not have supporting native data");
        placement = new PlacementZX (detail.Center, detail.VectorX.CrossProduct (detail.VectorY), detail.VectorX);
        radiusA = detail.MajorRadius;
        radiusB = detail.MinorRadius;
        startAngle = Angle.Zero;
        sweepAngle = Angle.FromRadians (detail.SweepAngle);
        bSolidFlag = detail.Capped;
        }
    }

/// <summary>A full sphere about the placement's origin.</summary>
public class Sphere : SolidPrimitive, ISphere
    {
    public Sphere (IPlacement placement, double radius)
        {
        DTransform3d frame;
        placement.GetNormalizedFrame (out frame);
        List<double> data = new List<double> ();
        Put (data, radius * frame.ColumnX); Put (data, radius * frame.ColumnY); Put (data, radius * frame.ColumnZ); Put (data, frame.Translation);
        data.Add (-0.5 * System.Math.PI); data.Add (System.Math.PI);
        CreateNative (SolidPrimitiveType.DgnSphere, data, true);
        }

    public virtual void DispatchToDDHandler (AbstractDDHandler handler) { handler.DDHandle ((ISphere)this); }
    public override IGeometry AsIGeometry { get { return this; } }

    public virtual void GetSphere (out IPlacement placement, out double radius)
        {
        DgnSphereDetail detail = TryGetDgnSphereDetail ();
        if (null == detail)
            throw new System.ArgumentException ("Sphere object does not have supporting native data");
        DTransform3d frame = detail.LocalToWorld;
        radius = frame.ColumnX.Magnitude;
        placement = new PlacementZX (frame.Translation, frame.ColumnZ, frame.ColumnX);
        }
    }
}
