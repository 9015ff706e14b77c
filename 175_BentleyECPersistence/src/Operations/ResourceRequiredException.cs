using System;
using Bentley.Logging;
using System.Resources;
using Bentley.Exceptions;
using System.Runtime.Serialization;

#pragma warning disable 1591

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// Thrown when an attempt to perform an operation that is valid only in the context of a 
    /// valid persistence resource against instances fails due to not accompanying that operation
    /// with such a context resource.
    /// </summary>
    [Serializable()]
    public class ResourceRequiredException : EnvironmentalException
        {
        public ResourceRequiredException (string message) : base(message) { }
        public ResourceRequiredException (string message, Exception innerException)
            : base(message, innerException) { }
        /// <summary>
        /// With no argument, the type name becomes the message. It is raised when the operation
        /// arrived without the context resource it requires.
        /// </summary>
        public ResourceRequiredException () : base("ResourceRequiredException") { }

        /// <summary>
        /// Needed so the exception survives binary serialization across remoting or app-domain
        /// boundaries.
        /// </summary>
        protected ResourceRequiredException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext) { }
        }
    }
