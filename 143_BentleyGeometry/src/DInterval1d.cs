using System;

namespace Bentley.Geometry
{
    /// <summary>
    /// Closed interval [a,b] with double components for limits.  The interval allows double
    /// double equality test to simulate "empty" and to represent infinite intervals using system
    /// limits.
    /// </summary>
    [Serializable()] public struct DInterval1d
    {
    static double           sNegativeInfinity = -1.0e30;
    static double           sPositiveInfinity = 1.0e30;
    /// <summary>
    /// IsEmpty matches this exact value in both limits.
    /// </summary>
    static double           sEmptyCoordinate = -1.0e-40;                /* As close to zero as we can get */
    /// <summary>
    /// Lower limit.
    /// </summary>
    public double a;
    /// <summary>
    /// Upper limit.
    /// </summary>
    public  double b;
    // swap a,b as necessary to put them in increasing order.
    public void Sort ()
        {
        // Equal limits are left as they are.
        if (this.b < this.a)
            {
            double temp = this.a;
            this.a = this.b;
            this.b = temp;
            }
        }
    // Update the pointers
    //      *aa     = smaller of a, b
    //      *bb     = larger of a, b
    private unsafe void Sort
        (
        double a,
        double b,
        double *aa,
        double *bb
        )
        {
        if (a <= b)
            {
            *aa = a;
            *bb = b;
            }
        else
            {
            *aa = b;
            *bb = a;
            }
        }
    /// <summary>
    /// Construct with both limits equal to the given value.
    /// </summary>
    /// <param name="_a">Value for both limits.</param>
    public DInterval1d (double _a)
        {
        // Gives a zero-length interval at _a.
        b = a = _a;
        }
    /// <summary>
    /// Construct with specific limits.
    /// </summary>
    /// <param name="_a">Lower limit.</param>
    /// <param name="_b">Upper limit.</param>
    public DInterval1d (double _a, double _b)
        {
        // Limits are stored in the given order; most methods here accept a > b and treat the
        // interval as reversed.
        a = _a;
        b = _b;
        }

    /// <summary>
    /// Return an interval whose a,b limits are both the empty coordinate value.
    /// </summary>
    public DInterval1d EmptyInterval ()
        {
        // Both limits are set to sEmptyCoordinate, so IsEmpty
        // returns true for this result.
        DInterval1d emptyInterval;
        emptyInterval.a = sEmptyCoordinate;
        emptyInterval.b = sEmptyCoordinate;
        return emptyInterval;
        }
    /// <summary>
    /// Test if the coordinate is finite, i.e. not "infinitely" far away
    /// </summary>
    /// <param name="q">coordinate to test.</param>
    [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
    public static bool IsFiniteCoordinate  (double q)
        {
        // Strict comparisons: the infinity sentinels themselves count as not finite.
        return  q > sNegativeInfinity && q < sPositiveInfinity;
        }
    /// <summary>
    /// Test if the intervals limits are both finite.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
    public bool IsBounded ()
        {
        return IsFiniteCoordinate (a) && IsFiniteCoordinate (b);
        }
    /// <summary>
    /// Test if the interval is empty.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
    public bool IsEmpty ()
        {
        // Exact equality with sEmptyCoordinate; any other zero-length interval is not empty.
        return a == b && a == sEmptyCoordinate;
        }
    /// <summary>
    /// Test if a coordinate is contained in the inclusive interval, with limits in either order.
    /// </summary>
    /// <param name="x">coordinate to test.</param>
    [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
    public bool Contains (Double x)
        {
        // The product is at most zero exactly when x lies between a and b in either order,
        // including the limits.
        return (x - b) * (x - a) <= 0.0;
        }
    /// <summary>
    /// Test if a coordinate is contained in the inclusive interval.
    /// </summary>
    /// <param name="x">The coordinate value to test</param>
    /// <param name="tolerance">tolerance for comparison</param>
    [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
    public bool Contains (Double x, double tolerance)
        {
        // A negative tolerance is treated as its magnitude, so the tolerance always widens the
        // interval.
        tolerance = Math.Abs (tolerance);
        if (a <= b)
            return a - tolerance <= x && x <= b + tolerance;
        return b - tolerance <= x && x <= a + tolerance;
        }
    /// <summary>
    /// Return extension of this interval using format ParameterExtensionCode.
    /// </summary>
    /// <param name="code">The extension indicator.</param>
    public DInterval1d Extend (ParameterExtensionCode code)
        {
        // Bounded returns the interval unchanged.
        if (code == ParameterExtensionCode.Bounded)
            return this;

        // For an increasing interval, Extend0 pushes the a limit to negative infinity and Extend1
        // pushes b to positive infinity.
        if (this.b >= this.a)
            {
            switch (code)
                {
                case ParameterExtensionCode.Extend0:
                    return new DInterval1d (sNegativeInfinity, this.b);
                case ParameterExtensionCode.Extend1:
                    return new DInterval1d (this.a, sPositiveInfinity);
                case ParameterExtensionCode.Extend01:
                    return new DInterval1d (sNegativeInfinity, sPositiveInfinity);
                }
            }
        else
            {
            // For a reversed interval a is the high end, so extending a goes to positive infinity,
            // keeping the direction of the interval.
            switch (code)
                {
                case ParameterExtensionCode.Extend0:
                    return new DInterval1d (sPositiveInfinity, this.b);
                case ParameterExtensionCode.Extend1:
                    return new DInterval1d (this.a, sNegativeInfinity);
                case ParameterExtensionCode.Extend01:
                    return new DInterval1d (sPositiveInfinity, sNegativeInfinity);
                }
            }
        // Any code not listed above also returns the interval unchanged.
        return this;
        }
    /// <summary>
    /// Test if x is included in an extended interval.
    /// </summary>
    /// <param name="x">Coordinate to test</param>
    /// <param name="code">Indicator for interval extension</param>
    [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
    public bool ExtensionContains
            (
            Double              x,
            ParameterExtensionCode        code
            )
        {
        // Unlike Contains, these tests assume a <= b; a reversed interval gives false under
        // Bounded for every x.
        switch (code)
            {
            case ParameterExtensionCode.Bounded:
                return x >= a && x <= b;

            case ParameterExtensionCode.Extend01:
                return true;

            case ParameterExtensionCode.Extend0:
                return x <= this.b;

            case ParameterExtensionCode.Extend1:
                return x >= this.a;
            }
        // An unlisted code counts as containing every x.
        return true;
        }
    /// <summary>
    /// Test if interval c,d overlaps the (possibly infinite) interval given by
    /// the implied (unarrayed) limits.
    /// </summary>
    /// <param name="c">First limit of interval to test.</param>
    /// <param name="d">Second limit of interval to test.</param>
    /// <param name="code">The indicator for extending the limits of the arrayed interval.</param>
    [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
    public bool ExtensionOverlaps (double c, double d, ParameterExtensionCode code)
        {
        // A doubly extended interval overlaps anything.
        if (code == ParameterExtensionCode.Extend01)
            return true;

        double dL,dH, baseL, baseH;
        // Sort both the test interval and this interval so the comparisons below work with limits
        // in either order.
        if (c <= d)
            {
            dL = c;
            dH = d;
            }
        else
            {
            dL = d;
            dH = c;
            }
        baseL = a;
        baseH = b;
        if (baseL <= baseH)
            {
            baseL = a;
            baseH = b;
            }
        else
            {
            baseL = b;
            baseH = a;
            }

        switch (code)
            {
            case ParameterExtensionCode.Bounded:
                return dH >= baseL && dL <= baseH;
            case ParameterExtensionCode.Extend0:
                /* The test arg extends existing to low end -
                   overlap if my high is within the test interval */
                return dL <= baseH;
            case ParameterExtensionCode.Extend1:
                /* The test arg extends the input interval to its high end -
                   overlap if my low is within test interval.
                */
                return dH >= baseL;
            }

        // An unlisted code counts as overlapping.
        return true;
        }
    /// <summary>
    /// Test if the unextended interval  [a, b] overlaps the (possibly
    /// infinite) interval given by limit args c and d.
    /// </summary>
    /// <param name="c">The extension of the lower limit</param>
    /// <param name="d"> The extension of the upper limit</param>
    [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
    public bool Overlaps (Double c, Double d)
        {
        double cc, dd;
        double myLow, myHigh;

        // Touching limits count as overlap, e.g. [0,1] and [1,2] overlap.
        if (c <= d)
            {
            cc = c;
            dd = d;
            }
        else
            {
            cc = d;
            dd = c;
            }
        myLow = a;
        myHigh = b;
        if (myLow <= myHigh)
            {
            myLow = a;
            myHigh = b;
            }
        else
            {
            myLow = b;
            myHigh = a;
            }
        return dd >= myLow && cc <= myHigh;
        }
    /// <summary>
    /// Return the absolute length of the interval.
    /// </summary>
    public double Length ()
        {
        // Always non-negative, whatever the order of the limits.
        return Math.Abs (b - a);
        }
    /// <summary>
    /// Test if the low and high limits are equal.
    /// </summary>
    [return:
System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
    public bool IsZeroLength ()
        {
        // Exact equality; no tolerance.
        return b == a;
        }
    /// <summary>
    /// Return an interval with expanded size.
    /// New size is (absolute size of the interval)*relDelta + absDelta.
    /// </summary>
    /// <param name="absDelta">Absolute expansion</param>
    /// <param name="relDelta">Relative expansion</param>
    public DInterval1d Expand (Double absDelta, Double relDelta)
        {
        double totalDelta;

        // Each side is pushed outward by |length*relDelta| + |absDelta|, e.g. [0,10] with abs 1
        // and rel 0.1 gives [-2,12]. The total length grows by twice that amount, and the signs of
        // the inputs are ignored.
        totalDelta = Math.Abs ((b - a) * relDelta) + Math.Abs (absDelta);

        DInterval1d interval1d;
        // A reversed interval stays reversed and grows outward in the same way.
        if (a <= b)
            {
            interval1d.a = a - totalDelta;
            interval1d.b = b + totalDelta;
            }
        else
            {
            interval1d.a = a + totalDelta;
            interval1d.b = b - totalDelta;
            }
        return interval1d;
        }

    
    /// <summary>
    /// Create an interval with real-valued coordinates linearly interpolated between this limits.
    /// </summary>
    /// <param name="fractionA">Fraction for the first limit.</param>
    /// <param name="fractionB">Fraction for the second limit.</param>
    public DInterval1d FractionalInterval
            (
            double fractionA,
            double fractionB
            )
        {
        DInterval1d interval;
        // Fractions are not clamped, so the result may extend past the limits or reverse the
        // interval.
        interval.a = this.AtFraction (fractionA);
        interval.b = this.AtFraction (fractionB);
        return interval;
        }
    /// <summary>
    /// Return the point between a and b with fraction f'th fraction 
    /// </summary>
    /// <param name="f">Fraction from a towards b.</param>
    public double AtFraction (double f)
        {
        // At f = 0 this gives a and at 1 gives b, e.g. [2,6] at 0.25 gives 3; a reversed interval
        // interpolates from a downward.
        return (b - a) * f + a;
        }
    /// <summary>
    /// Bound a coordinate by this interval.
    /// </summary>
    /// <param name="c">Coordinate to bound.</param>
    public double Restrict (double c)
        {
        // Clamp into the interval whatever the order of its limits, e.g. [6,2] restricts 7 to 6.
        if (b >= a)
            {
            if (c < a)
                return a;
            if (c > b)
                return b;
            return c;
            }
        if (c < b)
            return b;
        if (c > a)
            return a;
        return c;
        }

    }
}
