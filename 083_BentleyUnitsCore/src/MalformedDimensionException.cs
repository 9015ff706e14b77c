/*
 * Exception for a dimension definition that breaks the library's rules. It adds no state, and each
 * constructor forwards its message, inner exception or serialization data unchanged to
 * ProgrammerException.
 */
using System;
using System.Runtime.Serialization;

using Bentley.Exceptions;

namespace Bentley.Units.Core
{
    [Serializable]
    public class MalformedDimensionException : ProgrammerException
    {
        public MalformedDimensionException() : base()
        {
        }

        public MalformedDimensionException(string message) : base(message)
        {
        }

        public MalformedDimensionException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Lets the serializable type be rebuilt from serialized data.
        /// </summary>
        protected MalformedDimensionException(SerializationInfo serializationInfo,
                                              StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
