using Bentley.GeometryNET.Functions;

namespace Bentley.GeometryNET.Solvers
    {
    #region internal Newton2DifferenceEvaluator : Functions.IRRToRRD
    /// <summary>
    /// Newton step to intersection of XY parts of two curves.
    /// </summary>
    internal class Newton2DifferenceEvaluator : IRRToRRD
        {
        public IRToRRD mEvaluatorA;
        public IRToRRD mEvaluatorB;
        public Newton2DifferenceEvaluator(IRToRRD evaluatorA, IRToRRD evaluatorB)
            {
            mEvaluatorA = evaluatorA;
            mEvaluatorB = evaluatorB;
            }

        public virtual bool EvaluateRRToRRD(double u, double v,
                        out double f, out double g,
                        out double dfdu, out double dfdv,
                        out double dgdu, out double dgdv)
            {
            // differences f0..f1 and derivatives d0..d1 for A and B
            double f0A, f1A, d0A, d1A,
                    f0B, f1B, d0B, d1B;

            if (mEvaluatorA.EvaluateRToRRD(u, out f0A, out f1A, out d0A, out d1A)
                &&
                mEvaluatorB.EvaluateRToRRD(v, out f0B, out f1B, out d0B, out d1B)
                )
                {
                f = f0A - f0B;
                g = f1A - f1B;
                dfdu = d0A;
                // B enters with a minus sign, so its partial derivatives are negated.
                dfdv = -d0B;
                dgdu = d1A;
                dgdv = -d1B;
                return true;
                }
            // Fails when either evaluator fails; the outputs are then zero.
            f = g = dfdu = dfdv = dgdu = dgdv = 0.0;
            return false;
            }
        }
    #endregion
    }
