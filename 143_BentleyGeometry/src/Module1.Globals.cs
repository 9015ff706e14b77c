using System;
using Bentley.Geometry;

// The native module's global constants and the Bezier evaluation helper that Module1.cs and
// the arc code read; the values follow the callers' comments and the managed copy of the same
// Bezier root search (tolerance 1e-22 relative, step 1e-12, at most 55 steps).
internal partial class Module1
{
    // Chord/arc ratio below which the half-sweep starts from the linear guess, else from sqrt(6(1-r)).
    internal static double aj = 0.8;
    // Half-sweep below which a Newton step is taken as failed and restarted at pi/2.
    internal static double al = 1.0e-10;
    // Newton steps allowed in the inverse elliptic arc length search.
    internal static int ak = 20;

    // Bezier root search: relative function tolerance, iteration limit, step tolerance.
    internal static double bc = 1.0e-22;
    internal static int an = 55;
    internal static double be = 1.0e-12;

    // Finite-difference steps: default relative step, its lower and upper clamps, least absolute step.
    internal static double au = 1.0e-8;
    internal static double ba = 1.0e-12;
    internal static double am = 1.0e-3;
    internal static double bf = 1.0e-10;

    /// <summary>
    /// Value and derivative at u of the Bezier held in the buffer, by de Casteljau steps; needs
    /// at least two coefficients.
    /// </summary>
    internal static unsafe void dc(BezierArray* a, out double f, out double dfdu, double u)
    {
        int order = a->order;
        double* work = stackalloc double[order];
        for (int i = 0; i < order; i++)
            work[i] = a->coffs[i];
        double v = 1.0 - u;
        for (int i = 1; i < order - 1; i++)
            for (int j = 0; j < order - i; j++)
                work[j] = work[j] * v + work[j + 1] * u;
        dfdu = (work[1] - work[0]) * (order - 1);
        f = work[0] * v + work[1] * u;
    }
}
