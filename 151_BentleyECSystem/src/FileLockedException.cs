namespace Bentley.ECSystem
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Bentley.Exceptions;

    /// <summary>
    /// Locked file error exception.
    /// </summary>
    [SuppressMessage ("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification="SuppressMessageAttribute.Justification is useless.")]
    [Serializable]
    public class FileLockedException : EnvironmentalException
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileLockedException"/> class.
        /// </summary>
        public FileLockedException()
            {}


        /// <summary>
        /// Initializes a new instance of the <see cref="FileLockedException"/> class.
        /// </summary>
        public FileLockedException (string message) : base (message)
            {
            }


        /// <summary>
        /// Initializes a new instance of the <see cref="FileLockedException"/> class.
        /// </summary>
        public FileLockedException (string message, Exception innerException) : base (message, innerException)
            {
            }


        /// <summary>
        /// Initializes a new instance of the <see cref="FileLockedException"/> class.
        /// </summary>
        protected FileLockedException (SerializationInfo serializationInfo, StreamingContext streamingContext) : base (serializationInfo, streamingContext)
            {
            }
        }
    }
