using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.ECN;

/// <summary>
/// Used to manage pseudo instance's buffer.
/// This class wraps the pinned object and unpins them when it's discarded.
/// </summary>
partial class WipInstanceHolder : System.IDisposable
{
    #region Instance Properties

    /// <summary>
    /// The pinned native instance
    /// </summary>
    public unsafe StandaloneECInstance* Instance { get { return m_nativeWip; } }

    #endregion

    #region Methods

    /// <summary>
    /// With false nothing runs. The buffers are unpinned only on the true path reached from
    /// Dispose().
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool fromManaged)
    {
        if (fromManaged)
        {
            this.UnpinBuffers();
        }
    }

    // Public implementation of Dispose pattern callable by consumers.
    public void Dispose()
    {
        Dispose(true);

        // Take this object off the finalization queue and prevent 
        // finalization code for this object from executing a second 
        // time.
        GC.SuppressFinalize(this);
    }

    #endregion

    /// <summary>
    /// Each GCHandle stays allocated, and its buffer stays fixed in memory, until the handle is
    /// freed.
    /// </summary>
    private List<GCHandle> m_instanceBufferHandles;
    private unsafe StandaloneECInstance* m_nativeWip;
};
