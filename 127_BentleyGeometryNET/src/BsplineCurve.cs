namespace Bentley.GeometryNET
{
using System.Collections.Generic;
using Bentley.GeometryNET.Common;

///<summary>
///<para> This class inherits from CurvePrimitive, and defines the BcurveCurve class in Bentley C# Native code. </para>
///</summary>
public partial class BsplineCurve : CurvePrimitive, Bentley.GeometryNET.Common.IBsplineCurve, Bentley.GeometryNET.Common.IBsplineCurveConstruction
    {
    /// <summary>
    /// These fields only gather input for the step-by-step construction interface; they are not
    /// read until ValidateConstruction hands them to SetPolesAndOrder.
    /// </summary>
    List<DPoint3d>  m_controlPoints;
    List<double>    m_weights;
    List<double>    m_knots;
    int             m_order;
    bool            m_closed;

    /// <summary> Overriden to avoid dual dispatch .
    /// <para>This function is a simpler entry point for IGeometry objects to enter the dispatch process. 
    ///       There is no shortage of IGeometry methods.  Publically expected callers should
    ///       start method calls that work on an individual geometry instance with this call. It
    ///       invokes the handler's doDDHanlde (IBsplineCurve) method.   </para>
    /// </summary>
    public virtual void DispatchToDDHandler(Bentley.GeometryNET.Common.AbstractDDHandler handler) { handler.DDHandle((Bentley.GeometryNET.Common.IBsplineCurve)this); }

    /// <summary>Overridden to avoid dual dispatch</summary>
    public override Bentley.GeometryNET.Common.IGeometry AsIGeometry
        {
        get { return this; }
        }

    /// <summary>
    ///<para> Construct a bspline curve with poles and knots  </para>
    /// </summary>
    public static BsplineCurve CreateFromPoles
    (
    System.Collections.Generic.IList<Bentley.GeometryNET.DPoint3d> pole,
    System.Collections.Generic.IList<double> knot,
    int order,
    bool closed
    )
    {
    // A failed SetPolesAndOrder makes every CreateFromPoles overload return null rather than
    // throw, so callers must check the result.
    BsplineCurve curve = new BsplineCurve ();

    if (curve.SetPolesAndOrder (pole, null, knot, order, closed, true))
        return curve;

    return null;
    }

    /// <summary>
    ///<para> Construct a bspline curve with poles  </para>
    /// </summary>
    public static BsplineCurve CreateFromPoles
    (
    System.Collections.Generic.IList<Bentley.GeometryNET.DPoint3d> pole,
    int order
    )
    {
    BsplineCurve curve = new BsplineCurve ();

    // With null weights and knots, the knots are left for SetPolesAndOrder to supply; this
    // overload is always open.
    if (curve.SetPolesAndOrder (pole, null, null, order, false, true))
        return curve;

    return null;
    }
    
    /// <summary>
    ///<para> Construct a bspline curve with poles  </para>
    /// </summary>
    public static BsplineCurve CreateFromPoles
    (
    System.Collections.Generic.IList<Bentley.GeometryNET.DPoint3d> pole,
    int order,
    bool closed
    )
    {
    BsplineCurve curve = new BsplineCurve ();

    if (curve.SetPolesAndOrder (pole, null, null, order, closed, true))
        return curve;

    return null;
    }

    /// <summary>
    ///<para> Construct a bspline curve with poles, weights and knots  </para>
    /// </summary>
    public static BsplineCurve CreateFromPoles
    (
    System.Collections.Generic.IList<Bentley.GeometryNET.DPoint3d> pole,
    System.Collections.Generic.IList<double> weight,
    System.Collections.Generic.IList<double> knot,
    int order,
    bool closed,
    bool weightsAlreadyApplied
    )
    {
    BsplineCurve curve = new BsplineCurve ();

    // weightsAlreadyApplied states whether the poles are already multiplied by their weights; the
    // other overloads pass true with no weights.
    if (curve.SetPolesAndOrder (pole, weight, knot, order, closed, weightsAlreadyApplied))
        return curve;

    return null;
    }

    ///<summary>
    /// <para> Sets the order in BsplineCurve object.   </para>
    ///</summary>
    public virtual bool SetOrder(int order)
        {
        // No range check is made here; a bad order only shows up as a false result from
        // ValidateConstruction.
        m_order = order;
        return true;
        }

    ///<summary>
    /// <para> Sets the boolean check for Closed in BsplineCurve object.   </para>
    ///</summary>
    public virtual bool  SetClosed(bool closed)
        {
        m_closed = closed;
        return true;
        }
    
    ///<summary>
    /// <para>  Adds a control point in BsplineCurve object.   </para>
    ///</summary>
    public virtual bool AddControlPoint(Bentley.GeometryNET.DPoint3d controlPoint)
        {
        // Lists are created on first add, so a curve with no added weights or knots passes null
        // for them to SetPolesAndOrder.
        if (null == m_controlPoints)
            m_controlPoints = new System.Collections.Generic.List<Bentley.GeometryNET.DPoint3d>();

        // Points, weights and knots are kept in the order added; duplicates are kept as they are.
        m_controlPoints.Add (controlPoint);
        return true;
        }

    ///<summary>
    /// <para>  Adds a weight in BsplineCurve object.   </para>
    ///</summary>
    public virtual bool AddWeight(double weight)
        {
        if (null == m_weights)
            m_weights = new System.Collections.Generic.List<double>();

        m_weights.Add (weight);
        return true;
        }

    ///<summary>
    /// <para>  Adds a knot in BsplineCurve object .   </para>
    ///</summary>
    public virtual bool AddKnot(double knot)
        {
        if (null == m_knots)
            m_knots = new System.Collections.Generic.List<double>();
         
        m_knots.Add (knot);
        return true;       
        }

    ///<summary>
    /// <para> Validate the BsplineCurve object as a CG one in Native code with the inputs.   </para>
    ///</summary>
    public virtual bool ValidateConstruction()
        {
        // This is the only place the collected values are checked, and it always treats any
        // weights as already applied.
        return SetPolesAndOrder (m_controlPoints, m_weights, m_knots, m_order, m_closed, true);
        }
    }
}
