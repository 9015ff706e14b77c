using System.Threading;

namespace Garsavia.Central.Client.API
{
    /// <summary>Bytes transferred so far in an upload or download.</summary>
    public delegate void OnFileProgress(long progress);

    /// <summary>
    /// Progress and cancellation of one file transfer (written from CentralFileProgressHandler and CentralClient's uses).
    /// </summary>
    public interface ICentralFileProgressHandler
    {
        event OnFileProgress FileProgress;
        long CurrentProgress { get; set; }
        CancellationTokenSource CancellationTokenSource { get; set; }
        CancellationToken CancellationToken { get; }
        void ReportProgress(long progress);
    }
}
