/*
 * Opaque 16-byte unmanaged type, laid out sequentially for native interop.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    [NativeCppClass]
    [StructLayoutAttribute (LayoutKind.Sequential, Size = 16)]
    internal unsafe struct ConfigurationVariableListener
        {
        /// <summary>
        /// Fills 8 of the 16 bytes; the Size attribute reserves the rest.
        /// </summary>
        private long pad;
        }
    }
