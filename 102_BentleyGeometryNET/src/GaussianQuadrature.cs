using System;
using System.ComponentModel;

namespace Bentley.GeometryNET
    {
    /// <summary>Gaussian quadrature rule suitable for solving integrals.</summary>
    public struct GaussianQuadrature
        {
        ///<summary>
        /// Integrate a function over an interval
        ///</summary>
        /// <param name="function">helper object that accumulates weighted values</param>
        /// <param name="a">lower (left) limit of integration</param>
        /// <param name="b">upper (right) limit of integration</param>
        /// <param name="numInterval">number of sub-intervals.  Gaussian points are used over each one.</param>
        /// <param name="numGaussPoints">number of gauss points in each subinterval.  (e.g. 1, 2, 3)</param>
        [Description ("Integrate by specified gauss rule with restrictions on local interval")]
        public static void Integrate
                ([Description ("Helper object that accumlates weighted function values")]
        IWeightedAccumulator function,
                [Description ("Lower limit of integration")]
        double a,
                [Description ("Upper limit of integration")]
        double b,
                [Description ("Maximum permitted interval length per Gaussian interval.")]
        int numInterval,
                [Description ("Number of gauss points.")]
        int numGaussPoints
                )
            {
            // numInterval is used as a divisor, so it must be positive. Zero gives infinite or NaN
            // spacing, and no evaluations happen because the loops do not run.
            double localLength = (b - a) / numInterval;
            // With one point per sub-interval this is the midpoint rule, and each weight is the
            // full sub-interval length.
            if (numGaussPoints <= 1)
                {
                double x = localLength * 0.5 + a;
                for (int interval = 0; interval < numInterval; interval++)
                    function.EvaluateAndAccumulate (x + interval * localLength, localLength);
                }
            else if (numGaussPoints <= 2)
                {
                double x0, x1, w0, w1;
                // The rule is built once on [0, localLength] and then shifted to each sub-interval
                // by adding its start x.
                GetRule2 (0.0, localLength, out x0, out w0, out x1, out w1);
                for (int interval = 0; interval < numInterval; interval++)
                    {
                    double x = interval * localLength + a;
                    function.EvaluateAndAccumulate (x + x0, w0);
                    function.EvaluateAndAccumulate (x + x1, w1);
                    }
                }
            else
                {
                double x0, x1, x2, w0, w1, w2;
                GetRule3 (0.0, localLength, out x0, out w0, out x1, out w1, out x2, out w2);
                for (int interval = 0; interval < numInterval; interval++)
                    {
                    double x = interval * localLength + a;
                    function.EvaluateAndAccumulate (x + x0, w0);
                    double x1a = x + x1;
                    function.EvaluateAndAccumulate (x1a, w1);
                    function.EvaluateAndAccumulate (x + x2, w2);
                    }
                }
            }


        ///<summary>
        /// Given a function that produces value when asked to evaluate at various x_i, return weighted
        /// sum that approximates the integral.
        ///</summary>
        /// <param name="function">object with evaluation method</param>
        /// <param name="a">lower (left) limit of integration</param>
        /// <param name="b">upper (right) limit of integration</param>
        /// <param name="maxIntervalSize">maximum permitted interval size for each sub-interval.  Gaussian points are used over each one.</param>
        /// <param name="numGaussPoints">number of gauss points in each subinterval.  (e.g. 1, 2, 3)</param>
        [Description ("Integrate by specified gauss rule with restrictions on local interval")]
        public static double Integrate
                (
                [Description ("Object with scalar function evaluation method")]
        IScalarFunction function,
                [Description ("Lower limit of integration")]
        double a,
                [Description ("Upper limit of integration")]
        double b,
                [Description ("Maximum permitted interval length per Gaussian interval.")]
        double maxIntervalSize,
                [Description ("Number of gauss points.")]
        int numGaussPoints
                )
            {
            double maxLocalLength, parameterLength;
            int i, subCount;
            double result;


            // b < a is allowed. localLength is then negative, the weights become negative, and the
            // result is the signed integral.
            parameterLength = b - a;
            maxLocalLength = Math.Abs (parameterLength);
            // A maxIntervalSize of zero or less means one single sub-interval over the whole
            // range.
            if (maxIntervalSize <= 0.0)
                maxIntervalSize = maxLocalLength;

            // generous ceiling function
            subCount = (int) ((maxIntervalSize * 0.9999999999999 + maxLocalLength) / maxIntervalSize);

            double localLength = parameterLength / subCount;
            result = 0.0;

            if (numGaussPoints <= 1)
                {
                double x = localLength * 0.5 + a;
                for (i = 0; i < subCount; i++)
                    result += function.Eval (i * localLength + x);
                // Midpoint rule: the values are summed and then multiplied by the common
                // sub-interval length once.
                if (subCount > 0)
                    result *= localLength;
                }
            else if (numGaussPoints <= 2)
                {
                double x0, x1, w0, w1;
                GetRule2 (0.0, localLength, out x0, out w0, out x1, out w1);
                for (i = 0; i < subCount; i++)
                    {
                    double x = i * localLength + a;
                    // Both points use w0 because the two 2-point weights are equal.
                    result += (function.Eval (x + x0) + function.Eval (x + x1)) * w0;
                    }
                }
            else
                {
                double x0, x1, x2, w0, w1, w2;
                GetRule3 (0.0, localLength, out x0, out w0, out x1, out w1, out x2, out w2);
                for (i = 0; i < subCount; i++)
                    {
                    double x = i * localLength + a;
                    // The outer points share w0 (the 5/9 weight) and the centre point uses w1 (the
                    // 8/9 weight).
                    result += (function.Eval (x + x0) + function.Eval (x + x2)) * w0;
                    result += function.Eval (x + x1) * w1;
                    }
                }
            return result;
            }

        ///<summary>
        /// <para title="Get 2-point Gauss Quadrature Data.">
        /// </para>
        ///</summary>
        ///<param name="a">start of interval</param>
        ///<param name="b">end of interval</param>
        ///<param name="x0">First quadrature abcissa</param>
        ///<param name="w0">First quadrature weight</param>
        ///<param name="x1">Second quadrature abcissa</param>
        ///<param name="w1">Second quadrature weight</param>
        [Description ("Get abcissas and weights for 2-point Gauss quadrature on an interval.")]
        public static void GetRule2
                (
                [Description ("Start of interval")]
        double a,
                [Description ("End of interval")]
        double b,
                [Description ("First evaluation point.")]
        out double x0,
                [Description ("First evaluation weight.")]
        out double w0,
                [Description ("Second evaluation point.")]
        out double x1,
                [Description ("Second evaluation weight.")]
        out double w1
                )
            {
            double halfLength = (b - a) * 0.5;
            double midpoint = (a + b) * 0.5;
            w1 = halfLength;
            w0 = halfLength;
            // Gauss-Legendre nodes at midpoint ± halfLength/sqrt(3), each with weight halfLength.
            // On [0,2] the nodes are 1 ± 0.577 and each weight is 1.
            double delta = halfLength / Math.Sqrt (3.0);
            x0 = midpoint - delta;
            x1 = delta + midpoint;
            }
        ///<summary>
        /// <para title="Get 3-point Gauss Quadrature Data.">
        /// </para>
        ///</summary>
        ///<param name="a">start of interval</param>
        ///<param name="b">end of interval</param>
        ///<param name="x0">First quadrature abcissa</param>
        ///<param name="w0">First quadrature weight</param>
        ///<param name="x1">Second quadrature abcissa</param>
        ///<param name="w1">Second quadrature weight</param>
        ///<param name="x2">Third quadrature abcissa</param>
        ///<param name="w2">Third quadrature weight</param>
        [Description ("Get abcissas and weights for 3-point Gauss quadrature on an interval.")]
        public static void GetRule3
                (
                [Description ("Start of interval")]
        double a,
                [Description ("End of interval")]
        double b,
                [Description ("First evaluation point.")]
        out double x0,
                [Description ("First evaluation weight.")]
        out double w0,
                [Description ("Second evaluation point.")]
        out double x1,
                [Description ("Second evaluation weight.")]
        out double w1,
                [Description ("Third evaluation point.")]
        out double x2,
                [Description ("Third evaluation weight.")]
        out double w2
                )
            {
            double halfLength = (b - a) * 0.5;
            double midpoint = (a + b) * 0.5;
            const double outerFactor = 5.0 / 9.0;
            const double innerFactor = 8.0 / 9.0;
            w2 = halfLength * outerFactor;
            w0 = halfLength * outerFactor;
            w1 = halfLength * innerFactor;
            // Nodes at midpoint ± halfLength*sqrt(3/5), written as sqrt(15)/5. On [-1,1] the
            // weights are 5/9, 8/9, 5/9, which sum to the interval length 2.
            double delta = Math.Sqrt (15.0) * halfLength * 0.2;
            x0 = midpoint - delta;
            x1 = midpoint;
            x2 = delta + midpoint;
            }
        } //end of GaussianQuadrature

    }
