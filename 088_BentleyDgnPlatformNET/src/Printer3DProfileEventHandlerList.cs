/*
 * Opaque 32-byte block for a native C++ class, public but marked not CLS-compliant.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [CLSCompliant(false)]
    public struct Printer3DProfileEventHandlerList
    {
    }
}
