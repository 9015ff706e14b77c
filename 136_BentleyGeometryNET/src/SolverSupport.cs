/*
 * Passes guarded division and the 2x2 solve straight through to Geometry for the Newton solvers,
 * and gives forward-difference derivatives for evaluators that return only values. Each derivative
 * routine evaluates at the base point and at points shifted by a step scaled to the argument, then
 * divides the differences by that step; the chain reports false as soon as any evaluation or
 * division does.
 */
using System;
using Bentley.GeometryNET.Functions;

namespace Bentley.GeometryNET
    {
    /// <summary>
    /// Division and 2x2 solve helpers used by the Newton solvers (same rules as Geometry).
    /// </summary>
    internal static class StructConversion
        {
        internal static bool SafeDivide (out double quotient, double numerator, double denominator, double defaultQuotient)
            {
            return Geometry.SafeDivide (out quotient, numerator, denominator, defaultQuotient);
            }

        internal static bool Solve2x2 (out double x, out double y, double axx, double axy, double ayx, double ayy, double bx, double by)
            {
            return Geometry.Solve2x2 (out x, out y, axx, axy, ayx, ayy, bx, by);
            }
        }

    /// <summary>
    /// Forward difference derivatives for functions that give values only.
    /// </summary>
    internal static class MathExtensions
        {
        /// <summary>Step u * 1e-8, at least 1e-8 in magnitude.</summary>
        static double Step (double u)
            {
            // Example: u = 5 gives h = 5e-8; u = 0.001 gives 1e-11, which is raised to the 1e-8
            // floor, so the step never shrinks to nothing near zero.
            double h = Math.Abs (u) * 1.0e-8;
            return h < 1.0e-8 ? 1.0e-8 : h;
            }

        internal static bool EvaluateRToR (IRToR evaluator, double u, out double f, out double dfdu)
            {
            double h = Step (u), f1;
            // Assigned first because the && chain can stop before SafeDivide writes it.
            dfdu = 0.0;
            return evaluator.EvaluateRToR (u, out f) && evaluator.EvaluateRToR (u + h, out f1)
                && Geometry.SafeDivide (out dfdu, f1 - f, h, 0.0);
            }

        internal static bool EvaluateRsToRRD (IRRToRR evaluator, double u, double v, out double f, out double g,
                        out double dfdu, out double dfdv, out double dgdu, out double dgdv)
            {
            double hu = Step (u), hv = Step (v), fu, gu, fv, gv;
            // One evaluation shifted in u and one shifted in v give the two Jacobian columns; the
            // outputs are zeroed first because the chain may stop early.
            dfdu = dfdv = dgdu = dgdv = 0.0;
            g = 0.0;
            return evaluator.EvaluateRRToRR (u, v, out f, out g)
                && evaluator.EvaluateRRToRR (u + hu, v, out fu, out gu)
                && evaluator.EvaluateRRToRR (u, v + hv, out fv, out gv)
                && Geometry.SafeDivide (out dfdu, fu - f, hu, 0.0)
                && Geometry.SafeDivide (out dgdu, gu - g, hu, 0.0)
                && Geometry.SafeDivide (out dfdv, fv - f, hv, 0.0)
                && Geometry.SafeDivide (out dgdv, gv - g, hv, 0.0);
            }
        }
    }
