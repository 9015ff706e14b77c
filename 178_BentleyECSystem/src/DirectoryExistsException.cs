using System;
using System.Globalization;
using System.Runtime.Serialization;
using Bentley.Exceptions;

namespace Bentley.ECSystem
{
    /// <summary>
    /// This exception is thrown when an attempt is made to create a repository at a location
    /// where a directory already exists.
    /// </summary>
    [Serializable]
    public class DirectoryExistsException : EnvironmentalException
    {
        /// <summary>
        /// Initializes an instance of the <see cref="DirectoryExistsException"/> class.
        /// </summary>
        public DirectoryExistsException()
        {
        }

        /// <summary>
        /// Initializes an instance of the <see cref="DirectoryExistsException"/> class.
        /// </summary>
        /// <param name="directory"></param>
        public DirectoryExistsException(string directory)
            : base(string.Format(CultureInfo.InvariantCulture, "Directory {0} already exists.", directory))
        {
        }

        /// <summary>
        /// Initializes an instance of the <see cref="DirectoryExistsException"/> class.
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="innerException"></param>
        public DirectoryExistsException(string directory, Exception innerException)
            : base(string.Format(CultureInfo.InvariantCulture, "Directory {0} already exists.", directory), innerException)
        {
        }

        /// <summary>
        /// Initializes an instance of the <see cref="DirectoryExistsException"/> class.
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="streamingContext"></param>
        protected DirectoryExistsException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
