/*
 * Finds the parameters in [0,1] where a one-variable polynomial, held as Bernstein (Bezier)
 * coefficients, is zero. A BezierArray is a fixed-capacity coefficient buffer with a scratch
 * buffer; Add fills it, de Casteljau subdivision restricts it to a subinterval, and Evaluate
 * returns value and derivative. UnivariateBezierRoots01 solves orders 2 to 4 directly. For higher
 * orders it first finds the critical points by recursing on the coefficient differences. It then
 * searches each monotone piece with SearchMonotoneInterval, which subdivides that piece to [0,1]
 * and runs the bracketed Newton/bisection in NewtonIterationIn01. NewtonIterationIn01 rewrites the
 * coefficients of the array it runs on.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
{
/// <summary>
/// Structure for evaluating roots of univariate Bezier function.
/// </summary>
internal class BezierArray{
/// <summary>
/// Capacity is fixed at construction; only the first order entries are meaningful.
/// </summary>
public double[] coffs;                                               // buffer for input/output Bezier coefficients in Bernstein basis
/// <summary>
/// Scratch copy used by Evaluate so that coffs keeps its values.
/// </summary>
public double[] workCoffs;                                           // buffer for in-place subdivide evaluation and split
/// <summary>
/// Number of coefficients, so the polynomial degree is order-1.
/// </summary>
public int order;                                                    // number of coefficients in use
/// <summary>
/// Both buffers get the same capacity, so any dest or roots array passed to other methods needs at
/// least this array's order.
/// </summary>
public BezierArray(int allocatedOrder)
{
    coffs = new double[allocatedOrder];
    workCoffs = new double[allocatedOrder];
    }
/// <summary>
/// Only the count is reset; old values stay in the buffer until Add overwrites them.
/// </summary>
public void Clear() { order = 0; }
/// <summary>
/// Appends one coefficient, or returns false and leaves order unchanged when the buffer is full.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
public bool Add(double value)
    {
    int i;
    double[] buffer = coffs;
    i = order;
    if (i < buffer.Length)
        {
        buffer[i] = value;
        this.order += 1;
        return true;
        }

    return false;
}
/// <summary>
/// Appends coffA[i]-value for each of the orderA inputs. Bernstein basis functions sum to 1, so
/// this shifts the whole function down by value. Add sits before the &amp;&amp; so a failed earlier
/// append never short-circuits later ones; the result is false if any append failed.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
public bool AddWithOffset(double[] coffA, int orderA, double value)
    {
    bool boolstat = true;
    int i;
    for (i = 0; i < orderA; i++)
        {
        boolstat = Add(coffA[i] - value) && boolstat;
        }
    return boolstat;
}
/// <summary>
/// Copies min(order, dest.Length) coefficients and returns that count; with order 5 and dest length
/// 3, it copies 3.
/// </summary>
public int CopyOut(double[] dest)
{
    int count, i;               // number to copy and destination index
    int capacity;                                              // limit
    int limit;
    count = order;
    capacity = dest.Length;
    if (capacity >= count)
        limit = count;
    else
        {
        limit = capacity;
        }
    count = limit;
    for (i = 0; i < count; i++)
        {
        dest[i] = coffs[i];
        }

    return count;
}
/// <summary>
/// De Casteljau: dest gets the coefficients of the [0,u] piece reparametrized to [0,1]. After pass
/// j, entry j is final. Example: a,b,c with u=0.5 gives a, (a+b)/2, (a+2b+c)/4. dest.coffs must
/// hold order entries.
/// </summary>
public void SubdivideLeft(BezierArray dest, double u)
    {
    dest.order = order;
    int i, j, k;
    double[] values;
    int previous;
    double v = 1.0 - u;
    for (i = 0; i < order; i++)
        {
        dest.coffs[i] = coffs[i];
        }
    // Simple minded bubble with lots of duplicate subtraction . . .
    for (j = 1, k = order; j < k; j++)
        {
        // The sweep runs downward so values[previous] still holds the previous level when it is
        // read.
        for (i = k - 1; i >= j; i--)
            {
            values = dest.coffs;
            previous = i - 1;
            values[i] = values[previous] * v + values[i] * u;
            }
        k = order;
        }
    }
/// <summary>
/// Mirror of SubdivideLeft: dest gets the [u,1] piece. After pass k, entry order-1-k is final.
/// Example: a,b,c with u=0.5 gives (a+2b+c)/4, (b+c)/2, c.
/// </summary>
public void SubdivideRight(BezierArray dest, double u)
    {
    dest.order = order;
    int i, j;
    double[] values;
    int k, last, m;
    double v = 1.0 - u;
    for (i = 0; i < order; i++)
        {
        dest.coffs[i] = coffs[i];
        }
    // Simple minded bubble with lots of duplicate subtraction . . .
    for (k = 1, j = order; k < j; k++)
        {
        // The sweep runs upward so values[m+1] is read before it is overwritten.
        for (last = j - 1 - k, m = 0; m <= last; m++)
            {
            values = dest.coffs;
            values[m] = values[m + 1] * u + values[m] * v;
            }
        j = order;
        }
    }

/// <summary>
/// Control-polygon vertex i sits at abscissa i/(order-1). The first edge whose ends have product
/// &lt;= 0 is interpolated linearly. Example: -1,1,3 crosses on edge 1 with zero=0.5, giving
/// (0+0.5)/2 = 0.25. If SafeDivide reports failure, the edge's left vertex is used.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
public bool FirstPolygonCrossing([Description("x value of first crossing")]out double crossing)
    {
    double[] coffs = this.coffs;        // work with local pointer to speed up loop with repeated dereference of pointer to member
    double previous = coffs[0];
    int i, j;
    double zero, current;
    for (i = 1, j = order; i < j; i++)
        {
        current = coffs[i];
        if (current * previous <= 0.0)
            {
            if (!Geometry.SafeDivide(out zero, -previous, current - previous, 0.0))
                zero = 0.0;
            crossing = ((double)(i - 1) + zero) / (this.order - 1);
            return true;
            }
        previous = current;
        }


    crossing = 0.0;
    return false;
}

/// <summary>
/// Runs order-2 de Casteljau passes down to two values, then interpolates them. The derivative is
/// (order-1) times their difference. Example: a,b,c at u=0.5 gives value (a+2b+c)/4 and derivative
/// c-a. Needs order &gt;= 2.
/// </summary>
public void Evaluate([Description("computed value")]out double value, [Description("comptued derivative")]out double derivative, double u)
    {
    int i, j;
    for (i = 0; i < order; i++)
        workCoffs[i] = coffs[i];
    // Simple minded bubble with lots of duplicate subtraction . . .
    double v = 1.0 - u;
    double[] work;
    int k;
    for (i = 1, k = order; i < k - 1; i++)
        {
        for (j = 0; j < order - i; j++)
            {
            work = this.workCoffs;
            work[j] = work[j + 1] * u + work[j] * v;
            }
        k = order;
        }
    work = this.workCoffs;
    derivative = (work[1] - work[0]) * ((double)order - 1);
    value = work[0] * v + work[1] * u;
    }

/// <summary>
/// Cap on Newton/bisection steps before NewtonIterationIn01 gives up.
/// </summary>
static int maxIteration =       55;
/// <summary>
/// Multiplied by the end-to-end coefficient change to get the function tolerance.
/// </summary>
static double s_functionRelTol =      1.0e-22;
/// <summary>
/// Convergence is judged on the size of the parameter step, not on the function value.
/// </summary>
static double s_stepTolerance = 1.0e-12;

/// <summary>
/// If the first polygon edge heads against the overall change, coffs[1] is set to coffs[0];
/// likewise the last edge. Example: 2,3,-1,-4 has total -6 and start slope 1, so coffs[1] becomes
/// 2. Changes coffs in place and needs order &gt;= 2.
/// </summary>
public void FlattenEndSlopes()
    {
    int k = order;
    double[] values = coffs;         // work with local pointer for speed
    double last = values[k - 1];
    double first = values[0];
    double totalChange = last - first;
    double endSlope = last - values[k - 2];
    double startSlope = values[1] - first;
    if (startSlope * totalChange < 0.0)
        values[1] = first;
    if (endSlope * totalChange < 0.0)
        values[k - 2] = values[k - 1];
}
// ASSUME: order initialized.   coffs has values
[return: MarshalAs(UnmanagedType.U1)]
public bool NewtonIterationIn01([Description("Computed root")]out double root)
    {
    double functionTolerance, step, lastStep, function, dFunction;
    double lowerLimit, upperLimit;
    int numIteration;

    // Scaled by the end-to-end change, so equal end values give a zero tolerance and the endpoint
    // tests below cannot accept.
    functionTolerance =
        Math.Abs(coffs[order - 1] - coffs[0]) * s_functionRelTol;

    root = 0.0;

    // Flattening comes before the endpoint tests and permanently alters coffs.
    FlattenEndSlopes();

    if (Math.Abs(coffs[0]) < functionTolerance)
        {
        root = 0.0;
        return true;
        }
    if (Math.Abs(coffs[order - 1]) < functionTolerance)
        {
        root = 1.0;
        return true;
        }
    // With nonzero ends of one sign, no bracket exists and the method reports failure.
    if (coffs[order - 1] * coffs[0] > 0.0)
        {
        return false;
        }

    // Find crossing of pole and use as initial guess ...
    if (!this.FirstPolygonCrossing(out root))
        return false;
    // The polygon crossing is the starting guess; hitting the tolerance here returns it at once.
    Evaluate(out function, out dFunction, root);
    if (Math.Abs(function) < functionTolerance)
        return true;
    // Now start with safe values - - lower limit at the negative end, upper limit at the positive end --
    if (coffs[0] < 0.0)
        {
        lowerLimit = 0.0;
        upperLimit = 1.0;
        }
    else
        {
        lowerLimit = 1.0;
        upperLimit = 0.0;
        }

    // Prime with huge last step so first step is bisection ..
    lastStep = 1.0;
    step = 1.0;
    for (numIteration = 0; numIteration < maxIteration; numIteration++)
        {
        // Check newton - - against function bounds or against reducing step by factor of 2 ...
        double u = root;
        // Newton is rejected when its target lies outside the bracket (both signed offsets agree)
        // or when |function/dFunction| exceeds half the previous step.
        if (((u - upperLimit) * dFunction - function) * ((u - lowerLimit) * dFunction - function) > 0.0
            || (Math.Abs(function * 2.0) > Math.Abs(lastStep * dFunction)))
            {
            // Newton bad ... do bisection ...
            lastStep = step;
            // step is signed because upperLimit may be below lowerLimit, and root becomes the
            // bracket midpoint.
            step = (upperLimit - lowerLimit) * 0.5;
            root = step + lowerLimit;
            }
        else
            {
            // Newton ok ...
            lastStep = step;
            step = function / dFunction;
            root = root - step;
            }

        if (Math.Abs(step) < s_stepTolerance)
            {
            return true;
            }

        Evaluate(out function, out dFunction, root);
        // Replacing the limit on the same sign keeps the function negative at lowerLimit and
        // non-negative at upperLimit.
        if (function < 0.0)
            {
            lowerLimit = root;
            }
        else
            {
            upperLimit = root;
            }
        }

    return false;
    }

// Find some root in the interval
[return: MarshalAs(UnmanagedType.U1)]
public bool SearchMonotoneInterval
            ([Description("computed root")]out double root,
            double lowerLimit,
            double upperLimit,
            BezierArray leftCoff,
            BezierArray rightCoff
            ) {
        // Clearing the scratch orders first means a failed search leaves no stale coefficients
        // counted.
        leftCoff.order = 0;
        rightCoff.order = 0;
        double rootEdge;
        if (lowerLimit == 0.0)
            {
            if (upperLimit == 1.0)
                {
                return NewtonIterationIn01(out root);
                }
            else
                {
                // The [0,upper] piece is rescaled to [0,1], so its root t maps back to t*upper.
                SubdivideLeft(leftCoff, upperLimit);
                if (leftCoff.NewtonIterationIn01(out rootEdge))
                    {
                    root = rootEdge * upperLimit;
                    return true;
                    }
                }
            }
        else
            {
            // The [lower,1] piece is rescaled; its root t maps back to lower + t*(1-lower).
            SubdivideRight(rightCoff, lowerLimit);
            if (upperLimit == 1.0)
                {
                if (rightCoff.NewtonIterationIn01(out rootEdge))
                    {
                    root = (1.0 - lowerLimit) * rootEdge + lowerLimit;
                    return true;
                    }
                }
            else
                {
                double intervalLength = upperLimit - lowerLimit;
                // Within the [lower,1] piece, upper sits at (upper-lower)/(1-lower). Example:
                // lower 0.2 and upper 0.6 cut at 0.5, and t maps to 0.2 + 0.4*t.
                rightCoff.SubdivideLeft(leftCoff, intervalLength / (1.0 - lowerLimit));
                if (leftCoff.NewtonIterationIn01(out rootEdge))
                    {
                    root = intervalLength * rootEdge + lowerLimit;
                    return true;
                    }
                }
            }
        root = 0.0;
        return false;
    }
public void EvaluateRangeAndShape
(
[Description("algebraically smallest coefficient")]out double aMin,
[Description("algebraically largest coefficient")]out double aMax,
[Description("number of positive slope edges")]out int numUp,
[Description("number of negative slope edges")]out int numDown,
[Description("number of zero slope edges")]out int numZero
)
    {
    double thisCentroid;
    int i;
    double diff;
    double[] values;
    double first = coffs[0];
    aMax = first;
    aMin = first;
    numZero = 0;
    numDown = 0;
    numUp = 0;

    // Each of the order-1 polygon edges adds to exactly one counter. Example: 1,3,3,0 gives min 0,
    // max 3, and one up, one zero and one down edge.
    for (i = 1; i < order; i++)
        {
        values = coffs;
        thisCentroid = values[i];
        diff = thisCentroid - values[i - 1];
        if (thisCentroid < aMin)
            aMin = thisCentroid;
        if (thisCentroid > aMax)
            aMax = thisCentroid;
        if (diff > 0.0)
            numUp += 1;
        else if (diff < 0.0)
            numDown += 1;
        else
            numZero += 1;
        }
    }
[return: MarshalAs(UnmanagedType.U1)]
public static bool UnivariateBezierRoots01(BezierArray polynomial, BezierArray roots)
{
    int polynomialOrder, i;
    // roots is emptied before any check, so every early return leaves it empty.
    roots.order = 0;
    polynomialOrder = polynomial.order;
    // Sanity filters ..
    if (polynomialOrder < 2 || polynomialOrder > roots.coffs.Length)
        return false;
    double fmin,fmax;
    int numUp, numDown, numZero;
    polynomial.EvaluateRangeAndShape(out fmin, out fmax, out numUp, out numDown, out numZero);
    // All coefficients are of one sign, hence no roots.
    if (fmax * fmin > 0.0)
        {
        return true;
        }
    polynomialOrder = polynomial.order;
    // All edges flat means equal coefficients, and fmax*fmin <= 0 forces them to zero. Order 4
    // then reports 0, 1/3, 2/3, 1.
    if (numZero == polynomialOrder - 1)
        {
        // All coefficients are zero: report evenly spaced parameters across the interval.
        roots.Add(0.0);
        for (i = 1; i < numZero; i++)
            {
            roots.Add((double)i / numZero);
            }
        roots.Add(1.0);
        }
    //---------------------------------------------------------------------------------
    // Linear: single crossing of the chord.
    //---------------------------------------------------------------------------------
    else if (polynomialOrder == 2)
        {
        double[] values = polynomial.coffs;
        double f0 = values[0];
        double root;
        if (f0 == 0.0)
            {
            root = 0.0;
            }
        else
            {
            double f1 = values[1];
            if (f1 == 0.0)
                {
                root = 1.0;
                }
            else
                {
                // The chord root f0/(f0-f1); for example, 2,-2 gives 0.5.
                root = -(f0 / (f1 - f0));
                }
            }
        roots.Add(root);
        }

    else if (polynomialOrder == 3)
        {
    //---------------------------------------------------------------------------------
    // Explicit quadratic root search ...
    //---------------------------------------------------------------------------------
        double[] roots1 = new double[10];
        double c0,c1,c2;
        double[] values = polynomial.coffs;
        c0 = values[0];
        c1 = values[1];
        c2 = values[2];
        
        int numRoots = Roots.SolveBezierQuadric(c0,c1,c2, 0.0, roots1, true);
        double lastRoot = -1.0;
        for (i = 0; i < numRoots; i++)
            {
            // A value is added only if it is first or exceeds the value just before it, so
            // adjacent repeats are reported once.
            if (i == 0 || roots1[i] > lastRoot)
                {
                roots.Add(roots1[i]);
                }
            lastRoot = roots1[i];
            }

        // Unlike the one-sign case, finding no root here returns false.
        return roots.order > 0;
        }
    else if (polynomialOrder == 4)
        {
    //---------------------------------------------------------------------------------
    // Explicit cubic root search ...
    //---------------------------------------------------------------------------------
        double [] roots1= new double[10];
        double c0,c1,c2,c3;
        double[] values = polynomial.coffs;
        c0 = values[0];
        c1 = values[1];
        c2 = values[2];
        c3 = values[3];
        
        int numRoots = Roots.SolveBezierCubic(c0,c1,c2,c3,0.0, roots1, true);
        double lastRoot = -1.0;
        for (i = 0; i < numRoots; i++)
            {
            if (i == 0 || roots1[i] > lastRoot)
                {
                roots.Add(roots1[i]);
                }
            lastRoot = roots1[i];
            }
        return roots.order > 0;
        }
    else
    {
    //---------------------------------------------------------------------------------
    // High degree polynomial.  Monotone segmentation.
    //---------------------------------------------------------------------------------
    if (numUp == 0 || numDown == 0)
        {
        // Whew ... 1 sign change and no extrema in the graph. Safe to iterate ...
        double parameter;
        // One-directional edges make the polygon, and so the curve, monotone, so one bracketed
        // search suffices.
        if (polynomial.NewtonIterationIn01(out parameter))
            {
            roots.Add(parameter);
            return true;
            }
        else
            return false;        // this is for NO_CONVERGE ...
        }
    int nDerivative = polynomialOrder - 1;
    BezierArray derivative = new BezierArray(polynomialOrder);
    BezierArray criticalPoint = new BezierArray(polynomial.order);
    BezierArray criticalValue = new BezierArray(polynomial.order);

    int numSearchInterval, searchIndex, neighborIndex;
    double relTol, relTol1, rangeLength;
    // Make sure tolerances are tight enough to get intersection at the singleton pole of linear cases ...
    rangeLength = fmax - fmin;
    relTol = s_doubleRootRelTol * rangeLength;
    relTol1 = s_doubleRootRelTol1 * rangeLength;
    derivative.order = 0;

    // Coefficient differences give the derivative up to the positive factor order-1, which does
    // not move its roots.
    for (i = 0; i < nDerivative; i++)
        {
        double[] values = polynomial.coffs;
        derivative.Add(values[i + 1] - values[i]);
        }

    // The recursion's return value is ignored; only the critical parameters it adds are used.
    UnivariateBezierRoots01(derivative, criticalPoint);
    numSearchInterval = criticalPoint.order;

    // Make sure 1.0 is in there ..
    if (numSearchInterval == 0 || criticalPoint.coffs[numSearchInterval - 1] < 1.0)
        {
        criticalPoint.Add(1.0);
        numSearchInterval++;
        }

    for (i = 0; i < numSearchInterval; i++)
        {
        double slope;
        // Values go straight into criticalValue.coffs; criticalValue.order stays 0.
        polynomial.Evaluate(out criticalValue.coffs[i], out slope, criticalPoint.coffs[i]);
        }
    roots.order = 0;
    double lowerLimit = 0.0;
    double lowerValue = polynomial.coffs[0];
    BezierArray leftCoff = new BezierArray(polynomial.order),
                rightCoff = new BezierArray(polynomial.order);
    // A critical point at 0.0 does not close a search interval.
    searchIndex = criticalPoint.coffs[0] != 0.0 ? 0 : 1;
    neighborIndex = searchIndex + 1;
    // The loop stops when roots reaches polynomial.order.
    while (searchIndex < numSearchInterval && roots.order < polynomial.order)
        {
        double upperLimit = criticalPoint.coffs[searchIndex];
        double value = criticalValue.coffs[searchIndex];         // function value at upperLimit ...
        bool skipSearch = false;
        // Is this a local min or max - - if so skip the rigorous search ...
        if (searchIndex < numSearchInterval - 1
            && lowerLimit < upperLimit
            && upperLimit < criticalPoint.coffs[neighborIndex])
            {
            double neighborValue = criticalValue.coffs[neighborIndex];
            if (neighborValue * lowerValue > 0.0)
                {
                // The looser relTol applies when the extremum shares the previous value's sign;
                // the tighter relTol1 applies otherwise.
                double rel = (value * lowerValue > 0.0) ? relTol : relTol1;
                if (Math.Abs(value) < rel)        // we know the absolute tolerance is ok
                    {
                    roots.Add(criticalPoint.coffs[searchIndex]);
                    searchIndex += 1;
                    neighborIndex += 1;
                    // Quick up/down bump ...
                    upperLimit = criticalPoint.coffs[searchIndex];
                    value = neighborValue;
                    skipSearch = true;
                    }
                }
            }
        double r;
        if (!skipSearch
            && polynomial.SearchMonotoneInterval(out r, lowerLimit, upperLimit, leftCoff, rightCoff)
            && r != -1.0)
            {
            roots.Add(r);
            }

        lowerLimit = upperLimit;
        lowerValue = value;
        searchIndex += 1;
        neighborIndex += 1;
        // The interval ending at 1 is the last one searched.
        if (!(upperLimit < 1.0))
            break;
        }
    }
return true;
}

/// <summary>
/// Relative to fmax-fmin; used for near-touching extrema whose value shares the sign of the
/// previous critical value.
/// </summary>
const double s_doubleRootRelTol = 1.0e-8;
/// <summary>
/// The tighter tolerance, for extrema whose value has the opposite sign from the previous critical
/// value.
/// </summary>
const double s_doubleRootRelTol1 = 1.0e-12;
}
// End of struct BezierArray
}
