using System;
using Bentley.Logging;
using Bentley.Exceptions;

namespace Bentley.ECSystem.Session
    {
    /// <summary>
    /// Exception thrown when attempting to manipulate an invalid session.
    /// </summary>
    /// <seealso cref="ECSession.IsValid">ECSession.IsValid Property</seealso>
    [Serializable]
    public class InvalidSessionException : EnvironmentalException
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSessionException"/> class.
        /// </summary>
        public InvalidSessionException()
            : base("The current session has expired") { }
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSessionException"/> class.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public InvalidSessionException(string message)
            : base(message) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSessionException"/> class.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="innerException">
        /// The exception that is the cause of the current exception. If the <paramref name="innerException"/> 
        /// parameter is not null, the current exception is raised in a catch block 
        /// that handles the inner exception.
        /// </param>
        public InvalidSessionException(string message, Exception innerException)
            : base(message, innerException) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSessionException"/> class.
        /// </summary>
        /// <param name="innerException">
        /// The exception that is the cause of the current exception. If the <paramref name="innerException"/> 
        /// parameter is not null, the current exception is raised in a catch block 
        /// that handles the inner exception.
        /// </param>
        public InvalidSessionException(Exception innerException)
            : base("The current session has expired", innerException) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidSessionException"/> class.
        /// </summary>
        /// <param name="serializationInfo">
        /// The data needed to deserialize the object.
        /// </param>
        /// <param name="streamingContext">The source and destination of a given serialized stream.</param>
        protected InvalidSessionException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
        }
    }
