using System;

using System.IO;

using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// Accessor for the StreamBackedDescriptor for a connection.
    /// </summary>
    public class StreamBackedDescriptorAccessor : Bentley.Collections.NamedValueAccessor
            <StreamBackedDescriptor, StreamBackedDescriptor>
        { }

    /// <summary>
    /// Provides IDescribedByStream its Description/Descriptor.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("StreamBackedDescriptor: RelativePath={RelativePath}")]
    [Serializable]
    public class StreamBackedDescriptor
        {
        // Backing Store for Properties.
        private Stream m_stream;
        private string m_fileName;
        /// <summary>
        /// long.MinValue means no expected size is known. It is kept apart from 0, which is a valid
        /// size.
        /// </summary>
        private long m_size = long.MinValue;
        /// <summary>
        /// DateTime.MinValue means no update time was given.
        /// </summary>
        private DateTime m_lastUpdateTime = DateTime.MinValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="StreamBackedDescriptor"/> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public StreamBackedDescriptor(Stream stream)
            {
            if (null == stream)
                {
                throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("stream"));
                }
            // The stream is kept by reference and never disposed here. Its lifetime belongs to the
            // caller.
            m_stream = stream;
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="StreamBackedDescriptor"/> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="fileName">The file name.</param>
        /// <param name="expectedSize">The expected size.</param>
        /// <param name="lastUpdateTime">The last update time.</param>
        public StreamBackedDescriptor(Stream stream, string fileName, long expectedSize, DateTime lastUpdateTime)
            {
            if (null == stream)
                {
                throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("stream"));
                }
            m_stream = stream;
            m_fileName = fileName;
            // fileName may be null and expectedSize is stored unchecked. A negative size is
            // accepted.
            m_size = expectedSize; m_lastUpdateTime = lastUpdateTime;
            }

        /// <summary>
        /// A parameterless constructor used by Serialization only.
        /// </summary>
        internal StreamBackedDescriptor()
            {
            }

        /// <summary>
        /// Gets or sets the stream.
        /// </summary>
        /// <value>The stream.</value>
        public Stream Stream
            {
            get { return m_stream; }
            // Unlike the constructors, this setter accepts null.
            set { m_stream = value; }
            }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName
            {
            get { return m_fileName; }
            set { m_fileName = value; }
            }

        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        /// <value>The size.</value>
        public long ExpectedSize
            {
            get { return m_size; }
            set { m_size = value; }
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
    }
