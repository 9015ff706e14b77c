using System;
using Bentley.Logging;
using System.Resources;
using Bentley.Exceptions;
using System.Runtime.Serialization;

#pragma warning disable 1591

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// Thrown when an attempt to commit a change of a in-data-store relationship instance that points to an endpoint that
    /// does not exist (anymore) is detected.
    /// </summary>
    [Serializable()]
    public class RelationshipEndpointNotExistException : EnvironmentalException
        {
        /// <summary>
        /// With no argument, the type name becomes the message. It is raised when a relationship
        /// commit refers to an endpoint that is gone.
        /// </summary>
        public RelationshipEndpointNotExistException () : base("RelationshipEndpointNotExistException") { }

        public RelationshipEndpointNotExistException (string message) : base(message) { }
        public RelationshipEndpointNotExistException (string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Needed so the exception survives binary serialization across remoting or app-domain
        /// boundaries.
        /// </summary>
        protected RelationshipEndpointNotExistException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext) { }
        }
    }
