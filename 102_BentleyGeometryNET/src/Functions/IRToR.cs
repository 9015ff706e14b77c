/*
 * Contract for a scalar function of one real that reports success.
 */
namespace Bentley.GeometryNET.Functions
{
    public interface IRToR
    {
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool EvaluateRToR(double u, out double f);
    }
}
