/*
 * Joins two one-parameter XY curve evaluators into a two-variable function that is zero where
 * curve A at u meets curve B at v.
 */
namespace Bentley.Geometry.Solvers
    {
    internal class Newton2DifferenceEvaluator : Functions.IRRToRRD
	{
	public		Functions.IRToRRD	mEvaluatorA;
	public		Functions.IRToRRD	mEvaluatorB;

	public	Newton2DifferenceEvaluator (Functions.IRToRRD evaluatorA, Functions.IRToRRD evaluatorB)
	    {
	    mEvaluatorA = evaluatorA;
	    mEvaluatorB = evaluatorB;
	    }

	/// <summary>
	/// Returns A(u) - B(v) in x and y; the u column is A's derivative and the v column is B's
	/// derivative negated. If A fails, B is never evaluated.
	/// </summary>
	public virtual bool EvaluateRRToRRD (double u, double v, out double f, out double g, out double dfdu, out double dfdv, out double dgdu, out double dgdv)
	    {
	    double dfdv1, dgdv1;
	    double f_0, f_1, dfdu0, dfdu1;
	    double fB, gB;

	    // If either evaluator fails, false is returned with zero outputs.
	    if (mEvaluatorA.EvaluateRToRRD (u, out f_0, out f_1, out dfdu0, out dfdu1)
		&&
		mEvaluatorB.EvaluateRToRRD (v, out fB, out gB, out dfdv1, out dgdv1))
		{
		f = f_0 - fB;
		g = f_1 - gB;
		dfdu = dfdu0;
		dfdv = -dfdv1;
		dgdu = dfdu1;
		dgdv = -dgdv1;
		return true;
		}

	    f = g = dfdu = dfdv = dgdu = dgdv = 0.0;
	    return false;
	    }

	}
    }
