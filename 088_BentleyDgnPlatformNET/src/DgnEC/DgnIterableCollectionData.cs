/*
 * Opaque 32-byte sequential block that reserves storage for a native C++ class, with no managed
 * fields.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Instance;

namespace Bentley.DgnPlatformNET.DgnEC
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct DgnIterableCollectionData
    {
    }
}
