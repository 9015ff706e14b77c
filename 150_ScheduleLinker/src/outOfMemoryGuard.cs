using System;
using System.Windows.Forms;
using System.Text;

using Bentley.ScheduleLinker;

/// <summary>
/// A class to manage reserving memory to be given up when an out of memory condition occurs.
/// </summary>
/// <remarks>
/// Create an instance of this class and ask it to reserve a chunk
/// of memory.  If MicroStation runs out of memory, we will free our
/// emergency memory and terminate the process.
/// </remarks>
unsafe class OutOfMemoryGuard : IDisposable
{
    // A delegate to handle running out of memory.
    private delegate int HeapDepletedDelegate( UInt32 size );

    /// <summary>
    /// Message number under which the heap depletion callback is registered with MicroStation.
    /// </summary>
    private const int SYSTEM_HEAP_DEPLETED = 101;

    /// <summary>
    /// Held in a field so the delegate is not garbage collected while native code still holds its
    /// function pointer.
    /// </summary>
    private HeapDepletedDelegate m_outOfMemoryCallback = null;
    private void* m_reserveMemory = null;
    /// <summary>
    /// Size of the emergency block; freeing it gives the process room to log and show the abort
    /// message.
    /// </summary>
    private static uint s_reservedBytes = 1024 * 1024; // 1MB
    private static OutOfMemoryGuard s_instance = null;

    private OutOfMemoryGuard()
    {
        // Allocate the emergency memory and keep our own reference to it.
        m_reserveMemory = Module1.malloc(s_reservedBytes);

        // Set our heap depletion callback
        m_outOfMemoryCallback = new HeapDepletedDelegate(this.HeapDepleted);

        // The callback must be registered only after the reserve is allocated, so a depletion
        // always has memory to release.
        Module1.mdlSystem_setFunction(
            SYSTEM_HEAP_DEPLETED,
            Module1.getFunctionPointer(m_outOfMemoryCallback));
    }

    private void FreeResources(bool properlyDisposed)
    {
        // Unregister before dropping the delegate so native code never calls through a pointer to
        // a collected delegate.
        Module1.mdlSystem_setFunction(
            SYSTEM_HEAP_DEPLETED,
            null);
        m_outOfMemoryCallback = null;
        ReleaseReserveMemory();
    }

    private bool ReleaseReserveMemory()
    {
        // Copy first so a second call finds null and does not free the block twice.
        void* localPtr = m_reserveMemory;

        // Returns false when the reserve was already released, for example by an earlier
        // depletion.
        if (null == localPtr)
            return false;

        Module1.free(localPtr);
        // A null reserve is what IsOutOfMemory reports as having run out of memory.
        m_reserveMemory = null;

        return true;
    }

    /// <summary>
    /// Called by MicroStation when an allocation fails; frees the reserve, reports the failure and
    /// terminates the process.
    /// </summary>
    private int HeapDepleted( uint size )
    {
        // Release first so the logging and message box below have memory to work with.
        bool releasedMemory = ReleaseReserveMemory();
        ScheduleLinkerAddIn.Log.error(Localization.GetString("Message_MemoryAllocationFailure"), new object[] { size });
        string message = Localization.GetString("Message_OutOfMemoryAbort");
        ScheduleLinkerAddIn.Log.error(message);

        // The message box is shown only while the main window can parent it; otherwise the error
        // is only logged.
        if (Module1.mdlWindow_isMstnQueueMessageParented(Module1.mdlWindow_getMainWindow()))
        {
            string caption = Localization.GetString("Title_OutOfMemoryAbort");
            MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // Assume bad things happened when we ran out of memory and close the process.
        Module1.TerminateProcess(Module1.GetCurrentProcess(), 4294967180u);

        // Reached only if termination does not end the process; 1 reports that the reserve was
        // freed.
        return (releasedMemory == true ? 1 : 0);
    }

    //*---------------------------------------------------------------------------------**//
    /// <summary>
    /// Activates the out-of-memory-guard global singleton.  As long as the singleton is active,
    /// if any memory allocator runs out of memory, the emergency memory is freed
    /// and the process is closed down.
    /// </summary>
    /// <remarks>
    /// Memory is pre-allocated, then if physical memory is exhausted MicroStation calls the
    /// HeapDepletedDelegate callback, which frees the emergency memory-block, notifies the
    /// end user that the process is about to close and then terminates it.
    /// </remarks>
    //+---------------+---------------+---------------+---------------+---------------+------*/
    static public void Activate()
    {
        // Repeated calls keep the one existing instance, so only one reserve block and callback
        // exist at a time.
        if (null == s_instance)
        {
            s_instance = new OutOfMemoryGuard();
        }
    }

    //*---------------------------------------------------------------------------------**//
    /// <summary>
    /// Deactivates the out-of-memory-guard global singleton.
    /// </summary>
    //+---------------+---------------+---------------+---------------+---------------+------*/
    static public void Deactivate()
    {
        if (null != s_instance)
        {
            s_instance.Dispose();
            // Cleared after disposal so a later Activate creates a fresh reserve and registration.
            s_instance = null;
        }
    }

    static public bool IsOutOfMemory
    {
        get
        {
            // True only while the guard is active and its reserve has already been released.
            if (null != s_instance && null == s_instance.m_reserveMemory)
                return true;
            
            return false;
        }
    }

    static public bool IsActive
    {
        get
        {
            return null != s_instance;
        }
    }

    #region Disposal methods...

    /// <summary>
    /// See Microsoft Learn on <see href="http://msdn.microsoft.com/en-us/library/dtzc8y4k(v=vs.80).aspx">when implementing IDisposable</see>.
    /// </summary>
    /// <param name="properlyDisposed">true if Dispose was called.</param>
    protected virtual void Dispose(bool properlyDisposed)
    {
        // Both branches free the same native resources; the reserve and the callback are unmanaged
        // either way.
        if (properlyDisposed)
            this.FreeResources(/*properlyDisposed:*/true);
        else
            this.FreeResources(/*properlyDisposed:*/false);
    }

    /// <summary>
    /// See Microsoft Learn <see href="http://msdn.microsoft.com/en-us/library/dtzc8y4k(v=vs.80).aspx">on implementing Dispose</see>.
    /// </summary>
    public void Dispose()
    {
        this.Dispose(/*properlyDisposed:*/true);
        // No need to finalize since we're disposed correctly.
        GC.SuppressFinalize(this);
    }

    #endregion
}
