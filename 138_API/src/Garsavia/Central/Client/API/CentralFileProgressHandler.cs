/*
 * Tracks the last reported file progress and owns a cancellation source. ReportProgress records
 * the value and then notifies FileProgress subscribers.
 */
using System.Threading;

namespace Garsavia.Central.Client.API
{
    public class CentralFileProgressHandler : ICentralFileProgressHandler
    {
        public event OnFileProgress FileProgress;


        public long CurrentProgress { get; set; }

        public CancellationTokenSource CancellationTokenSource { get; set; }

        public CentralFileProgressHandler()
        {
            CancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// The token is read from the current source, so assigning a new CancellationTokenSource
        /// changes the token that later readers get.
        /// </summary>
        public CancellationToken CancellationToken => CancellationTokenSource.Token;

        public void ReportProgress(long progress)
        {
            CurrentProgress = progress;
            if (FileProgress != null)
            {
                FileProgress(progress);
            }
        }

    }
}
