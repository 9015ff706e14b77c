/*
 * Scalar function of one real that also supplies its derivative; extends IRToR.
 */
namespace Bentley.GeometryNET.Functions
{
    public interface IRToRD : IRToR
    {
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool EvaluateRToRD(double u, out double f, out double df);
    }
}
