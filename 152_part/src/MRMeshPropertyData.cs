using System;
using Bentley.Ustn;
using System.Runtime.InteropServices;

internal partial class MRMeshPropertyData : IDisposable
{
    /// <summary>
    /// Points into native memory that this class reads by fixed byte offsets; it is not owned by
    /// the garbage collector.
    /// </summary>
    unsafe MrMeshECData* m_data;
    Bentley.Internal.MicroStation.Elements.Element m_element;

    public unsafe DgnModelRef* GetModelRef()
    {
        return (DgnModelRef*)this.m_element.DgnModelRefP;
    }

    public Bentley.Internal.MicroStation.Elements.Element Element
    {
        get
        {
            return this.m_element;
        }
    }

    public unsafe MrMeshECData* Data
    {
        get
        {
            return m_data;
        }
    }
    // Dispose(bool disposing) executes in two distinct scenarios.
    // If disposing equals true, the method has been called directly
    // or indirectly by a user's code. If disposing equals false,
    // the method has not been called indirectly by a user's code.
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        // Managed members may only be touched when called from Dispose(), so the finalizer path
        // releases native memory alone.
        if (disposing)
        {
            ReleaseResources();
        }
        else
        {
            ReleaseNativeResources();
        }
    }
    //Implement IDisposable.
    //Do not make this method virtual.
    //A derived class should not be able to override this method.
    public void Dispose()
    {
        // Runs before SuppressFinalize so the finalizer still runs if release throws.
        Dispose(true);
        // This object will be cleaned up by the Dispose method.
        // Therefore, you should call GC.SupressFinalize to
        // take this object off the finalization queue
        // and prevent finalization code for this object
        // from executing a second time.
        GC.SuppressFinalize(this);
    }
}
