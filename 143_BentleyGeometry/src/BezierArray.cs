using System.Runtime.InteropServices;

namespace Bentley.Geometry
{
    /// <summary>
    /// Fixed buffer of Bezier (Bernstein) coefficients as Module1's pointer helpers read it:
    /// up to 100 doubles from offset 0 and the count of those in use as the int at offset 800.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct BezierArray
    {
        public fixed double coffs[100];
        public int order;
    }
}
