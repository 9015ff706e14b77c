/*
 * Defines the events that report a file transfer to listeners. One abstract base fixes the
 * Application string, and three concrete events describe a transfer's start, its progress and its
 * end. Each concrete event returns its own EventCode (0 for started, 1 for progress, 2 for ended),
 * so a handler can tell them apart by the pair of Application and EventCode. Every constructor
 * rejects a null session through ThrowingPolicy, and the start event also rejects a null provider
 * ID and file name. Sizes, counts, thread IDs and codes are stored as given, without checks. The
 * session and the caller-supplied thread ID are the only data all three events carry.
 */
using System;

using Bentley.Exceptions;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Session;


namespace Bentley.EC.Persistence.FileSystemResource
    {
    ///-------------------------------------------------------------------
    /// Base class for file transfer events.
    ///
    /// @bsiclass
    ///-------------------------------------------------------------------
    public abstract class FileTransferEvent : ECEvent
        {
        /// @bsivariable
        [CLSCompliant(false)]
        public static readonly string APPLICATION = "Bentley.EC.Persistence.FileSystemResource.FileTransferEvent";

        ///------------------------------------------------------------
        /// @bsimethod
        ///------------------------------------------------------------
        protected FileTransferEvent () {}


        ///-------------------------------------------------------
        /// Application (i.e. DataProcessing) for DataSourceEvents
        ///
        /// @bsimethod
        ///-------------------------------------------------------
        public override string Application
            {
            // None of the subclasses shown here overrides this, so all three transfer events
            // report the same Application string and differ only by EventCode.
            get {  return FileTransferEvent.APPLICATION; }
            }

        }



    ///-------------------------------------------------------------------
    /// Event fired after the management object has begun a file transfer.
    ///
    /// @bsiclass
    ///-------------------------------------------------------------------
    public class TransferStartedEvent : FileTransferEvent
        {
        /// @bsiconstant
        [CLSCompliant(false)]
        public const int EVENTCODE = 0;

        /// <summary>
        /// All six fields are assigned only in the constructor and have getters but no setters, so
        /// a started event cannot change once built.
        /// </summary>
        ECSession       m_session;
        string          m_providerID;
        string          m_fileName;
        /// <summary>
        /// Stored as given, because the constructor accepts a zero or negative size without
        /// checking it.
        /// </summary>
        int             m_fileSize;
        int             m_threadID;
        /// <summary>
        /// An opaque integer copied from the caller; no transfer-type values are defined in this
        /// file, so its meaning rests with the code that raises and handles the event.
        /// </summary>
        int             m_transferType;


        ///-------------------------------------------------------
        /// @bsimethod
        ///-------------------------------------------------------
        public override int EventCode
            {
            // Zero identifies a started transfer within the FileTransferEvent application; the
            // progress and end events use 1 and 2, so these codes must stay distinct.
            get { return TransferStartedEvent.EVENTCODE; }
            }

        ///-------------------------------------------------------
        /// @bsimethod
        ///-------------------------------------------------------
        public TransferStartedEvent(ECSession session, string providerID, string fileName, int fileSize, int threadID, int transferType)
            {
            // The three null checks run before any field is set, so a failed construction never
            // produces a half-filled event; the exception returned by ThrowingPolicy.Apply is what
            // gets thrown.
            if (session == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
            if (providerID == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("providerID"));
            if (fileName == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("fileName"));

            // Numeric arguments are copied without range checks, unlike the three reference
            // arguments validated above.
            m_session               = session;
            m_providerID            = providerID;
            m_fileName              = fileName;
            m_fileSize              = fileSize;
            m_threadID              = threadID;
            m_transferType          = transferType;
            }


        ///-------------------------------------------------------
        /// @bsimethod
        ///-------------------------------------------------------
        public ECSession Session
            {
            // Never null, because the constructor throws on a null session.
            get { return m_session; }
            }

        ///-------------------------------------------------------
        /// 
        ///-------------------------------------------------------
        public string ProviderID
            {
            // Non-null by construction, since a null providerID is rejected in the constructor.
            get { return m_providerID; }
            }

        ///-------------------------------------------------------
        /// @bsimethod
        ///-------------------------------------------------------
        public string FileName
            {
            // Likewise non-null, and returned exactly as passed, with no path normalisation.
            get { return m_fileName; }
            }

        ///-------------------------------------------------------
        /// @bsimethod
        ///-------------------------------------------------------
        public int FileSize
            {
            // The size the caller reported at start; unlike
            // TransferInProgressUpdateEvent.FileSize, it cannot be changed after construction.
            get { return m_fileSize; }
            }

        ///-------------------------------------------------------
        /// @bsimethod
        ///-------------------------------------------------------
        public int ThreadID
            {
            // Returned as passed in; the event does not read the current thread itself.
            get { return m_threadID; }
            }

        ///-------------------------------------------------------
        /// 
        ///-------------------------------------------------------
        public int TransferType
            {
            // Raw value from the constructor, with no enum or validation behind it here.
            get { return m_transferType; }
            }

        }


    ///-------------------------------------------------------------------
    /// Event fired by the management object during a DataSource file transfer to indicate progress.
    ///
    /// @bsiclass
    ///-------------------------------------------------------------------
    public class TransferInProgressUpdateEvent : FileTransferEvent
        {
        /// @bsiconstant
        [CLSCompliant(false)]
        public const int EVENTCODE = 1;

        /// <summary>
        /// Only the session is required; the status message may be null, and the size and byte
        /// counters can be changed after construction through their setters.
        /// </summary>
        ECSession     m_session;
        int           m_fileSize;
        /// <summary>
        /// Read together with m_fileSize to express progress: with fileSize 1000 and 250 bytes
        /// transferred, a listener can compute 25 percent. Nothing here keeps the count at or below
        /// the size.
        /// </summary>
        int           m_bytesTransfered;
        int           m_threadID;
        string        m_statusMessage;


        ///-------------------------------------------------------
        /// @bsimethod
        ///-------------------------------------------------------
        public override int EventCode
            {
            // Code 1 marks a progress update, between the started (0) and ended (2) codes.
            get { return TransferInProgressUpdateEvent.EVENTCODE; }
            }


        ///-------------------------------------------------------
        /// @bsimethod
        ///------------------------------------------------------------------------
        /// @param[in]     fileSize                The total size of the file being transferred.
        /// @param[in]     bytesTransfered         The bytes that's been transferred so far. 
        ///------------------------------------------------------------------------
        ///-------------------------------------------------------
        public TransferInProgressUpdateEvent(ECSession session, int fileSize, int bytesTransfered, int threadID, string statusMsg)
            {
            // Unlike the start event, this constructor validates only the session; statusMsg may
            // be null and the counters may hold any int value.
            if (session == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

            m_session               = session;
            m_fileSize              = fileSize;
            m_bytesTransfered       = bytesTransfered; 
            m_threadID              = threadID;
            // Stored as given, so StatusMessage can return null.
            m_statusMessage         = statusMsg;
            }


        ///-------------------------------------------------------
        /// @bsimethod
        ///-------------------------------------------------------
        public ECSession Session
            {
            // Never null, because the constructor rejects a null session.
            get { return m_session; }
            }

        ///-------------------------------------------------------
        /// @bsimethod
        ///------------------------------------------------------------------------
        /// The total size of the file being transferred.
        ///------------------------------------------------------------------------
        ///-------------------------------------------------------
        public int FileSize
            {
            get { return m_fileSize; }
            // Writable after construction, unlike the start event's size, so an existing event
            // object can carry a corrected total.
            set { m_fileSize = value;  }
            }

        ///-------------------------------------------------------
        /// @bsimethod
        ///------------------------------------------------------------------------
        /// The bytes that's been transferred so far.
        ///------------------------------------------------------------------------
        ///-------------------------------------------------------
        public int BytesTransfered
            {
            get { return m_bytesTransfered; }
            // Settable so that the count can be advanced on an existing event; no check ties it to
            // FileSize or stops it from decreasing.
            set { m_bytesTransfered = value; }
            }

        ///-------------------------------------------------------
        /// @bsimethod
        ///-------------------------------------------------------
        public int ThreadID
            {
            // Fixed at construction, because unlike the two counters it has no setter.
            get { return m_threadID; }
            }

        ///-------------------------------------------------------
        /// @bsimethod
        ///-------------------------------------------------------
        public string StatusMessage
            {
            // May be null, because the constructor does not check statusMsg.
            get { return m_statusMessage; }
            }
        }



    ///-------------------------------------------------------------------
    /// Event fired after the management object has finished a DataSource file transfer. 
    ///
    /// @bsiclass
    ///-------------------------------------------------------------------
    public class TransferEndedEvent : FileTransferEvent
        {
        /// @bsiconstant
        [CLSCompliant(false)]
        public const int EVENTCODE = 2;

        /// <summary>
        /// The session is the only validated field; the result code and error message are stored as
        /// given, and none of the fields has a setter.
        /// </summary>
        ECSession           m_session;
        int                 m_threadID;
        /// <summary>
        /// An opaque integer; no success or failure values are defined in this file, so its meaning
        /// rests with the code that raises the event.
        /// </summary>
        int                 m_resultCode;
        string              m_errorMessage;


        ///-------------------------------------------------------
        /// @bsimethod
        ///-------------------------------------------------------
        public override int EventCode
            {
            // Code 2 marks the end of a transfer, after the started (0) and progress (1) codes.
            get { return TransferEndedEvent.EVENTCODE; }
            }

        ///-------------------------------------------------------
        /// @bsimethod
        ///-------------------------------------------------------
        public TransferEndedEvent(ECSession session, int threadID, int resultCode, string errorMessage)
            {
            // A null errorMessage is accepted, so ErrorMessage may return null whatever the result
            // code is.
            if (session == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

            m_session           = session;
            m_threadID          = threadID;
            m_resultCode        = resultCode;
            m_errorMessage      = errorMessage;
            }


        ///-------------------------------------------------------
        /// @bsimethod
        ///-------------------------------------------------------
        public ECSession Session
            {
            // Never null, because the constructor throws on a null session.
            get { return m_session; }
            }

        ///-------------------------------------------------------
        /// @bsimethod
        ///-------------------------------------------------------
        public int ThreadID
            {
            get { return m_threadID; }
            }

        ///-------------------------------------------------------
        /// @bsimethod
        ///-------------------------------------------------------
        public int ResultCode
            {
            // Returned unchanged; interpreting it is left to the handler.
            get { return m_resultCode; }
            }

        ///-------------------------------------------------------
        /// @bsimethod
        ///-------------------------------------------------------
        public string ErrorMessage
            {
            // May be null, because the constructor does not check errorMessage, and nothing ties
            // its presence to ResultCode.
            get { return m_errorMessage; }
            }
        }

    }
