/*
 * Sequential, serializable pairing of a DVector3d with one extra double value.
 */
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
{
    [System.Serializable]
    [StructLayout (LayoutKind.Sequential)]
    public struct DVector3dDouble 
    {
        public DVector3d vector;
        public double a;
    }
}
