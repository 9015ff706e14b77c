/*
 * Defines the exception thrown when a mapping fails validation. It derives from
 * ProgrammerException and adds no state of its own, and every constructor passes its arguments
 * straight to the base.
 */
using System;
using System.Runtime.Serialization;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// An exception that is thrown when a mapping cannot be validated.
    /// </summary>
    [Serializable]
    public class MappingValidationException : ProgrammerException
        {
        /// <summary>Constructor</summary>
        public MappingValidationException ()
            : base ()
            {
            }

        /// <summary>Constructor</summary>
        public MappingValidationException (string failureMessage)
            : base (failureMessage)
            {
            }

        /// <summary>Constructor</summary>
        public MappingValidationException (string failureMessage, Exception innerException)
            : base (failureMessage, innerException)
            {
            }

        /// <summary>
        /// Deserialization constructor for this [Serializable] exception; it restores only what the
        /// base class stored.
        /// </summary>
        protected MappingValidationException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base (serializationInfo, streamingContext)
            {
            }
        }
    }
