/*
 * Opaque 40-byte unmanaged type with sequential layout, used for native interop.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    [NativeCppClass]
    [StructLayoutAttribute (LayoutKind.Sequential, Size = 40)]
    internal unsafe struct CsvReadContext
        {
        /// <summary>
        /// Fills 8 of the 40 bytes; Size reserves the remaining 32.
        /// </summary>
        private long pad;
        }
    }
