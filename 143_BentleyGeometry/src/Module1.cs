/*
 * Works on a coefficient buffer laid out as up to 100 doubles followed by an int count at byte
 * offset 800. Values are added through AppendValue or AppendShiftedCoefficients before FindRoot or
 * GetRangeAndTrend read them, and FindRoot can change inner entries through ClampEndSlopes. Other
 * helpers build forward-difference derivatives from IRToR or IRRToRR evaluators and solve the
 * matching Newton steps.
 */
using System;
using System.Reflection;
using Bentley.Geometry;
using Bentley.Geometry.Functions;

[assembly: AssemblyVersion("2.0.0.0")]

internal partial class Module1
{
    internal static unsafe bool AppendValue(BezierArray* a, double value)
    {
        int num = *(int*)((nint)a + 800);
        // A full buffer rejects the value and stays unchanged.
        if (num < 100)
        {
            *(double*)(num * 8 + (nint)a) = value;
            *(int*)((nint)a + 800) = *(int*)((nint)a + 800) + 1;
            return true;
        }
        return false;
    }

    internal static unsafe bool AppendShiftedCoefficients(BezierArray* a, double[] coffA, int orderA, double value)
    {
        bool flag = true;
        int num = 0;
        if (0 < orderA)
        {
            do
            {
                // AppendValue is called before flag is tested, so a failed append does not stop
                // later ones, but any failure makes the result false. When orderA is 0 or less,
                // nothing is appended and the result is true.
                flag = AppendValue(a, coffA[num] - value) && flag;
                num++;
            }
            while (num < orderA);
        }
        return flag;
    }

    internal static unsafe bool FindFirstCrossing(BezierArray* a, out double crossing)
    {
        int num = 1;
        double d = *(double*)a;
        while (true)
        {
            if (num < *(int*)((nint)a + 800))
            {
                double num2 = *(double*)(num * 8 + (nint)a);
                // Takes the first neighbouring pair whose signs differ or that holds a zero, and
                // linearly interpolates where the zero falls between them. If the division fails,
                // the start of the pair is used. The index position is then scaled to 0..1 by
                // count-1. For {-1,3,5}, the fraction is 0.25 and crossing is 0.25/2 = 0.125.
                if (num2 * d <= 0.0)
                {
                    if (!Geometry.SafeDivide(out var quotient, 0.0 - d, num2 - d, 0.0))
                    {
                        quotient = 0.0;
                    }
                    crossing = (double)(num - 1 + quotient) / (double)(*(int*)((nint)a + 800) - 1);
                    return true;
                }
                d = num2;
                num++;
                continue;
            }
            // A count below 2, or no sign change, gives false with 0.
            crossing = 0.0;
            return false;
        }
    }

    internal static unsafe void ClampEndSlopes(BezierArray* a)
    {
        int num = *(int*)((nint)a + 800);
        // num2 is the overall rise from the first to the last entry. An end neighbour that moves
        // against that rise is set equal to its end value. For {0,-1,4,5}, entry 1 becomes 0. The
        // buffer needs at least two entries.
        double num2 = *(double*)(num * 8 + (nint)a - 8) - *(double*)a;
        double num3 = *(double*)(num * 8 + (nint)a - 8) - *(double*)(num * 8 + (nint)a - 16);
        if ((*(double*)((nint)a + 8) - *(double*)a) * num2 < 0.0)
        {
            *(double*)((nint)a + 8) = *(double*)a;
        }
        if (num3 * num2 < 0.0)
        {
            *(double*)(num * 8 + (nint)a - 16) = *(double*)(num * 8 + (nint)a - 8);
        }
    }

    internal static unsafe bool FindRoot(BezierArray* a, out double root)
    {
        // The tolerance scales with the gap between the end values, and it is taken before
        // clamping, which never alters the two ends.
        double v = Math.Abs(*(double*)(*(int*)((nint)a + 800) * 8 + (nint)a - 8) - *(double*)a) * bc;
        ClampEndSlopes(a);
        if (Math.Abs(*(double*)a) < v)
        {
            root = 0.0;
            return true;
        }
        if (Math.Abs(*(double*)(*(int*)((nint)a + 800) * 8 + (nint)a - 8)) < v)
        {
            root = 1.0;
            return true;
        }
        // End values of the same strict sign bracket no root, so this returns false.
        if (*(double*)(*(int*)((nint)a + 800) * 8 + (nint)a - 8) * *(double*)a > 0.0)
        {
            root = 0.0;
            return false;
        }
        if (!FindFirstCrossing(a, out root))
        {
            return false;
        }
        dc(a, out var f, out var dfdu, root);
        if (Math.Abs(f) < v)
        {
            return true;
        }
        double low;
        double high;
        // low tracks the side where the value is negative and high the side where it is positive,
        // so with a positive first value they start as 1 and 0.
        if (*(double*)a < 0.0)
        {
            low = 0.0;
            high = 1.0;
        }
        else
        {
            low = 1.0;
            high = 0.0;
        }
        double previousStep = 1.0;
        double step = 1.0;
        int num6 = 0;
        if (0 < an)
        {
            do
            {
                // A Newton step is taken only if its target lies between low and high and it is at
                // most half the step taken two iterations earlier. Otherwise the root moves to the
                // bracket midpoint, which also works when low is greater than high.
                if (!(((root - high) * dfdu - f) * ((root - low) * dfdu - f) > 0.0) && !(Math.Abs(f * 2.0) > Math.Abs(previousStep * dfdu)))
                {
                    previousStep = step;
                    step = f / dfdu;
                    root -= step;
                }
                else
                {
                    previousStep = step;
                    step = (high - low) * 0.5;
                    root = step + low;
                }
                if (Math.Abs(step) < be)
                {
                    return true;
                }
                dc(a, out f, out dfdu, root);
                if (f < 0.0)
                {
                    low = root;
                }
                else
                {
                    high = root;
                }
                num6++;
            }
            while (num6 < an);
        }
        // Running out of an iterations returns false, with root left at the last iterate.
        return false;
    }

