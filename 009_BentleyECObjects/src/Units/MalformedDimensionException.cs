namespace Bentley.ECObjects.Units
    {
    using System;
    using System.Runtime.Serialization;

    using Bentley.Exceptions;

    /// <summary>
    /// A MalformedDimensionException is thrown if a dimension is determined not to be valid.
    /// </summary>
    [Serializable]
    public class MalformedDimensionException : ProgrammerException
        {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public MalformedDimensionException() : base() { }
        /// <summary>
        /// Initializes a new instance of MalformedDimensionException.
        /// </summary>
        /// <param name="message">Error message of this instance.</param>
        public MalformedDimensionException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of MalformedDimensionException.
        /// </summary>
        /// <param name="message">Sring containing format items.</param>
        /// <param name="args">args (normally Strings) to be substituted for the items in message.</param>
        public MalformedDimensionException(string message, params object[] args): base(message, args){}
        
        /// <summary>
        /// Initializes a new instance of MalformedDimensionException.
        /// </summary>
        /// <param name="message">Error message of this instance.</param>
        /// <param name="innerException">Exception that cuased this exception.</param>
        public MalformedDimensionException(string message, System.Exception innerException) :base (message, innerException){}

        /// <summary>
        /// Initializes a new instance of MalformedDimensionException.
        /// </summary>
        /// <param name="serializationInfo">Stores all the data needed to throw this exception.</param>
        /// <param name="streamingContext">Describes the source and destination of a given serialized stream.</param>
        protected MalformedDimensionException(SerializationInfo serializationInfo,
                                         StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
            {
            }
        }
    }
