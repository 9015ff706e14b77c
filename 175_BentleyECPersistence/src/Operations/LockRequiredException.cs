using System;
using Bentley.Logging;
using System.Resources;
using Bentley.Exceptions;
using System.Runtime.Serialization;

#pragma warning disable 1591

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// Thrown when an attempt to perform an operation against instances without a lock is detected when the backing 
    /// data store requires locks to be acquired before certain operations can be performed.
    /// </summary>
    [Serializable()]
    public class LockRequiredException : EnvironmentalException
        {
        public LockRequiredException (string message) : base(message) { }
        public LockRequiredException (string message, Exception innerException) 
            : base(message, innerException) { }
        /// <summary>
        /// With no argument, the type name becomes the message. Obtaining a lock first, for example
        /// with ObtainLockOperation, avoids this error.
        /// </summary>
        public LockRequiredException () : base("LockRequiredException") { }

        /// <summary>
        /// Needed so the exception survives binary serialization across remoting or app-domain
        /// boundaries.
        /// </summary>
        protected LockRequiredException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext) { }
        }
    }
