/*
 * Sequential, serializable pairing of a DPoint2d with one extra double value.
 */
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
{    
    [System.Serializable]
    [StructLayout (LayoutKind.Sequential)]
    public struct DPoint2dDouble
    {
        public DPoint2d point;
        public double a;
    }
}
