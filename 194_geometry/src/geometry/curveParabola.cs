/*
 * Stores a parabolic segment as three points, Start, Ip and End, and converts it to and from a
 * platform B-spline. toParabola accepts only a B-spline with exactly three control points and
 * copies them in order. createCurve turns them back into an open order-3 B-spline.
 */
namespace geometry;


using Bentley.Geometry;
using Bentley.Geometry.Common;


public sealed class CurveParabola : CurveItem
{
    private wrapper.WPoint3d start_;
    private wrapper.WPoint3d ip_;
    private wrapper.WPoint3d end_;
    private symb.BaseSymb symboloby_;

    public wrapper.WPoint3d Start 
    {
        get { return start_; }
        set { this.start_ = value; } 
    }
    public wrapper.WPoint3d Ip
    {
        get { return ip_; }
        set { this.ip_ = value; }
    }
    public wrapper.WPoint3d End
    {
        get { return end_; }
        set { this.end_ = value; }
    }

    public IPrimitiveCurve createCurve(AbstractFactory factory)
    {
        IBsplineCurveConstruction res = factory.NewBsplineCurve();
        DPoint3d s = start_.op_Implicit();
        res.AddControlPoint(s);
        DPoint3d ip = ip_.op_Implicit();
        res.AddControlPoint(ip);
        DPoint3d e = end_.op_Implicit();
        res.AddControlPoint(e);
        res.SetClosed(false);
        // Order 3 with three control points is one quadratic segment: a parabola from Start to End
        // whose end tangents point toward Ip.
        res.SetOrder(3);
        return res;
    }

    public string getLayerName()
    {
        if (symboloby_ != null && symboloby_.Level != null) 
        {
            return (symboloby_.Level.Name);
        }
        return null;
    }

   public static CurveParabola toParabola(
       BsplineCurve curve
       )
    {
        const int CONST3 = 3;
        // Any other control-point count yields null.
        if (curve.GetControlPointCount() != CONST3) 
        {
            return null;
        }
        CurveParabola cls = new CurveParabola();
        DPoint3d point3d = new DPoint3d(0, 0, 0);
        curve.TryGetControlPoint(0, out point3d);
        cls.start_ = wrapper.WPoint3d.toPoint(point3d);
        curve.TryGetControlPoint(1, out point3d);
        cls.ip_ = wrapper.WPoint3d.toPoint(point3d);
        curve.TryGetControlPoint(2, out point3d);
        cls.end_ = wrapper.WPoint3d.toPoint(point3d);

        // The level is read from the curve itself and stored on the symbology.
        symb.Level level = new symb.Level(curve);
        if(level!= null) 
        {
            if (cls.symboloby_ == null) 
            {
                cls.symboloby_ = new symb.BaseSymb();
            }
            cls.symboloby_.Level = level; 
        }     
        
        return cls;
    }

    public static CurveParabola toParabola(
       wrapper.WPoint3d start,
       wrapper.WPoint3d ip,
       wrapper.WPoint3d end
       )
    {
       
        CurveParabola cls = new CurveParabola();
        // The points are kept as given; symbology stays the default one from the constructor.
        cls.start_ = start;
        cls.ip_ = ip;
        cls.end_ = end;
       

        return cls;
    }

    public CurveParabola() 
    {
        start_ = null;
        ip_ = null;
        end_ = null;
        // symboloby_ starts non-null, so getLayerName depends only on whether a level was set.
        symboloby_ = new symb.BaseSymb();   
    }


}
