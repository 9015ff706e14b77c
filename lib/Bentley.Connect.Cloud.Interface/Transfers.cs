using System;
using System.Collections.Generic;

namespace Bentley.Connect.Cloud.Interface
{
    /// <summary>
    /// Where a transferred file goes.
    /// </summary>
    public enum RepositoryType
    {
        ProjectShare,
        PersonalShare
    }

    public class FileTransferProgressEventArgs : EventArgs
    {
        public int ProgressPercentage { get; set; }
    }

    /// <summary>
    /// An upload of a local file to cloud storage, running in the background.
    /// </summary>
    public interface IAsyncFileTransfer : IDisposable
    {
        string FullFilePath { get; }
        int Progress { get; }
        bool Transferring { get; }
        RepositoryType RepositoryType { get; }
        void UploadFileToBlobAsync();
        event EventHandler<EventArgs> FileTransferComplete;
        event EventHandler<FileTransferProgressEventArgs> FileTransferInProgress;
    }

    /// <summary>
    /// The transfers that are running, by local file path.
    /// </summary>
    public interface IActiveFileTransferCollection
    {
        event EventHandler<EventArgs> CollectionChanged;
        void AddFileTransfer(IAsyncFileTransfer asyncFileTransfer);
        List<IAsyncFileTransfer> GetCurrentTransfers();
        int GetCurrentFileTransferCount();
        void AssignCollectionChanged(EventHandler<EventArgs> collectionChanged);
    }
}
