/*
 * Serializable user-friendly exception signalling that the current user lacks privileges for a
 * requested operation; it adds no state to its base.
 */
using System;
using Bentley.Logging;
using System.Resources;
using Bentley.Exceptions;
using System.Runtime.Serialization;

#pragma warning disable 1591

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// Thrown when the current user has insufficient privileges to perform the requested operation.
    /// </summary>
    [Serializable()]
    public class InsufficientPrivilegesException : UserFriendlyException
        {
        /// <summary>
        /// Without a message, the type name is used as the message text.
        /// </summary>
        public InsufficientPrivilegesException () : base("InsufficientPrivilegesException") { }

        public InsufficientPrivilegesException (string message) : base(message) { }
        public InsufficientPrivilegesException (string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Deserialization constructor needed so the Serializable exception can be rebuilt from
        /// serialized data.
        /// </summary>
        protected InsufficientPrivilegesException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext) { }
        }
    }
