using System;
using System.Collections.Generic;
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
    public class DgnRepositoryConnection : Bentley.DgnPlatformNET.DgnEC.DgnRepositoryConnection
        {
        /// <summary>
        /// This is the key under which the connection's ExtendedData caches schemas.
        /// ChangeRepositoryModel removes it so schemas are looked up again for the new model.
        /// </summary>
        const string SESSIONKEY_SCHEMA = "Bentley.EC.Persistence:schema";

        private DgnFileOwner m_fileOwner;
        private DgnModel m_model;
        private RepositoryConnection m_repositoryConnection;

        // The base constructor reads DgnFile and DgnModel (rights check, schema discovery) before this
        // constructor's body sets the fields: until then they are read from the constructing thread.
        private bool m_constructing = true;
        [ThreadStatic] private static DgnFileOwner s_constructingFileOwner;
        [ThreadStatic] private static DgnModel s_constructingModel;

        /// <summary>
        /// Internal to this assembly
        /// </summary>
        /// <param name="connection">RepositoryConnection object</param>
        /// <param name="file">DgnFileOwner object</param>
        /// <param name="model">DgnModel object</param>
        internal DgnRepositoryConnection (RepositoryConnection connection, DgnFileOwner file, DgnModel model)
            : base (Constructing (connection, file, model))
            {
            // No argument is checked. DgnFile copes with a null file owner, but
            // ChangeRepositoryModel dereferences the model.
            m_fileOwner = file;
            m_model = model;
            m_repositoryConnection = connection;
            m_constructing = false;
            s_constructingFileOwner = null;
            s_constructingModel = null;
            }

        static RepositoryConnection Constructing (RepositoryConnection connection, DgnFileOwner file, DgnModel model)
            {
            s_constructingFileOwner = file;
            s_constructingModel = model;
            return connection;
            }

        /// <summary>
        /// Internal use only.  Once set once, it should not be changed.
        /// </summary>
        internal new DgnHost DgnHost
            {
            get
                {
                return base.DgnHost;
                }
            set
                {
                base.DgnHost = value;
                }
            }

        /// <summary>
        /// Returns the DgnFile object for the connection
        /// </summary>
        public override DgnFile DgnFile
            {
            get
                {
                DgnFileOwner fileOwner = m_constructing ? s_constructingFileOwner : m_fileOwner;
                // The owned file takes precedence. Without one, the model's file is used, and null
                // is returned when neither is set.
                if (null != fileOwner)
                    return fileOwner.DgnFile;
                else if (null != DgnModel)
                    return DgnModel.GetDgnFile ();

                return null;
                }
            }

        /// <summary>
        /// Returns the DgnModel object for the connection
        /// </summary>
        public override DgnModel DgnModel
            {
            get
                {
                return m_constructing ? s_constructingModel : m_model;
                }
            }

        /// <summary>
        /// Returns the underlying ECSystem RepositoryConnection object
        /// </summary>
        public override RepositoryConnection Connection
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
        public new void Dispose ()
            {
            Dispose (true);
            GC.SuppressFinalize (this);
            }

        /// <summary>
        /// Disposes unmanaged objects
        /// </summary>
        /// <param name="disposing">Whether or not to dispose unmanaged objects</param>
        protected override void Dispose (bool disposing)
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
        /// Fills the file's dictionary model; Open has loaded the connection's model with its sections.
        /// </summary>
        public override bool LoadModels ()
            {
            return ModelLoadOption.Explicit == ConnectionOptions.LoadModels || null == DgnFile || StatusInt.Success == DgnFile.FillDictionaryModel ();
            }

        /// <summary>
        /// The scope of the connection's model within its file; Unknown searches every host type.
        /// </summary>
        public override FindInstancesScope GetScope (DgnECHostType hostType)
            {
            FindInstancesScopeOption option = SetupFindInstancesScopeOption (DgnECHostType.Unknown == hostType ? DgnECHostType.All : hostType);
            option.HasQualifiedPepBasedId = ConnectionOptions.QualifiedPepBasedInstanceIds;
            return FindInstancesScope.CreateModelSpecificFileScope (DgnModel, DgnFile, option);
            }

        /// <summary>
        /// The schemas of the connection's model, and of its attachments as the connection options say.
        /// </summary>
        public override IEnumerable<string> DiscoverSchemas ()
            {
            return DgnECManager.Manager.DiscoverSchemasForModel (DgnModel, ConnectionOptions.ReferenceModelScope, SearchExternalSchemas);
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
