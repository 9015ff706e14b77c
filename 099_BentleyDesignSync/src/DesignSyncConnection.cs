using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.Collections;
using Bentley.Exceptions;

// Repository
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence.Operations;

// Diagnostics
using Bentley.Logging;

// ECXA
using Bentley.ECExchange;
using Bentley.ECExchange.Differencing;

using Bentley.DesignSync.Interfaces;
using Bentley.DesignSync.Utilities;


namespace Bentley.DesignSync
{
    /// <summary>
    /// Represents an open connection between the host application (such as Bentley MicroStation) and an iModel Hub repository. 
    /// It is this connection that has the required credentials to access certain iModel Hub repositories or documents. 
    /// </summary>
    public abstract class DesignSyncConnection
    {
        private IHostAppDesignSyncConnection m_hostManager;
        
        // Repository specific
        private Bentley.ECSystem.Repository.RepositoryConnection m_connection;
        private IECSchema m_designSyncSchema;

        /// <summary>
        /// Gets a connection to the given revision.
        /// </summary>
        /// <param name="revision"></param>
        /// <returns></returns>
        public virtual DesignSyncConnection GetRevision(string revision) { throw new NotSupportedException(); }

        /// <summary>
        /// Recovers the given revision.
        /// </summary>
        /// <param name="revision"></param>
        /// <param name="commitMessage"></param>
        /// <param name="isMajorRevision"></param>
        /// <returns></returns>
        public virtual bool RecoverRevision(string revision, string commitMessage, bool isMajorRevision) { throw new NotSupportedException(); }

        /// <summary>
        /// Merges two revisions.
        /// </summary>
        /// <param name="firstRevision"></param>
        /// <param name="secondRevision"></param>
        /// <param name="commitMessage"></param>
        /// <returns></returns>
        public virtual bool MergeRevisions(string firstRevision, string secondRevision, string commitMessage) { throw new NotSupportedException(); }

        /// <summary>
        /// HostManager object.
        /// </summary>
        public IHostAppDesignSyncConnection HostManager
        {
            get
            {
                return m_hostManager;
            }
        }

        internal static ILogger Logger
        {
            get
            {
                return s_logger;
            }
        }

