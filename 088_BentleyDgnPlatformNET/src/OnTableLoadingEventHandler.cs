/*
 * Table loading callback; preLoad is a bool marshalled to native code as one byte.
 */
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    public delegate void OnTableLoadingEventHandler(MaterialTable table, [MarshalAs (UnmanagedType.U1)] bool preLoad);
}
