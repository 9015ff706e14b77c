/*
 * Opaque 16-byte native block, plus ScanDelegate, a callback that takes an element and a model
 * reference and returns StatusInt.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct ScanDispatcher
    {
    }

    public delegate StatusInt ScanDelegate(Elements.Element element, DgnModelRef modelRef);
}
