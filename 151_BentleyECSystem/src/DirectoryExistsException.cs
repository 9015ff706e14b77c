namespace Bentley.ECSystem
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Globalization;

    using Bentley.Exceptions;

    /// <summary>
    /// Represents that an attempt was made to create a directory when it already exists.
    /// </summary>
    [SuppressMessage ("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification="SuppressMessageAttribute.Justification is useless.")]
    [Serializable]
    public class DirectoryExistsException : EnvironmentalException
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryExistsException"/> class.
        /// </summary>
        public DirectoryExistsException()
            {}


        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryExistsException"/> class.
        /// </summary>
        /// <param name="directory">The directory that already exists.</param>
        public DirectoryExistsException (string directory) : base (String.Format(CultureInfo.InvariantCulture, "Directory {0} already exists.", directory))
            {
            }


        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryExistsException"/> class.
        /// </summary>
        /// <param name="directory">The directory that already exists.</param>
        /// <param name="innerException">
        /// The exception that is the cause of the current exception. If the <paramref name="innerException"/> 
        /// parameter is not null, the current exception is raised in a catch block 
        /// that handles the inner exception.
        /// </param>
        public DirectoryExistsException (string directory, Exception innerException) : base (String.Format(CultureInfo.InvariantCulture, "Directory {0} already exists.", directory), innerException)
            {
            }


        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryExistsException"/> class.
        /// </summary>
        protected DirectoryExistsException (SerializationInfo serializationInfo, StreamingContext streamingContext) : base (serializationInfo, streamingContext)
            {
            }
        }
    }
