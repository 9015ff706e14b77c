/*
 * Stores a transition spiral as a ZX placement, start and end radii and bearings, type, length and
 * active fractions, and converts to and from the platform's TransitionSpiral. toSpiral accepts
 * only clothoids of valid length whose placement normal lies along global Z. It converts radii and
 * length with Item.MetricToUor and copies bearings and fractions unchanged. createCurve sets every
 * stored value back on a new spiral construction. Spiral types pass through
 * DGNObjects.covert_spirals_ex in both directions.
 */
namespace geometry;


using Bentley.Geometry;
using Bentley.Geometry.Common;

public sealed class CurveSpiral : CurveItem
{
    private double start_radius_;
    private double end_radius_;

    private Angle start_bearing_;
    private Angle end_bearing_;

    private SpiralType type_;

    private DPoint3d origin_;

    private DVector3d vecZ_;
    private DVector3d vecX_;

    private double length_;

    private double start_fraction_;
    private double end_fraction_;

    private symb.BaseSymb symbology_;

    
 
    public double Length
    {
        get { return length_; }
        set { this.length_ = value; }
    }
    public double StartRadius
    {
        get { return start_radius_; }
        set { this.start_radius_ = value; }
    }
    public double EndRadius
    {
        get { return end_radius_; }
        set { this.end_radius_ = value; }
    }
    public Angle StartBearing
    {
        get { return start_bearing_; }
        set { this.start_bearing_ = value; }
    }
    public Angle EndBearing
    {
        get { return end_bearing_; }
        set { this.end_bearing_ = value; }
    }
    public SpiralType SpiralType
    {
        get { return type_; }
        set { this.type_ = value; }
    }
    public DPoint3d Origin
    {
        get { return origin_; }
        set { this.origin_ = value; }
    }
    public DVector3d VecZ
    {
        get { return vecZ_; }
        set { this.vecZ_ = value; }
    }
    public DVector3d VecX
    {
        get { return vecX_; }
        set { this.vecX_ = value; }
    }

    public double ActiveStartFraction
    {
        get { return start_fraction_; }
        set { this.start_fraction_ = value; }
    }
    public double ActiveEndFraction
    {
        get { return end_fraction_; }
        set { this.end_fraction_ = value; }
    }




    public IPrimitiveCurve createCurve(AbstractFactory factory)
    {
        ITransitionSpiralConstruction res = factory.NewTransitionSpiral();
        DVector3d vecX = this.vecX_;
        DVector3d vecZ = this.vecZ_;
        DPoint3d pc = this.origin_;
        // The placement is rebuilt from origin, Z and X as stored, before bearings, radii,
        // fractions and type are applied.
        PlacementZX placement = new PlacementZX(pc, vecZ, vecX);
        
        res.SetPlacement(placement);
        Angle eb = this.start_bearing_;
        res.SetStartBearing(eb);
        Angle eb_0 = this.end_bearing_;
        res.SetEndBearing(eb_0);
        res.SetStartRadius(this.start_radius_);
        res.SetEndRadius(this.end_radius_);
        res.SetActiveStartFraction(this.start_fraction_);
        res.SetActiveEndFraction(this.end_fraction_);

        SpiralType spiralType = this.type_;
        // The stored SpiralType is mapped back to the platform's spiral type.
        res.SetSpiralType(DGNObjects.covert_spirals_ex(spiralType));
        return res;
    }

    public static CurveSpiral toSpiral(
        TransitionSpiral sp 
        )
    {

         // A null spiral, or any type that does not map to Clothoid, yields null.
         if (sp != null && SpiralType.Clothoid == DGNObjects.covert_spirals_ex(sp.GetSpiralType()))
        {
             CurveSpiral cls = new CurveSpiral();
            // A failed length check or placement extraction also yields null, and the partly built
            // cls is dropped.
            if (DGNObjects.IsValidLength(sp.Length()) && extractPlacement(cls,sp))
            {
                // Radii and length are converted with Item.MetricToUor; fractions and bearings are
                // copied unchanged.
                cls.start_radius_ = Item.MetricToUor(sp.GetStartRadius());
                cls.end_radius_ = Item.MetricToUor(sp.GetEndRadius());
                cls.start_fraction_ = sp.GetActiveStartFraction();
                cls.end_fraction_ = sp.GetActiveEndFraction();
                Angle startBear = sp.GetStartBearing();
                cls.start_bearing_ = startBear;
                Angle endBear = sp.GetEndBearing();
                cls.end_bearing_ = endBear;
                cls.length_ = Item.MetricToUor(sp.Length());
                
                return cls;
            }

            return null;
        }
        return null;
       }

    /// <summary>
    /// Returns null when no symbology or level is set.
    /// </summary>
    public string getLayerName() 
    {
        if (symbology_ != null && symbology_.Level != null)
        {
            return (symbology_.Level.Name);
        }
        return null;
    }
   
    /// <summary>
    /// For a ZX placement whose normal lies along global Z, either way up, this stores the
    /// converted origin, the normalized normal and the X axis as returned, then returns true.
    /// Otherwise it returns false and leaves cls untouched; only the bad-normal case is logged.
    /// </summary>
    static bool extractPlacement(CurveSpiral cls, TransitionSpiral sp)
    {
        IPlacement placement = sp.GetPlacement();
        if (placement is PlacementZX zx)
        {

            DPoint3d origin = new DPoint3d(0.0, 0.0, 0.0);
            DVector3d down = new DVector3d(0.0, 0.0, 0.0);
            DVector3d vec = new DVector3d(0.0, 0.0, 0.0);
            zx.GetOriginZX(out origin, out down, out vec);
            down.NormalizeInPlace();
            DVector3d down_2 = new DVector3d(0.0, 0.0, 1.0);
            if (down.IsParallelOrOppositeTo(ref down_2) == false)
            {
                object[] arg = new object[0];
                icm.Log.Error(string.Format("Invalid NormalZ while extracting a placement", arg));
                return false;
            }
            DPoint3d pc = Item.MetricToUor(origin);
            cls.origin_ = pc;
            DVector3d zn = down;
            cls.vecZ_ = zn;
            DVector3d vec5 = vec;
            cls.vecX_ = vec5;
            return true;
        }
        return false;
    }
}
