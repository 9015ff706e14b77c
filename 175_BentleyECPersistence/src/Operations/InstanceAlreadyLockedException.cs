using System;
using Bentley.Logging;
using System.Resources;
using Bentley.Exceptions;
using System.Runtime.Serialization;

#pragma warning disable 1591

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// An operation on a persistent resource has failed because the resource is already locked by a differrent person or entity.
    /// </summary>
    [Serializable()]
    public class InstanceAlreadyLockedException : UserFriendlyException
        {
        public InstanceAlreadyLockedException (string message) : base(message) { }
        public InstanceAlreadyLockedException (string message, Exception innerException) 
            : base(message, innerException) { }
        public InstanceAlreadyLockedException () : base("InstanceAlreadyLockedException") { }
        protected InstanceAlreadyLockedException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext) { }
        }
    }
