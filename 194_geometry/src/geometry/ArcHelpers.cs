/*
 * Converts a platform CircularArc into a CurveArc or a geometry.dgn.CircularArc, setting radius,
 * placement frame, end points, headings, length, sweep and turn flag. FillArc drives the work.
 * FillPlacement first stores the radius converted with Item.MetricToUor and the normalized frame,
 * and returns the sweep. The arc's angles are then read again, its ends are evaluated through
 * GetSta, and GetSweepAngel measures angles about the stored centre. FillPlacement must run before
 * GetSweepAngel, because the centre passed to it is the Origin that FillPlacement wrote. Each
 * public method has one overload per target type with the same steps.
 */
namespace geometry;

using System;
using Bentley.Geometry.Common;
using Bentley.Geometry;

using System.Runtime.InteropServices;
using CircularArc = geometry.dgn.CircularArc;

public struct ArcHelpers
{

    

    /// <summary>
    /// Evaluates the curve at fraction 0 for the start or 1 for the end, and returns (XY heading of
    /// the unit tangent in degrees, point passed through Item.UpdateMetricToUor).
    /// </summary>
    public static Tuple<double, DPoint3d> GetSta<T>(T proxy, [MarshalAs(UnmanagedType.U1)] Boolean isStart) where T : IBoundedParametricCurve
    {
        double _start;
        DPoint3d sta;
        DVector3d tanVect3d = new DVector3d(0.0, 0.0, 0.0);
        if (isStart)
            _start = 0.0f;
        else
            _start = 1.0f;
        sta = proxy.PointAtFraction(_start, out tanVect3d);
        Item.UpdateMetricToUor(ref sta);
        tanVect3d.NormalizeInPlace();
        Angle angle = tanVect3d.AngleXY; // Стартовое направление
        return new Tuple<double, DPoint3d>(angle.Degrees, sta);
    }

    /// <summary>
    /// Returns (angle between the unit vectors from centre to start and to end, XY angle of the
    /// start vector, XY angle of the end vector), all in degrees. Example: centre (0,0,0), start
    /// (10,0,0) and end (0,10,0) give 90, 0 and 90.
    /// </summary>
    public static Tuple<double,double,double> GetSweepAngel(ref DPoint3d center, ref DPoint3d sta_start, ref DPoint3d sta_end)
    {
        DVector3d sta_s = new DVector3d(ref center, ref sta_start);
        sta_s.NormalizeInPlace();
       
        DVector3d sta_e = new DVector3d(ref center, ref sta_end);
        sta_e.NormalizeInPlace();
        Angle end = sta_e.AngleXY;
        Angle start = sta_s.AngleXY;
        Angle sweep = sta_s.AngleTo(ref sta_e);
        return new Tuple<double, double, double>(sweep.Degrees,start.Degrees, end.Degrees);

    }
    /// <summary>
    /// Stores the converted radius and, only for a ZX placement, the converted origin with
    /// normalized Z and X axes. Other placements leave Origin, VecZ, VecX and IsNormalZ as they
    /// were. Returns the arc's sweep in degrees for the turn test in FillArc.
    /// </summary>
    public static double FillPlacement( Bentley.Geometry.Common.CircularArc arc,CurveArc cls)
    {
        IPlacement placement = null;
        arc.GetCircularArc(out placement, out double radius, out Angle start, out Angle sweep);
        cls.Radius = Item.MetricToUor(radius); 
        if (placement is PlacementZX zx)
        {
            DPoint3d origin = new DPoint3d(0.0, 0.0, 0.0);
            DVector3d down = new DVector3d(0.0, 0.0, 0.0);
            DVector3d vec = new DVector3d(0.0, 0.0, 0.0);
            zx.GetOriginZX(out origin, out down, out vec);
            vec.NormalizeInPlace();
            down.NormalizeInPlace();
            DPoint3d pc = Item.MetricToUor(origin);
            cls.Origin = pc;
            cls.VecZ = down;
            cls.VecX = vec;
            DVector3d downZ = new DVector3d(0.0, 0.0, 1);
            // True when the X axis lies along global Z, either way up, so the arc's plane contains
            // the vertical.
            cls.IsNormalZ = cls.VecX.IsParallelOrOppositeTo(ref downZ);
        }
        return sweep.Degrees;
    }

