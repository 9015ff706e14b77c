using System;
using System.Runtime.Serialization;

namespace Bentley.Exceptions
{
    /// <summary>
    /// This type of exception is used when the user does something that is not properly safeguarded, which results in us creating
    /// an invalid element.
    /// </summary>
    [Serializable]
    public class InvalidInputException : UserFriendlyException
    {
        /// <summary>
        /// Create a new InvalidInputException.
        /// </summary>
        public InvalidInputException() { }

        /// <summary>
        /// Create a new InvalidInputException with the specified message.
        /// </summary>
        public InvalidInputException(string message) : base(message) { }

        /// <summary>
        /// Create a new InvalidInputException with the specified message and inner exception.
        /// </summary>
        public InvalidInputException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Create a new InvalidInputException with the specified message and format arguments.
        /// </summary>
        public InvalidInputException(string message, params object[] args) : base(message, args) { }

        /// <summary>
        /// Create a new InvalidInputException from serialized data. For support of cross-process exceptions.
        /// </summary>
        protected InvalidInputException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext) { }
    }
}
