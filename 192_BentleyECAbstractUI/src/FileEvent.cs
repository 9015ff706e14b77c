/*
 * Defines the abstract base for file events. It holds a repository connection, an optional file
 * stream and name, and two flags that handlers can set. All five properties have setters, so any
 * holder of the event can change them after construction; Handled and Cancel start false.
 */
using System;
using System.Windows.Forms;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Query;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Query;


namespace Bentley.EC.AbstractUI
    {
    public abstract class FileEvent : ECEvent
        {
        private RepositoryConnection m_repositoryConnection;
        private bool m_handled;
        private bool m_cancel;
        /// <summary>
        /// Only a reference is held; nothing here opens or closes the stream.
        /// </summary>
        private System.IO.FileStream m_fileStream;
        /// <summary>
        /// The one-argument constructor leaves the name empty; the three-argument one replaces it
        /// with fileName, which may be null.
        /// </summary>
        private string m_fileName = String.Empty;

        /// <summary>
        /// No null check: a null connection is stored as is, unlike the AUIEvent subclasses, which
        /// read connection.Session.
        /// </summary>
        protected FileEvent(RepositoryConnection repositoryConnection)
            {
            m_repositoryConnection = repositoryConnection;
            }

        /// <summary>
        /// Chains to the one-argument constructor first, then overwrites the stream and name.
        /// </summary>
        protected FileEvent(RepositoryConnection repositoryConnection, System.IO.FileStream fileStream, String fileName)
            : this(repositoryConnection)
            {
            m_fileStream = fileStream;
            m_fileName = fileName;
            }

        public String FileName
            {
            get { return m_fileName; }
            set { m_fileName = value;}
            }

        public System.IO.FileStream FileStream
            {
            get { return m_fileStream; }
            set { m_fileStream = value; }
            }
        public RepositoryConnection RepositoryConnection
            {
            get { return m_repositoryConnection; }
            set { m_repositoryConnection = value; }
            }
        public bool Handled
            {
            get { return m_handled; }
            set { m_handled = value; }
            }

        public bool Cancel
            {
            get { return m_cancel; }
            set { m_cancel = value; }
            }
        }
    }
