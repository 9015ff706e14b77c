using System;

namespace Bentley.Geometry
{
public static partial class Bezier
    {
    /// <summary>
    /// Point and first two derivatives (cartesian) of a rational Bezier at fraction f. Returns
    /// false where the weight is zero.
    /// </summary>
    public static bool TryEvaluate (DPoint4d[] points, int order, double f, out DPoint3d xyz, out DVector3d derivative1, out DVector3d derivative2)
	{
	DPoint4d[] work = new DPoint4d[order];
	Array.Copy (points, work, order);
	EvaluateAndDifferentiateInPlace (work, order, f, 2);
	DPoint4d d1 = order > 1 ? work[1] : DPoint4d.Zero;
	DPoint4d d2 = order > 2 ? work[2] : DPoint4d.Zero;
	return DPoint4d.TryNormalize (ref work[0], ref d1, ref d2, out xyz, out derivative1, out derivative2);
	}

    /// <summary>
    /// Point of a rational Bezier at fraction f. Returns false where the weight is zero.
    /// </summary>
    public static bool TryEvaluate (DPoint4d[] points, int order, double f, out DPoint3d xyz)
	{
	DVector3d derivative1, derivative2;
	return TryEvaluate (points, order, f, out xyz, out derivative1, out derivative2);
	}

    /// <summary>
    /// Unsigned arc length between fractions f0 and f1, by 3-point Gauss rules on intervals no
    /// longer than 1/(2*order).
    /// </summary>
    public static double Length (DPoint4d[] points, int order, bool xyOnly, double f0, double f1)
	{
	BezierLengthIntegrand integrand = new BezierLengthIntegrand (points, order, xyOnly);
	return Math.Abs (GaussianQuadrature.Integrate (integrand, f0, f1, 0.5 / order, 3));
	}
    }
}