        /// <summary>
        /// CONSTRUCTOR
        /// </summary>
        /// <param name="hostManager"></param>
        /// <param name="connection"></param>
        protected DesignSyncConnection(IHostAppDesignSyncConnection hostManager, Bentley.ECSystem.Repository.RepositoryConnection connection)
        {
            if (hostManager == null)
            {
                Logger.error("hostManager object in DesignSyncConnection constructor is null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("hostManager"));
            }

            if (connection == null)
            {
                Logger.error("connection object in DesignSyncConnection constructor is null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }

            m_hostManager = hostManager;
            m_connection = connection;

            Logger.debug("DesignSyncConnection constructor called with 3 parameters");
        }

        /// <summary>
        /// This initializes an iModel Hub repository to use the DesignSync schema, and it adds the first transaction log entry. 
        /// This method is exposed to allow applications the most control over how and when they populate an empty repository with DesignSync schema information.
        /// </summary>
        /// <param name="commitMessage"></param>
        public virtual void Initialize(string commitMessage)
        {
            // Importing the schema first means the log queries below and AddTransactionLogEntry
            // can find the TransactionLog class.
            this.GetDesignSyncSchema(true);
            // Count is never negative, so any non-null list counts as already initialized.
            // GetAllTransactionLogInstances returns null when there are no entries or no schema,
            // and only then is the first entry written.
            if (this.GetAllTransactionLogInstances() != null && this.GetAllTransactionLogInstances().Count >= 0)
            {
                // Already initialized, why initialize again. 
                return;
            }

            // Using "ChangeSet" instead of IECChangeSet
            Bentley.EC.Persistence.ChangeSet changeSet = new Bentley.EC.Persistence.ChangeSet();
            // An empty change set is logged, so the first revision, "1.1", marks the initial
            // state.
            this.AddTransactionLogEntry(changeSet, commitMessage, null, null, false);
            changeSet.Dispose();
        }

        /// <summary>
        /// Gets the information about the connection to the iModel Hub repository.
        /// </summary>
        public Bentley.ECSystem.Repository.RepositoryConnection Connection
        {
            get
            {
                return m_connection;
            }
        }

        /// <summary>
        /// Fetches all instances from iModel Hub repository meeting the supplied query criteria. The instances are returned to the host application in ECObjects format.
        /// </summary>
        /// <param name="query">A SELECT ECSQL query to execute in the iModel Hub repository. FROM and WHERE clauses are supported, however NAVIGATION properties in the WHERE clause are not supported.</param>
        /// <param name="pageSize">The number of instances to be returned by the query. A 0 value will return the default number of instances. A -1 value will return all instances that satisfy the query criteria</param>
        /// <param name="loadModifiers"></param>
        /// <param name="extendedParameters"></param>
        /// <param name="queryRelatedInstances">false - Explicit Relationships will be returned; true - Explicit Relationships and related instances will be returned</param>
        /// <returns>Returns instances retrieved from repository</returns>
        public virtual QueryResults QueryRepository(ECQuery query, int pageSize, LoadModifiers loadModifiers, IExtendedParameters extendedParameters, bool queryRelatedInstances)
        {
            Logger.info("In QueryRepository method...");
            if (query == null)
            {
                Logger.error("query object in QueryRepository function is null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("query"));
            }

            if (ConnectionState.Open != DesignSyncHelper.GetConnectionState(this.Connection, extendedParameters))
            {
                Logger.error("Unable to get connection state in QueryRepository function");
                throw new LocationNotFoundException("Repository Couldnot be accessed");
            }

            if (queryRelatedInstances)
            {
                QueryHelper.SelectAllRelatedInstances(query, selectAllProperties: false, maxDepth: 1);
            }

            QueryResults results = PersistenceServiceFactory.GetService().ExecuteQuery(this.Connection, query, pageSize, loadModifiers, extendedParameters);
            Logger.debug("Total number of instances returned: " + Convert.ToString(results.Count));
            return results;
        }

        /// <summary>
        /// Fetches all instances from iModel Hub repository meeting the supplied query criteria. The instances are returned to the host application in ECObjects format. This is used by Quickbuild.
        /// </summary>
        /// <param name="query">A SELECT ECSQL query to execute in the iModel Hub repository. FROM and WHERE clauses are supported, however NAVIGATION properties in the WHERE clause are not supported</param>
        /// <param name="pageSize">The number of instances to be returned by the query. A 0 value will return the default number of instances. A -1 value will return all instances that satisfy the query criteria</param>
        /// <param name="loadModifiers"></param>
        /// <param name="extendedParameters"></param>
        /// <param name="selectExplicitRelationships">False - Explicit Relationships will be returned; True - Explicit Relationships and related instances will be returned</param>
        /// <param name="transformHandler">Provides notification prior to and after transforming instances. This parameter must be set to null</param>
        /// <returns>Returns instances retrieved from repository</returns>
        public virtual IList<IECInstance> QueryRepository(ECQuery query, int pageSize, LoadModifiers loadModifiers, IExtendedParameters extendedParameters, bool selectExplicitRelationships, ITransformHandler transformHandler)
        {
            return DesignSyncHelper.QueryRepository(this.Connection, query, pageSize, loadModifiers, extendedParameters, selectExplicitRelationships, transformHandler);
        }

        /// <summary>
        /// Updates a iModel Hub repository with the supplied set of instance changes.
        /// </summary>
        /// <param name="changeSet">A ChangeSet containing IECInstances that reflect the changes (created, modified, or deleted) to push to models. This parameter must not be null.</param>
        /// <param name="commitMessage">The comment description associated with this set of changes.</param>
        /// <param name="writeModifiers"></param>
        /// <param name="preCommitSequence">A collection of operations that should be performed before the ChangeSet is committed.</param>
        /// <param name="postCommitSequence">A collection of operations that should be performed after the ChangeSet is committed.</param>
        /// <param name="batchExecutionController"></param>
        /// <param name="extendedParameters">See <see cref="Bentley.EC.Persistence.PersistenceService.CommitChangeSet"></see> and <see cref="Bentley.EC.Persistence.ExtendedParameterNames"></see></param>
        /// <param name="transformHandler">Required to receive notification prior to and after transforming instances. Passing null will skip the notifications and transformations.</param>
        /// <param name="isMajorRevision">true - this revision will be a major revision; false - will not be a major revision</param>
        public virtual void UpdateRepository(ChangeSet changeSet, string commitMessage, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters, ITransformHandler transformHandler, bool isMajorRevision)
        {
            // When no handler is given, the original change set is committed, and the finally
            // block then skips the Dispose because the two references are equal.
            ChangeSet transformedChangeSet = changeSet;
            try
            {
                if (transformHandler != null)
                {
                    transformedChangeSet = TransformChangeSet(changeSet, transformHandler);
                }

                CommitChangeSet(transformedChangeSet, commitMessage, writeModifiers, preCommitSequence, postCommitSequence, batchExecutionController, extendedParameters);

                UpdateRepositoryChangeSetCommittedEventArgs args = new UpdateRepositoryChangeSetCommittedEventArgs();
                // Subscribers are told about the commit before the log entry is written, so a
                // failure while logging still leaves the data committed.
                this.OnUpdateRepositoryChangeSetCommitted(args);

                // The log entry stores the untransformed change set, as the caller supplied it,
                // even when a transformed copy was committed.
                AddTransactionLogEntry(changeSet, commitMessage, batchExecutionController, extendedParameters, isMajorRevision);
            }
            catch(Exception)
            {
                throw;
            }
            finally
            {
                // Only a copy made by TransformChangeSet is disposed; the caller's change set
                // stays owned by the caller.
                if (transformedChangeSet != changeSet)
                {
                    transformedChangeSet.Dispose();
                }
            }
        }

        internal void OnUpdateRepositoryChangeSetCommitted(UpdateRepositoryChangeSetCommittedEventArgs e)
        {
            if (UpdateRepositoryChangeSetCommitted != null)
            {
                UpdateRepositoryChangeSetCommitted(this, e);
            }
        }

        public event EventHandler<UpdateRepositoryChangeSetCommittedEventArgs> UpdateRepositoryChangeSetCommitted;

        internal virtual void CommitChangeSet(ChangeSet changeSet, string commitMessage, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
        {
            Logger.info("In CommitChangeSet method ... ");

            if (changeSet == null)
            {
                Logger.error("changeset is null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("changeSet"));
            }

            // Validate the state of the repository
            if (ConnectionState.Open != DesignSyncHelper.GetConnectionState(this.Connection, extendedParameters))
            {
                Logger.error("Repository could not be accessed");
                throw new LocationNotFoundException("Repository could not be accessed");
            }

            // check to see if we are trying to push multiple ECInstances having a Duplicate SyncKey 
            Dictionary<IECKey, int> syncIDDictionary = new Dictionary<IECKey, int>();
    	    foreach (IECInstance instance in changeSet)
            {
                ECKey tempKey = Bentley.ECExchange.Differencing.Utility.GetSyncKey(instance, true, true);

                if (syncIDDictionary.ContainsKey(tempKey))
                {
                    throw new ArgumentException(String.Format("An item with duplicate SyncKey= {0} already exist for instance {1}", tempKey, instance));
                }
                else
                {
                    syncIDDictionary.Add(tempKey, 1);
                }
    	    }
            syncIDDictionary.Clear();
            syncIDDictionary = null;

            // Update the repository using the PersistenceService
            try
            {
                Logger.debug("ChangeSet instance count : " + changeSet.Count);
                // Nothing is written to the repository until all SyncKeys have been checked.
                PersistenceServiceFactory.GetService().CommitChangeSet(Connection, changeSet, commitMessage, writeModifiers, preCommitSequence, postCommitSequence, batchExecutionController, extendedParameters);
                Logger.debug("ChangeSet persisted");
            }
            catch (Exception e)
            {
                Logger.error("Error persisting changeset. Internal Error : " + e.Message);
                throw;
            }
    	}

    	internal static ChangeSet TransformChangeSet(ChangeSet changeSet, ITransformHandler transformHandler)
    	{
            Logger.info("In TransformChangeSet method ... ");

            if (transformHandler == null)
            {
                return null;
            }

            TransformManager transformManager = new TransformManager(transformHandler);
            ChangeSet transormedChangeSet = transformManager.TransformChangeSet(changeSet);
            return transormedChangeSet;
        }


        // Update helper functions

        /// <summary>
        /// Compares two collections of IECInstances.
        /// </summary>
        /// <param name="sourceList"></param>
        /// <param name="targetList"></param>
        /// <returns></returns>
        public virtual ObjectSetComparer CompareModels(IEnumerable<IECInstance> sourceList, IEnumerable<IECInstance> targetList)
        {
            Logger.info("In CompareModels method");

            if (sourceList == null)
            {
                Logger.error("sourceList is Null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceList"));
            }

            if (targetList == null)
            {
                Logger.error("targetList is Null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("targetList"));
            }

            // Create source list hashed object list
            bool isSource = true;
            InstanceHasher hasher = HostManager.GetInstanceHasher();          
            if (hasher == null)
            {
               // The host's hasher is preferred; the default one is created with isSource set to
               // true and is shared by both the source and the target sets.
               hasher = new Bentley.DesignSync.Differencing.DesignSyncInstanceHasher(isSource);    
            }

            bool appliesSyncId = true;

            // Since we allow non-standard relationships per the DesignSync Specification, already existing non-standard relationships short of ECID will be nicely compared.
            // For relationships in the model that lack it, we fall back to the 'unique by class + props' algorithm to get uniqueness.
            // Step1: Inject a "ReferenceTypeRelationship" custom attribute to facilitate this comparision.
            foreach (IECInstance instance in sourceList)
            {
                IECClass ecClass = instance.ClassDefinition;
                if (ecClass is IECRelationshipClass && ecClass.GetCustomAttributes("ReferenceTypeRelationship") == null)
                {
                    IECInstance ecCAInstance = StandardSchemas.Bentley_Standard_CustomAttributes["ReferenceTypeRelationship"].CreateInstance();
                    ecClass.SetCustomAttribute(ecCAInstance);
                }
            }

            foreach (IECInstance instance in targetList)
            {
                IECClass ecClass = instance.ClassDefinition;
                if (ecClass is IECRelationshipClass && ecClass.GetCustomAttributes("ReferenceTypeRelationship") == null)
                {
                    IECInstance ecCAInstance = StandardSchemas.Bentley_Standard_CustomAttributes["ReferenceTypeRelationship"].CreateInstance();
                    ecClass.SetCustomAttribute(ecCAInstance);
                }
            }

            // Step2: Use the support available in ECObjects to compare Relationships or otherwise; basically send the 'handlesReferenceTypeRelationships' in HashedObjectSet ctor
            bool handlesReferenceTypeRelationships = true;
            // Both sets must use SyncIDs and handle reference-type relationships, or the
            // HashedObjectSet overload throws NotSupportedException.
            return CompareModels(new HashedObjectSet(null /* repository conn */, hasher, appliesSyncId, handlesReferenceTypeRelationships, sourceList, false),
                                 new HashedObjectSet(null /* repository conn */, hasher, appliesSyncId, handlesReferenceTypeRelationships, targetList, false));
        }

        /// <summary>
        ///  Compares two collections of ECHashedObjects and performs standard intramodel comparisons. The ObjectSetComparer returned contains a DeltaSet ChangeSet and a collection of conflicts.
        ///  The ObjectSetComparer returned by this method is applicable for intramodel synchronization only.
        /// </summary>
        /// <param name="sourceList"></param>
        /// <param name="targetList"></param>
        /// <returns></returns>
        public virtual ObjectSetComparer CompareModels(HashedObjectSet sourceList, HashedObjectSet targetList)
        {
            Logger.info("In CompareModels method ...");
            if (sourceList == null)
            {
                Logger.error("sourceList is Null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceList"));
            }

            if (targetList == null)
            {
                Logger.error("targetList is Null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("targetList"));
            }

            // These four checks enforce the same settings that the IEnumerable overload always
            // supplies; sets built any other way are refused.
            if (!sourceList.AppliesSyncID)
            {
                throw ThrowingPolicy.Apply(new NotSupportedException("You should always use SyncID for Source, for DesignSync"));
            }

            if (!targetList.AppliesSyncID)
            {
                throw ThrowingPolicy.Apply(new NotSupportedException("You should always use SyncID for Target, for DesignSync"));
            }

            if (!sourceList.HandlesReferenceTypeRelationships)
            {
                throw ThrowingPolicy.Apply(new NotSupportedException("You should always use source-target for Relationships in Source, for DesignSync"));
            }

            if (!targetList.HandlesReferenceTypeRelationships)
            {
                throw ThrowingPolicy.Apply(new NotSupportedException("You should always use source-target for Relationships in Target, for DesignSync"));
            }

            // Gets the InstanceComparer implementation that will be used by the ObjectSetComparer to determine differences between the two object sets.
            InstanceComparer instanceComparer = HostManager.GetInstanceComparer();

            if (instanceComparer == null)
            {
                instanceComparer = new Bentley.DesignSync.Differencing.DesignSyncInstanceComparer();
            }
            
            // Creates an object set comparer that can be used to compute the differences between two Hashed Object Sets
            ObjectSetComparer deltaListComparer = new ObjectSetComparer(sourceList, targetList, instanceComparer);
            return deltaListComparer;
        }

        // Design Sync Policy

        /// <summary>
        /// Gets a structure of Boolean values, where each member represents what policies are supported by the current iModel Hub repository.
        /// </summary>
        /// <returns>Collection of policies implemented by the repository.</returns>
        public virtual DesignSyncPolicy GetPolicy()
        {
            Logger.info("In GetPolicy method ...");
            DesignSyncPolicy policy = DesignSyncPolicy.DefaultPolicy;
            return policy;
        }


        /// <summary>
        /// Gets all instances currently in the iModel Hub repository. The instances are returned to the host application in ECObjects format.
        /// </summary>
        /// <param name="schemaNamesList"></param>
        /// <param name="transformHandler">Provides notification prior to and after transforming instances.</param>
        /// <returns>Collection of iModel Hub repository instances.</returns>
        /// <remarks>Use this method to retrieve all instances from the iModel Hub repository that populate the specified schema name list; use null if the caller wishes to retrieve all instances from the repository.</remarks>
        public virtual IList<IECInstance> QueryAll(string[] schemaNamesList, ITransformHandler transformHandler)
        {
            Logger.info("In QueryAll method ...");
            bool selectExplicitRelationships = true;
            return DesignSyncHelper.QueryAll(this.Connection, schemaNamesList, transformHandler, selectExplicitRelationships);
        }

        /// <summary>
        /// Gets all instances currently in the iModel Hub repository. The instances are returned to the host application in ECObjects format.
        /// </summary>
        /// <param name="schemaNamesList"></param>
        /// <param name="selectExplicitRelationships">:false - Explicit Relationships will be returned; true - Explicit Relationships and related instances will be returned</param>
        /// <param name="transformHandler">Provides notification prior to and after transforming instances.</param>
        /// <returns>Collection of iModel Hub repository instances.</returns>
        /// <remarks>Use this method to retrieve all instances from the iModel Hub repository that populate the specified schema name list; use null if the caller wishes to retrieve all instances from the repository.</remarks>
        public virtual IList<IECInstance> QueryAll(string[] schemaNamesList, bool selectExplicitRelationships, ITransformHandler transformHandler)
        {
            Logger.info("In QueryAll method ...");
            return DesignSyncHelper.QueryAll(this.Connection, schemaNamesList, transformHandler, selectExplicitRelationships);
        }

        /// <summary>
        /// Gets information about Always Rejected instances in the repository.
        /// </summary>
        /// <returns>Collection of AlwaysRejected instances.</returns>
        public IAlwaysRejectedResults GetAlwaysRejectedResults()
        {
            if (!GetPolicy().SupportsAlwaysRejectedOption.Supported)
                throw ThrowingPolicy.Apply(new OperationNotSupportedException("AlwaysRejected status not supported in this repository"));

            IList<IECInstance> ecInstanceList = new List<IECInstance>();
            IECSchema designSyncSchema = GetDesignSyncSchema(false);

            if (designSyncSchema != null)
            {
                IECClass alwaysRejectedChangeApplication = designSyncSchema.GetClass("RejectAlwaysChangeStatus");
                ECQuery query = new ECQuery(alwaysRejectedChangeApplication);
                query.SelectClause.SelectAllProperties = true;
                query.WhereClause.Add(new WhereCriteria(new PropertyExpression(RelationalOperator.EQ, alwaysRejectedChangeApplication["ApplicationName"], m_hostManager.GetApplicationNameForAlwaysRejected())));

                using (QueryResults results = PersistenceServiceFactory.GetService().ExecuteQuery(this.Connection, query, -1, 0, null))
                {
                    foreach (IECInstance instance in results.ElementsInAllPages)
                        ecInstanceList.Add(instance);

                }
            }
            IAlwaysRejectedResults rejectResults = new AlwaysRejectedResults(ecInstanceList, m_hostManager.GetApplicationNameForAlwaysRejected());
            return rejectResults;
        }

        /// <summary>
        /// Gets the change set preprocessor callback; none by default.
        /// </summary>
        /// <returns></returns>
        public virtual Object GetChangeSetPreprocessorCallback()
        {
            return null;
        }

        /// <summary>
        /// Provides access to the DesignSync schema object.
        /// </summary>
        /// <returns>The DesignSync ECSchema.</returns>
        public virtual IECSchema GetDesignSyncSchema()
        {
            Logger.info("In GetDesignSyncSchema method ...");
            return GetDesignSyncSchema(true);
        }

        internal IECSchema GetDesignSyncSchema(bool importIfMissing)
        {
            Logger.info("In GetDesignSyncSchema method ...");
            // The schema is cached once found. A null result is not cached, so each call looks it
            // up again.
            if (m_designSyncSchema == null)
            {
                // The schema is looked up only when a policy needs it. Otherwise the result stays
                // null and callers treat that as "no DesignSync schema".
                if (GetPolicy().SupportsTransactionLog.Supported || GetPolicy().SupportsAlwaysRejectedOption.Supported)
                {
                    if (importIfMissing)
                    {
                        ImportDesignSyncSchema();
                    }

                    object schemaContext =  PersistenceServiceFactory.GetService().GetSchemaContext(this.Connection);
                    // The lookup requires an exact match on "DesignSync.01.01" in the repository's
                    // schema context.
                    m_designSyncSchema = Bentley.ECObjects.ECObjects.LocateSchema("DesignSync.01.01", SchemaMatchType.Exact, null, schemaContext);
                }
            }
            return m_designSyncSchema;
        }

        /// <summary>
        /// Import the DesignSync Schema into the iModel Hub repository, if it hasn’t been imported already.
        /// </summary>
        protected internal virtual void ImportDesignSyncSchema()
        {
            Logger.info("In ImportAuditTrailSchema method ...");
            // Both the transaction-log policy and the always-rejected policy must be supported to
            // import, whereas GetDesignSyncSchema needs only one of them.
            if (!GetPolicy().SupportsTransactionLog.Supported || !GetPolicy().SupportsAlwaysRejectedOption.Supported)
            {
                throw ThrowingPolicy.Apply(new OperationNotSupportedException("Deisgn Sync schema is not supported in this repository"));
            }

            IECSchema designSyncSchema = Bentley.DesignSync.Support.Utility.GetDesignSyncSchema();

            try
            {
                if (!SupportsDesignSyncSchema())
                {
                    PersistenceServiceFactory.GetService().ImportSchema(Connection, Connection.RepositoryIdentifier.ECPluginID, designSyncSchema, null);
                }
            }
            catch(Exception e)
            {
                // A SchemaAlreadyExistsException is not logged as an error, but it is still
                // rethrown like every other exception.
                if (e.GetType().Name != "SchemaAlreadyExistsException")
                {
                    Logger.error("Error occurred while importing audit trail schema. Internal exception " + e.Message);
                }

                throw;
            }
        }

        internal bool SupportsDesignSyncSchema()
        {
            IECSchema designSyncSchema = Bentley.DesignSync.Support.Utility.GetDesignSyncSchema();
            // A write-compatible later version of the schema counts as supported, so no import is
            // attempted then.
            if (PersistenceServiceFactory.GetService().SupportsSchema(this.Connection, this.Connection.RepositoryIdentifier.ECPluginID, designSyncSchema.Name, designSyncSchema.VersionMajor, designSyncSchema.VersionMinor, SchemaMatchType.LatestWriteCompatible) == null)
            {
                return false;
            }

            return true;
        }


        // Transaction log

        protected internal struct RevisionNumberInfo
        {
            public string revisionString;
            public int internalRevisionNumber; 
        }
        
        /// <summary>
        /// Adds a transaction log entry into the TransactionLog class in the DesignSync schema, for the most recent changes made to the iModel Hub repository.
        /// </summary>
        /// <param name="commitMessage"></param>
        /// <param name="isMajorRevision">true - the revision number will be incremented on the major value; false - the revision number will be incremented on the minor value</param>
        public virtual void AddTransactionLogEntry(string commitMessage, bool isMajorRevision)
        {
            using (ChangeSet changeSet = new ChangeSet())
            {
                this.AddTransactionLogEntry(changeSet, commitMessage, null, null, isMajorRevision);
            }
        }

        protected virtual void AddTransactionLogEntry(ChangeSet changeSet, string commitMessage, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters, bool isMajorRevision)
        {
            RevisionNumberInfo revInfo = GetNextPossibleRevisionNumber(isMajorRevision);
            AddTransactionLogInstance(changeSet, commitMessage, batchExecutionController, extendedParameters, revInfo, true);
        }

        internal void AddTransactionLogInstance(ChangeSet changeSet, string commitMessage, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters, RevisionNumberInfo revisionNumberInfo, bool persistChangeSetWithLogEntry)
        {
            Logger.info("In AddTransactionLogInstance method");
            // When the host turns off transaction logging, nothing is logged and no error is
            // raised, even when the policy supports the log.
            if (!HostManager.CreateTransactionLogEntries)
            {
                return;
            }

            if (!GetPolicy().SupportsTransactionLog.Supported)
            {
                throw ThrowingPolicy.Apply(new OperationNotSupportedException("TransactionLog not supported in this repository"));
            }

            if (changeSet == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("changeSet"));
            }

            if (commitMessage == null)
            {
                if (HostManager.MandateCommitMessages)
                {
                    throw ThrowingPolicy.Apply(new ArgumentNullException("commitMessage", "Consensus repository mandates a commit message"));
                }
                else
                {
                    // A null message becomes empty unless the host requires commit messages.
                    commitMessage = string.Empty;
                }
            }

            // The schema is not imported here, so a missing schema is an error instead of being
            // created implicitly.
            IECSchema designSyncSchema = GetDesignSyncSchema(false);
            if (designSyncSchema == null)
            {
                string message = "AddTransactionLogEntry: API supports TransactionsLogs but the transaction log schema could not be found";
                Logger.error(message);
                throw new InvalidOperationException(message);
            }

            TransactionLog transactionLog = new TransactionLog();
            
            if (changeSet != null)
            {
                transactionLog.Activity = string.Format("Updating Consensus with {0} instances", changeSet.Count);
            }
            else
            {
                transactionLog.Activity = "Updating Consensus with NO instances";
            }
            transactionLog.RevisionNumber = revisionNumberInfo.revisionString;
            transactionLog.InternalRevisionNumber = revisionNumberInfo.internalRevisionNumber;
            
            // Collect user name
            string userName = GetUserNameFromHost();
            if (string.IsNullOrEmpty(userName))
            {
                userName = Environment.UserName;
            }
            transactionLog.UserName = userName;
            transactionLog.dateTime = DateTime.UtcNow;
            transactionLog.Description = commitMessage;
            
            // Set changeset
            if (persistChangeSetWithLogEntry)
            {
                // Without persisting, the log entry carries revision and user data but no change
                // set, and GetTransactionChangeSet then returns null for it.
                transactionLog.ChangeSet = SerializeAndCompressChangeSet(changeSet);
            }
            
            IECInstance transactionLogEntry = transactionLog.GetInstance();

            if (transactionLogEntry == null)
            {
                var msg = "Unable to create TransactionLog class."; 
                Logger.error(msg);
                throw ThrowingPolicy.Apply(new InvalidOperationException(msg));
            }

            using (var changeSetForTransactionLog = new Bentley.EC.Persistence.ChangeSet())
            {
                changeSetForTransactionLog.Add(transactionLogEntry, ChangeSetElementState.New);
                // The log entry is committed separately from the data change set, so the data can
                // be committed while its log entry is not written.
                PersistenceServiceFactory.GetService().CommitChangeSet(Connection, changeSetForTransactionLog, null, WriteModifiers.None, null, null, batchExecutionController, null);
                Logger.debug("Persisted transaction log");
            }
        }

        internal bool DeleteTransactionLogInstance(string revision)
        {
            Logger.info("In DeleteTransactionLogInstance method");
            IECInstance logInstance = this.GetTransactionLogInstance(revision);
            if (logInstance == null)
            {
                return false;
            }
            using (var transactionLogChangeSet = new Bentley.EC.Persistence.ChangeSet())
            {
                transactionLogChangeSet.Add(logInstance, ChangeSetElementState.Deleted);
                PersistenceServiceFactory.GetService().CommitChangeSet(Connection, transactionLogChangeSet, null, WriteModifiers.None, null, null, null, null);
                Logger.debug("Deleted DesignSync transaction log " + revision);
            }

            return true;
        }

        private static string SerializeAndCompressChangeSet(ChangeSet changeSet)
        {
            // Get the changeSetXML
            String changeSetXml = Path.GetTempPath() + @"ChangeSetDump.xml";

            if (File.Exists(changeSetXml))
            {
                File.Delete(changeSetXml);
            }

            XmlTextWriter xmlTextWriter = new XmlTextWriter(changeSetXml, Encoding.UTF8);
            changeSet.WriteXml(xmlTextWriter, Bentley.Collections.ExtendedParameters.Create());
            xmlTextWriter.Close();
            Logger.debug("ChangeSet dumped to XML");

            // Compress the change set xml
            String zipPath = Path.GetTempPath() + @"CompressedChangeSet.Zip";
            if (File.Exists(zipPath))
            {
                File.Delete(zipPath);
            }
            String[] files = new String[] { changeSetXml };
            CompressionUtility.ZipFiles(files, zipPath, true);
            Logger.debug("zipped changeset dump");

            // Collect data into byte array
            byte[] data = null;
            using (FileStream stream = new FileStream(zipPath, FileMode.Open))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    // The whole archive is read into memory in one go; the cast to int limits it
                    // to files below 2 GB.
                    data = reader.ReadBytes((int)stream.Length);
                    reader.Close();
                }
                stream.Close();
            }

            // The change set is stored in the log entry as Base64 text of the zip archive.
            return Convert.ToBase64String(data);
        }

        protected virtual RevisionNumberInfo GetNextPossibleRevisionNumber(bool isMajorRevision)
        {
            Logger.info("In GetNextPossibleRevisionNumber method");
            RevisionNumberInfo tipRevision = GetTipRevision();
            // An empty tip string means the log has no entries yet, so the first revision is "1.1"
            // with internal number 1.
            if (String.IsNullOrEmpty(tipRevision.revisionString))
            {
                tipRevision.internalRevisionNumber = 1;
                tipRevision.revisionString = "1.1";
                return tipRevision;
            }

            return GetNextPossibleRevisionNumber(isMajorRevision, tipRevision);
        }

        internal virtual RevisionNumberInfo GetNextPossibleRevisionNumber(bool isMajorRevision, RevisionNumberInfo revNumberInfo)
        {
            Logger.info("In GetNextPossibleRevisionNumber method");
            // The revision string is split on '.' and expected to hold at least a major and a
            // minor part. For example "3.4" gives "4.1" as a major step and "3.5" as a minor step,
            // and the internal number always rises by exactly one either way.
            string[] revNumber = revNumberInfo.revisionString.Split('.');
            if (isMajorRevision)
	        {
                int rMajor = Convert.ToInt32(revNumber[0]);
                rMajor++;
                revNumber[0] = rMajor.ToString();
                // A major step resets the minor part to 1, not 0, matching the first revision
                // "1.1".
                revNumber[1] = "1";
            }
            else
            {
                int rMinor = Convert.ToInt32(revNumber[1]);
                rMinor++;
                revNumber[1] = rMinor.ToString();
            }
            // The internal revision number is what the log is ordered by; the display string is
            // only derived for people to read.
            return new RevisionNumberInfo() { revisionString = revNumber[0]+"."+revNumber[1], internalRevisionNumber = (revNumberInfo.internalRevisionNumber + 1) };
        }

    	protected virtual string GetPreviousRevisionNumber(string revision)
    	{
            Logger.info("In GetPreviousRevisionNumber method");
            IECSchema designSyncSchema = GetDesignSyncSchema(false);
            if (designSyncSchema == null)
            {
                throw ThrowingPolicy.Apply(new OperationNotSupportedException("The DesignSync schema is missing from the repository"));
            }

            ECQuery query = new ECQuery(designSyncSchema.GetClass("TransactionLog"));
            IList<IECInstance> transactionLogInstances = null;
            IECClass transactionLogClass = designSyncSchema.GetClass("TransactionLog");
            List<IECProperty> selectProperties = new List<IECProperty>(2);
            selectProperties.Add(transactionLogClass["RevisionNumber"]);
            selectProperties.Add(transactionLogClass["InternalRevisionNumber"]);
            query.SelectClause.SelectAllProperties = false;
            query.SelectClause.SelectedProperties = selectProperties;
            // The revision argument is compared with the integer InternalRevisionNumber, so it is
            // expected to hold an internal number, not a "major.minor" string.
            query.WhereClause.Add(new WhereCriteria(new PropertyExpression(RelationalOperator.LT, transactionLogClass["InternalRevisionNumber"], revision)));
            query.OrderBy = new OrderByCriterion("InternalRevisionNumber", false);

            using (QueryResults logTransactionInstancesResult = QueryRepository(query, -1, 0, null, false))
            {
                if (logTransactionInstancesResult != null && logTransactionInstancesResult.Count > 0)
                {
                    Logger.debug("Transaction log instances count : " + logTransactionInstancesResult.Count);
                    transactionLogInstances = new List<IECInstance>(logTransactionInstancesResult.ElementsInAllPages);
                }
            }
            
            // When no earlier entry exists, the input is returned unchanged.
            if ((transactionLogInstances == null) || (transactionLogInstances.Count == 0))
            {
                return revision;
            }
            // The results are in descending order, so element 0 is the closest earlier revision.
            IECInstance prevTransactionLogInstance = transactionLogInstances[0]; 
            return prevTransactionLogInstance["RevisionNumber"].StringValue;
    	}

        // Utility function to get tip revision
        protected virtual RevisionNumberInfo GetTipRevision()
        {
            Logger.info("In GetTipRevision method");
            RevisionNumberInfo revisionInfo;
            revisionInfo.internalRevisionNumber = 0;
            revisionInfo.revisionString = "";

            IECSchema designSyncSchema = GetDesignSyncSchema(false);
            if (designSyncSchema == null)
            {
                throw ThrowingPolicy.Apply(new OperationNotSupportedException("The DesignSync schema is missing from the repository"));
            }
            
            //query tip revision info
            ECQuery query = new ECQuery(designSyncSchema.GetClass("TransactionLog"));
            IList<IECInstance> transactionLogInstances = null;
            IECClass transactionLogClass = designSyncSchema.GetClass("TransactionLog");
            List<IECProperty> selectProperties = new List<IECProperty>(2);
            selectProperties.Add(transactionLogClass["RevisionNumber"]);
            selectProperties.Add(transactionLogClass["InternalRevisionNumber"]);
            query.SelectClause.SelectAllProperties = false;
            query.SelectClause.SelectedProperties = selectProperties;
            query.OrderBy = new OrderByCriterion("InternalRevisionNumber", false);

            using (QueryResults logTransactionInstancesResult = QueryRepository(query, -1, 0, null, false))
            {
                if (logTransactionInstancesResult != null && logTransactionInstancesResult.Count > 0)
                {
                    Logger.debug("Transaction log instances count : " + logTransactionInstancesResult.Count);
                    transactionLogInstances = new List<IECInstance>(logTransactionInstancesResult.ElementsInAllPages);
                }
            }

            if ((transactionLogInstances == null) || (transactionLogInstances.Count == 0))
            {
                return revisionInfo;
            }

            IECInstance tipTransactionLogInstance = transactionLogInstances[0];
            revisionInfo.internalRevisionNumber = tipTransactionLogInstance["InternalRevisionNumber"].IntValue;
            revisionInfo.revisionString = tipTransactionLogInstance["RevisionNumber"].StringValue;
            // Log entries are ordered by InternalRevisionNumber descending, so element 0 is the
            // tip; the string revision number is read from that same entry rather than derived.
            return revisionInfo;
        }

	    public virtual bool RevertToRevisionNumber(string revision)
    	{
            Logger.info("In RevertToRevisionNumber method");
            RevisionNumberInfo revInfo = GetTipRevision();
    
            string revertToRevision = revInfo.revisionString;
    
            if (revision == revertToRevision)
            {
                return true;
            }
            
            // The pattern needs only a digit, a dot and a digit somewhere in the string, so
            // "12.30" also matches. Int32.Parse below can still throw on input that matched but
            // has other non-numeric parts.
            Regex rev_regex = new Regex(@"\d[.]\d");
            Match match = rev_regex.Match(revision);
            if (!match.Success)
            {
                return false;
            }

            string[] sToken1 = revision.Split('.');
            string[] sToken2 = revertToRevision.Split('.');
            Int32[] iTkn1 = Array.ConvertAll(sToken1, delegate(string s) { return Int32.Parse(s); });
            Int32[] iTkn2 = Array.ConvertAll(sToken2, delegate(string s) { return Int32.Parse(s); });
            // A requested revision newer than the tip cannot be reverted to. For example, with a
            // tip of "2.3", "3.1" is refused by this check and "2.5" by the next one.
            if ((iTkn1.Length != 0) && (iTkn2.Length != 0) && (iTkn1[0] > iTkn2[0]))
            {
                return false;
            }
            if ((iTkn1.Length > 1) && (iTkn2.Length > 1) && (iTkn1[0] == iTkn2[0]) && (iTkn1[1] > iTkn2[1]))
            {
                return false;
            }

            if (this.GetTransactionLogInstance(revision) == null)
            {
                return false;
            }

            // Calculate the revision to be used to store inverted logs
            RevisionNumberInfo nextPossibleRevision = GetNextPossibleRevisionNumber(false);
            string targetRevision = revertToRevision;
            bool failure = false;

            // Apply inverse changesets back to back from invertToRevision -> target revision
            
            while (targetRevision != revision && !failure)
            {
                if (!InvertAndCommit(targetRevision))
                {
                    return false;
                }
                // Grab new tiprevision for next iteration
                targetRevision = GetTipRevision().revisionString;
            }

            // We are given a Tip revision as input. Capture the change set in that log entry for storing with the new logs
            IECInstance logEntry = this.GetTransactionLogInstance(revision);
            TransactionLog log = new TransactionLog(logEntry);
            
            // Create a new transaction log with activity/description similar to one we are rolling back
            using (ChangeSet changeSet = GetTransactionChangeSet(logEntry))
            {
                AddTransactionLogInstance(changeSet, log.Description, null /* batchExecutionController */,
                                      null /* extendedParameters */, nextPossibleRevision, true);
            }
            // Delete the changeset after its obsolete
            DeleteTransactionLogInstance(revision);

            return true;
    	}
        
        private bool InvertAndCommit (String revision)
        {
            // This routine will remove a changeset from the history log
            // The original change brought in the models into this state in repository
            // Logically 'undo' those changes by :
            // 1. apply the changes in reverse order
            // 2. remove those changes from the logs
            Logger.info("In InvertAndCommit method");

            if (revision == null)
            {
                throw new ArgumentNullException("revision");
            }

            ChangeSet changeSet = null;

            try
            {
                // A log entry with no stored change set yields null here. Only
                // OperationFailedException is turned into a false result; other exceptions
                // propagate to the caller.
                changeSet = GetTransactionChangeSet(revision);
            }
            catch (OperationFailedException)
            {
                return false;
            }

            // The inverted change set undoes what the logged change set did, so committing it
            // returns the model data to the state before that revision.
            ChangeSet invertedChangeSet = DesignSyncHelper.InvertAChangeSet(changeSet);

            // commit the change set
            try
            {
                PersistenceServiceFactory.GetService().CommitChangeSet(Connection, invertedChangeSet, null, WriteModifiers.None, null, null, null, null);
                Logger.debug("Persisted transaction log");
            }
            catch
            {
                return false;
            }
            finally
            {
                invertedChangeSet.Dispose();
                changeSet.Dispose();
            }

            // The log entry is removed only after the inverted change set has committed, so a
            // failed commit leaves the history unchanged.
            DeleteTransactionLogInstance(revision);

            return true;
        }

        internal String GetUserNameFromHost()
        {
            string userName = "";
            if (m_hostManager != null)
            {
                userName = m_hostManager.GetUserName();
            }
            return userName;
        }

        /// <summary>
        /// Gets all the transactions in the DesignSync TransactionLog class. The log instances are returned to the host application in ECObjects format.
        /// </summary>
        /// <returns>Collection of TransactionLog instances.</returns>
        public virtual IList<IECInstance> GetAllTransactionLogInstances()
        {
            Logger.info("in GetAllTransactionLogInstances method ...");
            IList<IECInstance> transactionLogInstances = null;

            IECSchema schema = GetDesignSyncSchema(false);
            if (schema == null)
            {
               return null;
            }

            // Query log instances
            ECQuery query = new ECQuery(schema.GetClass("TransactionLog"));
            query.SelectClause.SelectAllProperties = true;
            query.OrderBy = new OrderByCriterion("InternalRevisionNumber", false);

            using (QueryResults logTransactionInstancesResult = QueryRepository(query, -1, 0, null, false))
            {
                if (logTransactionInstancesResult != null && logTransactionInstancesResult.Count > 0)
                {
                    Logger.debug("Transaction log instances count : " + logTransactionInstancesResult.Count);
                    transactionLogInstances = new List<IECInstance>(logTransactionInstancesResult.ElementsInAllPages);
                }
            }
            
            if ((transactionLogInstances == null) || (transactionLogInstances.Count == 0))
            {
               Logger.warning("No transaction log entries found");
            }

            return transactionLogInstances;
        }
        
        /// <summary>
        /// Returns a ChangeSet representing the changes for the specified transaction.
        /// </summary>
        /// <param name="revision">The revision string. Ex. "4.0"</param>
        /// <returns>A ChangeSet containing the revision info.</returns>
        /// <remarks>Use this method to get the changes associated with the supplied transaction log revision.</remarks>
        public virtual ChangeSet GetTransactionChangeSet(string revision)
        {
            Logger.info("in GetTransactionChangeSet method ...");

            IECSchema schema = GetDesignSyncSchema(false);
            if (schema == null)
            {
                return null;
            }

            // Get log entry by revision 
            IECInstance log = GetTransactionLogInstance(revision);

            // Read changeset
            if (log == null)
            {
                return null;
            }

            return GetTransactionChangeSet(log);
        }

        internal ChangeSet GetTransactionChangeSet(IECInstance logInstance)
        {
            Logger.info("in GetTransactionChangeSet method ...");
            IECPropertyValue changesetProperty = logInstance.GetPropertyValue("ChangeSet");
            if (changesetProperty == null || changesetProperty.IsNull)
            {
                return null;
            }

            // Open zip
            byte[] data = Convert.FromBase64String(logInstance["ChangeSet"].StringValue);
            string zipPath = Path.GetTempPath() + @"CompressedChangeSet.zip";
            if (File.Exists(zipPath))
            {
                File.Delete(zipPath);
            }
            using (FileStream stream = new FileStream(zipPath, FileMode.OpenOrCreate ))
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(data);
                    writer.Close();
                }

                stream.Close();
            }
            if (Directory.Exists(Path.GetTempPath() + @"Uncompressed"))
            {
                Directory.Delete(Path.GetTempPath() + @"Uncompressed", true);
            }
            Directory.CreateDirectory(Path.GetTempPath() + @"Uncompressed");

            // The archive is expected to contain ChangeSetDump.xml, the name written by
            // SerializeAndCompressChangeSet.
            CompressionUtility.UnZipFiles(zipPath, Path.GetTempPath() + @"Uncompressed\", false);

            // Open Xml
            string xmlPath = Path.GetTempPath() + @"Uncompressed\ChangeSetDump.xml";
            XmlTextReader xmlTextReader = new XmlTextReader(xmlPath);
            // DTDs are prohibited and the resolver is cleared, so the stored XML cannot pull in
            // external entities.
            xmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
            xmlTextReader.XmlResolver = null;

            IExtendedParameters parms = Bentley.Collections.ExtendedParameters.Create();
            // The repository's schema context is supplied so the instances in the XML resolve
            // against the repository's schemas.
            SchemaContextAccessor.SetIn(parms, (object)PersistenceServiceFactory.GetService().GetSchemaContext(this.m_connection));
            ChangeSet changeSet = new ChangeSet();
            changeSet.ReadXml(xmlTextReader, parms);
            if (changeSet != null && changeSet.BaselinesEnabled)
            {
                foreach (IECInstance ins in changeSet.GetEnumerable(ChangeSetEnumeratorFlags.ExcludeNewElements | ChangeSetEnumeratorFlags.ExcludeExistingElements))
                {
                    IECInstance baseLineInstance = changeSet.GetBaseline(ins);
                    if (baseLineInstance != null)
                    {
                        string label = InstanceLabel.GetPropertyName(ins.ClassDefinition);
                        // When the label property is missing from a changed or before-change
                        // instance, its data is copied from the baseline. Only the label property
                        // is passed in that list, and the change events are cleared first so the
                        // copy does not itself register as a change.
                        if (null == label || ins.GetPropertyValue(label) == null)
                        {
                            List<string> lst = new List<string>();
                            if (null != label)
                            {
                                lst.Add(label);
                            }

                            ins.ClearInstanceChangedEvents();

                            ECInstanceHelper.CopyInstanceData(baseLineInstance, ins, lst);
                        }
                    }
                }
            }

            xmlTextReader.Close();
            return changeSet;
        }

        protected IECInstance GetTransactionLogInstance(string revision)
        {
            if (!GetPolicy().SupportsTransactionLog.Supported)
            {
                throw ThrowingPolicy.Apply(new OperationNotSupportedException("TransactionLog not supported in this repository"));
            }

            IECSchema schema = GetDesignSyncSchema(false);
            if (schema == null)
            {
                return null;
            }

            IECClass transactionLogClass = schema.GetClass("TransactionLog");
            ECQuery query = new ECQuery(transactionLogClass);
            query.SelectClause.SelectAllProperties = true;
            // The entry is matched on the RevisionNumber string; if more than one matches, the
            // first result is used.
            query.WhereClause.Add(new WhereCriteria(new PropertyExpression(RelationalOperator.EQ, transactionLogClass["RevisionNumber"], revision)));

            IECInstance transactionLogInstance = null;
            using (QueryResults logTransactionInstancesResult = PersistenceServiceFactory.GetService().ExecuteQuery(this.Connection, query, -1, 0, null))
            {
                if (logTransactionInstancesResult != null && logTransactionInstancesResult.Count > 0)
                {
                    // Null is returned when nothing matches, and callers treat that as an unknown
                    // revision.
                    transactionLogInstance = logTransactionInstancesResult.GetElement(0);
                }
            }

            return transactionLogInstance;
        }
        
        private static ILogger s_logger = Bentley.ECSystem.Logging.LoggerManager.CreateLogger("Bentley.DesignSync.DesignSyncConnection");
    }
}
