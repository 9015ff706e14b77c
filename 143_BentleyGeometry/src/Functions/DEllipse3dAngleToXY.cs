namespace Bentley.Geometry.Functions
    {
    /// <summary>
    /// An IRToRRD is an evaluator which computes 2 functions of a real argument and their
    ///   derivatives.  Hence the name contains <c>IR</c> -> <c>RRD</c>.
    /// </summary>
    public class DEllipse3dAngleToXY : IRToRRD
	{
	private DEllipse3d 	mEllipse;

	public DEllipse3dAngleToXY (ref DEllipse3d ellipse)
	    {
	    mEllipse = ellipse;
	    }

	/// <summary>
	/// Gives the XY of the ellipse point at angle u in radians. The third and fourth outputs are
	/// dx/du and dy/du, taken from the tangent; nothing is differentiated with respect to a second
	/// variable.
	/// </summary>
	public virtual bool	        EvaluateRToRRD     (double u,out double f0, out double f1,out double dfdu,out double dfdv)
	    {
	    DPoint3d	xyz;
	    DVector3d	tangent;
	    Angle	    theta;

	    theta = Angle.FromRadians (u);
	    xyz   = mEllipse.PointAtAngle (theta, out tangent);

	    f0 = xyz.x;
	    f1 = xyz.y;
	    dfdu = tangent.x;
	    dfdv = tangent.y;
	    return true;
	    }

	/// <summary>
	/// Same as above but without derivatives; z is dropped in both.
	/// </summary>
	public virtual bool EvaluateRToRR (double u, out double f0, out double f1)
	    {
	    DPoint3d xyz;
	    Angle     theta;

	    theta = Angle.FromRadians (u);
	    xyz   = mEllipse.PointAtAngle(theta);

	    f0 = xyz.x;
	    f1 = xyz.y;
	    return true;
	    }

	    
	}
    }
