/*
 * Opaque 48-byte block reserving storage for a native C++ class, with no managed fields.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET.DgnEC
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 48)]
    internal struct DgnECInstanceLocator
    {
    }
}
