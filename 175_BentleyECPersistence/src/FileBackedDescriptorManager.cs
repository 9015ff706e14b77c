using System;

using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Bentley.ECSystem.Repository;

namespace Bentley.EC.Persistence
    {
    // We have some spare singleton accessor code for FileBackedDescriptor for backwards compatibility.
    public class FileBackedDescriptorAccessor : Bentley.Collections.NamedValueAccessor
            <FileBackedDescriptor, FileBackedDescriptor>
        { }

    /// <summary>
    /// The serializable form has only a path-only constructor and a parameterless one, so PluginID
    /// may be null and LastUpdateTime may hold its default.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("FileBackedDescriptor: RelativePath={RelativePath}")]
    [Serializable]
    public class FileBackedDescriptor
        {
        // Backing Store for Properties.
        private string m_pluginId;
        private string m_relativePath;
        /// <summary>
        /// DateTime.MinValue means no update time was given.
        /// </summary>
        private DateTime m_lastUpdateTime = DateTime.MinValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:FileBackedDescriptor"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        public FileBackedDescriptor(string path)
            {
            if (null == path)
                {
                // Only null is rejected. An empty path is accepted as is.
                throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("path"));
                }
            m_relativePath = path;
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:FileBackedDescriptor"/> class.
        /// </summary>
        /// <param name="pluginID">The plugin ID.</param>
        /// <param name="path">The path.</param>
        /// <param name="lastUpdateTime">The last update time.</param>
        public FileBackedDescriptor(string pluginID, string path, DateTime lastUpdateTime)
            {
            // The path is checked before the plug-in id, so when both are null the exception names
            // "path".
            if (null == path)
                {
                throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("path"));
                }
            if (null == pluginID)
                {
                throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("pluginID"));
                }
            m_pluginId = pluginID;
            m_relativePath = path;
            m_lastUpdateTime = lastUpdateTime;
            }

        /// <summary>
        /// A parameterless constructor used by Serialization only.
        /// </summary>
        internal FileBackedDescriptor()
            {
            }

        /// <summary>
        /// Gets or sets the plug-in id.
        /// </summary>
        /// <value>The plug-in id.</value>
        public string PluginID
            {
            get { return m_pluginId; }
            // The setters skip the constructor's null checks, so a null can be assigned after
            // construction.
            set { m_pluginId = value; }
            }

        /// <summary>
        /// Gets or sets the path.
        /// Implemented as a backing store on a connection.
        /// </summary>
        /// <value>The path.</value>
        public string RelativePath
            {
            get { return m_relativePath; }
            set { m_relativePath = value; }
            }

        /// <summary>
        /// Gets or sets the last update time.
        /// </summary>
        /// <value>The last update time.</value>
        public DateTime LastUpdateTime
            {
            get { return m_lastUpdateTime; }
            set { m_lastUpdateTime = value; }
            }
        }

    /// <summary>
    /// Raised as a ProgrammerException, so a missing descriptor is treated as a calling-code error
    /// rather than a runtime condition.
    /// </summary>
    [Serializable]
    public class FileBackedDescriptorMissingException : Exceptions.ProgrammerException
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileBackedDescriptorMissingException"/> class.
        /// </summary>
        public FileBackedDescriptorMissingException()
            : base("FileBackedDescriptorMissingException")
            {
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileBackedDescriptorMissingException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message.</param>
        public FileBackedDescriptorMissingException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileBackedDescriptorMissingException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public FileBackedDescriptorMissingException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:FileBackedDescriptorMissingException"/> class with serialized data.
        /// </summary>
        /// <param name="serializationInfo">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="streamingContext">The <see cref="T:System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
        /// <exception cref="T:System.Runtime.Serialization.SerializationException">The class name is null or <see cref="P:System.Exception.HResult"/> is zero (0).</exception>
        /// <exception cref="T:System.ArgumentNullException">The info parameter is null. </exception>
        protected FileBackedDescriptorMissingException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext)
            {
            }
        }
    }
