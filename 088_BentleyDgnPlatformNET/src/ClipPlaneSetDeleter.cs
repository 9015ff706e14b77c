/*
 * Opaque 24-byte unmanaged type, laid out sequentially for native interop.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    [NativeCppClass]
    [StructLayoutAttribute (LayoutKind.Sequential, Size = 24)]
    internal unsafe struct ClipPlaneSetDeleter
        {
        /// <summary>
        /// Fills 8 of the 24 bytes; the Size attribute reserves the rest.
        /// </summary>
        private long pad;
        }
    }
