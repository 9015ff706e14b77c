/*
 * Exception for a malformed unit definition. It has no fields of its own, and each constructor
 * passes its message, inner exception or serialization data straight to ProgrammerException.
 */
using System;
using System.Runtime.Serialization;

using Bentley.Exceptions;

namespace Bentley.Units.Core
{
    [Serializable]
    public class MalformedUnitException : ProgrammerException
    {
        public MalformedUnitException()
            : base()
        {
        }

        public MalformedUnitException(string message)
            : base(message)
        {
        }

        public MalformedUnitException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected MalformedUnitException(SerializationInfo serializationInfo,
                                         StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
