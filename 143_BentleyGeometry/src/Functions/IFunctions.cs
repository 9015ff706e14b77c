namespace Bentley.Geometry.Functions
    {
    /// <summary>
    /// Real-to-real function; false reports a failed evaluation.
    /// </summary>
    public interface IRToR
        {
        bool EvaluateRToR (double u, out double f);
        }

    /// <summary>
    /// Adds the derivative needed by true Newton iteration.
    /// </summary>
    public interface IRToRD : IRToR
        {
        bool EvaluateRToRD (double u, out double f, out double df);
        }

    /// <summary>
    /// Maps one real to two reals; false reports a failed evaluation.
    /// </summary>
    public interface IRToRR
        {
        bool EvaluateRToRR (double u, out double f0, out double f1);
        }

    /// <summary>
    /// Adds the derivatives of both functions to IRToRR.
    /// </summary>
    public interface IRToRRD : IRToRR
        {
        bool EvaluateRToRRD (double u, out double f0, out double f1, out double dfdu, out double dfdv);
        }

    /// <summary>
    /// Maps two reals to two reals; false reports a failed evaluation.
    /// </summary>
    public interface IRRToRR
        {
        bool EvaluateRRToRR (double u, double v, out double f, out double g);
        }

    /// <summary>
    /// Two reals to two reals with all four partial derivatives, as for a Newton step.
    /// </summary>
    public interface IRRToRRD
        {
        bool EvaluateRRToRRD (double u, double v, out double f, out double g, out double dfdu, out double dfdv, out double dgdu, out double dgdv);
        }
    }
