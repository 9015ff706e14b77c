using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bentley.DesignSync;
using Bentley.DesignSync.Interfaces;
using Bentley.DgnECPlugin;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.Collections;
using Bentley.ECExchange;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Session;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.DgnRepository.Support;
using Bentley.EC.Persistence;
using DgnECConnectionOptions = Bentley.DgnECPlugin.DgnECConnectionOptions;
using ReferencedModelScopeOption = Bentley.DgnECPlugin.ReferencedModelScopeOption;
using DiscoverComponentTypesOption = Bentley.DgnECPlugin.DiscoverComponentTypesOption;

namespace Bentley.Structural.Ism.DgnRepository
    {
    using DgnFile = Bentley.DgnPlatformNET.DgnFile;
//***********************************************************************
// IsmDgnRepository
//***********************************************************************
public class IsmDgnRepository : IsmEcRepository
    {
    #region private data
    private const int       LoadDgnRetryCount    = 5;
    private const int       LoadDgnRetryDelay    = 500;     // milliseconds
    private DgnFileOwner            m_dgnFileOwner;
    private IsmHostDSConnectionDgn  m_hostDsConnectionDgn;
    private IsmDgnGraphicsProducer  m_grfxProducer;
    #endregion

    #region public properties
    public DesignSyncConnection DSConnection { get; private set; }
    public DgnDocument DgnDocument           { get; private set; }
    public DgnFile DgnFile { get { return (null != m_dgnFileOwner) ? m_dgnFileOwner.DgnFile : null; } }
    public DgnModel DgnModel { get; private set; }
    /// <summary>
    /// These properties delegate to the host connection, which is created in the constructor, so
    /// they work before any connection is opened.
    /// </summary>
    public String ApplicationModelId { get { return m_hostDsConnectionDgn.ApplicationModelId; } set { m_hostDsConnectionDgn.ApplicationModelId = value; } }
    public IsmPropertyComparer.ComparerMode ComparerMode { get { return m_hostDsConnectionDgn.ComparerMode; } set { m_hostDsConnectionDgn.ComparerMode = value; } }
    public Boolean CreateTransactionLogEntries { get { return m_hostDsConnectionDgn.CreateTransactionLogEntries; } set { m_hostDsConnectionDgn.SetCreateTransactionLogEntries(value); } }
    public String UserName { get { return m_hostDsConnectionDgn.UserName; } set { m_hostDsConnectionDgn.UserName = value; } }
    public override Boolean Exists { get { return File.Exists(this.Path); } }
    #endregion

    #region public methods

    public IsmDgnRepository(String path) : base(path) 
        {
        this.DgnDocument = DgnDocument.CreateForLocalFile(this.Path);
        m_hostDsConnectionDgn = new IsmHostDSConnectionDgn();
        }

    /// <summary>
    /// Commit a change set the bypasses writing to the transaction log.
    /// </summary>
    /// <param name="changeSet">The change set to commit.</param>
    /// <returns>True if the commit changed the repository.</returns>
    public Boolean CommitWithoutTransactionLog(ChangeSet changeSet, Boolean skipPostCommitModelUpdate)
        {
        // Returning false here is the only "no change" result. Once a commit is attempted the
        // method returns true, or the exception from the commit propagates.
        if (null == changeSet || !changeSet.HasChanges)
            return false;
        
        // The caller's logging setting is saved and restored in finally, so a failed commit still
        // leaves logging as it was.
        Boolean oldCreateLogEntries = CreateTransactionLogEntries;
        try
            {
            CreateTransactionLogEntries = false;
            CommitChangeSet(changeSet, skipPostCommitModelUpdate, null, false);
            }
        finally
            {
            CreateTransactionLogEntries = oldCreateLogEntries;
            }
        return true;
        }

    /// <summary>
    /// Log an entry in the transaction log without setting reload flags
    /// and without recalculating schema element handling.
    /// This is useful for when we've "backdoor"ed past the normal EC interface
    /// to the connection object to just write something directly to an ECInstance.
    /// The change, perhaps because of timing issues with the information gathering
    /// and after-population we need to do, won't get into the transaction log in a timely fashion,
    /// so when some other function logs a normal transaction, it would be risked ordered poorly in relation to
    /// our "backdoor" change.  This function prevents that from happening.  The caller must remember to Save
    /// the changes after the call to this function!!
    /// </summary>
    /// <param name="commitMessage"> Message to write to the repository transactionlog about the committed changes. </param>
    public void AddTransactionLogEntry(String commitMessage, Boolean isMajorRevision)
        {
        VerifyConnectionOpen(true);
        DSConnection.AddTransactionLogEntry(commitMessage, isMajorRevision);
        }

    public Bentley.DesignSync.Interfaces.ISourceObjectSet GetSourceObjectSet( IEnumerable<IECInstance> sourceInstances, IEnumerable<IECInstance> targetInstances, bool useAutoReject)
        {
        VerifyConnectionOpen(false);

        // This is slightly convoluted, but matches what DesignSync does
        IAlwaysRejectedResults alwaysRejectedResults = useAutoReject ? DSConnection.GetAlwaysRejectedResults() : null;
        // A null input is compared as an empty list, so passing only one model reports every
        // instance as added or removed.
        Bentley.ECExchange.Differencing.ObjectSetComparer comparer = DSConnection.CompareModels(  sourceInstances ?? new List<IECInstance>(),
                                                                                                   targetInstances ?? new List<IECInstance>() );
        return Bentley.DesignSync.Differencing.DifferencingSourceServiceFactory.CreateInstance( comparer, alwaysRejectedResults);
        }

    public Bentley.DesignSync.Interfaces.ISourceObjectSet GetSourceObjectSet(IsmModel sourceModel, IsmModel targetModel, bool useAutoReject)
        {
        IList<IECInstance> sourceInstances = (null != sourceModel) ? sourceModel.CreateEcInstanceList(true) : null;
        IList<IECInstance> targetInstances = (null != targetModel) ? targetModel.CreateEcInstanceList(true) : null;

        return GetSourceObjectSet( sourceInstances, targetInstances, useAutoReject);
        }

    /// <summary>
    ///  Get the ISM ECSchema from a model's MstnDgnFileSchema link.
    /// </summary>
    public static IECSchema LocateSchemaByDgnModel(DgnModel model)
        {
        IsmExceptionHelper.CheckForNullArgument(model, "model");

        String schemaName       = IsmSchema.EcSchemaName;
        IECSchema ismSchema     = DgnECManager.Manager.LocateSchemaInModel(schemaName,
                                                                             1,
                                                                             0,
                                                                             SchemaMatchType.LatestCompatible,
                                                                             model,
                                                                             false);
        return ismSchema;
        }

    #endregion

    #region private helper methods

    /// <summary>
    /// Returns the provider id of the DgnECPlugin.
    /// </summary>
    protected override String ProviderId { get { return "Bentley.DgnECPlugin3"; } }

    /// <summary>
    /// Creates a new ISM DGN file.
    /// </summary>
    protected override void InternalCreateRepository(ECSession session, bool protect)
        {
        IsmElementHandlerManager.LoadHandlers();

        // The seed is copied over the target path and made writable before a ReadWrite owner is
        // created on it.
        IsmUtilities.CopyFileEnsureWritable(GetSeedFilePath(), this.Path);

        // create the dgn file owner (similar to how managed loop app would do it)
        m_dgnFileOwner = DgnFile.Create(this.DgnDocument, DgnFileOpenMode.ReadWrite);

        // open the designfile
        StatusInt fileStatusInt = StatusInt.Error;
        DgnFileStatus fileStatus = DgnFileStatus.Success;

        fileStatus = this.DgnFile.LoadDgnFile(out fileStatusInt);
        if (DgnFileStatus.Success != fileStatus || StatusInt.Success != fileStatusInt)
            {
            String msg = String.Format(Resources.ERROR_DgnFailedToCreate, Path);
            IsmExceptionHelper.Throw(msg);
            }

        if (protect)
            {
            // Protection is applied to the freshly loaded file before the connection is opened, so
            // history and schema import run against the protected file.
            fileStatusInt = (StatusInt)IsmDigitalRights.ProtectDgnFile(this.DgnFile);
            if (StatusInt.Success != fileStatusInt)
                {
                String msg = String.Format(Resources.ERROR_DgnFileProtectionFailed, Path);
                IsmExceptionHelper.Throw(msg);
                }
            }
        InitializeConnection(session);

        // Initialize design history so we are "as-built" as of now
        DesignHistory.InitializeHistory(DgnFile, Resources.MESSAGE_InitializeHistory);

        // Importing the schemas used by the DgnECPlugin is necessary to begin using the plugin.
        ImportSchemas();
    
        // Initialize DSI for this dgn file
        DSConnection.Initialize(Resources.MESSAGE_InitializeHistory);

        // Grab the ISM schema for this repository.
        this.ConnectionSchema = LocateSchemaByDgnModel(this.DgnModel);
        if ( null == this.ConnectionSchema)
            {
            IsmExceptionHelper.ThrowInternalError(String.Format(Resources.ERROR_FailedToFindSchemaAfterImport, Path));
            }

        // enable graphics production
       m_grfxProducer = new IsmDgnGraphicsProducer();
       m_grfxProducer.Enable(DSConnection);
        }

    /// <summary>
    /// This method opens the repository and performs all the initialization necessary for the connection to work.
    /// </summary>
    /// <param name="session">The session object is used to keep track of the connections opened to a repository.
    /// It is persisted as a property on the repository.</param>
    /// <param name="readOnly">Indicates the access mode for the graphic database.</param>
    protected override void InternalOpenConnection(ECSession session, bool readOnly)
        {
        // Check if read-only is the correct mode.
        // This is an open issue in DGNPlugin.  So long as a logged-in user lacks
        // privileges to set reference attachments read-write...  well, you're going to find it's not
        // read-write.  Read/Write Access check.
        if (!readOnly)
            {
            FileAttributes fileAttributes = File.GetAttributes(this.Path);
            // The attribute check gives a clear error for a read-only file before any load is
            // attempted. It does not cover rights granted by other means.
            if ((FileAttributes.ReadOnly == (fileAttributes & FileAttributes.ReadOnly)))
                {
                String msg = String.Format(Resources.ERROR_DgnIsReadOnly, this.Path);
                IsmExceptionHelper.Throw(msg);
                }
            }

        // Ensure that the ElementHandler classes are registered
        IsmElementHandlerManager.LoadHandlers();

        // open the dgn file owner (similar to how managed loop app would do it)
        DgnFileOpenMode dgnFileMode = (readOnly) ? DgnFileOpenMode.ReadOnly : DgnFileOpenMode.ReadWrite;
        m_dgnFileOwner = DgnFile.Create(this.DgnDocument, dgnFileMode);

        // open the dgn file
        int retryCount; int retryDelay;
        GetFileLoadRetryOptions(out retryCount, out retryDelay);

        StatusInt fileStatus;
        DgnFileStatus dgnfilestatus = DgnFileStatus.Success;

        fileStatus = (StatusInt)IsmDigitalRights.LoadDgnFile(DgnFile, retryCount, retryDelay, ref dgnfilestatus);
        // The DGN status is checked before the returned StatusInt, so a load failure is reported
        // with its cause rather than as an unsupported file.
        if (DgnFileStatus.Success != dgnfilestatus)
            {
            String statusClause = String.Format(Resources.ERROR_StatusClause, dgnfilestatus.ToString());
            String msg = String.Format(Resources.ERROR_DgnCannotBeLoaded, this.Path, statusClause);
            IsmExceptionHelper.Throw(msg);
            }

        if (fileStatus != StatusInt.Success)
            {
            String msg = String.Format(Resources.ERROR_UnsupportedDgn, this.Path);
            IsmExceptionHelper.Throw(msg);
            }

        InitializeConnection(session);

        // Locate and grab the ISM schema for this repository.
        this.ConnectionSchema = LocateSchemaByRepositoryConnection(this.RepositoryConnection);
        if ( null == this.ConnectionSchema)
            {
            IsmExceptionHelper.Throw(String.Format(Resources.ERROR_FailedToFindSchemaWhenOpening, this.Path));
            }

        // enable graphics production
        m_grfxProducer = new IsmDgnGraphicsProducer();
        m_grfxProducer.Enable(DSConnection);
        }

    /// <summary>
    /// This method closes any resources that were opened for the repository.
    /// </summary>
    protected override void InternalCloseConnection()
        {
        // disable graphics
        if (null != m_grfxProducer)
            {
            // Graphics production is stopped first because the producer was enabled against
            // DSConnection, which is cleared just below.
            m_grfxProducer.Disable();
            m_grfxProducer = null;
            }

        // DesignSync isn't a file owner,must be cleared before we dispose of the RepositoryConnection.
        DSConnection = null;
        this.DgnModel = null;
        if (null != m_dgnFileOwner)
            {
            m_dgnFileOwner.Dispose();
            m_dgnFileOwner = null;
            }
        // Now the base class can dispose off the repository connection.
        base.InternalCloseConnection();
        }

    /// <summary>
    /// This function does all the functions necessary for a full connection initialization, after the DgnFile has been created or opened.
    /// </summary>
    /// <param name="session"> The ECSession of the application</param>
    private void InitializeConnection(ECSession session)
        {
        StatusInt modelStatus; 
        this.DgnModel = this.DgnFile.LoadRootModelById(out modelStatus, this.DgnFile.DefaultModelId, false, false, false);        
        if (StatusInt.Success != modelStatus)
            {
            String statusClause = String.Format(Resources.ERROR_StatusClause, modelStatus.ToString());
            String msg = String.Format(Resources.ERROR_ModelCannotBeLoaded, this.Path, statusClause);
            IsmExceptionHelper.Throw(msg);
            }

        // Fill all the collections of the model.  In this application, we don't need the DgnCollection.
        modelStatus = this.DgnFile.FillSectionsInModel(this.DgnModel, DgnModelSections.GraphicElements | DgnModelSections.ControlElements);
        if (StatusInt.Success != modelStatus)
            {
            String statusClause = String.Format(Resources.ERROR_StatusClause, modelStatus.ToString());
            String msg = String.Format(Resources.ERROR_ModelCannotBeLoaded, this.Path, statusClause);
            IsmExceptionHelper.Throw(msg);
            }

        // Set up the ECObject connection to the DGNFile.
        DgnECConnectionOptions options  = new DgnECConnectionOptions();
        // These options let the connection see instances and property enablers in all referenced
        // models, not only the root model.
        options.ReferenceModelScope             = ReferencedModelScopeOption.All;
        options.DiscoverComponentTypes          = DiscoverComponentTypesOption.ScanForComponentsUsedInTheFile;
        options.PropertyEnablerSearchSupport    = PropertyEnablerSearchSupportOption.All;

        this.RepositoryConnection = DgnECPluginHelper.OpenConnectionToDgnModel(session, this.DgnModel, options.ConnectionInfoObject, null);

        // Set up the DesignSyncConnection
        DSConnection = DesignSyncConnectionServiceFactory.CreateInstance(m_hostDsConnectionDgn, this.RepositoryConnection);
        }

    /// <summary>
    /// This method performs the actual class definitions to the dgn file from the file in ISM's file cache.  It must be done
    /// before the DgnECPlugin functions can access the data.
    /// </summary>
    private void ImportSchemas()
        {
        SchemaImportStatus importStatus = DgnECManager.ImportSchema(IsmSchema.GetSchema(), this.DgnFile);
        if (SchemaImportStatus.Success != importStatus)
            {
            String statusClause = String.Format(Resources.ERROR_StatusClause, importStatus.ToString());
            String msg = String.Format(Resources.ERROR_SchemaCannotBeSaved, this.Path, statusClause);
            IsmExceptionHelper.Throw(msg);
            }
        }

    protected override void InternalCommitChangeSet(ChangeSet changeSet, bool skipPostCommitModelUpdate, String commitMessage, bool isMajorRevision)
        {
        // An empty change set returns before any transformation, graphics notification or log
        // entry, so it leaves no trace in the history.
        if (!changeSet.HasChanges)
            {
            return;
            }

        IECSchema ecSchema = this.ConnectionSchema;

        // We need to transform the saved Instances to the correct target schema and class.
        ToTargetSchemaClassTransformer transformer = new ToTargetSchemaClassTransformer();
        // The transformer is given only the connection schema, keyed by its full name, so every
        // instance in the change set is moved onto that single schema before it is written.
        Dictionary<String, IECSchema> schemas = new Dictionary<string, IECSchema>();
        schemas.Add(ecSchema.FullName, ecSchema);
        foreach (IECInstance instance in changeSet)
            {
            transformer.Transform(instance, schemas);
            }

        bool oldCreateLogEntries = this.CreateTransactionLogEntries;

        try
            {
            this.CreateTransactionLogEntries = false;
            
            m_grfxProducer.NotifyCommittingChangeSet(changeSet);
            // Logging is switched off for both repository writes so the whole commit, including
            // the post-commit model update, gets exactly one log entry, written after the finally
            // block restores the caller's setting.
            DSConnection.UpdateRepository(changeSet, null, WriteModifiers.None, null, null, null, null, null, false);
            m_grfxProducer.NotifyCommittedChangeSet(changeSet);

            if (!skipPostCommitModelUpdate)
                {
                // The model is rebuilt from the repository as now committed, so the follow-up
                // changes are computed against the data just written.
                IsmModel ismModel = IsmModel.CreateFromRepository(this, null, EcInstanceIdHandling.LeaveUntouched);
                using (ChangeSet postCommitUpdates = ismModel.UpdateModelAfterCommit(changeSet))
                    {
                    if (null != postCommitUpdates && postCommitUpdates.HasChanges)
                        {
                        // The graphics producer is notified with postCommitUpdates around the
                        // second write, so it sees the instances actually being written.
                        m_grfxProducer.NotifyCommittingChangeSet(postCommitUpdates);
                        DSConnection.UpdateRepository(postCommitUpdates, null, WriteModifiers.None, null, null, null, null, null, false);
                        m_grfxProducer.NotifyCommittedChangeSet(postCommitUpdates);
                        }
                    }
                }

            // The default view is set up on every commit that reaches this point, whether or not
            // post-commit updates were made.
            IsmDgnModelViews.SetupDefaultView(this.DgnModel);
            }
        finally
            {
            CreateTransactionLogEntries = oldCreateLogEntries;
            }

        // This runs after logging has been restored and after both writes, so the log entry
        // follows the data it describes. If either write throws, no entry is added.
        AddTransactionLogEntry(commitMessage, isMajorRevision);
        }

    /// <summary>
    /// This method deletes the EC file
    /// </summary>
    protected override void InternalDeleteRepository()
        {
        File.Delete(this.Path);
        }

    #endregion
  
    #region private helper methods

    private void GetFileLoadRetryOptions(out int retryCount, out int retryDelay)
        {
        retryCount = LoadDgnRetryCount;
        retryDelay = LoadDgnRetryDelay;

        Int32 parsedVal;
        String retryCountString = System.Environment.GetEnvironmentVariable("ISM_LOAD_DGN_RETRY_COUNT");
        // Only a positive integer overrides the default. An empty, non-numeric, zero or negative
        // value keeps 5 tries.
        if (!String.IsNullOrEmpty(retryCountString) && Int32.TryParse(retryCountString, out parsedVal) && parsedVal > 0)
            {
            // set the outparam when we successfully read a value out of the environment
            retryCount = parsedVal;
            }

        String retryDelayString = System.Environment.GetEnvironmentVariable("ISM_LOAD_DGN_RETRY_DELAY");
        // The delay is in milliseconds, like the default of 500. Invalid or non-positive values
        // are ignored in the same way.
        if (!String.IsNullOrEmpty(retryDelayString) && Int32.TryParse(retryDelayString, out parsedVal) && parsedVal > 0)
            {
            // set the outparam when we successfully read a value out of the environment
            retryDelay = parsedVal;
            }
        }

    private static String GetSeedFilePath()
        {
        String binDirPath = System.Environment.GetEnvironmentVariable("ISM_BIN_DIR_PATH");
        // The seed is looked for in a Schemas folder beside the bin directory, not inside it. For
        // example, C:\Ism\bin\ gives C:\Ism\Schemas\seed.ism.dgn. The trailing backslash is
        // trimmed first so that GetDirectoryName returns the parent folder and not the bin folder
        // itself.
        String seedFileDirectory = System.IO.Path.GetDirectoryName(binDirPath.TrimEnd('\\')) + @"\Schemas\";
        String seedFilePath = seedFileDirectory + @"seed.ism.dgn";

        if (!File.Exists(seedFilePath))
            {
            String msg = String.Format(Resources.ERROR_SeedDgnDoesNotExist, seedFilePath);
            IsmExceptionHelper.Throw(msg);
            }
        return seedFilePath;
        }

    #endregion
    }
}
