using Bentley.Connect.Cloud.Client;
using Bentley.Connect.Cloud.Interface;
using Bentley.Cloud.ThickClient.Util;
using Common.Logging;
using Microsoft.WindowsAzure.Storage.Blob;
using System;
using System.ComponentModel;
using System.IO;

namespace Bentley.Connect.Client.CloudLib.Cloud
{
    /// <summary>
    /// This clss is used to transfer files asynchronously and track progress of the transfer.
    /// </summary>
    public class AsyncFileTransfer : NotificationObject, IDisposable, IAsyncFileTransfer
    {
        //---------------------------------------------------------------------------
        #region Instance data

        private Uri m_blobUri = null;
        private Action m_postTransferAction = null;
        private String m_fullFilePath = null;
        private int m_progress = 0;
        private Boolean m_transferring = false;
        private RepositoryType m_repositoryType = RepositoryType.ProjectShare;
        /// <summary>
        /// Stays Guid.Empty unless a caller assigns ProgresssTrackingId; nothing in this class sets
        /// it.
        /// </summary>
        private Guid m_progressTrackingId = Guid.Empty;
        #endregion


        //---------------------------------------------------------------------------
        #region Constructor

        /// <summary>
        /// To monitor the progress of the transfer subscribe to events: FileTransferComplete and FileTransferInProgress.
        /// </summary>
        /// <param name="fullFilePath">Full local file path for transfer</param>
        /// <param name="targetUri">Target URL for the file upload</param>
        /// <param name="postTransferAction">An action to execute after the Transfer has completed</param>
        public AsyncFileTransfer(String fullFilePath, Uri targetUri, Action postTransferAction, RepositoryType repositoryType = RepositoryType.ProjectShare)
        {
            // Fails fast so a missing file never reaches the upload. A null or empty path fails
            // here too, because File.Exists returns false for it.
            if (!File.Exists(fullFilePath))
                throw new FileNotFoundException("file not found", fullFilePath);

            m_blobUri = targetUri;
            m_postTransferAction = postTransferAction;
            // Set through the property so PropertyChanged fires. The path is also the key under
            // which ActiveFileTransferCollection registers and later removes this transfer.
            this.FullFilePath = fullFilePath;
            m_repositoryType = repositoryType;
        }
        #endregion
        //---------------------------------------------------------------------------
        #region Bindable Properties

        /// <summary>
        /// File path being transfered
        /// </summary>
        public String FullFilePath
        {
            get { return m_fullFilePath; }
            set
            {
                if (m_fullFilePath != value)
                {
                    m_fullFilePath = value;
                    RaisePropertyChanged(() => this.FullFilePath);
                }
            }
        }

        /// <summary>
        /// The percentage (0 - 100) of the upload for which the file has been transfered.
        /// </summary>
        public int Progress
        {
            get { return m_progress; }
            set
            {
                // Notifies only on a real change, so repeated reports of the same percentage do
                // not refresh bindings.
                if (m_progress != value)
                {
                    m_progress = value;
                    RaisePropertyChanged(() => this.Progress);
                }
            }
        }

        /// <summary>
        /// A Boolean flag indicating a transfer is in progress
        /// </summary>
        public Boolean Transferring
        {
            get { return m_transferring; }
            set
            {
                if (m_transferring != value)
                {
                    m_transferring = value;
                    RaisePropertyChanged(() => this.Transferring);
                }
            }
        }
        /// <summary>
        /// Repository type enumeration to identify the repository type for download request.
        /// </summary>
        public RepositoryType RepositoryType
        {
            get { return m_repositoryType; }
            set
            {
                if (m_repositoryType != value)
                {
                    m_repositoryType = value;
                    RaisePropertyChanged(() => this.RepositoryType);
                }
            }
        }

        /// <summary>
        /// Id to uniquely track the progress of file transfer.
        /// </summary>
        public Guid ProgresssTrackingId
        {
            get { return m_progressTrackingId; }
            set
            {
                if (m_progressTrackingId != value)
                {
                    m_progressTrackingId = value;
                    RaisePropertyChanged(() => this.ProgresssTrackingId);
                }
            }
        }

        #endregion
        //---------------------------------------------------------------------------
        #region Public Methods

        /// <summary>
        /// Method to upload a file.
        /// </summary>
        public void UploadFileToBlobAsync()
        {
            // Each call builds a new blob reference and BlobTransfer and hooks this object's
            // handlers to it, so calling twice starts two uploads of the same file.
            var blob = new CloudBlockBlob(m_blobUri);
            var transfer = new BlobTransfer();
            transfer.TransferProgressChanged += new EventHandler<BlobTransfer.BlobTransferProgressChangedEventArgs>(transfer_TransferProgressChanged);
            transfer.TransferCompleted += new AsyncCompletedEventHandler(transfer_TransferCompleted);
            this.Transferring = true;
            transfer.UploadBlobAsync(blob, this.FullFilePath);
        }
        #endregion

        //---------------------------------------------------------------------------
        #region Event Handlers

        void transfer_TransferCompleted(object sender, AsyncCompletedEventArgs e)
        {

            // Cleared before the post-transfer action and the completion event, so both see the
            // transfer as finished. The post-transfer action runs only after a successful upload;
            // the completion event fires in every case so the transfer is removed, and carries the
            // transfer's AsyncCompletedEventArgs so a listener can tell a failed upload.
            this.Transferring = false;

            if (e.Error != null || e.Cancelled)
                s_logger.Error(String.Format("Transfer failed or was cancelled [{0}]", this.FullFilePath), e.Error);
            else if (m_postTransferAction != null)
                m_postTransferAction();

            // ActiveFileTransferCollection listens here and removes the transfer by FullFilePath.
            if (this.FileTransferComplete != null)
                this.FileTransferComplete(this, e);

            s_logger.DebugFormat("Transfer completed.");
        }

        void transfer_TransferProgressChanged(object sender, BlobTransfer.BlobTransferProgressChangedEventArgs e)
        {
            // Set through the property first, so bindings and FileTransferInProgress get the same
            // value.
            this.Progress = e.ProgressPercentage;

            // Speed is divided by 1024 and shown with two decimals, e.g. a Speed of 2560 logs as
            // 2.50KB/s.
            s_logger.DebugFormat(String.Format("Transfer progress percentage [{0}] = " + e.ProgressPercentage.ToString() + " - " + (e.Speed / 1024.0).ToString("N2") + "KB/s", this.FullFilePath));

            if (this.FileTransferInProgress != null)
                this.FileTransferInProgress(this, new FileTransferProgressEventArgs() { ProgressPercentage = this.Progress });
        }
        #endregion
        


        //---------------------------------------------------------------------------
        #region Events
        public event EventHandler<EventArgs> FileTransferComplete;
        public event EventHandler<FileTransferProgressEventArgs> FileTransferInProgress;
        #endregion


        //---------------------------------------------------------------------------
        #region Instance data

        private static readonly ILog s_logger = LogManager.GetLogger(typeof(AsyncFileTransfer));

        #endregion
        
        #region IDisposable Members

        private bool disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only marks the object disposed. The upload and its event subscriptions are untouched, so
        /// disposing does not stop a running transfer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                }
                disposed = true;
            }
        }

        ~AsyncFileTransfer()
        {
            Dispose(false);
        } 

        #endregion

    }
}
