using System.Runtime.InteropServices;
using System.Security;

using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET.Elements
{
/// <summary>
/// Query access to a raster attachment element
/// </summary>
public partial class RasterAttachmentQuery : DisplayableElement
{

#pragma warning disable 1591
    #region PInvoke
    /// <summary>
    /// The native bool return has no U1 marshalling here, so the default 4-byte bool marshalling
    /// applies to this import.
    /// </summary>
    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern bool Raq_getViewState (Bentley.DgnPlatform.IRasterAttachmentQuery* handler, Bentley.DgnPlatform.ElementHandle* eeh, int viewNumber);
    #endregion
#pragma warning restore 1591

    private unsafe Bentley.DgnPlatform.IRasterAttachmentQuery* m_handler;

    /// <summary>
    /// Get state of the displayable flag for a specific view.
    /// </summary>
    /// <param name="handler"></param>
    /// <param name="eeh"></param>
    /// <param name="viewNumber"></param>
    /// <returns></returns>
    [return: MarshalAs (UnmanagedType.U1)]
    internal unsafe static bool GetViewState (Bentley.DgnPlatform.IRasterAttachmentQuery* handler, Bentley.DgnPlatform.ElementHandle* eeh, int viewNumber)
        {
        // The handler and element handle pointers are passed through unchanged; the caller must
        // keep both valid for the duration of the call.
        return Raq_getViewState (handler, eeh, viewNumber);
        }
    }

}
