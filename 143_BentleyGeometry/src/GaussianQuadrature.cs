using System;
using System.ComponentModel;
using Bentley.GeometryNET;

namespace Bentley.Geometry
{
    /// <summary>
    /// Support for Gaussian quadrature
    /// </summary>
    public struct GaussianQuadrature
        {
        /// <summary>
        /// Integrate by specified gauss rule with restrictions on local interval
        /// </summary>
        /// <param name="F">Helper object that accumlates weighted function values</param>
        /// <param name="a">Lower limit of integration</param>
        /// <param name="b">Upper limit of integration</param>
        /// <param name="numInterval">Maximum permitted interval length per Gaussian interval.</param>
        /// <param name="numGaussPoints">Number of gauss points.</param>
        [Description("Integrate by specified gauss rule with restrictions on local interval")]
        public static void Integrate([Description("Helper object that accumlates weighted function values")]IWeightedAccumulator F, [Description("Lower limit of integration")]double a, [Description("Upper limit of integration")]double b, [Description("Maximum permitted interval length per Gaussian interval.")]int numInterval, [Description("Number of gauss points.")]int numGaussPoints)
            {
            // Each interval receives the same rule; numInterval must be positive, or dx is
            // infinite or NaN and no evaluations happen.
            double dx = (b - a) / (double)(numInterval);
            if (numGaussPoints <= 1)
                {
                // A one-point rule is the midpoint rule, with weight equal to the interval width.
                double x = dx * 0.5 + a;
                for (int i = 0; i < numInterval; i++)
                    {
                    F.EvaluateAndAccumulate(i * dx + x, dx);
                    }
                }
            else if (numGaussPoints <= 2)
                {
                double x0, x1, w0, w1;
                // The rule is built once on [0, dx] and shifted by each interval start, so weights
                // already include the dx scaling.
                GetRule2(0.0, dx, out x0, out w0, out x1, out w1);
                for (int i = 0; i < numInterval; i++)
                    {
                    double x = i * dx + a;
                    F.EvaluateAndAccumulate(x + x0, w0);
                    F.EvaluateAndAccumulate(x + x1, w1);
                    }
                }
            else
                {
                double x0, x1, x2, w0, w1, w2;
                GetRule3(0.0, dx, out x0, out w0, out x1, out w1, out x2, out w2);
                for (int i = 0; i < numInterval; i++)
                    {
                    double x = i * dx + a;
                    F.EvaluateAndAccumulate(x + x0, w0);
                    F.EvaluateAndAccumulate(x + x1, w1);
                    F.EvaluateAndAccumulate(x + x2, w2);
                    }
                }
            }

        /// <summary>
        /// Integrate by specified gauss rule with restrictions on local interval
        /// </summary>
        /// <param name="F">Object with scalar function evaluation method</param>
        /// <param name="a">Lower limit of integration</param>
        /// <param name="b">Upper limit of integration</param>
        /// <param name="maxIntervalSize">Maximum permitted interval length per Gaussian interval.</param>
        /// <param name="numGaussPoints">Number of gauss points.</param>
        [Description("Integrate by specified gauss rule with restrictions on local interval")]
        public static double Integrate([Description("Object with scalar function evaluation method")]IScalarFunction F, [Description("Lower limit of integration")]double a, [Description("Upper limit of integration")]double b, [Description("Maximum permitted interval length per Gaussian interval.")]double maxIntervalSize, [Description("Number of gauss points.")]int numGaussPoints)
        {
            int i;
            double sum = 0.0;
            // Length is taken unsigned for counting intervals, but the step keeps the sign of b -
            // a, so a reversed range yields a negated integral.
            double totalLength = Math.Abs(b - a);
            // if no interval size, treat as a single interval.
            if (maxIntervalSize <= 0.0)
                maxIntervalSize = totalLength;
            // This is a ceiling of totalLength / maxIntervalSize that absorbs rounding noise. E.g.
            // length 10, max 3 gives (int)(13 / 3) = 4 intervals, while length 9, max 3 gives 3. A
            // zero total with a zero max gives 0/0, which produces no valid count.
            int numInterval = (int)((maxIntervalSize * 0.9999999999999 + totalLength) / maxIntervalSize);
            double length = (b - a) / (double)(numInterval);
            if (numGaussPoints <= 1)
            {
                double midPoint = length * 0.5 + a;
                for (i = 0; i < numInterval; i++)
                {
                    sum += F.Eval(i * length + midPoint);
                }
                // The midpoint sum is scaled once by the interval length at the end, not per term.
                if (numInterval > 0)
                    sum = sum * length;
            }
            else if (numGaussPoints <= 2)
            {
                double x0, x1, w0, w1;
                GetRule2(0, length, out x0, out w0, out x1, out w1);
                for (i = 0; i < numInterval; i++)
                {
                    double x = i * length + a;
                    // Both two-point weights are equal, so one multiply covers the pair.
                    sum += (F.Eval(x + x0) + F.Eval(x + x1)) * w0;
                }
            }
            else
            {
                double x0, x1, x2, w0, w1, w2;
                GetRule3(0, length, out x0, out w0, out x1, out w1, out x2, out w2);
                for (i = 0; i < numInterval; i++)
                {
                    double x = i * length + a;
                    // The outer points share the 5/9 weight, and the center point takes the 8/9
                    // weight.
                    sum += (F.Eval(x + x0) + F.Eval(x + x2)) * w0;
                    sum += F.Eval(x + x1) * w1;
                }
            }
            return sum;
        }

