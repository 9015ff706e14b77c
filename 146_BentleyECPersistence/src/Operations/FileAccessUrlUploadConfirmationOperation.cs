using System.Runtime.Serialization;
using Bentley.ECSystem;

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// Sent by the client to the store when it has completed writing a FileAccessUrl
    /// that it received with an implied EventArg telling it that the store wants to know when the client
    /// is finished uploading. Not all stores will implement this operation and some clients may ignore.
    /// A client can check if a store even supports the operation and must send the operation. Even if its
    /// not supported the operation can be sent.
    /// </summary>
    [DataContract]
    public sealed class FileAccessUrlUploadConfirmationOperation : PersistenceOperation
        {
        /// <inheritdoc/>
        public FileAccessUrlUploadConfirmationOperation()
            {
            }

        /// <inheritdoc/>
        public FileAccessUrlUploadConfirmationOperation(bool ignoreIfNotSupported) : base(ignoreIfNotSupported)
            {
            }
        }

    }