    internal static unsafe void GetRangeAndTrend(BezierArray* a, out double aMin, out double aMax, out int numUp, out int numDown, out int numZero)
    {
        double num = *(double*)a;
        aMax = num;
        aMin = num;
        numZero = 0;
        numDown = 0;
        numUp = 0;
        // The up, down and zero counts classify each neighbouring difference, so they add up to
        // count-1. For {1,3,3,2}, each count is 1, aMin is 1 and aMax is 3.
        for (int i = 1; i < *(int*)((nint)a + 800); i = checked(i + 1))
        {
            double num2 = *(double*)(i * 8 + (nint)a);
            double num3 = num2 - *(double*)((nint)a + i * 8 - 8);
            if (num2 < aMin)
            {
                aMin = num2;
            }
            if (num2 > aMax)
            {
                aMax = num2;
            }
            if (num3 > 0.0)
            {
                numUp++;
            }
            else if (num3 < 0.0)
            {
                numDown++;
            }
            else
            {
                numZero++;
            }
        }
    }

    internal static bool SolveNewtonStep(double f, double g, double dfdu, double dfdv, double dgdu, double dgdv, ref double du, ref double dv)
    {
        // Applies Cramer's rule to the 2x2 system with rows (dfdu, dfdv) and (dgdu, dgdv) and
        // right side (f, g). A failed division of either unknown returns false.
        double denominator = dfdu * dgdv - dfdv * dgdu;
        if (!Geometry.SafeDivide(out du, f * dgdv - g * dfdv, denominator, 0.0))
        {
            return false;
        }
        return Geometry.SafeDivide(out dv, g * dfdu - f * dgdu, denominator, 0.0);
    }

    internal static double GetFiniteDifferenceStep(double u, double relStep)
    {
        // A zero relative step falls back to au and is then clamped into ba..am. The absolute step
        // has a floor of bf, so u = 0 still gets a non-zero step, and a small negative product
        // becomes positive.
        if (relStep == 0.0)
        {
            relStep = au;
        }
        if (relStep < ba)
        {
            relStep = ba;
        }
        if (relStep > am)
        {
            relStep = am;
        }
        double num = u * relStep;
        if (Math.Abs(num) < bf)
        {
            num = bf;
        }
        return num;
    }

    internal static bool EvaluateWithDerivatives(IRRToRR evaluator, double u, double v, ref double f, ref double g, ref double dfdu, ref double dfdv, ref double dgdu, ref double dgdv)
    {
        double num = GetFiniteDifferenceStep(u, 0.0);
        double num2 = GetFiniteDifferenceStep(v, 0.0);
        // Forward differences take three evaluations: the base point, u shifted by num, and v
        // shifted by num2. Any failed evaluation or division returns false.
        if (evaluator.EvaluateRRToRR(u, v, out f, out g) && evaluator.EvaluateRRToRR(num + u, v, out var fu, out var gu) && evaluator.EvaluateRRToRR(u, num2 + v, out var fv, out var gv))
        {
            if (Geometry.SafeDivide(out dfdu, fu - f, num, 0.0) && Geometry.SafeDivide(out dgdu, gu - g, num, 0.0) && Geometry.SafeDivide(out dfdv, fv - f, num2, 0.0) && Geometry.SafeDivide(out dgdv, gv - g, num2, 0.0))
            {
                return true;
            }
            return false;
        }
        return false;
    }

    internal static bool SolveNewtonStep(double f, double dfdu, out double du)
    {
        // Gives du = f/dfdu, and false when the division fails.
        return Geometry.SafeDivide(out du, f, dfdu, 0.0);
    }

    internal static bool EvaluateWithDerivatives(IRToR evaluator, double u, ref double f, ref double dfdu)
    {
        double num = GetFiniteDifferenceStep(u, 0.0);
        // Uses a one-sided forward difference in u, so dfdu is the slope from u to u plus the
        // step.
        if (evaluator.EvaluateRToR(u, out f) && evaluator.EvaluateRToR(num + u, out var fv2))
        {
            return Geometry.SafeDivide(out dfdu, fv2 - f, num, 0.0);
        }
        return false;
    }
}
