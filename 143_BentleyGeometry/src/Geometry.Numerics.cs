using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Bentley.Geometry
{
    /// <summary>
    /// Some methods carried over from C/C++ style computations.
    /// </summary>
    public struct Geometry
    {
        /// <summary>
        /// Cyclic adjustment into 0,1,2, i.e. modulo 3 with proper adjustment for negatives.
        /// </summary>
        /// <param name="axis">Index to adjust.</param>
        [Description("Cyclic adjustment into 0,1,2, i.e. modulo 3 with proper adjustment for negatives.")]
        public static int Cyclic3dAxis([Description("Index to adjust.")]int axis)
        {
           // The result always lies in 0..2; small inputs take the subtract branches so that
           // common near-range indices avoid the modulo.
           int result;
            if (axis >= 0)
            {
                if (axis < 3)
                    result = axis;
                else if (axis < 6)
                    result = axis - 3;
                else
                    result = axis % 3;
            }
            else
            {
                // One shift by 3 covers -3..-1; e.g. -1 gives 2.
                int shifted = axis + 3;
                // Below -3 the remainder is taken on the mirrored value -1 - axis, which is
                // non-negative, so the % never sees a negative operand; e.g. -4 gives 2 - (3 % 3)
                // = 2, and -5 gives 2 - (4 % 3) = 1.
                if (shifted >= 0)
                    result = shifted;
                else
                    result = 2 - (-1 - axis) % 3;
            }
           return result;
        }
        /// <summary>
        /// Cyclic adjustment into 0,1,2,3, i.e. modulo 4 with proper adjustment for negatives.
        /// </summary>
        /// <param name="axis">Index to adjust.</param>
        [Description("Cyclic adjustment into 0,1,2,3, i.e. modulo 4 with proper adjustment for negatives.")]
        public static int Cyclic4dAxis([Description("Index to adjust.")]int axis)
        {
            // Masking the low two bits of a two's-complement int gives the non-negative remainder
            // mod 4 directly, including for negatives; e.g. -1 gives 3, -5 gives 3.
            return axis & 0x03;
        }
        /// <summary>
        /// Cyclic adjustment into 0,1, i.e. modulo 2 with proper adjustment for negatives.
        /// </summary>
        /// <param name="axis">Index to adjust.</param>
        [Description("Cyclic adjustment into 0,1, i.e. modulo 2 with proper adjustment for negatives.")]
        public static int Cyclic2dAxis([Description("Index to adjust.")]int axis)
        {
            // Masking the low bit gives the non-negative remainder mod 2 for negatives as well;
            // e.g. -3 gives 1.
            return axis & 0x01;
        }
        /// <summary>
        /// Shared relative tolerance for all SafeDivide variants: division is refused when
        /// |denominator| is at most this fraction of the numerator magnitude.
        /// </summary>
        static private double s_safeDivideRelTol = 1.0e-14;
        /// <summary>
        /// Divide numerator by denominator, using a relative tolerance in test for near-zero denominator.  
        /// Return false if unable to divide.
        /// </summary>
        /// <param name="numerator">Numerator</param>
        /// <param name="denominator">Denominator</param>
        /// <param name="quotient">Computed quotient.</param>
        /// <param name="defaultQuotient">Quotent value to return in divide-by-zero case.</param>
        /// <returns></returns>
        [Description("Divide numerator by denominator, using a relative tolerance in test for near-zero denominator.    Return false if unable to divide.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool SafeDivide([Description("Computed quotient.")] out double quotient, [Description("Numerator")]double numerator, [Description("Denominator")] double denominator, [Description("Quotent value to return in divide-by-zero case.")]double defaultQuotient)
        {
            // The test is relative to the numerator, so a zero numerator with a zero denominator
            // is refused (0 <= 0), while a zero numerator with any nonzero denominator divides to
            // zero. E.g. numerator 1, denominator 1e-15 is refused.
            if (Math.Abs(denominator) <= Math.Abs(numerator) * s_safeDivideRelTol)
            {
                quotient = defaultQuotient;
                return false;
            }
            quotient = numerator / denominator;
            return true;
        }


        /// <summary>
        /// Divide and replace, using a relative tolerance times numerator magnituce in test for near-zero denominator.
        /// Return false and leave numerators unchanged if unable to divide.
        /// </summary>
        /// <param name="denominator">Denominator</param>
        /// <returns></returns>
        [Description("Divide and replace, using a relative tolerance times numerator magnituce in test for near-zero denominator.    Return false and leave numerators unchanged if unable to divide.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool SafeDivideInPlace([Description("Numerator")]ref double a0, [Description("Denominator")]double denominator)
        {
            // A single numerator is checked against its own magnitude; on refusal a0 is left
            // untouched.
            double a00 = Math.Abs(a0);
            if (Math.Abs(denominator) <= s_safeDivideRelTol * a00)
                return false;
            double inverseDenominator = 1.0 / denominator;
            a0 = inverseDenominator * a0;
            return true;
        }
        /// <summary>
        /// Divide multiple values by denominator, using a relative tolerance times largest numerator magnituce in test for near-zero denominator.
        /// Return false and leave numerators unchanged if unable to divide.
        /// </summary>
        [Description("Divide multiple values by denominator, using a relative tolerance times largest numerator magnituce in test for near-zero denominator.    Return false and leave numerators unchanged if unable to divide.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool SafeDivideInPlace([Description("Numerator")]ref double a0, [Description("Numerator")]ref double a1, [Description("Denominator for all divisions")]double denominator)
        {
            // The tolerance is scaled by the largest numerator so all values are divided or none
            // are; the ref values are written only after the test passes.
            double maxAbs = Math.Abs(a0);
            double abs1 = Math.Abs(a1);
            if (abs1 > maxAbs)
                maxAbs = abs1;
            if (Math.Abs(denominator) <= s_safeDivideRelTol * maxAbs)
                return false;
            double inverseDenominator = 1.0 / denominator;
            a0 = a0 * inverseDenominator;
            a1 = a1 * inverseDenominator;
            return true;
        }
        /// <summary>
        /// Divide multiple values by denominator, using a relative tolerance times largest numerator magnituce in test for near-zero denominator.
        /// Return false and leave numerators unchanged if unable to divide.
        /// </summary>
        [Description("Divide multiple values by denominator, using a relative tolerance times largest numerator magnituce in test for near-zero denominator.    Return false and leave numerators unchanged if unable to divide.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool SafeDivideInPlace([Description("Numerator")]ref double a0, [Description("Numerator")]ref double a1, [Description("Numerator")]ref double a2, [Description("Denominator for all divisions")]double denominator)
        {
            // Same all-or-nothing rule as the two-value form, with the scale taken from the
            // largest of three magnitudes.
            double maxAbs = Math.Abs(a0);
            double abs1 = Math.Abs(a1);
            if (abs1 > maxAbs)
                maxAbs = abs1;
            double abs2 = Math.Abs(a2);
            if (abs2 > maxAbs)
                maxAbs = abs2;
            if (Math.Abs(denominator) <= s_safeDivideRelTol * maxAbs)
                return false;
            double inverseDenominator = 1.0 / denominator;
            a0 = a0 * inverseDenominator;
            a1 = a1 * inverseDenominator;
            a2 = a2 * inverseDenominator;
            return true;
        }
        /// <summary>
        /// Divide multiple values by denominator, using a relative tolerance times largest numerator magnituce in test for near-zero denominator.
        /// Return false and leave numerators unchanged if unable to divide.
        /// </summary>
        [Description("Divide multiple values by denominator, using a relative tolerance times largest numerator magnituce in test for near-zero denominator.    Return false and leave numerators unchanged if unable to divide.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool SafeDivideInPlace([Description("Numerator")]ref double a0, [Description("Numerator")]ref double a1, [Description("Numerator")]ref double a2, [Description("Numerator")]ref double a3, [Description("Denominator for all divisions")]double denominator)
        {
            // Same all-or-nothing rule, scaled by the largest of four magnitudes.
            double maxAbs = Math.Abs(a0);
            double abs1 = Math.Abs(a1);
            if (abs1 > maxAbs)
                maxAbs = abs1;
            double abs2 = Math.Abs(a2);
            if (abs2 > maxAbs)
                maxAbs = abs2;
            double abs3 = Math.Abs(a3);
            if (abs3 > maxAbs)
                maxAbs = abs3;

            if (Math.Abs(denominator) <= s_safeDivideRelTol * maxAbs)
                return false;
            // One reciprocal is multiplied into every value rather than dividing each one
            // separately.
            double inverseDenominator = 1.0 / denominator;
            a0 = a0 * inverseDenominator;
            a1 = a1 * inverseDenominator;
            a2 = a2 * inverseDenominator;
            a3 = a3 * inverseDenominator;
            return true;
        }

        /// <summary>
        /// Solve a 2x2 system of linear equations.  Return false if singuler.
        /// First equation is [axx x + ayy y = bx]
        /// Second equation is [ayx x + ayy y = by]
        /// </summary>
        [Description("Solve a 2x2 system of linear equations.  Return false if singuler.    First equation is [axx x + ayy y = bx]    Second equation is [ayx x + ayy y = by]")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool Solve2x2([Description("x solution")]out double xx,
                [Description("y solution")]out double yy,
                [Description("x coefficient, first equation")]double axx, [Description("y coefficient, first equation")]double axy,
                [Description("x coefficient, second equation")]double ayx, [Description("y coefficient, second equation")]double ayy,
                [Description("x right hand side")]double bx, [Description("y right hand side")]double by)
        {
            // The two products are kept separate so their magnitudes can scale the singularity
            // test below.
            double axx_ayy = axx * ayy;
            double axy_ayx = axy * ayx;
            double determinant = axx_ayy - axy_ayx;

            // The singularity test is relative to the size of the products, so uniformly scaling
            // all coefficients does not change the outcome. A determinant that cancels to within
            // about 4e-16 of the product sizes is treated as zero.
            double determinantScale = Math.Abs(axy_ayx) + Math.Abs(axx_ayy);
            // Cramer's rule is used. Each SafeDivide also rejects a determinant that is tiny
            // relative to its numerator, which guards against huge solutions.
            if (Math.Abs(determinant) > determinantScale * 4.0e-16 &&
                        Geometry.SafeDivide (out xx, ayy * bx - axy * by, determinant, 0.0) &&
                        Geometry.SafeDivide (out yy, axx * by - ayx * bx, determinant, 0.0))
            { return true;}
            // On any failure both outputs are zeroed, including when x was already written before
            // y's division failed.
            yy = 0.0;
            xx = 0.0;
            return false;
        }
        /// <summary>
        /// Update an evolving signed min/max pair with a new value.
        /// </summary>
        /// <param name="minValue">Evolving signed min.</param>
        /// <param name="maxValue">Evolving signed max.</param>
        /// <param name="newValue">value to test</param>
        [Description("Update an evolving signed min/max pair with a new value.")]
        public static void UpdateMinMax([Description("Evolving signed min.")]ref double minValue, [Description("Evolving signed max.")]ref double maxValue, [Description("value to test")]double newValue)
        {
            // The two tests are independent so a first value can set both min and max when both
            // start at opposite infinities. NaN compares false and is never stored.
            if (newValue < minValue)
                minValue = newValue;
            if (newValue > maxValue)
                maxValue = newValue;
        }

        /// <summary>
        /// Update an evolving signed maximum with a new value.
        /// </summary>
        /// <param name="maxValue">Evolving signed max.</param>
        /// <param name="newValue">value to test</param>
        [Description("Update an evolving signed maximum with a new value.")]
        public static void UpdateMax([Description("Evolving signed max.")]ref double maxValue, [Description("value to test")]double newValue)
        {
            if (newValue > maxValue)
                maxValue = newValue;
        }

        /// <summary>
        /// Update an evolving absolute maximum with a new value.
        /// </summary>
        /// <param name="maxValue">Evolving absolute max.</param>
        /// <param name="newValue">value to test</param>
        [Description("Update an evolving absolute maximum with a new value.")]
        public static void UpdateMaxAbs([Description("Evolving absolute max.")]ref double maxValue, [Description("value to test")]double newValue)
        {
            // The stored value is compared as a magnitude, so the running value should start
            // non-negative, for example at zero.
            newValue = Math.Abs(newValue);
            if (newValue > maxValue)
                maxValue = newValue;
        }

        /// <summary>
        /// Reverse the order of entries in a list, starting from a specified index.
        /// </summary>
        /// <param name="list">object to mutate</param>
        /// <param name="i0">index to leave unchanged at start</param>
        public void ReverseTail(IList<DVector3d> list, int i0)
        {
            // Entries before i0 stay in place and the rest are mirrored in place. An i0 at or
            // beyond the last index, or a list of size 0 or 1, leaves the list unchanged.
            int n = list.Count;
            for (int i = i0, j = n - 1; i < j; i++, j--)
            {
                DVector3d swap = list[i];
                list[i] = list[j];
                list[j] = swap;
            }

        }
        /// <summary>
        /// Reverse the order of entries in a list, starting from a specified index.
        /// </summary>
        /// <param name="list">object to mutate</param>
        /// <param name="i0">index to leave unchanged at start</param>
        public void ReverseTail(IList<DPoint3d> list, int i0)
        {
            // Same tail reversal for points; i0 must be non-negative when the tail is non-empty,
            // or indexing fails.
            int n = list.Count;
            for (int i = i0, j = n - 1; i < j; i++, j--)
            {
                DPoint3d swap = list[i];
                list[i] = list[j];
                list[j] = swap;
            }

        }
        /// <summary>
        /// Reverse the order of entries in a list, starting from a specified index.
        /// </summary>
        /// <param name="list">object to mutate</param>
        /// <param name="i0">index to leave unchanged at start</param>
        public void ReverseTail(IList<double> list, int i0)
        {
            // Same tail reversal for doubles.
            int n = list.Count;
            for (int i = i0, j = n - 1; i < j; i++, j--)
            {
                double swap = list[i];
                list[i] = list[j];
                list[j] = swap;
            }

        }

        /// <summary>
        /// Update an evolving signed minimum with a new value.
        /// </summary>
        /// <param name="minValue">Evolving signed min.</param>
        /// <param name="newValue">value to test</param>
        [Description("Update an evolving absolute signed minimum with a new value.")]
        public static void UpdateMin([Description("Evolving signed min.")]ref double minValue, [Description("value to test")]double newValue)
        {
            if (newValue < minValue)
                minValue = newValue;
        }

        /// <summary>
        /// A tolerance for near-zero angle.
        /// </summary>
        [Description("A tolerance for near-zero angle.")]
        public static double SmallAngle = 1.0e-12;


        /// <summary>A tight tolerance, near to machine precision.</summary>
        [Description("A tight tolerance, near to machine precision.")]
        public static double TightRelTol = 1.0e-15;
        /// <summary>A medium tolerance, midway between single and double precision.</summary>
        [Description("A medium tolerance, midway between single and double precision.")]
        public static double MediumRelTol = 1.0e-12;
        /// <summary>A loose tolerance, just a bit tighter than single precision.</summary>
        [Description("A loose tolerance, just a bit tighter than single precision.")]
        public static double LooseRelTol = 1.0e-8;

        /// <summary>
        /// Interpolate between two parameters according to the fractional interval.
        /// </summary>
        /// <param name="a0">Parameter at start of interval.</param>
        /// <param name="f">Fraction of interval.</param>
        /// <param name="a1">Parameter at end of interval.</param>
        public static double Interpolate(double a0, double f, double a1)
        {
            // The fraction is not clamped, so f outside 0..1 extrapolates. E.g. Interpolate(2,
            // 1.5, 4) gives 5.
            return a0 + (a1 - a0) * (f);
        }

        /// <summary>
        /// Test if extension at 0 is enabled
        /// </summary>
        [Description("Test if extension at 0 is enabled")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool HasExtend0(ParameterExtensionCode code)
        {
            // Unknown codes fall to the default and count as not extended.
            switch (code)
            {
                case ParameterExtensionCode.ExtendNone:
                    return false;
                case ParameterExtensionCode.Extend1:
                    return false;
                case ParameterExtensionCode.Extend0:
                    return true;
                case ParameterExtensionCode.Extend01:
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Test if extension at 1 is enabled
        /// </summary>
        [Description("Test if extension at 1 is enabled")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool HasExtend1(ParameterExtensionCode code)
        {
            // Unknown codes count as not extended at 1.
            switch (code)
            {
                case ParameterExtensionCode.ExtendNone:
                    return false;
                case ParameterExtensionCode.Extend1:
                    return true;
                case ParameterExtensionCode.Extend0:
                    return false;
                case ParameterExtensionCode.Extend01:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Make a ParameterExtensionCode from separate booleans
        /// </summary>
        [Description("Make a ParameterExtensionCode from separate booleans")]
        public static ParameterExtensionCode EncodeParameterExtensionCode([MarshalAs(UnmanagedType.U1)]bool extend0, [MarshalAs(UnmanagedType.U1)]bool extend1)
        {
            // The inverse of HasExtend0/HasExtend1 for the four known codes.
            if (extend0)
            {
                ParameterExtensionCode code = extend1 ? ParameterExtensionCode.Extend01 : ParameterExtensionCode.Extend0;
                return code;
            }
            else
            {
                return extend1 ? ParameterExtensionCode.Extend1 : ParameterExtensionCode.ExtendNone;
            }
        }

        /// <summary>
        /// Make a ParameterExtensionCode from base code and edgeIndex within linestring.
        /// </summary>
        [Description("Make a ParameterExtensionCode from base code and edgeIndex within linestring.")]
        public static ParameterExtensionCode LineStringExtensionCode(ParameterExtensionCode baseCode, int edgeIndex, int numPoint)
        {
            // Only the last edge of a numPoint linestring, index numPoint-2, keeps end-1
            // extension, and only edge 0 keeps end-0 extension. A single-edge linestring (numPoint
            // 2) can keep both.
            byte extend1 = (byte)((edgeIndex == numPoint - 2 && Geometry.HasExtend1(baseCode)) ? 1 : 0);
            byte extend0 = (byte)((edgeIndex == 0 && Geometry.HasExtend0(baseCode)) ? 1 : 0);
            return Geometry.EncodeParameterExtensionCode(0 != extend0, 0 != extend1);
        }
        /// <summary>
        /// Test if a parameter is within 0..1 bounds, possibly extended by code
        /// </summary>
        /// <param name="f">Fraction to test.</param>
        /// <param name="extend">Extension indicator</param>
        [Description("Test if a parameter is within 0..1 bounds, possibly extended by code")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool FractionInBounds([Description("Fraction to test.")]double f, [Description("Extension indicator")]ParameterExtensionCode extend)
        {
            // Values exactly 0 or 1 are always in bounds. Above 1 the value is accepted only if
            // end 1 is extended, and below 0 only if end 0 is extended. NaN fails both tests and
            // is reported in bounds.
            if (f > 1.0)
            {
                switch (extend)
                {
                    case ParameterExtensionCode.ExtendNone:
                        return false;
                    case ParameterExtensionCode.Extend0:
                        return false;
                    case ParameterExtensionCode.Extend1:
                        return true;
                    case ParameterExtensionCode.Extend01:
                        return true;
                    default:
                        return false;
                }
            }
            else if (f < 0.0)
            {
                switch (extend)
                {
                    case ParameterExtensionCode.ExtendNone:
                        return false;
                    case ParameterExtensionCode.Extend0:
                        return true;
                    case ParameterExtensionCode.Extend1:
                        return false;
                    case ParameterExtensionCode.Extend01:
                        return true;
                    default:
                        return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Unconditionally clamp a fraction back to nearest endpoint (0,1).
        /// </summary>
        /// <param name="f">Fraction to test.</param>
        [Description("Unconditionally clamp a fraction back to nearest endpoint (0,1).")]
        public static double ClampFraction([Description("Fraction to test.")]double f)
        {
                // NaN passes through unchanged because both comparisons are false.
                if (f > 1.0)
                    return 1.0;
                else if (f < 0.0)
                    return 0.0;
            return f;
        }

        /// <summary>
        /// Clamp a fraction back to nearest endpoint (0,1) unless permitted by code.
        /// </summary>
        /// <param name="f">Fraction to test.</param>
        /// <param name="extend">Extension indicator</param>
        [Description("Clamp a fraction back to nearest endpoint (0,1) unless permitted by code.")]
        public static double ClampFraction([Description("Fraction to test.")]double f, [Description("Extension indicator")]ParameterExtensionCode extend)
        {
            // Each end is clamped independently; only the side that f lies beyond consults the
            // code.
            if (f > 1.0)
            {
                switch (extend)
                {
                    case ParameterExtensionCode.ExtendNone:
                        return 1.0;
                    case ParameterExtensionCode.Extend0:
                        return 1.0;
                    case ParameterExtensionCode.Extend1:
                        return f;
                    case ParameterExtensionCode.Extend01:
                        return f;
                    default:
                        return 1.0;
                }
            }
            else if (f < 0.0)
            {
                switch (extend)
                {
                    case ParameterExtensionCode.ExtendNone:
                        return 0.0;
                    case ParameterExtensionCode.Extend0:
                        return f;
                    case ParameterExtensionCode.Extend1:
                        return 0.0;
                    case ParameterExtensionCode.Extend01:
                        return f;
                    default:
                        return 0.0;
                }
            }
            return f;
        }

        /// <summary>
        /// Clamp a pair fraction back to nearest endpoint (0,1) unless permitted by code.
        /// Sort the clamped values.
        /// </summary>
        /// <param name="f0">Fraction to test.</param>
        /// <param name="f1">Fraction to test.</param>
        /// <param name="extend">Extension indicator</param>
        [Description("Clamp a pair fraction back to nearest endpoint (0,1) unless permitted by code. Sort the clamped values.")]
        public static void ClampAndSortFractionsInPlace([Description("Fraction to test.")]ref double f0, [Description("Fraction to test.")]ref double f1, [Description("Extension indicator")]ParameterExtensionCode extend)
        {
            // The values are clamped before sorting, so the returned pair is ordered even when the
            // clamping changes their relation.
            double g0 = Geometry.ClampFraction(f0, extend);
            double g1 = Geometry.ClampFraction(f1, extend);
            if (g0 <= g1)
            {
                f0 = g0;
                f1 = g1;
            }
            else
            {
                f0 = g1;
                f1 = g0;
            }
        }

        /// <summary>
        /// Advance start fraction by ratio a/b; clamp result back to 0..1.  
        /// Returns false if unable to divide.  
        /// (Clamping does NOT trigger false return.)
        /// </summary>
        /// <param name="resultFraction">returned fraction</param>
        /// <param name="startFraction">Start fraction.</param>
        /// <param name="a">numerator of adjustment</param>
        /// <param name="b">denominator of adjustment</param>
        /// <param name="extend">Extension indicator</param>
        [Description("Advance start fraction by ratio a/b; clamp result back to 0..1.          Returns false if unable to divide.          (Clamping does NOT trigger false return.)")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool AdvanceFractionByRatioAndClampTo01([Description("returned fraction")]out double resultFraction, [Description("Start fraction.")]double startFraction, [Description("numerator of adjustment")]double a, [Description("denominator of adjustment")]double b, [Description("Extension indicator")]ParameterExtensionCode extend)
        {
            // On a refused division df is 0, so the result is just the clamped start fraction
            // while false is returned.
            double df;
            bool divisionOk = Geometry.SafeDivide (out df, a, b, 0.0);
            resultFraction = Geometry.ClampFraction(startFraction + df, extend);
            return divisionOk;
        }

        /// <summary>
        /// Clamp a fraction of an angular range back to nearest endpoint (0,1) unless permitted by code.
        /// </summary>
        /// <param name="f">Fraction to test.</param>
        /// <param name="extend">Extension indicator</param>
        /// <param name="sweep">Sweep angle corresponding to 0..1.</param>
        [Description("Clamp a fraction of an angular range back to nearest endpoint (0,1) unless permitted by code.")]
        public static double NormalizeAndClampFractionToSweep([Description("Fraction to test.")]double f, [Description("Extension indicator")]ParameterExtensionCode extend,
            [Description("Sweep angle corresponding to 0..1.")]Angle sweep)
        {
            // Fractions already in 0..1 are returned unchanged without looking at the sweep.
            const double twoPI = Math.PI * 2.0;
            if (f >= 0.0 && f <= 1.0)
                return f;
            double fullSweepFraction;
            // fullSweepFraction is how many sweep-lengths make a full turn; e.g. a sweep of pi
            // gives 2. A zero sweep cannot be divided, so f is returned unchanged.
            if (!Geometry.SafeDivide(out fullSweepFraction, twoPI, Math.Abs(sweep.Radians), 0.0))
                return f;
            double halfSweepFraction = fullSweepFraction * 0.5;
            if (f > 0.5)
            {
                // Distance is measured from the sweep midpoint 0.5, and whole turns are removed.
                // The (int) cast truncates, so for positive values this is a positive remainder.
                double g1 = f - 0.5;
                if (g1 > fullSweepFraction)
                    g1 = g1 - ((int)(g1 / fullSweepFraction)) * fullSweepFraction;
                double h1 = fullSweepFraction - g1;
                // When the distance back around the circle from the other side lands inside the
                // range, the equivalent in-range fraction is returned.
                if (h1 <= 0.5)
                    return 0.5 - h1;
                // j1 is the forward position after wrapping and k1 is the same angle one full turn
                // back, so it lies below 0.
                double j1 = g1 + 0.5;
                double k1 = j1 - fullSweepFraction;
                switch (extend)
                {
                    case ParameterExtensionCode.ExtendNone:
                        // When neither extension is allowed, the value snaps to whichever endpoint
                        // is nearer around the circle.
                        return (g1 < halfSweepFraction) ? 1.0 : 0.0;
                    case ParameterExtensionCode.Extend0:
                        return k1;
                    case ParameterExtensionCode.Extend1: // This statement implies nothing changes
                        return f;
                    case ParameterExtensionCode.Extend01:
                        return g1 <= halfSweepFraction ? j1 : k1;
                    default:
                        return f;
                }
            }
            else
            {
                // The mirror of the branch above, measuring distance below the midpoint.
                double g0 = (0.5 - f);
                if (g0 > fullSweepFraction)
                    g0 = g0 - ((int)(g0 / fullSweepFraction)) * fullSweepFraction;
                double h0 = fullSweepFraction - g0;
                if (h0 <= 0.5)
                    return 0.5 + h0;
                // j0 is the position below 0 and k0 is the same angle one full turn forward, so it
                // lies above 1.
                double j0 = 0.5 - g0;
                double k0 = j0 + fullSweepFraction;
                switch (extend)
                {
                    case ParameterExtensionCode.ExtendNone:
                        return (g0 < halfSweepFraction) ? 0.0 : 1.0;
                    case ParameterExtensionCode.Extend0:
                        return j0;
                    case ParameterExtensionCode.Extend1:
                        return k0;
                    case ParameterExtensionCode.Extend01:
                        return g0 <= halfSweepFraction ? j0 : k0;
                    default:
                        return f;
                }
            }

        }
    }
}
