using System;
using System.Linq;
using System.Runtime.Serialization;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// Exception thrown when a SchemaMap does not pass validation.
    /// </summary>
    [Serializable]
    public class MappingValidationException : ProgrammerException
    {
        /// <summary>
        /// Initializes an instance of a MappingValidationException.
        /// </summary>
        public MappingValidationException()
            : base()
        {
        }

        /// <summary>
        /// Initializes an instance of a MappingValidationException.
        /// </summary>
        public MappingValidationException(string failureMessage)
            : base(failureMessage)
        {
        }

        /// <summary>
        /// Initializes an instance of a MappingValidationException using the failureMessage and the inner exception.  The inner exception being the validation error.
        /// </summary>
        /// <param name="failureMessage">A message describing this specific failure.</param>
        /// <param name="innerException">The validation failure encountered.</param>
        public MappingValidationException(string failureMessage, Exception innerException)
            : base(failureMessage, innerException)
        {
        }

        /// <summary>
        /// Initializes an instance of a MappingValidationException generated from the specified serialization info and streaming context.
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="streamingContext"></param>
        protected MappingValidationException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
