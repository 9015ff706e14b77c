using System.Runtime.InteropServices;
using Bentley.ECSystem.Repository;
using Bentley.Collections;
using System.Collections.Generic;
using Bentley.ECSystem.Extensibility;
using System;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>
    /// This abstract class can be used to search for ECInstances stored in a DgnFile, DgnModel, or Viewport
    /// and to connect such DgnPlatformNET properties to native RepositoryProperty types.
    /// </summary>
    /// <remarks>
    /// This allows the following sorts of use-cases:
    /// <para>
    /// - One can connect the "DgnECHostType.File" properties for a DgnFile to RepositoryProperties.  The client would call 
    /// <c>RepositoryProperty.Connect(DgnFileRepositoryConnection.Manager.CreateConnection(connectionOptions, file))</c>.
    /// </para>
    /// <para>
    /// - One can search a tree of DgnModelRefs for properties.
    /// </para>
    /// <para>
    /// - One can "scan" one model in a file for properties, e.g. to find the units attached to the design models in a file.
    /// </para>
    /// <para>
    /// It's designed this way because there is often extra work needed to get the FindInstancesScope that
    /// instances are to be searched in. In many cases, you just need a scope to find the right set of ECRelationshipInstances
    /// in one particular file model or the dictionary model.  This class is abstract and requires clients to implement
    /// the GetScope method to support such scenarios. 
    /// </para>
    /// </remarks>
    public abstract class DgnRepositoryConnection : IDisposable
        {
        /// <summary>
        /// Session key under which a connection caches its schema; ChangeRepositoryModel removes it
        /// to force a reload.
        /// </summary>
        internal static string SESSIONKEY_SCHEMA = "Bentley.EC.Persistence:schema";

        #region private member variables
        private RepositoryConnection m_repositoryConnection;
        private DgnECConnectionOptions m_options;
        private DgnHost m_dgnHost;
        #endregion

        #region protected methods

        /// <summary>Subclasses must implement this. It should load all models needed to properly search for connection properties.</summary>
        /// <remarks>If load option is Explicit, nothing should be done.  Otherwise, the minimum is the dictionary model and maybe one design model
        /// and all referenced attachments.  But if the instances are expected in a certain model, that model needs to be loaded including attachments.</remarks>
        [return: MarshalAs (UnmanagedType.U1)]
        public abstract bool LoadModels ();

        /// <summary>
        /// Tests for appropriate security flags.
        /// </summary>
        /// <remarks>
        /// This default method ensures that there is a DgnFile and that it has the Export right.
        /// </remarks>
        /// <returns></returns>
        [return: MarshalAs (UnmanagedType.U1)]
        protected virtual bool HasExportRights () 
            {
            DgnFile dgnFile = DgnFile;

            if (null == dgnFile)
                return false;

            return dgnFile.HasDigitalRight(DigitalRight.Export);
            }

        /// <summary>
        /// Subclasses must implement this to provide a proper scope for searching.
        /// </summary>
        /// <param name="hostType">This can be passed to the scope's DgnECHostType member</param>
        /// <returns></returns>
        public abstract FindInstancesScope GetScope(DgnECHostType hostType);

        /// <summary>
        /// Creates the scope option for the host type, set up from the connection options.
        /// </summary>
        /// <param name="hostType">The host type to search.</param>
        /// <returns>The scope option.</returns>
        protected FindInstancesScopeOption SetupFindInstancesScopeOption (DgnECHostType hostType)
            {
            FindInstancesScopeOption option = new FindInstancesScopeOption (hostType);
            // Attachments are searched unless the reference scope is None.
            option.SearchAttachments = (ReferencedModelScopeOption.None != ConnectionOptions.ReferenceModelScope);

            if (ReferencedModelScopeOption.DirectOnly == ConnectionOptions.ReferenceModelScope)
                {
                ReachableModelRefOptions reachableOptions = new ReachableModelRefOptions ();
                // DirectOnly restricts the search to first-level attachments.
                reachableOptions.ExcludeNestedAttachments ();
                option.ReachableModelOptions = reachableOptions;
                }

            option.SearchPublicChildren = ConnectionOptions.SearchPublicChildren;
            return option;
            }

        /// <summary>Subclasses must implement this.</summary>
        /// <returns>null: no DgnFile associated with this connection. 
        /// Any DgnFile corresponding to an unload model may return DgnFileStatus.NotLoaded
        /// </returns>
        public abstract DgnFile DgnFile { get; }

        /// <summary>
        /// Subclasses implement this
        /// </summary>
        /// <returns>If not a model-spicific connection, return null and scope is index-based.  Otherwise return the model.</returns>
        public abstract DgnModel DgnModel { get; }

        /// <summary>Subclasses must implement this.</summary>
        /// <remarks>
        /// This method is used when searching the scope of a model that is newly-attached by reference
        /// so we get get schemas that we don't normally have stamped on the originating model.
        /// </remarks>
        /// <returns>The set of candidate schemas that we might be searching in. May be empty.</returns>
        public abstract IEnumerable<string> DiscoverSchemas ();

        /// <summary>
        /// Sets up per-model Repository within the DgnFile
        /// </summary>
        /// <remarks>This method should be shortly after the m_repositoryConnection member is first set.</remarks>
        void SetupRepoConnection ()
            {
            // The wrapper is registered on the repository connection before rights are checked, so
            // accessors can find it from the connection.
            NamedValueAccessor<DgnRepositoryConnectionAccessor,DgnRepositoryConnection>.SetIn(m_repositoryConnection, this);

            // Without export rights, the connection is tagged as rights-protected through its
            // extended data.
            if (!HasExportRights ())
                {
                RightsProtectedRepositoryConnectionAccessor ecRepositoryConnectionAccessor = new RightsProtectedRepositoryConnectionAccessor(false);
                NamedValueAccessor<RightsProtectedRepositoryConnectionAccessor, RightsProtectedRepositoryConnectionAccessor>.SetIn(m_repositoryConnection.ExtendedDataValueSetter, ecRepositoryConnectionAccessor);
                }
            // Add connection to DgnFile multiple models can have a repository connection
            DgnFile dgnFile = DgnFile;
            if (null != dgnFile)
                {
                IList<RepositoryConnection> repositoryConnections;
                // The per-file list is shared by every connection on the file, created on first
                // use and kept free of duplicates.
                repositoryConnections = dgnFile.FindApplicationData(DgnECManager.RepositoryConnectionKey) as IList<RepositoryConnection>;
                if (null == repositoryConnections)
                    {
                    repositoryConnections = new List<RepositoryConnection>();
                    dgnFile.SetApplicationData(DgnECManager.RepositoryConnectionKey, repositoryConnections);
                    }
                if (!repositoryConnections.Contains(m_repositoryConnection))
                    repositoryConnections.Add(m_repositoryConnection);
                }
            }
        /// <summary>
        /// Changes the RepositoryConnection to a different DgnModel.
        /// </summary>
        /// <remarks>This is not public since it is potentially unsafe. Each class must implement a safe protected version.</remarks>
        /// <param name="oldModelRef"></param>
        /// <param name="connection"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        [return: MarshalAs (UnmanagedType.U1)]
        internal static bool ChangeRepositoryModel (ref DgnModel oldModelRef, RepositoryConnection connection, DgnModel model)
            {
            DgnModel oldModel = oldModelRef;
            // This guard throws if model is null while an old model is set.
            if (null != oldModel && model.GetDgnFile() != oldModel.GetDgnFile())
                {
                // Cannot change to a different DgnFile since the whole remap thing is too complicated.
                return false;
                }
            if (null != connection)
                {
                // Clear out the schema associated with this repository connection - ensures that any EC2 DgnFile.SchemaChanged event gets broadcast.
                connection.ExtendedData.Remove(SESSIONKEY_SCHEMA);
                // broadcast pre refresh event first since it may be detected only once.
                new Bentley.ECSystem.Repository.RefreshConnectionPreEvent(connection).Trigger (false, EventHookManager.TriggerEventFlags.IgnoreReturnCode);
                }

            // The model changes only after the pre event and before the post event.
            oldModelRef = model;
            if (null != connection)
                {
                // broadcast post-refresh event 
                new Bentley.ECSystem.Repository.RefreshConnectionPostEvent(connection).Trigger (false, EventHookManager.TriggerEventFlags.IgnoreReturnCode);
                }
            return true;
            }
        #endregion
        /// <summary>
        /// Constructor for arbitrarily named DgnFileRepositoryConnection
        /// </summary>
        /// <param name="connectionOptions"></param>
        public DgnRepositoryConnection (DgnECConnectionOptions connectionOptions)
            {
            m_repositoryConnection = null;
            m_options = connectionOptions;
            }
        /// <summary>
        /// Constructor for DgnRepositoryConnection when there is an existing RepositoryConnection.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        public DgnRepositoryConnection (RepositoryConnection repositoryConnection)
            {
            m_repositoryConnection = repositoryConnection;
            if (null != m_repositoryConnection)
                {
                // Options are rebuilt from the connection's info, and registration happens here
                // rather than in the other constructor.
                m_options = new DgnECConnectionOptions(m_repositoryConnection.ConnectionInfo);
                SetupRepoConnection();
                }
            else
                {
                m_options = new DgnECConnectionOptions();
                }
            // This runs in the base constructor, before derived constructors assign fields, so
            // derived overrides that are reached then see their fields unset.
            DgnECManager.Manager.DiscoverSchemas (this);
            }
        /// <summary>
        /// The host sets this to get progress.
        /// </summary>
        public DgnHost DgnHost
            {
            get { return m_dgnHost; }
            set { m_dgnHost = value; }
            }

        /// <summary>
        /// True if DiscoveredEClasses should include those from external schemas.
        /// </summary>
        public bool SearchExternalSchemas
            {
            // This is true for both the Yes and ScanForComponentsUsedInTheFile discovery options.
            [return: MarshalAs (UnmanagedType.U1)] get { return (DiscoverComponentTypesOption.Yes == ConnectionOptions.DiscoverComponentTypes || DiscoverComponentTypesOption.ScanForComponentsUsedInTheFile == ConnectionOptions.DiscoverComponentTypes); }
            }

        /// <summary>
        /// Gets the RepositoryConnection associated with this Connection, if any.
        /// </summary>
        public virtual RepositoryConnection Connection
            {
            get { return m_repositoryConnection; }
            }

        /// <summary>
        /// Tests if this DgnRepositoryConnection is read-only.
        /// </summary>
        public virtual bool IsReadOnly
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                bool returnValue = (AllowEditingOption.No == ConnectionOptions.AllowEditing);

                if (AllowEditingOption.MarkupFilesOnly == ConnectionOptions.AllowEditing)
                    {
                    // MarkupFilesOnly allows editing only when the file is an overlay file; with
                    // no file the connection is read-only.
                    returnValue = (null == DgnFile || !DgnECManager.IsOverlayFile(DgnFile.GetFileName()));
                    }
                return returnValue;
                }
            }
        /// <summary>
        /// Gets the options for this connection
        /// </summary>
        public virtual DgnECConnectionOptions ConnectionOptions
            {
            get { return m_options; }
            }
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            }
        public void Dispose ()
            {
            // No finalizer is shown, but suppressing finalization keeps derived finalizers from
            // running twice.
            Dispose(true); System.GC.SuppressFinalize(this);
            }
        }
    }
