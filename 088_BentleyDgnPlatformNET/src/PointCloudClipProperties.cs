using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;


namespace Bentley.DgnPlatformNET

{
/// <summary>
/// Definition for the point cloud clip properties.
/// </summary>
public partial class PointCloudClipProperties: System.IDisposable
    {

#pragma warning disable 1591
    #region PInvoke

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern StatusInt Pc_clearClipMaskPolygon (Bentley.DgnPlatform.PointCloudClipProperties* ppcTarget);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern StatusInt Pc_clearClipMaskOrientedBox (Bentley.DgnPlatform.PointCloudClipProperties* ppcTarget);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern StatusInt Pc_clearClipBoundaryPolygon (Bentley.DgnPlatform.PointCloudClipProperties* ppcTarget);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern StatusInt Pc_clearClipBoundaryOrientedBox (Bentley.DgnPlatform.PointCloudClipProperties* ppcTarget);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern StatusInt Pc_clearAllClip (Bentley.DgnPlatform.PointCloudClipProperties* ppcTarget);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern StatusInt Pc_setClipBoundary (Bentley.DgnPlatform.PointCloudClipProperties* ppcTarget, Bentley.DgnPlatform.PointCloudProperties* props, Bentley.DgnPlatform.OrientedBox* clipBox);

    #endregion
#pragma warning restore 1591
    private unsafe Bentley.DgnPlatform.PointCloudClipProperties* m_native;
    private unsafe ReleaseMarshaller* m_marshaller;

    /// <summary>
    /// </summary>
    /// <returns></returns>
    internal unsafe Bentley.DgnPlatform.PointCloudClipProperties* GetNativeP() { return m_native; }

    /// <summary>
    /// Set an oriented box which defines the raster clip area.
    /// </summary>
    /// <param name="props"></param>
    /// <param name="clipBox"></param>
    public unsafe void SetClipBoundary (PointCloudProperties props, OrientedBox clipBox)
        {
        // Only clipBox is checked for null; props is dereferenced for its native pointer without a
        // check.
        StatusHandler.VerifyNotNull (clipBox, "clipBox");

        var pClipBox   = clipBox.GetNativeP();

        // HandleStatus turns a failing native status into managed handling; unlike the edit
        // methods, no status is returned.
        StatusHandler.HandleStatus ((int)Pc_setClipBoundary (m_native, props.GetNativeP(), pClipBox));
        GC.KeepAlive (clipBox);
        }

    /// <summary>
    /// Clears a clip boundary oriented box from the raster clip type. If this is the last clip type,
    /// the raster clip type is set to None.
    /// </summary>
    public unsafe void ClearClipBoundaryOrientedBox()
        {
        // Removing the last clip type sets the clip type back to None, as the summary describes.
        StatusHandler.HandleStatus ((int)Pc_clearClipBoundaryOrientedBox (m_native));
        }

    /// <summary>
    /// Clears a clip mask polygon from the raster clip type. If this is the last clip type,
    /// the raster clip type is set to None.
    /// </summary>
    public unsafe void ClearClipBoundaryPolygon()
        {
        StatusHandler.HandleStatus ((int)Pc_clearClipBoundaryPolygon (m_native));
        }

    /// <summary>
    /// Clears an Band_ClipMask oriented box from the raster clip band type. If this is the last clip type,
    /// the raster clip band type is set to None.
    /// </summary>
    public unsafe void ClearClipMaskOrientedBox()
        {
        StatusHandler.HandleStatus ((int)Pc_clearClipMaskOrientedBox (m_native));
        }

    /// <summary>
    /// Clears a Band_ClipMask polygon from the raster clip band type. If this is the last clip type,
    /// the raster clip band type is set to None.
    /// </summary>
    public unsafe void ClearClipMaskPolygon()
        {
        StatusHandler.HandleStatus ((int)Pc_clearClipMaskPolygon (m_native));
        }

    /// <summary>
    /// Clears the raster clip file and its clip type.
    /// </summary>
    public unsafe void ClearAllClip()
        {
        // This removes every clip boundary and mask in one native call.
        StatusHandler.HandleStatus ((int)Pc_clearAllClip (m_native));
        }

    /// <summary>
    /// Dispose the instance value
    /// </summary>
    /// <param name="isDisposing"></param>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool isDisposing)
        {
        // False means this call came from the finalizer path.
        if (isDisposing)
            DisposeInternals();
        else
            FinalizeInternals();
        }

    /// <summary>
    /// Dispose by Object by releasing unmanaged resources
    /// </summary>
    public void Dispose()
        {
        Dispose (true);
        // Native state is already released, so finalization is not needed.
        GC.SuppressFinalize (this);
        }
 }
}
