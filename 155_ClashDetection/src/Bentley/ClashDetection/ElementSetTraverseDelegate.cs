/*
 * Defines an unsafe callback signature taking a DisplayPath pointer, two flags and an untyped
 * argument pointer.
 */
using System.Runtime.InteropServices;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// Both flags marshal as single bytes, matching a one-byte native bool.
    /// </summary>
    public unsafe delegate int ElementSetTraverseDelegate(DisplayPath* displayPath, [MarshalAs(UnmanagedType.U1)] bool inA, [MarshalAs(UnmanagedType.U1)] bool inB, void* arg);
}
