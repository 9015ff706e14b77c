// The C++ half of ProgressMonitor (not shipped): it opens the progress dialog and guards against running out of memory
// while it is open.
unsafe partial class ProgressMonitor
{
    public ProgressMonitor(string title)
    {
        m_dialog = Module1.ProgressBarDialogMgr_Create(title);
        OutOfMemoryGuard.Activate();
    }
}