        /// <summary>
        /// Get abcissas and weights for 2-point Gauss quadrature on an interval.
        /// </summary>
        /// <param name="a">Start of interval</param>
        /// <param name="b">End of interval</param>
        /// <param name="x0">First evaluation point.</param>
        /// <param name="w0">First weight.</param>
        /// <param name="x1">Second evaluation point.</param>
        /// <param name="w1">Second weight.</param>
        [Description("Get abcissas and weights for 2-point Gauss quadrature on an interval.")]
        static public void GetRule2([Description("Start of interval")]double a, [Description("End of interval")]double b,
                [Description("First evaluation point.")] out double x0, [Description("First weight.")]out double w0,
                [Description("Second evaluation point.")]out double x1, [Description("Second weight.")]out double w1)
        {
            double halfLength = (b - a) * 0.5;
            // The nodes lie at ±1/sqrt(3) of the half length from the center, and each weight is
            // half the interval. This rule is exact for cubics.
            double tau = halfLength / Math.Sqrt(3.0);
            double center = (a + b) * 0.5;
            x0 = center - tau;
            x1 = tau + center;
            w0 = halfLength;
            w1 = halfLength;
        }
        /// <summary>
        /// Get abcissas and weights for 3-point Gauss quadrature on an interval.
        /// </summary>
        /// <param name="a">Start of interval</param>
        /// <param name="b">End of interval</param>
        /// <param name="x0">First evaluation point.</param>
        /// <param name="w0">First weight.</param>
        /// <param name="x1">Second evaluation point.</param>
        /// <param name="w1">Second weight.</param>
        /// <param name="x2">Third evaluation point.</param>
        /// <param name="w2">Third weight.</param>
        [Description("Get abcissas and weights for 3-point Gauss quadrature on an interval.")]
        static public void GetRule3([Description("Start of interval")]double a, [Description("End of interval")]double b,
                [Description("First evaluation point.")] out double x0, [Description("First weight.")]out double w0,
                [Description("Second evaluation point.")]out double x1, [Description("Second weight.")]out double w1,
                [Description("Third evaluation point.")] out double x2, [Description("Third weight.")]out double w2)
        {
            double halfLength = (b - a) * 0.5;
            double center = (a + b) * 0.5;
            double tau;
            const double w02 = 5.0 / 9.0;
            w1 = halfLength * (8.0 / 9.0);
            w0 = halfLength * w02;
            w2 = w0;
            // The nodes lie at ±sqrt(3/5) times the half length, since sqrt(15)/5 = sqrt(3/5).
            // With weights 5/9, 8/9, 5/9 this rule is exact up to degree 5.
            tau = Math.Sqrt(15.0) * halfLength * 0.2;
            x0 = center - tau;
            x1 = center;
            x2 = tau + center;
        }
        }
    }
