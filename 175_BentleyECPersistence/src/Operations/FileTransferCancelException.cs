using System;
using Bentley.Logging;
using System.Runtime.Serialization;

#pragma warning disable 1591

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// This exception is thrown when file retrieval is cancelled by some external input.
    /// </summary>
    [Serializable()]
    public class FileTransferCancelException : Exception
        {
        /// <summary>
        /// Derives directly from Exception, so the handlers for Bentley exception categories do not
        /// catch it.
        /// </summary>
        public FileTransferCancelException (string message) : base(message) { }
        public FileTransferCancelException (string message, Exception innerException) : base(message, innerException) { }
        public FileTransferCancelException () : base() { }
        /// <summary>
        /// Needed so the exception survives binary serialization across remoting or app-domain
        /// boundaries.
        /// </summary>
        protected FileTransferCancelException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext) { }
        }
    }
