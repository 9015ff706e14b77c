using StatusHandler = Bentley.GeometryNET.StatusHandler;
using System;
using System.Runtime.InteropServices;
using System.Security;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET;

namespace Bentley.DgnPlatformNET.Elements
{

/// <summary>
/// Manipulation of raster attachment element which is a specialization of a query raster attachment element.
/// </summary>
public partial class RasterAttachmentEdit : RasterAttachmentQuery
{

#pragma warning disable 1591
    #region PInvoke
    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern bool Rae_setAttachMoniker (Bentley.DgnPlatform.IRasterAttachmentEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, Bentley.DgnPlatform.DgnDocumentMoniker* moniker);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern bool Rae_setViewState (Bentley.DgnPlatform.IRasterAttachmentEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, int viewNumber, bool state);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern bool Rae_setClipProperties (Bentley.DgnPlatform.IRasterAttachmentEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, Bentley.DgnPlatform.RasterClipProperties* clipProperties);
    #endregion
#pragma warning restore 1591

    private unsafe Bentley.DgnPlatform.IRasterAttachmentEdit* m_handler;

    /// <summary>
    /// Set the attachment moniker.
    /// Note that a successful call to SetAttachMoniker will produce a new element handle which should be used 
    /// in subsequent Edit* calls using the same RasterAttachmentEdit.
    /// </summary>
    /// <param name="handler"></param>
    /// <param name="eeh"></param>
    /// <param name="moniker"></param>
    /// <returns></returns>
    [return: MarshalAs (UnmanagedType.U1)]
    internal unsafe static bool SetAttachMoniker (Bentley.DgnPlatform.IRasterAttachmentEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, DgnDocumentMoniker moniker)
        {
        // Passing false means a null moniker is not accepted as a null pointer.
        var result = Rae_setAttachMoniker (handler, eeh, DgnDocumentMoniker.GetNativeDgnDocumentMonikerP (moniker, false));
        // The moniker is kept alive until native code has finished reading its pointer.
        GC.KeepAlive (moniker);

        return result;
        }

    /// <summary>
    /// Set state of the displayable flag for a specific view.
    /// </summary>
    /// <param name="handler"></param>
    /// <param name="eeh"></param>
    /// <param name="viewNumber"></param>
    /// <param name="state"></param>
    /// <returns></returns>
    [return: MarshalAs (UnmanagedType.U1)]
    internal unsafe static bool SetViewState (Bentley.DgnPlatform.IRasterAttachmentEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, int viewNumber, [MarshalAs (UnmanagedType.U1)] bool state)
        {
        // The view number goes to native unchecked; any valid range is enforced only on the native
        // side.
        return Rae_setViewState (handler, eeh, viewNumber, state);
        }

    /// <summary>
    /// Set the symbology, clip, mask properties of this raster attachment element.
    /// Note that a successful call to SetClipProperties will produce a new element handle which should be used 
    /// in subsequent Edit* calls using the same RasterAttachmentEdit.
    /// </summary>
    /// <param name="handler"></param>
    /// <param name="eeh"></param>
    /// <param name="clipProperties"></param>
    /// <returns></returns>
    [return: MarshalAs (UnmanagedType.U1)]
    internal unsafe static bool SetClipProperties (Bentley.DgnPlatform.IRasterAttachmentEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, RasterClipProperties clipProperties)
        {
        // Null properties are rejected before GetNativeP is called on them.
        StatusHandler.VerifyNotNull (clipProperties, "clipProperties");
        var result = Rae_setClipProperties (handler, eeh, clipProperties.GetNativeP());
        // The properties object is kept reachable until the native call has returned with its
        // pointer.
        GC.KeepAlive (clipProperties);

        return result;
        }

    }

}
