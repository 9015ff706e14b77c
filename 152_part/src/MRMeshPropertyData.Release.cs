using System;
using System.Runtime.InteropServices;

internal partial class MRMeshPropertyData
{
    ~MRMeshPropertyData()
    {
        Dispose(false);
    }

    private void ReleaseResources()
    {
        m_element = null;
        ReleaseNativeResources();
    }

    /// <summary>Frees the native record (allocated on the native heap) once.</summary>
    private unsafe void ReleaseNativeResources()
    {
        if (null != m_data)
        {
            Marshal.FreeHGlobal((IntPtr)m_data);
            m_data = null;
        }
    }
}
