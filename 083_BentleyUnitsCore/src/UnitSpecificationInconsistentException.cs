/*
 * Declares a serializable subtype of MalformedUnitSpecificationException with the four usual
 * constructors, each passing straight to the base.
 */
using System;
using System.Runtime.Serialization;

namespace Bentley.Units.Core
    {
    /// <summary>
    /// A unit specification whose parts disagree; UnitSpecificationInconsistentExceptionPolicy can
    /// suppress it.
    /// </summary>
    [Serializable]
    public class UnitSpecificationInconsistentException : MalformedUnitSpecificationException
        {
        /// <summary>
        /// Leaves the message to the base class default.
        /// </summary>
        public UnitSpecificationInconsistentException()
            {
            }

        public UnitSpecificationInconsistentException(string message)
            : base(message)
            {
            }

        public UnitSpecificationInconsistentException(string message, Exception innerException)
            : base(message, innerException)
            {
            }

        /// <summary>
        /// Lets the [Serializable] type be rebuilt from serialized data; it adds no fields of its
        /// own to restore.
        /// </summary>
        protected UnitSpecificationInconsistentException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
            {
            }
        }
    }
