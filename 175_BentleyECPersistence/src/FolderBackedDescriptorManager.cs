using System;

using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Persistence
    {
    // We have some spare singleton accessor code for FolderBackedDescriptor for backwards compatibility.
    public class FolderBackedDescriptorAccessor : Bentley.Collections.NamedValueAccessor
            <FolderBackedDescriptor, FolderBackedDescriptor>
        { }

    /// <summary>
    /// This descriptor holds only a path. It carries no plug-in id or update time, unlike
    /// FileBackedDescriptor.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("FolderBackedDescriptor: RelativePath={RelativePath}")]
    [Serializable]
    public class FolderBackedDescriptor
        {
        // Backing Store for Properties.
        private string m_relativePath;

        /// <summary>
        /// A parameterless constructor used by Serialization only.
        /// </summary>
        internal FolderBackedDescriptor()
            {
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:FolderBackedDescriptor"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        public FolderBackedDescriptor(string path)
            {
            if (null == path)
                {
                // Only null is rejected. An empty path is kept as given.
                throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("path"));
                }
            m_relativePath = path;
            }

        /// <summary>
        /// Gets or sets the path.
        /// Implemented as a backing store on a connection.
        /// </summary>
        /// <value>The path.</value>
        public string RelativePath
            {
            get { return m_relativePath; }
            // Unlike the constructor, this setter accepts null.
            set { m_relativePath = value; }
            }
        }

    /// <summary>
    /// The serialization constructor must stay protected with this exact signature so the exception
    /// can be rebuilt when deserialized.
    /// </summary>
    [Serializable]
    public class FolderBackedDescriptorMissingException : Exceptions.ProgrammerException
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="FolderBackedDescriptorMissingException"/> class.
        /// </summary>
        public FolderBackedDescriptorMissingException()
            : base("FolderBackedDescriptorMissingException")
            {
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderBackedDescriptorMissingException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message.</param>
        public FolderBackedDescriptorMissingException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderBackedDescriptorMissingException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public FolderBackedDescriptorMissingException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:FolderBackedDescriptorMissingException"/> class with serialized data.
        /// </summary>
        /// <param name="serializationInfo">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="streamingContext">The <see cref="T:System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
        /// <exception cref="T:System.Runtime.Serialization.SerializationException">The class name is null or <see cref="P:System.Exception.HResult"/> is zero (0).</exception>
        /// <exception cref="T:System.ArgumentNullException">The info parameter is null. </exception>
        protected FolderBackedDescriptorMissingException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext)
            {
            }
        }
    }
