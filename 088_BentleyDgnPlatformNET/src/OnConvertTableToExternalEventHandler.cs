/*
 * Callback for converting a material table to external storage; its bool is marshalled as one
 * byte.
 */
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    public delegate void OnConvertTableToExternalEventHandler(MaterialTable table, [MarshalAs (UnmanagedType.U1)] bool beforeOperation);
}
