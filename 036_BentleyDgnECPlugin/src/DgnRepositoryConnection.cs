using System;
using Bentley.Collections;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.EC.Persistence;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

namespace Bentley.DgnECPlugin
    {
    /// <summary>
    /// Value accessor to an opaque class used to hold mapping meta information about a connection.  This object will
    /// expire as soon as, or at least very shortly after, Close() is called on the RepositoryConnection object.
    /// </summary>
    public class DgnRepositoryConnection : IDisposable
        {
        /// <summary>
        /// This is the key under which the connection's ExtendedData caches schemas.
        /// ChangeRepositoryModel removes it so schemas are looked up again for the new model.
        /// </summary>
        const string SESSIONKEY_SCHEMA = "Bentley.EC.Persistence:schema";

        private DgnFileOwner m_fileOwner;
        private DgnModel m_model;
        private RepositoryConnection m_repositoryConnection;

        private DgnHost m_dgnHost;

        /// <summary>
        /// Internal to this assembly
        /// </summary>
        /// <param name="connection">RepositoryConnection object</param>
        /// <param name="file">DgnFileOwner object</param>
        /// <param name="model">DgnModel object</param>
        internal DgnRepositoryConnection (RepositoryConnection connection, DgnFileOwner file, DgnModel model)
            {
            // No argument is checked. DgnFile copes with a null file owner, but
            // ChangeRepositoryModel dereferences the model.
            m_fileOwner = file;
            m_model = model;
            m_repositoryConnection = connection;
            }

        /// <summary>
        /// Internal use only.  Once set once, it should not be changed.
        /// </summary>
        internal DgnHost DgnHost
            {
            get
                {
                return m_dgnHost;
                }
            set
                {
                m_dgnHost = value;
                }
            }

        /// <summary>
        /// Returns the DgnFile object for the connection
        /// </summary>
        public DgnFile DgnFile
            {
            get
                {
                // The owned file takes precedence. Without one, the model's file is used, and null
                // is returned when neither is set.
                if (null != m_fileOwner)
                    return m_fileOwner.DgnFile;
                else if (null != m_model)
                    return m_model.GetDgnFile ();

                return null;
                }
            }

        /// <summary>
        /// Returns the DgnModel object for the connection
        /// </summary>
        public DgnModel DgnModel
            {
            get
                {
                return m_model;
                }
            }

        /// <summary>
        /// Returns the underlying ECSystem RepositoryConnection object
        /// </summary>
        public RepositoryConnection Connection
            {
            get
                {
                return m_repositoryConnection;
                }
            }

        /// <summary>
        /// Finalizer
        /// </summary>
        ~DgnRepositoryConnection ()
            {
            Dispose (false);
            }

        /// <summary>
        /// Disposes unmanaged resources held by this object
        /// </summary>
        public void Dispose ()
            {
            Dispose (true);
            GC.SuppressFinalize (this);
            }

        /// <summary>
        /// Disposes unmanaged objects
        /// </summary>
        /// <param name="disposing">Whether or not to dispose unmanaged objects</param>
        protected virtual void Dispose (bool disposing)
            {
            // Only the file owner is released here, and only on an explicit Dispose; the finalizer
            // path releases nothing. Nulling the field makes a second Dispose a no-op.
            if (disposing)
                {
                if (null != m_fileOwner)
                    {
                    m_fileOwner.Dispose ();
                    m_fileOwner = null;
                    }
                }
            }

        /// <summary>
        /// Changes the model for a repository connection.  This connection's model must match the existing model's DgnFile.
        /// </summary>
        /// <param name="model">New model to switch to.  Does nothing if this model's file is not the connections file</param>
        /// <returns>True if we switched to the new model, false if not.</returns>
        public bool ChangeRepositoryModel (DgnModel model)
            {
            // They do not share the same file, there is nothing we can do.
            if ((object)model.GetDgnFile () != (object)m_model.GetDgnFile ())
                {
                // The object casts make this a reference comparison. A model from another file
                // returns false with no cache removal and no events. A null model throws on the
                // call above.
                return false;
                }

            // remove the schemas from the session, because we may have different schemas for a different model
            m_repositoryConnection.ExtendedData.Remove (SESSIONKEY_SCHEMA);

            // pre event
            RefreshConnectionPreEvent refreshPreEvent = new RefreshConnectionPreEvent (m_repositoryConnection);
            // Listeners of the pre event still see the old model. The post event fires only after
            // the swap.
            refreshPreEvent.Trigger (false);

            m_model = model;

            // post event
            RefreshConnectionPostEvent refreshPostEvent = new RefreshConnectionPostEvent (m_repositoryConnection);
            refreshPostEvent.Trigger (false);
            return true;
            }
        }    
    }
