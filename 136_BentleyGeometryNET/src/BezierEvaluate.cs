namespace Bentley.GeometryNET
{
/// <summary>
/// Evaluation and arc length of a (rational) Bezier given by homogeneous control points.
/// </summary>
public static partial class Bezier
{
/// <summary>
/// Cartesian point, first and second derivative at a fraction. False (zeros) if the weight at the fraction is zero.
/// The control points are not changed.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
public static bool TryEvaluate (DPoint4d[] points, int order, double fraction, out DPoint3d xyz, out DVector3d tangent, out DVector3d secondDerivative)
    {
    DPoint4d[] work = new DPoint4d[System.Math.Max (order, 3)];
    System.Array.Copy (points, work, order);
    EvaluateAndDifferentiateInPlace (work, order, fraction, 2);
    DPoint4d X = work[0], dX = work[1], ddX = work[2];
    xyz = new DPoint3d ();
    tangent = secondDerivative = new DVector3d ();
    if (X.w == 0.0)
        return false;
    // P = X/w, P' = (X' - P w')/w, P'' = (X'' - 2 P' w' - P w'')/w
    double a = 1.0 / X.w;
    DVector3d P = new DVector3d (X.x * a, X.y * a, X.z * a);
    DVector3d dP = new DVector3d ((dX.x - P.x * dX.w) * a, (dX.y - P.y * dX.w) * a, (dX.z - P.z * dX.w) * a);
    secondDerivative = new DVector3d (
        (ddX.x - 2.0 * dP.x * dX.w - P.x * ddX.w) * a,
        (ddX.y - 2.0 * dP.y * dX.w - P.y * ddX.w) * a,
        (ddX.z - 2.0 * dP.z * dX.w - P.z * ddX.w) * a);
    xyz = new DPoint3d (P.x, P.y, P.z);
    tangent = dP;
    return true;
    }

/// <summary>
/// Length of the Bezier between two fractions (Gauss quadrature of the speed, 3 points on each of 2*order intervals).
/// The length is positive whichever fraction is larger.
/// </summary>
public static double Length (DPoint4d[] points, int order, bool xyOnly, double fraction0, double fraction1)
    {
    return System.Math.Abs (GaussianQuadrature.Integrate (new BezierLengthIntegrand (points, order, xyOnly), fraction0, fraction1, 1.0 / (2 * order), 3));
    }
}
}
