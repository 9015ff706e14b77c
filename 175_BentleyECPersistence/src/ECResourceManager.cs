using System;
using System.Data.SqlClient;
using Bentley.ECSystem;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence.Query;
using System.Security.Cryptography;
using Bentley.Exceptions;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// A repository's hash support. Each subclass decides whether instances can be hashed and how
    /// the hash is produced.
    /// </summary>
    public abstract class ECResourceManager
        {
        public abstract bool IsHashable();
        public abstract string GetHash(IECInstance instance);
        }
    
    /// <summary>
    /// Exception type that indicates that hash values are not supported.
    /// </summary>
    [Serializable]
    public class HashNotSupportedException : ProgrammerException
        {
        /// <summary>
        /// constructor
        /// </summary>
        public HashNotSupportedException() : base() {}
        
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="message">String to serve as the message for the exception.</param>
        public HashNotSupportedException (string message)
        : base (message) {}

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="message">String to serve as the message for the exception.</param>
        /// <param name="innerException">Inner exception that caused this exception.</param>
        public HashNotSupportedException (string message, Exception innerException)
        : base (message, innerException) {}

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="serializationInfo">Serialization information about the exception</param>
        /// <param name="streamingContext">The context for the serialization</param>
        protected HashNotSupportedException (System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext) {}
        }
}
