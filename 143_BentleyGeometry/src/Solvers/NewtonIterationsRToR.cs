/*
 * Solves f(u) = 0 for a real function of one real variable by Newton iteration, under absolute and
 * relative step tolerances and an iteration cap. RunNewton takes the derivative from the evaluator
 * itself, while RunApproximateNewton gets it through Module1.EvaluateWithDerivatives and clamps
 * each step to maxdu. Both share CheckConvergence, which counts consecutive small steps in a
 * caller-held counter. The caller's u is written only when a run converges.
 */
using System;
using Bentley.Geometry;

namespace Bentley.Geometry.Solvers
{
    public class NewtonIterationsRToR
    {
        // absolute and relative tolerance used by this solver
        protected double mAbstolU;
        protected double mReltolU;
        protected int mMaxIterations;
        protected int mSuccessiveConvergenceTarget;

        /// <summary>
        /// Negative tolerances become zero, and the relative tolerance is then raised to at least
        /// 1e-12, so reltol = -1 ends up as 1e-12; maxIterations and the convergence target are
        /// stored unchecked.
        /// </summary>
        public NewtonIterationsRToR (double abstol, double reltol, int maxIterations, int successiveConvergenceTarget)
        {
            if (abstol < 0.0)
                abstol = 0.0;
            if (reltol < 0.0)
                reltol = 0.0;

            if (reltol < 1.0e-12)
                reltol = 1.0e-12;
            mAbstolU = abstol;
            mReltolU = reltol;
            mMaxIterations = maxIterations;
            mSuccessiveConvergenceTarget = successiveConvergenceTarget;
            }
        public NewtonIterationsRToR ()
            {
            mAbstolU = 1.0e-12;
            mReltolU = 1.0e-12;
            mMaxIterations = 20;
            mSuccessiveConvergenceTarget = 2;
            }

        public bool CheckConvergence (double u, double f, ref double du, ref int numConverged)
            {
            // A step is small when |du| < |reltol * u| + abstol; with the defaults and u = 1000
            // the bound is about 1e-9.
            if (Math.Abs (du) < Math.Abs (mReltolU * u) + mAbstolU)
                {
                numConverged++;
                return numConverged >= mSuccessiveConvergenceTarget;
                }
            else
                {
                // Any large step resets the streak, so the small steps must be consecutive, two in
                // a row by default.
                numConverged = 0;
                return false;
                }
            }

        /// <summary>
        /// Sets u to zero and reports whether another iteration is still allowed under
        /// mMaxIterations.
        /// </summary>
        public bool CheckIterationStart (out double u, int numIterations)
            {
            u = 0.0;
            return numIterations < mMaxIterations;
            }
        public bool RunApproximateNewton (ref double u, Functions.IRToR evaluator, double maxdu)
            {
            double f = 0.0;
            double df = 0.0;
            int numIterations;
            double du;
            int numConverged = 0;
            double currentU = u;
            for (numIterations = 0; numIterations < mMaxIterations; numIterations++)
                {
                // A failed evaluation or a zero derivative (SafeDivide failing) ends the solve at
                // once with false, and u is left unchanged. The derivative is a finite difference.
                if (Module1.EvaluateWithDerivatives (evaluator, currentU, ref f, ref df)
                    && Geometry.SafeDivide (out du, f, df, 0.0)
                    )
                    {
                    // Limits the step size while keeping its sign: with maxdu = 0.5, du = 5
                    // becomes 0.5 and du = -5 becomes -0.5.
                    if (Math.Abs (du) > maxdu)
                        {
                        du = (du > 0.0) ? maxdu : -maxdu;
                        }
                    // Newton update u - f/df; convergence is then judged against the updated
                    // value.
                    currentU -= du;
                    if (CheckConvergence (currentU, f, ref du, ref numConverged))
                        {
                        u = currentU;
                        return true;
                        }
                    }
                else
                    {
                    return false;
                    }
                }
            // Reaching the iteration cap without converging returns false and leaves u unchanged.
            return false;
            }

        public bool RunNewton (ref double u, Functions.IRToRD evaluator)
            {
            int numIterations;
            double du;
            double f;
            double df;
            int numConverged = 0;
            double currentU = u;
            for (numIterations = 0; numIterations < mMaxIterations; numIterations++)
                {
                if (evaluator.EvaluateRToRD (currentU, out f, out df)
                    && Geometry.SafeDivide (out du, f, df, 0.0)
                    )
                    {
                    currentU -= du;
                    if (CheckConvergence (currentU, f, ref du, ref numConverged))
                        {
                        u = currentU;
                        return true;
                        }
                    }
                else
                    {
                    return false;
                    }
                }
            return false;
            }
        }
    }
