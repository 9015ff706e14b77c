using System.Runtime.InteropServices;

namespace Bentley.Interop
{
    /// <summary>
    /// Native string holder handed to InteropFunctions by pointer: a flag at offset 4, a GCHandle
    /// to the managed string at 8 and its cached ANSI copy at 12. Only its size matters here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct ScopedString
    {
    }
}
