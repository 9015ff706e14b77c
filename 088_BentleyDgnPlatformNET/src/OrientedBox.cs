using System;
using System.Runtime.InteropServices;
using System.Security;

using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
{

/// <summary>
/// Defines an oriented box which identifies the point cloud clip region.
/// </summary>
public partial class OrientedBox
    {
    #region Unmanaged methods
#pragma warning disable 1591

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.DgnPlatform.OrientedBox* Gpc_ctor (Bentley.DgnPlatform.OrientedBox* orientedBox);

    [DllImport(dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal unsafe static extern DPoint3d* Gpc_getOrigin (Bentley.DgnPlatform.OrientedBox* orientedBox);

#pragma warning restore 1591
    #endregion

    private unsafe Bentley.DgnPlatform.OrientedBox* m_native;

    private unsafe Bentley.DgnPlatform.OrientedBox* m_allocated;

    /// <summary>
    /// Frees the unmanaged block allocated by the constructor.
    /// </summary>
    unsafe ~OrientedBox()
        {
        if (m_allocated != null)
            System.Runtime.InteropServices.Marshal.FreeHGlobal ((System.IntPtr)m_allocated);
        }

    /// <summary>
    /// </summary>
    /// <returns></returns>
    internal unsafe Bentley.DgnPlatform.OrientedBox* GetNativeP() { return m_native; }
    
    /// <summary>
    /// Creates an instance of OrientedBox.
    /// </summary>
    public unsafe OrientedBox()
        {
        // The block has a fixed size of 96 bytes, which Gpc_ctor then fills in place. The native
        // OrientedBox must fit in that size.
        Bentley.DgnPlatform.OrientedBox* pNative = (Bentley.DgnPlatform.OrientedBox*) System.Runtime.InteropServices.Marshal.AllocHGlobal (96);

        bool succeeded = false;

        try
            {   
            // AllocHGlobal throws on failure rather than returning null, so the else branch only
            // records a null pointer for completeness.
            if (pNative != null)
                {
                // m_native is the pointer that Gpc_ctor returns, not necessarily pNative.
                m_native = Gpc_ctor (pNative);  // Initializes the allocated memory to an OrientedBox

                succeeded = true;
                }
            else
                m_native = null;

            // Both branches reach this line, so succeeded is true whenever no exception is thrown.
            succeeded = true;
            m_allocated = pNative;
            }
        finally 
            {
            // The block is freed here when Gpc_ctor throws, so a failed construction does not leak
            // it.
            if (!succeeded)  // Clean up the memory if there is an exception.
                System.Runtime.InteropServices.Marshal.FreeHGlobal ((System.IntPtr)pNative);
            }
        }

    /// <summary>
    /// Gets the origin of OrientedBox.
    /// </summary>
    public unsafe Bentley.GeometryNET.DPoint3d Origin
        {
        // Reads the origin from the native box; m_native must be non-null.
        get{Bentley.GeometryNET.DPoint3d origin =  Convert.DPoint3dToManaged (Gpc_getOrigin (m_native));
             return origin;}
        }
    }
}
