using System;
using System.Runtime.Serialization;
using Bentley.Exceptions;

namespace Bentley.ECSystem.Session
{
    /// <summary>
    /// This exception is thrown when an attempt to access a session which has expired is made.
    /// </summary>
    [Serializable]
    public class InvalidSessionException : EnvironmentalException
    {
        /// <summary>
        /// Initializes a new instance of the InvalidSessionException class.
        /// </summary>
        public InvalidSessionException()
            : base("The current session has expired")
        { }

        /// <summary>
        /// Initializes a new instance of the InvalidSessionException class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public InvalidSessionException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the InvalidSessionException class with a specified error 
        /// message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public InvalidSessionException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// Initializes a new instance of the InvalidSessionException class with a reference to the
        /// inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public InvalidSessionException(Exception innerException)
            : base("The current session has expired", innerException)
        { }


        /// <summary>
        /// Initializes a new instance of the InvalidSessionException class with serialized data.
        /// </summary>
        /// <param name="serializationInfo">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="streamingContext">The StreamingContext that contains contextual information about the source or destination.</param>
        protected InvalidSessionException(
          SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext) { }
    }
}
