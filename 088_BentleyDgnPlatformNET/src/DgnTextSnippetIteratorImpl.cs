/*
 * Opaque 48-byte unmanaged type, laid out sequentially for native interop.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    [NativeCppClass]
    [StructLayoutAttribute (LayoutKind.Sequential, Size = 48)]
    internal unsafe struct DgnTextSnippetIteratorImpl
        {
        /// <summary>
        /// Fills 8 of the 48 bytes; the Size attribute reserves the remaining 40.
        /// </summary>
        private long pad;
        }
    }
