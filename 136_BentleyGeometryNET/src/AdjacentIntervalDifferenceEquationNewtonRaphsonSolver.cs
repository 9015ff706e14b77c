namespace Bentley.GeometryNET
{
public class AdjacentIntervalDifferenceEquationNewtonRaphsonSolver
    {
    #region The interface and utilities used for the "Evaluator" function.


    /// <summary>
    /// Interface type for functions that can be evaluated in an interval and provide partial derivatives.
    /// </summary>
    public interface IntervalFunctionEvaluator
        {
        /// <summary>
        ///  
        /// Try to evaluate a function and its partial derivatives at a point
        /// that is a linear combination of x0 and x1.
        /// x(t) = (1.0 - t) * x0 + t * x1
        /// for values of t from 0 and 1.
        /// Optional return values are the function value and its partial derivatives with respect to [x0] and [x1].
        /// </summary>
        bool EvaluateWithDerivatives(double x0, double x1,
            out double f, out double dfdX1, out double dfdX2);
        /// <summary>
        /// Try to evaluate a function and its partial derivatives at a point
        /// that is a linear combination of x0 and x1.
        /// x(t) = (1.0 - t) * x0 + t * x1
        /// for values of t from 0 and 1.
        /// Optional return value is the function value.
        /// </summary>
        bool Evaluate(double x0, double x1,
             out double f);
        }

    /// <summary>
    /// When exact derivatives fail, the evaluation falls back to finite differences.
    /// </summary>
    private static bool sbUseExactDerivatives = true;

    #endregion

    private double[] mxArray;
    private int mNumX;        // NOT length of mxArray.
    private TriDiagonalSystem mA;

    private int mNumConvergedIterationsRequired;
    /// <summary>
    /// Number of consecutive iterations for which all changes must be uniformly small.
    /// </summary>
    public int NumConvergedIterationsRequired
        {
        set { mNumConvergedIterationsRequired = value; }
        get { return mNumConvergedIterationsRequired; }
        }
    private double mTolerance;
    public double Tolerance
        {
        set { mTolerance = value; }
        get { return mTolerance; }
        }
    public AdjacentIntervalDifferenceEquationNewtonRaphsonSolver(double x0, double x1, int numX)
        {
        // Points are evenly spaced from x0 to x1 inclusive; numX must be at least 3 so an interior
        // unknown exists and the step divides by a nonzero count.
        mxArray = new double[numX];
        mNumX = numX;
        double step = (x1 - x0) / (numX - 1);
        for (int i = 0; i < numX; i++)
            mxArray[i] = x0 + i * step;

        // Only the numX-2 interior points are unknowns, the two end points stay fixed.
        mA = new TriDiagonalSystem(numX - 2);
        NumConvergedIterationsRequired = 2;
        Tolerance = Geometry.SmallAngle * (x1 - x0);
        }
    /// <summary>
    /// Return one of the coordinates.
    /// </summary>
    public double GetX(int i)
        { return i >= 0 && i < mNumX ? mxArray[i] : 0.0; }
    /// <summary>
    /// Evaluate the interval function.
    /// <para></para> From x[i] use exact partial derivatives if requested. 
    /// <para></para> Otherwise use simple differences at x[i0] and x[i0+1].
    ///
    /// </summary>
    private bool EvaluateIntervalFunctionAndDerivatives(IntervalFunctionEvaluator func, int i0,
        out double f, out double d0, out double d1,
        double numericalDerivativeFraction
        )
        {
        double x0 = mxArray[i0];
        double x1 = mxArray[i0 + 1];
        f = d0 = d1 = 0.0;
        if (sbUseExactDerivatives)
            {
            if (func.EvaluateWithDerivatives(x0, x1, out f, out d0, out d1))
                return true;
            }

        // Use simple finite differences ...
        double deltaX = x1 - x0;
        // The step is a fraction of the interval width, e.g. 1e-5 of a width of 2 is 2e-5.
        double delta = numericalDerivativeFraction * deltaX;
        double f10, f01;
        if (func.Evaluate(x0, x1, out f)
            && func.Evaluate(x0 + delta, x1, out f10)
            && func.Evaluate(x0, x1 - delta, out f01)
            )
            {
            d0 = (f10 - f) / delta;
            // One-sided differences: forward in x0, backward in x1, so both stay inside the
            // interval.
            d1 = (f - f01) / delta;
            return true;
            }
        return false;
        }

    /// <summary>
    /// Perform iterations until convergence.
    /// <para></para>Returns true if convergence has been declared.
    /// <para></para>Note that the boundary points do not ever change.
    /// </summary>
    public bool RunIterations(IntervalFunctionEvaluator evaluator)
        {
        int numSaxpy = 30;
        int numConverged = 0;
        double delta = 1.0e-5;          // Fraction of range added to approximate numeric derivatives.
        // (see EvaluateIntervalFunctionAndDerivatives)

        for (int k = 0; k < numSaxpy && numConverged < NumConvergedIterationsRequired; k++)
            {
            // Construct next tridiagonal system.
            mA.Reset();
            double fA, f;
            double d0, d1;
            double e0, e1;

            // ASSUME evaluations all succeed: set previous variables for the subsequent interval
            EvaluateIntervalFunctionAndDerivatives(evaluator, 0, out fA, out e0, out e1, delta);
            for (int i = 0; i < mNumX - 2; i++)
                {
                int i1 = i + 1;

                EvaluateIntervalFunctionAndDerivatives(evaluator, i1,
                    out f, out d0, out d1, delta);

                // Each row asks adjacent intervals i and i+1 to give equal function values.
                mA.AddToB(i, f - fA);
                // The shared point x[i+1] is the right end of interval i and the left end of
                // interval i+1, so its coefficient combines both derivatives.
                mA.AddToRow(i, -e0, d0 - e1, d1);
                fA = f;
                e0 = d0;
                e1 = d1;
                }
            // ASSUME that resulting matrix is solvable.
            if (!mA.FactorAndBackSubstitute())
                return false;
            double xMax = 0.0;

            for (int i = 0; i < mNumX - 2; i++)
                {
                double delx = mA.GetX(i);
                // Newton step: subtract the solved correction from each interior point.
                mxArray[i + 1] -= delx;
                Geometry.UpdateMaxAbs(ref xMax, delx);
                }

            // Convergence needs NumConvergedIterationsRequired consecutive small steps; one large
            // step resets the count.
            if (xMax < Tolerance)
                numConverged++;
            else
                numConverged = 0;
            }
        // Stops after 30 iterations at most; false means the steps never stayed small long enough.
        return numConverged >= NumConvergedIterationsRequired;
        }
    }

}
