/*
 * Thrown by the KindOfQuantity constructor when a parent, a base or a dimension does not fit the
 * hierarchy rules. It adds no state and forwards its message, inner exception or serialization
 * data unchanged to ProgrammerException.
 */
using System;
using System.Runtime.Serialization;
using Bentley.Exceptions;

namespace Bentley.Units.Core
{
    [Serializable]
    public class MalformedKindOfQuantityException : ProgrammerException
    {
        public MalformedKindOfQuantityException()
            : base()
        {
        }

        public MalformedKindOfQuantityException(string message)
            : base(message)
        {
        }

        public MalformedKindOfQuantityException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected MalformedKindOfQuantityException(SerializationInfo serializationInfo,
                                                   StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
