using System;
using System.Runtime.Serialization;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// This exception is raised when a transformation expression fails.
    /// </summary>
    [Serializable]
    public class TransformationExpressionFailureException : UserFriendlyException
        {
        /// <summary>
        /// Constructs an empty exception.
        /// </summary>
        public TransformationExpressionFailureException()
            { }

        /// <summary>
        /// Allows you to construct an exception with a user friendly message.
        /// </summary>
        /// <param name="message">A user friendly message describing the error.</param>
        public TransformationExpressionFailureException(string message) : base(message)
            { }

        /// <summary>
        /// Allows you to construct an exception with a user friendly message prefacing a chain of other
        /// exceptions that are generating the error.
        /// </summary>
        /// <param name="message">A user friendly message describing the error.</param>
        public TransformationExpressionFailureException(string message, Exception innerException)
            : base(message, innerException)
            { }

        /// <summary>
        /// Allows you to construct an exception containing the provided serialization information and streaming context.
        /// </summary>
        /// <param name="serializationInfo">The serialization information.</param>
        /// <param name="streamingContext">The serialization streaming context related to the serialization information.</param>
        protected TransformationExpressionFailureException(SerializationInfo serializationInfo, StreamingContext streamingContext) 
            : base(serializationInfo, streamingContext) { }
        }
    }
