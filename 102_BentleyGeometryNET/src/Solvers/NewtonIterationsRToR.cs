using System;
using System.Runtime.InteropServices;
using Bentley.GeometryNET.Functions;

namespace Bentley.GeometryNET.Solvers
    {

    ///<summary>
    /// Provide reusable scalar newton iterations.
    ///</summary>
    public class NewtonIterationsRToR
        {
        protected double mAbstolU;
        protected double mReltolU;
        protected int mMaxIterations;
        protected int mSuccessiveConvergenceTarget;
        /// <summary>
        /// Constructor with specified parameters.
        /// </summary>
        public NewtonIterationsRToR (double abstol, double reltol, int maxIterations,
                                      int successiveConvergenceTarget)
            {
            if (abstol < 0.0)
                abstol = 0.0;
            if (reltol < 0.0)
                reltol = 0.0;
            // reltol is floored at 1e-12, which also replaces a zero or negative value, so the
            // relative part of the test never vanishes.
            if (reltol < 1.0e-12)
                reltol = 1.0e-12;

            mAbstolU = abstol;
            mReltolU = reltol;
            mMaxIterations = maxIterations;
            mSuccessiveConvergenceTarget = successiveConvergenceTarget;
            }

        // constructor with default values
        public NewtonIterationsRToR ()
            {
            mAbstolU = 1.0e-12;
            mReltolU = 1.0e-12;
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
        /// where du is the step length and u is the new solution value.
        /// if this criterion is met, numConverg is set as numConverged+1.  If this reaches the
        /// successiveConvergenceTarget value, convergence is assumed, and true is returned.
        ///</remarks>
        ///<param name="numConverged">(Input/Output) Number of successive times convergence criterion has been met.</param>
        ///<param name="u">(Input) Candidate solution under test.</param>
        ///<param name="du">(Input) du from last newton iteration producing the u that is being tested for convergence.</param>
        [return: MarshalAs (UnmanagedType.U1)]
        public bool CheckConvergence (double u, double f, ref double du, ref int numConverged)
            {
            // Uses a strict <, so with abstol 0 and u exactly 0 only a nonzero relative term could
            // ever pass, and no step passes. The f argument is not used in the test.
            if (Math.Abs (du) < Math.Abs (mReltolU * u) + mAbstolU)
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
        ///<param name="u">(Input) Candidate solution under test.</param>
        ///<param name="numIterations">(Input) Number of iterations so far.</param>
        [return: MarshalAs (UnmanagedType.U1)]
        public bool CheckIterationStart (out double u, int numIterations)
            {
            // Sets u to 0 because it is an out parameter. The return value depends only on the
            // iteration count.
            u = 0.0;
            return numIterations >= mMaxIterations ? false : true;
            }

        ///<summary>
        ///Run Newton iterations with approximate derivatives and step length limiting.
        ///</summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public bool RunApproximateNewton (ref double u, IRToR evaluator, double maxdu)
            {
            int numIterations;
            double du, f;
            int numConverged = 0;
            double currentU;
            currentU = u;
            for (numIterations = 0; numIterations < mMaxIterations; numIterations++)
                {
                double dfdu;       // set during evaluation, used after test for success

                if (!MathExtensions.EvaluateRToR (evaluator, currentU, out f, out dfdu))
                    break;

                bool success;
                // Newton step du = f/f'. A derivative that is too small relative to f fails the
                // SafeDivide, and the method returns false without updating u.
                success = StructConversion.SafeDivide (out du, f, dfdu, 0.0);


                if (success == true)
                    {
                    // Move to the candidate solution.

                    // Newton step length limiting.
                    if (Math.Abs (du) > maxdu)
                        du = du > 0.0 ? maxdu : -maxdu;

                    currentU -= du;

                    // Test convergence.
                    if (CheckConvergence (currentU, f, ref du, ref numConverged) == true)
                        {
                        u = currentU;
                        return true;
                        }
                    // Iterate.
                    }
                else // success==false
                    {
                    break; // evaluation or divide func has reported failure
                    }
                }

            return false;
            }

        [return: MarshalAs (UnmanagedType.U1)]
        public bool RunNewton (ref double u, IRToRD evaluator)
            {
            int numIterations;
            double du, f, dfdu;
            int numConverged = 0;

            double currentU = u;

            for (numIterations = 0; numIterations < mMaxIterations; numIterations++)
                {
                if (!evaluator.EvaluateRToRD (currentU, out f, out dfdu))
                    break;  // evaluation or divide func has reported failure

                bool success = StructConversion.SafeDivide (out du, f, dfdu, 0.0);
                if (success == true)
                    {
                    // Move to the candidate solution.
                    currentU -= du;

                    // Test convergence.
                    if (CheckConvergence (currentU, f, ref du, ref numConverged) == true)
                        {
                        // The input u is overwritten only when mSuccessiveConvergenceTarget
                        // consecutive small steps have occurred. Exhausting mMaxIterations returns
                        // false with u unchanged.
                        u = currentU;
                        return true;
                        }
                    // Iterate.
                    }
                else // success==false
                    {
                    break; // evaluation or divide func has reported failure
                    }

                }

            return false;
            }
        }//end of NewtonIterationsRToR

    }
