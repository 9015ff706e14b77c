using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System;

using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;

namespace Bentley.DgnPlatformNET
{
/// <summary>
/// Definition for the point cloud properties.
/// </summary>
public partial class PointCloudProperties : IDisposable
    {

#pragma warning disable 1591
    #region PInvoke

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.DgnPlatform.DgnDocumentMoniker* Pc_getFileMoniker (Bentley.DgnPlatform.PointCloudProperties* ppcTarget);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void Pc_setFileMoniker (Bentley.DgnPlatform.PointCloudProperties* ppcTarget, Bentley.DgnPlatform.DgnDocumentMoniker* moniker);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern char* Pc_getDescription (Bentley.DgnPlatform.PointCloudProperties* ppcTarget);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Transform* Pc_getTransformMaster (Bentley.DgnPlatform.PointCloudProperties* ppcTarget);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern DPoint3d* Pc_getGlobalOriginMaster (Bentley.DgnPlatform.PointCloudProperties* ppcTarget);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern double Pc_getUorPerMeterMaster (Bentley.DgnPlatform.PointCloudProperties* ppcTarget);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void Pc_setUorPerMeterMaster (Bentley.DgnPlatform.PointCloudProperties* ppcTarget, double unitDef);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern float Pc_getViewDensity (Bentley.DgnPlatform.PointCloudProperties* ppcTarget);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void Pc_setViewDensity (Bentley.DgnPlatform.PointCloudProperties* ppcTarget, float density);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern bool Pc_getLocate (Bentley.DgnPlatform.PointCloudProperties* ppcTarget);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void Pc_setLocate (Bentley.DgnPlatform.PointCloudProperties* ppcTarget, bool federationLock);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern bool Pc_getLockedGeoreference (Bentley.DgnPlatform.PointCloudProperties* ppcTarget);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void Pc_setLockedGeoreference (Bentley.DgnPlatform.PointCloudProperties* ppcTarget, bool federationLock);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern bool Pc_getViewState (Bentley.DgnPlatform.PointCloudProperties* pointCloudElProperties, int viewNumber);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void Pc_setViewState (Bentley.DgnPlatform.PointCloudProperties* pointCloudElProperties, int viewNumber, bool state);

    #endregion
#pragma warning restore 1591

    private unsafe Bentley.DgnPlatform.PointCloudProperties* m_native;
    private unsafe ReleaseMarshaller* m_marshaller;

    /// <summary>
    /// </summary>
    /// <returns></returns>
    internal unsafe Bentley.DgnPlatform.PointCloudProperties* GetNativeP() { return m_native; }

    /// <summary>
    /// Gets or sets the Moniker of the attached PointCloud file.
    /// </summary>
    public unsafe DgnDocumentMoniker FileMoniker
        {
        // Passing this ties the managed moniker to this properties object.
        get {return Convert.DgnDocumentMonikerToManaged (Pc_getFileMoniker (m_native), this);}
        set
            {
            // Passing false means a null value is not accepted as a null pointer.
            var pMoniker = DgnDocumentMoniker.GetNativeDgnDocumentMonikerP (value, false);

            // Nothing here keeps value alive after its pointer is taken, so the pointer depends on
            // the caller still holding the moniker.
            Pc_setFileMoniker (m_native, pMoniker);
            }
        }
        
    /// <summary>
    /// Gets a description of the PointCloud file.
    /// </summary>
    public unsafe string Description
        { 
        get {return Convert.WStringToManaged (Pc_getDescription (m_native));}
        }

    /// <summary>
    /// Gets a transformation to be applied to the PointCloud point data.
    /// </summary>
    public unsafe DTransform3d Transform
        {
        get {return Convert.TransformToManaged (Pc_getTransformMaster (m_native));}
        }

    /// <summary>
    /// Gets a global origin point to be applied to the PointCloud data.
    /// </summary>
    public unsafe Bentley.GeometryNET.DPoint3d GlobalOrigin
        {
        get {return Convert.DPoint3dToManaged (Pc_getGlobalOriginMaster (m_native));}
        }

    /// <summary>
    /// Gets or sets a units definition for the PointCloud data.
    /// </summary>
    public unsafe double UorPerMeter
        {
        get 
            {
            // The native value goes through DoubleToManaged before it is returned.
            double unitDef = Pc_getUorPerMeterMaster (m_native); 
            return Convert.DoubleToManaged (unitDef);
            }

        set
            {
            Pc_setUorPerMeterMaster (m_native, value);
            }
        }

    /// <summary>
    /// Gets or sets the view density for displaying the PointCloud.
    /// </summary>
    public unsafe float ViewDensity
        {
        // The density is passed as a float both ways with no range check in managed code.
        get {return Pc_getViewDensity (m_native);}
        set {Pc_setViewDensity (m_native, value);}
        }

    /// <summary>
    /// Should the user be allowed to locate the PointCloud?
    /// </summary>
    public unsafe bool Locate
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get {var locate = Pc_getLocate (m_native);
             return Convert.BoolToManaged (locate);}
        [param: MarshalAs (UnmanagedType.U1)]
        set {Pc_setLocate (m_native, value);}
        }

    /// <summary>
    /// Should the Master Reference Model be allowed to move the PointCloud relative 
    /// to other PointClouds and the MRM itself?
    /// </summary>
    public unsafe bool LockedGeoReference
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get 
            {
            // The native bool is normalised through BoolToManaged before it is returned.
            bool raasterLocked = Pc_getLockedGeoreference (m_native);
            return Convert.BoolToManaged (raasterLocked);
            }

        [param: MarshalAs (UnmanagedType.U1)]
        set {Pc_setLockedGeoreference (m_native, value);}
        }

    /// <summary>
    /// Check if a PointCloud is displayable in the specified view.
    /// </summary>
    /// <param name="viewNumber"></param>
    /// <returns></returns>
    [return: MarshalAs (UnmanagedType.U1)]
    public unsafe bool GetViewState (int viewNumber)
        {
        // The view number is passed unchecked.
        bool retVal = Pc_getViewState (m_native, viewNumber);
        return Convert.BoolToManaged (retVal);
        }

    /// <summary>
    /// Sets if this PointCloud is displayed in the specified view.
    /// </summary>
    /// <param name="viewNumber"></param>
    /// <param name="state"></param>
    public unsafe void SetViewState (int viewNumber, [MarshalAs (UnmanagedType.U1)] bool state)
        {
        Pc_setViewState (m_native, viewNumber, state);
        }

    /// <summary>
    /// Dispose the instance value
    /// </summary>
    /// <param name="isDisposing"></param>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool isDisposing)
        {
        // The finalizer path passes false, so only unmanaged cleanup happens on that path.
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
        // Dispose(true) has already released the native state, so the finalizer is suppressed.
        GC.SuppressFinalize (this);
        }
    }
    }
