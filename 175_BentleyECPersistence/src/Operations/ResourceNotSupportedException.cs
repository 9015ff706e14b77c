using System;
using Bentley.Logging;
using System.Resources;
using Bentley.Exceptions;
using System.Runtime.Serialization;

#pragma warning disable 1591

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// Thrown when a program attempts to perform an operation on a given persistent instance, that is not supported by the
    /// persistence resource provider that that instance belongs to.
    /// </summary>
    [Serializable()]
    public class ResourceNotSupportedException : ProgrammerException
        {
        /// <summary>
        /// It is a ProgrammerException: requesting an operation the provider lacks counts as a
        /// caller error, and operations built with ignoreIfNotSupported exist to avoid it.
        /// </summary>
        public ResourceNotSupportedException (string message) : base(message) { }
        public ResourceNotSupportedException (string message, Exception innerException) 
            : base(message, innerException) { }
        public ResourceNotSupportedException () : base("ResourceNotSupportedException") { }

        /// <summary>
        /// Needed so the exception survives binary serialization across remoting or app-domain
        /// boundaries.
        /// </summary>
        protected ResourceNotSupportedException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext) { }
        }
    }
