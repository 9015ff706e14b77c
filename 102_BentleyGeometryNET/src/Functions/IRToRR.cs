/*
 * Contract for one real input mapped to two real outputs, with a success flag.
 */
namespace Bentley.GeometryNET.Functions
{
    public interface IRToRR
    {
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool EvaluateRToRR(double u, out double f0, out double f1);
    }
}
