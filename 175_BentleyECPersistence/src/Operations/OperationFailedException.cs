using System;
using Bentley.Logging;
using System.Resources;
using Bentley.Exceptions;
using System.Runtime.Serialization;

#pragma warning disable 1591

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// Thrown when an operation on a persistent resource fails. This is a catch-all exception. Should not be thrown if one of the more descriptive exceptions is applicable.
    /// </summary>
    [Serializable()]
    public class OperationFailedException : EnvironmentalException
        {
        /// <summary>
        /// Catch-all failure. Prefer a more specific exception from this namespace when one fits.
        /// </summary>
        public OperationFailedException (string message) : base(message) { }
        public OperationFailedException (string message, Exception innerException)
            : base(message, innerException) { }
        public OperationFailedException () : base("OperationFailedException") { }
        /// <summary>
        /// Needed so the exception survives binary serialization across remoting or app-domain
        /// boundaries.
        /// </summary>
        protected OperationFailedException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext) { }
        }
    }
