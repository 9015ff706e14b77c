namespace Bentley.ECObjects.Units
    {
    using System;
    using System.Runtime.Serialization;

    using Bentley.Exceptions;

    /// <summary>
    /// A MalformedKindOfQuantityException is thrown if a kind of quantity is determined not to be valid.
    /// </summary>
    [Serializable]
    public class MalformedKindOfQuantityException : ProgrammerException
        {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public MalformedKindOfQuantityException() : base() { }
        /// <summary>
        /// Initializes a new instance of MalformedKindOfQuantityException.
        /// </summary>
        /// <param name="message">Error message of this instance.</param>
        public MalformedKindOfQuantityException(string message) : base(message) { }
        /// <summary>
        /// Initializes a new instance of MalformedKindOfQuantityException.
        /// </summary>
        /// <param name="message">Error message of this instance.</param>
        /// <param name="innerException">Exception that cuased this exception.</param>
        public MalformedKindOfQuantityException(string message, System.Exception innerException) :base (message, innerException){}

        /// <summary>
        /// Initializes a new instance of MalformedKindOfQuantityException.
        /// </summary>
        /// <param name="serializationInfo">Stores all the data needed to throw this exception.</param>
        /// <param name="streamingContext">Describes the source and destination of a given serialized stream.</param>
        protected MalformedKindOfQuantityException(SerializationInfo serializationInfo,
                                         StreamingContext streamingContext)
            : base (serializationInfo, streamingContext)
            {
            }
        }
    }