    /// <summary>
    /// Same steps as the CurveArc overload, writing into geometry.dgn.CircularArc.
    /// </summary>
    public static double FillPlacement( Bentley.Geometry.Common.CircularArc arc,  CircularArc cls)
    {
        IPlacement placement = null;
        arc.GetCircularArc(out placement, out double radius, out Angle start, out Angle sweep);
        cls.Radius = Item.MetricToUor(radius);
        if (placement is PlacementZX zx)
        {
            DPoint3d origin = new DPoint3d(0.0, 0.0, 0.0);
            DVector3d down = new DVector3d(0.0, 0.0, 0.0);
            DVector3d vec = new DVector3d(0.0, 0.0, 0.0);
            zx.GetOriginZX(out origin, out down, out vec);
            vec.NormalizeInPlace();
            down.NormalizeInPlace();
            DPoint3d pc = Item.MetricToUor(origin);
            cls.Origin = pc;
            cls.VecZ = down;
            cls.VecX = vec;
            DVector3d downZ = new DVector3d(0.0, 0.0, 1);
            cls.IsNormalZ = cls.VecX.IsParallelOrOppositeTo(ref downZ);
        }
        return sweep.Degrees;
    }

    /// <summary>
    /// Returns cls filled, or null for a null arc, a converted radius within 1e-12 of zero, no
    /// bounded-curve proxy, or a length that DGNObjects.IsValidLength rejects. Level, radius and
    /// placement are written first and stay on cls even when null is returned.
    /// </summary>
    public static CurveArc FillArc(Bentley.Geometry.Common.CircularArc arc, CurveArc cls)
    {
        if (arc is null)
            return null;
        // A 'level' entry in the arc's extended data becomes a new BaseSymb whose Level takes that
        // name.
        if (((NullGeometry)arc).ExtendedData != null && symb.ExtendedData.ContainsKey(arc, "level"))
        {
            string level = symb.ExtendedData.getString(arc, "level");
            cls.Symbology = new symb.BaseSymb();
            cls.Symbology.Level = new symb.Level(level, 4294967295u);
        }

        double Sc = FillPlacement(arc, cls);


        double rad = cls.Radius;
        if (-1E-12 < rad && rad < 1E-12) return null;


        IPlacement placement = null;
        Angle start, sweep;
        arc.GetCircularArc(out placement, out double _, out start, out sweep);

        double dir = 1;
        if (placement is PlacementZX zx)
        {

            DPoint3d origin = new DPoint3d(0.0, 0.0, 0.0);
            DVector3d down = new DVector3d(0.0, 0.0, 0.0);
            DVector3d vec = new DVector3d(0.0, 0.0, 0.0);
            zx.GetOriginZX(out origin, out down, out vec);

            // The unnormalized normal is compared exactly, so only a Z of exactly -1, as in
            // (0,0,-1), negates the angles: start 30 and sweep 60 become -30 and -60.
            if (down.Z == -1)
            {
                start *= -1;
                sweep *= -1;
                dir = -1.0f;
            }

        }

        IBoundedParametricCurve proxy = GeometryProxy.BoundedParametricCurveProxy(arc);
        if (proxy == null)
            return null;

        double ls = proxy.Length();
        if (DGNObjects.IsValidLength(ls) == false)
            return null;



        Tuple<double, DPoint3d> start_point = GetSta<IBoundedParametricCurve>(proxy, true);
        Tuple<double, DPoint3d> end_point = GetSta<IBoundedParametricCurve>(proxy, false);
        DPoint3d sp_end = end_point.Item2;
        DPoint3d sp_start = start_point.Item2;

        // Origin is the converted centre from FillPlacement, in the same units as the end points
        // from GetSta.
        DPoint3d center = cls.Origin;
        var sweep_1 = GetSweepAngel( ref center, ref sp_start, ref sp_end);

        cls.Length = Item.MetricToUor(arc.LengthXY());

        // False only when both the arc's sweep and the measured angle are positive. A sweep of 90
        // with a measured 90 gives false; a sweep of -90 gives true.
        cls.IsTurn = Sc > 0 && sweep_1.Item1 > 0 ? false : true;
        cls.Delta = sweep.Degrees;
        cls.StaStart = start_point.Item1;
        cls.StaEnd = end_point.Item1;
        cls.DirStart = sweep_1.Item2;
        cls.DirEnd = sweep_1.Item3;

        DPoint3d val11 = start_point.Item2;
        cls.StartPoint = val11;
        DPoint3d val12 = end_point.Item2;
        cls.EndPoint = val12;
        // DirStart and DirEnd end as the arc's start and start plus sweep, after any negation: 30
        // and 60 give 30 and 90, or -30 and -90 with a downward normal.
        cls.DirStart = start.Degrees;
        cls.DirEnd = (sweep.Degrees + start.Degrees);

        return cls;
    }


