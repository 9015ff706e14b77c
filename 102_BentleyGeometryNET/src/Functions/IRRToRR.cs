/*
 * Contract for a function of two reals returning two reals and a success flag.
 */
namespace Bentley.GeometryNET.Functions
{
    public interface IRRToRR
    {
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool EvaluateRRToRR(double u, double v, out double f, out double g);
    }
}
