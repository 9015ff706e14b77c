using System;

namespace Bentley.Geometry
{
/// <summary>
/// Real roots of low degree polynomials in the standard basis (coefficient i multiplies x^i),
/// and the crossings of an implicit line with the unit circle.
/// </summary>
public static class Roots
    {
    /// <summary>
    /// Roots of c[0] + c[1] x + c[2] x^2 (c[2] nonzero) into s; returns their number (0, 1 or 2).
    /// </summary>
    public static int SolveQuadric (double[] c, double[] s)
	{
	double a = c[2], b = c[1], d = c[0];
	double disc = b * b - 4.0 * a * d;
	if (disc < 0.0)
	    return 0;
	if (disc == 0.0)
	    {
	    s[0] = -b / (2.0 * a);
	    return 1;
	    }
	// The root of larger magnitude first, the other from the product of roots, avoiding cancellation.
	double t = -0.5 * (b + (b >= 0.0 ? Math.Sqrt (disc) : -Math.Sqrt (disc)));
	s[0] = t / a;
	s[1] = d / t;
	return 2;
	}

    /// <summary>
    /// Roots of c[0] + c[1] x + c[2] x^2 + c[3] x^3 (c[3] nonzero) into s; returns their number.
    /// </summary>
    public static int SolveCubic (double[] c, double[] s)
	{
	double A = c[2] / c[3], B = c[1] / c[3], C = c[0] / c[3];
	// x = y - A/3 gives y^3 + p y + q = 0.
	double p = B - A * A / 3.0;
	double q = 2.0 * A * A * A / 27.0 - A * B / 3.0 + C;
	double disc = q * q / 4.0 + p * p * p / 27.0;
	int n;
	if (disc > 0.0)
	    {
	    double r = Math.Sqrt (disc);
	    s[0] = Cbrt (-q / 2.0 + r) + Cbrt (-q / 2.0 - r);
	    n = 1;
	    }
	else if (disc == 0.0)
	    {
	    double u = Cbrt (-q / 2.0);
	    s[0] = 2.0 * u;
	    n = 1;
	    if (u != 0.0)
		s[n++] = -u;
	    }
	else
	    {
	    double phi = Math.Acos (Math.Max (-1.0, Math.Min (1.0, -q / 2.0 / Math.Sqrt (-p * p * p / 27.0))));
	    double t = 2.0 * Math.Sqrt (-p / 3.0);
	    for (n = 0; n < 3; n++)
		s[n] = t * Math.Cos ((phi - 2.0 * Math.PI * n) / 3.0);
	    }
	for (int i = 0; i < n; i++)
	    s[i] -= A / 3.0;
	return n;
	}

    /// <summary>
    /// Roots of c[0] + ... + c[4] x^4 (c[4] nonzero) into s; returns their number (Ferrari's method).
    /// </summary>
    public static int SolveQuartic (double[] c, double[] s)
	{
	double A = c[3] / c[4], B = c[2] / c[4], C = c[1] / c[4], D = c[0] / c[4];
	// x = y - A/4 gives y^4 + p y^2 + q y + r = 0.
	double AA = A * A;
	double p = B - 3.0 * AA / 8.0;
	double q = C - A * B / 2.0 + AA * A / 8.0;
	double r = D - A * C / 4.0 + AA * B / 16.0 - 3.0 * AA * AA / 256.0;
	double[] coffs = new double[4];
	int n;
	if (r == 0.0)
	    {
	    // y (y^3 + p y + q) = 0
	    coffs[0] = q; coffs[1] = p; coffs[2] = 0.0; coffs[3] = 1.0;
	    n = SolveCubic (coffs, s);
	    s[n++] = 0.0;
	    }
	else
	    {
	    // One real root z of the resolvent cubic splits the quartic into two quadratics.
	    double[] z = new double[3];
	    coffs[0] = r * p / 2.0 - q * q / 8.0; coffs[1] = -r; coffs[2] = -p / 2.0; coffs[3] = 1.0;
	    SolveCubic (coffs, z);
	    double u = z[0] * z[0] - r;
	    double v = 2.0 * z[0] - p;
	    double tol = 1.0e-14 * Math.Max (1.0, Math.Max (Math.Abs (r), z[0] * z[0]));
	    if (Math.Abs (u) < tol) u = 0.0; else if (u > 0.0) u = Math.Sqrt (u); else return 0;
	    if (Math.Abs (v) < tol) v = 0.0; else if (v > 0.0) v = Math.Sqrt (v); else return 0;
	    double[] roots2 = new double[2];
	    coffs[0] = z[0] - u; coffs[1] = q < 0.0 ? -v : v; coffs[2] = 1.0;
	    n = SolveQuadric (coffs, roots2);
	    for (int i = 0; i < n; i++)
		s[i] = roots2[i];
	    coffs[0] = z[0] + u; coffs[1] = q < 0.0 ? v : -v;
	    int n2 = SolveQuadric (coffs, roots2);
	    for (int i = 0; i < n2; i++)
		s[n++] = roots2[i];
	    }
	for (int i = 0; i < n; i++)
	    s[i] -= A / 4.0;
	return n;
	}

    /// <summary>
    /// Intersections (c,s) of the line h + u0*c + u90*s = 0 with the unit circle c^2 + s^2 = 1.
    /// status: the number of intersections (0, 1 for tangency, 2), -1 when u0 and u90 vanish
    /// with h nonzero, -2 when all three vanish (every circle point is on the line). Returns the
    /// number of intersections.
    /// </summary>
    public static int IntersectImplicitLineUnitCircle (ref double c0, ref double s0, ref double c1, ref double s1, ref int status,
		double h, double u0, double u90, double tol)
	{
	double mag = Math.Sqrt (u0 * u0 + u90 * u90);
	if (mag <= tol * Math.Abs (h) || mag == 0.0)
	    {
	    status = h == 0.0 ? -2 : -1;
	    return 0;
	    }
	// Unit normal of the line and its signed distance from the circle center.
	double nx = u0 / mag, ny = u90 / mag;
	double d = -h / mag;
	if (Math.Abs (d) > 1.0 + tol)
	    {
	    status = 0;
	    return 0;
	    }
	if (Math.Abs (d) >= 1.0 - tol)
	    {
	    c0 = d >= 0.0 ? nx : -nx;
	    s0 = d >= 0.0 ? ny : -ny;
	    status = 1;
	    return 1;
	    }
	double w = Math.Sqrt (1.0 - d * d);
	c0 = d * nx - w * ny;
	s0 = d * ny + w * nx;
	c1 = d * nx + w * ny;
	s1 = d * ny - w * nx;
	status = 2;
	return 2;
	}

    static double Cbrt (double x)
	{
	return x < 0.0 ? -Math.Pow (-x, 1.0 / 3.0) : Math.Pow (x, 1.0 / 3.0);
	}
    }
}
