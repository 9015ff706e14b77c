/*
 * Opaque 24-byte block reserving storage for a native C++ class, with no managed fields.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct ScanCriteriaDeleter
    {
    }
}
