using System;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;

namespace Bentley.EC.Persistence.FileSystemResource
{
    /// <summary>
    /// Event class that indicates a file transfer has started.
    /// </summary>
    public class TransferStartedEvent : FileTransferEvent
    {
        /// <summary>
        /// Event code of a started transfer.
        /// </summary>
        [CLSCompliant(false)]
        public const int EVENTCODE = 0;

        /// <summary>
        /// The session, provider ID and file name are required. The size, thread ID and transfer
        /// type are stored as given, without range checks.
        /// </summary>
        private ECSession m_session;
        private string m_providerID;
        private string m_fileName;
        private int m_fileSize;
        private int m_threadID;
        private int m_transferType;

        /// <summary>
        /// Returns an ID that identifies this event
        /// </summary>
        override public int EventCode
        {
            // Event codes 0, 1 and 2 identify the started, in-progress and ended transfer events.
            // Each code must stay distinct across the FileTransferEvent subclasses.
            get { return EVENTCODE; }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="TransferStartedEvent"/> class.
        /// </summary>
        /// <param name="session">The session within which this event is occurring.</param>
        /// <param name="providerID">The ID of the Provider initiating the transfer.</param>
        /// <param name="fileName">Name of the file to be transfered.</param>
        /// <param name="fileSize">Size of the transfer operation in bytes.</param>
        /// <param name="threadID">The thread ID.</param>
        /// <param name="transferType">The type of transfer about to start.</param>
        public TransferStartedEvent(ECSession session, string providerID, string fileName,
                                    int fileSize, int threadID, int transferType)
        {
            if (session == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
            if (providerID == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("providerID"));
            if (fileName == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("fileName"));
            this.m_session = session;
            this.m_providerID = providerID;
            this.m_fileName = fileName;
            this.m_fileSize = fileSize;
            this.m_threadID = threadID;
            this.m_transferType = transferType;
        }

        /// <summary>
        /// Gets the session within which this event is occurring.
        /// </summary>
        public ECSession Session
        {
            get { return m_session; }
        }

        /// <summary>
        /// Gets the ID of the Provider reporting the transfer.
        /// </summary>
        public string ProviderID
        {
            get { return m_providerID; }
        }

        /// <summary>
        /// Gets the name of the file being transfered.
        /// </summary>
        public string FileName
        {
            get { return m_fileName; }
        }

        /// <summary>
        /// Gets the size of the transfer operation in bytes.
        /// </summary>
        public int FileSize
        {
            get { return m_fileSize; }
        }

        /// <summary>
        /// Gets the thread ID that defines this transfer operation.
        /// </summary>
        public int ThreadID
        {
            get { return m_threadID; }
        }

        /// <summary>
        /// Gets the type of the transfer that just started.
        /// </summary>
        /// <value>The type of the transfer.</value>
        public int TransferType
        {
            get { return m_transferType; }
        }
    }

    /// <summary>ARguments class for File Transfer In Progress Update event.</summary>
    public class TransferInProgressUpdateEvent : FileTransferEvent
    {
        /// <summary>
        /// Event code of a transfer progress update.
        /// </summary>
        [CLSCompliant(false)]
        public const int EVENTCODE = 1;

        /// <summary>
        /// Only the session is required. The status message may be null, and the byte counts are
        /// not checked against each other.
        /// </summary>
        private ECSession m_session;
        private int m_fileSize;
        private int m_bytesTransfered;
        private int m_threadID;
        private string m_statusMessage;

        /// <summary>
        /// Returns an ID that identifies this event
        /// </summary>
        override public int EventCode
        {
            get { return EVENTCODE; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransferInProgressUpdateEvent"/> class.
        /// </summary>
        /// <param name="session">The session within which this event is occurring.</param>
        /// <param name="fileSize">Total number of bytes tobe transfered.</param>
        /// <param name="bytesTransfered">Number of bytes transfered at the time of this notification.</param>
        /// <param name="threadID">The thread this transfer requst is running on.</param>
        /// <param name="statusMsg">The current status of this transfer operation.</param>
        public TransferInProgressUpdateEvent(ECSession session, int fileSize, int bytesTransfered,
                                             int threadID, string statusMsg)
        {
            if (session == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
            this.m_session = session;
            this.m_fileSize = fileSize;
            this.m_bytesTransfered = bytesTransfered;
            this.m_threadID = threadID;
            this.m_statusMessage = statusMsg;
        }

        /// <summary>
        /// Gets the session within which this event is occurring.
        /// </summary>
        public ECSession Session
        {
            get { return m_session; }
        }

        /// <summary>
        /// Gets the transfers's size.
        /// </summary>
        public int FileSize
        {
            get { return m_fileSize; }
            // Unlike the other fields, the size and the transferred byte count can be changed
            // after construction, so one instance can be reused to report further progress.
            set { m_fileSize = value; }
        }

        /// <summary>
        /// Gets the amount of bytes currently transfered.
        /// </summary>
        /// <value>The bytes transfered.</value>
        public int BytesTransfered
        {
            get { return m_bytesTransfered; }
            set { m_bytesTransfered = value; }
        }

        /// <summary>
        /// Gets the thread ID that defines this transfer operation.
        /// </summary>
        public int ThreadID
        {
            get { return m_threadID; }
        }

        /// <summary>
        /// Gets the status message (ie, 'Validating ...') for this update.
        /// </summary>
        public string StatusMessage
        {
            get { return m_statusMessage; }
        }
    }

    /// <summary>
    /// Event class that indicates a file transfer has ended.
    /// </summary>
    public class TransferEndedEvent : FileTransferEvent
    {
        /// <summary>
        /// Event code of an ended transfer.
        /// </summary>
        [CLSCompliant(false)]
        public const int EVENTCODE = 2;

        /// <summary>
        /// Only the session is required. The error message may be null, for example when a transfer
        /// succeeds.
        /// </summary>
        private ECSession m_session;
        private int m_threadID;
        private int m_resultCode;
        private string m_errorMessage;

        /// <summary>
        /// Returns an ID that identifies this event
        /// </summary>
        override public int EventCode
        {
            get { return EVENTCODE; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransferEndedEvent"/> class.
        /// </summary>
        /// <param name="session">The session within which this event is occurring.</param>
        /// <param name="threadID">The ID of the thread controlling the transfer.</param>
        /// <param name="resultCode">The result code of the transfer, as determined by
        /// Bentley.ECObjects.FileTransfer.TransferResultCodes.
        /// </param>
        /// <param name="errorMessage">
        /// Extra details about the reason for failure to transfer the file.
        /// </param>
        public TransferEndedEvent(ECSession session, int threadID, int resultCode, string errorMessage)
        {
            if (session == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
            this.m_session = session;
            this.m_threadID = threadID;
            // The result code is kept as a raw int, and its meaning is not checked here.
            this.m_resultCode = resultCode;
            this.m_errorMessage = errorMessage;
        }

        /// <summary>
        /// Gets the session within which this event is occurring.
        /// </summary>
        public ECSession Session
        {
            get { return m_session; }
        }

        /// <summary>
        /// Gets the thread ID that defines this transfer operation.
        /// </summary>
        public int ThreadID
        {
            get { return m_threadID; }
        }

        /// <summary>
        /// Gets the result code of the file transfer operation.
        /// </summary>
        public int ResultCode
        {
            get { return m_resultCode; }
        }

        /// <summary>
        /// Gets the more detailed error message that's returned via this object.
        /// </summary>
        public string ErrorMessage
        {
            get { return m_errorMessage; }
        }
    }
}