    /// <summary>
    /// Same steps and null cases as the CurveArc overload, for a geometry.dgn.CircularArc target.
    /// </summary>
    public static CircularArc FillArc(Bentley.Geometry.Common.CircularArc arc, CircularArc cls)
    {
        if (arc is null)
            return null;
        if (((NullGeometry)arc).ExtendedData != null && symb.ExtendedData.ContainsKey(arc, "level"))
        {
            string level = symb.ExtendedData.getString(arc, "level");
            cls.Symbology = new symb.BaseSymb();
            cls.Symbology.Level = new symb.Level(level, 4294967295u);
        }

        double Sc = FillPlacement(arc, cls);


        double rad = cls.Radius;
        if (-1E-12 < rad && rad < 1E-12) return null;


        IPlacement placement = null;
        Angle start, sweep;
        arc.GetCircularArc(out placement, out double _, out start, out sweep);

        double dir = 1;
        if (placement is PlacementZX zx)
        {

            DPoint3d origin = new DPoint3d(0.0, 0.0, 0.0);
            DVector3d down = new DVector3d(0.0, 0.0, 0.0);
            DVector3d vec = new DVector3d(0.0, 0.0, 0.0);
            zx.GetOriginZX(out origin, out down, out vec);

            if (down.Z == -1)
            {
                start *= -1;
                sweep *= -1;
                dir = -1.0f;
            }

        }

        IBoundedParametricCurve proxy = GeometryProxy.BoundedParametricCurveProxy(arc);
        if (proxy == null)
            return null;

        double ls = proxy.Length();
        if (DGNObjects.IsValidLength(ls) == false)
            return null;



        Tuple<double, DPoint3d> start_point = GetSta<IBoundedParametricCurve>(proxy, true);
        Tuple<double, DPoint3d> end_point = GetSta<IBoundedParametricCurve>(proxy, false);
        DPoint3d sp_end = end_point.Item2;
        DPoint3d sp_start = start_point.Item2;

        DPoint3d center = cls.Origin;
        var sweep_1 = GetSweepAngel(ref center, ref sp_start, ref sp_end);

        cls.Length = Item.MetricToUor(arc.LengthXY());

        cls.IsTurn = Sc > 0 && sweep_1.Item1 > 0 ? false : true;
        cls.Delta = sweep.Degrees;
        cls.StaStart = start_point.Item1;
        cls.StaEnd = end_point.Item1;
        cls.DirStart = sweep_1.Item2;
        cls.DirEnd = sweep_1.Item3;

        DPoint3d val11 = start_point.Item2;
        cls.StartPoint = val11;
        DPoint3d val12 = end_point.Item2;
        cls.EndPoint = val12;
        cls.DirStart = start.Degrees;
        cls.DirEnd = (sweep.Degrees + start.Degrees);

        return cls;
    }

}
