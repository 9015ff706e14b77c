using System;
using Bentley.Logging;
using System.Resources;
using Bentley.Exceptions;
using System.Runtime.Serialization;

#pragma warning disable 1591

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// Thrown when an attempt to commit an instance that already exists in the data store is detected.
    /// </summary>
    [Serializable()]
    public class DuplicateInstanceException : ProgrammerException
        {
        /// <summary>
        /// With no argument, the type name becomes the message. It derives from
        /// ProgrammerException, so it is grouped with caller errors rather than environmental ones.
        /// </summary>
        public DuplicateInstanceException () : base("DuplicateInstanceException") { }

        public DuplicateInstanceException (string message) : base(message) { }
        public DuplicateInstanceException (string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Needed so the exception survives binary serialization across remoting or app-domain
        /// boundaries.
        /// </summary>
        protected DuplicateInstanceException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext) { }
        }
    }
