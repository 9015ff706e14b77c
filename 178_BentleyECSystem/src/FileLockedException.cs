using System;
using System.Runtime.Serialization;
using Bentley.Exceptions;

namespace Bentley.ECSystem
{
    /// <summary>
    /// Exception that gets thrown when trying to access or lock a locked file.
    /// </summary>
    [Serializable]
    public class FileLockedException : EnvironmentalException
    {
        /// <summary>
        /// Initializes an instance of the <see cref="FileLockedException"/> class.
        /// </summary>
        public FileLockedException()
        { }

        /// <summary>
        /// Initializes an instance of the <see cref="FileLockedException"/> class.
        /// </summary>
        /// <param name="message"></param>
        public FileLockedException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initializes an instance of the <see cref="FileLockedException"/> class.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public FileLockedException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// Initializes an instance of the <see cref="FileLockedException"/> class.
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="streamingContext"></param>
        protected FileLockedException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        { }
    }
}
