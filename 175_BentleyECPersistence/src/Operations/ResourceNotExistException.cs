using System;
using Bentley.Logging;
using System.Resources;
using Bentley.Exceptions;
using System.Runtime.Serialization;

#pragma warning disable 1591

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// Thrown when a program attempts to perform an operation against a persistent resource that
    /// does not exist (anymore).
    /// </summary>
    /// <remarks>[For application developers] When you catch this exception and the current 
    /// transaction is still active, you must abort it, by calling PersistenceTransaction.Abort.
    /// </remarks>
    [Serializable()]
    public class ResourceNotExistException : EnvironmentalException
        {
        public ResourceNotExistException (string message) : base(message) { }
        public ResourceNotExistException (string message, Exception innerException) 
            : base(message, innerException) { }
        /// <summary>
        /// With no argument, the type name becomes the message. As the remarks say, a catching
        /// caller must abort any active transaction.
        /// </summary>
        public ResourceNotExistException () : base("ResourceNotExistException") { }

        /// <summary>
        /// Needed so the exception survives binary serialization across remoting or app-domain
        /// boundaries.
        /// </summary>
        protected ResourceNotExistException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext) { }
        }
    }
