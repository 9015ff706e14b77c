using System;
using System.Collections.Generic;
using System.Globalization;

using Bentley.Collections;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Transformation;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Plugin;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;
using Bentley.Logging;

namespace Bentley.DgnECPlugin
    {
    /// <summary>
    /// The DgnECPersistenceProvider provides the PersistencePlugin Point interface for DgnECPlugin.
    /// </summary>
    [ECExtension]
    public class DgnECPersistenceProvider : PersistenceProvider
        {
        private static DgnECPersistenceProvider s_instance;
        private ECPluginIdentifier m_ecpluginIdentifier;

        public DgnECPersistenceProvider ()
            {
            // The same plug-in identifier string is used in GetRepositoryPolicy and in the
            // execution results.
            m_ecpluginIdentifier = new ECPluginIdentifier ("Bentley.DgnECPlugin3", "Dgn");
            }

        /// <summary>
        /// Created on first use. The public constructor can still make further instances.
        /// </summary>
        public static DgnECPersistenceProvider Instance
            {
            get
                {
                if (null == s_instance)
                    {
                    s_instance = new DgnECPersistenceProvider();
                    }
                return s_instance;
                }
            }

        /// <summary>
        /// Gets the unique identifier of the provider.
        /// </summary>
        public override ECPluginIdentifier GetECPluginIdentifier (Bentley.ECSystem.Session.ECSession session)
            {
            return m_ecpluginIdentifier;
            }

        /// <summary>
        /// Gets a list of names of local schemas to be imported for a RepositoryModel.
        /// </summary>
        /// <param name="connection">The relevant connection.</param>
        /// <returns>A list of names of the schemas able to be imported, or null if local schema import is not supported.</returns>
        public override string[] GetLocalSchemaNames (RepositoryConnection connection)
            {
            // When this check fails the method returns null without reading the connection.
            if (!DgnECRepositoryConnectionProvider.ExpectOpenIfConnectedToDgn (connection))
                {
                return null;
                }
            if (!NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom (connection, out var dgnConnection))
                {
                // An open connection without a Dgn connection is closed first, so later calls see
                // it closed.
                DgnECRepositoryConnectionProvider.Instance.Close (connection);
                throw ThrowingPolicy.Apply (new ClosedRepositoryException());
                }
            // DgnECManager calls run inside this scope so that they act under the connection's
            // DgnHost on the calling thread.
            using (new Bentley.DgnPlatformNET.DgnHost.ThreadHostAdopter (dgnConnection.DgnHost))
                {
                DgnECManager manager = DgnECManager.Manager;

                List<string> schemaKeyList = null;
                DgnECConnectionOptions options = new DgnECConnectionOptions (connection.ConnectionInfo);
                // Referenced files are searched for either scope that includes references.
                bool searchReferenceFiles = (ReferencedModelScopeOption.All == options.ReferenceModelScope || options.ReferenceModelScope == ReferencedModelScopeOption.DirectOnly);
                // Components are scanned for under either discovery option that looks at component
                // usage.
                bool scanForComponentsUsedInTheFile = (DiscoverComponentTypesOption.All == options.DiscoverComponentTypes || options.DiscoverComponentTypes == DiscoverComponentTypesOption.ScanForComponentsUsedInTheFile);
                schemaKeyList = new List<string>(manager.DiscoverSchemas (dgnConnection.DgnModel, searchReferenceFiles, scanForComponentsUsedInTheFile));
                return schemaKeyList.ToArray();
                }
            }

        /// <summary>
        /// Gets the specified schema.
        /// </summary>
        /// <param name="connection">The relevant connection.</param>
        /// <param name="schemaFullName">Full and exact name of the schema, including numeric suffix.</param>
        /// <returns>The schema or null if the schema is not found.</returns>
        public override IECSchema GetSchema (RepositoryConnection connection, string schemaFullName)
            {
            if (!DgnECRepositoryConnectionProvider.ExpectOpenIfConnectedToDgn (connection))
                {
                return null;
                }
            if (!NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom (connection, out var dgnConnection))
                {
                DgnECRepositoryConnectionProvider.Instance.Close (connection);
                throw ThrowingPolicy.Apply (new ClosedRepositoryException());
                }

            string schemaName = null;
            int readVersion;
            int writeVersion;
            // A name that does not parse returns null instead of throwing.
            if (!ECObjects.ECObjects.ParseFullSchemaName (out schemaName, out readVersion, out writeVersion, schemaFullName))
                return null;
            IECSchema schema;
            using (new Bentley.DgnPlatformNET.DgnHost.ThreadHostAdopter (dgnConnection.DgnHost))
                {
                DgnECManager manager = DgnECManager.Manager;
                schema = manager.LocateSchemaInModel (schemaName, readVersion, writeVersion, SchemaMatchType.Identical, dgnConnection.DgnModel, true);
                }
            return schema;
            }

        /// <summary>
        /// Executes the specified query.
        /// </summary>
        /// <param name="connection">The relevant connection.</param>
        /// <param name="query">The query to execute.</param>
        /// <param name="pageSize">The purposed size of each page of results.  If <see cref="ECQuery.CacheResults"/> is true, then the results will be copied into cache pages using the page size, otherwise the pageSize has no affect.</param>
        /// <param name="loadModifiers">Modifiers <see cref="LoadModifiers"/> to apply to the result loading.</param>
        /// <param name="extendedParameters">Additional named parameters.</param>
        /// <returns>
        /// The query results instance.
        /// </returns>
        public override QueryResults ExecuteQuery
            (
            RepositoryConnection connection,
            ECQuery query,
            int pageSize,
            LoadModifiers loadModifiers,
            IExtendedParameters extendedParameters
            )
            {
            if (!DgnECRepositoryConnectionProvider.ExpectOpenIfConnectedToDgn (connection))
                {
                return null;
                }
            if (null == query)
                {
                throw new ArgumentNullException ("query");
                }
            if (!NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom (connection, out var dgnConnection))
                {
                DgnECRepositoryConnectionProvider.Instance.Close (connection);
                throw ThrowingPolicy.Apply (new ClosedRepositoryException());
                }
            QueryResults queryResults = null;

            DgnECManager dgnEcManager = DgnECManager.Manager;

            // detect instance count
            bool instanceCount = false;
            int searchClassCount = 0;
            foreach (SearchClass searchClass in query.SearchClasses)
                {
                // The count query is recognised by the InstanceCountClass reference itself,
                // compared by identity with ==.
                if (StandardClassesHelper.InstanceCountClass == searchClass.Class)
                    {
                    instanceCount = true;
                    }
                searchClassCount++;
                }

            using (new Bentley.DgnPlatformNET.DgnHost.ThreadHostAdopter (dgnConnection.DgnHost))
                {
                if (instanceCount)
                    {
                    // Mixing the count class with other search classes is rejected, so an instance
                    // count and ordinary instances are never returned together.
                    if (searchClassCount != 1)
                        throw ThrowingPolicy.Apply (new ProgrammerException ("For InstanceCountQuery, InstanceCountClass must be the only SearchClass"));

                    // handle InstanceCountClass query
                    List<InstanceCountClassSpecifier> instanceSchemaClassList = new List<InstanceCountClassSpecifier>();
                    IECClass[] instanceClasses = GetInstanceCountClasses (connection, query);
                    foreach (IECClass classToCount in instanceClasses)
                        {
                        InstanceCountClassSpecifier classSpecifier = new InstanceCountClassSpecifier (classToCount.Schema.Name, classToCount.Name);
                        instanceSchemaClassList.Add (classSpecifier);
                        }

                    EvaluationHelper evaluationHelper = new EvaluationHelper();
                    List<IECInstance> instanceCountInstances = new List<IECInstance>();
                    foreach (KeyValuePair<InstanceCountClassSpecifier, int> keyValuePair in dgnEcManager.GetInstanceCounts (dgnConnection.DgnModel, instanceSchemaClassList))
                        {
                        InstanceCountClassSpecifier instanceSchemaClassCount = keyValuePair.Key;
                        int instanceCount2 = keyValuePair.Value;
                        IECInstance instanceCountClassInstance = StandardClassesHelper.CreateInstanceCountInstance (instanceSchemaClassCount.SchemaName, instanceSchemaClassCount.ClassName, instanceCount2);
                        // Each count instance is tested against the same where clause again. For
                        // example, a clause limiting the count value can drop classes from the
                        // result.
                        if (!evaluationHelper.EvaluateWhereCriteria (null, instanceCountClassInstance, query.WhereClause))
                            continue;

                        instanceCountInstances.Add (instanceCountClassInstance);
                        }

                    // The count query result is fully in memory, so the count is exact.
                    queryResults = new QueryResults (connection, instanceCountInstances.Count, pageSize, new ForwardCursorDataSupplier<IECInstance> (instanceCountInstances), query);
                    }
                else
                    {
                    // handle non instance count queries

                    bool returnNoCount;
                    // When the parameter is absent, results default to being loaded into memory; true asks for a result
                    // with no count (streamed).
                    bool loadResultsIntoMemory = !(NamedValueAccessor<ReturnNoCountQueryResultAccessor, bool>.TryGetFrom (extendedParameters, out returnNoCount) && returnNoCount);

                    if (!loadResultsIntoMemory)
                        {
                        DgnECDInstanceEnumerable dgnECInstanceEnumerable = dgnEcManager.GetDgnECDInstanceEnumerable (dgnConnection.DgnModel, query);
                        IEnumerable<IECInstance> ecInstanceEnumerable = EnumerableAdapter.Create<IECInstance, DgnECDInstance> (dgnECInstanceEnumerable);

                        // The streaming path reports a count of -1, meaning unknown. Its instances
                        // do not receive the model's read-only flag below.
                        queryResults = new QueryResults (connection, -1, pageSize, 0, new ForwardCursorDataSupplier<IECInstance> (ecInstanceEnumerable), query);
                        }
                    else
                        {
                        DgnECConnectionOptions options = new DgnECConnectionOptions (connection.ConnectionInfo);
                        // Read-only instances from referenced models are included whenever any
                        // reference scope other than None is set.
                        bool includeReadOnlyInstances = (ReferencedModelScopeOption.None != options.ReferenceModelScope);
                        // The cast requires FindDgnECDInstances to return a List; any other
                        // collection type throws InvalidCastException.
                        var dgnECDInstanceList = (List<DgnECDInstance>)dgnEcManager.FindDgnECDInstances (dgnConnection.DgnModel, query, includeReadOnlyInstances);

                        // Set instance read-only flag based upon enclosing model.  In the future this could be modified to be based upon different data in the query results.
                        bool isModelReadOnly = dgnConnection.DgnModel.IsReadOnly;
                        foreach (DgnECDInstance dgnECDInstance in dgnECDInstanceList)
                            {
                            // Instances that are already read-only keep that flag. All others take
                            // the model's read-only state.
                            if (!dgnECDInstance.IsReadOnly) // Assume "readonly" is the only reason for setting the IsReadOnly flag.  This avoids exceptions that would be thrown if this flag were set twice.
                                dgnECDInstance.IsReadOnly = isModelReadOnly;
                            }

                        IEnumerable<IECInstance> ecInstanceEnumerable = EnumerableAdapter.Create<IECInstance, DgnECDInstance> (dgnECDInstanceList);
                        queryResults = new QueryResults (connection, dgnECDInstanceList.Count, pageSize, new ForwardCursorDataSupplier<IECInstance> (ecInstanceEnumerable), query);
                        }
                    }
                }
            return queryResults;
            }

        /// <summary>
        /// <para>Commits the change set to the persistence layer.</para>
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="changeSet">The changeset to commit.</param>
        /// <param name="comments">The comments.</param>
        /// <param name="writeModifiers">Modifiers <see cref="WriteModifiers"/> to apply to the instance writing.</param>
        /// <param name="batchExecutionController">Controller <see cref="BatchExecutionController"/> is used to control and report cancelation and progress of the operation execution.</param>
        /// <param name="preCommitSequence">A sequence of operations to execute prior to the Inserts, Updates, and Deletes.</param>
        /// <param name="postCommitSequence">A sequence of operations to execute after the Inserts, Updates, and Deletes.</param>
        /// <param name="extendedParameters">Additional named parameters.</param>
        public override void CommitChangeSet
            (
            RepositoryConnection connection,
            ChangeSet changeSet,
            string comments,
            WriteModifiers writeModifiers,
            IList<ECOperation> preCommitSequence,
            IList<ECOperation> postCommitSequence,
            BatchExecutionController<IECInstance> batchExecutionController,
            IExtendedParameters extendedParameters
            )
            {
            if (null == connection)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));
                }
            if (null == batchExecutionController)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("batchExecutionController"));
                }
            if (null == changeSet)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("changeSet"));
                }
            if (!DgnECRepositoryConnectionProvider.ExpectOpenIfConnectedToDgn (connection))
                {
                return;
                }

            List<ECOperation> insertSequence = new List<ECOperation>();
            List<ECOperation> updateSequence = new List<ECOperation>();
            List<ECOperation> deleteSequence = new List<ECOperation>();
            List<IECInstance> instancesInserted = new List<IECInstance>();
            List<IECInstance> instancesUpdated = new List<IECInstance>();
            List<IECInstance> instancesDeleted = new List<IECInstance>();
            // The caller's pre- and post-commit operations wrap each of the three core operations.
            // For example, pre [A] and post [B] give the insert sequence [A, Insert, B], and
            // likewise for Update and Delete.
            if (null != preCommitSequence)
                {
                insertSequence.AddRange (preCommitSequence);
                updateSequence.AddRange (preCommitSequence);
                deleteSequence.AddRange (preCommitSequence);
                }

            insertSequence.Add (PersistenceOperation.Insert);
            updateSequence.Add (PersistenceOperation.Update);
            deleteSequence.Add (PersistenceOperation.Delete);

            if (null != postCommitSequence)
                {
                insertSequence.AddRange (postCommitSequence);
                updateSequence.AddRange (postCommitSequence);
                deleteSequence.AddRange (postCommitSequence);
                }

            // This call must come before any ExecuteOperationsOnInstance call. The Execute*
            // helpers read the ProcessedInstanceTracker with GetFrom, and it may only exist in the
            // replacement parameter set this call creates.
            CreateProcessedInstancesList (ref extendedParameters);

            if (!DgnECRepositoryConnectionProvider.TryGetDgnRepositoryConnection (connection, out var dgnConnection))
                {
                DgnECRepositoryConnectionProvider.Instance.Close (connection);
                throw ThrowingPolicy.Apply (new ClosedRepositoryException());
                }
            bool containsRelationshipInstances = false;

            // The finally block calls ProcessChanges even when the loop throws or is cancelled, so
            // instances already written in this commit are saved.
            try
                {
                // split into 3 lists by ChangeSetElementState operation
                foreach (IECInstance instance in changeSet)
                    {
                    // Cancellation is checked once per change-set element during the split, before
                    // anything has been written.
                    batchExecutionController.ThrowIfCanceled();

                    // Null entries in the change set are skipped. Unmodified instances are counted
                    // for the relationship flag but not placed in any list.
                    if (null != instance)
                        {
                        IECRelationshipInstance relationshipInstance = instance as IECRelationshipInstance;
                        if (null != relationshipInstance)
                            {
                            containsRelationshipInstances = true;
                            }

                        ChangeSetElementState changeSetElementState = changeSet.GetState (instance);
                        switch (changeSetElementState)
                            {
                            case ChangeSetElementState.Existing:
                                break;
                            case ChangeSetElementState.New:
                                instancesInserted.Add (instance);
                                break;
                            case ChangeSetElementState.Modified:
                                instancesUpdated.Add (instance);
                                break;
                            case ChangeSetElementState.Deleted:
                                instancesDeleted.Add (instance);
                                break;
                            }
                        }
                    }

                using (new Bentley.DgnPlatformNET.DgnHost.ThreadHostAdopter (dgnConnection.DgnHost))
                    {
                    foreach (IECInstance instance in instancesInserted)
                        {
                        // Don't insert/execute the operations for relationship instances here
                        IECRelationshipInstance relationshipInstance = instance as IECRelationshipInstance;
                        if (null == relationshipInstance)
                            {
                            // Passing true for fromChangeSet makes processRelationships false in
                            // the helpers, so embedded relationships are not walked here.
                            // Relationship instances in the change set are written by the separate
                            // pass below.
                            ExecuteOperationsOnInstance (dgnConnection, instance, insertSequence, writeModifiers, batchExecutionController, extendedParameters, true);
                            }
                        }

                    // If the changeset contained any relationship instances that have to be committed
                    // to the file, these relationships are committed in one final pass through the
                    // inserted instances. This ensures the pass occurs after all instances in the
                    // changeset are inserted.
                    if (containsRelationshipInstances)
                        {
                        // This pass runs after every non-relationship insert and before any update
                        // or delete. New relationships therefore find their endpoints already
                        // inserted, and deleted relationships are removed while their endpoints
                        // still exist.
                        foreach (IECInstance instance in changeSet)
                            {
                            IECRelationshipInstance relationshipInstance = instance as IECRelationshipInstance;
                            if (null != relationshipInstance)
                                {
                                batchExecutionController.ThrowIfCanceled();

                                ChangeSetElementState changeSetElementState = changeSet.GetState (relationshipInstance);
                                if (changeSetElementState != ChangeSetElementState.Existing)
                                    {
                                    // Validate that both the source and target instance are persisted.
                                    if (!(DgnECManager.IsECInstanceCommitted (dgnConnection.DgnModel, relationshipInstance.Source.InstanceId) &&
                                        DgnECManager.IsECInstanceCommitted (dgnConnection.DgnModel, relationshipInstance.Target.InstanceId)))
                                        {
                                        string message = "Attempting to commit an ECRelationshipInstance " + relationshipInstance +
                                            " when either source: " + relationshipInstance.Source + " or target: " +
                                            relationshipInstance.Target + " is not already persisted";
                                        // This throw is not caught per instance, so it ends the
                                        // whole commit. The finally block still saves whatever was
                                        // written before it.
                                        throw ThrowingPolicy.Apply (new RelationshipEndpointNotExistException (message));
                                        }

                                    switch (changeSetElementState)
                                        {
                                        case ChangeSetElementState.New:
                                            DgnECManager.InsertRelationshipInstance (relationshipInstance, dgnConnection.DgnModel);
                                            break;

                                        case ChangeSetElementState.Modified:
                                            DgnECManager.UpdateRelationshipInstance (relationshipInstance, dgnConnection.DgnModel);
                                            break;

                                        case ChangeSetElementState.Deleted:
                                            DgnECManager.DeleteRelationship (relationshipInstance, dgnConnection.DgnModel);
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                    // Updates run after the relationship pass. Updated relationship instances are
                    // skipped here because that pass already wrote them.
                    foreach (IECInstance instance in instancesUpdated)
                        {
                        // Don't update relationship instances because they were already updated above
                        IECRelationshipInstance relationshipInstance = instance as IECRelationshipInstance;
                        if (null == relationshipInstance)
                            {
                            ExecuteOperationsOnInstance (dgnConnection, instance, updateSequence, writeModifiers, batchExecutionController, extendedParameters, true);
                            }
                        }

                    // Deletes of non-relationship instances run last, after their relationships
                    // were deleted in the pass above.
                    foreach (IECInstance instance in instancesDeleted)
                        {
                        // Don't delete relationship instances because they were already deleted above
                        IECRelationshipInstance relationshipInstance = instance as IECRelationshipInstance;
                        if (null == relationshipInstance)
                            {
                            ExecuteOperationsOnInstance (dgnConnection, instance, deleteSequence, writeModifiers, batchExecutionController, extendedParameters, true);
                            }
                        }
                    }
                }
            finally
                {
                // Save the operations if anything changed
                dgnConnection.DgnFile.ProcessChanges (DgnSaveReason.ApplInitiated, 0.0);
                }
            }

        /// <summary>
        /// <para>Executes the specified sequence of operations.</para>
        /// <para>If querying for instances to which operations are applied, please use ExecuteOperations (connection, <see cref="ECQuery"/> query, ...) for optimal performance.</para>
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="container">A container of the instances onto which the operations will be executed.</param>
        /// <param name="comments">The comments.</param>
        /// <param name="operationSequence">The sequence of operations to execute.</param>
        /// <param name="loadModifiers">Modifiers <see cref="LoadModifiers"/> to apply to the loading instance for executing the operation sequence.</param>
        /// <param name="writeModifiers">Modifiers <see cref="WriteModifiers"/> to apply to the instance writing.</param>
        /// <param name="batchExecutionController">Controller <see cref="BatchExecutionController"/> is used to control and report cancelation and progress of the operation execution.</param>
        /// <param name="extendedParameters">Additional named parameters.</param>
        public override void ExecuteOperations
            (
            RepositoryConnection connection,
            PageableContainer<IECInstance> container,
            string comments,
            IList<ECOperation> operationSequence,
            LoadModifiers loadModifiers,
            WriteModifiers writeModifiers,
            BatchExecutionController<IECInstance> batchExecutionController,
            IExtendedParameters extendedParameters
            )
            {
            if (!DgnECRepositoryConnectionProvider.ExpectOpenIfConnectedToDgn (connection))
                {
                return;
                }
            if (null == container)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("container"));
                }
            if (DgnECRepositoryConnectionProvider.TryGetDgnRepositoryConnection (connection, out var dgnConnection))
                {
                // A read-only model is refused before any instance is touched.
                if (dgnConnection.DgnModel.IsReadOnly)
                    {
                    throw ThrowingPolicy.Apply (new OperationNotSupportedException ("Cannot edit a read-only connection: " + connection.DisplayLabel));
                    }
                }
            else
                {
                DgnECRepositoryConnectionProvider.Instance.Close (connection);
                throw ThrowingPolicy.Apply (new ClosedRepositoryException());
                }

            CreateProcessedInstancesList (ref extendedParameters);

            using (new Bentley.DgnPlatformNET.DgnHost.ThreadHostAdopter (dgnConnection.DgnHost))
                {
                try
                    {
                    // All pages are enumerated and cancellation is checked before each instance.
                    // Here fromChangeSet is false, so embedded relationships are processed.
                    foreach (IECInstance instance in container.ElementsInAllPages)
                        {
                        batchExecutionController.ThrowIfCanceled();

                        ExecuteOperationsOnInstance (dgnConnection, instance, operationSequence, writeModifiers, batchExecutionController, extendedParameters, false);
                        }
                    }
                finally
                    {
                    // Save the operations if anything changed
                    dgnConnection.DgnFile.ProcessChanges (DgnSaveReason.ApplInitiated, 0.0);
                    }
                }
            }
        /// <summary>
        /// <para>Executes the specified sequence of operations.</para>
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="query">The query to create the container of the instances onto which the operations will be executed.</param>
        /// <param name="comments">The comments.</param>
        /// <param name="operationSequence">The sequence of operations to execute.</param>
        /// <param name="loadModifiers">Modifiers <see cref="LoadModifiers"/> to apply to the loading instance for executing the operation sequence.</param>
        /// <param name="writeModifiers">Modifiers <see cref="WriteModifiers"/> to apply to the instance writing.</param>
        /// <param name="batchExecutionController">Controller <see cref="BatchExecutionController"/> is used to 
        /// control and report cancelation and progress of the operation execution.</param>
        /// <param name="extendedParameters">Additional named parameters.</param>
        public override void ExecuteOperations
            (
            RepositoryConnection connection,
            ECQuery query,
            string comments,
            IList<ECOperation> operationSequence,
            LoadModifiers loadModifiers,
            WriteModifiers writeModifiers,
            BatchExecutionController<IECInstance> batchExecutionController,
            IExtendedParameters extendedParameters
            )
            {
            if (!DgnECRepositoryConnectionProvider.ExpectOpenIfConnectedToDgn (connection))
                {
                return;
                }
            if (null == query)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query"));
                }

            // A page size of -1 is passed because the results are only enumerated in full. The
            // results are disposed after the operations finish.
            using (QueryResults queryResults = this.ExecuteQuery (connection, query, -1, loadModifiers, extendedParameters))
                {
                this.ExecuteOperations (connection, queryResults, comments, operationSequence, loadModifiers, writeModifiers, batchExecutionController, extendedParameters);
                }
            }

        /// <summary>
        /// Imports an ECSchema into this RepositoryModel and makes the schema available for use.
        /// </summary>
        /// <param name="connection">The relevant connection.</param>
        /// <param name="schema">The schema to import in the RepositoryModel.</param>
        /// <param name="extendedParameters">Additional named parameters.</param>
        /// <exception cref="ArgumentNullException"><c>schema</c> is null.</exception>
        /// <exception cref="SchemaAlreadyExistsException">The schema already exists in the file.</exception>
        /// <exception cref="EnvironmentalException">The schema could not be imported.</exception>
        public override void ImportSchema
            (
            RepositoryConnection connection,
            IECSchema schema,
            IExtendedParameters extendedParameters
            )
            {
            if (!DgnECRepositoryConnectionProvider.ExpectOpenIfConnectedToDgn (connection))
                {
                return;
                }
            if (null == schema)
                {
                throw new ArgumentNullException ("schema");
                }
            if (!NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom (connection, out var dgnConnection))
                {
                DgnECRepositoryConnectionProvider.Instance.Close (connection);
                throw ThrowingPolicy.Apply (new ClosedRepositoryException());
                }
            bool importSchemaAsExternal = false;
            // The out argument replaces the false initializer. The flag comes only from the
            // extended parameters.
            NamedValueAccessor<ImportSchemaAsExternal, bool>.TryGetFrom (extendedParameters, out importSchemaAsExternal);

            using (new Bentley.DgnPlatformNET.DgnHost.ThreadHostAdopter (dgnConnection.DgnHost))
                {
                SchemaImportStatus schemaImportStatus = DgnECManager.ImportSchema (schema, dgnConnection.DgnFile, importSchemaAsExternal);
                // Only Success saves the file. Every other status throws, including statuses not
                // listed; the placement of the default label has no effect on matching.
                switch (schemaImportStatus)
                    {
                    // A schema already in the file is reported as an existing schema rather than
                    // being imported again.
                    case SchemaImportStatus.SchemaAlreadyStoredInFile:
                        throw ThrowingPolicy.Apply (new SchemaAlreadyExistsException ("Importing... ECSchema '" + schema.FullName + "' already exists in connection " + connection.DisplayLabel));
                    case SchemaImportStatus.FailedToSerializeAsXml:
                    case SchemaImportStatus.NotValidECSchemaXml:
                    case SchemaImportStatus.FailedToDeserializeXmlFile:
                        throw ThrowingPolicy.Apply (new EnvironmentalException ("Importing ECSchema '" + schema.FullName + "' ECSChemaXML readable. In connection " + connection.DisplayLabel));
                    case SchemaImportStatus.FailedToWriteElement:
                        throw ThrowingPolicy.Apply (new EnvironmentalException ("Importing ECSchema '" + schema.FullName + "' failed to write element. In connection " + connection.DisplayLabel));
                    case SchemaImportStatus.ProviderDoesNotSupportImport:
                        throw ThrowingPolicy.Apply (new EnvironmentalException ("Importing ECSchema '" + schema.FullName + "' provider does not support import. In connection " + connection.DisplayLabel));
                    case SchemaImportStatus.ProviderNotFound:
                        throw ThrowingPolicy.Apply (new EnvironmentalException ("Importing ECSchema '" + schema.FullName + "' provider not found. In connection " + connection.DisplayLabel));
                    default:
                        throw ThrowingPolicy.Apply (new EnvironmentalException ("Importing ECSchema '" + schema.FullName + "' encountered unknown error. In connection " + connection.DisplayLabel));
                    case SchemaImportStatus.Success:
                        dgnConnection.DgnFile.ProcessChanges (DgnSaveReason.ApplInitiated, 0.0);
                        break;
                    }
                }
            }

        /// <summary>
        /// Updates an ECSchema into this RepositoryModel and makes the schema available for use.
        /// </summary>
        /// <param name="connection">The relevant connection.</param>
        /// <param name="schemaGraph">The schema graph to update</param>
        /// <param name="schemaMaps">The schema maps resulting from a schema graph transformation on <paramref name="schemaGraph"/>.</param>
        /// <param name="deleteSchemasMarkedForDeletion">If true, schemas whose delete flags have been set to true are deleted from the target database.</param>
        /// <param name="extendedParameters">Additional named parameters.</param>
        /// <exception cref="ArgumentNullException"><c>connection</c> or <c>schemaGraph</c> is null.</exception>
        /// <exception cref="EnvironmentalException">The schema could not be updated.</exception>
        public override void UpdateSchema
            (
            RepositoryConnection connection,
            SchemaGraphNodeDictionary schemaGraph,
            SchemaMapCollection schemaMaps,
            bool deleteSchemasMarkedForDeletion,
            IExtendedParameters extendedParameters
            )
            {
            if (null == connection)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));
                }
            if (null == schemaGraph)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("schemaGraph"));
                }
            if (!NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom (connection, out var dgnConnection))
                {
                DgnECRepositoryConnectionProvider.Instance.Close (connection);
                throw ThrowingPolicy.Apply (new ClosedRepositoryException());
                }
            bool importSchemaAsExternal = false;
            NamedValueAccessor<ImportSchemaAsExternal, bool>.TryGetFrom (extendedParameters, out importSchemaAsExternal);

            using (new Bentley.DgnPlatformNET.DgnHost.ThreadHostAdopter (dgnConnection.DgnHost))
                {
                // Each schema in the graph is updated in turn, and the first failing status
                // throws.
                foreach (IECSchema schema in schemaGraph.AllSchemas)
                    {
                    SchemaUpdateStatus schemaUpdateStatus = DgnECManager.UpdateSchema (schema, dgnConnection.DgnFile, importSchemaAsExternal);
                    switch (schemaUpdateStatus)
                        {
                        case SchemaUpdateStatus.SchemaNotFound:
                            throw ThrowingPolicy.Apply (new Bentley.ECObjects.ECObjectsException.SchemaNotFound ("Updating... ECSchema '" + schema.FullName + "' does not exist in connection " + connection.DisplayLabel));
                        case SchemaUpdateStatus.FailedToSerializeAsXml:
                        case SchemaUpdateStatus.NotValidECSchemaXml:
                        case SchemaUpdateStatus.FailedToDeserializeXmlFile:
                            throw ThrowingPolicy.Apply (new EnvironmentalException ("Updating ECSchema '" + schema.FullName + "' ECSChemaXML is unreadable. In connection " + connection.DisplayLabel));
                        case SchemaUpdateStatus.FailedToWriteElement:
                            throw ThrowingPolicy.Apply (new EnvironmentalException ("Updating ECSchema '" + schema.FullName + "' failed to write element. In connection " + connection.DisplayLabel));
                        case SchemaUpdateStatus.ProviderNotFound:
                            throw ThrowingPolicy.Apply (new EnvironmentalException ("Updating ECSchema '" + schema.FullName + "' provider not found. In connection " + connection.DisplayLabel));
                        case SchemaUpdateStatus.SchemaVersionMismatch:
                            throw ThrowingPolicy.Apply (new Bentley.ECObjects.ECObjectsException.UnsupportedOperation ("Updating ECSchema '" + schema.FullName + "' has a version mismatch with existing schema in connection " + connection.DisplayLabel));
                        default:
                            throw ThrowingPolicy.Apply (new EnvironmentalException ("Updating ECSchema '" + schema.FullName + "' encountered unknown error. In connection " + connection.DisplayLabel));
                        case SchemaUpdateStatus.Success:
                            break;
                        }
                    }
                // This save is reached only after every schema reported Success. A later failure
                // throws before it, so this method does not call ProcessChanges for the schemas
                // updated earlier.
                dgnConnection.DgnFile.ProcessChanges (DgnSaveReason.ApplInitiated, 0.0);
                }
            }

        /// <summary>
        /// Gets the policy applicable for basic interaction with this provider.
        /// </summary>
        /// <param name="policy">The policy object to fill in its current state with the basic interaction capabilities of this provider.</param>
        /// <param name="policyAssertions">The policy assertions for which to return assertions.  If the policy assertion is supported by the provider, a policy assertion value will be set on policy assertion will be set, otherwise it will be left unchanged.</param>
        /// <param name="extendedParameters">Additional named parameters.</param>
        public override void GetProviderPolicy
            (
            PersistenceServicePolicy policy,
            ICollection<string> policyAssertions,
            IExtendedParameters extendedParameters
            )
            {
            BuildGeneralPolicy (policy, policyAssertions, false, true);
            }

        /// <summary>
        /// Gets the policy applicable specifically to a repository.
        /// </summary>
        /// <param name="policy">The policy object to fill in its current state with the interaction capabilities of this provider.</param>
        /// <param name="repositoryIdentifier">The identifier of the repository for which the policy is requested.</param>
        /// <param name="policyAssertions">The policy assertions for which to return assertions.  If the policy assertion is supported by the provider, a policy assertion value will be set on policy assertion will be set, otherwise it will be left unchanged.</param>
        /// <param name="extendedParameters">Additional named parameters.</param>
        /// <remarks>Not all repository policies may differ from one repository to the next, so assertions should be checked only as necessary.</remarks>
        public override void GetRepositoryPolicy
            (
            PersistenceServicePolicy policy,
            RepositoryIdentifier repositoryIdentifier,
            ICollection<string> policyAssertions,
            IExtendedParameters extendedParameters
            )
            {
            // This must match the plug-in identifier set in the constructor. Repositories of any
            // other plug-in leave the policy unchanged.
            if (repositoryIdentifier.ECPluginID != "Bentley.DgnECPlugin3")
                {
                // this ECPlugin has no way to support the repository; the policy is left unchanged.
                return;
                }
            //no specific policies for this type of repository
            this.GetProviderPolicy (policy, policyAssertions, extendedParameters);
            }

        /// <summary>
        /// Gets the policy applicable for an open connection.
        /// </summary>
        /// <param name="policy">The policy object to fill in its current state with the interaction capabilities of this provider.</param>
        /// <param name="repositoryConnection">The relevant connection.</param>
        /// <param name="policyAssertions">The policy assertions for which to return assertions.  If the policy assertion is supported by the provider, a policy assertion value will be set on policy assertion will be set, otherwise it will be left unchanged.</param>
        /// <param name="extendedParameters">Additional named parameters.</param>
        public override void GetRepositoryConnectionPolicy
            (
            PersistenceServicePolicy policy,
            RepositoryConnection repositoryConnection,
            ICollection<string> policyAssertions,
            IExtendedParameters extendedParameters
            )
            {
            if (!DgnECRepositoryConnectionProvider.ExpectOpenIfConnectedToDgn (repositoryConnection))
                {
                return;
                }
            // Closed connections aren't included in results at this API level.
            if (DgnECRepositoryConnectionProvider.TryGetDgnRepositoryConnection (repositoryConnection, out var dgnConnection))
                {
                // The connection's assertions follow the model's read-only state. The insertable
                // check is left true.
                bool readOnly = dgnConnection.DgnModel.IsReadOnly;
                BuildGeneralPolicy (policy, policyAssertions, readOnly, true);
                }
            }

        /// <summary>
        /// Gets the policy applicable for an ECClass. May be specialized for a particular connection or not, depending on the implementation.
        /// </summary>
        /// <param name="policy">The policy object to fill in its current state with the interaction capabilities of this provider.</param>
        /// <param name="repositoryConnection">The relevant connection.</param>
        /// <param name="ecClass">The ECClass for which the policy is retrieved.  May be null, in which case the policy for any class should be returned.</param>
        /// <param name="policyAssertions">The policy assertions for which to return assertions.  If the policy assertion is supported by the provider, a policy assertion value will be set on policy assertion will be set, otherwise it will be left unchanged.</param>
        /// <param name="extendedParameters">Additional named parameters.</param>
        public override void GetClassPolicy
            (
            PersistenceServicePolicy policy,
            RepositoryConnection repositoryConnection,
            IECClass ecClass,
            ICollection<string> policyAssertions,
            IExtendedParameters extendedParameters
            )
            {
            if (!DgnECRepositoryConnectionProvider.ExpectOpenIfConnectedToDgn (repositoryConnection))
                {
                return;
                }

            // The count class and AnyClass are always selectable. Nothing else is set for them,
            // whatever was requested.
            if ((StandardClassesHelper.InstanceCountClass == ecClass) || (StandardClassesHelper.AnyClass == ecClass))
                {
                policy.Selectable = new SelectablePolicyAssertion (true);
                return;
                }

            bool insertable = true;

            // Closed connections aren't included in results at this API level.
            if (!NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom (repositoryConnection, out var dgnConnection))
                {
                return;
                }
            // Classes from supplemental schemas get no assertions, so the policy is left as it
            // was. A null class stands for any class and gets the general policy.
            if (ecClass != null && SupplementalSchemaMetaData.IsSupplemental (ecClass.Schema))
                {
                return;
                }

            // The schema lookup in the file runs only when Insertable was asked for a class. Insertable
            // then requires the class's schema to be present with a LatestCompatible match.
            if (ecClass != null && policyAssertions.Contains (PersistenceServicePolicy.PolicyAssertionNames.Insertable))
                {
                insertable = DgnECManager.IsSchemaContainedWithinFile (dgnConnection.DgnFile, ecClass.Schema, SchemaMatchType.LatestCompatible); // Check whether schema is contained in the file only if requested
                }

            // Don't check the policy assertion for Selectable. It is supported for all classes
            BuildGeneralPolicy (policy, policyAssertions, dgnConnection.DgnModel.IsReadOnly, insertable);
            }

        /// <summary>
        /// Gets the policy applicable for an ECInstance.
        /// </summary>
        /// <param name="policy">The policy object to fill in its current state with the interaction capabilities of this provider.</param>
        /// <param name="repositoryConnection">The relevant connection.</param>
        /// <param name="instance">The ECInstance for which the policy is retrieved.  May be null, in which case the policy for any instance should be returned.</param>
        /// <param name="policyAssertions">The policy assertions for which to return assertions.  If the policy assertion is supported by the provider, a policy assertion value will be set on policy assertion will be set, otherwise it will be left unchanged.</param>
        /// <param name="extendedParameters">Additional named parameters.</param>
        /// <remarks>This is generally more immediately available than the class policy.</remarks>
        public override void GetInstancePolicy
            (
            PersistenceServicePolicy policy,
            RepositoryConnection repositoryConnection,
            IECInstance instance,
            ICollection<string> policyAssertions,
            IExtendedParameters extendedParameters
            )
            {
            GetClassPolicy (policy, repositoryConnection, instance.ClassDefinition, policyAssertions, extendedParameters);
            }

        /// <summary>
        /// Gets the policy applicable for an ECInstance.
        /// </summary>
        /// <param name="policy">The policy object to fill in its current state with the interaction capabilities of this provider.</param>
        /// <param name="repositoryConnection">The relevant connection.</param>
        /// <param name="typedKey">The ECKey with unique label to an ECInstance object for which the policy is retrieved.  May not be null.</param>
        /// <param name="policyAssertions">The policy assertions for which to return assertions.  If the policy assertion is supported by the provider, a policy assertion value will be set on policy assertion will be set, otherwise it will be left unchanged.</param>
        /// <param name="extendedParameters">Additional named parameters.</param>
        /// <remarks>This is generally more immediately available than the class policy.</remarks>
        public override void GetInstancePolicy
            (
            PersistenceServicePolicy policy,
            RepositoryConnection repositoryConnection,
            ECTypedKey typedKey,
            ICollection<string> policyAssertions,
            IExtendedParameters extendedParameters
            )
            {
            if (!DgnECRepositoryConnectionProvider.ExpectOpenIfConnectedToDgn (repositoryConnection))
                {
                return;
                }
            // Closed connections aren't included in results at this API level.
            bool insertable = true;

            if (!NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom (repositoryConnection, out var dgnConnection))
                {
                return;
                }
            if (policyAssertions.Contains (PersistenceServicePolicy.PolicyAssertionNames.Insertable))
                {
                // Here the schema is found from the key's schema name alone.
                insertable = DgnECManager.IsSchemaContainedWithinFile (dgnConnection.DgnFile, typedKey.SchemaName, 1, 0, SchemaMatchType.LatestCompatible); // Check whether schema is contained in the file only if requested
                }

            // Don't check the policy assertion for Selectable. It is supported for all instances.
            BuildGeneralPolicy (policy, policyAssertions, dgnConnection.DgnModel.IsReadOnly, insertable);
            }

        /// <summary>
        /// Builds a general policy from the assertion list.
        /// </summary>
        /// <param name="policy">The policy.</param>
        /// <param name="policyAssertions">The policy assertions.</param>
        /// <param name="isReadOnly">True to indicate that the queried connection or element is read-only.</param>
        /// <param name="isInsertable">True to indicate that the queried element may be inserted.</param>
        private static void BuildGeneralPolicy
            (
            PersistenceServicePolicy policy,
            ICollection<string> policyAssertions,
            bool isReadOnly,
            bool isInsertable
            )
            {
            
            // Only the assertions the caller asked for are set, and only ever to true. Unrequested
            // or unknown names leave the policy unchanged.
            foreach (string policyAssertion in policyAssertions)
                {
                if (policyAssertion == PersistenceServicePolicy.PolicyAssertionNames.AssignsIDsOnInsert)
                    {
                    policy.AssignsIDsOnInsert = new AssignsIdOnInsertPolicyAssertion (true);
                    }
                else if (policyAssertion == PersistenceServicePolicy.PolicyAssertionNames.Deleteable &&
                    !isReadOnly)
                    {
                    policy.Deleteable = new DeleteablePolicyAssertion (true);
                    }
                else if (policyAssertion == PersistenceServicePolicy.PolicyAssertionNames.Insertable &&
                    !isReadOnly && isInsertable != false)
                    {
                    policy.Insertable = new InsertablePolicyAssertion (true);
                    }
                else if (policyAssertion == PersistenceServicePolicy.PolicyAssertionNames.RequiresOwnSchemas)
                    {
                    policy.RequiresOwnSchemas = new RequiresOwnSchemasPolicyAssertion (true);
                    }
                else if (policyAssertion == PersistenceServicePolicy.PolicyAssertionNames.SchemaImport &&
                    !isReadOnly)
                    {
                    policy.SchemaImport = new SchemaImportPolicyAssertion (true);
                    }
                else if (policyAssertion == PersistenceServicePolicy.PolicyAssertionNames.Selectable)
                    {
                    policy.Selectable = new SelectablePolicyAssertion (true);
                    }
                else if (policyAssertion == PersistenceServicePolicy.PolicyAssertionNames.SelectablePolymorphically)
                    {
                    policy.SelectablePolymorphically = new SelectablePolymorphicallyPolicyAssertion (true);
                    }
                else if (policyAssertion == PersistenceServicePolicy.PolicyAssertionNames.SubstringPreFilterQueries)
                    {
                    policy.SubstringPreFilterQueries = new SubstringPreFilterQueriesPolicyAssertion (true);
                    }
                else if (policyAssertion == PersistenceServicePolicy.PolicyAssertionNames.SupportsFilterExpressions)
                    {
                    policy.SupportsFilterExpressions = new SupportsFilterExpressionsPolicyAssertion (true);
                    }
                else if (policyAssertion == PersistenceServicePolicy.PolicyAssertionNames.SupportsInstanceChangeEvents)
                    {
                    InstanceChangeEventsPolicyAssertion instanceChangeEventsPolicyAssertion = new InstanceChangeEventsPolicyAssertion (true);
                    instanceChangeEventsPolicyAssertion.SupportsDependencyEvents = true;
                    instanceChangeEventsPolicyAssertion.SupportsInstancesInEvents = true;
                    instanceChangeEventsPolicyAssertion.SupportsResourceChangeEvents = true;
                    instanceChangeEventsPolicyAssertion.SupportsUndoRedoEvents = true;
                    policy.SupportsInstanceChangeEvents = instanceChangeEventsPolicyAssertion;
                    }
                else if (policyAssertion == PersistenceServicePolicy.PolicyAssertionNames.SupportsMultipleSearchClasses)
                    {
                    policy.SupportsMultipleSearchClasses = new SupportsMultipleSearchClassesPolicyAssertion (true);
                    }
                else if (policyAssertion == PersistenceServicePolicy.PolicyAssertionNames.SupportsSupplementedSchemas)
                    {
                    // Supplemental schemas are imported for custom purposes and units, but not for
                    // localization or user customisation.
                    SupportsSupplementedSchemasPolicyAssertion supportsSupplementedSchemasPolicyAssertion = new SupportsSupplementedSchemasPolicyAssertion (true);
                    supportsSupplementedSchemasPolicyAssertion.ImportsSupplementalSchemasForCustomPurposes = true;
                    supportsSupplementedSchemasPolicyAssertion.ImportsSupplementalSchemasForLocalization = false;
                    supportsSupplementedSchemasPolicyAssertion.ImportsSupplementalSchemasForUnits = true;
                    supportsSupplementedSchemasPolicyAssertion.ImportsSupplementalSchemasForUser = false;
                    policy.SupportsSupplementedSchemas = supportsSupplementedSchemasPolicyAssertion;
                    }
                else if (policyAssertion == PersistenceServicePolicy.PolicyAssertionNames.Updateable &&
                    !isReadOnly)
                    {
                    policy.Updateable = new UpdateablePolicyAssertion (true);
                    }
                }
            }

        /// <summary>
        /// Create the ProcessedInstancesList
        /// </summary>
        private static ProcessedInstanceTracker CreateProcessedInstancesList (ref IExtendedParameters extendedParameters)
            {
            ProcessedInstanceTracker instances;
            // A tracker is created only when none is supplied. A caller that passes its own
            // tracker shares it across calls, and instances marked in an earlier call are skipped
            // in later ones.
            if (null == extendedParameters || !NamedValueAccessor<ProcessedInstancesAccessor, ProcessedInstanceTracker>.IsContainedIn (extendedParameters))
                {
                // Entries are copied into a new parameter set rather than added to the caller's
                // set. The caller's object is therefore left unchanged.
                IExtendedParameters newExtendedParameters = ExtendedParameters.Create();
                if (null != extendedParameters)
                    {
                    foreach (KeyValuePair<string, object> keyValuePair in extendedParameters)
                        {
                        newExtendedParameters[keyValuePair.Key] = keyValuePair.Value;
                        }
                    }
                instances = new ProcessedInstanceTracker();
                NamedValueAccessor<ProcessedInstancesAccessor, ProcessedInstanceTracker>.SetIn (newExtendedParameters, instances);
                // This replaces the caller's reference through ref, so the copy with the tracker
                // is what reaches the Execute* helpers.
                extendedParameters = newExtendedParameters;
                }
            else
                {
                instances = NamedValueAccessor<ProcessedInstancesAccessor, ProcessedInstanceTracker>.GetFrom (extendedParameters);
                }
            return instances;
            }

        private static IECClass[] GetInstanceCountClasses (RepositoryConnection connection, ECQuery query)
            {
            IECClass[] instanceCountClasses;
            bool isConstrained = Bentley.EC.Persistence.Query.InstanceCountHelper.IsClassConstrained (connection, query.WhereClause, out instanceCountClasses);
            if (isConstrained)
                {
                return instanceCountClasses;
                }
            else
                {
                // When the where clause does not constrain the classes, an empty class list is
                // passed on for counting.
                return new IECClass[0];
                }
            }

        private static void ExecuteOperationsOnInstance
            (
            DgnRepositoryConnection dgnConnection,
            IECInstance instance,
            IList<ECOperation> operationSequence,
            WriteModifiers writeModifiers,
            BatchExecutionController<IECInstance> batchExecutionController,
            IExtendedParameters extendedParameters,
            bool fromChangeSet
            )
            {
            // With a null sequence nothing runs and no result, either error or success, is raised
            // for the instance.
            if (operationSequence == null)
                return;

            ExecutionError executionError = null;
            string oldInstanceId = null;
            for (int operationOrdinal = 0; operationOrdinal < operationSequence.Count; operationOrdinal++)
                {
                try
                    {
                    ECOperation operation = operationSequence[operationOrdinal];
                    if (operation is InsertOperation)
                        {
                        // The connection may carry a delegate that sets the instance id before the
                        // insert.
                        SetInstanceIdForIECInstance setInstanceIdForIEmphasisInstance = null;
                        if (NamedValueAccessor<InstanceIdForIECInstanceAccessor, SetInstanceIdForIECInstance>.TryGetFrom (dgnConnection.Connection, out setInstanceIdForIEmphasisInstance)
                            && null != setInstanceIdForIEmphasisInstance)
                            setInstanceIdForIEmphasisInstance (instance);
                        // The id is captured after that delegate and before the insert. It is the
                        // id the caller knew, and it is reported back as the original id on the
                        // success result.
                        oldInstanceId = instance.InstanceId;
                        ExecuteInsertOperation (dgnConnection, operation, instance, writeModifiers, extendedParameters, !fromChangeSet);
                        }
                    else if (operation is UpdateOperation)
                        {
                        ExecuteUpdateOperation (dgnConnection, operation, instance, writeModifiers, extendedParameters, !fromChangeSet, true);
                        }
                    else if (operation is InsertOrUpdateOperation)
                        {
                        SetInstanceIdForIECInstance setInstanceIdForIEmphasisInstance = null;
                        if (NamedValueAccessor<InstanceIdForIECInstanceAccessor, SetInstanceIdForIECInstance>.TryGetFrom (dgnConnection.Connection, out setInstanceIdForIEmphasisInstance)
                            && null != setInstanceIdForIEmphasisInstance)
                            setInstanceIdForIEmphasisInstance (instance);
                        oldInstanceId = instance.InstanceId;
                        ExecuteInsertOrUpdateOperation (dgnConnection, operation, instance, writeModifiers, extendedParameters, !fromChangeSet);
                        }
                    else if (operation is DeleteOperation)
                        {
                        ExecuteDeleteOperation (dgnConnection, instance);
                        }
                    else if (!operation.IgnoreIfNotSupported)
                        {
                        // Operations marked IgnoreIfNotSupported are skipped silently. Any other
                        // unsupported operation, including a caller's pre-commit operation, is
                        // reported as an error and stops the sequence before the core operation
                        // runs.
                        executionError = new ExecutionError (
                            operationOrdinal,
                            new OperationNotSupportedException (string.Format(CultureInfo.InvariantCulture,"The operation '{0}' is not supported by the DgnECPlugin.",new object[1]{operation.GetType().Name}), operationSequence, operationOrdinal));
                        }
                    }
                catch (BatchExecutionTerminatedException)
                    {
                    // Termination of the batch is the one exception that propagates out and stops
                    // every remaining instance. All other exceptions become a reported
                    // ExecutionError.
                    throw;
                    }
                catch (Exception e)
                    {
                    // The ordinal records which operation in the sequence failed. For example, a
                    // failure in the Insert of [A, Insert, B] is reported at ordinal 1.
                    executionError = new ExecutionError (operationOrdinal, e);
                    }

                if (executionError != null)
                    {
                    batchExecutionController.RaiseExecutionResultAvailable (new ExecutionResult<IECInstance> (operationSequence, instance, executionError, "Bentley.DgnECPlugin3"));
                    // The first error stops the remaining operations for this instance and
                    // suppresses its success result. The caller still moves on to the next
                    // instance.
                    return;
                    }
                }

            // A success result is raised only when the controller requests it.
            if (batchExecutionController.RaiseOnSuccessResult)
                {
                ExecutionResult<IECInstance> result = new ExecutionResult<IECInstance> (operationSequence, instance, "Bentley.DgnECPlugin3");
                // The original id is attached only when an Insert or InsertOrUpdate ran. If the
                // sequence held several of them, the last one's value is kept.
                if (oldInstanceId != null)
                    NamedValueAccessor<OriginalInstanceIdAccessor, string>.SetIn (result, oldInstanceId);
                batchExecutionController.RaiseExecutionResultAvailable (result);
                }
            }

        private static void ExecuteInsertOperation
            (
            DgnRepositoryConnection dgnConnection,
            ECOperation operation,
            IECInstance instance,
            WriteModifiers writeModifiers,
            IExtendedParameters extendedParameters,
            bool processRelationships
            )
            {
            if (Log.Logger.isSeverityEnabled (Bentley.Logging.SEVERITY.LOG_TRACE))
                {
                Log.Logger.trace ("InsertInstance: " + instance);
                }

            ProcessedInstanceTracker processedInstances = NamedValueAccessor<ProcessedInstancesAccessor, ProcessedInstanceTracker>.GetFrom (extendedParameters);
            // An instance reached again through another relationship in the same graph is inserted
            // only once.
            if (processedInstances.IsProcessed (instance))
                {
                return; // already been processed.  This instance is being referenced elsewhere in the graph.
                }

            // Resource-backed instances are refused when the write modifiers say the file or
            // folder resource must not be saved.
            if (NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.IsContainedIn (instance) && (writeModifiers & WriteModifiers.IncludeBackingFiles) != WriteModifiers.IncludeBackingFiles)
                {
                throw ThrowingPolicy.Apply (new ResourceNotSupportedException());
                }
            if (NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.IsContainedIn (instance) && (writeModifiers & WriteModifiers.IncludeBackingFolders) != WriteModifiers.IncludeBackingFolders)
                {
                throw ThrowingPolicy.Apply (new ResourceNotSupportedException());
                }

            // Related instances are followed by default. Whichever of the three operation types
            // was passed can switch this off through its own InsertOrUpdateRelatedInstances flag.
            bool insertOrUpdateRelatedInstances = true;
            InsertOperation insertOperation = operation as InsertOperation;
            if (null != insertOperation)
                {
                insertOrUpdateRelatedInstances = insertOperation.InsertOrUpdateRelatedInstances;
                }
            else
                {
                InsertOrUpdateOperation insertOrUpdateOperation = operation as InsertOrUpdateOperation;
                if (null != insertOrUpdateOperation)
                    {
                    insertOrUpdateRelatedInstances = insertOrUpdateOperation.InsertOrUpdateRelatedInstances;
                    }
                else
                    {
                    UpdateOperation updateOperation = operation as UpdateOperation;
                    if (null != updateOperation)
                        {
                        insertOrUpdateRelatedInstances = updateOperation.InsertOrUpdateRelatedInstances;
                        }
                    }
                }

            // Mark the instance before any recursion into its related instances. A cycle such as A
            // related to B related to A then stops at the IsProcessed check above instead of
            // recursing without end.
            processedInstances.MarkProcessed (instance);

            IECRelationshipInstance relationshipInstance = instance as IECRelationshipInstance;
            if (null != relationshipInstance)
                {
                DgnECManager.InsertRelationshipInstance (relationshipInstance, dgnConnection.DgnModel);

                // We can't be sure that the relationship instances for this relationship have been inserted yet.  So we will do them later
                return;
                }

            GetElementForInstance getElementForInstance = null;
            Bentley.DgnPlatformNET.Elements.Element elementForInstance = null;
            // The connection may supply a delegate that names an existing element. When it does,
            // the instance is attached to that element; otherwise, or when the delegate returns
            // null, it goes into the model.
            if (NamedValueAccessor<ElementForInstanceAccessor, GetElementForInstance>.TryGetFrom (dgnConnection.Connection, out getElementForInstance) && null != getElementForInstance)
                elementForInstance = getElementForInstance (instance, operation);
            if (null != elementForInstance)
                DgnECManager.InsertDgnECDInstance (instance, elementForInstance);
            else
                DgnECManager.InsertDgnECDInstance (instance, dgnConnection.DgnModel);

            // Callers coming from a change set pass false here, so only the instance itself is
            // written.
            if (false == processRelationships)
                return;

            IECRelationshipInstanceCollection embeddedRelationships = instance.GetRelationshipInstances();
            foreach (IECRelationshipInstance relationship in embeddedRelationships)
                {
                // The related end is the one that is not this instance. For a relationship with
                // Source P and Target C, inserting C gives Source id ≠ C's id, so P is chosen. The
                // comparison runs after the insert above, so it uses the id the instance holds
                // now.
                IECInstance relatedInstance = relationship.Target;
                if (relationship.Source.InstanceId != instance.InstanceId)
                    {
                    relatedInstance = relationship.Source;
                    }

                if (insertOrUpdateRelatedInstances)
                    {
                    // A committed related instance is skipped only for a plain InsertOperation.
                    // For the other operation types the related instance is passed on to the
                    // insert path again.
                    if (DgnECManager.IsECInstanceCommitted (dgnConnection.DgnModel, relatedInstance.InstanceId) && null != insertOperation)
                        {
                        if (Log.Logger.isSeverityEnabled (Bentley.Logging.SEVERITY.LOG_TRACE))
                            {
                            Log.Logger.trace ("InsertOrUpdateRelationships: Skipping insert for related ECInstance " + relatedInstance + " because it was already inserted.");
                            }
                        // not inserting ... we'll either update it or just leave it alone.
                        }
                    else
                        {
                        if (Log.Logger.isSeverityEnabled (Bentley.Logging.SEVERITY.LOG_TRACE))
                            {
                            Log.Logger.trace ("InsertOrUpdateRelationships: processing related ECInstance" + relatedInstance + ".");
                            }

                        // The recursion uses the same operation and tracker, so each related
                        // instance is inserted at most once per call chain.
                        ExecuteInsertOperation (dgnConnection, operation, relatedInstance, writeModifiers, extendedParameters, processRelationships);
                        }
                    }

                // Insert the relationship instance regardless, since we are doing writes in topological order
                // (thus this instance we are inserting now may be the target of a previously topologically visited instance)
                ExecuteInsertOrUpdateOperation (dgnConnection, operation, relationship, writeModifiers, extendedParameters, processRelationships);
                }
            }

        private static StatusInt ExecuteUpdateOperation
            (
            DgnRepositoryConnection dgnConnection,
            ECOperation operation,
            IECInstance instance,
            WriteModifiers writeModifiers,
            IExtendedParameters extendedParameters,
            bool processRelationships,
            bool shouldThrowException
            )
            {
            if (Log.Logger.isSeverityEnabled (Bentley.Logging.SEVERITY.LOG_TRACE))
                {
                Log.Logger.trace ("UpdateInstance: " + instance);
                }

            ProcessedInstanceTracker processedInstances = NamedValueAccessor<ProcessedInstancesAccessor, ProcessedInstanceTracker>.GetFrom (extendedParameters);
            if (processedInstances.IsProcessed (instance))
                {
                // An instance already handled in this call chain reports Success without being
                // written again.
                return StatusInt.Success; // already been processed.  This instance is being referenced elsewhere in the graph.
                }

            GetElementForInstance getElementForInstance = null;
            if (NamedValueAccessor<ElementForInstanceAccessor, GetElementForInstance>.TryGetFrom (dgnConnection.Connection, out getElementForInstance) && null != getElementForInstance)
                getElementForInstance (instance, operation);
            StatusInt updateResult = DgnECManager.UpdateInstance (instance, dgnConnection.DgnModel);
            // A missing instance throws only when the caller asked for exceptions. Otherwise the
            // status is returned below.
            if (DgnECManager.UpdateOperationInstanceNotFound == updateResult)
                {
                if (shouldThrowException)
                    {
                    throw ThrowingPolicy.Apply (new InstanceDoesNotExistException (instance.InstanceId));
                    }
                }
            // With shouldThrowException false, a not-found result also lands here and is returned
            // unchanged. ExecuteInsertOrUpdateOperation compares it against
            // UpdateOperationInstanceNotFound to choose the insert fallback, so this status must
            // not be replaced.
            if (StatusInt.Success != updateResult)
                {
                if (shouldThrowException)
                    {
                    throw ThrowingPolicy.Apply (new OperationFailedException());
                    }
                return updateResult;
                }

            // Mark the instance only after a successful update. A failed update leaves it
            // unmarked, so the insert fallback in ExecuteInsertOrUpdateOperation is not skipped by
            // the IsProcessed check at the top of ExecuteInsertOperation.
            processedInstances.MarkProcessed (instance);

            bool insertOrUpdateRelatedInstances = true;
            UpdateOperation updateOperation = operation as UpdateOperation;
            // Only an Update or InsertOrUpdate operation whose InsertOrUpdateRelatedInstances flag
            // is off stops the walk. Any other operation type leaves the flag true.
            if (null != updateOperation && !updateOperation.InsertOrUpdateRelatedInstances)
                {
                insertOrUpdateRelatedInstances = false;
                }
            else
                {
                InsertOrUpdateOperation insertOrUpdateOperation = operation as InsertOrUpdateOperation;
                if (null != insertOrUpdateOperation && !insertOrUpdateOperation.InsertOrUpdateRelatedInstances)
                    {
                    insertOrUpdateRelatedInstances = false;
                    }
                }
            // Unlike the insert path, processRelationships does not gate this walk. It is only
            // passed on to the nested calls.
            IECRelationshipInstanceCollection embeddedRelationships = instance.GetRelationshipInstances();
            if (insertOrUpdateRelatedInstances)
                {
                foreach (IECInstance relatedInstance in embeddedRelationships.GetRelatedInstances())
                    {
                    ExecuteInsertOrUpdateOperation (dgnConnection, operation, relatedInstance, writeModifiers, extendedParameters, processRelationships);
                    }
                }

            // Relationships are written after the related instances above, so their endpoints are
            // inserted or updated first.
            foreach (IECRelationshipInstance relationship in embeddedRelationships)
                {
                ExecuteInsertOrUpdateOperation (dgnConnection, operation, relationship, writeModifiers, extendedParameters, processRelationships);
                }

            return updateResult;
            }

        private static void ExecuteInsertOrUpdateOperation
            (
            DgnRepositoryConnection dgnConnection,
            ECOperation operation,
            IECInstance instance,
            WriteModifiers writeModifiers,
            IExtendedParameters extendedParameters,
            bool processRelationships
            )
            {
            if (Log.Logger.isSeverityEnabled (Bentley.Logging.SEVERITY.LOG_TRACE))
                {
                Log.Logger.trace ("InsertOrUpdateInstance: " + instance);
                }

            // Only an id that DgnECManager recognises as fully qualified can refer to a stored
            // instance, so only such an id is tried as an update first.
            if (DgnECManager.IsFullyQualifiedInstanceId (instance.InstanceId))
                {
                StatusInt updateResult = ExecuteUpdateOperation (dgnConnection, operation, instance, writeModifiers, extendedParameters, processRelationships, false);
                // Only the not-found status falls back to an insert. Any other non-success status
                // from the update ends here with no insert and no exception.
                if (DgnECManager.UpdateOperationInstanceNotFound == updateResult)
                    {
                    ExecuteInsertOperation (dgnConnection, operation, instance, writeModifiers, extendedParameters, processRelationships);
                    }
                }
            else
                {
                // An id that is not fully qualified always goes straight to insert.
                ExecuteInsertOperation (dgnConnection, operation, instance, writeModifiers, extendedParameters, processRelationships);
                }
            }

        private static void ExecuteDeleteOperation
            (
            DgnRepositoryConnection dgnConnection,
            IECInstance instance
            )
            {
            if (Log.Logger.isSeverityEnabled (Bentley.Logging.SEVERITY.LOG_TRACE))
                {
                Log.Logger.trace ("DeleteInstance: " + instance);
                }

            PreDeleteOperationEvent preDeleteOperationEvent = null;
            // The connection may carry pre- and post-delete callbacks. The post callback runs only
            // if DeleteInstance returns without throwing.
            if (NamedValueAccessor<PreDeleteOperationEventAccessor, PreDeleteOperationEvent>.TryGetFrom (dgnConnection.Connection, out preDeleteOperationEvent) && null != preDeleteOperationEvent)
                preDeleteOperationEvent (instance);

            // Deletes do not consult the processed-instance tracker, so an instance is deleted
            // every time it appears.
            DgnECManager.DeleteInstance (instance, dgnConnection.DgnModel);

            PostDeleteOperationEvent postDeleteOperationEvent = null;
            if (NamedValueAccessor<PostDeleteOperationEventAccessor, PostDeleteOperationEvent>.TryGetFrom (dgnConnection.Connection, out postDeleteOperationEvent) && null != postDeleteOperationEvent)
                postDeleteOperationEvent (instance);
            }
        }
    }
