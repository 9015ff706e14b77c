using System.Runtime.InteropServices;
using System.Security;
using System;

using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET.Elements
{
/// <summary>
/// Defines an interface class that is used to manipulate the PointCloud element. 
/// </summary>
public class PointCloudEdit: PointCloudQuery
    {

#pragma warning disable 1591
    #region PInvoke
    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern int Pc_SetPointCloudProperties (Bentley.DgnPlatform.IPointCloudEdit* pEdit, Bentley.DgnPlatform.EditElementHandle* eeh, Bentley.DgnPlatform.PointCloudProperties* pointCloudProperties);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern int Pc_SetPointCloudClipProperties (Bentley.DgnPlatform.IPointCloudEdit* pEdit, Bentley.DgnPlatform.EditElementHandle* eeh, Bentley.DgnPlatform.PointCloudClipProperties* pointCloudClipProperties);

    #endregion
#pragma warning restore 1591


    private unsafe Bentley.DgnPlatform.IPointCloudEdit* m_handler;
    /// <summary>
    /// Set the PointCloud properties of this PointCloud element.
    /// Note that a successful call to SetPointCloudProperties will produce a new element handle which should be used in subsequent Edit* calls using the same PointCloudEdit.
    /// </summary>
    /// <param name="handler">handler used to access a PointCloud element</param>
    /// <param name="eh"></param>
    /// <param name="pointCloudProperties"></param>
    /// <returns></returns>
    public unsafe static StatusInt SetPointCloudProperties (Bentley.DgnPlatform.IPointCloudEdit* handler, Bentley.DgnPlatform.EditElementHandle* eh, PointCloudProperties pointCloudProperties)
    {
        StatusHandler.VerifyNotNull (pointCloudProperties, "pointCloudProperties");
        StatusInt retval = new StatusInt ();
        // The raw native status is stored as is and never thrown, so callers must check the
        // returned StatusInt themselves.
        retval.m_status = Pc_SetPointCloudProperties (handler, eh, pointCloudProperties.GetNativeP());
        // Keeps the properties alive so their native pointer stays valid during the call.
        GC.KeepAlive (pointCloudProperties);
        return retval;
    }

    /// <summary>
    /// Set the clip mask properties of this PointCloud element.
    /// Note that a successful call to SetPointCloudClipProperties will produce a new element handle which should be used in subsequent Edit* calls using the same PointCloudEdit.
    /// </summary>
    /// <param name="handler">handler used to access a PointCloud element</param>
    /// <param name="eh"></param>
    /// <param name="pointCloudClipProperties"></param>
    /// <returns></returns>
    public unsafe static StatusInt SetPointCloudClipProperties

        (Bentley.DgnPlatform.IPointCloudEdit* handler, Bentley.DgnPlatform.EditElementHandle* eh, PointCloudClipProperties pointCloudClipProperties)
    {
        // Null clip properties are rejected before their native pointer is read.
        StatusHandler.VerifyNotNull (pointCloudClipProperties, "pointCloudClipProperties");

        StatusInt retval = new StatusInt ();

        // As with SetPointCloudProperties, the native status is returned and not raised.
        retval.m_status = Pc_SetPointCloudClipProperties (handler, eh, pointCloudClipProperties.GetNativeP());
        GC.KeepAlive (pointCloudClipProperties);
        return retval;
    }
    }
}
