namespace Bentley.Geometry
    {
    using System;
    /// <summary>
    /// Generic logic for multivariate Newton-Raphson iteration to solve a set of nonlinear
    ///                    equations.  The caller provides an object that can be called to evaluate a function
    ///                    of two adjacent unknowns.  The solver iterates to find a sequence of unknowns that
    ///                    make adjacent function values match.
    /// </summary>
    [System.SerializableAttribute ()]
    public class AdjacentIntervalDifferenceEquationNewtonRaphsonSolver
        {
        /// <summary>
        /// Evaluator interface class.  Caller implements this, and passes it as the
        ///       evaluator parameter to EvaluateNumericalDerivatives.
        /// </summary>
        public interface IntervalFunctionEvaluator
            {
            /// <summary>
            /// Evaluate the objective function and its derivatives wrt the unkonwns.
            ///                           Return false if unable to evaluate derivatives.
            /// </summary>
            /// <param name="x0">start of interval</param> <param name="x1">end of interval</param>
            /// <param name="f">objective function at (x0,x1)</param>
            /// <param name="dfdX1">derivative wrt x0</param> <param name="dfdX2">derivative wrt x1</param>
            /// <returns></returns>
            bool EvaluateWithDerivatives (double x0, double x1, out double f,
            out double dfdX1, out double dfdX2);
            /// <summary>
            /// Evaluate the objective function.
            ///                           Return false if unable to evaluate the function.
            /// </summary>
            /// <param name="x0"></param>
            /// <param name="x1"></param>
            /// <param name="f"></param>
            /// <returns></returns>
            bool Evaluate (double x0, double x1, out double f);
            }

        /// <summary>
        /// Current unknowns; entries 0 and mNumX-1 stay fixed at the interval ends, only the
        /// interior ones are updated.
        /// </summary>
        double[ ] mxArray;
        int mNumX;
        /// <summary>
        /// Holds the numX-2 interior unknowns; row k corresponds to the condition f(interval k+1) =
        /// f(interval k).
        /// </summary>
        TriDiagonalSystem mA;
        int mNumConvergedIterationsRequired;
        /// <summary>
        /// number of consecutive times weighted value change must be "zero" to quit.
        /// </summary>
        public int NumConvergedIterationsRequired
            {
            get { return mNumConvergedIterationsRequired; }
            set { mNumConvergedIterationsRequired = value; }
            }

        double mTolerance;

        /// <summary>
        /// Convergence is declared when x changes are less than tolerance.
        ///
        ///  Normal tolerance uses SmallAngle * (fractionWidth of interval)
        /// </summary>
        public double Tolerance
            {
            get { return mTolerance; }
            set { mTolerance = value; }
            }

        /// <summary>
        /// Initialize with equally spaced solution values in interval.
        /// </summary>
        /// <param name="x0"> Start of interval containing unknowns.</param>
        /// <param name="x1"> End of interval containing unknowns.</param>
        /// <param name="numX">Number of unknowns (array dimension)</param>
        public AdjacentIntervalDifferenceEquationNewtonRaphsonSolver (double x0, double x1, int numX)
            {
            mxArray = new double [numX];
            mNumX = numX;
            // Equal spacing, e.g. x0=0, x1=1, numX=5 gives dx=0.25 and starts 0, 0.25, 0.5, 0.75,
            // 1. numX must be at least 2 or this divides by zero.
            double dx = (x1 - x0) / (double) (numX - 1);
            for (int i = 0; i < numX; i++)
                {
                mxArray [i] = x0 + i * dx;
                }
            // One equation per interior unknown; numX=2 leaves an empty system and nothing to
            // iterate.
            mA = new TriDiagonalSystem (numX - 2);
            NumConvergedIterationsRequired = 2;
            // The tolerance scales with the interval width, so a wider interval accepts
            // proportionally larger final steps.
            Tolerance = Geometry.SmallAngle * (x1 - x0);
            }

        /// <summary>
        ///
        /// test flag to check numerical and exact derivatives
        ///
        /// </summary>
        static bool sbUseExactDerivatives = true;
        /// <summary>
        ///
        /// Extract the curretn value of x[i].  Return zero if indexing outside the a
        /// y unknown index.
        ///
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public double GetX (int i)
            {
            // Out-of-range indices return 0.0 rather than throwing, so callers must keep i within
            // 0..numX-1 to get a real value.
            if (i < 0 || i >= mNumX)
                return 0.0;
            return mxArray [i];
            }


        bool EvaluateIntervalFunctionAndDerivatives
                    (
                    IntervalFunctionEvaluator func,
                    int i0,
                    out double f,
                    out double d0,
                    out double d1,
                    double numericalDerivativeFraction
                    )
            {
            double x0 = mxArray [i0];
            double x1 = mxArray [i0 + 1];
            f = d0 = d1 = 0.0;
            // Exact derivatives are tried first; a false return from the evaluator falls through
            // to finite differences instead of failing.
            if (sbUseExactDerivatives
                && func.EvaluateWithDerivatives (x0, x1,
                        out f, out d0, out d1)
                )
                return true;
            double dx = x1 - x0;
            // The step is a fraction of this interval's own width, so it shrinks with the
            // interval; if x0 equals x1 the step is zero and the quotients below become infinite
            // or NaN.
            double dxNumeric = numericalDerivativeFraction * dx;
            double f1, f2;
            if (  func.Evaluate (x0, x1, out f)
               && func.Evaluate (x0 + dxNumeric, x1, out f1)
               && func.Evaluate (x0, x1 - dxNumeric, out f2)
               )
                {
                // Forward difference in x0; the x1 derivative uses a backward step so the
                // perturbed point stays inside the interval.
                d0 = (f1 - f) / dxNumeric;
                d1 = (f - f2) / dxNumeric;
                return true;
                }

            return false;
            }

        /// <summary>
        /// Execute iterations on x.
        /// </summary>
        /// <param name="evaluator"></param>
        /// <returns></returns>
        public bool RunIterations (IntervalFunctionEvaluator evaluator)
            {

            // Hard cap on Newton passes; reaching it without enough converged passes makes the
            // method return false.
            int maxIterations = 30;

            int numIterations;

            int numConvergedPasses = 0;


            // Numeric step is 1e-5 of each interval width, used only when exact derivatives are
            // unavailable.
            double dxRelative = 1.0e-5;     // Numeric step relative to interval size.
            for (numIterations = 0
                ; numIterations < maxIterations
                   && numConvergedPasses < NumConvergedIterationsRequired
                ; numIterations++
                )
                {
                mA.Reset ();

                double f0, f1;

                double xNormMax = 0.0;
                double d000 = 0, d001, d010 = 0, d011;
                // Seed with interval 0 so the loop can carry each interval's values forward as the
                // previous interval of the next row.
                if (!EvaluateIntervalFunctionAndDerivatives
                            (
                            evaluator, 0,
                            out f0, out d000, out d010,
                            dxRelative
                            ))
                    return false;

                int k;
                int i1;
                for (k = 0; k < mNumX - 2; k++)
                    {
                    i1 = k + 1;
                    if (!EvaluateIntervalFunctionAndDerivatives
                            (
                            evaluator, i1,
                            out f1, out d001, out d011,
                            dxRelative
                            ))
                        return false;
                    // Residual for row k is f(interval k+1) - f(interval k); driving it to zero
                    // makes adjacent function values equal.
                    mA.AddToB (k, f1 - f0);

                    // Unknown k+1 is the shared endpoint of intervals k and k+1, so it picks up
                    // derivatives from both; the outer unknowns give the off-diagonal terms.
                    mA.AddToRow (k, -d000, d001 - d010, d011);
                    // Shift current interval's values into the "previous" slots so each interval
                    // is evaluated once per pass.
                    f0 = f1;
                    d010 = d011;
                    d000 = d001;
                    }
                if (!mA.FactorAndBackSubstitute ())
                    return false;

                double xNorm;

                xNormMax = 0.0;
                for (k = 0; k < mNumX - 2; k++)
                    {
                    xNorm = mA.GetX (k);
                    // Newton update x -= J^-1 r; index k+1 because the system holds only interior
                    // unknowns.
                    mxArray [k + 1] -= xNorm;
                    Geometry.UpdateMaxAbs (ref xNormMax, xNorm);
                    }
                // Convergence needs NumConvergedIterationsRequired consecutive small steps; one
                // large step resets the count.
                if (xNormMax < Tolerance)
                    numConvergedPasses++;
                else
                    numConvergedPasses = 0;
                }

            return numConvergedPasses >= NumConvergedIterationsRequired;

            }
        }
}
