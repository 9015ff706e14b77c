using System.IO;
using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Base for file events.
    /// </summary>
    public abstract class FileEvent : ECEvent
        {
        /// <summary>
        /// Settable, so a handler can point the event at a different connection while it is being
        /// passed along.
        /// </summary>
        private RepositoryConnection m_repositoryConnection;

        /// <summary>
        /// If a method receives a file event with this flag set, this means
        /// that someone has already opened the requested file.  They will set this flag
        /// after its opened. It is your responsibility to check for it (at the beginning of the subscribed code)
        /// and not to process the event further if true
        /// </summary>
        private bool m_handled;

        /// <summary>
        /// Defaults to false; only a handler can set it, and this class never reads it.
        /// </summary>
        private bool m_cancel;

        /// <summary>
        /// Optional and null unless given; this class never opens, closes or disposes the stream.
        /// </summary>
        private FileStream m_fileStream;

        /// <summary>
        /// Starts as an empty string rather than null when the one-argument constructor is used,
        /// though the setter or the other constructor can still store null.
        /// </summary>
        private string m_fileName = string.Empty;

        /// <summary>
        /// Base constructor for the class.
        /// </summary>
        protected FileEvent (RepositoryConnection repositoryConnection)
            {
            // The connection is stored without a null check.
            m_repositoryConnection = repositoryConnection;
            }

        /// <summary>
        /// Base constructor for the class.
        /// </summary>
        protected FileEvent (RepositoryConnection repositoryConnection, FileStream fileStream, string fileName)
            : this(repositoryConnection)
            {
            m_fileStream = fileStream;
            m_fileName = fileName;
            }

        /// <summary>
        /// The name of the file
        /// If set this event will attempt to map to a specific file opened by a connection if there are multiple
        /// </summary>
        public string FileName
            {
            get
                {
                return m_fileName;
                }
            set
                {
                m_fileName = value;
                }
            }

        /// <summary>
        /// FileStream - not a required field.
        /// </summary>
        public FileStream FileStream
            {
            get
                {
                return m_fileStream;
                }
            set
                {
                m_fileStream = value;
                }
            }

        /// <summary>
        /// Gets or sets the repository connection associated with the event.
        /// </summary>
        public RepositoryConnection RepositoryConnection
            {
            get
                {
                return m_repositoryConnection;
                }
            set
                {
                m_repositoryConnection = value;
                }
            }

        /// <summary>
        /// Got to set to true before exiting subscribed code to indicate that the event has been processed
        /// </summary>
        public bool Handled
            {
            get
                {
                return m_handled;
                }
            set
                {
                // Nothing here stops later listeners from running; each subscriber has to check
                // Handled itself and return early.
                m_handled = value;
                }
            }

        /// <summary>
        /// Gets or sets a value indicating whether the file operation is cancelled.
        /// </summary>
        public bool Cancel
            {
            get
                {
                return m_cancel;
                }
            set
                {
                m_cancel = value;
                }
            }
        }
    }
