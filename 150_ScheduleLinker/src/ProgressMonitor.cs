using System;

using Bentley.ScheduleLinker;

/// <summary>
/// Reports the progress of processing tasks to a progress bar dialog.
/// </summary>
unsafe partial class ProgressMonitor : IDisposable
{
    // Offset of the flag that the progress dialog sets when the user cancels.
    private const int CanceledFlagOffset = 9;

    private ProgressBarDialogMgr* m_dialog;

    private void FreeResources(bool properlyDisposed)
    {
        // Disposing the monitor also ends the out-of-memory guard, so the guard's lifetime is tied
        // to the progress dialog.
        OutOfMemoryGuard.Deactivate();

        ProgressBarDialogMgr* dialog = m_dialog;
        if (null != dialog)
        {
            // The dialog is closed before it is destructed and its memory deleted.
            Module1.ProgressBarDialogMgr_Close(dialog);

            if (null != m_dialog)
            {
                Module1.ProgressBarDialogMgr_Destruct(m_dialog);
                Module1.delete(m_dialog);
            }
            // Cleared so UpdateProgress returns false and a second dispose does nothing.
            m_dialog = null;
        }
    }

    /// <summary>
    /// Updates the progress bar; returns false if processing should stop.
    /// </summary>
    public bool UpdateProgress(uint tasksProcessed, uint tasksTotal)
    {
        ProgressBarDialogMgr* dialog = m_dialog;
        if (null == dialog)
            return false;

        float fraction;
        // A zero total reports no progress instead of dividing by zero.
        if (tasksTotal > 0)
            fraction = (float)tasksProcessed / (float)tasksTotal;
        else
            fraction = 0f;

        // Scaled so a finished run shows 95.5 percent, e.g. 10 of 10 tasks sets 0.955.
        Module1.ProgressBarDialogMgr_SetProgress(dialog, (float)(fraction * 0.955));

        // Stops processing when the user cancels or the emergency memory has been used.
        return !IsUserCanceled && !OutOfMemoryGuard.IsOutOfMemory;
    }

    public bool IsUserCanceled
    {
        get
        {
            // Reads the flag byte directly from the native dialog; m_dialog must not be null here.
            return *((byte*)m_dialog + CanceledFlagOffset) != 0;
        }
    }

    #region Disposal methods...

    protected virtual void Dispose(bool properlyDisposed)
    {
        if (properlyDisposed)
            this.FreeResources(/*properlyDisposed:*/true);
        else
            this.FreeResources(/*properlyDisposed:*/false);
    }

    public void Dispose()
    {
        this.Dispose(/*properlyDisposed:*/true);
        // No need to finalize since we're disposed correctly.
        GC.SuppressFinalize(this);
    }

    #endregion
}
