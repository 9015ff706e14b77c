using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Diagnostics;
using System.Globalization;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence.FileSystemResource;
using Bentley.EC.Persistence.Operations;
using Bentley.ECExchange.Differencing;
using Bentley.ECExchange.Synchronization;
using Bentley.ECExchange.Units;
using Bentley.Collections;
using DifferencingAssistant = Bentley.ECExchange.Differencing.CommitAssistant;
using Bentley.Exceptions;

namespace Bentley.ECExchange
   {
   /// <summary>
   /// Engine class used to execute exchanges
   /// </summary>
   public sealed class Engine : IEventHookHandler
      {
      private Definition m_definition;
      private ECSession m_ecSession;
      private RepositoryConnection m_sourceRepositoryConnection;
      private RepositoryConnection m_targetRepositoryConnection;
      private ExchangeLogger m_logger;
      private LoadModifiers m_loadModifiers;
      private WriteModifiers m_writeModifiers;
      private ErrorReportBuilder m_reportBuilder; 
      private bool m_exchangeAborted = false;
      private bool m_initialized = false;
      private bool m_modifyTargetEcInstanceIds;
      private double m_overallProgress;
      private PersistenceService m_sourcePersistenceService = null;
      private PersistenceService m_targetPersistenceService = null;
      private RepositoryConnectionService m_sourceRepositoryConnectionService = null;
      private RepositoryConnectionService m_targetRepositoryConnectionService = null;

      private Dictionary<ECKey, string> m_instanceIdMap;
      private EngineForwardCommitCursor m_engineCursor;
      private RejectedDeletionsCache m_RejectedDeletionsCache;
      private bool m_manageConnections = true;
      private SyncIDMap m_syncIDMap;
      private ExchangeUnitsManager m_unitsManager = null;
      private InstanceTransformationChain m_instanceTransformationChain = new InstanceTransformationChain();
      private uint m_recursionDepth = 1;

      /// <summary>
      /// Event raised to report engine progress.
      /// </summary>
      public event ExchangeProgressHandler ExchangeProgress;
      /// <summary>
      /// Event raised before the query is executed.
      /// </summary>
      public event EventHandler<BeforeQueryEventArgs> BeforeQuery;
      /// <summary>
      /// Event raised after the query has executed.
      /// </summary>
      public event EventHandler<AfterQueryEventArgs> AfterQuery;
      /// <summary>
      /// Event raised before to the engine opens the source connection.
      /// </summary>
      public event EventHandler BeforeOpenSourceConnection;
      /// <summary>
      /// Event raised after to the engine opens the source connection.
      /// </summary>
      public event EventHandler<ConnectionEventArgs> AfterOpenSourceConnection;
      /// <summary>
      /// Event raised before to the engine opens the target connection.
      /// </summary>
      public event EventHandler BeforeOpenTargetConnection;
      /// <summary>
      /// Event raised after to the engine opens the target connection.
      /// </summary>
      public event EventHandler<ConnectionEventArgs> AfterOpenTargetConnection;
      /// <summary>
      /// Event raised before to the engine closes the source connection.
      /// </summary>
      public event EventHandler<ConnectionEventArgs> BeforeCloseSourceConnection;
      /// <summary>
      /// Event raised after to the engine closes the source connection.
      /// </summary>
      public event EventHandler<ConnectionEventArgs> AfterCloseSourceConnection;
      /// <summary>
      /// Event raised before to the engine closes the target connection.
      /// </summary>
      public event EventHandler<ConnectionEventArgs> BeforeCloseTargetConnection;
      /// <summary>
      /// Event raised after to the engine closes the target connection.
      /// </summary>
      public event EventHandler<ConnectionEventArgs> AfterCloseTargetConnection;
      /// <summary>
      /// Event raised when exchange detects an ECInstance that has been deleted.
      /// </summary>
      public event EventHandler<DifferencingDiscoverDeletedEventArgs> DifferencingDiscoverDeleted;
      /// <summary>
      /// Event raised when exchange wants to assign an instance id to target instances that are inserted.
      /// </summary>
      public event EventHandler<AssignInstanceIdEventArgs> AssignInstanceId;

      #region IEventHookHandler Members

      public string[] ApplicationTypes
         {
         get { return new string[] { SessionEvent.APPLICATION }; }
         }

      public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
         {
         // If session is asking if its session is still active
         if (application == SessionEvent.APPLICATION && hookCode == 1)
            {
            object[] argumentList = args as object[];

            // First arg is the session object
            if (argumentList != null && argumentList.Length > 0)
               {
               ECSession ecSession = argumentList[0] as ECSession;

               if (ecSession != null)
                  {
                  // If session object is in use by the engine
                  if (ecSession == m_sourceRepositoryConnection.Session ||
                      ecSession == m_targetRepositoryConnection.Session)
                     {
                     // Let the session know that it is in use
                     ecSession.Touch();
                     }
                  // Process the event here
                  returnCode = 1;

                  return true;
                  }
               }
            }

         return false;
         }
      #endregion

      #region Query Sub classes

      /// <summary>
      /// This class is to encapsulate the various components that make a query relationship a valid candidate for doing
      /// a sub query.
      /// </summary>
      public class SubQueryRelationship
         {
         private uint m_subQueryDepth = 1;
         private uint m_maxSubQueryDepth = 64;
         private readonly bool m_isRecursive;
         private readonly RelatedInstanceDirection m_relationshipDirection = RelatedInstanceDirection.Backward;
         private readonly IECRelationshipClass m_relationshipClass;
         private readonly IECClass m_relationshipTargetClass;
         private readonly string m_relatedToQuery;

         /// <summary>
         /// Constructor, used to build the relationship described by a definition query.
         /// </summary>
         /// <param name="connection"></param>
         /// <param name="query"></param>
         /// <param name="engine"></param>
         public SubQueryRelationship(RepositoryConnection connection, Query query, Engine engine)
            : this(connection, query.RelatedQuerySchema, query.RelatedToQuery, query.RelatedQueryRelationship, query.RelatedQueryTargetClass,
                   query.RelatedQueryDirection, query.IsRecursive, query.MaxRecursionLevel, engine)
            {
            }

         /// <summary>
         /// Constructor
         /// </summary>
         /// <param name="relationship"></param>
         /// <param name="relatedClass"></param>
         /// <param name="direction"></param>
         public SubQueryRelationship(IECRelationshipClass relationship, IECClass relatedClass, RelatedInstanceDirection direction)
            {
            if (relationship == null)
               throw ThrowingPolicy.Apply(new ArgumentNullException("relationship"));
            if (relatedClass == null)
               throw ThrowingPolicy.Apply(new ArgumentNullException("relatedClass"));
            m_relationshipClass = relationship;
            m_relationshipTargetClass = relatedClass;
            m_relationshipDirection = direction;
            }

         /// <summary>
         /// Constructor, used when building an engine definition query object.
         /// </summary>
         public SubQueryRelationship(RepositoryConnection connection, string schemaName, string relatedToQuery, string relationshipName, string className,
                                             RelatedInstanceDirection direction, bool isRecursive, uint maxSubQueryDepth, Engine engine)
            {
            if (connection == null)
               throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            if (string.IsNullOrEmpty(schemaName))
               throw ThrowingPolicy.Apply(new ArgumentNullException("schemaName"));
            if (string.IsNullOrEmpty(relationshipName))
               throw ThrowingPolicy.Apply(new ArgumentNullException("relationshipName"));
            if (string.IsNullOrEmpty(relatedToQuery))
               throw ThrowingPolicy.Apply(new ArgumentNullException("relatedToQuery"));
            if (string.IsNullOrEmpty(className))
               throw ThrowingPolicy.Apply(new ArgumentNullException("className"));

            // The schema is looked up through the engine's source persistence service even when
            // the connection is the target, so the schema must exist under the exact name there.
            IECSchema schema = engine.SourcePersistenceService.LocateSchema(connection, schemaName, SchemaMatchType.Exact);

            if (schema == null)
               throw ThrowingPolicy.Apply(new ECObjectsException.SchemaNotFound(schemaName));

            IECRelationshipClass relClass = schema.GetClass(relationshipName) as IECRelationshipClass;

            if (relClass == null)
               throw ThrowingPolicy.Apply(new ExchangeFailedException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.RelationshipClass0NotFound, relationshipName)));

            IECClass recursiveClass = schema.GetClass(className);

            if (recursiveClass == null)
               throw ThrowingPolicy.Apply(new ExchangeFailedException(LocalizedStrings.RecursiveTargetClassNotFound));

            m_relatedToQuery = relatedToQuery;
            m_relationshipClass = relClass;
            m_relationshipTargetClass = recursiveClass;
            m_relationshipDirection = direction;
            m_isRecursive = isRecursive;
            m_maxSubQueryDepth = maxSubQueryDepth;
            }

         public string RelatedToQuery
            {
            get { return m_relatedToQuery; }
            }

         public IECRelationshipClass RelationshipClass
            {
            get { return m_relationshipClass; }
            }

         public IECClass TargetClass
            {
            get { return m_relationshipTargetClass; }
            }

         public RelatedInstanceDirection Direction
            {
            get { return m_relationshipDirection; }
            }

         public uint MaxSubQueryDepth
            {
            get { return m_maxSubQueryDepth; }
            set { m_maxSubQueryDepth = value; }
            }

         public bool IsRecursive
            {
            get { return m_isRecursive; }
            }

         public uint Depth
            {
            get { return m_subQueryDepth; }
            }

         public uint IncrementDepth()
            {
            // Depth starts at 1. With the default maximum of 64, calls succeed up to depth 64 and
            // the next call throws RecursionLevelExceededException.
            if (m_subQueryDepth + 1 > m_maxSubQueryDepth)
               throw ThrowingPolicy.Apply(new RecursionLevelExceededException(LocalizedStrings.ExceededMaximumSubQueryDepth + m_maxSubQueryDepth));

            return ++m_subQueryDepth;
            }
         }

      #endregion

      /// <summary>
      /// Holds keys whose deletion was rejected earlier, so later differencing passes in this
      /// initialization do not propose those deletions again. A new cache is created on each
      /// Initialize.
      /// </summary>
      private class RejectedDeletionsCache
         {
         private Dictionary<ECKey, object> _map = new Dictionary<ECKey, object>(10000);
         public void AddKeys(List<ECKey> keys)
            {
            foreach (ECKey key in keys)
               {
               // Duplicate keys are ignored, so adding the same rejected key twice is harmless.
               if (!_map.ContainsKey(key))
                  _map.Add(key, null);
               }
            }

         public List<ECKey> FilterList(List<ECKey> keys)
            {
            // Returns a new list in input order without cached keys. An empty input gives an empty
            // list.
            List<ECKey> ret = new List<ECKey>(keys.Count);

            foreach (ECKey key in keys)
               {
               if (!_map.ContainsKey(key))
                  ret.Add(key);
               }

            return ret;
            }
         }

      #region Constructors

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="definition"></param>
      public Engine(Definition definition) : this(definition, true)
         {
         }

      /// <summary>
      /// Constructor, used to set default ECFramework log output option.
      /// </summary>
      /// <param name="definition"></param>
      /// <param name="writeECFrameworkLog"></param>
      public Engine(Definition definition, bool writeECFrameworkLog)
         {
         if (definition == null)
            throw ThrowingPolicy.Apply(new System.ArgumentNullException("definition"));

         m_definition = definition;
         m_logger = new ExchangeLogger(m_definition.Id, writeECFrameworkLog);
         m_reportBuilder = new ErrorReportBuilder(m_definition);
         m_instanceTransformationChain.SetupStandardTransformers(m_definition);
         }

      /// <summary>
      /// Constructor, used when the user has already opened a source and a target connection 
      /// independently of ECExchange. In such cases, the call to Initialize will not attempt
      /// to re-open the connections, or close them on Uninitialize.
      /// </summary>
      /// <param name="sourceConnection"></param>
      /// <param name="targetConnection"></param>
      /// <param name="definition"></param>
      public Engine(RepositoryConnection sourceConnection,
         RepositoryConnection targetConnection, Definition definition)
         {
         if (sourceConnection == null)
            throw ThrowingPolicy.Apply(new ArgumentNullException("sourceConnection"));
         if (targetConnection == null)
            throw ThrowingPolicy.Apply(new ArgumentNullException("targetConnection"));
         if (definition == null)
            throw ThrowingPolicy.Apply(new ArgumentNullException("definition"));

         m_sourceRepositoryConnection = sourceConnection;
         m_targetRepositoryConnection = targetConnection;
         m_definition = definition;
         m_manageConnections = false;
         m_logger = new ExchangeLogger(m_definition.Id, true);
         m_reportBuilder = new ErrorReportBuilder(m_definition);
         m_instanceTransformationChain.SetupStandardTransformers(m_definition);
         }

      /// <summary>
      /// Constructor, used when the user wants to write a:
      ///      source.execute only.
      ///      source.execute - exchange
      ///      source.execute - exchange - target.execute
      /// and doesn't require the definition object.
      /// </summary>
      /// <param name="sourceConnection"></param>
      /// <param name="targetConnection"></param>
      /// <param name="exchangeOptions"></param>
      public Engine(RepositoryConnection sourceConnection, RepositoryConnection targetConnection, Options exchangeOptions)
         {
         if (sourceConnection == null)
            throw ThrowingPolicy.Apply(new ArgumentNullException("sourceConnection"));
         if (targetConnection == null)
            throw ThrowingPolicy.Apply(new ArgumentNullException("targetConnection"));
         if (exchangeOptions == null)
            throw ThrowingPolicy.Apply(new ArgumentNullException("exchangeOptions"));

         RepositoryConnectionInfo sourceRepoConnInfo = new RepositoryConnectionInfo(sourceConnection.RepositoryIdentifier, sourceConnection.ConnectionInfo);
         CreatableRepositoryConnectionInfo targetRepoConnInfo = new CreatableRepositoryConnectionInfo(targetConnection.RepositoryIdentifier, targetConnection.ConnectionInfo);
         m_definition = new Definition("internalDefinition", "schemaIsNotNeeded", sourceRepoConnInfo, targetRepoConnInfo);

         m_definition.Options = exchangeOptions;
         m_sourceRepositoryConnection = sourceConnection;
         m_targetRepositoryConnection = targetConnection;
         m_manageConnections = false;
         m_logger = new ExchangeLogger(m_definition.Id, true);
         m_reportBuilder = new ErrorReportBuilder(m_definition);
         m_instanceTransformationChain.SetupStandardTransformers(m_definition);
         }
      #endregion

      #region Public methods

      /// <summary>
      /// This method initializes the engine and must be called before the
      /// exchange is actually started (i.e. before calling Run(), 
      /// QuerySourceRepository or QueryTargetRepository).
      /// </summary>
      /// <returns></returns>
      public bool Initialize()
         {
         // Returns false when already initialized. OpenCursor uses this return value to decide
         // whether closing the cursor must also uninitialize the engine.
         if (m_initialized)
            // Already initialized: return silently.
            return false;

         m_logger.info(LocalizedStrings.InitializingECExchangeEngine);

         if (m_sourcePersistenceService == null)
            {
            m_sourcePersistenceService = PersistenceServiceFactory.GetService();
            }
         if (m_targetPersistenceService == null)
            {
            m_targetPersistenceService = PersistenceServiceFactory.GetService();
            }
         if (m_sourceRepositoryConnectionService == null)
            {
            m_sourceRepositoryConnectionService = RepositoryConnectionServiceFactory.GetService();
            }
         if (m_targetRepositoryConnectionService == null)
            {
            m_targetRepositoryConnectionService = RepositoryConnectionServiceFactory.GetService();
            }

         // Definition validation without services is done only for self-managed connections; both
         // cases validate again against the live connections further below.
         if (m_manageConnections)
            {
            m_definition.Validate(null, null, m_manageConnections);
            }

         // EnforceInsert is rejected at initialization, so the EnforceInsert branches in the
         // commit paths are not reached through an initialized engine.
         if (m_definition.Options.EnforceInsert)
            {
            throw ThrowingPolicy.Apply(new ExchangeFailedException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.UnsupportedExchangeOption, "EnforceInsert")));
            }

         SetLoadAndWriteModifiers(m_definition.Options);
         m_RejectedDeletionsCache = new RejectedDeletionsCache();

         if (m_manageConnections)
            {
            OpenConnectionsAndSession();
            }

         // If any step below throws, connections opened here are closed and the hook is
         // unregistered, leaving m_initialized false so Initialize can be retried.
         try
            {
            // Register to receive session events 
            EventHookManager.RegisterEventHook(this);

            // Validate definition object against source schemas. Do it here, so that one can populate the definition object in memory, and do the following:
            //      source.execute only.
            //      source.execute - exchange
            //      source.execute - exchange - target.execute
            //      exchange only.
            m_definition.Validate(m_sourcePersistenceService, m_targetPersistenceService, m_sourceRepositoryConnection, m_targetRepositoryConnection, m_manageConnections);

            // With ApplySyncID set and TransferOwnership not set, identity comes from the
            // SyncIDMap, and the instance id map is left null.
            if (m_definition.Options.ApplySyncID && !m_definition.Options.TransferOwnership)
               {
               // get Synchronization ID control table.
               m_syncIDMap = new SyncIDMap(true);
               }
            else
               {
               // m_instanceIdMap is created only on this path.
               // CommitResultsAndTrackChangingInstanceIds is reached under the same condition, so
               // the map is never null when it is used.
               if (m_modifyTargetEcInstanceIds || m_targetPersistenceService.GetRepositoryConnectionPolicy(m_targetRepositoryConnection, null).AssignsIDsOnInsert.Supported)
                  {
                  // This should help performance during InstanceTransformation.
                  m_instanceIdMap = new Dictionary<ECKey, string>();
                  }
               }

            IExtendedParameters exParams = ExtendedParameters.Create();
            NamedValueAccessor<QueryDeserializationSchemaContext, object>.SetIn(exParams, m_sourcePersistenceService.GetSchemaContext(m_sourceRepositoryConnection));
            m_definition.Queries.Validate(exParams);

            // Validate query against the source and target connections, if one of them is a .ecdb or target is Read-only, we can not validate
            // against the the target
            if (m_definition.Options.SkipTargetSchemaValidation)
               {
               m_definition.Queries.ValidateAgainstConnections(m_sourcePersistenceService, m_targetPersistenceService, m_sourceRepositoryConnection, null);
               }
            else
               {
               m_definition.Queries.ValidateAgainstConnections(m_sourcePersistenceService, m_targetPersistenceService, m_sourceRepositoryConnection, m_targetRepositoryConnection);
               }

            m_instanceTransformationChain.SourceRepositoryConnection = m_sourceRepositoryConnection;
            m_instanceTransformationChain.TargetRepositoryConnection = m_targetRepositoryConnection;

            PersistenceServicePolicy sourcePolicy = PersistenceServiceFactory.GetService().GetRepositoryConnectionPolicy(m_sourceRepositoryConnection, null);
            PersistenceServicePolicy targetPolicy = PersistenceServiceFactory.GetService().GetRepositoryConnectionPolicy(m_targetRepositoryConnection, null);

            // Unit conversion is set up only when both persistence services support units and both
            // repositories have a units manager. Otherwise m_unitsManager stays null and values
            // pass through unconverted.
            if (sourcePolicy.SupportsUnits.Supported && targetPolicy.SupportsUnits.Supported)
               {
               ExchangeUnitsManager unitsManager = new ExchangeUnitsManager();

               // Load all units schemas if they are srcPersistenceSvc and dstPersistenceSvc supported.
               unitsManager.CreateUnitsManagers(m_sourceRepositoryConnection, m_targetRepositoryConnection);

               // Set this, so that in case units schemas are only existed as one side o f the connection, we do not need to check again for schema names
               if (unitsManager.SourceRepositoryHasUnitsManager && unitsManager.TargetRepositoryHasUnitsManager)
                  {
                  ExchangeUnitsCompatibility unitsCompatibility = new ExchangeUnitsCompatibility(unitsManager);
                  bool unitsAreCompatible = unitsCompatibility.UnitsCompatible(m_definition, m_sourceRepositoryConnection);

                  // if there's unit and it's incompatible, throw exception.
                  if (unitsAreCompatible && unitsCompatibility.HasUnits)
                     {
                     // Means in some cases, because the inconspicuous per-value unit overrides might be inside the Instance, the bare definition might not know the 
                     // existence of the units. So we will have to say the definition file HasUnits if definition is compatible and optio per value unit is ON, which 
                     // results in a bit more performance overhead.
                     m_unitsManager = unitsManager;
                     }
                  else if (!unitsAreCompatible)
                     {
                     // incompatibles
                     throw ThrowingPolicy.Apply(new UnitConversionException(LocalizedStrings.UnitsAreNotCompatibleBetweenSourceAndTarget));
                     }
                  }
               }
            }
         catch
         {
            if (m_manageConnections)
               {
               CloseConnectionsAndSession();
               }

            EventHookManager.UnregisterEventHook(this);
            throw;
            }

         OverallProgress = 0;
         return m_initialized = true;
         }

      private void SetLoadAndWriteModifiers(Options exchangeOptions)
         {
         // Load: determines what components are populated in the QueryResults.
         // For example, If you don't populate the ECFiles  (LoadModifiers.IncludeFileBackedDescriptor) 
         // in the QueryResults then you can't write back the file to the commit
         // database (look at WriteModifiers).
         //
         if (exchangeOptions.PassFiles)
            {
            m_loadModifiers |= LoadModifiers.IncludeFileBackedDescriptor;
            m_writeModifiers |= WriteModifiers.IncludeBackingFiles;
            }
         if (exchangeOptions.PassFolders)
            {
            m_loadModifiers |= LoadModifiers.IncludeFolderBackedDescriptor;
            m_writeModifiers |= WriteModifiers.IncludeBackingFolders;
            }
         if (exchangeOptions.PassQueries)
            {
            m_loadModifiers |= LoadModifiers.IncludeECQueryBackedDescriptor;
            m_writeModifiers |= WriteModifiers.IncludeBackingECQueries;
            }
         if (exchangeOptions.LoadGeometry)
            {
            m_loadModifiers |= LoadModifiers.LoadGeometryFromDGN;
            }
         }


      /// <summary>
      /// Uninitializes the engine and frees up the associated resources.
      /// </summary>
      public void Uninitialize()
         {
         if (!m_initialized)
            {
            // not initialized: return silently
            return;
            }

         Logger.info(LocalizedStrings.UninitializingECExchangeEngine);

         if (m_engineCursor != null)
            {
            m_engineCursor.Close();
            m_engineCursor = null;
            }

         if (m_manageConnections)
            {
            CloseConnectionsAndSession();
            }

         // Unregister event hook
         EventHookManager.UnregisterEventHook(this);

         m_loadModifiers = LoadModifiers.None;
         m_writeModifiers = WriteModifiers.None;
         m_initialized = false;
         }

      // Wrapper method added during diffgram support
      public void CommitResultsToTargetRepository(PageableContainer<IECInstance> newOrUpdated)
         {
         if (newOrUpdated == null)
            throw ThrowingPolicy.Apply(new System.ArgumentNullException("newOrUpdated"));

         CommitResultsToTargetRepository(newOrUpdated, null);
         }


      /// <summary>
      /// Add the specified instances to the target repository.
      /// </summary>
      /// <param name="newOrUpdated"></param>
      /// <param name="deleted"></param>
      public void CommitResultsToTargetRepository(PageableContainer<IECInstance> newOrUpdated, PageableContainer<IECInstance> deleted)
         {
         // If EnforceInsert is set or the target cannot update, everything is sent as plain
         // inserts. Otherwise InsertOrUpdate is used, which overwrites instances that already
         // exist.
         if (m_definition.Options.EnforceInsert || !m_targetPersistenceService.GetRepositoryConnectionPolicy(m_targetRepositoryConnection, null).Updateable.Supported)
            {
            CommitResultsToTargetRepository(newOrUpdated, null, null, deleted, null);
            }
         else
            {
            CommitResultsToTargetRepository(null, null, newOrUpdated, deleted, null);
            }
         }

      /// <summary>
      /// Private method called from other CommitResultsToTargetRepository overloads.
      /// Note that this is the porting holding site for the concept of passing 
      /// collections of files that still need their associated files persisted
      /// from the source repository to the target repository. This concept is
      /// represented differently in the original version of the ECExchange 
      /// engine and exists in the diff engine in the context of diff grams.
      /// </summary>
      /// <param name="newItems"></param>
      /// <param name="updated"></param>
      /// <param name="newOrUpdated"></param>
      /// <param name="deleted"></param>
      /// <param name="fileBackedItems"></param>
      private void CommitResultsToTargetRepository(PageableContainer<IECInstance> newItems, PageableContainer<IECInstance> updated, PageableContainer<IECInstance> newOrUpdated, PageableContainer<IECInstance> deleted, PageableContainer<IECInstance> fileBackedItems)
         {
         if (!m_initialized)
            {
            throw ThrowingPolicy.Apply(new ExchangeFailedException(LocalizedStrings.TheEngineHasNotBeenInitialized));
            }

         DoTransformation(newOrUpdated, newItems, updated, deleted, fileBackedItems);

         // When a SyncIDMap exists, ids were already remapped by IDRemapper in Run, so id tracking
         // is skipped and the data is committed directly.
         if (newOrUpdated != null && m_syncIDMap == null)
            {
            // Tracking is needed when this engine rewrites ids or when the target assigns its own
            // ids on insert. In both cases the ids stored in the target differ from the source
            // ids.
            if (m_modifyTargetEcInstanceIds || m_targetPersistenceService.GetRepositoryConnectionPolicy(m_targetRepositoryConnection, null).AssignsIDsOnInsert.Supported)
               {
               // A This provides identity continuity between the results of a source query and the instances committed to the target.
               // This is especially useful in cases where FKD is defined by referential integrity
               // B It is expected that target will assign id due to 1, your input instance id is in use. 2, we ask for different id.
               CommitResultsAndTrackChangingInstanceIds(newItems, updated, newOrUpdated, deleted, fileBackedItems);
               }
            else
               {
               CommitData(newItems, updated, newOrUpdated, deleted, fileBackedItems);
               }
            }
         else
            {
            CommitData(newItems, updated, newOrUpdated, deleted, fileBackedItems);
            }
         }

      /// <summary>
      /// Performs a differential analysis of committing sourceResults to targetResults
      /// and only commits those differences that are found between the two collections.
      /// </summary>
      /// <param name="sourceResults"></param>
      /// <param name="targetResults"></param>
      private void CommitDifferencesToTarget(PageableContainer<IECInstance> sourceResults, PageableContainer<IECInstance> targetResults)
         {
         // Without target results nothing can be compared, so every source instance is committed
         // as new or updated and no deletions are found.
         if (targetResults == null)
            {
            // User probably did not call QueryTargetRepository().
            // But we'll do this part anyway to be consistent.
            CommitResultsToTargetRepository(sourceResults, null);
            return;
            }

         Logger.info(LocalizedStrings.ComparingData);

         RaiseExchangeProgress(LocalizedStrings.ComparingData);

         ObjectSetComparer comparer = new ObjectSetComparer(
             new HashedObjectSet(m_sourceRepositoryConnection, m_definition.Options.ApplySyncID, m_definition.Options.ApplySyncID, sourceResults.ElementsInAllPages, true),
             new HashedObjectSet(m_targetRepositoryConnection, m_definition.Options.ApplySyncID, m_definition.Options.ApplySyncID, targetResults.ElementsInAllPages, true));
         
         DifferencingAssistant diffCommitAssistant = new DifferencingAssistant(comparer);

         if (AssignInstanceId != null)
            {
            diffCommitAssistant.AssignInstanceId += delegate(object sender, AssignInstanceIdEventArgs args)
               {
               AssignInstanceId.Invoke(sender, args);
               };
            }

         List<ECKey> changedItems = comparer.GetChangedItemsKeys(true, true, false);

         Logger.info(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.Found0NewOrUpdatedItems, changedItems.Count));

         List<ECKey> deletedItems = new List<ECKey>();

         if (m_definition.Options.AllowDeletion)
            {
            Logger.info(LocalizedStrings.DiscoveringDeleted);

            deletedItems = comparer.GetInstanceKeysWithStatus(DiffStatus.Deleted);

            // Rejected keys are filtered before the discovery step and again after it, so keys
            // rejected in earlier passes and keys rejected now are both removed before deletion.
            if (deletedItems.Count > 0)
               {
               deletedItems = m_RejectedDeletionsCache.FilterList(deletedItems);
               List<ECKey> rejectedKeys;
               // A DifferencingDiscoverDeleted handler that sets Handled replaces the built-in
               // discovery. Otherwise the commit assistant checks the source for the candidate
               // deletions.
               if (RaiseDifferencingDiscoverDeleted(comparer, deletedItems, out rejectedKeys) == false)
                  {
                  diffCommitAssistant.DiscoverDeleted(m_sourceRepositoryConnection, deletedItems, out rejectedKeys);
                  }
               m_RejectedDeletionsCache.AddKeys(rejectedKeys);
               deletedItems = m_RejectedDeletionsCache.FilterList(deletedItems);
               }

            // Relationship deletions are added after the rejection filtering, so the rejection
            // cache never removes them.
            deletedItems.AddRange(comparer.GetRelationshipKeysWithStatus(DiffStatus.Deleted));

            Logger.info(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.Found0DeletedItems, deletedItems.Count));
            }

         // Changed items and deletions are committed together through one set of commit sequences.
         // When both lists are empty, nothing is written to the target.
         if (changedItems.Count + deletedItems.Count > 0)
            {
            List<ECKey> commitList = new List<ECKey>(changedItems.Count + deletedItems.Count);
            commitList.AddRange(changedItems);
            commitList.AddRange(deletedItems);
            using (CommitSequences sequences = diffCommitAssistant.GetCommitSequences(commitList))
               {
               PageableContainer<IECInstance> newItems = null;
               PageableContainer<IECInstance> updated = null;
               PageableContainer<IECInstance> newOrUpdated = null;
               PageableContainer<IECInstance> deleted = null;
               PageableContainer<IECInstance> removedBackedFilesContainer = null;

               try
                  {
                  // Under EnforceInsert, new and updated items go to separate containers.
                  // Otherwise they share one new-or-updated container.
                  if (m_definition.Options.EnforceInsert)
                     {
                     if (sequences.New != null)
                        {
                        newItems = sequences.CreateNewContainer(m_definition.Options.QueryPageSize);
                        }
                     if (sequences.Updated != null)
                        {
                        updated = sequences.CreateUpdatedContainer(m_definition.Options.QueryPageSize);
                        }
                     }
                  else if (sequences.NewOrUpdated != null)
                     {
                     newOrUpdated = sequences.CreateNewOrUpdatedContainer(m_definition.Options.QueryPageSize);
                     }

                  if (sequences.Deleted != null)
                     {
                     deleted = sequences.CreateDeletedContainer(m_definition.Options.QueryPageSize);
                     }

                  // Backing files of removed instances are removed only when deletion is allowed.
                  if (m_definition.Options.AllowDeletion && sequences.RemovedBackedFiles != null)
                     {
                     removedBackedFilesContainer = new PageableContainer<IECInstance>(m_targetRepositoryConnection, sequences.RemovedBackedFilesCount, m_definition.Options.QueryPageSize, sequences.RemovedBackedFiles);
                     }

                  CommitResultsToTargetRepository(newItems, updated, newOrUpdated, deleted, removedBackedFilesContainer);
                  }
               finally
                  {
                  if (newItems != null)
                     {
                     newItems.Dispose();
                     }
                  if (updated != null)
                     {
                     updated.Dispose();
                     }
                  if (newOrUpdated != null)
                     {
                     newOrUpdated.Dispose();
                     }
                  if (deleted != null)
                     {
                     deleted.Dispose();
                     }
                  if (removedBackedFilesContainer != null)
                     {
                     removedBackedFilesContainer.Dispose();
                     }
                  }
               }
            }
         else
            {
            Logger.info(LocalizedStrings.NoDifferencesFound);
            }
         }

      ///<summary>
      /// Runs this instance of the ECExchange engine 
      ///</summary>
      public void Run()
         {
         bool wasInitializedInThisCall = false;

         // check that we have one query to execute
         if (m_definition.Queries.Count == 0)
            {
            throw ThrowingPolicy.Apply(new ExchangeFailedException(LocalizedStrings.NoOneQueryDefined));
            }

         try
            {
            // if not initialized: initialize
            if (!m_initialized)
               {
               Initialize();
               wasInitializedInThisCall = true;
               }

            // Fetch the data given the query name and call target.execute
            // if we have a collection of instances
            foreach (string queryName in QueryNames)
               {
               PageableContainer<IECInstance> newItems = null;
               PageableContainer<IECInstance> targetResults = null;
               try
                  {
                  newItems = QuerySourceRepository(queryName);

                  // A query that returns no source instances commits nothing for that query. With
                  // CommitOnlyDifferences this also means no target deletions for it, since no
                  // comparison takes place.
                  if (newItems != null && newItems.Count > 0)
                     {
                     if (!m_definition.Options.CommitOnlyDifferences)
                        {
                        // Target instances are loaded into the sync-id map first, so IDRemapper
                        // can give source instances the ids of their synced target counterparts
                        // before the commit.
                        if (m_syncIDMap != null)
                           {
                           using (PageableContainer<IECInstance> qrTarget = QueryTargetRepository(queryName))
                              {
                              m_syncIDMap.AddRange(qrTarget.ElementsInAllPages);
                              }

                           IDRemapper syncController = new IDRemapper(m_syncIDMap, true);
                           if (AssignInstanceId != null)
                              {
                              syncController.AssignInstanceId += delegate(object sender, AssignInstanceIdEventArgs args)
                                 {
                                 AssignInstanceId.Invoke(sender, args);
                                 };
                              }

                           syncController.Process(newItems.ElementsInAllPages);
                           }

                        // execute target against this collection of instances
                        CommitResultsToTargetRepository(newItems);
                        }
                     else
                        {
                        targetResults = QueryTargetRepository(queryName);
                        CommitDifferencesToTarget(newItems, targetResults);
                        }
                     }

                  }
               finally
                  {
                  if (newItems != null)
                     {
                     newItems.Dispose();
                     }

                  if (targetResults != null)
                     {
                     targetResults.Dispose();
                     }

                  // Each root query adds an equal share of 100. For example, 3 queries add about
                  // 33.3 each, and the total is capped at 100. The share is added even when the
                  // query fails.
                  IncrementProgress(100d / QueryNames.Count);
                  }
               }

            OverallProgress = 100;
            if (m_reportBuilder.HasErrors)
               {
               // errors stored in the report builder
               m_reportBuilder.Result = ExchangeResult.CompletedWithErrors;
               }
            else
               {
               // no failure and no errors
               m_reportBuilder.Result = ExchangeResult.Succeed;
               }
            }
         //exception assigns the report result status
         catch (ExchangeAbortedException)
            {
            Logger.warning(LocalizedStrings.ExchangeAborted);
            RaiseExchangeProgress(LocalizedStrings.Aborted, false);
            m_reportBuilder.Result = ExchangeResult.Aborted;
            // rethrow to allow processing higher up the stack.
            // When an exchange is aborted programmatically we must
            // allow the exception to fall through to the caller
            // of Run to allow the caller to know that the object
            // was aborted and didn't complete it's action.
            //
            throw;
            }
         catch (Bentley.Units.Core.UnitDoesNotExistException ude)
            {
            Logger.error(string.Format(LocalizedStrings.UnitDoesNotExistExceptionError, ude.Message));
            RaiseExchangeProgress(LocalizedStrings.Aborted, false);
            m_reportBuilder.Result = ExchangeResult.Aborted;
            throw;
            }
         catch (Exception ex)
            {
            // log critical error
            Logger.error(ex.Message);
            Logger.trace(ex.StackTrace);

            // In the exception handler, report the error to the error report builder
            // if user has not called m_reportBuilder.Fail already
            if (m_reportBuilder.HasFailError == false)
               {
               m_reportBuilder.Fail(ex);
               }

            m_reportBuilder.Result = ExchangeResult.Failed;
            // rethrow to allow processing higher up the stack.
            // When an exchange is aborted programmatically we must
            // allow the exception to fall through to the caller
            // of Run to allow the caller to know that the object
            // was aborted and didn't complete it's action.
            //
            throw;
            }
         finally
            {
            if (wasInitializedInThisCall)
               {
               Uninitialize();
               }
            // Progress is raised with checkAbort set to false, so an abort request made while Run
            // finishes cannot throw again from the finally block.
            string statusString = LogReportStatus();
            RaiseExchangeProgress(statusString, false);
            }
         }

      /// <summary>
      /// Open a forward cursor using a specified ECQuery.
      /// </summary>
      /// <param name="query"></param>
      public bool OpenCursor(ECQuery query)
         {
         return OpenCursor(query, m_definition.Options.QueryPageSize);
         }

      public bool OpenCursor(ECQuery query, int pageSize)
         {
         if (query == null)
            throw ThrowingPolicy.Apply(new ArgumentNullException("query"));

         if (m_engineCursor != null)
            throw ThrowingPolicy.Apply(new EngineCursorException(LocalizedStrings.AnExistingCursorExistsAndMustBeClosedBeforeOpeningANewOne));

         Logger.info(LocalizedStrings.OpeningCursor);

         // Only negative sizes are warned about; zero passes silently. The value is still passed
         // on unchanged.
         if (pageSize < 0)
            {
            Logger.warning(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.PageSizeIsSetTo0WhichIsIneffecientSelectAValueGreaterThan0, pageSize));
            }

         // The cursor remembers whether it triggered initialization. CloseCursor uninitializes
         // only in that case, and an empty result uninitializes right away.
         bool wasInitializedInThisCall = Initialize();

         m_reportBuilder.StartQuerySection("CursorQuery");

         QueryResults results = QueryComponentsAndResources(m_sourceRepositoryConnection, query, pageSize);

         if (results.Count == 0)
            {
            if (wasInitializedInThisCall)
               {
               Uninitialize();
               }
            return false;
            }

         m_engineCursor = new EngineForwardCommitCursor(results, wasInitializedInThisCall);

         return true;
         }

      /// <summary>
      /// Executes the target for the currently opened position in an engine cursor
      /// and then advances the Engine's cursor to the next position if possible.
      /// </summary>
      /// <returns>True if the engine has advanced to a new position.</returns>
      public bool ExecuteCursor()
         {
         if (m_engineCursor == null)
            throw ThrowingPolicy.Apply(new EngineCursorException(LocalizedStrings.CursorMustBeOpenedBeforeExecuting));

         int instanceCount = m_engineCursor.CurrentPageInstanceCount;

         // The commit set wraps only the current page enumerator, so one page is committed at a
         // time.
         QueryResults commitSet = new QueryResults(m_sourceRepositoryConnection, instanceCount, -1, new ForwardCursorDataSupplier<IECInstance>(m_engineCursor.CurrentPageEnumerator), m_engineCursor.Query);

         // Execute exchange output for current position.
         CommitResultsToTargetRepository(commitSet);

         commitSet.Dispose();

         m_engineCursor.AddToCommittedInstanceCount((uint) instanceCount);

         // Returns false after committing the last page. The cursor then stays open until
         // CloseCursor is called.
         if (m_engineCursor.LastPageReached)
            {
            return false;
            }

         m_engineCursor.NextPage();

         return true;
         }

      /// <summary>
      /// Closes the currently open engine cursor, releasing all
      /// associated resources and uninitializing the engine if
      /// the cursor was the trigger for initialization of the engine
      ///
      /// Returns the total committed instance count so that the user
      /// may create an error report (not required.)
      /// </summary>
      public uint CloseCursor()
         {
         // Closing when no cursor is open is a no-op and returns 0.
         if (m_engineCursor == null)
            {
            return 0;
            }

         uint committedInstanceCount = m_engineCursor.CommittedInstanceCount;
         bool wasInitializedOnOpen = m_engineCursor.WasEngineInitializedOnOpen;

         m_engineCursor.Close();
         m_engineCursor = null;

         if (wasInitializedOnOpen)
            {
            Uninitialize();
            }

         return committedInstanceCount;
         }

      /// <summary>
      /// Return the names of the query that have been defined in this instance
      /// of the Engine.
      /// </summary>
      public List<string> QueryNames
         {
         get
            {
            List<string> queriesNames = new List<string>();
            foreach (Query query in m_definition.Queries.GetRootQueries())
               {
               queriesNames.Add(query.Name);
               }

            return queriesNames;
            }
         }


      /// <summary>
      /// Executes the specified query against the source repository.
      /// </summary>
      /// <param name="queryName">Name of the query to execute</param>
      /// <returns>A PageableContainer of IECInstances joined hierarchically according to query relationships or empty if instances are not found.</returns>
      /// <exception cref="ExchangeFailedException">Thrown if the engine has not been initialized.</exception>
      public PageableContainer<IECInstance> QuerySourceRepository(string queryName)
         {
         return QuerySourceRepository(queryName, false);
         }

      /// <summary>
      /// Executes the specified query against the source repository.
      /// </summary>
      /// <param name="queryName">Name of the query to execute.</param>
      /// <param name="buildHierarchicalResults">If true, the results of the query are returned hierarchically based upon the configuration of the query definition.</param>
      /// <returns>A PageableContainer of IECInstances joined hierarchically according to query relationships or empty if instances are not found.</returns>
      /// <exception cref="ExchangeFailedException">Thrown if the engine has not be initialized.</exception>
      public PageableContainer<IECInstance> QuerySourceRepository(string queryName, bool buildHierarchicalResults)
         {
         if (queryName == null)
            throw ThrowingPolicy.Apply(new ArgumentNullException("queryName"));
         // Queries need an initialized engine and no open cursor, because a cursor holds the
         // source results in paged form.
         if (!m_initialized)
            throw ThrowingPolicy.Apply(new EngineInitializationException(LocalizedStrings.TheEngineHasNotBeenInitialized));
         if (m_engineCursor != null)
            throw ThrowingPolicy.Apply(new EngineCursorException(LocalizedStrings.EngineCursorMustBeClosedBeforeCallingTheQuerySourceRepositoryMethod));

         PageableContainer<IECInstance> results = ExecuteQuery(m_sourceRepositoryConnection, queryName, buildHierarchicalResults);
         try
            {
            // Convert Units
            if (m_unitsManager != null)
               {
               m_unitsManager.TransformUnits(results.ElementsInAllPages, true);

               Logger.info(LocalizedStrings.UnitsConvertedToTargetRepository);
               }

            // An AfterQuery handler may replace the results through the ref parameter. The
            // replacement is what is returned, and it is disposed if a later step throws.
            RaiseAfterQueryEvent(m_sourceRepositoryConnection, queryName, ref results);
            }
         catch (Exception)
            {
            results.Dispose();
            throw;
            }
         return results;
         }

      /// <summary>
      /// Executes the specified query against the target repository.
      /// </summary>
      /// <param name="queryName">Name of the query to execute.</param>
      /// <returns>A PageableContainer of IECInstances joined hierarchically according to query relationships or empty if instances are not found.</returns>
      /// <exception cref="ExchangeFailedException">Thrown if the engine has not be initialized.</exception>
      public PageableContainer<IECInstance> QueryTargetRepository(string queryName)
         {
         return QueryTargetRepository(queryName, false);
         }

      /// <summary>
      /// Executes the specified query against the target repository.
      /// </summary>
      /// <param name="queryName">Name of the query to execute.</param>
      /// <param name="buildHierarchicalResults">If true, the results of the query are returned hierarchically based upon the configuration of the query definition.</param>
      /// <returns>A PageableContainer of IECInstances joined hierarchically according to query relationships or empty if instances are not found.</returns>
      /// <exception cref="ExchangeFailedException">Thrown if the engine has not be initialized.</exception>
      public PageableContainer<IECInstance> QueryTargetRepository(string queryName, bool buildHierarchicalResults)
         {
         if (queryName == null)
            throw ThrowingPolicy.Apply(new ArgumentNullException("queryName"));
         if (!m_initialized)
            throw ThrowingPolicy.Apply(new EngineInitializationException(LocalizedStrings.TheEngineHasNotBeenInitialized));
         if (m_engineCursor != null)
            throw ThrowingPolicy.Apply(new EngineCursorException(LocalizedStrings.EngineCursorMustBeClosedBeforeCallingTheQueryTargetRepositoryMethod));

         PageableContainer<IECInstance> results = ExecuteQuery(m_targetRepositoryConnection, queryName, buildHierarchicalResults);

         var policy = m_targetPersistenceService.GetRepositoryConnectionPolicy(m_targetRepositoryConnection, null);
         try
            {
            // Convert Units
            if (m_unitsManager != null && policy.SupportsUnits.UnitsPerPropertyValue)
               {
               m_unitsManager.ConvertTargetToSchemaLevelUnits(results.ElementsInAllPages, true);

               Logger.info(LocalizedStrings.TargetPerValueUnitsConvertedToSchemaLevelUnits);
               }

            RaiseAfterQueryEvent(m_targetRepositoryConnection, queryName, ref results);
            }
         catch (Exception)
            {
            results.Dispose();
            throw;
            }
         return results;
         }

      // This is the helper function used to perform the actual query against either the source or the target repository.
      private PageableContainer<IECInstance> ExecuteQuery(RepositoryConnection connection, string queryName, bool buildHierarchicalResults)
         {
         if (connection == null)
            throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

         // Search for the query.
         Query rootQuery = m_definition.Queries[queryName];
         if (rootQuery == null)
            throw ThrowingPolicy.Apply(new QueryValidationException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.Query0NotFound, queryName)));

         // A related query can be used as a root only if it is recursive; plain sub-queries depend
         // on parent results.
         if (rootQuery.IsRelated && rootQuery.IsRecursive == false)
            throw ThrowingPolicy.Apply(new QueryValidationException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.Query0IsASubQueryAndCanTBeUsed, queryName)));

         string connectionInformation = connection == m_sourceRepositoryConnection ? LocalizedStrings.Source : LocalizedStrings.Target;

         string querying;
         if (rootQuery.IsRecursive || rootQuery.GetChildQueries().Count > 0)
            querying = string.Format(CultureInfo.InvariantCulture, LocalizedStrings.Processing0QueryAndSubQueriesOn1, queryName, connectionInformation);
         else
            querying = string.Format(CultureInfo.InvariantCulture, LocalizedStrings.Processing0QueryOn1, queryName, connectionInformation);

         Logger.info(querying);

         QueryResultsTree queryResultsTree = new QueryResultsTree();

         try
            {
            string queryingComponents;
            queryingComponents = connection == m_sourceRepositoryConnection ? LocalizedStrings.QuerySourceComponents : LocalizedStrings.QueryTargetComponents;
            Logger.info(queryingComponents + LocalizedStrings.Ellipsis);

            m_reportBuilder.StartQuerySection(queryName);

            ExecuteQueryAndRelatedSubQueries(connection, rootQuery, null, queryResultsTree.RootResults);

            Logger.info(LocalizedStrings._0completed, queryingComponents);
            }
         catch (Exception ex)
            {
            AddOrRemoveSourceTargetFail(connection, ex);

            queryResultsTree.Dispose();

            throw;
            }

         PageableContainer<IECInstance> ret;
         if (buildHierarchicalResults)
            {
            ret = queryResultsTree.BuildOverallHierarchicalResults();
            }
         else
            {
            ret = queryResultsTree.GetOverallFlatResults();
            }

         // Backing files are fetched only for non-empty results, when files are requested and the
         // repository is file-backable.
         if (ret.Count == 0)
            {
            Logger.warning(LocalizedStrings.NoComponentRetrieved);
            }
         // if True, unpack documents
         else if ((m_loadModifiers & LoadModifiers.IncludeFileBackedDescriptor) > 0)
            {
            PersistenceServicePolicy policy = GetPersistenceServiceByConnection(connection).GetRepositoryConnectionPolicy(connection, null);

            if (policy.FileBackable.Supported)
               {
               QueryDocuments(connection, WorkingDirectoryManager.Get(connection), ret);
               }
            }
         return ret;
         }

      // This function is for handling hierarchical queries. 

      // This function inspects each node to see if the relationships that originate at it are defined in the PagableContainer loaded into QueryResults.QueryResultsSets.
      // If there are related sub query relationships that are valid Relationship/Direction/Class combos then a sub query is executed to get the related data.
      private Dictionary<ECKey, object> ExecuteQueryAndRelatedSubQueries(RepositoryConnection connection, Query query, List<string> relatedInstanceIds, List<ResultsSet> queryResultsSets)
         {
         if (queryResultsSets == null)
            throw ThrowingPolicy.Apply(new ArgumentNullException("queryResultsSets"));

         // With SkipTargetSchemaValidation, ECQuery objects are always built against the source
         // schema, even when the query runs on the target.
         RepositoryConnection connectionForQueryObject = m_definition.Options.SkipTargetSchemaValidation ? m_sourceRepositoryConnection : connection;

         // Generate the ECQuery object for the root query.
         ECQuery ecQuery = (relatedInstanceIds != null) ? query.GetModifiedECQuery(connectionForQueryObject, relatedInstanceIds) : query.GetECQuery(connectionForQueryObject);

         if (BeforeQuery != null)
            {
            BeforeQueryEventArgs eventArgs = new BeforeQueryEventArgs(connection, query, ecQuery);

            BeforeQuery(this, eventArgs);

            // A BeforeQuery handler may replace the ECQuery that is executed.
            ecQuery = eventArgs.ECQuery;
            }

         QueryResults results = QueryComponentsAndResources(connection, ecQuery, m_definition.Options.QueryPageSize);
         ResultsSet resultsSet = new ResultsSet(results);
         queryResultsSets.Add(resultsSet);

         // An empty result ends the recursion for this branch and returns an empty key set.
         if (results.Count == 0)
            {
            return new Dictionary<ECKey, object>();
            }

         Dictionary<string, List<string>> instanceMap = HarvestAllRelatedQueryEcInstanceIds(connection, query, results);

         // Get instances related to the parent instances
         foreach (KeyValuePair<string, List<string>> instancePair in instanceMap)
            {
            Query recursiveQuery = m_definition.Queries[instancePair.Key];

            // Self-recursion increases the depth; a different sub-query starts its own depth count.
            uint savedDepth = m_recursionDepth;
            if (instancePair.Key == query.Name)
               {
               if (m_recursionDepth + 1 > query.MaxRecursionLevel)
                  throw ThrowingPolicy.Apply(new RecursionLevelExceededException(LocalizedStrings.ExceededMaximumSubQueryDepth + query.MaxRecursionLevel));
               m_recursionDepth++;
               }
            else
               {
               m_recursionDepth = 1;
               }

            // Execute the recursive query, which is stored in the map key Name in this loop.
            Dictionary<ECKey, object> relatedInstanceKeys;
            try
               {
               relatedInstanceKeys = ExecuteQueryAndRelatedSubQueries(connection, recursiveQuery, instancePair.Value, resultsSet.ChildResults);
               }
            finally
               {
               m_recursionDepth = savedDepth;
               }

            // Fewer keys than requested ids means some related instances were not selected by the
            // sub-query, so relationships to them are pruned from the parent results.
            if (relatedInstanceKeys.Count < instancePair.Value.Count)
               {
               SubQueryRelationship subQueryRelationship = new SubQueryRelationship(connection, recursiveQuery, this);
               RemoveUnSelectedInstances(results, subQueryRelationship, relatedInstanceKeys);
               }
            }

         // Returns the distinct keys of this level so the caller can prune its own relationships
         // against them.
         return GetRootIDs(results);
         }

      private QueryResults QueryComponentsAndResources(RepositoryConnection connection, ECQuery ecQuery, int pageSize)
         {
         if (connection == null)
            throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
         if (ecQuery == null)
            throw ThrowingPolicy.Apply(new ArgumentNullException("ecQuery"));

         string operation = connection == m_sourceRepositoryConnection ? LocalizedStrings.QuerySourceComponents : LocalizedStrings.QueryTargetComponents;

         RaiseExchangeProgress(operation);

         QueryResults results;
         results = GetPersistenceServiceByConnection(connection).ExecuteQuery(connection, ecQuery, pageSize, m_loadModifiers);

         // The progress call after the query can throw an abort; the results are disposed then,
         // since the caller never receives them.
         try
            {
            RaiseExchangeProgress(operation);
            }
         catch (ExchangeAbortedException)
            {
            results.Dispose();
            throw;
            }

         return results;
         }

      // Retrieves the backing files of the given instances from the connection into the working directory.
      private void QueryDocuments(RepositoryConnection connection, string workingDirectory, PageableContainer<IECInstance> data)
         {
         string operation = connection == m_sourceRepositoryConnection ? LocalizedStrings.QuerySourceDocuments : LocalizedStrings.QueryTargetDocuments;

         RaiseExchangeProgress(operation);

         Logger.info(operation + LocalizedStrings.Ellipsis);

         // The way the backing file relationship is indicated is inconsistent, especially due to 
         //  1. whether the related instance involved is RelationshipInstance or StructArray.
         //  2. it depends on the direction that one determins the direct and indirect relationship.
         using (PageableContainer<IECInstance> filteredContainer = FileBackedInstanceFilter.Filter(connection.Session, data))
            {
            BatchExecutionController<IECInstance> commitBatchController = new BatchExecutionController<IECInstance>(true);

            FileLoadHelper fileLoadHelper = new FileLoadHelper(this.Logger, workingDirectory);

            OperationExecutionController executionController = new OperationExecutionController(commitBatchController, new IBackedResourceProcessor[]
               {
               fileLoadHelper
               },
                  m_definition.Options.FailOnError, Logger);

            try
               {
               commitBatchController.ContinuingBatch += delegate(object sender, ContinuingBatchEventArgs e)
                  {
                  RaiseExchangeProgressOnBatchExecution(operation, e);
                  };

               // Because this is to retrieve those files, we want full file context.
               RetrieveBackingFileOperation retrieveOperation = new RetrieveBackingFileOperation(default(ResourceConflictHandling), false, true);

               GetPersistenceServiceByConnection(connection).ExecuteOperations(
                  connection,
                  filteredContainer,
                  "Retrieving documents",
                  OperationSequenceHelper.CreateSequence(new ECOperation[] { retrieveOperation }),
                  LoadModifiers.None,
                  WriteModifiers.None,
                  commitBatchController,
                  null);

               Logger.info(LocalizedStrings._0documentsRecieved, fileLoadHelper.FileCount);
               }
            catch (BatchExecutionTerminatedException ex)
               {
               // The batch controller ends the batch when a progress handler asks to abort. This
               // is turned into ExchangeAbortedException here so it is not reported as a source or
               // target failure.
               if (m_exchangeAborted)
                  {
                  throw ThrowingPolicy.Apply(new ExchangeAbortedException(ex));
                  }
               AddOrRemoveSourceTargetFail(connection, ex);

               throw;
               }
            finally
               {
               // Per-item errors are added to the report even when the operation throws.
               AddOrRemoveSourceTargetErrors(connection, executionController.Errors);
               executionController.Dispose();
               }
            }
         Logger.info(LocalizedStrings._0completed, operation);
         }

      // For recursive root queries and subqueries.
      private Dictionary<string, List<string>> HarvestAllRelatedQueryEcInstanceIds(RepositoryConnection connection, Query query, QueryResults queryResults)
         {
         if (connection == null)
            throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
         if (query == null)
            throw ThrowingPolicy.Apply(new ArgumentNullException("query"));
         if (queryResults == null)
            throw ThrowingPolicy.Apply(new ArgumentNullException("queryResults"));

         // Only direct children are harvested. A recursive query adds itself so the recursion
         // continues one level at a time until no related ids are found or the depth limit is
         // reached.
         List<Query> subQueries = query.GetChildQueries(false); // non-recursive by design
         if (query.IsRecursive)
            {
            subQueries.Add(query);
            }

         Dictionary<string, List<string>> nameList = new Dictionary<string, List<string>>(subQueries.Count);

         foreach (Query subQuery in subQueries)
            {
            SubQueryRelationship subQueryRelationship = new SubQueryRelationship(connection, subQuery, this);

            List<string> instanceIdList = HarvestRelatedInstanceIds(queryResults, subQueryRelationship);

            if (instanceIdList.Count > 0)
               {
               nameList.Add(subQuery.Name, instanceIdList);
               }
            }

         return nameList;
         }

      // This harvests all the instance IDs we'll need for filtering sub-queries by associated ECRelatedInstances with instaceIds
      private static List<string> HarvestRelatedInstanceIds(QueryResults queryResults, SubQueryRelationship subQueryRelationship)
         {
         if (queryResults == null)
            throw ThrowingPolicy.Apply(new ArgumentNullException("queryResults"));
         if (subQueryRelationship == null)
            throw ThrowingPolicy.Apply(new ArgumentNullException("subQueryRelationship"));

         List<string> instanceIdList = new List<string>(100);

         foreach (IECInstance instance in queryResults.ElementsInAllPages)
            {
            foreach (IECInstance relatedInstance in instance.GetRelationshipInstances().GetRelatedInstances(subQueryRelationship.RelationshipClass, subQueryRelationship.Direction, subQueryRelationship.TargetClass))
               {
               // Each id is kept once. The check is a linear search, so the cost grows with the
               // square of the number of related ids.
               if (!instanceIdList.Contains(relatedInstance.InstanceId))
                  {
                  instanceIdList.Add(relatedInstance.InstanceId);
                  }
               }
            }

         return instanceIdList;
         }

      private static void RemoveUnSelectedInstances(QueryResults queryResults, SubQueryRelationship subQueryRelationship,
                                                    Dictionary<ECKey, object> keys)
         {
         foreach (IECInstance instance in queryResults.ElementsInAllPages)
            {
            List<IECRelationshipInstance> unmatched = new List<IECRelationshipInstance>(instance.GetRelationshipInstances().Count);
            foreach (IECRelationshipInstance rel in instance.GetRelationshipInstances().GetRelationshipInstances(subQueryRelationship.RelationshipClass, subQueryRelationship.Direction, subQueryRelationship.TargetClass))
               {
               // Forward direction means the related instance is the relationship target; backward
               // means it is the source.
               IECInstance target = subQueryRelationship.Direction == RelatedInstanceDirection.Forward ? rel.Target : rel.Source;
               if (!keys.ContainsKey(new ECKey(target)))
                  {
                  unmatched.Add(rel);
                  }
               }
            // Removal happens after enumeration, so the relationship collection is not changed
            // while it is being read.
            foreach (IECRelationshipInstance useless in unmatched)
               {
               instance.GetRelationshipInstances().Remove(useless);
               }
            }
         }

      private static void HarvestAllEcInstanceIds(PageableContainer<IECInstance> results, List<string> idList)
         {
         foreach (IECInstance instance in results.ElementsInAllPages)
            {
            idList.Add(instance.InstanceId);
            foreach (IECInstance relat in instance.GetRelationshipInstances().GetRelatedInstances())
               {
               idList.Add(relat.InstanceId);
               }
            }
         }

      private static Dictionary<ECKey, object> GetRootIDs(PageableContainer<IECInstance> instances)
         {
         var ret = new Dictionary<ECKey, object>(instances.Count);

         foreach (IECInstance instance in instances.ElementsInAllPages)
            {
            ECKey key = new ECKey(instance);
            if (!ret.ContainsKey(key))
               {
               ret.Add(key, null);
               }
            }

         return ret;
         }

      // Reports a failure to the source or target section of the error report.
      private void AddOrRemoveSourceTargetFail(RepositoryConnection connection, Exception ex)
         {
         if (connection == m_sourceRepositoryConnection)
            {
            m_reportBuilder.SourceFail(ex);
            }
         else
            {
            m_reportBuilder.TargetFail(ex);
            }
         }

      // Adds errors to the source or target section of the error report.
      private void AddOrRemoveSourceTargetErrors(RepositoryConnection connection, List<KeyValuePair<ECKey, ExecutionError>> errors)
         {
         if (connection == m_sourceRepositoryConnection)
            {
            m_reportBuilder.AddSourceErrors(errors);
            }
         else
            {
            m_reportBuilder.AddTargetErrors(errors);
            }
         }

      /// <summary>
      /// Commits the data while remembering the source instance ids, so that the ids
      /// assigned by the target can be mapped for later commits.
      /// </summary>
      private void CommitResultsAndTrackChangingInstanceIds(PageableContainer<IECInstance> newItems, PageableContainer<IECInstance> updated, PageableContainer<IECInstance> newOrUpdated, PageableContainer<IECInstance> deleted, PageableContainer<IECInstance> fileBackedItems)
         {
         if (newOrUpdated == null)
            throw ThrowingPolicy.Apply(new ArgumentNullException("newOrUpdated"));

         // Remember the ids as they were before the commit.
         List<string> originalIds = new List<string>();
         // Ids are captured before ChangeMappedEcInstanceIds and CommitData run, because both can
         // rewrite InstanceId in place. Without this snapshot the old-to-new pairs could not be
         // recorded afterwards.
         HarvestAllEcInstanceIds(newOrUpdated, originalIds);

         // Ids already seen in earlier commits are swapped for the ids the target assigned, so
         // relationships point at existing target instances instead of creating duplicates.
         ChangeMappedEcInstanceIds(newOrUpdated);

         CommitData(newItems, updated, newOrUpdated, deleted, fileBackedItems);

         // Record the ids that the target has changed.
         AddModifiedEcInstanceIdsToMapping(newOrUpdated, originalIds);
         }

      /// <summary>
      /// This function creates two of the object sub-classes to be called when committing
      /// of data occurs; it handles regular and documented instances.
      /// 
      /// So the target repository executes the IECInstance data.
      /// </summary>
      private void CommitData(PageableContainer<IECInstance> newItems, PageableContainer<IECInstance> updated, PageableContainer<IECInstance> newOrUpdated, PageableContainer<IECInstance> deleted, PageableContainer<IECInstance> fileBackedItems)
         {
         RaiseExchangeProgress(LocalizedStrings.CommittingData);

         Logger.info(LocalizedStrings.CommittingData + LocalizedStrings.Ellipsis);

         // commit the instances to the target. Create a set of instances
         // and a set of files that have been identified for saving to a cloned
         // FRS.
         BatchExecutionController<IECInstance> commitBatchController = new BatchExecutionController<IECInstance>(true);
         FileCommitHelper fileCommitHelper = new FileCommitHelper(Logger);
         OperationExecutionController executionController = new OperationExecutionController(commitBatchController, new IBackedResourceProcessor[]
            {
            fileCommitHelper
            },
            m_definition.Options.FailOnError, Logger);
         try
            {
            // The handler is detached in the finally block, so repeated commits do not stack
            // progress callbacks.
            commitBatchController.ContinuingBatch += OnContinuingCommitDataBatch;

            // This is explicitly to write BackingFile metadata (which requires the PersistedECInstance) ahead of the file load
            IExtendedParameters extendedCommitParameters = ExtendedParameters.Create();
            // This is to pass out source repository connection for target persistence service uploading file backing file.
            NamedValueAccessor<SourceRepositoryConnectionAccessor, RepositoryConnection>.SetIn(extendedCommitParameters, m_sourceRepositoryConnection);
            // This is to remove per instance unit override to conform to the destination schema requirement, without writing extended parameter modifier every place.
            extendedCommitParameters.Add("RemovePerInstanceUnitOverrides", null);

            // Order is inserts, then updates, then insert-or-updates, then deletions, then
            // backing-file removals. All of them share one batch controller and one error
            // collection.
            if (newItems != null || updated != null || newOrUpdated != null)
               {
               Logger.info(LocalizedStrings.ComittingNewOrUpdatedItems);
               }

            if (newItems != null)
               {
               InsertData(m_targetRepositoryConnection, newItems, commitBatchController, extendedCommitParameters);
               }
            if (updated != null)
               {
               UpdateData(m_targetRepositoryConnection, updated, commitBatchController, extendedCommitParameters);
               }
            if (newOrUpdated != null)
               {
               InsertOrUpdateData(m_targetRepositoryConnection, newOrUpdated, commitBatchController, extendedCommitParameters);
               }

            if (deleted != null)
               {
               Logger.info(LocalizedStrings.ComittingDeletedItems);

               m_targetPersistenceService.ExecuteOperations(
                  m_targetRepositoryConnection,
                  deleted,
                  "ECExchange commit",
                  OperationSequenceHelper.CreateSequence(new ECOperation[] { new DeleteOperation() }),
                  LoadModifiers.None,
                  m_writeModifiers,
                  commitBatchController,
                  extendedCommitParameters);
               }

            if (fileBackedItems != null)
               {
               Logger.info(LocalizedStrings.RemovingBackedFiles);

               m_targetPersistenceService.ExecuteOperations(
                  m_targetRepositoryConnection,
                  fileBackedItems,
                  "ECExchange commit",
                  OperationSequenceHelper.CreateSequence(new ECOperation[] { new RemoveBackingFileOperation() }),
                  LoadModifiers.None,
                  m_writeModifiers,
                  commitBatchController,
                  extendedCommitParameters);
               }
            }
         catch (BatchExecutionTerminatedException ex)
            {
            // Termination because of an abort request becomes ExchangeAbortedException. Other
            // terminations are recorded as target failures and rethrown.
            if (m_exchangeAborted)
               {
               throw ThrowingPolicy.Apply(new ExchangeAbortedException(ex));
               }
            m_reportBuilder.TargetFail(ex);

            throw;
            }
         finally
            {
            commitBatchController.ContinuingBatch -= new EventHandler<ContinuingBatchEventArgs>(OnContinuingCommitDataBatch);
            m_reportBuilder.AddTargetErrors(executionController.Errors);
            executionController.Dispose();
            }

         Logger.info(LocalizedStrings._0completed, LocalizedStrings.CommittingData);
         }

      /// <summary>
      /// New instances are inserted.
      /// </summary>
      /// <param name="connection"></param>
      /// <param name="ecinstanceData"></param>
      /// <param name="commitBatchController"></param>
      /// <param name="extendedCommitParameters"></param>
      private void InsertData(RepositoryConnection connection, PageableContainer<IECInstance> ecinstanceData, BatchExecutionController<IECInstance> commitBatchController, IExtendedParameters extendedCommitParameters)
         {
         InsertOperation insertOperation = new InsertOperation();

         if (m_definition.Options.CommitRelatedInstances)
            {
            insertOperation.InsertOrUpdateRelatedInstances = true;
            }

         m_targetPersistenceService.ExecuteOperations(
            connection,
            ecinstanceData,
            "ECExchange commit (insert)",
            OperationSequenceHelper.CreateSequence(new ECOperation[] { insertOperation }),
            LoadModifiers.None,
            m_writeModifiers,
            commitBatchController,
            extendedCommitParameters);
         }

      /// <summary>
      /// Existing instances are updated.
      /// </summary>
      /// <param name="connection"></param>
      /// <param name="ecinstanceData"></param>
      /// <param name="commitBatchController"></param>
      /// <param name="extendedCommitParameters"></param>
      private void UpdateData(RepositoryConnection connection, PageableContainer<IECInstance> ecinstanceData, BatchExecutionController<IECInstance> commitBatchController, IExtendedParameters extendedCommitParameters)
         {
         UpdateOperation updateOperation = new UpdateOperation();

         if (m_definition.Options.CommitRelatedInstances)
            {
            updateOperation.InsertOrUpdateRelatedInstances = true;
            }

         m_targetPersistenceService.ExecuteOperations(
            connection,
            ecinstanceData,
            "ECExchange commit (update)",
            OperationSequenceHelper.CreateSequence(new ECOperation[] { updateOperation }),
            LoadModifiers.None,
            m_writeModifiers,
            commitBatchController,
            extendedCommitParameters);
         }

      /// <summary>
      /// Existing instances are updated and
      /// New instances are inserted - when new or updated.
      /// </summary>
      /// <param name="connection"></param>
      /// <param name="ecinstanceData"></param>
      /// <param name="commitBatchController"></param>
      /// <param name="extendedCommitParameters"></param>
      private void InsertOrUpdateData(RepositoryConnection connection, PageableContainer<IECInstance> ecinstanceData, BatchExecutionController<IECInstance> commitBatchController, IExtendedParameters extendedCommitParameters)
         {
         // This is the default operation... Overwrites any existing instance with the instance passed
         InsertOrUpdateOperation insertOrUpdateOperation = new InsertOrUpdateOperation();

         if (m_definition.Options.CommitRelatedInstances)
            {
            insertOrUpdateOperation.InsertOrUpdateRelatedInstances = true;
            }

         m_targetPersistenceService.ExecuteOperations(
            connection,
            ecinstanceData,
            "ECExchange commit (insert or update)",
            OperationSequenceHelper.CreateSequence(new ECOperation[] { insertOrUpdateOperation }),
            LoadModifiers.None,
            m_writeModifiers,
            commitBatchController,
            extendedCommitParameters);
         }


      private void DoTransformation(PageableContainer<IECInstance> newOrUpdatedItems, PageableContainer<IECInstance> newItems, PageableContainer<IECInstance> updatedItems, PageableContainer<IECInstance> deletedItems, PageableContainer<IECInstance> fileBackedItems)
         {
         // Instance transformation, after query.
         if (!m_instanceTransformationChain.Empty)
            {
            RaiseExchangeProgress(LocalizedStrings.PerformingDataTransformationBeforeCommit);

            Logger.info(LocalizedStrings.PerformingDataTransformationBeforeCommit + LocalizedStrings.Ellipsis);

            if (newOrUpdatedItems != null)
               {
               m_instanceTransformationChain.Apply(newOrUpdatedItems.ElementsInAllPages);
               }

            if (newItems != null)
               {
               m_instanceTransformationChain.Apply(newItems.ElementsInAllPages);
               }

            if (updatedItems != null)
               {
               m_instanceTransformationChain.Apply(updatedItems.ElementsInAllPages);
               }

            if (deletedItems != null)
               {
               m_instanceTransformationChain.Apply(deletedItems.ElementsInAllPages);
               }

            if (fileBackedItems != null)
               {
               m_instanceTransformationChain.Apply(fileBackedItems.ElementsInAllPages);
               }

            Logger.info(LocalizedStrings.DataTransformationFinished);
            }
         }


      private void AddModifiedEcInstanceIdsToMapping(PageableContainer<IECInstance> results, List<string> idList)
         {
         int idIndex = 0;
         foreach (IECInstance instance in results.ElementsInAllPages)
            {
            // Relies on idList being filled by HarvestAllEcInstanceIds in the same order: each
            // instance id, then the ids of its related instances. If the results are enumerated in
            // a different order or with a different count after the commit, the old ids pair with
            // the wrong instances or the index runs past the list.
            string oldId = idList[idIndex++];
            // A changed id means the target assigned a new one on insert. Only the first mapping
            // for an old key is kept, so later commits of the same source instance reuse that
            // first assigned id.
            if (oldId != instance.InstanceId) // Didn't get remapped, so put it in the keep queue
               {
               ECKey oldKey = new ECKey(instance.ClassDefinition.Schema.Name, instance.ClassDefinition.Name, oldId);
               if (!m_instanceIdMap.ContainsKey(oldKey))
                  {
                  m_instanceIdMap.Add(oldKey, instance.InstanceId);
                  }
               }

            // Chart new / old IDs for related instances (if there are any)
            foreach (IECInstance related in instance.GetRelationshipInstances().GetRelatedInstances())
               {
               string oldRelatedId = idList[idIndex++];
               if (oldRelatedId != related.InstanceId) // Didn't get remapped, so put it in the keep queue
                  {
                  ECKey oldKey = new ECKey(related.ClassDefinition.Schema.Name, related.ClassDefinition.Name, oldRelatedId);
                  if (!m_instanceIdMap.ContainsKey(oldKey))
                     {
                     m_instanceIdMap.Add(oldKey, related.InstanceId);
                     }
                  }
               }
            }
         }

      private void ChangeMappedEcInstanceIds(PageableContainer<IECInstance> results)
         {
         foreach (IECInstance instance in results.ElementsInAllPages)
            {
            if (m_modifyTargetEcInstanceIds)
               {
               MapInstanceAndRelatedInstancesToTargetIds_AndModifyTheOthers(instance);
               }
            else
               {
               MapInstanceAndRelatedInstancesToTargetIds(instance);
               }
            }
         }

      /// <summary>
      /// Maps the instanceId keys returned from the source data source to 
      /// the target data source in case the target auto-generates different 
      /// instanceIds.
      /// 
      /// The inserts into the target data source will insert the source
      /// instance ids into the target if the target has a case where they
      /// don't conflict. Those that do create unsupported relationships are
      /// mapped to new Ids when they are inserted into the target. The 
      /// array is loaded at that time and filled with the new ids.
      /// </summary>
      /// <param name="instance"></param>
      /// <returns></returns>
      private void MapInstanceAndRelatedInstancesToTargetIds(IECInstance instance)
         {
         if (instance == null)
            throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));

         string assignedId;

         // Lookup uses schema name, class name and id together, so equal ids in different classes
         // map independently.
         if (m_instanceIdMap.TryGetValue(new ECKey(instance.ClassDefinition.Schema.Name, instance.ClassDefinition.Name, instance.InstanceId), out assignedId))
            {
            instance.InstanceId = assignedId;
            }

         foreach (IECInstance relInstance in instance.GetRelationshipInstances().GetRelatedInstances())
            {
            if (m_instanceIdMap.TryGetValue(new ECKey(relInstance.ClassDefinition.Schema.Name, relInstance.ClassDefinition.Name, relInstance.InstanceId), out assignedId))
               {
               relInstance.InstanceId = assignedId;
               }
            }
         }

      private void MapInstanceAndRelatedInstancesToTargetIds_AndModifyTheOthers(IECInstance instance)
         {
         if (instance == null)
            throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));

         string assignedId;

         if (m_instanceIdMap.TryGetValue(new ECKey(instance.ClassDefinition.Schema.Name, instance.ClassDefinition.Name, instance.InstanceId), out assignedId))
            {
            instance.InstanceId = assignedId;
            }
         else
            {
            // Unmapped ids get a "Target" suffix so the inserted id differs from the source id.
            // For example, "42" becomes "42Target". This only happens when
            // ModifyTargetEcInstanceIds is set.
            instance.InstanceId = instance.InstanceId + "Target";
            }

         foreach (IECInstance relInstance in instance.GetRelationshipInstances().GetRelatedInstances())
            {
            if (m_instanceIdMap.TryGetValue(new ECKey(relInstance.ClassDefinition.Schema.Name, relInstance.ClassDefinition.Name, relInstance.InstanceId), out assignedId))
               {
               relInstance.InstanceId = assignedId;
               }
            else
               {
               relInstance.InstanceId = relInstance.InstanceId + "Target";
               }
            }
         }

      // Implements ECSession's action to import schemas
      private void ImportSchemas()
         {
         IList<IECSchema> sourceSchemas = m_sourcePersistenceService.GetConnectionSchemas(m_sourceRepositoryConnection, false);

         // A source with no schemas, or a target that cannot import schemas, fails before any
         // schema is imported.
         if (sourceSchemas.Count < 1)
            {
            throw ThrowingPolicy.Apply(new SchemaNotSupportedException(LocalizedStrings.SourceDoesntContainAnySchemas));
            }

         PersistenceServicePolicy targetPolicy = m_targetPersistenceService.GetRepositoryConnectionPolicy(m_targetRepositoryConnection, null);

         if (!targetPolicy.SchemaImport.Supported)
            {
            throw ThrowingPolicy.Apply(new SchemaNotSupportedException(LocalizedStrings.TargetDoesntSupportSchemaImport));
            }

         Dictionary<string, IECSchema> existingSchemas = new Dictionary<string, IECSchema>();

         IList<IECSchema> targetSchemas = m_targetPersistenceService.GetConnectionSchemas(m_targetRepositoryConnection, true);
         foreach (IECSchema schema in targetSchemas)
            {
            existingSchemas.Add(schema.Name, schema);
            }

         Dictionary<string, IECSchema> schemasAdded = new Dictionary<string, IECSchema>();

         foreach (IECSchema sourceSchema in sourceSchemas)
            {
            if (StandardSchemas.SchemaShouldNotBeImported(sourceSchema.FullName))
               {
               // EC3 compliance, this is just a fail-safe.
               continue;
               }

            SupplementalSchemaMetaData supplementalSchemaMetaData;

            if (!SupplementalSchemaMetaData.TryGetFromSchema(sourceSchema, out supplementalSchemaMetaData))
               {
               string result = m_targetPersistenceService.SupportsSchema(m_targetRepositoryConnection, m_targetRepositoryConnection.RepositoryIdentifier.ECPluginID, sourceSchema.Name,
                                  sourceSchema.VersionMajor, sourceSchema.VersionMinor, SchemaMatchType.Exact);

               // An empty result means the target has no exact match for this name and version. A
               // schema with the same name but a different version is then a mismatch and stops
               // the import.
               if (string.IsNullOrEmpty(result))
                  {
                  // Schema does not exist on target... test for complete compatibility with what exists
                  IECSchema targetSchema;
                  if (existingSchemas.TryGetValue(sourceSchema.Name, out targetSchema))
                     {
                     // Target has a schema compatible by name/version but incompatible with source
                     var schemaMismatchException = new RepositorySchemaMismatchException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.TargetContainsSchema0WhichIsNotCompatibleWithSourceSchema1, targetSchema.FullName, sourceSchema.FullName));
                     throw ThrowingPolicy.Apply(schemaMismatchException);
                     }

                  // Primary schemas are imported first, and supplemental schemas are skipped in
                  // this loop. This guarantees a primary schema exists before its supplements are
                  // imported below.
                  m_targetPersistenceService.ImportSchema(m_targetRepositoryConnection, m_targetRepositoryConnection.RepositoryIdentifier.ECPluginID, sourceSchema, null);

                  schemasAdded.Add(sourceSchema.Name, sourceSchema);
                  }
               }
            }

         // Supplemental schemas are imported once their primary schema has been imported.
         if (targetPolicy.SupportsSupplementedSchemas.Supported)
            {
            foreach (IECSchema sourceKeyRef in sourceSchemas)
               {
               SupplementalSchemaMetaData metaData;
               if (SupplementalSchemaMetaData.TryGetFromSchema(sourceKeyRef, out metaData))
                  {
                  // Supplements are imported only for primaries added in this call, and only for
                  // purposes the target policy accepts: units or custom.
                  if (schemasAdded.ContainsKey(metaData.PrimarySchemaName))
                     {
                     if (metaData.SupplementalSchemaPurpose == SupplementalSchemaMetaData.StandardPurpose.Units)
                        {
                        if (targetPolicy.SupportsSupplementedSchemas.ImportsSupplementalSchemasForUnits == false)
                           {
                           continue;
                           }
                        }
                     else
                        {
                        if (targetPolicy.SupportsSupplementedSchemas.ImportsSupplementalSchemasForCustomPurposes == false)
                           {
                           continue;
                           }
                        }
                     m_targetPersistenceService.ImportSchema(m_targetRepositoryConnection, m_targetRepositoryConnection.RepositoryIdentifier.ECPluginID, sourceKeyRef, null);
                     }
                  }
               }
            }
         }

      #endregion

      public InstanceTransformationChain InstanceTransformationChain
         {
         get { return m_instanceTransformationChain; }
         }

      internal bool ModifyTargetEcInstanceIds
         {
         get { return m_modifyTargetEcInstanceIds; }
         set { m_modifyTargetEcInstanceIds = value; }
         }

      /// <summary>
      /// Gets the result of the exchange. It returns ExchangeResult.None if exchange wasn't started
      /// </summary>
      public ExchangeResult Result
         {
         get
            {
            return m_reportBuilder == null
                      ? ExchangeResult.None
                      : m_reportBuilder.Result;
            }
         }

      /// <summary>
      /// This gives the overall progress (out of 100) for the engine
      /// </summary>
      private int OverallProgress
         {
         get { return (int) m_overallProgress; }
         set { m_overallProgress = value; }
         }
      /// <summary>
      /// Returns the ECExchange Engine Definition Object
      /// </summary>
      public Definition Definition
         {
         get { return m_definition; }
         }

      /// <summary>
      /// Returns the ExchangeLogger object used for logging purposes.
      /// </summary>
      private ExchangeLogger Logger
         {
         get { return m_logger; }
         }

      private void ConnectToSourceRepository()
         {
         RaiseExchangeProgress(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.Opening0Session, m_definition.Source.RepositoryIdentifier.DisplayLabel));

         // Connect to source data provider.
         ConnectionFormatInfo sourceFormat = m_sourceRepositoryConnectionService.GetConnectionFormat(m_ecSession, m_definition.Source.RepositoryIdentifier.ECPluginID, true, null);
         // Log the source connection information.
         Logger.info(LocalizedStrings.OpeningSourceSession + " " + m_definition.Source.RepositoryIdentifier.DisplayLabel + " " + ConnectionInfoToString(m_definition.Source, sourceFormat));

         if (BeforeOpenSourceConnection != null)
            {
            BeforeOpenSourceConnection(this, EventArgs.Empty);
            }

         try
            {
            m_sourceRepositoryConnection = ConnectToRepository(m_ecSession, m_definition.Source);

            SetWorkingDirectory(m_sourceRepositoryConnection, SourcePersistenceService);
            }
         catch (Exception exception)
            {
            throw ThrowingPolicy.Apply(new RepositoryConnectionFailedException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.The0ECRepository1IsNotAvailable, LocalizedStrings.Source, m_definition.Source.RepositoryIdentifier.DisplayLabel), exception));
            }

         if (AfterOpenSourceConnection != null)
            {
            AfterOpenSourceConnection(this, new ConnectionEventArgs(m_sourceRepositoryConnection));
            }

         Logger.info(LocalizedStrings.SessionOpenedSuccessfully);
         }

      private void ConnectToTargetRepository()
         {
         RaiseExchangeProgress(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.Opening0Session, m_definition.Target.RepositoryIdentifier.DisplayLabel));
         RepositoryIdentifier repositoryIdentifier;

         //Check if we must create a repository if it doesn't exist
         if (m_definition.Target.CreationInfo != null && m_definition.Target.CreationInfo.CreateOnExchange)
            {
            repositoryIdentifier = CreateTargetRepository();
            }
         else
            {
            repositoryIdentifier = m_definition.Target.RepositoryIdentifier;
            }


         ConnectionFormatInfo targetFormat = m_targetRepositoryConnectionService.GetConnectionFormat(m_ecSession, m_definition.Target.RepositoryIdentifier.ECPluginID, true, null);
         // Log the target connection information.
         Logger.info(LocalizedStrings.OpeningTargetSession + " " + m_definition.Target.RepositoryIdentifier.DisplayLabel + " " + ConnectionInfoToString(new RepositoryConnectionInfo(repositoryIdentifier, m_definition.Target.ConnectionInfo), targetFormat));
         if (BeforeOpenTargetConnection != null)
            {
            BeforeOpenTargetConnection(this, EventArgs.Empty);
            }

         try
            {
            // When the repository is created on exchange, the connection uses the identifier
            // returned by Create rather than the one in the definition.
            m_targetRepositoryConnection = ConnectToRepository(m_ecSession, repositoryIdentifier.ECPluginID, repositoryIdentifier.Location, m_definition.Target.ConnectionInfo);

            SetWorkingDirectory(m_targetRepositoryConnection, TargetPersistenceService);
            }
         catch (Exception exception)
            {
            throw ThrowingPolicy.Apply(new RepositoryConnectionFailedException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.The0ECRepository1IsNotAvailable, LocalizedStrings.Target, m_definition.Target.RepositoryIdentifier.DisplayLabel), exception));
            }

         if (AfterOpenTargetConnection != null)
            {
            AfterOpenTargetConnection(this, new ConnectionEventArgs(m_targetRepositoryConnection));
            }

         // Now import schemas if we created a new repository
         if ((m_definition.Target.CreationInfo != null && m_definition.Target.CreationInfo.CreateOnExchange) ||
             m_definition.Options.ImportSchemas)
            {
            ImportSchemas();
            }
         Logger.info(LocalizedStrings.SessionOpenedSuccessfully);
         }

      private static string ConnectionInfoToString(RepositoryConnectionInfo rConnectionInfo, ConnectionFormatInfo connectionFormatInfo)
         {
         string result = string.Empty;
         string location = rConnectionInfo.RepositoryIdentifier.Location;
         result += "{" + LocalizedStrings.Location + ": " + (!string.IsNullOrEmpty(location) ? "\"" + location + "\"" : LocalizedStrings.EmptyValue) + "},";

         ConnectionInfo connectionInfo = rConnectionInfo.ConnectionInfo;
         if (connectionInfo != null && connectionInfo.Fields != null && connectionInfo.Fields.Length > 0)
            {
            foreach (ConnectionFieldInfo fieldInfo in connectionInfo.Fields)
               {
               ConnectionFormatFieldInfo formatFieldInfo = connectionFormatInfo.GetField(fieldInfo.ID);
               if (formatFieldInfo == null)
                  {
                  result += "{Unknown ConnectionFieldInfo: " + fieldInfo.Value + "},";
                  continue;
                  }

               if (!formatFieldInfo.Masked)
                  {
                  result += "{" + formatFieldInfo.DisplayName + ": " + fieldInfo.Value + "},";
                  }
               }
            }

         // Removes the trailing comma. The location entry is always present, so the string is
         // never empty. Masked fields, such as passwords, are left out of the log.
         return result.Remove(result.Length - 1);
         }

      private RepositoryConnection ConnectToRepository(ECSession ecSession, RepositoryConnectionInfo repositoryConnectionInfo)
         {
         return ConnectToRepository(ecSession, repositoryConnectionInfo.RepositoryIdentifier.ECPluginID, repositoryConnectionInfo.RepositoryIdentifier.Location, repositoryConnectionInfo.ConnectionInfo);
         }

      private RepositoryConnection ConnectToRepository(ECSession ecSession, string ecPluginID, string location, ConnectionInfo connectionInfo)
         {
         // Both sides are opened through the target connection service.
         return m_targetRepositoryConnectionService.Open(ecSession, ecPluginID, location, connectionInfo, null);
         }

      //Creates a repository based off what is set in the definition file
      private RepositoryIdentifier CreateTargetRepository()
         {
         ICollection<IECClass> creationProperties = m_targetRepositoryConnectionService.GetCreationProperties(m_ecSession, m_definition.Target.RepositoryIdentifier.ECPluginID, null);
         IECClass[] entryClass = new IECClass[creationProperties.Count];
         creationProperties.CopyTo(entryClass, 0);
         // Only the first creation class is filled. Definition property names must exist on that
         // class.
         IECInstance ecInstance = entryClass[0].CreateInstance();
         foreach (string propertyName in m_definition.Target.CreationInfo.Properties.Keys)
            {
            string value = m_definition.Target.CreationInfo.Properties[propertyName];
            ecInstance[propertyName].StringValue = value;
            }

         return m_targetRepositoryConnectionService.Create(m_ecSession, m_definition.Target.RepositoryIdentifier.ECPluginID, ecInstance, null);
         }

      private void OpenConnectionsAndSession()
         {
         if (m_manageConnections == false)
            {
            // We won't open the connections for auto managed connections.
            return;
            }

         // Create, or enlist in, a an existing session for these repository connections.
         m_ecSession = SessionManager.CreateSession();

         // Connect to source data provider
         ConnectToSourceRepository();

         try
            {
            // Connect to target data provider
            ConnectToTargetRepository();
            }
         catch
            {
            CloseSourceConnection();
            throw;
            }
         }

      private void CloseConnectionsAndSession()
         {
         if (m_manageConnections == false)
            {
            // We won't close the connections for auto managed connections.
            return;
            }

         CloseSourceConnection();
         CloseTargetConnection();

         SessionManager.CloseSession(m_ecSession);
         }

      private void CloseSourceConnection()
         {
         if (m_manageConnections == false)
            {
            // We won't close the connections for auto managed connections.
            return;
            }

         if (m_sourceRepositoryConnection != null)
            {

            RaiseExchangeProgress(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.Closing0Session, m_definition.Source.RepositoryIdentifier.DisplayLabel));
            Logger.info(LocalizedStrings.ClosingSourceSession + LocalizedStrings.Ellipsis);

            ConnectionState sourceConnectionState = m_sourceRepositoryConnectionService.GetState(m_sourceRepositoryConnection, null);

            // Open and close events fire only for connections that are actually open. Closing
            // twice is harmless.
            if (sourceConnectionState == ConnectionState.Open)
               {
               if (BeforeCloseSourceConnection != null)
                  {
                  BeforeCloseSourceConnection(this, new ConnectionEventArgs(m_sourceRepositoryConnection));
                  }

               m_sourceRepositoryConnectionService.Close(m_sourceRepositoryConnection, null);

               if (AfterCloseSourceConnection != null)
                  {
                  AfterCloseSourceConnection(this, new ConnectionEventArgs(m_sourceRepositoryConnection));
                  }
               }
            Logger.info(LocalizedStrings.SessionClosed);
            }
         }

      private void CloseTargetConnection()
         {
         if (m_manageConnections == false)
            {
            // We won't close the connections for auto managed connections.
            return;
            }

         if (m_targetRepositoryConnection != null)
            {
            RaiseExchangeProgress(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.Closing0Session, m_definition.Target.RepositoryIdentifier.DisplayLabel));
            Logger.info(LocalizedStrings.ClosingTargetSession + LocalizedStrings.Ellipsis);

            ConnectionState targetConnectionState = m_targetRepositoryConnectionService.GetState(m_targetRepositoryConnection, null);

            if (targetConnectionState == ConnectionState.Open)
               {
               if (BeforeCloseTargetConnection != null)
                  {
                  BeforeCloseTargetConnection(this, new ConnectionEventArgs(m_targetRepositoryConnection));
                  }

               m_targetRepositoryConnectionService.Close(m_targetRepositoryConnection, null);

               if (AfterCloseTargetConnection != null)
                  {
                  AfterCloseTargetConnection(this, new ConnectionEventArgs(m_targetRepositoryConnection));
                  }
               }

            Logger.info(LocalizedStrings.SessionClosed);
            }
         }

      private static string MakeUniqueWorkingDirectoryPath()
         {
         string tempPath = Path.GetTempPath();
         string result = Path.Combine(tempPath, Guid.NewGuid().ToString());
         return result;
         }

      // Makes sure a file backable repository has an existing working directory.
      private void SetWorkingDirectory(RepositoryConnection repositoryConnection, PersistenceService persistenceService)
         {
         if (repositoryConnection == null)
            throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryConnection"));

         PersistenceServicePolicy policy = persistenceService.GetRepositoryConnectionPolicy(repositoryConnection, null);

         if (policy.FileBackable.Supported)
            {
            string workingDirectory;
            // A directory that is already registered is recreated if it is missing. Otherwise a
            // unique directory under the temp path is created and registered for the connection.
            if (WorkingDirectoryManager.TryGet(repositoryConnection, out workingDirectory))
               {
               Directory.CreateDirectory(workingDirectory);
               }
            else
               {
               workingDirectory = MakeUniqueWorkingDirectoryPath();
               Directory.CreateDirectory(workingDirectory);
               WorkingDirectoryManager.Set(repositoryConnection, workingDirectory);
               }

            Logger.info(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.WorkingDirectoryForRepository0Is1, repositoryConnection.DisplayLabel, workingDirectory));
            }
         }

      private void OnContinuingCommitDataBatch(object sender, ContinuingBatchEventArgs e)
         {
         RaiseExchangeProgressOnBatchExecution(LocalizedStrings.CommittingData, e);
         }

      #region Ex Prog
      // Used by the batch controller Continuing
      private void RaiseExchangeProgressOnBatchExecution(string operation, ContinuingBatchEventArgs e)
         {
         if (ExchangeProgress != null)
            {
            ExchangeProgressEventArgs eventArgs = new ExchangeProgressEventArgs(operation, OverallProgress);

            ExchangeProgress(this, eventArgs);

            if (eventArgs.Abort)
               {
               // The abort is only flagged here and the batch is cancelled. The exception is
               // raised later, when the caller catches BatchExecutionTerminatedException.
               m_exchangeAborted = true;

               e.Cancel = true;
               e.ReasonForCancel = LocalizedStrings.ExchangeProcessAborted;
               }
            }
         }

      // Throws an exception if the exchange is aborted.
      private void RaiseExchangeProgress(string operation)
         {
         RaiseExchangeProgress(operation, true);
         }

      // Throws an exception if checkAbort is true and exchange aborted
      private void RaiseExchangeProgress(string operation, bool checkAbort)
         {
         if (ExchangeProgress != null)
            {
            ExchangeProgressEventArgs eventArgs = new ExchangeProgressEventArgs(operation, OverallProgress);

            ExchangeProgress(this, eventArgs);

            // m_exchangeAborted stops a second exception once an abort has been raised. The flag
            // is never reset, so later progress events on this engine do not throw.
            if (checkAbort && eventArgs.Abort && !m_exchangeAborted)
               {
               // Doing this here allows us to consolidate RaiseExchangeProgress with
               // an exchange aborted flag.
               m_exchangeAborted = true;

               // Exchange was aborted... Throw ExchangeAbortedException in a managed context.
               throw ThrowingPolicy.Apply(new ExchangeAbortedException());
               }
            }
         }

      private void RaiseAfterQueryEvent(RepositoryConnection connection, string queryName,
                                              ref PageableContainer<IECInstance> results)
         {
         if (AfterQuery != null)
            {
            AfterQueryEventArgs eventArgs = new AfterQueryEventArgs(connection, m_definition.Queries[queryName],
                                                                    results);

            AfterQuery(this, eventArgs);

            results = eventArgs.Results;
            }
         }

      // Returns true if handled and sets out rejectedKeys
      private bool RaiseDifferencingDiscoverDeleted(ObjectSetComparer comparer, List<ECKey> deletedKeys, out List<ECKey> rejectedKeys)
         {
         rejectedKeys = new List<ECKey>();
         if (DifferencingDiscoverDeleted == null)
            {
            return false;
            }

         DifferencingDiscoverDeletedEventArgs eventArgs = new DifferencingDiscoverDeletedEventArgs(m_sourceRepositoryConnection, comparer, deletedKeys);

         DifferencingDiscoverDeleted(this, eventArgs);

         if (eventArgs.Handled)
            {
            rejectedKeys = eventArgs.RejectedKeys;
            }
         // Rejected keys are taken only when the handler sets Handled. Otherwise an empty list is
         // returned.
         return eventArgs.Handled;
         }

      #endregion

      /// <summary>
      /// Saves the Exchange report to specified path.
      /// </summary>
      /// <param name="path"></param>
      public void SaveErrorReport(string path)
         {
         // None means no report builder exists. The constructors always create one, so this check
         // relies on the builder's own Result being None before a run.
         if (this.Result == ExchangeResult.None)
            {
            throw new System.Exception(LocalizedStrings.CannotSaveErrorReportExchangeNotStartedOrIncomplete);
            }

         m_reportBuilder.SaveReport(path);
         }

      /// <summary>
      /// Increments the overall progress of the engine.
      /// </summary>
      /// <param name="value"></param>
      private void IncrementProgress(double value)
         {
         if (value < 0)
            throw ThrowingPolicy.Apply(new ArgumentOutOfRangeException("value"));

         m_overallProgress += value;

         // Progress is capped at 100 to absorb rounding when query shares are summed.
         if (m_overallProgress > 100)
            {
            m_overallProgress = 100;
            }
         }

      // Writes the actual result to logger, returns a string describing the result.
      private string LogReportStatus()
         {
         string result = LocalizedStrings.IncorrectExchangeResult;
         switch (m_reportBuilder.Result)
            {
            case ExchangeResult.Aborted:
               result = LocalizedStrings.Aborted;
               Logger.warning(result);
               break;
            case ExchangeResult.Failed:
               result = LocalizedStrings.Failed;
               Logger.error(result);
               break;
            case ExchangeResult.CompletedWithErrors:
               result = LocalizedStrings.CompletedWithErrors;
               Logger.warning(result);
               break;
            case ExchangeResult.Succeed:
               result = LocalizedStrings.Completed;
               Logger.info(result);
               break;
            }
         return result;
         }

      public PersistenceService SourcePersistenceService
         {
         get
            {
            return m_sourcePersistenceService;
            }
         set
            {
            m_sourcePersistenceService = value;
            }
         }

      public PersistenceService TargetPersistenceService
         {
         get
            {
            return m_targetPersistenceService;
            }
         set
            {
            m_targetPersistenceService = value;
            }
         }

      private PersistenceService GetPersistenceServiceByConnection(RepositoryConnection connection)
         {
         if (connection == m_sourceRepositoryConnection)
            {
            return m_sourcePersistenceService;
            }
         else
            {
            return m_targetPersistenceService;
            }
         }

      public RepositoryConnectionService SourceRepositoryConnectionService
         {
         get
            {
            return m_sourceRepositoryConnectionService;
            }
         set
            {
            m_sourceRepositoryConnectionService = value;
            }
         }

      public RepositoryConnectionService TargetRepositoryConnectionService
         {
         get
            {
            return m_targetRepositoryConnectionService;
            }
         set
            {
            m_targetRepositoryConnectionService = value;
            }
         }
      }
   }
