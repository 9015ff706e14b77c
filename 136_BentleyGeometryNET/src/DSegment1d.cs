using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Bentley.GeometryNET
{
/*---------------------------------------------------------------------------------**//**
* Segment/interval in double (real number, or 1D coordinate) space.
*
* The segment is directed -- i.e. two segments with the same start/end double values but
* reversed start and end are different segments.
*
* Segments have no inherent restriction of start/end magnitude relations. However, the
* overlap, extension and fractional interval methods of this class assume the segment's
* start is smaller or equal than its end. For segments with flipped a and b fields, use
* the Sort method to sort them prior to the invocation of those methods. Both Sort and
* Reverse methods are provided for convenience.
*
* Unbounded segments are handled by using special magnitude values to represent +/- infinite
* (see the code for supporting methods' behaviors for actual magnitudes).
*
* Empty intervals are represented by setting the start and end fields to a special
* magnitude (see the code for methods' behaviors for actual magnitude used).
*
* Since the describe features involve (at least comparison) ordering information for the
* segment, the projection methods also assume such an ordering (+ Sort/Reverse methods included
* for convenience purposes). However, methods taking a number and return true/false for it to be
* contained in this segment or not (including the Contains and Extend methods) are also provided
* for the case of the segment bounding an unordered domain.
* @bsistruct
+---------------+---------------+---------------+---------------+---------------+------*/
[Serializable]
[StructLayout(LayoutKind.Sequential, Pack=8)]
[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes" )]
public struct DSegment1d
    {
//! Start coordinate of the interval.
internal double        a;
//! End coordinate of the interval.
internal double        b;


/*---------------------------------------------------------------------------------**//**
* @description Swap a and b if necessary to be in ascending order.
+---------------+---------------+---------------+---------------+---------------+------*/
public void Sort ()
    {
    // The comparison is strict, so equal ends are left untouched.
    if (b < a)
        {
        double      temp = a;
        a = b;
        b = temp;
        }
    }

/*---------------------------------------------------------------------------------**//**
* @description Sort two values
+---------------+---------------+---------------+---------------+---------------+------*/
static void Sort
(
double a,
double b,
[Description("smaller of a, b")]
out double aa,
[Description("larger of a,b")]
out double bb
)
    {
    // Equal inputs take this branch, so aa and bb are both a.
    if (a <= b)
        {
        aa = a;
        bb = b;
        }
    else
        {
        aa = b;
        bb = a;
        }
    }

/*=================================================================================**//**
* @description Instance Constructor for a zero-length segment in double space.
* @param _a IN start/end value.
+---------------+---------------+---------------+---------------+---------------+------*/
public DSegment1d (double _a)
    {
    b = _a;
    a = _a;
    }
    
/*---------------------------------------------------------------------------------**//**
* @description Instance constructor for a segment in double space.
* @param _a IN start value
* @param _b IN end value
+---------------+---------------+---------------+---------------+---------------+------*/
public DSegment1d (double _a, double _b)
    {
    a = _a;
    b = _b;
    }

/*=================================================================================**//**
* @description Convenience method to create an empty interval in double space.
+---------------+---------------+---------------+---------------+---------------+------*/
public static DSegment1d EmptyInterval ()
    {
    DSegment1d  s;

    s.a = s.b = sEmptyCoordinate;
    return s;
    }

/*---------------------------------------------------------------------------------**//**
* @description The segment with reversed start and end.
+---------------+---------------+---------------+---------------+---------------+------*/
public DSegment1d Reverse()
    {
    DSegment1d          prReverse;

    prReverse.a = b;
    prReverse.b = a;
    return prReverse;
    }    
    
/*=================================================================================**//**
* @description Property representing the start coordinate of the interval
* @remarks Getter returns a, and the setter sets a.
* @see End
+---------------+---------------+---------------+---------------+---------------+------*/
public double Start
    {
    get {return a;}
    set {a = value; }
    }    

/*---------------------------------------------------------------------------------**//**
* @description Property representing the end coordinate of the interval.
* @remarks Getter returns b, and the setter sets b.
* @see Start
+---------------+---------------+---------------+---------------+---------------+------*/
public double End
    {
    get {return b;}
    set {b = value; }
    }
    
/*=================================================================================**//**
* @description Check whether a double is finite (i.e., does not contain infinite or NaN values).
* @return True if the value is valid coordinate magnitude, false if too big.
+---------------+---------------+---------------+---------------+---------------+------*/
[return: MarshalAsAttribute (UnmanagedType.U1)]
public static bool IsFiniteCoordinate (double q)
    {
    // The comparisons are strict, so the sentinel magnitudes themselves (+/-1e30 and beyond) count
    // as non-finite.
    return (q > sNegativeInfinity && q < sPositiveInfinity);
    }
/*---------------------------------------------------------------------------------**//**
* @description Check whether a segment is bounded (i.e., both a and b are valid finite coordinates)
* @return True if the interval is bounded, false if unbounded
+---------------+---------------+---------------+---------------+---------------+------*/
[return: MarshalAsAttribute (UnmanagedType.U1)]
public bool IsBounded ()
    {
    // Both ends must lie strictly inside the sentinel range. An interval reaching either sentinel
    // is unbounded.
    return (a > sNegativeInfinity && a < sPositiveInfinity
           && b > sNegativeInfinity && b < sPositiveInfinity);
    }

/*---------------------------------------------------------------------------------**//**
* @description Check whether a segment is a single point
* @return True if the segment is bounded and zero length.
+---------------+---------------+---------------+---------------+---------------+------*/
[return: MarshalAsAttribute (UnmanagedType.U1)]
public bool IsSinglePoint ()
    {
    // Only a is range-checked. When the length is below Geometry.SmallAngle, b is then within that
    // distance of a finite a.
    return (a > sNegativeInfinity && a < sPositiveInfinity
           && Math.Abs (b - a) < Geometry.SmallAngle);
    }
                
/*---------------------------------------------------------------------------------**//**
* @description Check whether a segment is empty (i.e., has identical start/end flagged bogus coordinates)
* @return True if the interval is empty, false if valid
+---------------+---------------+---------------+---------------+---------------+------*/
[return: MarshalAsAttribute (UnmanagedType.U1)]
public bool IsEmpty ()
    {
    // This is an exact comparison against the sentinel value. A segment whose ends are equal but
    // at any other value is not empty.
    return a == b && a == sEmptyCoordinate;
    }     
/*---------------------------------------------------------------------------------**//**
* @description Check whether a coordinate is contained in the segment or its two endpoints.
* @param x IN coordinate to test
* @return True if the point is between start and end, i.e., contained by this segment.
* @remarks The segment needs not be ordered -- this method will return true for any order.
+---------------+---------------+---------------+---------------+---------------+------*/
[return: MarshalAsAttribute (UnmanagedType.U1)]
public bool    Contains
(
double              x
)
    {
    // The product of the two signed offsets is zero or negative exactly when x lies between a and
    // b, in either order. For example, a=5, b=2, x=3 gives (3-2)*(3-5) = -2, so it is contained.
    // Endpoints give zero and are included.
    return (x - b ) * (x - a) <= 0.0;
    }

/*---------------------------------------------------------------------------------**//**
* @description Check whether a coordinate is contained in the segment or its two endpoints
*  with a tolerance on both ends.
* @param x IN coordinate to test
* @param tolerance IN extra distance on either side to accept as contained.
* @return True if the point is between start and end (+-tolerance), i.e., contained by this segment.
* @remarks The segment needs not be ordered -- this method will return true for any order.
+---------------+---------------+---------------+---------------+---------------+------*/
[return: MarshalAsAttribute (UnmanagedType.U1)]
public bool    Contains
(
double              x, 
double              tolerance
)
    {
    double  ad, bd;
    // A negative tolerance is treated as its magnitude, so it widens and never shrinks the test
    // range.
    tolerance = Math.Abs (tolerance);
    ad = a;
    bd = b;
    if (ad <= bd)
        return ad - tolerance <= x && x <= bd + tolerance;
    else
        return bd - tolerance <= x && x <= ad + tolerance;
    }

/*---------------------------------------------------------------------------------**//**
* @description Return an extended version of this interval.
* @param code IN controls extension direction.
* @return Extended interval.
+---------------+---------------+---------------+---------------+---------------+------*/
public DSegment1d    Extend
(
ParameterExtensionCode    code
)
    {
    if (code == ParameterExtensionCode.None)
        return this;
        
    switch (code)
        {
        case ParameterExtensionCode.Extend01:
            {
            DSegment1d          prResult;
            // The result keeps this segment's direction. An ascending or zero-length segment
            // becomes (-inf, +inf); a descending one becomes (+inf, -inf).
            if (b >= a)
                {
                prResult.a = sNegativeInfinity;
                prResult.b = sPositiveInfinity;
                }
            else
                {
                prResult.a = sPositiveInfinity;
                prResult.b = sNegativeInfinity;
                }
            return prResult;
            }
        case ParameterExtensionCode.Extend0:
            {
            DSegment1d          prResult;
            // Only the start is replaced. It goes to the infinity that lies on the start side for
            // the segment's direction.
            if (b >= a)
                {
                prResult.a = sNegativeInfinity;
                prResult.b = b;
                }
            else
                {
                prResult.a = sPositiveInfinity;
                prResult.b = b;
                }
            return prResult;
            }
        case ParameterExtensionCode.Extend1:
            {
            DSegment1d          prResult;
            // Only the end is replaced. It goes to the infinity that lies on the end side for the
            // segment's direction.
            if (b >= a)
                {
                prResult.a = a;
                prResult.b = sPositiveInfinity;
                }
            else
                {
                prResult.a = a;
                prResult.b = sNegativeInfinity;
                }
            return prResult;
            }
        default:        
            return this; 
        }
    }

/*---------------------------------------------------------------------------------**//**
* @description Test whether a point lies in the extension of this interval.
* @param x       IN point to check
* @param code    IN extension mode.
* @return True if the point lies in the extended interval.
+---------------+---------------+---------------+---------------+---------------+------*/
[return: MarshalAsAttribute (UnmanagedType.U1)]
public bool    ExtensionContains
(
double              x, 
ParameterExtensionCode    code
)
    {
    switch (code)
        {
        case ParameterExtensionCode.None:
            // These tests compare against a and b directly, so they assume a <= b. Extend0 means
            // unbounded below b, and Extend1 means unbounded above a.
            return x >= a && x <= b;
        case ParameterExtensionCode.Extend01:
            return true;
        case ParameterExtensionCode.Extend0:
            return x <= b;
        case ParameterExtensionCode.Extend1:
            return x >= a;
        default:
            return true;
        }
    }

/*---------------------------------------------------------------------------------**//**
* @description Test whether the external version of the given range overlaps the range.
* @param c       IN other range endpoint
* @param d       IN other range endpoint
* @param code    IN extension mode.
* @return True if there is any overlap.
* @remarks The incoming two values can be in either order.
+---------------+---------------+---------------+---------------+---------------+------*/
[return: MarshalAsAttribute (UnmanagedType.U1)]
public bool    ExtensionOverlaps
(
double               c, 
double               d,
ParameterExtensionCode         code
)
    {
    // Full extension overlaps everything, so ordering of the inputs is not needed.
    if (code == ParameterExtensionCode.Extend01)
        return true;
    double              a0, a1, b0, b1, t;
    // Both ranges are put in ascending order, so callers may pass either range in any direction.
    if (c <= d)
        {
        a0 = c;
        a1 = d;
        }
    else
        {
        a0 = d;
        a1 = c;
        }
    b1 = b;
    b0 = a;
    if (b0 > b1)
        {
        t= b0;
        b0 = b1;
        b1 = t;
        }
    switch (code)
        {
        case ParameterExtensionCode.None:
            // The ranges are closed, so ranges that share only an endpoint count as overlapping.
            return a1 >= b0 && a0 <= b1;
        case ParameterExtensionCode.Extend0:
            // Extended downward, this range only needs the other's lower end at or below its upper
            // end.
            return a0 <= b1;
        case ParameterExtensionCode.Extend1:
            return a1 >= b0;
        default:
            return true;
        }
    }

/*---------------------------------------------------------------------------------**//**
* @description Test whether two ranges overlap
* @param c       IN other range endpoint
* @param d       IN other range endpoint
* @return True if the two ranges overlap.
+---------------+---------------+---------------+---------------+---------------+------*/
[return: MarshalAsAttribute (UnmanagedType.U1)]
public bool    Overlaps
(
double               c, 
double               d
)
    {
    double              a0, a1, b0, b1, t;
    if (c <= d)
        {
        a0 = c;
        a1 = d;
        }
    else
        {
        a0 = d;
        a1 = c;
        }
    b1 = b;
    b0 = a;
    if (b0 > b1)
        {
        t= b0;
        b0 = b1;
        b1 = t;
        }
    // The ranges are closed; touching endpoints count as overlap. For example, [0,2] and [2,5]
    // overlap.
    return a1 >= b0 && a0 <= b1;
    }
        
/*=================================================================================**//**
* @description Computes the length of this segment.
* @return       The absolute length of the segment, i.e., the absolute difference between the end and start.
* @see IsZeroLength
+---------------+---------------+---------------+---------------+---------------+------*/
public double Length() 
    {
    return Math.Abs( b-a );
    }

/*---------------------------------------------------------------------------------**//**
* @description Check whether a segment is a zero length.
* @return True if zero, false otherwise
* @remarks Note that a segment flagged as empty "interval" is considered to have both start and end set to a negative arbitrary
* magnitude. This means that simple comparison with 0 "length" is insufficient to identified such intervals. You need
* to use either this method or call the IsEmpty method before trusting such "zero"-valued intervals.
+---------------+---------------+---------------+---------------+---------------+------*/
[return: MarshalAsAttribute (UnmanagedType.U1)]
public bool IsZeroLength() 
    {
    // This is exact equality with no tolerance, unlike IsSinglePoint.
    return b == a;
    }

/*---------------------------------------------------------------------------------**//**
* @param absDelta       IN absolute extra length to add (if positive)
* @param relDelta       IN relative extra length to add (if positive)
* @description Return an expanded version of a segment. The delta values are applied on both sides.
* @return Expanded version of the instance
+---------------+---------------+---------------+---------------+---------------+------*/
public DSegment1d    Expand
(
double              absDelta,
double              relDelta
)
    {
    // The relative part uses the signed length and the absolute part may be negative, so Abs makes
    // both widen the interval. For example, a=2, b=6, relDelta=0.1, absDelta=1 gives delta = 0.4 +
    // 1 = 1.4 and a result of [0.6, 7.4].
    double              delta = Math.Abs ((b - a) * relDelta) + Math.Abs (absDelta);
    double              aa, bb;
    aa = a;
    bb = b;
    if (aa <= bb)
        {
        DSegment1d          prResult;
        prResult.a = aa - delta;
        prResult.b = bb + delta;
        return prResult;
        }
    else
        {
        // A reversed segment is widened outward while keeping its direction: the start moves up
        // and the end moves down.
        DSegment1d          prResult;
        prResult.a = aa + delta;
        prResult.b = bb - delta;
        return prResult;
        }
    }

        
/*=================================================================================**//**
* @description Return the rang of indicated by a fractional interval of the instance.
* @param         fractionA      IN start fraction (0=start of this instance, 1=end of this segment)
* @param         fractionB      IN end fraction (0=start of this instance, 1=end of this segment)
* @return A segment corresponding to the input fractional values.
+---------------+---------------+---------------+---------------+---------------+------*/
public DSegment1d   FractionalInterval
(
double          fractionA,
double          fractionB
)
    {
    DSegment1d          prResult;
    // The result's direction follows the fraction order, so fractionA > fractionB gives a reversed
    // interval.
    double              temp = AtFraction (fractionB);
    prResult.a = AtFraction (fractionA);
    prResult.b = temp;
    return prResult;
    }

/*---------------------------------------------------------------------------------**//**
* @param         f          IN fraction to evaluate
* @description Return the ordinate matching a particular linear combination of this and the other segment end
* @return       The number of the position which is the indicated fraction of the way from a to b.
* @remarks Note that if the segment is ordered (a less than b) then the fraction positions within the range (<=0 for before a and >=1 for after b), whereas if its not ordered then the fraction runs backward due to linear combination.
+---------------+---------------+---------------+---------------+---------------+------*/
public double AtFraction
(
double f
)
    {
    double              aa = a;
    // f=0 gives a and f=1 gives b. Values outside [0,1] extrapolate along the same line. For
    // example, a=2, b=6, f=0.25 gives 3. For a > b the positions run downward.
    return (b - aa) * f + aa;
    }

/*---------------------------------------------------------------------------------**//**
* @param         x               IN coordinate/abscissa to project
* @param         fraction        OUT fractional position of x within the segment
* @description Compute the fractional position of the input coordinate within the instance.
* @return Result of the safe division of the offset of x from the start by the segment's signed length.
* @remarks The input coordinate needs not actually lie in the segment.
+---------------+---------------+---------------+---------------+---------------+------*/
[return: MarshalAsAttribute (UnmanagedType.U1)]
public bool ToFraction
(
double                    x, 
[Description("fractional position of x within the segment")]
out double                 fraction
)
    {
    double          aa;
    aa = a;
    // The divisor is the signed length b-a. 0.0 is passed as the fallback value when the division
    // cannot be done, as for a zero-length segment.
    return Geometry.SafeDivide (out fraction, x - aa, b - aa, 0.0);
    }


/*---------------------------------------------------------------------------------**//**
* @description Return a point in the instance closest to the input.
* @param c    IN ordinate to restrict to the range
* @return Restricted ordinate.
* @remarks The end points of this range need not be ordered.
+---------------+---------------+---------------+---------------+---------------+------*/
public double Restrict
(
double     c
)
    {
    double          aa;
    double          bb;
    bb = b;
    aa = a;
    // The range may be unordered. The nearer end in value is chosen by comparing against the
    // smaller and larger end.
    if (bb >= aa)
        {
        if (c < aa)
            return aa;
        else if (c > bb)
            return bb;
        else
            return c;
        }
    else
        {
        if (c < bb)
            return bb;
        else if (c >aa)
            return aa;
        else
            return c;
        }
    }


/*---------------------------------------------------------------------------------**//**
* @description Get fractions of the intersection with the range 0 to 1.
* @param         fractionA  OUT fractional positions within [0..1] positions of start and end of bounded intersection.
* @param         fractionB  OUT fractional bounds in the instance
* @return True if the intersection is not empty.
* @bsimethod                                                    
+---------------+---------------+---------------+---------------+---------------+------*/
[return: MarshalAsAttribute (UnmanagedType.U1)]
public bool FractionalDirectedOverlapWith01
(
[Description("intersection fractions in 01")]
out DSegment1d     fractionA,    
[Description("intersection fractions in the instance")]
out DSegment1d     fractionB
)
    {
    double    ax, bx, t;

    // Both out parameters get the empty interval first, so every false return leaves them in a
    // defined state.
    DSegment1d        prFA = EmptyInterval ();
    fractionA = prFA;
    DSegment1d          prFB = EmptyInterval ();
    fractionB=  prFB;

    // Empty or unbounded instances return false with both outputs left as empty intervals.
    if (!IsEmpty () && IsBounded ())
        {
        // A near-zero length would make ToFraction divide by almost nothing. So the whole instance
        // is reported as fractions 0 to 1, and only a is tested against [0,1].
        if (IsSinglePoint ())
            {
            ax = a;
            if (ax < 0.0 || ax > 1.0)
                return false;
            DSegment1d        prA;  
            prA.a = (ax);
            prA.b = (ax);
            fractionA = (prA);
            DSegment1d        prF;
            prF.a = (0.0);
            prF.b = (1.0);
            fractionB = prF;
            return true;
            } 

        ax = a;
        bx = b;
        if (bx <= ax)
            {
            t = bx;
            bx = ax;
            ax = t;
            }

        // Clip the sorted copy to the unit range. The fields a and b stay unchanged.
        if (ax < 0.0)
            ax = 0.0;
        if (bx > 1.0)
            bx = 1.0;

        // These tests run after clipping. An ax still above 1 means the whole interval lies right
        // of 1, and a bx below 0 means it lies left of 0. A touching endpoint (ax==1 or bx==0)
        // still counts as overlap and yields a single-point result.
        if (ax > 1.0)
            return false;
        if (bx < 0.0)
            return false;

        fractionA.a = (ax);
        fractionA.b = (bx);
        // fractionB is measured along this instance, not along the sorted copy. For a reversed
        // segment it therefore runs backward. For example, a=1.5, b=-0.5 clips to [0,1], and
        // ToFraction gives 0.75 for 0 and 0.25 for 1. The result is false if either division
        // fails.
        return ToFraction (ax, out fractionB.a) && ToFraction (bx, out fractionB.b);
        }
    return false;
    }

#region HIDE SEGMENT FROM INTELLISENSE
/// <summary>
/// Magnitudes at or beyond 1e30 represent infinity. Coordinates must stay well inside this range
/// for the finiteness tests to mean anything.
/// </summary>
private static double  sNegativeInfinity = -1.0e30;
private static double  sPositiveInfinity = 1.0e30;
/// <summary>
/// This is the marker value IsEmpty compares both ends against.
/// </summary>
private static double  sEmptyCoordinate = -1.0e-40;
#endregion
    
    
        
}
}
