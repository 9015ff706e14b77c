using System;
using System.Runtime.InteropServices;
using Bentley.GeometryNET.Functions;

namespace Bentley.GeometryNET.Solvers
    {
    /// <summary>
    /// Newton iteration for two equations f(u,v)=0 and g(u,v)=0 in two unknowns. The same tolerance
    /// values serve both u and v.
    /// </summary>
    public class NewtonIterationsRRToRR
        {
        protected double mAbstolU;
        protected double mAbstolV;
        protected double mReltolU;
        protected double mReltolV;
        protected int mMaxIterations;
        protected int mSuccessiveConvergenceTarget;
        /// <summary>
        /// A negative abstol is raised to 0, and reltol is raised to at least 1e-12, so the
        /// convergence test never needs an exact zero step.
        /// </summary>
        public NewtonIterationsRRToRR (double abstol, double reltol, int maxIterations, int successiveConvergenceTarget)
            {
            if (abstol < 0.0)
                abstol = 0.0;
            if (reltol < 0.0)
                reltol = 0.0;
            if (reltol < 1.0e-12)
                reltol = 1.0e-12;

            mAbstolV = mAbstolU = abstol;
            mReltolV = mReltolU = reltol;
            mMaxIterations = maxIterations;
            mSuccessiveConvergenceTarget = successiveConvergenceTarget;
            }

        // constructor with default values
        public NewtonIterationsRRToRR ()
            {
            mAbstolV = mAbstolU = 1.0e-12;
            mReltolV = mReltolU = 1.0e-12;
            mMaxIterations = 20;
            mSuccessiveConvergenceTarget = 2;
            }

        ///<summary>
        /// Test convergence of newton process.
        ///</summary>
        /// <remarks>
        /// The convergence criterion is
        ///<code>
        ///     abs(du) &lt; abstolU + reltolU * abs(u)
        ///</code>
        /// and similarly for v,
        /// where du, dv are the step length and u,v are the new solution values.
        ///<para>
        ///If this criterion is met, numConverg is set as numConverged+1.  If this reaches the
        /// successiveConvergenceTarget value, convergence is assumed, and true is returned.
        ///</para>
        ///</remarks>
        [return: MarshalAs (UnmanagedType.U1)]
        public bool CheckConvergence (double u, double v, double f, double g, ref double du, ref double dv, ref int numConverged)
            {
            // The step must be small in both u and v at the same time. A single failing step
            // resets the count, so convergence needs consecutive small steps.
            if (Math.Abs (du) < Math.Abs (mReltolU * u) + mAbstolU &&
                Math.Abs(dv) < Math.Abs (mReltolV * v) + mAbstolV)
                {
                numConverged += 1;
                return numConverged >= mSuccessiveConvergenceTarget ? true : false;
                }
            else
                {
                numConverged = 0;
                return false;
                }
            }

        ///<summary>
        /// Test start of newton process.
        ///</summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public bool CheckIterationStart (ref double u, ref double v, int numIterations)
            {
            // Reports only whether the iteration budget remains. u and v are not touched.
            return numIterations >= mMaxIterations ? false : true;
            }

        [return: MarshalAs (UnmanagedType.U1)]
        public bool RunApproximateNewton (ref double u, ref double v, IRRToRR evaluator, double maxdu, double maxdv)
            {
            int numIterations;
            double du, dv, f;
            int numConverged = 0;

            double currentU = u;
            double currentV = v;

            for (numIterations = 0; numIterations < mMaxIterations; numIterations++)
                {
                double g;       // This is the short-lived partner of f -- only used for convergence test.
                                // Not to be confused with second function of u,v.

                double dfdu, dfdv, dgdu, dgdv;
                // A failed evaluation ends the loop and returns false. The caller's u and v keep
                // their input values.
                if (!MathExtensions.EvaluateRsToRRD (evaluator, currentU, currentV, out f, out g, out dfdu, out dfdv, out dgdu, out dgdv))
                    break;

                bool success;
                // This is the 2x2 Newton formula.
                success = StructConversion.Solve2x2 (out du, out dv, dfdu, dfdv, dgdu, dgdv, f, g);


                if (success)
                    {
                    // Move to the candidate solution.
                    // Newton step length limiting.

                    if (Math.Abs (du) > maxdu)
                        du = du > 0.0 ? maxdu : -maxdu;

                    if (Math.Abs (dv) > maxdv)
                        dv = dv > 0.0 ? maxdv : -maxdv;


                    currentU -= du;
                    currentV -= dv;
                    // Test convergence.
                    if (CheckConvergence (
                            currentU, currentV,
                            f, g,
                            ref du, ref dv,
                            ref numConverged))
                        {
                        u = currentU;
                        v = currentV;
                        return true;
                        }
                    }
                else
                    {
                    // A singular Jacobian stops at once without updating u and v.
                    return false;
                    }
                }
            return false;
            }

        [return: MarshalAs (UnmanagedType.U1)]
        public bool RunNewton (ref double u, ref double v, IRRToRRD evaluator)
            {
            int numIterations;
            double du, dv, f, g;
            int numConverged = 0;
            double currentU = u;
            double currentV = v;
            for (numIterations = 0; numIterations < mMaxIterations; numIterations++)
                {
                double dfdu, dfdv, dgdu, dgdv;
                if (!evaluator.EvaluateRRToRRD (currentU, currentV, out f, out g, out dfdu, out dfdv, out dgdu, out dgdv))
                    break;

                // This is the 2x2 Newton formula.
                bool success = StructConversion.Solve2x2 (out du, out dv, dfdu, dfdv, dgdu, dgdv, f, g);
                if (success)
                    {
                    // Move to the candidate solution.
                    currentU -= du;
                    currentV -= dv;
                    // Test convergence.
                    if (CheckConvergence (
                            currentU, currentV,
                            f, g,
                            ref du, ref dv,
                            ref numConverged))
                        {
                        u = currentU;
                        v = currentV;
                        return true;
                        }
                    }
                else // success==false
                    {
                    return false;
                    }
                }
            return false;
            }

        [return: MarshalAs (UnmanagedType.U1)]
        public bool RunNewtonDifference (ref double u, ref double v, IRToRRD evaluatorA, IRToRRD evaluatorB)
            {
            // Adapts the two curves into one system, which RunNewton then solves with analytic
            // derivatives.
            Newton2DifferenceEvaluator differenceEvaluator = new Newton2DifferenceEvaluator (evaluatorA, evaluatorB);
            return RunNewton (ref u, ref v, differenceEvaluator);
            }
        }//end of NewtonIterationsRRToRR

    }
