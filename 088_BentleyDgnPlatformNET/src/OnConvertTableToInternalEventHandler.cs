/*
 * Callback for converting a material table to internal storage; its bool is marshalled as one
 * byte.
 */
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    public delegate void OnConvertTableToInternalEventHandler(MaterialTable table, [MarshalAs (UnmanagedType.U1)] bool beforeOperation);
}
