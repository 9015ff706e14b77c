namespace Bentley.ECSystem.Repository
    {
    /// <summary>
    /// Used by RepositoryConnection plugins to notify the session of progress. The calls can map
    /// to corresponding methods on a progress meter or a dialog window that may be visible to the end-user.
    /// </summary>
    public interface IProgressControl
        {
        /// <summary>
        /// Called to start the displayed progress bar and prepare the user interface.
        /// </summary>
        /// <param name="showCompletionSteps"></param>
        void StartProgress(bool showCompletionSteps);

        /// <summary>
        /// Called at the end of the process so the dialog can be closed or grayed out.  If the container was ECSession.StartHostedProgress(),
        /// the ECSession version will terminate the progress dialog as well to fly it back to the host.
        /// </summary>
        void StopProgress();

        /// <summary>
        /// Called to update progress.
        /// </summary>
        /// <param name="fractionComplete"></param>
        void SetProgress(double fractionComplete);

        /// <summary>
        /// Called to update the progress' accompanying status text.
        /// </summary>
        /// <param name="comment"></param>
        void SetLabel(string comment);

        }  // IProgressControlPlugin
    }
