/*
 * Sequential, serializable pairing of a DVector2d with one extra double value.
 */
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
{    
    [System.Serializable]
    [StructLayout (LayoutKind.Sequential)]
    public struct DVector2dDouble 
    {
        public DVector2d vector;
        public double a;
    }
}
