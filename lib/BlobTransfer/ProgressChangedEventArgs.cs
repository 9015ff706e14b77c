using System;

namespace BlobTransfer
{
    /// <summary>
    /// Progress of a preference file's blob transfer: the bytes moved so far of the file's total, and the product,
    /// version and project whose preferences the file belongs to (written from 134's callers).
    /// </summary>
    public class ProgressChangedEventArgs : EventArgs
    {
        public ProgressChangedEventArgs(string productId, string productVersion, string projectId, long bytesRead, long totalBytes)
        {
            ProductId = productId;
            ProductVersion = productVersion;
            ProjectId = projectId;
            BytesRead = bytesRead;
            TotalBytes = totalBytes;
        }

        public string ProductId { get; }
        public string ProductVersion { get; }
        public string ProjectId { get; }
        public long BytesRead { get; }
        public long TotalBytes { get; }
    }
}
