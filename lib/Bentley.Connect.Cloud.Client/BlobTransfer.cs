using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Core.Util;

namespace Bentley.Connect.Cloud.Client
{
    /// <summary>
    /// Uploads a local file to a block blob in the background, reporting progress (percentage and speed) and,
    /// once, its completion with the error it ended with, if any.
    /// </summary>
    public class BlobTransfer
    {
        /// <summary>Progress of a transfer: percentage of the file's bytes sent and the mean speed in bytes per second.</summary>
        public class BlobTransferProgressChangedEventArgs : ProgressChangedEventArgs
        {
            public BlobTransferProgressChangedEventArgs(int progressPercentage, long bytesSent, long totalBytes, double speed)
                : base(progressPercentage, null)
            {
                BytesSent = bytesSent;
                TotalBytes = totalBytes;
                Speed = speed;
            }

            public long BytesSent { get; }
            public long TotalBytes { get; }
            public double Speed { get; }
        }

        public event EventHandler<BlobTransferProgressChangedEventArgs> TransferProgressChanged;
        public event AsyncCompletedEventHandler TransferCompleted;

        /// <summary>
        /// Starts the upload of localFile to blob and returns at once.
        /// </summary>
        public Task UploadBlobAsync(CloudBlockBlob blob, string localFile)
        {
            long total = new FileInfo(localFile).Length;
            var watch = Stopwatch.StartNew();
            var progress = new SynchronousProgress(p =>
            {
                int percentage = total == 0 ? 100 : (int)(p.BytesTransferred * 100 / total);
                double seconds = Math.Max(watch.Elapsed.TotalSeconds, 0.001);
                TransferProgressChanged?.Invoke(this, new BlobTransferProgressChangedEventArgs(percentage, p.BytesTransferred, total, p.BytesTransferred / seconds));
            });

            return Task.Run(async () =>
            {
                Exception error = null;
                try
                {
                    await blob.UploadFromFileAsync(localFile, AccessCondition.GenerateEmptyCondition(), new BlobRequestOptions(), new OperationContext(), progress, CancellationToken.None).ConfigureAwait(false);
                    TransferProgressChanged?.Invoke(this, new BlobTransferProgressChangedEventArgs(100, total, total, total / Math.Max(watch.Elapsed.TotalSeconds, 0.001)));
                }
                catch (Exception e)
                {
                    error = e;
                }
                TransferCompleted?.Invoke(this, new AsyncCompletedEventArgs(error, false, null));
            });
        }

        /// <summary>Reports on the thread that sends, so that the last report comes before the completion.</summary>
        private class SynchronousProgress : IProgress<StorageProgress>
        {
            private readonly Action<StorageProgress> m_report;

            public SynchronousProgress(Action<StorageProgress> report)
            {
                m_report = report;
            }

            public void Report(StorageProgress value)
            {
                m_report(value);
            }
        }
    }
}
