using System;
using System.Runtime.InteropServices;
using Bentley.Geometry;
using Bentley.Geometry.Functions;

namespace Bentley.Geometry.Solvers
    {
    /// <summary>
    /// Parameters and iteration methods for Newton Iteration in RR -> RR space.
    /// </summary>
    public class NewtonIterationsRRToRR
        {
        /// <summary>
        /// Create with specified absolute and relative tolerance, limit on iterations, and need for successive convergence.
        /// </summary>
        public NewtonIterationsRRToRR(double abstol, double reltol, int maxIterations, int successiveConvergenceTarget)
            {
            // Negative tolerances are raised to zero, and the relative tolerance gets a floor of
            // 1e-12 so that convergence remains reachable. The same values are used for both u and
            // v.
            if (abstol < 0.0)
                abstol = 0.0;
            if (reltol < 0.0)
                reltol = 0.0;
            if (reltol < 1.0e-12)
                reltol = 1.0e-12;
            this.mAbstolV = abstol;
            this.mAbstolU = abstol;
            this.mReltolV = reltol;
            this.mReltolU = reltol;
            this.mMaxIterations = maxIterations;
            this.mSuccessiveConvergenceTarget = successiveConvergenceTarget;

            }
        /// <summary>
        /// Create with built-in default tolerance values.
        /// </summary>
        public NewtonIterationsRRToRR()
            {
            this.mAbstolV = 1.0e-12;
            this.mAbstolU = 1.0e-12;
            this.mReltolV = 1.0e-12;
            this.mReltolU = 1.0e-12;
            this.mMaxIterations = 20;
            this.mSuccessiveConvergenceTarget = 2;
            }

        /// <summary>
        /// Determine if a latest Newton step have converged to specified relative and absolute tolerance.  
        /// Increment counter for "successive" convergence indications.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool CheckConvergence(
                double u,   // current estimate 
                double v,   // current estimate
                double f,
                double g,
                ref double du, // suggested increment.
                ref double dv, // suggested increment.
                ref int numConverged //    number of preceeding iterations that were also converged.
                )
            {
            // Convergence is judged on step size, not on the residuals f and g. Each variable's
            // limit is a relative part of its magnitude plus an absolute part.
            if (   Math.Abs(du) < Math.Abs(this.mReltolU * u) + this.mAbstolU
                    && Math.Abs(dv) < Math.Abs(this.mReltolV * v) + this.mAbstolV)
                {
                // Only consecutive small steps count; any large step resets the counter to 0. With
                // a target of 2, two converged steps in a row are needed.
                numConverged++;
                return numConverged >= this.mSuccessiveConvergenceTarget;
                }
            numConverged = 0;
            return false;
            }

        /// <summary>
        /// Check for initial conditions that prevent Newton iteration entirely.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool CheckIterationStart(ref double u, ref double v,int numIterations)
            {
            // u and v are not examined; only the iteration count can block the start.
            return numIterations < mMaxIterations;
            }

        /// <summary>
        /// Run an approximate newton search, using IRRToRR to obtain the matrix of partials.
        /// </summary>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool RunApproximateNewton(ref double u, ref double v, IRRToRR evaluator, double maxdu, double maxdv)
            {
            double du, dv;
            double fP = 0.0, gP = 0.0;  // Jacobian system partials
            double fDerivativeU0 = 0.0, fDerivativeV0 = 0.0;  // parital derivatives from evaluator
            double gDerivativeU0 = 0.0, gDerivativeV0 = 0.0;

            double u0, v0;
            if (CheckIterationStart(ref u, ref v, 0))
                {
                u0 = u;
                v0 = v;
                int numConverge = 0;
                for (int i = 0; i < this.mMaxIterations; i++)
                    {
                    if (!Module1.EvaluateWithDerivatives(evaluator, u0, v0, ref fP, ref gP, ref fDerivativeU0, ref fDerivativeV0, ref gDerivativeU0, ref gDerivativeV0))
                        return false;
                    // The Jacobian system J*d = (f, g) is solved and d is subtracted, which is a
                    // Newton step. A singular Jacobian ends the search with false.
                    if (Geometry.Solve2x2(out du, out dv, fDerivativeU0, fDerivativeV0, gDerivativeU0, gDerivativeV0, fP, gP))
                        {
                        // to avoid bad step caused by near-zero pivots, clamp increments to max values
                        if (Math.Abs(du) > maxdu) du = du > 0.0 ? maxdu : -maxdu;
                        // Each increment is clamped separately, so a clamped step can change
                        // direction as well as length. The clamped value is also what the
                        // convergence test sees.
                        if (Math.Abs(dv) > maxdv) dv = dv > 0.0 ? maxdv : -maxdv;
                        u0 = u0 - du;
                        v0 = v0 - dv;
                        // u and v are written back only on success; every failure path leaves the
                        // caller's values unchanged.
                        if (this.CheckConvergence(u0, v0, fP, gP, ref du, ref dv, ref numConverge))
                            {
                            u = u0;
                            v = v0;
                            return true;
                            }
                        }
                    else
                        return false;
                    }
                }
            return false;
            }

        /// <summary>
        /// Run newton search, using IRRToRRD to obtain the partial derivatives at each iteration.
        /// </summary>

        [return: MarshalAs(UnmanagedType.U1)]
        public bool RunNewton(ref double u, ref double v, IRRToRRD evaluator)
            {
            double du, dv;
            double fP, gP;
            double fDerivativeU, fDerivativeV;
            double gDerivativeU, gDerivativeV;

            double u0 = u;
            double v0 = v;
            int numConverge = 0;
            for (int i = 0; i < this.mMaxIterations; i++)
                {
                if (!evaluator.EvaluateRRToRRD(u0, v0,
                            out fP, out gP,
                            out fDerivativeU, out fDerivativeV,
                            out gDerivativeU, out gDerivativeV))
                    return false;
                // This is the same update as the approximate form, but without step clamping, so a
                // near-singular Jacobian can produce large jumps.
                if (Geometry.Solve2x2 (out du, out dv,
                        fDerivativeU, fDerivativeV, gDerivativeU, gDerivativeV,
                        fP, gP))
                    {
                    u0 -= du;
                    v0 -= dv;
                    if (this.CheckConvergence(u0, v0, fP, gP, ref du, ref dv, ref numConverge))
                        {
                        u = u0;
                        v = v0;
                        return true;
                        }
                    }
                else
                    return false;
                }
            return false;
            }

        /// <summary>
        /// Run newton search in a difference space.  
        /// Partial derivatives of the difference function are returned by IRRtoRRD of evaluators A and B.
        /// </summary>

        [return: MarshalAs(UnmanagedType.U1)]
        public bool RunNewtonDifference(ref double u, ref double v, IRToRRD evaluatorA, IRToRRD evaluatorB)
            {
            // Both evaluators are wrapped as a single two-variable function so the standard Newton
            // loop can be reused.
            Newton2DifferenceEvaluator evaluator = new Newton2DifferenceEvaluator(evaluatorA, evaluatorB);
            return this.RunNewton(ref u, ref v, evaluator);
            }

        /// <summary>
        /// absolute tolerance on U.
        /// </summary>
        protected double mAbstolU;
        /// <summary>
        /// absolute tolerance on V.
        /// </summary>
        protected double mAbstolV;
        /// <summary>
        /// relative tolerance on U
        /// </summary>
        protected double mReltolU;
        /// <summary>
        /// relative tolerance on V.
        /// </summary>
        protected double mReltolV;
        /// <summary>
        /// maximum permitted iterations.
        /// </summary>
        protected int mMaxIterations;
        /// <summary>
        /// minimum required number of successive converged iterations.
        /// </summary>
        protected int mSuccessiveConvergenceTarget;
        }
    }
