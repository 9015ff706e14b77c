/*
 * Contract for a one-input, two-output function extended with two derivative outputs; builds on
 * IRToRR.
 */
namespace Bentley.GeometryNET.Functions
{
    public interface IRToRRD : IRToRR
    {
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool EvaluateRToRRD(double u, out double f0, out double f1, out double dfdu, out double dfdv);
    }
}
