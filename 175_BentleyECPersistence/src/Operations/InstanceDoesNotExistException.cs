using System;
using Bentley.Logging;
using System.Resources;
using Bentley.Exceptions;
using System.Runtime.Serialization;

#pragma warning disable 1591

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// Thrown when an attempt to delete or modify in-data-store instance that does not exist (anymore) is detected.
    /// </summary>
    [Serializable()]
    public class InstanceDoesNotExistException : EnvironmentalException
        {
        /// <summary>
        /// With no argument, the type name becomes the message. It is an EnvironmentalException
        /// because the instance may have been removed by someone else after it was read.
        /// </summary>
        public InstanceDoesNotExistException () : base("InstanceDoesNotExistException") { }

        public InstanceDoesNotExistException (string message) : base(message) { }
        public InstanceDoesNotExistException (string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Needed so the exception survives binary serialization across remoting or app-domain
        /// boundaries.
        /// </summary>
        protected InstanceDoesNotExistException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext) { }
        }
    }
