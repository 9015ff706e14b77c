/*
 * Holds one circular arc as centre, ZX frame, radius, and start and sweep angles, together with
 * end points, headings, length, sweep and turn flag for callers. createCurve rebuilds a platform
 * circular arc and reads only the centre, frame, radius and the two Angle fields. Instances come
 * from toArc with a centre, radius and radian angles, toArc from a DexCurve pointer, toHorArc
 * through ArcHelpers.FillArc, and toVerArc, which uses the ArcHelpers steps but stores points with
 * permuted axes.
 */
namespace geometry;

using geometry;
using System;
using System.Runtime.InteropServices;

using Bentley.Geometry;
using Bentley.Geometry.Common;


public sealed class CurveArc : Item, CurveItem
{
    private double radius_;

    private Angle start_angle_;

    private Angle sweep_angle_;

    private DPoint3d origin_;

    private DPoint3d start_;

    private DPoint3d end_;

    private DVector3d vecZ_;

    private DVector3d vecX_;

    private double length_;

    private double staStart_;

    private double staEnd_;

    private double dirStart_;

    private double dirEnd_;

    private bool isTurn_;

    /// <summary>
    /// Set by ArcHelpers.FillPlacement when VecX lies along global Z; toVerArc picks how to store
    /// the origin from it.
    /// </summary>
    private bool isNormalZ_;

    private double delta_;

    // Свойства
    public double Delta
    {
        get { return delta_; }
        set { this.delta_ = value; }
    }
    public double Length
    {
        get { return length_; }
        set { this.length_ = value; }
    }
    public double DirStart
    {
        get { return dirStart_; }
        set { this.dirStart_ = value; }
    }
    public double DirEnd
    {
        get { return dirEnd_; }
        set { this.dirEnd_ = value; }
    }
    public double StaStart
    {
        get { return staStart_; }
        set { this.staStart_ = value; }
    }
    public double StaEnd
    {
        get { return staEnd_; }
        set { this.staEnd_ = value; }
    }
    public DPoint3d Origin
    {
        get { return origin_; }
        set { this.origin_ = value; }
    }
    public bool IsTurn
    {
        get { return isTurn_; }
        set { isTurn_ = value; }
    }
    public bool IsNormalZ
    {
        get { return isNormalZ_; }
        set { isNormalZ_ = value; }
    }
    public DPoint3d StartPoint
    {
        get { return start_; }
        set { this.start_ = value; }
    }
    public DPoint3d EndPoint
    {
        get { return end_; }
        set { this.end_ = value; }
    }
    public DVector3d VecZ
    {
        get { return vecZ_;}
        set { this.vecZ_ = value; }
    }
    public DVector3d VecX
    {
        get { return vecX_; }
        set { this.vecX_ = value; }
    }
    public double Radius
    {
        get { return radius_;}
        set { this.radius_ = value; }
    }
    public Angle StartAngle
    {
        get { return start_angle_; }
        set { this.start_angle_ = value; }
    }
    public Angle SweepAngle
    {
        get { return sweep_angle_; }
        set { this.sweep_angle_ = value; }
    }

    // Работа с данными
    public IPrimitiveCurve createCurve(AbstractFactory factory)
    {
        // The frame vectors go in as stored, without normalizing, together with the stored start
        // and sweep.
        Angle sweepAngel = this.sweep_angle_;
        Angle startAngel = this.start_angle_;
        double radius = this.radius_;
        DVector3d vector3D = vecX_;
        DVector3d vecZ = this.vecZ_;
        DPoint3d center = this.origin_;

        PlacementZX placement = new PlacementZX(center, vecZ, vector3D);



        return factory.NewCircularArc(placement, radius, startAngel, sweepAngel);
    }
    /// <summary>
    /// Returns the name of the inherited Symbology's level, or null when either is missing.
    /// </summary>
    public string getLayerName()
    {
        if (Symbology != null && Symbology.Level!=null) 
        {
            return (Symbology.Level.Name);
        }
        return null;
    }

