using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.DesignSync.Interfaces;
using Bentley.ECSystem.Logging;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.Controls;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using System.Collections;
using Bentley.ECObjects.Standards;
using Bentley.EC.Persistence.Operations;
using Bentley.Exceptions;
using Bentley.ECObjects;
using Bentley.Logging;
using Bentley.Collections;

namespace Bentley.DesignSync
    {
    /// <summary>
    /// Helper class that encapsulates all ECController API methods 
    /// </summary>
    public static class DesignSyncHelper
        {
        static ILogger s_logger = LoggerManager.CreateLogger("Bentley.DesignSync.DesignSyncHelper");

        /// <summary>
        /// Opens the specific repository object depending on the provider and location. 
        /// This method displays a dialog for the user to specify the location, provider if required.
        /// <note type="warning">To open a RepositoryConnection, instead of creating a new ECPluginSession instance, 
        /// reference to an existing ECPluginSession instance (e.g. ToolSettings.Session) is mandatory</note>
        /// </summary>
        /// <param name="session">The EC session. (ToolSettings.Session)</param>
        /// <param name="providerId">The provider name. If it is empty or null, user is shown providerId selection dialog</param>
        /// <param name="location">The location. If it is empty or null, user is shown the location info dialog</param>
        /// <param name="connectionInfo">The connection info which contains the information that's used to connect to the target.</param>
        /// <param name="attemptOpenBeforeDialog">if set to <c>true</c> [attempt open before dialog].</param>
        /// <returns></returns>
        public static RepositoryConnection Open(ECSession session, string providerId, string location, ConnectionInfo connectionInfo, bool attemptOpenBeforeDialog)
            {
            s_logger.info("In ModelSyncApiHelper.Open method ...");

            if (session == null)
                {
                s_logger.error("session object is Null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
                }

            // An empty providerId throws here, even though the parameter docs say an empty value
            // shows a selection dialog.
            if (string.IsNullOrEmpty(providerId))
                {
                s_logger.error("providerId is Null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("providerId"));
                }

            OpenRepositoryControl openRepositoryControl = new OpenRepositoryControl();
            openRepositoryControl.Session = session;
            openRepositoryControl.DisplayWorkingDirectoryLocations = true;
            RepositoryConnection connection = openRepositoryControl.Open(providerId, true, location, connectionInfo, attemptOpenBeforeDialog, true);

            return connection;
            }

        /// <summary>
        /// Gets the names of the primary schemas from the repository connection.
        /// </summary>
        /// <param name="repositoryConnection">The repository connection.</param>
        /// <returns></returns>
        public static IList<string> GetPrimarySchemaNames(RepositoryConnection repositoryConnection)
            {
            s_logger.info("In GetPrimarySchemaName method ... ");

            IList<string> schemaList = new List<string>();
            PersistenceService service = PersistenceServiceFactory.GetService();
            string[] schemaNamesArray = service.GetSchemaFullNames(repositoryConnection);
            // The names are sorted so the primary schema names come back in a stable order. A name
            // can appear more than once if several supplements point to the same primary schema.
            Array.Sort(schemaNamesArray);

            IECSchema currentSchema;

            foreach (string schemaFullName in schemaNamesArray)
                {
                currentSchema = service.LocateSchema(repositoryConnection, schemaFullName, SchemaMatchType.Exact);
                // Only schemas that carry supplemental information add a name, so a repository
                // with no supplements gives an empty list.
                if (currentSchema.SupplementalInformation != null)
                    {
                    schemaList.Add(currentSchema.SupplementalInformation.GetPrimarySchemaFullName);
                    }
                }

            return schemaList;
            }

        /// <summary>
        /// Checks the connection status to the underlying repostiory.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <returns></returns>
        public static ConnectionState GetConnectionState(RepositoryConnection connection, IExtendedParameters extendedParameters)
            {
            s_logger.info("In GetConnectionState method ...");

            if (connection == null)
                {
                s_logger.error("connection is Null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
                }

            return RepositoryConnectionServiceFactory.GetService().GetState(connection, extendedParameters);
            }

        /// <summary>
        /// Transforms the object set.
        /// </summary>
        /// <param name="sourceList">The source list.</param>
        /// <param name="transformHandler">The transform handler.</param>
        /// <returns></returns>
        public static IList<IECInstance> TransformObjectSet(IEnumerable<IECInstance> sourceList, ITransformHandler transformHandler)
            {
            s_logger.info("In TransformObjectSet method ...");

            if (sourceList == null)
                {
                s_logger.error("sourceList is Null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceList"));
                }

            if (transformHandler == null)
                {
                s_logger.error("transformHandler is Null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("transformHandler"));
                }

            TransformManager transformManager = new TransformManager(transformHandler);

            return transformManager.TransformObjectSet(sourceList);
            }

        /// <summary>
        /// Transforms the change set.
        /// <note type="caution"> ⚠ Make sure you dispose the returned transformed ChangeSet instance as well.</note>
        /// </summary>
        /// <param name="changeSet">The change set.</param>
        /// <param name="transformHandler">The transform handler.</param>
        /// <returns></returns>
        public static ChangeSet TransformChangeSet(ChangeSet changeSet, ITransformHandler transformHandler)
            {
            s_logger.info("In TransformChangeSet method ...");

            if (changeSet == null)
                {
                s_logger.error("changeSet is Null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("changeSet"));
                }

            if (transformHandler == null)
                {
                s_logger.error("transformHandler is Null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("transformHandler"));
                }

            TransformManager transformmManager = new TransformManager(transformHandler);

            return transformmManager.TransformChangeSet(changeSet);
            }

        /// <summary>
        /// Closes the specifed repository connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public static void Close(RepositoryConnection connection)
            {
            s_logger.info("In Close method ...");
            RepositoryConnectionServiceFactory.GetService().Close(connection, null);
            }

        /// <summary>
        /// Populates the empty repository.
        /// </summary>
        /// <param name="sourceConnection">The source repository connection.</param>
        /// <param name="targetConnection">The target repository connection.</param>
        /// <param name="schemaNames">Array of schema names that need to be sync'ed [atleast1].</param>
        /// <param name="transformHandler">The transform handler.</param>
        public static void PopulateEmptyRepository (RepositoryConnection sourceConnection, RepositoryConnection targetConnection, string[] schemaNames, ITransformHandler transformHandler)
            {
            s_logger.info("In PopulateEmptyRepository method ...");

            if (sourceConnection == null)
                {
                s_logger.error("sourceConnection is Null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceConnection"));
                }

            if (targetConnection == null)
                {
                s_logger.error("targetConnection is Null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("targetConnection"));
                }

            object schemaContext;
            // Each named schema is looked up in the source schema context before anything is
            // imported. The result of the lookup is not kept, and a null schemaNames array makes
            // this loop throw.
            foreach (string schemaName in schemaNames) 
                {
                schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(sourceConnection);
                ECObjects.ECObjects.LocateSchema(schemaName, SchemaMatchType.Latest, null, schemaContext);
                }

            s_logger.debug("Importing schemas ...");
            ImportSchemas(targetConnection, schemaNames, PersistenceServiceFactory.GetService().GetSchemaContext(sourceConnection));
            // These are the same names that the import step received. Note that QueryAll sorts
            // this array in place.
            IList<IECInstance> sourceList = QueryAll(sourceConnection, schemaNames, transformHandler);
            s_logger.debug("Fetched " + sourceList.Count + " from sourceConnection");
            using (ChangeSet changeSet = new ChangeSet())
                {
                PopulateChangeSet(sourceList, changeSet);
                // The transform handler is not passed here because QueryAll has already applied it
                // to the instances.
                UpdateRepository(targetConnection, changeSet, null, WriteModifiers.None, null, null, null, null, null);
                s_logger.debug ("UpdateRepostiroy call finished successfully");
                }
            }

        /// <summary>
        /// Populates the empty repository.
        /// </summary>
        /// <param name="sourceInstances">The source instances.</param>
        /// <param name="targetConnection">The target connection.</param>
        /// <param name="schemaNames">Array of schema names that need to be sync'ed [atleast1].</param>
        /// <param name="schemaContext">The schema context.</param>
        /// <param name="transformHandler">The transform handler.</param>
        public static void PopulateEmptyRepository(IList<IECInstance> sourceInstances, RepositoryConnection targetConnection, string[] schemaNames, object schemaContext, ITransformHandler transformHandler)
            {
            s_logger.info("In PopulateEmptyRepository method ...");

            if (sourceInstances == null)
                {
                s_logger.error("sourceInstances is Null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceInstances"));
                }

            if (targetConnection == null)
                {
                s_logger.error("targetConnection is Null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("targetConnection"));
                }

            s_logger.debug("Importing schemas ...");
            ImportSchemas(targetConnection, schemaNames, schemaContext);
            using (var changeSet = new ChangeSet())
                {
                PopulateChangeSet(sourceInstances, changeSet);
                // In this overload and the next one, the transform is applied when the change set
                // is committed, not when the instances are read.
                UpdateRepository(targetConnection, changeSet, null, WriteModifiers.None, null, null, null, null, transformHandler);
                s_logger.debug("UpdateRepostiroy call finished successfully");
                }
            }

        /// <summary>
        /// Populates the empty repository.
        /// </summary>
        /// <param name="sourceInstances">The source instances.</param>
        /// <param name="targetConnection">The target connection.</param>
        /// <param name="schema">The schema object.</param>
        /// <param name="transformHandler">The transform handler.</param>
        public static void PopulateEmptyRepository(IList<IECInstance> sourceInstances, RepositoryConnection targetConnection, IECSchema schema, ITransformHandler transformHandler)
            {
            s_logger.info("In PopulateEmptyRepository method ...");

            if (sourceInstances == null)
                {
                s_logger.error("sourceInstances is Null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceInstances"));
                }

            if (targetConnection == null)
                {
                s_logger.error("targetConnection is Null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("targetConnection"));
                }

            s_logger.debug("Importing schemas ...");

            TryImport(schema, targetConnection);
            using (var changeSet = new ChangeSet())
                {
                PopulateChangeSet(sourceInstances, changeSet);
                UpdateRepository(targetConnection, changeSet, null, WriteModifiers.None, null, null, null, null, transformHandler);
                s_logger.debug("UpdateRepostiroy call finished successfully");
                }
            }

        /// <summary>
        /// Updates the repository.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="changeSet">The change set.</param>
        /// <param name="commitMessage">The commit message.</param>
        /// <param name="writeModifiers">The write modifiers.</param>
        /// <param name="preCommitSequence">The pre commit sequence.</param>
        /// <param name="postCommitSequence">The post commit sequence.</param>
        /// <param name="batchExecutionController">The batch execution controller.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <param name="transformHandler">The transform handler.</param>
        public static void UpdateRepository(RepositoryConnection connection, ChangeSet changeSet, string commitMessage, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters, ITransformHandler transformHandler)
            {
            s_logger.info("In UpdateRepository method ... ");

            if (changeSet == null)
                {
                s_logger.error("changeset is null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("changeSet"));
                }
            // A connection that is null or anything but Valid stops here with
            // LocationNotFoundException, before the change set is transformed or sent to the
            // persistence service.
            if (ConnectionState.Open != GetConnectionState(connection, extendedParameters))
                {
                s_logger.error("Repository could not be accessed");
                throw new LocationNotFoundException("Repository could not be accessed");
                }

            // When a transform handler is given, the commit uses a transformed copy and the
            // caller's change set is passed through untouched; with no handler the caller's own
            // change set is committed.
            ChangeSet localChangeSet = changeSet;
            if (transformHandler != null)
                {
                var transformeManager = new TransformManager(transformHandler);
                localChangeSet = transformeManager.TransformChangeSet(changeSet);
                }

            try
                {
                s_logger.debug("ChangeSet instance count : " + localChangeSet.Count);
                PersistenceServiceFactory.GetService().CommitChangeSet(connection, localChangeSet, commitMessage, writeModifiers, preCommitSequence, postCommitSequence, batchExecutionController, extendedParameters);
                s_logger.debug("ChangeSet persisted");
                }
            catch (Exception ex)
                {
                s_logger.error("Error persisting changeset. Internal Error : " + ex.Message);
                // The bare throw rethrows the original exception with its stack trace, after the
                // message has been logged.
                throw;
                }
            finally
                {
                // Only the copy made by this method is disposed here; the caller's change set
                // stays owned by the caller, whether the commit succeeds or throws.
                if (localChangeSet != changeSet)
                    localChangeSet.Dispose();
                }

            s_logger.debug("Updated repository... ");
            }

        /// <summary>
        /// Queries the repository to get a list of IECInstance 
        /// <note type="caution"> ⚠ Make sure you dispose the result of the query API PersistenceService.ExecuteQuery instead.</note>
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="query">The query.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <param name="loadModifiers">The load modifiers.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <param name="selectExplicitRelationships">Selects all the explicitly defined relationship instances</param>
        /// <param name="transformHandler">The transform handler.</param>
        /// <returns></returns>
        public static IList<IECInstance> QueryRepository(RepositoryConnection connection, ECQuery query, int pageSize, LoadModifiers loadModifiers, IExtendedParameters extendedParameters, bool selectExplicitRelationships, ITransformHandler transformHandler)
            {
            s_logger.info("In QueryRepository method...");
            List<IECInstance> queryResults = new List<IECInstance>();


            // select all relationship instances
            if (selectExplicitRelationships)
                {
                // Asking for every related instance in the forward direction and then removing
                // those entries leaves only the other-direction selections in the query.
                QueryHelper.SelectAllRelatedInstances(query, true, (int) RelatedInstanceDirection.Forward);

                int xx = query.SelectClause.SelectedRelatedInstances.Count;
                // The walk runs from the last index to the first so that RemoveAt does not shift
                // entries that have not been checked yet. For example, with three entries the
                // indices visited are 2, 1, 0.
                for (int i = xx - 1; i >= 0; i--)
                    {
                    if (RelatedInstanceDirection.Forward != ((RelatedClassSpecifier)query.SelectClause.SelectedRelatedInstances[i].RelatedClassSpecifier).RelatedDirection)
                        continue;

                    query.SelectClause.SelectedRelatedInstances.RemoveAt(i);
                    xx--;
                    }
                }

            QueryResults results = PersistenceServiceFactory.GetService().ExecuteQuery(connection, query, pageSize, loadModifiers, extendedParameters);

            if (results != null && results.Count > 0)
                {
                s_logger.debug("Query Results contain instances : " + results.Count);
                if (!selectExplicitRelationships)
                    {
                    foreach (IECInstance instance in results.ElementsInAllPages)
                        {
                        queryResults.Add(instance);
                        }
                    }
                else
                    {
                    // In this branch the relationship instances become separate list items, and
                    // each instance's embedded relationship collection is cleared.
                    queryResults = QueryExplicitRelationshipInstances(results) as List<IECInstance>;
                    }
                }

            // This call runs whenever results is reachable here, including when it is null, which
            // is a different case from the Count check above.
            results.Dispose();

            if (transformHandler != null)
                return TransformObjectSet(queryResults, transformHandler);

            return queryResults;
            }

        /// <summary>
        /// Queries the explicit relationship instances.
        /// </summary>
        /// <param name="queryResults">The queryResults.</param>
        /// <returns></returns>
        public static IList<IECInstance> QueryExplicitRelationshipInstances(QueryResults queryResults)
            {
            List<IECInstance> queryResultList = new List<IECInstance>();
            if (queryResults != null && queryResults.Count > 0)
                {
                s_logger.debug("Query Results contain instances : " + queryResults.Count);

                foreach (IECInstance instance in queryResults.ElementsInAllPages)
                    {
                    queryResultList.Add(instance);
                    foreach (var item in instance.GetRelationshipInstances())
                        {
                        // A relationship is kept as its own item only when its source is not the
                        // instance being visited. The match is made on class name joined with
                        // instance id, with no separator.
                        if ((item.Source.ClassDefinition.Name + item.Source.InstanceId) != (instance.ClassDefinition.Name + instance.InstanceId))
                            {
                            queryResultList.Add(item);
                            }
                        }
                    // Once the relationships have been copied out as separate items they are
                    // cleared from the instance, so each one is listed only once.
                    instance.GetRelationshipInstances().Clear();
                    }
                }

            // This points the relationship endpoints at the entity objects in this same list,
            // matched on class name and instance id.
            FixRelationshipConstraints(queryResultList);
            return queryResultList;
            }

        /// <summary>
        /// Queries the repository to get back a PageableContainer
        /// The PageableContainer implements IList 
        /// <note type="caution"> ⚠ Make sure you dispose the returned result of this API</note>
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="query">The query.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <param name="loadModifiers">The load modifiers.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <param name="queryAllRelationships">if set to <c>true</c> [query all relationships].</param>
        /// <returns></returns>
        public static QueryResults QueryRepository(RepositoryConnection connection, ECQuery query, int pageSize, LoadModifiers loadModifiers, IExtendedParameters extendedParameters, bool queryAllRelationships)
            {
            s_logger.info("In QueryRepository method...");

            if (query == null)
                {
                s_logger.error("query object in QueryRepository function is null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("query"));
                }

            if (ConnectionState.Open != GetConnectionState(connection, extendedParameters))
                {
                s_logger.error("Unable to get connection state in QueryRepository function");
                throw new LocationNotFoundException("Repository Couldnot be accessed");
                }

            // With this flag set, the caller's query object is changed in place before it runs.
            if (queryAllRelationships)
                QueryHelper.SelectAllRelatedInstances(query, true, (int) RelatedInstanceDirection.Forward);

            QueryResults results = PersistenceServiceFactory.GetService().ExecuteQuery(connection, query, pageSize, loadModifiers, extendedParameters);

            // The caller owns the returned results and must dispose of them.
            s_logger.debug("Total number of instances returned: " + results.Count);
            return results;
            }

        /// <summary>
        /// Populates the change set.
        /// </summary>
        /// <param name="instances">The instances.</param>
        /// <param name="changeSet">A new change set to be populated</param>
        public static void PopulateChangeSet (IList<IECInstance> instances, ChangeSet changeSet)
            {
            s_logger.info("In PopulateChangeSet method ...");

            // Ids are given out in order starting at 1, so the first instance gets "1", the second
            // "2", and so on. Any existing ids are overwritten, and the instance objects in the
            // caller's list are changed in place.
            int count = 0;
            // Fill Target with instances from Source
            foreach (var instance in instances)
                {

                //Clear the nav properties while copying the instances.
                //Sometimes, nav properties can have the same value across different repositories.
                //In such scenarios, stale repository updates might occur.
                instance.GetRelationshipInstances().Clear();

                count++;
                // Because every call starts counting again at 1, ids are unique only within one
                // change set and do not depend on the ids the instances had in the source
                // repository.
                instance.InstanceId = count.ToString();
                changeSet.Add(instance);
                changeSet.MarkNew(instance);
                }
            }

        /// <summary>
        /// Tries the import.
        /// </summary>
        /// <param name="schema">The schema.</param>
        /// <param name="targetConnection">The target connection.</param>
        public static void TryImport (IECSchema schema, RepositoryConnection targetConnection)
            {
            // Standard, supplemental and DesignSync schemas are never imported, and their
            // referenced schemas are not walked either.
            if (!IsPrimarySchema(schema))
                return;

            // Referenced schemas are imported first, so a schema is imported only after the
            // schemas it refers to. The recursion has no visited set, so a schema that is shared
            // is checked once for every path that reaches it.
            foreach (IECSchema refedSchema in schema.GetReferencedSchemas())
                {
                TryImport(refedSchema, targetConnection);
                }

            // A schema is imported only when the target reports no read-compatible match for the
            // same name and version, which keeps a repeated run from importing it again.
            if (null == PersistenceServiceFactory.GetService().SupportsSchema(targetConnection, targetConnection.RepositoryIdentifier.ECPluginID, schema.Name, schema.VersionMajor, schema.VersionMinor, SchemaMatchType.LatestReadCompatible))
                {
                PersistenceServiceFactory.GetService().ImportSchema(targetConnection, targetConnection.RepositoryIdentifier.ECPluginID, schema, null);
                }
            }

        /// <summary>
        /// Queries all instances given a list of schemas. This method also selects the explicitly defined relationship instances. 
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="schemaNamesList">The schema names list.</param>
        /// <param name="transformHandler">The transform handler.</param>
        /// <returns></returns>
        public static IList<IECInstance> QueryAll(RepositoryConnection connection, string[] schemaNamesList, ITransformHandler transformHandler)
            {
            s_logger.info("In QueryAll method ...");

            bool queryExplicitRelationships = true;
            // Explicit relationship handling is turned off for these two plugin ids. For every
            // other plugin it is on.
            if (connection.RepositoryIdentifier.ECPluginID == "Bentley.FsrECPlugin" || connection.RepositoryIdentifier.ECPluginID == "Bentley.EC.OwlFileECPlugin")
                {
                queryExplicitRelationships = false;
                }

            return QueryAll(connection, schemaNamesList, transformHandler, queryExplicitRelationships);
            }

        /// <summary>
        /// Queries all the instances in the connection from the primary schema. This method also queries all the explicitly defined Relationship instances in the connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="schemaNamesList">The schema names list.</param>
        /// <param name="transformHandler">The transform handler.</param>
        /// <param name="queryExplicitRelationships">if set to <c>true</c> [query explicit relationships].</param>
        /// <returns></returns>
        public static IList<IECInstance> QueryAll(RepositoryConnection connection, string[] schemaNamesList, ITransformHandler transformHandler, bool queryExplicitRelationships)
            {
            object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(connection);
            // The caller's array is sorted in place, so the caller sees its array reordered after
            // this call returns.
            Array.Sort(schemaNamesList);
            List<IECInstance> sourceInstances = new List<IECInstance>();
            foreach (string schemaName in schemaNamesList)
                {
                s_logger.debug("Querying instances of classes in schema : " + schemaName);
                // A schema name that cannot be found with an exact match is skipped without any
                // message.
                IECSchema schema = ECObjects.ECObjects.LocateSchema(schemaName, SchemaMatchType.Exact, null, schemaContext);
                var providerFilter = new ProviderFilter(true, connection.RepositoryIdentifier.ECPluginID);
                var extendedParameters = NamedValueAccessor<ProviderFilter, ProviderFilter>.CreateExtendedParametersContaining(providerFilter);
                if (schema != null)
                    {
                    var query = new ECQuery(schema.GetClasses());
                    query.SelectClause.SelectAllProperties = true;
                    QueryHelper.SelectAllRelatedInstances(query, true, (int) RelatedInstanceDirection.Forward);

                    if (queryExplicitRelationships)
                        {
                        int xx = query.SelectClause.SelectedRelatedInstances.Count;
                        for (int i = xx - 1; i >= 0; i--)
                            {
                            if (RelatedInstanceDirection.Forward != ((RelatedClassSpecifier)query.SelectClause.SelectedRelatedInstances[i].RelatedClassSpecifier).RelatedDirection)
                                continue;

                            query.SelectClause.SelectedRelatedInstances.RemoveAt(i);
                            xx--;
                            }
                        }

                    // A page size of -1 is passed through to ExecuteQuery unchanged, and
                    // ElementsInAllPages is then used to read every page of the results.
                    QueryResults results = PersistenceServiceFactory.GetService().ExecuteQuery(connection, query, -1, LoadModifiers.None, extendedParameters);

                    if (results != null && results.Count > 0)
                        {
                        s_logger.debug("Query Results contain instances : " + results.Count);
                        foreach (IECInstance instance in results.ElementsInAllPages)
                            {
                            sourceInstances.Add(instance);
                            if (queryExplicitRelationships)
                                {
                                // This block will add the source instances' relationships that would otherwise not be added
                                // treating all relationships as embedded.  These relationships need to be addded so that the manager
                                // can properly instantiate PropertyChangeInfos for relationship classes and process old-style
                                // unsynchronized properties.
                                foreach (var item in instance.GetRelationshipInstances())
                                    {
                                    if ((item.Source.ClassDefinition.Name + item.Source.InstanceId) != (instance.ClassDefinition.Name + instance.InstanceId))
                                        {
                                        sourceInstances.Add(item);
                                        }
                                    }
                                instance.GetRelationshipInstances().Clear();
                                }
                            }
                        }

                    results.Dispose();
                    }
                }

            // This runs after all schemas have been queried, so a relationship can be matched to
            // an endpoint that came from a different schema's query.
            FixRelationshipConstraints(sourceInstances);
            if (transformHandler != null)
                return TransformObjectSet(sourceInstances, transformHandler);

            return sourceInstances;
            }

        /// <summary>
        /// This method updates the target relationship instance with a custom attribute named "ReferenceTypeRelationship" if such CA is not already present on it. 
        /// The presence of this CA while committing an instace of type IECRelationshipInstance will treat it as an Indirect Reference Relationship instance.
        /// This means the relationship will be reported as an in add/delete operation ONLY if any of the endpoints is deleted. 
        /// Which means the relationship itself CANNOT EXIST WITHOUT the endpoints. 
        /// </summary>
        /// <param name="relInstance">The relationship instance.</param>
        internal static void InjectReferenceTypeCustomAttribute(IECRelationshipInstance relInstance)
            {
            IECRelationshipClass targetRelClass = (IECRelationshipClass)relInstance.ClassDefinition;
            // The custom attribute is set on the relationship class, not on the single instance,
            // so every instance of that class is affected.
            if (targetRelClass.GetCustomAttributes("ReferenceTypeRelationship") == null)
                {
                // We need to insert a CA that will turn the relationship into a IndRefRel
                IECInstance referalInstance = StandardSchemas.Bentley_Standard_CustomAttributes["ReferenceTypeRelationship"].CreateInstance();
                targetRelClass.SetCustomAttribute(referalInstance);
                }
            }

        /// <summary>
        /// Even before a importing schema, we need to determine which of them are the primary schema. 
        /// For this, we need to identify
        /// 1. Not a standard schema
        /// 2. Not a supplemental schema
        /// 3. Not a DesignSync schema
        /// </summary>
        /// <param name="schema">The schema.</param>
        /// <returns></returns>
        internal static bool IsPrimarySchema (IECSchema schema)
            {
            // Any schema whose full name contains "DesignSync" is left out, because this is a
            // substring check.
            if (schema.FullName.Contains("DesignSync"))
                return false;

            if (ECObjects.Standards.StandardSchemas.IsStandardSchema(schema.Name))
                return false;

            if (IsSupplementalSchema(schema))
                return false;

            return true;
            }

        /// <summary>
        /// Determines whether [is supplemental schema] [the specified schema].
        /// </summary>
        /// <param name="schema">The schema.</param>
        /// <returns></returns>
        internal static bool IsSupplementalSchema (IECSchema schema)
            {
            bool isSupplemental = false;
            IECInstance[] cAs = schema.GetCustomAttributes();
            if (cAs == null)
                return false;
            foreach (IECInstance ca in cAs)
                {
                if (ca.ClassDefinition.Name == "SupplementalSchemaMetaData")
                    {
                    isSupplemental = true;
                    break;
                    }
                }
            return isSupplemental;
            }

        /// <summary>
        /// Inverts a changeset as follows:
        /// AddedInstance = DeletedInstance
        /// DeletedInstance = AddedInstance
        /// ModifiedInstance = original ModifiedInstances
        /// </summary>
        /// <param name="changeSet">The change set.</param>
        /// <returns></returns>
        internal static ChangeSet InvertAChangeSet (ChangeSet changeSet)
            {
            if (changeSet == null)
                throw new ArgumentNullException("changeSet");

            #region We need to make sure whether the basline is enabled on the changeset,if not its an exception
            // Without baselines enabled there is no original state to invert to, so this throws
            // instead of building a partial result.
            if (!changeSet.BaselinesEnabled)
                throw new BaselineNotEnabledException("changeSet does not have its baseline enabled. Hence , it cannot be reverted");
            #endregion

            // Any state not handled in the switch below is left out of the inverted set.
            ChangeSet invertedChangeSet = new ChangeSet(false);
            IECInstance baseline;
            ChangeSetElementState state;
            foreach (IECInstance originalInstance in changeSet)
                {
                baseline = changeSet.GetBaseline(originalInstance);
                state = changeSet.GetState(originalInstance);
                switch (state)
                    {
                    case ChangeSetElementState.Existing:
                        // Every state takes the baseline instance, not the current one. Added
                        // stays Added, while New and Deleted swap with each other.
                        invertedChangeSet.Add(baseline, ChangeSetElementState.Existing, false);
                        break;
                    case ChangeSetElementState.Deleted:
                        invertedChangeSet.Add(baseline, ChangeSetElementState.New, false);
                        break;
                    case ChangeSetElementState.New:
                        invertedChangeSet.Add(baseline, ChangeSetElementState.Deleted, false);
                        break;
                    case ChangeSetElementState.Modified:
                        invertedChangeSet.Add(baseline, ChangeSetElementState.Modified, false);
                        // The baseline was added unchanged: all its values are to be written back.
                        invertedChangeSet.MarkModified(baseline, true);
                        break;
                    }
                }

            return invertedChangeSet;
            }

        /// <summary>
        /// Fixes the relationship constraints.
        /// </summary>
        /// <param name="allInstances">All instances.</param>
        /// <remarks>For some reasons, the relationship instance comes back with source and target class defintion as null. 
        /// We map those explicitly here. Ideally, this should've been done by platform.</remarks>
        private static void FixRelationshipConstraints (IEnumerable<IECInstance> allInstances)
            {
            IList<IECInstance> nonRelInstances = new List<IECInstance>();
            IList<IECRelationshipInstance> relInstances = new List<IECRelationshipInstance>();
            var relInstance = null as IECRelationshipInstance;
            foreach (var instance in allInstances)
                {
                relInstance = instance as IECRelationshipInstance;
                if (relInstance != null)
                    relInstances.Add(relInstance);
                else
                    nonRelInstances.Add(instance);
                }
            FixRelationshipConstraints(nonRelInstances, relInstances);
            }

        /// <summary>
        /// Fixes the relationship constraints.
        /// </summary>
        /// <param name="nonRelInstances">The non rel instances.</param>
        /// <param name="relInstances">The rel instances.</param>
        private static void FixRelationshipConstraints (IEnumerable<IECInstance> nonRelInstances, IEnumerable<IECRelationshipInstance> relInstances)
            {
            Dictionary<string, IECInstance> allEntityDictionary = new Dictionary<string, IECInstance>();
            string instanceFormat = "{0}-{1}";
            foreach (IECInstance nonRelInstance in nonRelInstances)
                {
                // Dictionary.Add throws if two entities share the same class name and instance id.
                allEntityDictionary.Add(string.Format(instanceFormat, nonRelInstance.ClassDefinition.Name, nonRelInstance.InstanceId), nonRelInstance);
                }

            foreach (IECRelationshipInstance relInstance in relInstances)
                {
                string sourceInstanceKey = string.Format(instanceFormat, relInstance.Source.ClassDefinition.Name, relInstance.Source.InstanceId);
                // An endpoint with no match in the list keeps its original object.
                if (allEntityDictionary.ContainsKey(sourceInstanceKey))
                    {
                    relInstance.Source = allEntityDictionary[sourceInstanceKey];
                    }
                string targetInstanceKey = string.Format(instanceFormat, relInstance.Target.ClassDefinition.Name, relInstance.Target.InstanceId);
                if (allEntityDictionary.ContainsKey(targetInstanceKey))
                    {
                    relInstance.Target = allEntityDictionary[targetInstanceKey];
                    }
                }
            }

        /// <summary>
        /// Imports the schemas.
        /// </summary>
        /// <param name="targetConnection">The target connection.</param>
        /// <param name="importSchemaNames">The import schema names.</param>
        /// <param name="schemaContext">The schema context.</param>
        private static void ImportSchemas(RepositoryConnection targetConnection, string[] importSchemaNames, object schemaContext)
            {
            s_logger.info("In ImportSchemas method ...");

            foreach (string schemaName in importSchemaNames)
                {
                s_logger.debug("Importing instances of classes of schema : " + schemaName);
                // This check is on the name string, before the lookup, so a schema with
                // "DesignSync" in its name is never loaded at all.
                if (schemaName.Contains("DesignSync"))
                    continue;

                IECSchema schema = ECObjects.ECObjects.LocateSchema(schemaName, SchemaMatchType.Exact, null, schemaContext);
                if (schema != null)
                    TryImport(schema, targetConnection);
                }
            }
        }
    }
