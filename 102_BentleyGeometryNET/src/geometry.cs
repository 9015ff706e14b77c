using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
{
    /// <summary>
    /// Static helpers for axis index cycling, tolerance-based division, 2x2 solves, min/max
    /// tracking and fraction clamping with extension codes.
    /// </summary>
    public struct Geometry
    {
        /// <summary>
        /// Maps any integer axis index to 0, 1 or 2 with period 3, so -1 maps to 2, -4 maps to 2, 5
        /// maps to 2 and 7 maps to 1. The nested tests avoid the modulus for the common range
        /// -3..5, and the negative branch avoids the negative remainder that C# % gives.
        /// </summary>
        public static int Cyclic3dAxis (int axis)
            {
            return axis >= 0 ? (axis < 3 ? axis : axis < 6 ? axis - 3 : axis % 3) : ((axis + 3 >= 0) ? (axis + 3) : (2 - (-1 - axis) % 3));
            }

        ///<summary>
        /// Map (conceptually) infinitely extended integer axis index to cyclic 4D index.
        ///</summary>
        public static int Cyclic4dAxis(int axis)
            {
            // Masking with 3 gives a true period-4 result for negative values as well (two's
            // complement), so -1 maps to 3. A plain % 4 would return -1 here.
            return axis & 3;
            }

        ///<summary>
        /// Map (conceptually) infinitely extended integer axis index to cyclic 2D index.
        /// Thus -1, 1, 3, 5, ... map to 1 and 0, 2,...(and -2, -4...) map to 0.
        ///</summary>
        public static int Cyclic2dAxis(int axis)
            {
            return axis & 1;
            }

        /// <summary>
        /// Relative tolerance shared by SafeDivide and every SafeDivideInPlace overload. A division
        /// is refused when |denominator| &lt;= 1e-14 * |numerator|.
        /// </summary>
        static double s_safeDivideRelTol = 1.0e-14;

        public static readonly double SmallAngle = 1.0e-12;
        public static readonly double TightRelTol = 1.0e-15;
        public static readonly double MediumRelTol = 1.0e-12;
        public static readonly double LooseRelTol = 1.0e-8;


        ///<summary>
        ///Safe divide of two scalar values.
        ///Divide numerator/denominator only if the denominator is not too small relative to the numerator.
        ///returns true if the division succeeded, false if the division was skipped due to tolerance.
        ///</summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool SafeDivide ([Description ("Computed quotient.")] out double quotient, double numerator, double denominator, double defaultQuotient)
            {
            // Uses <= so that 0/0 is refused and returns the default instead of NaN. Example:
            // numerator 1e20 with denominator 1e5 is refused, because 1e5 <= 1e6.
            if (Math.Abs (denominator) <= Math.Abs (numerator) * s_safeDivideRelTol)
                {
                quotient = defaultQuotient;
                return false;
                }

            quotient = numerator / denominator;
            return true;
            }

        #region In place "safe divide" reduction to numerical artifacts
        ///<summary>
        /// Scale a0/denominator in place, if denominator is not near zero.
        /// If the denominator is small (relative to the numerator), return false with numerator unchanged.
        /// The relative tolerance is an internal parameter.
        ///</summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool SafeDivideInPlace (ref double a0, double denominator)
            {
            double q = Math.Abs(a0);
            // When a0 is zero the test reduces to denominator == 0, so any nonzero denominator
            // scales a zero numerator.
            if (Math.Abs (denominator) <= s_safeDivideRelTol * q)
                return false;

            // Multiplies by the reciprocal rather than dividing. This matches the multi-argument
            // overloads, so all results are scaled by the same factor.
            q = 1.0 / denominator;
            a0 = q * a0;
            return true;
            }

        ///<summary>
        /// Scale all arguments by 1/denominator, if denominator is not near zero.
        ///</summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool SafeDivideInPlace (ref double a0, ref double a1, double denominator)
            {
            double maxAbs = Math.Abs(a0);
            double q = Math.Abs(a1);
            if (q > maxAbs) maxAbs = q;

            // The tolerance is taken relative to the largest magnitude among the arguments. Either
            // all of them are scaled or none is changed.
            if (Math.Abs (denominator) <= s_safeDivideRelTol * maxAbs)
                return false;

            q = 1.0 / denominator;
            a0 *= q;
            a1 *= q;
            return true;
            }

        ///<summary>
        /// Scale all arguments by 1/denominator, if denominator is not near zero.
        ///</summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool SafeDivideInPlace (ref double a0, ref double a1, ref double a2, double denominator)
            {
            double maxAbs = Math.Abs(a0);
            double q = Math.Abs(a1);
            if (q > maxAbs) maxAbs = q;
            q = Math.Abs(a2);
            if (q > maxAbs) maxAbs = q;

            if (Math.Abs (denominator) <= s_safeDivideRelTol * maxAbs)
                return false;

            q = 1.0 / denominator;
            a0 *= q;
            a1 *= q;
            a2 *= q;
            return true;
            }

        ///<summary>
        /// Scale all arguments by 1/denominator, if denominator is not near zero.
        ///</summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool SafeDivideInPlace (ref double a0, ref double a1, ref double a2, ref double a3, double denominator)
            {
            double maxAbs = Math.Abs(a0);
            double q = Math.Abs(a1);
            if (q > maxAbs) maxAbs = q;
            q = Math.Abs(a2);
            if (q > maxAbs) maxAbs = q;
            q = Math.Abs(a3);
            if (q > maxAbs) maxAbs = q;

            if (Math.Abs (denominator) <= s_safeDivideRelTol * maxAbs)
                return false;

            q = 1.0 / denominator;
            a0 *= q;
            a1 *= q;
            a2 *= q;
            a3 *= q;
            return true;
            }
        #endregion

        ///<summary>
        ///Solve a 2x2 system using Cramer's rule.
        ///</summary>
            [return: MarshalAs (UnmanagedType.U1)]
        public static bool Solve2x2(
            [Description ("x solution")] out double xx,
            [Description ("y solution")] out double yy,
            double axx, double axy, double ayx, double ayy,
            double bx, double by)
            {
            // Cramer's rule with delta = axx*ayy - axy*ayx. Each x and y numerator replaces one
            // column of the matrix with (bx, by).
            double q0 = axx * ayy;
            double q1 = axy * ayx;
            double delta = q0-q1;
            double rowSum = Math.Abs(q1) + Math.Abs(q0);
            double oneU = 4.0e-16;
            
            // Rejects a determinant that is tiny relative to the sizes of its two products, which
            // is near-singular to about double precision. The SafeDivide calls add a check of the
            // numerators against delta.
            if (Math.Abs(delta) > rowSum * oneU
                && SafeDivide (out xx, ayy * bx - axy * by, delta, 0.0)
                && SafeDivide (out yy, axx * by - ayx * bx, delta, 0.0)
                )
                return true;

            // Both outputs are zeroed on any failure, including when the first SafeDivide
            // succeeded, so callers never see a half-filled result.
            xx = yy = 0.0;
            return false;
            }

        ///<summary>
        ///Update the (corresponding) min and max pair with a new value if needed.
        ///</summary>
        public static void UpdateMinMax (ref double minValue, ref double maxValue, double newValue)
            {
            // The two tests are independent rather than else-if. With min = +inf and max = -inf as
            // starting values, the first value sets both.
            if (newValue < minValue)
                minValue = newValue;
            if (newValue > maxValue)
                maxValue = newValue;
            }

        ///<summary>
        /// Update the maximum value if a new larger value is found.
        ///</summary>
        public static void UpdateMax (ref double maxValue, double newValue)
            {
            if (newValue > maxValue)
                maxValue = newValue;
            }

        ///<summary>
        /// Update the maximum absolute value if new abs of candidate value is strictly larger.
        ///</summary>
        public static void UpdateMaxAbs (ref double maxValue, double newValue)
            {
            double aNew = Math.Abs(newValue);
            // maxValue is compared against an absolute value, so it should start at zero or at an
            // existing absolute maximum.
            if (aNew > maxValue)
                maxValue = aNew;
            }

        ///<summary>
        /// Reverse elements in place from i0 to index of final element.
        ///</summary>
        public void ReverseTail(System.Collections.Generic.IList<DVector3d> list, int i0)
            {
            // The loop stops when the indices meet. An i0 at or beyond the last index, or an empty
            // list, leaves the list unchanged.
            for (int i1 = list.Count - 1; i0 < i1; i0++, i1--)
                {
                var a = list[i0];
                list[i0] = list[i1];
                list[i1] = a;
                }
            }

        ///<summary>
        /// Reverse elements in place from i0 to index of final element.
        ///</summary>
        public void ReverseTail(System.Collections.Generic.IList<DPoint3d> list, int i0)
            {
            for (int i1 = list.Count - 1; i0 < i1; i0++, i1--)
                {
                var a = list[i0];
                list[i0] = list[i1];
                list[i1] = a;
                }
            }

        ///<summary>
        /// Double array accessor reverse elements in place from i0 to index of final element.
        ///</summary>
        public void ReverseTail(System.Collections.Generic.IList<double> list, int i0)
            {
            for (int i1 = list.Count - 1; i0 < i1; i0++, i1--)
                {
                double a = list[i0];
                list[i0] = list[i1];
                list[i1] = a;
                }
            }

        ///<summary>
        /// Update the minimum value if a new lesser value is found.
        ///</summary>
        public static void UpdateMin (ref double minValue, double newValue)
            {
            if (newValue < minValue)
                minValue = newValue;
            }

        /// <summary>
        /// Linear interpolation: f = 0 gives a0 and f = 1 gives a1. Values of f outside 0..1
        /// extrapolate, for example a0 = 2, a1 = 6, f = 1.5 gives 8.
        /// </summary>
        public static double Interpolate (double a0, double f, double a1)
            {
            return (a1 - a0) * f + a0;
            }

        #region ParameterExtensions
        /// <summary>Return true if a left extension is present.</summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool HasExtend0 (ParameterExtensionCode code)
            {
            switch (code)
                {
                case ParameterExtensionCode.Extend0:
                case ParameterExtensionCode.Extend01:
                    return true;
                }
            return false;
            }

        /// <summary>Return true if a right extension is present.</summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool HasExtend1 (ParameterExtensionCode code)
            {
            switch (code)
                {
                case ParameterExtensionCode.Extend1:
                case ParameterExtensionCode.Extend01:
                    return true;
                }
            return false;
            }

        /// <summary>
        /// Combine local extension flag with parent flag to determine if a sub edge (or single fraction) is to extend.
        /// </summary>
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
        /// In a line string of numPoint points, only edge 0 inherits the start extension and only
        /// edge numPoint-2 inherits the end extension. A two-point string gets both on edge 0.
        /// </summary>
        public static ParameterExtensionCode LineStringExtensionCode (ParameterExtensionCode baseCode, int edgeIndex, int numPoint)
            {
            bool extend0, extend1;
            extend1 = edgeIndex == numPoint - 2 && HasExtend1 (baseCode);
            extend0 = edgeIndex == 0 && HasExtend0 (baseCode);
            return EncodeParameterExtensionCode (extend0, extend1);
            }

        /// <summary>Return true if fractional interval parameter is in bounds, including possible extension.</summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool FractionInBounds (double f, ParameterExtensionCode extend)
            {
            // Fractions in 0..1 are always accepted. Outside that range, only the side that is
            // extended accepts them.
            if (f > 1.0)
                return extend == ParameterExtensionCode.Extend01 || extend == ParameterExtensionCode.Extend1;
            if (f < 0.0)
                return extend == ParameterExtensionCode.Extend01 || extend == ParameterExtensionCode.Extend0;
            return true;
            }

        public static double ClampFraction (double f)
            {
            if (f > 1.0)
                return 1.0;
            if (f < 0.0)
                return 0.0;
            return f;
            }

        /// <summary>Clamp a fraction to legal range, or to original value if extension code applies.</summary>
        public static double ClampFraction (double f, ParameterExtensionCode extend)
            {
            // An extended side passes the fraction through unchanged. Otherwise it is pinned to 0
            // or 1.
            if (f > 1.0)
                return extend == ParameterExtensionCode.Extend01 || extend == ParameterExtensionCode.Extend1 ? f : 1.0;

            if (f < 0.0)
                return extend == ParameterExtensionCode.Extend01 || extend == ParameterExtensionCode.Extend0 ? f : 0.0;
            return f;
            }

        /// <summary>Clamp two fractions.</summary>
        public static void ClampAndSortFractionsInPlace (ref double f0, ref double f1, ParameterExtensionCode extend)
            {
            double a0 = ClampFraction (f0, extend);
            double a1 = ClampFraction (f1, extend);
            // Clamping comes before ordering, so the result always has f0 <= f1, even when the
            // inputs were given in reverse order.
            if (a0 <= a1)
                {
                f0 = a0;
                f1 = a1;
                }
            else
                {
                // reverse!!
                f0 = a1;
                f1 = a0;
                }
            }

        /// <summary>
        /// Compute a normalized quotient a/b.  Add that to the start fraction.  Clamp that to 01 range (allowing extension).
        /// </summary>
        /// <returns>Bool return from SafeDivide (false if b is near zero)</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool AdvanceFractionByRatioAndClampTo01 ([Description ("returned fraction")] out double resultFraction, double startFraction, double a, double b,
             ParameterExtensionCode extend
            )
            {
            double delta;
            // On a refused division delta is 0, so the result is the clamped startFraction and the
            // method returns false.
            bool result = SafeDivide (out delta, a, b, 0.0);
            resultFraction = ClampFraction (delta + startFraction, extend);
            return result;
            }

        /// <summary>
        /// Normalize a fraction outside the 0..1 range by the period of the sweep, and clamp it according to the extension code.
        /// </summary>
        public static double NormalizeAndClampFractionToSweep (double f, ParameterExtensionCode extend, Angle sweep)
            {
            // numS is the fraction span of a full 2*pi turn. Example: a quarter sweep gives numS =
            // 4. A zero sweep makes SafeDivide fail and f is returned unchanged.
            if (f >= 0.0 && f <= 1.0)
                return f;

            double numS;
            if (SafeDivide (out numS, 2.0 * Math.PI, Math.Abs (sweep.Radians), 0.0))
                {
                // numS2 is half a turn in fraction units. It picks the nearer end when no
                // extension applies.
                double numS2 = numS * 0.5;
                if (f > 0.5)
                    {
                    double localF = f - 0.5;
                    // Removes whole turns measured from the centre 0.5, so localF lies in [0,
                    // numS] before the distances are compared.
                    if (localF > numS)
                        localF -= ((int)(localF / numS)) * numS;
                    double delta = numS - localF;
                    if (delta <= 0.5)
                        return 0.5 - delta;
                    else
                        {
                        double distLow = localF + 0.5;
                        double distHigh = distLow - numS;
                        switch (extend)
                            {
                            case ParameterExtensionCode.ExtendNone:
                                return localF < numS2 ? 1.0 : 0.0;
                            case ParameterExtensionCode.Extend0:
                                return distHigh;
                            case ParameterExtensionCode.Extend1:
                                return f;
                            case ParameterExtensionCode.Extend01:
                                return localF <= numS2 ? distLow : distHigh;
                            }
                        }
                    }
                else
                    {
                    double localF = 0.5 - f;
                    if (localF > numS)
                        localF -= ((int)(localF / numS)) * numS;
                    double delta = numS - localF;
                    if (delta <= 0.5)
                        return delta + 0.5;
                    else
                        {
                        double distLow = 0.5 - localF;
                        double distHigh = distLow + numS;
                        switch (extend)
                            {
                            case ParameterExtensionCode.ExtendNone:
                                return localF < numS2 ? 0.0 : 1.0;
                            case ParameterExtensionCode.Extend0:
                                return distLow;
                            case ParameterExtensionCode.Extend1:
                                return distHigh;
                            case ParameterExtensionCode.Extend01:
                                return localF <= numS2 ? distLow : distHigh;
                            }
                        }
                    }
                }
            // Reached for fractions already in 0..1, for a zero sweep, and for any code value
            // outside the four cases.
            return f;
            }
        #endregion
        }
    }