    // 2D
    public static CurveArc toArc(
        double radius,
        double Sc,
        double Hc,
        double start,
        double sweep   
        )
    {
        // The centre is (Sc, Hc, 0) and the normal is (0,0,1); the start and sweep arguments are
        // in radians.
        CurveArc cls = new CurveArc();
        cls.radius_ = radius;

        DPoint3d origin = new DPoint3d(Sc, Hc, 0.0);
        cls.origin_ = origin;


        DVector3d vecZ = new DVector3d(0.0, 0.0, 1.0);
        cls.vecZ_ = vecZ;
        DVector3d vecX = new DVector3d(radius, 0.0, 0.0);
        cls.vecX_ = vecX;

        Angle angle = Angle.FromRadians(start);
        cls.start_angle_ = angle;
        Angle angle2 = Angle.FromRadians(sweep);
        cls.sweep_angle_ = angle2;

        return cls;
    }

    /// <summary>
    /// Returns null for a null pointer. Otherwise the arc always gets normal (0,0,-1), X axis
    /// (0,radius,0), a positive radius, and both IsTurn and IsNormalZ true.
    /// </summary>
    public static unsafe CurveArc toArc(tps.ie.DexCurve* curve)
    {
        if (curve == null)
            return null;

        CurveArc cls = new CurveArc();
        double radius = Math.Abs(DGNObjects.GetCurveValue(curve, tps.ie.DexCurve.ECurveDataType.CURVE_CVR));
        cls.radius_ = radius;
        // dir is -1 for a turning curve and 1 otherwise; it sets the start-angle offset and the
        // sweep sign.
        double dir = DGNObjects.IsTurnCurve(curve) ? -1.0f : 1.0f;
        double staStart = DGNObjects.GetCurveValue(curve, tps.ie.DexCurve.ECurveDataType.CURVE_FROMDIR);
        // Example: FROMDIR 30 gives a start of -30 with dir 1, and 180 - 30 = 150 with dir -1.
        double staStart1 = -(staStart + (dir - 1.0f) * 90.0f);


        tps.ie.DexPosition2D* center_new = DGNObjects.GetCurvePosition(curve, tps.ie.DexCurve.ECurvePositionType.CURVE_CENTER);
        // The centre's m_dY becomes X and m_dX becomes Y.
        DPoint3d val = new DPoint3d(center_new->m_dY, center_new->m_dX, 0.0);
        

        double sweep = DGNObjects.GetCurveValue(curve, tps.ie.DexCurve.ECurveDataType.CURVE_CDV); // Значения угла

        // If the stored angle's sign matches dir, the rest of the full circle is used; otherwise
        // its magnitude is used. With dir 1, 30 becomes 330 and -30 becomes 30; with dir -1, -30
        // becomes 330.
        if (sweep > 0 && dir > 0 || sweep < 0 && dir < 0) // отрицательный или положительный угол 
            sweep = 360 - Math.Abs(sweep);
        else sweep = Math.Abs(sweep);



      

        cls.radius_ = radius;
        DPoint3d val2 = val;
        cls.origin_ = val2;
        DVector3d val3 = new DVector3d(0.0, 0.0, -1.0);
        DVector3d val4 = val3;
        cls.vecZ_ = val4;
        DVector3d val5 = new DVector3d(0.0, radius, 0.0);
        DVector3d val6 = val5;
        cls.vecX_ = val6;
        cls.isNormalZ_ = true;
        cls.isTurn_ = true;
        Angle val7 = Angle.FromDegrees(staStart1);
        cls.start_angle_ = val7;
        // The sweep takes dir's sign, so the last case above is stored as -330.
        Angle val8 = Angle.FromDegrees(sweep * dir);
        cls.sweep_angle_ = val8;

        return cls;
    }

    /// <summary>
    /// Returns null in the same cases as ArcHelpers.FillArc.
    /// </summary>
    public static CurveArc toHorArc(Bentley.Geometry.Common.CircularArc arc)
    {
        CurveArc cls = new CurveArc();
        return ArcHelpers.FillArc(arc, cls);
    }

