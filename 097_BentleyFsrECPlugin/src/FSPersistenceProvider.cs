/*
 * Serves schemas and writes instances for a repository kept in the file system. Schema names and
 * schema files come from the repository's metadata folder, and a loaded schema may be merged with
 * supplemental schemas listed in a per-connection map. Writes go through a per-connection
 * InstanceCache and VersionManager. Each instance runs its operation sequence, then versions are
 * written and the cache is written once as a batch; per-instance results are raised from that
 * batch's per-class results. Instance-changed events are held back during the batch and fired
 * together afterwards, and any exception during the instance loop clears the cache before it is
 * rethrown.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using ConnectionState = Bentley.ECSystem.Repository.ConnectionState;
using System.Data.SqlTypes;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Xml.Serialization;

using Bentley.ECSystem.Logging;
using Bentley.Logging;
using Bentley.Exceptions;
using Bentley.Collections;

using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Operations;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using Bentley.MyComputerECPlugin;
using Bentley.FsrECPlugin.Resources;
using Bentley.ECObjects;
using Plugin = Bentley.EC.Plugin;

namespace Bentley.FsrECPlugin
    {
    [ECExtension]
    public partial class FSPersistenceProvider : Bentley.EC.Plugin.PersistenceProvider
        {
        #region Plugin boilerplate

        public override ECPluginIdentifier GetECPluginIdentifier (ECSession session)
            {
            // The display name is localized with the session's UI culture, or with the thread's
            // current UI culture when no session is given.
            return new ECPluginIdentifier ("Bentley.FsrECPlugin", LocalizedStrings.GetString("ProviderDisplayName", session == null ? CultureInfo.CurrentUICulture : session.UICulture));
            }
        #endregion Plugin boilerplate

        #region Metadata functions

        /// <summary>
        /// Lists the schema full names stored in the metadata folder by stripping the file suffix.
        /// For example, "Foo.01.00.ecschema.xml" gives "Foo.01.00". It returns null rather than an
        /// empty array when the connection is not handled here or no schema files exist, and it
        /// throws if the repository is not open.
        /// </summary>
        public override string[] GetLocalSchemaNames (RepositoryConnection connection)
            {
            if (connection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException ("connection"));

            // A connection this provider does not handle gives null, not an error, so that other
            // providers can answer for it.
            FSRepositoryProvider repositoryProvider = new FSRepositoryProvider();
            if (!repositoryProvider.SupportsConnection (connection))
                return null;

            if (repositoryProvider.GetState (connection, null) != ConnectionState.Open)
                throw ThrowingPolicy.Apply(new ClosedRepositoryException (connection.Session, connection.RepositoryIdentifier));

            string metaDataPath = repositoryProvider.GetRepositoryMetaDataPath (connection.RepositoryIdentifier);

            // Only the top-level metadata folder is searched; schema files in subfolders are not
            // listed.
            string[] schemaFiles = Directory.GetFiles (metaDataPath, "*.ecschema.xml");

            if (schemaFiles == null || schemaFiles.Length == 0)
                return null;

            string[] names = new string[schemaFiles.Length];

            for (int i = 0; i < schemaFiles.Length; i++)
                {
                string fileName = Path.GetFileName (schemaFiles[i]);
                // LastIndexOf cuts at the final occurrence of the suffix, so a name that itself
                // contains ".ecschema.xml" earlier keeps that part.
                names[i] = fileName.Substring (0, fileName.LastIndexOf (".ecschema.xml"));

                LoggerManager.LogSessionMessage(s_log, connection.Session, SEVERITY.LOG_TRACE, "FSPersistenceProvider.GetLocalSchemaNames found schema "+ names[i]);
                }

            return names;
            }

        /// <summary>
        /// Returns a schema from the datasource itself if available.  If there is a supplemental schema present in
        /// the same schema path as the primary schema, the supplemental schema is used to supplement the primary and
        /// the supplemented schema is returned.  Otherwise, the primary schema is returned.
        /// </summary>
        public override IECSchema GetSchema (RepositoryConnection connection, string schemaFullName)
            {
            // The schema full name maps straight to a file name, so an empty name is rejected
            // along with a null one.
            if (connection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException ("connection"));
            if (string.IsNullOrEmpty (schemaFullName))
                throw ThrowingPolicy.Apply(new ArgumentNullException ("schemaFullName"));

            FSRepositoryProvider repositoryProvider = new FSRepositoryProvider();
            if (!repositoryProvider.SupportsConnection (connection))
                return null;

            if (repositoryProvider.GetState (connection, null) != ConnectionState.Open)
                throw ThrowingPolicy.Apply(new ClosedRepositoryException (connection.Session, connection.RepositoryIdentifier));

            IECSchema schema = null;
            // Names with the MyComputer prefix are first asked of the MyComputer provider, over
            // the session's MyComputer connection. Only when that returns null does the lookup
            // fall through to this repository's own files.
            if (schemaFullName.StartsWith ("Bentley_MyComputer"))
                {
                schema = ((Bentley.EC.Plugin.PersistenceProvider) MyCompPersistenceProvider.GetInstance()).GetSchema (Utility.GetMyComputerConnection(connection.Session), schemaFullName);
                if (schema != null)
                    return schema;
                }

            string metaDataPath = repositoryProvider.GetRepositoryMetaDataPath (connection.RepositoryIdentifier);
            // The state check above should already have thrown for a closed repository, so a null
            // path here is logged and asserted as unexpected, and the caller gets null.
            if (metaDataPath == null)
                {
                LoggerManager.LogErrorAndAssert(s_log, "FSRepositoryProvider.GetOpenRepositoryMetaDataPath returned null.  This is unexpected because the method should throw an exception if the repository is not open.");
                return null;
                }

            // For example, "Foo.01.00" in metadata folder M resolves to M\Foo.01.00.ecschema.xml.
            // A missing file yields null from the deserializer.
            string schemaPath = Path.Combine (metaDataPath, schemaFullName + ".ecschema.xml");

            schema = DeserializeSchemaFile(connection, schemaPath);

            if (schema != null)
                {
                // Check to see if there's a supplemental schema to append to this one.

                IECSchema supplementedSchema = null;
                // Supplementation happens only when the connection's map loads. If it does not
                // load, or it names no supplementals, the primary schema is returned unchanged.
                SupplementalSchemaMap supplementalSchemaMap = SupplementalSchemaMap.GetInstance(connection);

                if (supplementalSchemaMap.LoadMap())
                    {
                    List<String>         supplementalSchemaNames = supplementalSchemaMap.GetSupplementalSchemaNames(connection, schema, null);
                    if (null != supplementalSchemaNames)
                        {
                        List<IECSchema> possibleSupplementalSchemas = new List<IECSchema>();

                        IECSchema       possibleSupplementalSchema;
                        foreach (String schemaName in supplementalSchemaNames)
                            {
                            // Supplemental schemas are looked up in the same metadata folder as
                            // the primary. A listed name whose file is missing is dropped
                            // silently, because the deserializer returns null for it.
                            possibleSupplementalSchema = DeserializeSchemaFile(connection, Path.Combine (metaDataPath, schemaName + ".ecschema.xml"));

                            if (null != possibleSupplementalSchema)
                                possibleSupplementalSchemas.Add(possibleSupplementalSchema);
                            }

                        if (possibleSupplementalSchemas.Count > 0)
                            {
                            // SupplementSchema returns null when none of the candidates apply to
                            // the primary; the null check below then falls back to the
                            // unsupplemented schema.
                            supplementedSchema = SupplementSchema(connection, schema, possibleSupplementalSchemas);
                            }
                        }
                    }

                if (null != supplementedSchema)
                    return supplementedSchema;
                }

            return schema;
            }

        /// <summary>
        /// Returns null, with only a trace message, when the file does not exist, because another
        /// provider or schema locator may still resolve the name. The reader is given the
        /// connection's schema context so that references to other schemas can be resolved during
        /// deserialization. Read or parse failures are not caught here.
        /// </summary>
        IECSchema DeserializeSchemaFile(RepositoryConnection connection, string filePath)
            {
            IECSchema schema = null;

            if (!File.Exists (filePath))
                {
                LoggerManager.LogSessionMessage(s_log, connection.Session, SEVERITY.LOG_TRACE, "FSPersistenceProvider.DeserializeSchemaFile is not loading " + filePath + " because the path does not exist.\nThis is not necessarily an error because another provider or registered schema locator may be able to resolve the schema name");
                return null;
                }

            LoggerManager.LogSessionMessage(s_log, connection.Session, SEVERITY.LOG_TRACE, "FSPersistenceProvider.DeserializeSchemaFile loading schema " + filePath);

            using (FileStream fileStream = SharedDocument.Open (filePath, FileMode.Open, FileAccess.Read))
                {
                using (ECSchemaXmlStreamReader schemaReader = new ECSchemaXmlStreamReader (fileStream))
                    {
                    schemaReader.SchemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(connection);
                    schema = schemaReader.Deserialize();
                    fileStream.Close();
                    }
                }

            return schema;
            }

        /// <summary>
        /// BuildListOfSupplementalSchemas chooses and orders the candidates that apply to the
        /// primary schema. An empty list gives null instead of a built schema, which the caller
        /// treats as "use the primary".
        /// </summary>
        IECSchema SupplementSchema(RepositoryConnection connection, IECSchema primarySchema, List<IECSchema> possibleSupplementalSchemas)
            {
            IList<IECSchema> supplementalSchemaOrder    = SupplementedSchemaBuilder.BuildListOfSupplementalSchemas(primarySchema, possibleSupplementalSchemas, null);
            IECSchema        supplementedSchema         = null;

            if (supplementalSchemaOrder.Count > 0)
                {
                SupplementedSchemaBuilder context       = new SupplementedSchemaBuilder();

                supplementedSchema = context.BuildSchema(primarySchema, supplementalSchemaOrder, PersistenceServiceFactory.GetService().GetSchemaContext(connection));
                }

            return supplementedSchema;
            }
        #endregion Metadata functions

        #region "Mutation Operations"

        /// <summary>
        /// Sorts each change-set element by its state into an insert, update or delete run of the
        /// shared operation sequences. It then writes versions and the cache once, raises
        /// per-instance results, and fires the collected change events. Elements in any other state
        /// fall through the switch without being processed.
        /// </summary>
        public override void CommitChangeSet (RepositoryConnection connection, ChangeSet changeSet, string comments, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
            {
            if (connection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException ("connection"));
            if (changeSet == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException ("changeSet"));
            if (batchExecutionController == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException ("batchExecutionController"));

            // Event triggering is suppressed so that changes made per instance pile up in this
            // context. They are then fired once, as a single Do notification, after the cache
            // write.
            InstanceChangeEventContext changeEventContext = new InstanceChangeEventContext(connection);
            changeEventContext.ChangeEventManager.SuppressEventTrigger = true;

            FSRepositoryProvider repositoryProvider = new FSRepositoryProvider();
            if (!repositoryProvider.SupportsConnection (connection))
                return;

            if (repositoryProvider.GetState (connection, null) != ConnectionState.Open)
                throw ThrowingPolicy.Apply(new ClosedRepositoryException (connection.Session, connection.RepositoryIdentifier));

            InstanceCache cache = InstanceCache.GetInstance (connection);
            VersionManager versions = VersionManager.GetInstance (connection);

            // Each sequence is the pre-commit operations, then the one core operation, then the
            // post-commit operations. For example, pre [A] and post [B] give an insert sequence of
            // [A, Insert, B].
            List<ECOperation> insertSequence = new List<ECOperation> ();
            List<ECOperation> updateSequence = new List<ECOperation> ();
            List<ECOperation> deleteSequence = new List<ECOperation> ();

            if (preCommitSequence != null)
                {
                insertSequence.AddRange (preCommitSequence);
                updateSequence.AddRange (preCommitSequence);
                deleteSequence.AddRange (preCommitSequence);
                }

            insertSequence.Add (PersistenceOperation.Insert);
            updateSequence.Add (PersistenceOperation.Update);
            deleteSequence.Add (PersistenceOperation.Delete);

            if (postCommitSequence != null)
                {
                insertSequence.AddRange (postCommitSequence);
                updateSequence.AddRange (postCommitSequence);
                deleteSequence.AddRange (postCommitSequence);
                }

            // set up the lists of instances that we'll process - that way we can raise the write results when we're done
            List<IECInstance> insertedInstances = new List<IECInstance> ();
            List<IECInstance> updatedInstances = new List<IECInstance> ();
            List<IECInstance> deletedInstances = new List<IECInstance> ();

            // This must run before the loop. It may replace extendedParameters with a new object
            // that holds a ProcessedInstanceTracker, and the loop reads that tracker back with
            // GetFrom.
            CreateProcessedInstancesList (ref extendedParameters);

            // we need our own local Enumerable so we can remove items while iterating over it
            List<IECInstance> local = new List<IECInstance> (EnumerableAdapter.Create<IECInstance> (changeSet));

           // Read once here and passed down to every insert and update in this commit.
           bool removeExtendedDataFromInstancs = DoNotAddInstanceExtendedDataOnCommitAccessor.IsContainedIn(extendedParameters);

            try
                {
                foreach (IECInstance instance in local)
                    {
                    // A cancellation exception here is caught by the handler below, so the cache
                    // is cleared before it propagates.
                    batchExecutionController.ThrowIfCanceled();

                    ChangeSetElementState state = changeSet.GetState (instance);
                    bool insertOperation = false;

                    // Only New elements are checked for class support as inserts.
                    // SupportsObjectType also returns the class version that is passed to the
                    // insert path.
                    if (state == ChangeSetElementState.New)
                        insertOperation = true;

                    IECClass   differentVersion;
                    if (!SupportsObjectType (connection, instance.ClassDefinition, out differentVersion, insertOperation))
                        continue;

                    // Instances the tracker already reports as processed are skipped, so that no
                    // write is repeated for them in this batch.
                    ProcessedInstanceTracker instanceTracker = ProcessedInstancesAccessor.GetFrom(extendedParameters);
                    if (instanceTracker.IsProcessed(instance))
                        continue;

                    string instanceId = instance.InstanceId;

                    switch (state)
                        {
                        case ChangeSetElementState.New:
                            if (ExecuteOperationSequenceOnInstance (cache, versions, connection, instance, differentVersion, changeSet, insertSequence, LoadModifiers.None, writeModifiers, batchExecutionController, ref extendedParameters, removeExtendedDataFromInstancs, changeEventContext))
                                insertedInstances.Add (instance);
                            break;

                        case ChangeSetElementState.Deleted:
                            // Deletes get null in place of the change set, so the change set is
                            // put into the extended parameters instead. The ContainsKey guard adds
                            // it only for the first deleted element and avoids a duplicate-key add
                            // on later ones.
                            if (!extendedParameters.ContainsKey (FSRInputChangeSet))
                                extendedParameters.Add (FSRInputChangeSet, changeSet);
                            if (ExecuteOperationSequenceOnInstance (cache, versions, connection, instance, differentVersion, null, deleteSequence, LoadModifiers.None, writeModifiers, batchExecutionController, ref extendedParameters, removeExtendedDataFromInstancs, changeEventContext))
                                deletedInstances.Add (instance);
                            break;

                        case ChangeSetElementState.Modified:
                            if (ExecuteOperationSequenceOnInstance (cache, versions, connection, instance, differentVersion, changeSet, updateSequence, LoadModifiers.None, writeModifiers, batchExecutionController, ref extendedParameters, removeExtendedDataFromInstancs, changeEventContext))
                                updatedInstances.Add (instance);
                            break;
                        }
                    }

                // Versions are written before the cache and inside the try, so a failure here also
                // clears the pending cache writes.
                versions.Write();
                }
            catch (Exception)
                {
                // Clearing drops every pending cache write from this batch, so a failure leaves
                // nothing half-written by the later cache.Write. The exception is then rethrown
                // unchanged.
                cache.Clear();
                throw;
                }

            // The cache is written as one batch, and the results come back keyed by the qualified
            // class name, not by instance.
            Dictionary<string, ExecutionResult<CacheDescriptor>> classNameToWriteResultMap = cache.Write();

            // Each list is reported with the sequence it ran, so the result events carry the
            // operations actually applied.
            RaiseWriteResults (insertedInstances, classNameToWriteResultMap, insertSequence, batchExecutionController);
            RaiseWriteResults (deletedInstances, classNameToWriteResultMap, deleteSequence, batchExecutionController);
            RaiseWriteResults (updatedInstances, classNameToWriteResultMap, updateSequence, batchExecutionController);

            changeEventContext.ChangeEventManager.SuppressEventTrigger = false;
            changeEventContext.ChangeEventManager.TriggerInstanceChangedEvent(ChangeClassification.Do);
            changeEventContext.Dispose();
            }

        /// <summary>
        /// Runs the query over the whole repository and hands the results to the container
        /// overload. The results are disposed once that overload returns or throws.
        /// </summary>
        public override void ExecuteOperations (RepositoryConnection connection, ECQuery query, string comments, IList<ECOperation> operationSequence, LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
            {
            if (connection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException ("connection"));
            if (query == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException ("query"));

            FSRepositoryProvider repositoryProvider = new FSRepositoryProvider();
            if (!repositoryProvider.SupportsConnection (connection))
                return;

            if (repositoryProvider.GetState (connection, null) != ConnectionState.Open)
                throw ThrowingPolicy.Apply(new ClosedRepositoryException (connection.Session, connection.RepositoryIdentifier));

            using (QueryResults queryResults = ExecuteQuery (connection, query, -1, loadModifiers, extendedParameters))
                {
                ExecuteOperations (connection, queryResults, comments, operationSequence, loadModifiers, writeModifiers, batchExecutionController, extendedParameters);
                }
            }

        /// <summary>
        /// Applies one operation sequence to every element across all pages of the container. It
        /// uses the same phases as CommitChangeSet: a per-instance run, a version write, one cache
        /// write, results, and then events.
        /// </summary>
        public override void ExecuteOperations (RepositoryConnection connection, PageableContainer<IECInstance> container, string comments, IList<ECOperation> operationSequence, LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
            {
            if (connection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException ("connection"));
            if (container == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException ("container"));

            InstanceChangeEventContext changeEventContext = new InstanceChangeEventContext(connection);
            changeEventContext.ChangeEventManager.SuppressEventTrigger = true;

            FSRepositoryProvider repositoryProvider = new FSRepositoryProvider();
            if (!repositoryProvider.SupportsConnection (connection))
                return;

            if (repositoryProvider.GetState (connection, null) != ConnectionState.Open)
                throw ThrowingPolicy.Apply(new ClosedRepositoryException (connection.Session, connection.RepositoryIdentifier));

            InstanceCache cache = InstanceCache.GetInstance (connection);
            VersionManager versions = VersionManager.GetInstance (connection);

            List<IECInstance> processedInstances = new List<IECInstance> ();

            try
                {
                bool loopThroughInstances = false;
                // The returned flag feeds the insert argument of SupportsObjectType. When the out
                // flag is true, the insert flag is instead worked out again for each element from
                // whether the cache already holds it.
                bool doInsertOrUpdateInstance = OperationSequenceIncludesInsertOperation(operationSequence, out loopThroughInstances);
                bool removeExtendedDataFromInstances = DoNotAddInstanceExtendedDataOnCommitAccessor.IsContainedIn(extendedParameters);

                foreach (IECInstance element in container.ElementsInAllPages)
                    {
                    batchExecutionController.ThrowIfCanceled();

                    if (loopThroughInstances)
                        {
                        // For example, with a plain [Update] sequence, an element missing from the
                        // cache is checked as an insert and one already cached is checked as an
                        // update.
                        doInsertOrUpdateInstance = !cache.Exists(element);
                        }

                    IECClass   differentVersion;
                    if (!SupportsObjectType (connection, element.ClassDefinition, out differentVersion, doInsertOrUpdateInstance))
                        continue;

                    if (ExecuteOperationSequenceOnInstance(cache, versions, connection, element, differentVersion, null, operationSequence, loadModifiers, writeModifiers, batchExecutionController, ref extendedParameters, removeExtendedDataFromInstances, changeEventContext))
                        processedInstances.Add(element);
                    }

                versions.Write();
                }
            catch (Exception)
                {
                cache.Clear();
                throw;
                }

            Dictionary<string, ExecutionResult<CacheDescriptor>> classNameToWriteResultMap = cache.Write();

            RaiseWriteResults (processedInstances, classNameToWriteResultMap, operationSequence, batchExecutionController);

            changeEventContext.ChangeEventManager.SuppressEventTrigger = false;
            changeEventContext.ChangeEventManager.TriggerInstanceChangedEvent(ChangeClassification.Do);
            changeEventContext.Dispose();
            }

        /// <summary>
        /// Returns true as soon as an InsertOperation is found. The out flag starts true and turns
        /// false only when an InsertOrUpdateOperation comes before the first InsertOperation, or
        /// there is no InsertOperation at all. For example, [InsertOrUpdate, Insert] gives true
        /// with false, [Insert, InsertOrUpdate] gives true with true, and [Update] gives false with
        /// true.
        /// </summary>
        private bool OperationSequenceIncludesInsertOperation(IList<ECOperation> operationSequence, out bool checkObjectTypeNow)
            {
            checkObjectTypeNow = true;

            foreach (ECOperation operation in operationSequence)
                {
                if (operation is InsertOperation)
                    {
                    return true;
                    }
                else if (operation is InsertOrUpdateOperation)
                    {
                    checkObjectTypeNow = false;
                    }
                }
            return false;
            }

        /// <summary>
        /// Maps each instance to the cache write result for its class through the qualified class
        /// name. A failed class result raises an error result for every instance of that class. An
        /// instance whose class has no entry counts as successful, and success results are raised
        /// only when the controller asks for them.
        /// </summary>
        private void RaiseWriteResults (IList<IECInstance> instanceList, Dictionary<string, ExecutionResult<CacheDescriptor>> cacheWriteResults, IList<ECOperation> operationSequence, BatchExecutionController<IECInstance> batchExecutionController)
            {
            foreach (IECInstance ecInstance in instanceList)
                {
                string qualifiedName = InstanceCache.GetQualifiedName (ecInstance.ClassDefinition);
                ExecutionResult <CacheDescriptor> writeResult= null;
                if (cacheWriteResults.ContainsKey (qualifiedName))
                    {
                    writeResult = cacheWriteResults[qualifiedName];
                    }

                //If we don't have an individual write result we're going to assume that it wrote successfully as we wrote the entire batch at once and have an overall result.
                if (writeResult != null && !writeResult.IsSuccess)
                    batchExecutionController.RaiseExecutionResultAvailable (new ExecutionResult<IECInstance> (operationSequence, ecInstance, cacheWriteResults[qualifiedName].Error, "Bentley.FsrECPlugin"));
                else if (batchExecutionController.RaiseOnSuccessResult)
                    batchExecutionController.RaiseExecutionResultAvailable (new ExecutionResult<IECInstance> (operationSequence, ecInstance, "Bentley.FsrECPlugin"));
                }
            }

        /// <summary>
        /// Runs the operations in order, choosing the handler by the operation's runtime type. The
        /// first error stops the rest of the sequence for this instance, is raised as an execution
        /// result, and makes the method return false, so the caller leaves the instance out of its
        /// processed list. Only the insert and insert-or-update handlers receive the differing
        /// class version.
        /// </summary>
        private bool ExecuteOperationSequenceOnInstance (InstanceCache cache, VersionManager versions, RepositoryConnection connection, IECInstance instance, IECClass differentVersion, ChangeSet changeSet, IList<ECOperation> operationSequence, LoadModifiers loadModifiers, WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, ref IExtendedParameters extendedParameters, bool removeExtendedDataFromInstances, InstanceChangeEventContext eventContext)
            {
            ExecutionError error = null;
            for (int operationIndex = 0; operationIndex < operationSequence.Count; operationIndex++)
                {
                try
                    {
                    ECOperation operation = operationSequence[operationIndex];
                    if (operation is InsertOperation)
                        {
                        InsertOperation insertOperation = (InsertOperation) operation;
                        ExecuteInsertOperation(connection, writeModifiers, instance, differentVersion, changeSet, cache, insertOperation.InsertOrUpdateRelatedInstances, versions, ref extendedParameters, removeExtendedDataFromInstances, eventContext);
                        }
                    else if (operation is UpdateOperation)
                        {
                        UpdateOperation updateOperation = (UpdateOperation) operation;
                        ExecuteUpdateOperation(connection, writeModifiers, instance, changeSet, cache, updateOperation.InsertOrUpdateRelatedInstances, versions, ref extendedParameters, removeExtendedDataFromInstances, eventContext);
                        }
                    else if (operation is InsertOrUpdateOperation)
                        {
                        InsertOrUpdateOperation insertOrUpdateOperation = (InsertOrUpdateOperation) operation;
                        ExecuteInsertOrUpdateOperation(connection, writeModifiers, instance, differentVersion, changeSet, cache, insertOrUpdateOperation.InsertOrUpdateRelatedInstances, versions, ref extendedParameters, removeExtendedDataFromInstances, eventContext);
                        }
                    else if (operation is DeleteOperation)
                        {
                        ExecuteDeleteOperation(connection, writeModifiers, instance, cache, ref extendedParameters, eventContext);
                        }
                    else if (operation is ExportBackingFileOperation)
                        {
                        ExportBackingFileOperation exportBackingFileOperation = (ExportBackingFileOperation) operation;
                        ExecuteExportBackingFileOperation (connection, instance, cache, exportBackingFileOperation);
                        }
                    else if (operation is RetrieveBackingFileOperation)
                        {
                        RetrieveBackingFileOperation retrieveBackingFileOperation = (RetrieveBackingFileOperation) operation;
                        ExecuteRetrieveBackingFileOperation (connection, instance, cache, retrieveBackingFileOperation);
                        }
                    else if (operation is PurgeLocalBackingFileOperation)
                        {
                        //No operation necessary
                        }
                    else if (operation is RemoveBackingFileOperation)
                        {
                        RemoveBackingFileOperation removeBackingFileOperation = (RemoveBackingFileOperation) operation;
                        ExecuteRemoveBackingFileOperation(connection, instance, cache, removeBackingFileOperation);
                        }
                    else if (operation is RefreshInstanceOperation)
                        {
                        RefreshInstanceOperation refreshInstanceOperation = (RefreshInstanceOperation) operation;
                        ExecuteRefreshInstanceOperation(connection, instance, cache, refreshInstanceOperation, loadModifiers);
                        }
                    else if (operation.IgnoreIfNotSupported)
                        {
                        // Ignore the operation as the FSR doesn't support it.
                        }
                    else
                        {
                        // An operation with no handler here is an error for this instance, unless
                        // the operation is flagged as ignorable when unsupported.
                        error = new ExecutionError(operationIndex, new OperationNotSupportedException ("The FSR does not support the operation " + operation.GetType().Name, operationSequence, operationIndex));
                        }
                    }
                catch (BatchExecutionTerminatedException)
                    {
                    // Termination of the whole batch is passed through instead of being recorded
                    // as a per-instance error. The caller's handler then clears the cache.
                    throw;
                    }
                catch (Exception ex)
                    {
                    // Any other exception is recorded with the index of the failing operation and
                    // ends the sequence for this instance only.
                    error = new ExecutionError(operationIndex, ex);
                    }

                if (error != null)
                    {
                    batchExecutionController.RaiseExecutionResultAvailable (new ExecutionResult<IECInstance> (operationSequence, instance, error, "Bentley.FsrECPlugin"));
                    return false;
                    }
                }
            return true;
            }

        /// <summary>
        /// Ensures extendedParameters holds a ProcessedInstanceTracker and returns that tracker.
        /// When one is missing, the caller's entries are copied into a new parameter object with a
        /// new tracker, and the ref argument is pointed at that new object; the caller's original
        /// object is not modified. A null argument is handled the same way.
        /// </summary>
        private ProcessedInstanceTracker CreateProcessedInstancesList(ref IExtendedParameters extendedParameters)
            {
            ProcessedInstanceTracker instanceTracker;

            if (null == extendedParameters || !ProcessedInstancesAccessor.IsContainedIn(extendedParameters))
                {
                // the caller didn't send me any IExtendedParameters or the IExtendedParameters did not contain a ProcessedInstanceTracker.  
                // So, create a new instance of a ProcessedInstancesTracker and create a new ExtendedParameters that has both the ProcessedInstanceTracker and any NamedValues on the original instance
                IExtendedParameters newParameters = ExtendedParameters.Create (); 

                if (null != extendedParameters)
                    foreach (KeyValuePair<string, object> keyValue in extendedParameters)
                        newParameters[keyValue.Key] = keyValue.Value;

                instanceTracker = new ProcessedInstanceTracker();
                ProcessedInstancesAccessor.SetIn(newParameters, instanceTracker);

                extendedParameters = newParameters;
                }
            else 
                {
                instanceTracker = ProcessedInstancesAccessor.GetFrom(extendedParameters);
                }
                // Either branch leaves the returned tracker as the one stored in
                // extendedParameters, so later GetFrom calls see the same object.
                return instanceTracker;
            }
        #endregion "Mutation Operations"
        }
    }
