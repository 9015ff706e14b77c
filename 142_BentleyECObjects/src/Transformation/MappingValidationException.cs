using System;
using Bentley.Exceptions;
using System.Runtime.Serialization;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// Exception for issues found during mapping validation
    /// </summary>
    [Serializable]
    public partial class MappingValidationException : ProgrammerException
    {

        /// <summary>
        /// Constructor with failure message
        /// </summary>
        /// <param name="failureMessage">Message to display.</param>
        public MappingValidationException(string failureMessage)
            : base(failureMessage)
        {}

        /// <summary>
        /// Constructor with failure message and inner exception
        /// </summary>
        /// <param name="failureMessage"></param>
        /// <param name="innerException"></param>
        public MappingValidationException(string failureMessage, Exception innerException)
            : base(failureMessage, innerException)
        { }

        /// <summary>
        /// Constructor that supports serialization
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="streamingContext"></param>
        protected MappingValidationException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {}
    }
}
