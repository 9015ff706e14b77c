using System;
using System.Runtime.Serialization;

using Bentley.Exceptions;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// Represents an exception thrown when there is a problem retrieving
    /// the standard classes information from a repository.
    /// </summary>
    [Serializable]
    public class RepositoryStandardClassesException : EnvironmentalException
        {
        /// <summary>
        /// Constructs an instance of RepositoryStandardClassesException.
        /// </summary>
        public RepositoryStandardClassesException ()
            { }

        /// <summary>
        /// Constructs an instance of RepositoryStandardClassesException.
        /// </summary>
        /// <param name="message">A message describing the exception.</param>
        public RepositoryStandardClassesException (String message)
            : base(message)
            { }

        /// <summary>
        /// Constructs an instance of RepositoryStandardClassesException.
        /// </summary>
        /// <param name="message">A message describing the exception.</param>
        /// <param name="innerException">The exception that caused this exception.</param>
        public RepositoryStandardClassesException (String message, Exception innerException)
            : base(message, innerException)
            { }

        /// <summary>
        /// Constructs an instance of RepositoryStandardClassesException.
        /// </summary>
        /// <param name="serializationInfo">Serialization information.</param>
        /// <param name="streamingContext">Context for serializing and deserializing.</param>
        protected RepositoryStandardClassesException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
            { }
        }
    }
