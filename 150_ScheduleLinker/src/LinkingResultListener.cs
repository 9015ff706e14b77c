using System;

using Bentley.ScheduleLinker;

/// <summary>
/// Records whether a linking operation completed while this listener was alive.
/// </summary>
class LinkingResultListener : IDisposable
{
    private bool m_success;

    public LinkingResultListener()
    {
        m_success = false;
        // Subscribing in the constructor means only links completed after construction set
        // Success.
        ActiveLinker.Linked += new EventHandler(OnLinked);
    }

    public bool Success
    {
        get
        {
            return m_success;
        }
    }

    private void OnLinked(object sender, EventArgs e)
    {
        m_success = true;
    }

    private void FreeResources()
    {
        // Removing a new delegate instance works because delegate equality compares the target and
        // method.
        ActiveLinker.Linked -= new EventHandler(OnLinked);
    }

    #region Disposal methods...

    protected virtual void Dispose(bool properlyDisposed)
    {
        // Both branches unsubscribe; leaving the handler attached would keep this listener alive
        // through the static event.
        if (properlyDisposed)
            ActiveLinker.Linked -= new EventHandler(OnLinked);
        else
            this.FreeResources();
    }

    public void Dispose()
    {
        this.Dispose(/*properlyDisposed:*/true);
        // No need to finalize since we're disposed correctly.
        GC.SuppressFinalize(this);
    }

    #endregion
}
