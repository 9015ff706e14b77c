using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
{
/// <summary>
/// Static helpers for axis aliasing, safe division, 2x2 solving, min/max tracking, fraction
/// clamping with extension codes, and tolerance comparisons; ReverseTail is the only instance
/// member and uses no fields.
/// </summary>
public struct Geometry
    {
    /// <summary>
    /// Given a 3D axis number, return the same axis if it is in the range 0..2,
    /// otherwise return axis+3 or axis-3 into that range.
    /// </summary>
    public static int Cyclic3dAxis (int axis)
        {
        if (axis >= 0)
            {
            if (axis < 3)
                return axis;
            if (axis < 6)
                return axis - 3;
            // Past 5 this is plain modulo 3, e.g. 7 - 3*2 = 1; it is never reached for 0..5, which
            // return earlier.
            return axis - 3 * (axis / 3);
            }

        // substitute axis/3 truncation for a floor() function 
        var i0 = axis + 3;
        if (i0 >= 0)
            return i0;

        // Below -3 this maps the negative value onto 0..2 like a floor-based modulo, e.g. -4 gives
        // 2 - (3 % 3) = 2 and -5 gives 2 - (4 % 3) = 1.
        return 2 - (-1 - axis) % 3;
        }
    /// <summary>
    /// Given a 4D axis number, alias it to one of the defined axis constants.
    /// </summary>
    public static int Cyclic4dAxis (int axis)
        {return axis & 3;}

    /// <summary>
    /// Given a 2D axis number, alias it to one of the defined axis constants.
    /// </summary>
    public static int Cyclic2dAxis (int axis)
        {return axis & 1;}

#region Numeric and Array methods

    /// <summary>
    /// Relative threshold shared by all the safe divides, Solve2x2 and
    /// NormalizeAndClampFractionToSweep; changing it shifts every "too small" decision together.
    /// </summary>
    static double s_safeDivideRelTol = 1.0e-14;
    /// <summary>
    /// On exit, 'quotient' contains the a safe numerator / denominator.  If the denominator is large enough compared to the
    /// numerator, the quotient is the simple ratio; otherwise 'quotient' is set to the defaultQuotient.
    /// </summary>
    [return: MarshalAs (UnmanagedType.U1)]
    public static bool SafeDivide ([Description("Computed quotient.")]out double quotient, double numerator, double denominator, double defaultQuotient)
        {
        // The test is relative to the numerator, so 0/0 takes the default (0 <= 0) while
        // 1e-20/1e-30 is accepted as a normal ratio.
        if (System.Math.Abs (denominator) <= System.Math.Abs (numerator) * s_safeDivideRelTol)
            {
            quotient = defaultQuotient;
            return false;
            }
        quotient = numerator / denominator;
        return true;
        }

    /// <summary>
    /// Replace 'a0' with a0 / denominator,
    /// returning false and leaving 'a0' unmodified if the ratio is unsafe due to division by almost zero.
    /// </summary>
    [return: MarshalAs (UnmanagedType.U1)]
    public static bool SafeDivideInPlace
        (
        ref double a0,
        double denominator
        )
        {
        var value0 = System.Math.Abs (a0);
        // The ref value is written only after this test passes, so on false the caller still holds
        // its original number.
        if (System.Math.Abs (denominator) <= s_safeDivideRelTol * value0)
            {
            return false;
            }
        // A zero numerator with a nonzero denominator passes the test and leaves a0 at zero.
        a0 = (1.0 / denominator) * a0;
        return true;
        }

    /// <summary>
    /// Replace 'a0', 'a1' with a0/denominator, a1 / denominator respectively.
    /// returning false and leaving 'a0' unmodified if the ratio is unsafe due to division by almost zero
    /// with respect to the larger of |a0|, |a1|.
    /// </summary>
    [return: MarshalAs (UnmanagedType.U1)]
    public static bool SafeDivideInPlace
        (
        ref double a0,
        ref double a1,
        double denominator
        )
        {
        var value0 = System.Math.Abs (a0);
        var value1 = System.Math.Abs (a1);
        if (value1 > value0)
            value0 = value1;
        // One shared test against the largest magnitude: either every value is scaled by the same
        // factor or none is changed.
        if (System.Math.Abs (denominator) <= s_safeDivideRelTol * value0)
            {
            return false;
            }
        // A single reciprocal is applied to every component so all of them are scaled by the
        // identical factor.
        var factor = 1.0 / denominator;
        a0 *= factor;
        a1 *= factor;
        return true;
        }
    /// <summary>
    /// Replace 'a0', 'a1', 'a2' with a0/denominator, a1 / denominator, a2/denominator respectively,
    /// returning false and leaving 'a0' unmodified if the ratio is unsafe due to division by almost zero
    /// with respect to the largest of |a0|, |a1|, |a2|.
    /// </summary>
    [return: MarshalAs (UnmanagedType.U1)]
    public static bool SafeDivideInPlace
        (
        ref double a0,
        ref double a1,
        ref double a2,
        double denominator
        )
        {
        var value0 = System.Math.Abs (a0);
        var value1 = System.Math.Abs (a1);
        if (value1 > value0)
            value0 = value1;
        value1 = System.Math.Abs (a2);
        if (value1 > value0)
            value0 = value1;
        // Same all-or-nothing rule as the two-value overload, using the largest of three
        // magnitudes.
        if (System.Math.Abs (denominator) <= s_safeDivideRelTol * value0)
            {
            return false;
            }
        var factor = 1.0 / denominator;
        a0 *= factor;
        a1 *= factor;
        a2 *= factor;
        return true;
        }
    /// <summary>
    /// Replace (a0,a1,a2,a3) by (a0,a1,a2,a3)/denominator.
    /// <returns>
    /// false and leaving "a0" unchanged if the ratio is unsafe due to division by almost zero
    /// with respect to the largest of |a0|, |a1|, |a2|, |a3|. </returns>
    /// </summary>
    [return: MarshalAs (UnmanagedType.U1)]
    public static bool SafeDivideInPlace
        (
        ref double a0,
        ref double a1,
        ref double a2,
        ref double a3,
        double denominator
        )
        {
        var value0 = System.Math.Abs (a0);
        var value = System.Math.Abs (a1);
        if (value > value0)
            value0 = value;
        value = System.Math.Abs (a2);
        if (value > value0)
            value0 = value;
        value = System.Math.Abs (a3);
        if (value > value0)
            value0 = value;
        // Same all-or-nothing rule, using the largest of four magnitudes.
        if (System.Math.Abs (denominator) <= s_safeDivideRelTol * value0)
            {
            return false;
            }
        var factor = 1.0 / denominator;
        a0 *= factor;
        a1 *= factor;
        a2 *= factor;
        a3 *= factor;
        return true;
        }
#endregion

#region Linear algebra

    /// <summary>
    /// <para> On exit 'x' and 'y' contain the solution to the 2x2 system </para>
    /// <code>
    ///          [axx axy]   [x]     [bx]
    ///          [       ] * [ ]   = [  ]
    ///          [ayx ayy]   [y]     [by]
    /// </code>
    /// <para> if the 2x2 matrix is closer to singular than the tolerance in relTol, no computation is performed and false is returned.  </para>
    /// </summary>
    /// <returns>false if the matrix is within double-precision rounding bounds of singular;
    /// true if factors have been applied to "solve" for the right hand side values.</returns>
    [return: MarshalAs (UnmanagedType.U1)]
    public static bool Solve2x2
        (
        [Description("x solution")]out double xx,
        [Description("y solution")]out double yy,
        double axx, double axy,
        double ayx, double ayy,
        double bx, double by
        )
        {
        double inverse, value1, value2;
        // Determinant of the matrix; Cramer's rule gives x = value1/diag and y = value2/diag.
        var diag = axx * ayy - axy * ayx;
        // Scale for the singularity test: the sum of magnitudes of the two products subtracted in
        // diag, so heavy cancellation in diag marks the matrix as near singular whatever its
        // overall size.
        var oneNorm = System.Math.Abs (axx * ayy) + System.Math.Abs (axy * ayx);

        value1 = ayy * bx - axy * by;
        value2 = axx * by - ayx * bx;
        // Near-singular systems skip to the end, where both outputs are zero and false is
        // returned.
        if (System.Math.Abs (diag) > oneNorm * 4.0e-16)
            {
            // Even for a regular matrix, a quotient that would be huge relative to diag is
            // refused; xx is set to 0 and control still falls through to the false return below.
            if (System.Math.Abs (diag) <= System.Math.Abs (value1) * s_safeDivideRelTol)
                {
                xx = 0.0;
                }
            else
                {
                inverse = 1.0 / diag;
                xx = inverse * value1;
                // Only when y is also a safe quotient does the method return true; if not, both
                // outputs end up zero.
                if (System.Math.Abs (diag) <= System.Math.Abs (value2) * s_safeDivideRelTol)
                    yy = 0.0;
                else
                    {
                    yy = inverse * value2;
                    return true;
                    }
                }
            }
        // Every failure path lands here, so on false both outputs are always 0, never a partial
        // solution.
        yy = 0.0;
        xx = 0.0;
        return false;
        }
#endregion

#region small methods for useful handling of a few numbers

    /// <summary>
    /// Update minValue and maxValue by testing newValue against them.
    /// </summary>
    public static void UpdateMinMax (ref double minValue, ref double maxValue, double newValue)
        {
        // The two tests are independent, so with min = +inf and max = -inf a first value sets
        // both.
        if (newValue < minValue)
            minValue = newValue;
        if (newValue > maxValue)
            maxValue = newValue;
        }

    /// <summary>
    /// Update maxValue by testing newValue against it.
    /// </summary>
    public static void UpdateMax (ref double maxValue, double newValue)
        {
        if (newValue > maxValue)
            maxValue = newValue;
        }
    /// <summary>
    /// Update maxValue by testing the absolute value of newValue against it.
    /// </summary>
    public static void UpdateMaxAbs (ref double maxValue, double newValue)
        {
        // maxValue is compared against the magnitude, so its starting value is normally 0 or
        // below.
        newValue = System.Math.Abs (newValue);
        if (newValue > maxValue)
            maxValue = newValue;
        }

#endregion
    #region List Mutations

    /// <summary>
    /// Reverse entries in list[i0 ... n-1] (i0 is a start index, not a count)
    /// </summary>
    public void ReverseTail(IList<DVector3d> list, int i0)
        {
        // With fewer than two entries from i0 onward the loop does nothing; i0 at or past the end
        // is also a no-op.
        int i1 = list.Count - 1;
        while (i0 < i1)
            {
            DVector3d a = list[i0];
            DVector3d b = list[i1];
            // The post-increment and post-decrement move both ends inward after each swap; the
            // middle entry of an odd-length tail stays put.
            list[i0++] = b;
            list[i1--] = a;
            }
        }
    /// <summary>
    /// Reverse entries in list[i0 ... n-1] (i0 is a start index, not a count)
    /// </summary>
    public void ReverseTail(IList<DPoint3d> list, int i0)
        {
        int i1 = list.Count - 1;
        while (i0 < i1)
            {
            DPoint3d a = list[i0];
            DPoint3d b = list[i1];
            list[i0++] = b;
            list[i1--] = a;
            }
        }
    /// <summary>
    /// Reverse entries in list[i0 ... n-1] (i0 is a start index, not a count)
    /// </summary>
    public void ReverseTail(IList<double> list, int i0)
        {
        int i1 = list.Count - 1;
        while (i0 < i1)
            {
            double a = list[i0];
            list[i0++] = list[i1];
            list[i1--] = a;
            }
        }

    #endregion // List Mutations

    /// <summary>
    /// Update minValue by testing newValue against it.
    /// </summary>
    public static void UpdateMin (ref double minValue, double newValue)
        {
        if (newValue < minValue)
            minValue = newValue;
        }

#region Geometric functions directly usable from managed code.
#region Interpolation and extension handling
    /// <summary>Interpolate between a0 and a1 by f, which is conventionally between 0 and 1.
    /// A computed value of (a0+ f(a1-a0)).
    /// </summary>
    public static double Interpolate (double a0, double f, double a1)
        {
        // f outside [0,1] extrapolates along the same line, e.g. a0=2, a1=4, f=1.5 gives 5.
        return (a1 - a0) * f + a0;
        }

    /// <summary>
    /// Return true if extension below 0 is set. 
    /// </summary>
    /// <param name="code">The code to test.</param>
    /// <returns>true if the code is Extend0 or Extend01.</returns>
    [return: MarshalAs (UnmanagedType.U1)]
    public static bool HasExtend0
        (
        ParameterExtensionCode code
        )
        {
        return code == ParameterExtensionCode.Extend01 || code == ParameterExtensionCode.Extend0;
        }

    /// <summary>
    /// Return true if extension above 1 is set. 
    /// </summary>
    /// <param name="code">The code to test.</param>
    /// <returns>true if the code is Extend1 or Extend01.</returns>
    [return: MarshalAs (UnmanagedType.U1)]
    public static bool HasExtend1
        (
        ParameterExtensionCode code
        )
        {
        return code == ParameterExtensionCode.Extend01 || code == ParameterExtensionCode.Extend1;
        }

    /// <summary>
    /// Combine extension flags to make the extension code.
    /// </summary>
    /// <param name="extend0">true to extend below 0.</param>
    /// <param name="extend1">true to extend above 1.</param>
    /// <returns>Return ParameterExtensionCode.Extend01, ParameterExtensionCode.Extend0, ParameterExtensionCode.Extend1 or ParameterExtensionCode.ExtendNone</returns>
    public static ParameterExtensionCode EncodeParameterExtensionCode
        (
        [MarshalAs (UnmanagedType.U1)] bool extend0,
        [MarshalAs (UnmanagedType.U1)] bool extend1
        )
        {
        if (extend0)
            return extend1 ? ParameterExtensionCode.Extend01 : ParameterExtensionCode.Extend0;
        return extend1 ? ParameterExtensionCode.Extend1 : ParameterExtensionCode.ExtendNone;
        }

    /// <summary>
    /// Compute individual edge extension applicable to one edge of line string using the general linestring extension.
    /// </summary>
    public static ParameterExtensionCode LineStringExtensionCode
        (
        ParameterExtensionCode baseCode,
        int edgeIndex,
        int numPoint)
        {
        // Determine the extension from the "last" point ...
        bool extend1;
        // Only the last edge of a linestring with numPoint points (index numPoint-2) inherits
        // extension past 1.
        if (edgeIndex == numPoint - 2 && (baseCode == ParameterExtensionCode.Extend01 || baseCode == ParameterExtensionCode.Extend1))
            extend1 = true;
        else
            extend1 = false;

        // Determine the start extension, including the extension from the last point ...
        if (edgeIndex == 0 && (baseCode == ParameterExtensionCode.Extend01 || baseCode == ParameterExtensionCode.Extend0))
            return extend1 ? ParameterExtensionCode.Extend01 : ParameterExtensionCode.Extend0;
        return extend1 ? ParameterExtensionCode.Extend1 : ParameterExtensionCode.ExtendNone;
        }
    /// <summary>
    /// Return true if f is in the range requested by extend.
    /// </summary>
    /// <param name="f">[in] The parameter to test</param>
    /// <param name="extend">[in] The extension code.</param>
    /// <returns>Return true if f is in the range requested by extend.</returns>
    [return: MarshalAs (UnmanagedType.U1)]
    public static bool FractionInBounds (double f, ParameterExtensionCode extend)
        {
        // Exactly 0 and 1 always count as in bounds whatever the code.
        if (f > 1.0)
            return (extend == ParameterExtensionCode.Extend01 || extend == ParameterExtensionCode.Extend1);
        if (f < 0.0)
            return (extend == ParameterExtensionCode.Extend01 || extend == ParameterExtensionCode.Extend0);
        // interior to [0,1]
        return true;
        }
    /// <summary>
    /// Clamp fraction to the range [0,1] and return the clamped value.
    /// </summary>
    public static double ClampFraction (double f)
        {
        if (f > 1.0)
            return 1.0;
        if (f < 0.0)
            return 0.0;
        return f;
        }
    /// <summary>
    /// Clamp fraction to the range [0,1] if and only if the extend flags do not extend in that direction.
    /// </summary>
    public static double ClampFraction (double f, ParameterExtensionCode extend)
        {
        if (f > 1.0)
            {
            if (extend == ParameterExtensionCode.Extend01 || extend == ParameterExtensionCode.Extend1)
                return f;
            return 1.0;
            }
        if (f < 0.0)
            {
            if (extend == ParameterExtensionCode.Extend01 || extend == ParameterExtensionCode.Extend0)
                return f;
            return 0.0;
            }
        return f;
        }
    /// <summary>
    /// Clamp the input values independently.   Then sort.
    /// </summary>
    public static void ClampAndSortFractionsInPlace (ref double f0, ref double f1, ParameterExtensionCode extend)
        {
        // Clamping happens before sorting, so reversed inputs such as (1.5, 0.2) with ExtendNone
        // give (0.2, 1.0).
        var f0wrap = ClampFraction (f0, extend);
        var f1wrap = ClampFraction (f1, extend);
        if (f0wrap <= f1wrap)
            {
            f0 = f0wrap;
            f1 = f1wrap;
            }
        else
            {
            f0 = f1wrap;
            f1 = f0wrap;
            }
        }
    /// <summary>
    /// Adds a scaled version of "b" to "startFraction" and clamps the result [0,1].
    /// returnFraction = startFraction + (a/b)
    /// </summary>
    /// <param name="resultFraction">The clamped fraction</param>
    /// <param name="startFraction">The initial fraction</param>
    /// <param name="a">scale numerator</param>
    /// <param name="b">scale denominator</param>
    /// <param name="extend">flags for extending</param>
    /// <returns>False if numerically too small</returns>
    [return: MarshalAs (UnmanagedType.U1)]
    public static bool AdvanceFractionByRatioAndClampTo01
        (
        [Description("returned fraction")]out double resultFraction,
        double startFraction,
        double a,
        double b,
        ParameterExtensionCode extend
        )
        {
        double change;
        // On an unsafe ratio change is 0, so the result is startFraction itself (after clamping)
        // and false is returned.
        bool safealf = Geometry.SafeDivide (out change, a, b, 0.0);
        double alpha = change + startFraction;
        double unclamped;
        // Same clamping rule as ClampFraction with an extension code, applied to startFraction +
        // a/b; e.g. start 0.8, a=1, b=2 gives 1.3, kept only with Extend1 or Extend01, otherwise
        // 1.0.
        if (alpha > 1.0)
            {
            if (extend == ParameterExtensionCode.Extend01 || extend == ParameterExtensionCode.Extend1)
                unclamped = alpha;
            else
                unclamped = 1.0;
            }
        else if (alpha < 0.0)
            {
            if (extend == ParameterExtensionCode.Extend01 || extend == ParameterExtensionCode.Extend0)
                unclamped = alpha;
            else
                unclamped = 0.0;
            }
        else
            {
            unclamped = alpha;
            }
        resultFraction = unclamped;
        return safealf;
        }
    /// <summary>
    /// For an element (line, arc, ellipse) with specified sweep angle, bring a fraction outside [0,1]
    /// back toward the element by the period of a full turn expressed in fractions of the sweep.
    /// Fractions within [0,1] are returned unchanged.  The extension code decides which side a fraction
    /// outside the element is attached to.
    /// </summary>
    public static double NormalizeAndClampFractionToSweep
        (
        double f,
        ParameterExtensionCode extend,
        Angle sweep
        )
        {
        const double f0 = 0.0;
        const double f1 = 1.0;
        // Fractions already on the element are never moved.
        if (f >= f0 && f <= f1)
            return f;

        // The period in fractions is one full turn divided by the sweep magnitude, e.g. a sweep of
        // pi/2 gives 4.
        var q = System.Math.Abs (sweep.Radians);
        double signedTurns;

        // A sweep of almost zero has no usable period, so f is returned as is.
        if (!(System.Math.Abs (q) <= System.Math.Abs (2.0 * System.Math.PI) * s_safeDivideRelTol))
            signedTurns = 2.0 * System.Math.PI / q;
        else
            return f;

        // Half a period measured from the midpoint 0.5: a fraction nearer the end past 1 than the
        // wrap-around point is attached to the 1 side.
        var aligned = signedTurns * 0.5;
        if (f > 0.5)
            {
            var deltaUp = f - 0.5;
            // Whole periods are removed so deltaUp is within one period of the midpoint.
            if (deltaUp > signedTurns)
                {
                // Lop off full turns and reduce to fractions
                deltaUp -= (int) (deltaUp / signedTurns) * signedTurns;
                }

            // Distance left before the next wrap; if it lands inside the lower half of the element
            // the wrapped fraction is returned directly.
            var fRemainder = signedTurns - deltaUp;

            if (fRemainder <= 0.5)
                return 0.5 - fRemainder;

            // newF stays past 1, alternateF is the same point one period lower, below 0; e.g.
            // period 4, f=3 gives deltaUp 2.5, newF 3, alternateF -1.
            var newF = deltaUp + 0.5;
            var alternateF = newF - signedTurns;
            switch (extend)
                {
                case ParameterExtensionCode.ExtendNone:
                    {
                    // Without extension the fraction snaps to whichever end is nearer on the
                    // circle.
                    if (deltaUp < aligned)
                        return f1;
                    return f0;
                    }

                case ParameterExtensionCode.Extend0:
                    {
                    return alternateF;
                    }

                case ParameterExtensionCode.Extend1:
                    {
                    return f;
                    }

                case ParameterExtensionCode.Extend01:
                    {
                    // With both extensions the nearer representation wins; in the example deltaUp
                    // 2.5 exceeds half period 2, so -1 is returned.
                    if (deltaUp <= aligned)
                        return newF;
                    return alternateF;
                    }

                default:
                    return f;
                }
            }

        // Mirror of the branch above for fractions below 0, measured downward from 0.5.
        var deltaDown = 0.5 - f;
        if (deltaDown > signedTurns)
            {
            deltaDown -= (int) (deltaDown / signedTurns) * signedTurns;
            }
        var fRemainderDown = signedTurns - deltaDown;

        if (fRemainderDown <= 0.5)
            return fRemainderDown + 0.5;

        // negativeDelta stays below 0, negativeAlternateDelta is one period higher, above 1.
        var negativeDelta = 0.5 - deltaDown;
        var negativeAlternateDelta = negativeDelta + signedTurns;
        switch (extend)
            {
            case ParameterExtensionCode.ExtendNone:
                {
                // Without extension, nearer on the circle to the start snaps to 0, otherwise to 1.
                if (deltaDown < aligned)
                    return f0;
                return f1;
                }

            case ParameterExtensionCode.Extend0:
                  return negativeDelta;

            case ParameterExtensionCode.Extend1:
               return negativeAlternateDelta;

            case ParameterExtensionCode.Extend01:
                {
                double r;
                // With both extensions, up to half a period below the midpoint keeps the negative
                // form, otherwise the form above 1.
                if (deltaDown <= aligned)
                    r = negativeDelta;
                else
                    r = negativeAlternateDelta;
                return r;
                }

            default:
                return f;
            }
        }
    #endregion

    #region Floating point comparisons
    /// <summary>
    /// Small tolerance, used for angles and for relative comparisons.
    /// </summary>
    public static readonly double SmallAngle = 1.0e-12;

    /// <summary>
    /// Very close relative tolerance for computations.
    /// </summary>
    public static readonly double TightRelTol = 1.0e-15;

    /// <summary>
    /// Ordinary floating point tolerance for "double precision" geometry calculations.
    /// </summary>
    public static readonly double MediumRelTol = 1.0e-12;

    /// <summary>
    /// Less demanding computations, e.g. comparing angular accuracy.
    /// </summary>
    public static readonly double LooseRelTol = 1.0e-8;


    /// <summary>
    /// Test if two points are equal within a tolerance relative to their magnitudes.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool AlmostEqual(DPoint2d a, DPoint2d b)
        {
        // The +1 makes the test absolute near the origin: two points near zero must agree within
        // 1e-12, while large coordinates get a tolerance proportional to their size.
        double dSum = a.MaxAbs() + 1.0; // For relative tolerance ...
        dSum += b.MaxAbs();
        return a.MaxAbsDiff(b) <= SmallAngle * dSum;
        }

    /// <summary>
    /// Test if two points are equal within a tolerance relative to their magnitudes.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool AlmostEqual(DPoint3d a, DPoint3d b)
        {
        double dSum = a.MaxAbs() + 1.0;     // For relative tolerance ...
        dSum += b.MaxAbs();
        return a.MaxAbsDiff(b) <= SmallAngle * dSum;
        }

    /// <summary>
    /// Test if two numbers are equal within a tolerance relative to their magnitudes.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool AlmostEqual(double a, double b)
        {
        double d0 = a;
        double d1 = b;
        // Same rule for scalars, e.g. 1000 and 1000 + 1e-9 are equal since 1e-9 <= 1e-12 * 2001.
        double e = System.Math.Abs(d0) + 1.0 + System.Math.Abs(d1);
        return System.Math.Abs(d1 - d0) <= SmallAngle * e ? true : false;
        }
    #endregion
#endregion // Geometric functions directly usable from managed code
    }
}
