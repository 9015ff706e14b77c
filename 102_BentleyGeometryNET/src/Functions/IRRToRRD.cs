/*
 * Contract for a two-input, two-output function that also returns all four partial derivatives,
 * reporting success as a boolean.
 */
namespace Bentley.GeometryNET.Functions
{
    public interface IRRToRRD
    {
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool EvaluateRRToRRD(double u, double v, out double f, out double g, out double dfdu, out double dfdv, out double dgdu, out double dgdv);
    }
}