    // 3D
    public static CurveArc toVerArc(Bentley.Geometry.Common.CircularArc arc)
    {
        // Uses the FillArc checks but sets no level and flips no angles. Delta and headings come
        // from the measured radii, and the length comes from the proxy.
        if (arc is null)
            return null;

        CurveArc cls = new CurveArc();

        double Sc = ArcHelpers.FillPlacement(arc, cls);

        double rad = cls.radius_;

        if (-1E-12 < rad && rad < 1E-12) return null;

        IPlacement placement = null;

        arc.GetCircularArc(out placement, out double _,out Angle start, out Angle sweep);

        

        DPoint3d pc = new DPoint3d(0.0, 0.0, 0.0);
        if (placement is PlacementZX zx)
        {
            // The frame vectors that FillPlacement normalized are replaced by the placement's
            // vectors as returned, and pc keeps the origin exactly as GetOriginZX gives it.
            zx.GetOriginZX(out pc, out cls.vecZ_, out cls.vecX_);
        }


        IBoundedParametricCurve proxy = GeometryProxy.BoundedParametricCurveProxy(arc);
        if (proxy == null)
            return null;

        double ls = proxy.Length();
        if (DGNObjects.IsValidLength(ls) == false)
            return null;



        Tuple<double, DPoint3d> start_point = ArcHelpers.GetSta<IBoundedParametricCurve>(proxy, true);
        Tuple<double, DPoint3d> end_point = ArcHelpers.GetSta<IBoundedParametricCurve>(proxy, false);
        DPoint3d sp_end = end_point.Item2;
        DPoint3d sp_start = start_point.Item2;

        DPoint3d center = cls.origin_;
        Tuple<double,double,double> sweep_1 = ArcHelpers.GetSweepAngel(ref  center, ref sp_start, ref sp_end);

        cls.length_ = proxy.Length();

        // Same turn test as FillArc: false only when the sweep from FillPlacement and the measured
        // angle are both positive.
        cls.isTurn_ = Sc > 0 && sweep_1.Item1 > 0 ? false : true;
        cls.delta_ = sweep_1.Item1;
        cls.staStart_ = start_point.Item1;
        cls.staEnd_ = end_point.Item1;
        cls.dirStart_ = sweep_1.Item2;
        cls.dirEnd_ = sweep_1.Item3;

        DPoint3d pe_new = start_point.Item2;
        DPoint3d pe = start_point.Item2;
        DPoint3d pe_old = start_point.Item2;
        // Points are stored as (Y, Z, X) of the evaluated point, so (1,2,3) becomes (2,3,1).
        DPoint3d val11 = new DPoint3d(pe_old.Y, pe.Z, pe_new.X);
        cls.start_ = val11;
        DPoint3d pe_new1 = end_point.Item2;
        DPoint3d pe1 = end_point.Item2;
        DPoint3d pe_old1 = end_point.Item2;
        DPoint3d val12 = new DPoint3d(pe_old1.Y, pe1.Z, pe_new1.X);
        cls.end_ = val12;
        // When the X axis lies along global Z the origin is pc; otherwise it is the stored origin
        // permuted like the end points.
        if (cls.isNormalZ_)
        {
            DPoint3d val10 = pc;
            cls.origin_ = val10;
        }
        else
        {
            DPoint3d val9 = cls.origin_;
            DPoint3d val8 = cls.origin_;
            DPoint3d val7 = cls.origin_;
            DPoint3d val6 = new DPoint3d(val7.Y, val8.Z, val9.X);
            DPoint3d pC = val6;
            DPoint3d val5 = pC;
            cls.origin_ = val5;
        }
        // Start and sweep are stored as the arc gives them, never negated.
        Angle val3 = sweep;
        cls.sweep_angle_ = val3;
        Angle val4 = start;
        cls.start_angle_ = val4;
        return cls;
    }

}
