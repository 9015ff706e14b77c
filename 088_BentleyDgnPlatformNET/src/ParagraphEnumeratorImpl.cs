/*
 * Opaque 40-byte sequential block that reserves storage for a native C++ class, with no managed
 * fields.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 40)]
    internal struct ParagraphEnumeratorImpl
    {
    }
}
