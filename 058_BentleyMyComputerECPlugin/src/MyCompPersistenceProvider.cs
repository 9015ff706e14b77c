using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.IO;
using System.Globalization;
using Microsoft.Win32;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.EC.Persistence;            //Reference for Persistence services
using Bentley.EC.Persistence.Query;      //Reference for QueryModule and ECQuery
using Bentley.ECSystem.Repository;       //Reference for RepositoryConnection
using Bentley.ECSystem.Session;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Logging;
using Bentley.EC.Plugin;
using Bentley.Logging;
using Bentley.ECSystem.Configuration;
using Bentley.Exceptions;
using Bentley.Collections;
using Bentley.EC.Persistence.FileSystemResource;
using Bentley.EC.Persistence.Operations;

namespace Bentley.MyComputerECPlugin
    {
    /// <summary>
    /// This Provider handles Operations to files, folders  and drives in the FileSystem(MyComputer) Repository
    /// </summary>
    [ECExtensionAttribute]
    public class MyCompPersistenceProvider : PersistenceProvider
        {
        /// <summary>
        /// One logger per provider instance. Only the single static instance is ever created,
        /// because the constructor is private.
        /// </summary>
        ILogger m_logger;
        /// <summary>
        /// Will store the ECSchema (MyComp Schema) definition for this repository
        /// Since this is for the file system schema, it is constant throughout the session
        /// and can be shared between all different connections to repositories of this type
        /// because they all have the same ECSchema.
        /// </summary>
        static IECSchema s_schema = null;

        /// <summary>
        /// The private PersistenceService instance that holds this provider.
        /// </summary>
        static PersistenceService s_service;
        static MyCompPersistenceProvider s_instance;

        /// <summary>
        /// Private Constructor
        /// </summary>
        private MyCompPersistenceProvider()
            {
            m_logger = LoggerManager.CreateLogger(GetType().FullName);
            }

        /// <summary>
        /// The static constructor for the MyCompPersistenceProvider.  
        /// It initializes the persistence service instance and sets the s_schema of all files to null.
        /// </summary>
        static MyCompPersistenceProvider()
            {
            // The static constructor creates the single provider and wraps it in a private
            // persistence service that holds only this provider. GetInstance and GetPrivateService
            // both return those objects for the life of the process.
            s_schema = null;
            List<PersistenceProvider> init = new List<PersistenceProvider> ();
            s_instance = new MyCompPersistenceProvider ();
            init.Add (s_instance);
            s_service = PersistenceServiceFactory.GetPrivateService (init);
            }

        /// <summary>
        /// Gets the latest instance of the persistence provider.
        /// </summary>
        /// <returns>The Persistence Provider</returns>
        public static MyCompPersistenceProvider GetInstance ()
            {
            return s_instance;
            }

        /// <summary>
        /// This Method Gets the current the instance of the persistence service
        /// </summary>
        /// <returns>The Persistence Service</returns>
        public static PersistenceService GetPrivateService ()
            {
            return s_service;
            }

        /// <summary>
        /// Commits a set of changes made in the managed environment into the repository. 
        /// That is, the changes are secured into the repository and become availablefor other managed
        /// environments to work with as part of their own managed environment.
        /// </summary>
        /// <param name="connection">The RepositoryConnection to commit the changes to (Required)</param>
        /// <param name="changeSet">The list of instances that represent the changes made in this managed environment (Required)</param>
        /// <param name="comments">Any comments associated with your changes (Optional)</param>
        /// <param name="writeModifiers">Used to specify guidelines on write operations to the repository.  For example,
        /// ReferentialIntegrityCheck, Bentley.EC.Persistence.WriteModifiers.CheckReferentialIntegrity (Optional)</param>
        /// <param name="preCommitSequence">Specifies the Operations that wll need to occcur before the changeSet is commited.  
        /// For example if it is desired to Save() before the CommitChangeSet() operation is performed </param>
        /// <param name="postCommitSequence">Specifies Operations that wll need to occcur after the changeSet is commited.
        /// For example if it is desired to Refresh() the container after it is commited</param>
        /// <param name="batchExecutionController">The specified BatchExecutionController delegate to service the ExecutionResults.
        /// There will be just one ExecutionResult generated.</param>
        /// <param name="extendedParameters">Can be used to convey additional information</param>
        public override void CommitChangeSet(RepositoryConnection connection,
                ChangeSet changeSet,
                string comments,
                WriteModifiers writeModifiers,
                IList<ECOperation> preCommitSequence,
                IList<ECOperation> postCommitSequence,
                BatchExecutionController<IECInstance> batchExecutionController,
                IExtendedParameters extendedParameters)
            {
            if (connection == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));
            if (changeSet == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("changeSet"));
            if (batchExecutionController == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("batchExecutionController"));

            // Each public entry point builds a new repository provider only to test the
            // connection. Connections from other plug-ins are ignored silently, while a supported
            // connection that is not open throws.
            MyCompRepositoryProvider repProvider = new MyCompRepositoryProvider ();
            if (!repProvider.supportsConnection (connection))
                return;
            if (repProvider.GetState (connection, null) != ConnectionState.Open)
                throw ThrowingPolicy.Apply (new ClosedRepositoryException (connection.Session, connection.RepositoryIdentifier));
            List<ECOperation> insertSequence = new List<ECOperation> ();
            List<ECOperation> updateSequence = new List<ECOperation> ();
            List<ECOperation> deleteSequence = new List<ECOperation> ();

            // IF A PRECOMMIT SEQUENCE WAS SPECIFIED, ADD IT TO THE ACTUAL OPERATION
            // SEQUENCES WE WILL EXECUTE
            if (preCommitSequence != null)
                {
                // The same pre-commit operations go at the head of all three sequences, so every
                // instance runs them whatever its changeset state. The lists are built once and
                // reused for every instance.
                insertSequence.AddRange (preCommitSequence);
                updateSequence.AddRange (preCommitSequence);
                deleteSequence.AddRange (preCommitSequence);
                }

            // Each sequence carries exactly one persistence operation, placed between the
            // pre-commit and post-commit operations. For example, pre [Save] and post [Refresh]
            // give the insert sequence [Save, Insert, Refresh].
            insertSequence.Add (PersistenceOperation.Insert);
            updateSequence.Add (PersistenceOperation.Update);
            deleteSequence.Add (PersistenceOperation.Delete);

            // IF A POSTCOMMIT SEQUENCE WAS SPECIFIED, ADD IT TO THE ACTUAL OPERATION
            // SEQUENCES WE WILL EXECUTE
            if (postCommitSequence != null)
                {
                insertSequence.AddRange (postCommitSequence);
                updateSequence.AddRange (postCommitSequence);
                deleteSequence.AddRange (postCommitSequence);
                }

            ProcessedInstanceTracker instanceTracker = new ProcessedInstanceTracker ();
            // The enumeration is breadth first and shares the tracker with
            // ProcessChangeSetInstance, so an instance reached both directly and through a
            // relationship runs its sequence only once.
            IEnumerator changeSetEnumerator = changeSet.GetEnumerator (ChangeSetEnumeratorFlags.None, instanceTracker);
            IECInstance temp = null;
            while (changeSetEnumerator.MoveNext ())
                {
                // Cancellation is checked once per changeset element. A cancel request takes
                // effect between instances, never partway through an instance's sequence.
                batchExecutionController.ThrowIfCanceled ();
                temp = changeSetEnumerator.Current as IECInstance;
                if (temp != null)
                    {
                    ProcessChangeSetInstance (
                        connection, changeSet, temp, instanceTracker, comments,
                        writeModifiers, insertSequence, updateSequence, deleteSequence,
                        batchExecutionController, extendedParameters);
                    }
                }
            }

        /// <summary>
        /// This Method handles endpoints present in a relationship Instance that are a
        /// part of the changeSet
        /// </summary>
        /// <param name="connection">Specifies the repository conenction</param>
        /// <param name="changeSet">The change set</param>
        /// <param name="endpoint">The endpoint</param>
        /// <param name="instanceTracker">The Instance Tracker</param>
        /// <param name="comments">Any comments</param>
        /// <param name="writeModifiers">Specifies any write modifiers</param>
        /// <param name="insertSequence">The insert sequence of operations</param>
        /// <param name="updateSequence">The update sequence of operations</param>
        /// <param name="deleteSequence">The delete sequence of operations</param>
        /// <param name="batchExecutionController">Controls batch execution</param>
        /// <param name="extendedParameters">Any extended Parameters</param>
        private void ProcessChangeSetRelationshipEndpoint (
                RepositoryConnection connection,
                ChangeSet changeSet,
                IECInstance endpoint,
                ProcessedInstanceTracker instanceTracker,
                string comments,
                WriteModifiers writeModifiers,
                IList<ECOperation> insertSequence,
                IList<ECOperation> updateSequence,
                IList<ECOperation> deleteSequence,
                BatchExecutionController<IECInstance> batchExecutionController,
                IExtendedParameters extendedParameters
                )
            {
            // An endpoint that is not in the changeset must already exist on disk.
            // Utility.GetFileSystemType returning null is taken to mean the path is neither a
            // file, a folder nor a drive, so the relationship cannot be committed.
            if (!changeSet.InChangeSet (endpoint))
                {
                if (Utility.GetFileSystemType (endpoint.InstanceId) == null)
                    throw ThrowingPolicy.Apply (new ProgrammerException ("Can not process an instance in a changeset with endpoints that are not also in the changeset or already exist in the repository"));
                // An endpoint that already exists on disk needs no operation of its own.
                return;
                }
            ProcessChangeSetInstance (
                connection, changeSet, endpoint, instanceTracker, comments,
                writeModifiers, insertSequence, updateSequence, deleteSequence,
                batchExecutionController, extendedParameters);
            }

        /// <summary>
        /// This Method processes the ChangeSet Instance so that the appropriate operations are applied to the instance
        /// </summary>
        /// <param name="connection">Specifies the Repository Connection</param>
        /// <param name="changeSet">Specifies the ChangeSet</param>
        /// <param name="currInstance">the Instance being processed</param>
        /// <param name="instanceTracker">Keeps track of the instances being procssed</param>
        /// <param name="comments">Any comments</param>
        /// <param name="writeModifiers">Write Modifiers applied </param>
        /// <param name="insertSequence">The Sequence of operations for inserts</param>
        /// <param name="updateSequence">The sequence of operations for updates</param>
        /// <param name="deleteSequence">The sequence of operation for deletes</param>
        /// <param name="batchExecutionController">The execution controller</param>
        /// <param name="extendedParameters">The Extended parameters</param>
        private void ProcessChangeSetInstance (
                RepositoryConnection connection,
                ChangeSet changeSet,
                IECInstance currInstance,
                ProcessedInstanceTracker instanceTracker,
                string comments,
                WriteModifiers writeModifiers,
                IList<ECOperation> insertSequence,
                IList<ECOperation> updateSequence,
                IList<ECOperation> deleteSequence,
                BatchExecutionController<IECInstance> batchExecutionController,
                IExtendedParameters extendedParameters)
            {
            if (instanceTracker.IsProcessed (currInstance))
                return;

            ChangeSetElementState csState;
            IECRelationshipInstance relInstance = currInstance as IECRelationshipInstance;
            if (relInstance != null)
                {
                csState = changeSet.GetState (relInstance);
                // A deleted relationship does not need its endpoints to exist, so it skips
                // endpoint processing and is handled like any other instance below.
                if (csState != ChangeSetElementState.Deleted)
                    {
                    IECInstance firstEndpoint, secondEndpoint;
                    if (((IECRelationshipClass) relInstance.ClassDefinition).StrengthDirection == RelatedInstanceDirection.Forward)
                        {
                        firstEndpoint = relInstance.Source;
                        secondEndpoint = relInstance.Target;
                        }
                    else
                        {
                        firstEndpoint = relInstance.Target;
                        secondEndpoint = relInstance.Source;
                        }
                    // Endpoints are processed before the relationship itself, so the files or
                    // folders it links exist before the relationship is inserted or updated. The
                    // strength direction decides which endpoint goes first: with a forward
                    // strength the source goes first, otherwise the target.
                    ProcessChangeSetRelationshipEndpoint (
                        connection, changeSet, firstEndpoint, instanceTracker,
                        comments, writeModifiers, insertSequence, updateSequence, deleteSequence,
                        batchExecutionController, extendedParameters);
                    ProcessChangeSetRelationshipEndpoint (
                        connection, changeSet, secondEndpoint, instanceTracker,
                        comments, writeModifiers, insertSequence, updateSequence, deleteSequence,
                        batchExecutionController, extendedParameters);

                    // Processing an endpoint can reach this same relationship again through the
                    // endpoint's own allocated relationships, which marks it as processed. In that
                    // case it has already been handled, and running its sequence a second time
                    // here would apply the operations twice.
                    if (instanceTracker.IsProcessed (currInstance))
                        return;
                    }
                }

            // The instance is marked before its relationships are walked, so a cycle through a
            // relationship that points back to this instance stops at the check at the top instead
            // of recursing without end.
            instanceTracker.MarkProcessed (currInstance);

            IEnumerator relInstanceEnumerator = currInstance.GetRelationshipInstances ().GetAllocatedRelationshipInstances ().GetEnumerator ();
            while (relInstanceEnumerator.MoveNext ())
                {
                IECInstance tempRelInstance = (IECInstance) relInstanceEnumerator.Current;
                // Every relationship allocated on this instance is marked as processed without
                // running a sequence for it. When the changeset enumerator later reaches one of
                // them, it is skipped. A relationship therefore only gets its own operations when
                // it is reached before either of its endpoints.
                instanceTracker.MarkProcessed (tempRelInstance);
                }

            csState = changeSet.GetState (currInstance);
            switch (csState)
                {
                case ChangeSetElementState.New:
                    {
                    ExecuteOperationSequenceOnInstance (connection, currInstance,
                           comments, insertSequence,
                           0, writeModifiers,
                           batchExecutionController, extendedParameters);
                    break;
                    }
                case ChangeSetElementState.Deleted:
                    {
                    ExecuteOperationSequenceOnInstance
                        (connection, currInstance,
                         comments, deleteSequence,
                         0, writeModifiers,
                         batchExecutionController, extendedParameters);
                    break;
                    }
                case ChangeSetElementState.Modified:
                    {
                    ExecuteOperationSequenceOnInstance
                        (connection, currInstance,
                         comments, updateSequence,
                         0, writeModifiers,
                         batchExecutionController, extendedParameters);
                    break;
                    }
                // Instances whose state is neither inserted, deleted nor modified are left alone,
                // though they are still marked as processed above.
                default:
                    {
                    break;
                    }
                }
            }

        /// <summary>
        /// The Method which iterates over the result set returned by the query
        /// and executes the operation sequence on each instance returned by the query
        /// </summary>
        /// <param name="connection">The repository connection</param>
        /// <param name="query">The Query</param>
        /// <param name="comments">The comments</param>
        /// <param name="operationSequence">The operation sequence to be applied</param>
        /// <param name="loadModifiers">The load modifiers</param>
        /// <param name="writeModifiers">The write modifiers</param>
        /// <param name="batchExecutionController">The batch execution controller</param>
        /// <param name="extendedParameters">And parameters</param>
        public override void ExecuteOperations (RepositoryConnection connection,
                Bentley.EC.Persistence.Query.ECQuery query,
                string comments,
                IList<ECOperation> operationSequence,
                LoadModifiers loadModifiers,
                WriteModifiers writeModifiers,
                BatchExecutionController<IECInstance> batchExecutionController,
                IExtendedParameters extendedParameters)
            {
            if (connection == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));
            if (query == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query"));
            MyCompRepositoryProvider repProvider = new MyCompRepositoryProvider ();
            if (!repProvider.supportsConnection (connection))
                return;
            if (repProvider.GetState (connection, null) != ConnectionState.Open)
                throw ThrowingPolicy.Apply (new ClosedRepositoryException (connection.Session, connection.RepositoryIdentifier));
            QueryResults container;
            // The full query runs with page size -1 and the results are disposed once every
            // instance has had its sequence applied.
            using (container = ExecuteQuery (connection, query, -1, loadModifiers, extendedParameters))
                {
                ExecuteOperations (
                        connection, container, comments,
                        operationSequence, loadModifiers, writeModifiers,
                        batchExecutionController, extendedParameters);
                }
            }

        /// <summary>
        /// This is an implementation of the ExecuteOperations method of the PersistenceProvider Interface
        /// which executes any specified Operation(s) on instances in the specified SearchableContainer.
        /// </summary>
        /// <param name="connection"> The RepositoryConnection to the repository (Required Parameter) </param>
        /// <param name="container"> The SearchableContainer whose instances the operations are to be applied to (Required Parameter)</param>
        /// <param name="comments"> Informational Comments (Optional Parameter)</param>
        /// <param name="operationSequence"> List of Operations to be applied in Order</param>
        /// <param name="loadModifiers">Load Modifiers to be used by all the Operations in the Sequence</param>
        /// <param name="writeModifiers">Write Modifiers to be used by all the Operations in the Sequence</param>
        /// <param name="batchExecutionController">Used to specify how to handle the results of operation execution</param>
        /// <param name="extendedParameters">Can be used to convey additional information</param>
        public override void ExecuteOperations (RepositoryConnection connection,
                Bentley.ECSystem.PageableContainer<IECInstance> container,
                string comments,
                IList<ECOperation> operationSequence,
                LoadModifiers loadModifiers,
                WriteModifiers writeModifiers,
                BatchExecutionController<IECInstance> batchExecutionController,
                IExtendedParameters extendedParameters)
            {
            if (connection == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));
            if (container == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("container"));
            MyCompRepositoryProvider repProvider = new MyCompRepositoryProvider ();
            if (!repProvider.supportsConnection (connection))
                return;
            if (repProvider.GetState (connection, null) != ConnectionState.Open)
                throw ThrowingPolicy.Apply (new ClosedRepositoryException (connection.Session, connection.RepositoryIdentifier));

            // ElementsInAllPages walks every page, so the sequence is applied to the whole
            // container and not only to the first page. Cancellation is checked before each
            // instance.
            foreach (IECInstance instance in container.ElementsInAllPages)
                {
                batchExecutionController.ThrowIfCanceled ();
                ExecuteOperationSequenceOnInstance (connection, instance, comments, operationSequence, loadModifiers, writeModifiers, batchExecutionController, extendedParameters);
                }
            }

        /// <summary>
        /// Executes the query on the specified repository connection.
        /// </summary>
        /// <param name="connection">The The RepositoryConnection to the repository. (Required)</param>
        /// <param name="query">The query</param>
        /// <param name="loadModifiers">Defines the behavior modifications for the operation (Optional)</param>
        /// <param name="extendedParameters">Any needed parameter (Optional)</param>
        /// <param name="pageSize">The maximum number of instances that should be returned in a page.(Optional)</param>
        public override QueryResults ExecuteQuery (RepositoryConnection connection,
                Bentley.EC.Persistence.Query.ECQuery query,
                int pageSize,
                LoadModifiers loadModifiers,
                IExtendedParameters extendedParameters)
            {
            if (connection == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));
            if (query == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query"));
            MyCompRepositoryProvider repProvider = new MyCompRepositoryProvider ();
            if (!repProvider.supportsConnection (connection))
                return null;
            if (repProvider.GetState (connection, null) != ConnectionState.Open)
                throw ThrowingPolicy.Apply (new ClosedRepositoryException (connection.Session, connection.RepositoryIdentifier));
            QueryResults results = null;
            String fileSystemType = null;

            List<IECInstance> instanceList = new List<IECInstance> ();
            ArrayList identifierList = new ArrayList ();
            // A query with no search class is treated as a pure moniker lookup, and each moniker's
            // type is found per path further down. A search class other than Directory or Document
            // leaves the identifier list empty, so the result set is empty.
            if (query.SearchClasses.Count == 0)
                {
                GetFileSystemInfoFromMoniker (query.WhereClause, identifierList);
                }
            else
                if (query.SearchClasses[0].Class.Name == "Directory")
                {
                fileSystemType = selectDirectories (query, identifierList);
                }
            else
                    if (query.SearchClasses[0].Class.Name == "Document")
                {
                fileSystemType = selectDocuments (query, identifierList);
                }
            IECSchema MyCompSchema = Utility.GetMyCompSchema (connection);
            IECInstance DriveInstance = null;
            String driveInstancePath = null;
            String selectedType = fileSystemType;

            foreach (String fileSysObj in identifierList)
                {
                // When the select helper returned no type, as for monikers, the type is worked out
                // from each path in turn.
                if (selectedType == null)
                    {
                    fileSystemType = Utility.GetFileSystemType (fileSysObj);
                    }
                if (fileSystemType != null)
                    {
                    IECInstance instance = InstanceFromFileSystemObj (connection, fileSysObj, fileSystemType, null, MyCompSchema, loadModifiers);
                    if (instance != null)
                        {
                        // Drives have no parent, so they get no parent relationship.
                        if (!Utility.IsDrive (instance.InstanceId))
                            {
                            // The parent of a file or folder directly under a drive root is the
                            // drive, so the parent instance is built as a Drive. Otherwise it is
                            // built as a Directory.
                            String parentDirectory = Directory.GetParent (instance.InstanceId).FullName;
                            String parentDirType = "Directory";
                            if (Utility.IsDrive (parentDirectory))
                                parentDirType = "Drive";
                            // A parent is built once and reused while later instances share the
                            // same parent folder. Results from a single parent folder, which the
                            // related-criterion queries return, all share one parent instance.
                            if (DriveInstance == null || parentDirectory != driveInstancePath)
                                {
                                DriveInstance = InstanceFromFileSystemObj (connection, parentDirectory, parentDirType,
                                    null, MyCompSchema, loadModifiers);
                                driveInstancePath = parentDirectory;
                                }
                            if (DriveInstance != null)
                                {
                                IECRelationshipClass relClass = null;
                                // Documents are linked with DocumentParent and folders with
                                // DirectoryParent. Both point from the child, as source, to the
                                // parent, as target, which matches the forward direction the move
                                // and insert code reads.
                                if (Utility.IsFile (instance.InstanceId))
                                    relClass = (IECRelationshipClass) s_schema.GetClass ("DocumentParent");
                                else
                                    if (Utility.IsDirectory (instance.InstanceId))
                                    relClass = (IECRelationshipClass) s_schema.GetClass ("DirectoryParent");
                                IECRelationshipInstance relationshipInstance = (IECRelationshipInstance) relClass.CreateInstance ();
                                relationshipInstance.Source = instance;
                                relationshipInstance.Target = DriveInstance;
                                instance.GetRelationshipInstances ().Add (relationshipInstance);
                                }
                            }

                        // A single where criterion is taken to have been fully answered by the
                        // select helper, so the instance is accepted without evaluation. With more
                        // criteria, each instance is checked against the whole where clause.
                        if (query.WhereClause.Count == 1)
                            {
                            instanceList.Add (instance);
                            }
                        else
                            if (Bentley.EC.Persistence.Query.EvaluationHelper.IsMatch (null, instance, query.WhereClause))
                            {
                            instanceList.Add (instance);
                            }
                        }
                    }
                }

            // Results are served from a forward cursor over the list already built. The total
            // count is known up front, and pageSize only affects paging.
            ForwardCursorDataSupplier<Bentley.ECObjects.Instance.IECInstance> supplier = new ForwardCursorDataSupplier<Bentley.ECObjects.Instance.IECInstance> (instanceList);
            results = new QueryResults (connection, instanceList.Count, pageSize,
                supplier, query);

            return results;
            }


        /// <summary>
        /// Returns the names of  all schemas included in this repository.
        /// </summary>
        /// <param name="connection">The RepositoryConnection to the repository. (Required)</param>
        /// <returns>Array of names with the schema info</returns>
        public override string[] GetLocalSchemaNames (RepositoryConnection connection)
            {
            if (connection == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));
            MyCompRepositoryProvider repProvider = new MyCompRepositoryProvider ();
            if (!repProvider.supportsConnection (connection))
                return null;
            if (repProvider.GetState (connection, null) != ConnectionState.Open)
                throw ThrowingPolicy.Apply (new ClosedRepositoryException (connection.Session, connection.RepositoryIdentifier));
            string[] result = new string[1];
            result[0] = "Bentley_MyComputer.01.00";
            return result;
            }

        /// <summary>
        /// Returns the schema with the specified schema name.  If the schema name is invalid,
        /// null is returned.  This method should never create a schema if it doesn't exist in the 
        /// repository.  If the implementing Persistence Provider provides generic schema implementations,
        /// it needs to be able to create the Schema from the name, and still only return null
        /// if the schema is not a valid schema (and allow other PersistenceProviders to possibly handle this schema
        /// </summary>
        /// <param name="connection">The RepositoryConnection to the repository. (Required)</param>
        /// <param name="schemaFullName">Name of the schema in the format name.version (Required)</param>
        public override IECSchema GetSchema (RepositoryConnection connection, String schemaFullName)
            {
            if (connection == null)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));
                }
            if (string.IsNullOrEmpty (schemaFullName))
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("schemaFullName"));
                }

            MyCompRepositoryProvider repProvider = new MyCompRepositoryProvider ();
            // Is the Connection open and supported for this session
            if (!repProvider.supportsConnection (connection))
                return null;
            if (repProvider.GetState (connection, null) != ConnectionState.Open)
                throw ThrowingPolicy.Apply (new ClosedRepositoryException (connection.Session, connection.RepositoryIdentifier));

            // Check to make sure the schema name is one supported by this persistence provider
            if (!"Bentley_MyComputer.01.00".Equals (schemaFullName))
                return null;
            // The schema is cached in a static field and shared by every connection and session
            // once it is first read. The name check above still runs on every call, so only the
            // one supported full name ever reaches the cache.
            if (s_schema != null)
                {
                return s_schema;
                }
            //Get the path of repository metadata (in this case the ECSchemaXml file).
            string schemaPath = GetSchemaPath ();
            if (schemaPath == null)
                {
                LoggerManager.LogErrorAndAssert (m_logger, "MyCompRepositoryProvider.GetOpenRepositoryMetaDataPath returned null.  This is unexpected because the method should throw an exception if the repository is not open.");
                return null;
                }
            // The schema file is looked up beside the plug-in assembly under the full name plus
            // ".ecschema.xml", so the file must ship in the same folder as the assembly.
            string schemaFile = Path.Combine (schemaPath, schemaFullName + ".ecschema.xml");
            if (!Utility.IsFile (schemaFile))
                {
                LoggerManager.LogErrorAndAssert (m_logger, "MyCompPersistentrovider could not load the schema " + schemaFile);
                throw ThrowingPolicy.Apply (new FileNotFoundException ("The Schema can not be found on the disk"));
                }
            LoggerManager.LogSessionMessage (m_logger, connection.Session, SEVERITY.LOG_TRACE, "MyCompPersistentrovider.GetSchema loading schema " + schemaFile);
            // Read the contents of the xml file
            using (FileStream fileStream = File.Open (schemaFile, FileMode.Open, FileAccess.Read))
                {
                using (ECSchemaXmlStreamReader schemaReader = new ECSchemaXmlStreamReader (fileStream))
                    {
                    // The reader uses the service's schema context for this connection, so
                    // referenced schemas are resolved through it while deserializing.
                    schemaReader.SchemaContext = PersistenceServiceFactory.GetService ().GetSchemaContext (connection);
                    s_schema = schemaReader.Deserialize ();
                    fileStream.Close ();
                    }
                }

            return s_schema;
            }


        /// <summary>
        /// Gets the ECPluginIdentifier.  As a best practice, the ECPluginIdentifier's ID should be the 
        /// provider's assembly name, and the ECPluginIdentifier's display value should be a localized
        /// display for user.
        /// </summary>
        /// <param name="session">The ECSession is used to find the preferred UI culture.</param>
        public override ECPluginIdentifier GetECPluginIdentifier (ECSession session)
            {
            CultureInfo culture;
            if (session != null)
                {
                culture = session.UICulture;
                }
            else          // may be the case when a provider returns a plugin identifier.
                {
                culture = CultureInfo.CurrentUICulture;
                }
            ECPluginIdentifier result = new ECPluginIdentifier ("Bentley.MyComputerECPlugin", Resources.LocalizedStrings.GetString ("ProviderDisplayName", culture));
            return result;
            }

        /// <summary>
        /// Gets the persistence service policy supported by the provider.
        /// </summary>
        /// <param name="policy">The policy object whose properties the persistence service populated with the policy values (Required)</param>
        /// <param name="policyAssertions"> The policy Assertions to query, See possible values in 'PersistenceServicePolicy.PolicyAssertionNames'. (Required)</param>
        /// <param name="extendedParameters"> An optional collection of name/value pairs for conveying extended information. </param>
        public override void GetProviderPolicy (
                PersistenceServicePolicy policy,
                ICollection<string> policyAssertions,
                IExtendedParameters extendedParameters)
            {
            // Every assertion this provider knows about is reported as supported. FileBackable and
            // FolderBackable are also marked Required, which the write paths test before touching
            // disk. Assertion names that are not listed are left untouched.
            foreach (String policyAssertion in policyAssertions)
                {
                if (PersistenceServicePolicy.PolicyAssertionNames.Deleteable == policyAssertion)
                    {
                    policy.Deleteable = new DeleteablePolicyAssertion (true);
                    }
                else
                    if (PersistenceServicePolicy.PolicyAssertionNames.FileBackable == policyAssertion)
                    {
                    policy.FileBackable = new FileBackedPolicyAssertion (true);
                    policy.FileBackable.Required = true;
                    }
                else
                        if (PersistenceServicePolicy.PolicyAssertionNames.FolderBackable == policyAssertion)
                    {
                    policy.FolderBackable = new FolderBackedPolicyAssertion (true);
                    policy.FolderBackable.Required = true;
                    }
                else
                            if (PersistenceServicePolicy.PolicyAssertionNames.Insertable == policyAssertion)
                    {
                    policy.Insertable = new InsertablePolicyAssertion (true);
                    }
                else
                                if (PersistenceServicePolicy.PolicyAssertionNames.Selectable == policyAssertion)
                    {
                    policy.Selectable = new SelectablePolicyAssertion (true);
                    }
                else
                                    if (PersistenceServicePolicy.PolicyAssertionNames.SupportsFilterExpressions == policyAssertion)
                    {
                    policy.SupportsFilterExpressions = new SupportsFilterExpressionsPolicyAssertion (true);
                    }
                else
                                        if (PersistenceServicePolicy.PolicyAssertionNames.SupportsMonikers == policyAssertion)
                    {
                    // Monikers are reported with the arguments false and true, matching
                    // setPolicyValues, so provider-level and instance-level answers agree.
                    policy.SupportsMonikers = new MonikerPolicyAssertion (false, true);
                    }
                else
                                            if (PersistenceServicePolicy.PolicyAssertionNames.Updateable == policyAssertion)
                    {
                    policy.Updateable = new UpdateablePolicyAssertion (true);
                    }
                }
            }

        /// <summary>
        /// Gets the persistence service policy Schema specific assertions supported by the provider.
        /// </summary>
        /// <param name="policy">The policy object whose properties the persistence service populated with the policy values (Required)</param>
        /// <param name="repositoryIdentifier">The identifier of the repository to query. (Required)</param>
        /// <param name="policyAssertions"> The policy Assertions to query, See possible values in 'PersistenceServicePolicy.PolicyAssertionNames'. (Required)</param>
        /// <param name="extendedParameters"> An optional collection of name/value pairs for conveying extended information. </param>
        public override void GetRepositoryPolicy (
                PersistenceServicePolicy policy,
                RepositoryIdentifier repositoryIdentifier,
                ICollection<string> policyAssertions,
                IExtendedParameters extendedParameters)
            {
            MyCompRepositoryProvider repProvider = new MyCompRepositoryProvider ();
            // Repositories that belong to other plug-ins get no assertions filled in, so the
            // policy object keeps whatever defaults the caller passed.
            if (repositoryIdentifier.ECPluginID != "Bentley.MyComputerECPlugin")
                return;
            GetProviderPolicy (policy, policyAssertions, extendedParameters);
            }

        /// <summary>
        /// Gets the persistences policy Schema specific assertions supported by the repository.
        /// </summary>
        /// <param name="policy">The policy object whose properties the persistence service populated with the policy values (Required)</param>
        /// <param name="repositoryConnection">The connection to the repository to query (Required)</param>
        /// <param name="policyAssertions">The policy Assertions to query, See possible values in 'PersistenceServicePolicy.PolicyAssertionNames'. (Required)</param>
        /// <param name="extendedParameters"> An optional collection of name/value pairs for conveying extended information. </param>
        public override void GetRepositoryConnectionPolicy (PersistenceServicePolicy policy, RepositoryConnection repositoryConnection, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            GetRepositoryPolicy (policy, repositoryConnection.RepositoryIdentifier, policyAssertions, extendedParameters);
            }

        /// <summary>
        /// Gets the persistence service policy class-specific assertions supported by the specified class.
        /// </summary>
        /// <param name="policy">The policy object whose properties the persistence service populated with the policy values (Required).</param>
        /// <param name="repositoryConnection">The connection to the repository to query (Required)</param>
        /// <param name="ecClass">The ECClass for which to query the policy</param>
        /// <param name="policyAssertions">The policy Assertions to query, See possible values in 'PersistenceServicePolicy.PolicyAssertionNames'. (Required).</param>
        /// <param name="extendedParameters">An optional collection of name/value pairs for conveying extended information.</param>
        public override void GetClassPolicy (
                PersistenceServicePolicy policy,
                RepositoryConnection repositoryConnection,
                Bentley.ECObjects.Schema.IECClass ecClass,
                ICollection<string> policyAssertions,
                IExtendedParameters extendedParameters)
            {
            // The policy is the same for all instances of the same class.
            if (repositoryConnection == null || repositoryConnection.RepositoryIdentifier.ECPluginID != "Bentley.MyComputerECPlugin")
                return;
            // Class policy never passes the drive flag, so at class level a Directory always
            // reports the write assertions. Only instance policy can withhold them for a drive.
            setPolicyValues (policy, policyAssertions, ecClass.Name, ecClass.Schema.FullName, false);
            }

        /// <summary>
        /// Gets the persistence service policy instance-specific assertions supported by the specified instance.
        /// </summary>
        /// <param name="policy">The policy object whose properties the persistence service populated with the policy values (Required).</param>
        /// <param name="repositoryConnection">The connection to the repository to query (Required)</param>
        /// <param name="instance">the ecInstance for which to query the policy</param>
        /// <param name="policyAssertions">The policy Assertions to query, See possible values in 'PersistenceServicePolicy.PolicyAssertionNames'. (Required).</param>
        /// <param name="extendedParameters">An optional collection of name/value pairs for conveying extended information.</param>
        public override void GetInstancePolicy (PersistenceServicePolicy policy,
                RepositoryConnection repositoryConnection,
                IECInstance instance,
                ICollection<string> policyAssertions,
                IExtendedParameters extendedParameters)
            {
            if (repositoryConnection == null || repositoryConnection.RepositoryIdentifier.ECPluginID != "Bentley.MyComputerECPlugin")
                return;
            // The drive flag comes from the instance id. A drive root is selectable but not
            // insertable, updateable or deletable.
            setPolicyValues (policy, policyAssertions, instance.ClassDefinition.Name, instance.ClassDefinition.Schema.FullName, Utility.IsDrive (instance.InstanceId));
            }

        /// <summary>
        /// Gets the persistence service policy instance-specific assertions supported by the specified instance.
        /// </summary>
        /// <param name="policy">The policy object whose properties the persistence service populated with the policy values (Required).</param>
        /// <param name="repositoryConnection">The connection to the repository to query (Required)</param>
        /// <param name="typedKey">The ECTypedKey for which query description. (Required).</param>
        /// <param name="policyAssertions">The policy Assertions to query, See possible values in 'PersistenceServicePolicy.PolicyAssertionNames'. (Required).</param>
        /// <param name="extendedParameters">An optional collection of name/value pairs for conveying extended information.</param>
        public override void GetInstancePolicy (
                PersistenceServicePolicy policy, RepositoryConnection repositoryConnection,
                ECTypedKey typedKey, ICollection<string> policyAssertions,
                IExtendedParameters extendedParameters)
            {
            if (repositoryConnection == null || repositoryConnection.RepositoryIdentifier.ECPluginID != "Bentley.MyComputerECPlugin")
                return;
            setPolicyValues (policy, policyAssertions, typedKey.ClassName, typedKey.SchemaName, Utility.IsDrive (typedKey.InstanceId));
            }

        /// <summary>
        /// Only moniker criteria are read; every other criterion type is ignored here. A moniker is
        /// kept only if it names an existing file or folder. Paths that do not exist are dropped
        /// without an error, so a query for a missing path returns no rows rather than failing.
        /// </summary>
        private void GetFileSystemInfoFromMoniker (WhereCriteria whereCriteria, ArrayList resultSet)
            {
            for (int i = 0; i < whereCriteria.Count; i++)
                {
                MonikerExpression monikerExp = null;
                if (whereCriteria[i] is MonikerExpression)
                    {
                    monikerExp = (MonikerExpression) whereCriteria[i];
                    String[] monikers = monikerExp.MonikerSet;

                    foreach (String moniker in monikers)
                        {
                        if (File.Exists (moniker))
                            {
                            resultSet.Add (moniker);
                            }
                        else
                            if (Directory.Exists (moniker))
                            {
                            resultSet.Add (moniker);
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Sets the Moniker descriptors for the given instance, if the Load Modifier is
        /// LoadModifier.GetMonikerDescriptors
        /// </summary>
        /// <param name="instance">The instance</param>
        /// <param name="loadModifiers">The load modifiers, from which we check if
        /// MonikerDescriptors are to be included</param>
        private void setMonikerDescriptors (IECInstance instance, LoadModifiers loadModifiers)
            {
            // The moniker descriptor is attached only when the caller asked for it. Its moniker is
            // the instance id, which is the full path.
            if ((loadModifiers & LoadModifiers.IncludeLocationMoniker) > 0)
                {
                if (instance.InstanceId != null)
                    {
                    MonikerDescriptor moniker = new MonikerDescriptor (instance.InstanceId);
                    NamedValueAccessor<LocationMonikerDescriptorAccessor, MonikerDescriptor>.SetIn (instance, moniker);
                    }
                }
            }

        /// <summary>
        /// Sets the policy Values for an instance
        /// </summary>
        /// <param name="policy">The policy in which to store the policy values</param>
        /// <param name="policyAssertions">The policy assetions being queried</param>
        /// <param name="className">The name of the eC Class of the instance whose policy is being checked</param>
        /// <param name="schemaName">The Schema Name of the instance whose policy is being checked</param>
        /// <param name="policyNotSupported">True if the write policies are not supported for the instance</param>
        private void setPolicyValues (PersistenceServicePolicy policy,
                ICollection<string> policyAssertions, String className,
                String schemaName, Boolean policyNotSupported)
            {
            // Only the Directory and Document classes (and their parent relationships) of the
            // FileSystem Schema have policies.
            if ("Bentley_MyComputer.01.00".Equals (schemaName))
                {
                if ("Directory".Equals (className) || "Document".Equals (className))
                    {

                    foreach (String policyAssertion in policyAssertions)
                        {
                        if (PersistenceServicePolicy.PolicyAssertionNames.Selectable == policyAssertion)
                            {
                            policy.Selectable = new SelectablePolicyAssertion (true);
                            }
                        else
                            if (PersistenceServicePolicy.PolicyAssertionNames.Deleteable == policyAssertion && !policyNotSupported)
                            {
                            policy.Deleteable = new DeleteablePolicyAssertion (true);
                            }
                        else
                                if (PersistenceServicePolicy.PolicyAssertionNames.Insertable == policyAssertion && !policyNotSupported)
                            {
                            policy.Insertable = new InsertablePolicyAssertion (true);
                            }
                        else
                                    if (PersistenceServicePolicy.PolicyAssertionNames.Updateable == policyAssertion && !policyNotSupported)
                            {
                            policy.Updateable = new UpdateablePolicyAssertion (true);
                            }
                        else
                                        if (PersistenceServicePolicy.PolicyAssertionNames.SupportsMonikers == policyAssertion)
                            {
                            policy.SupportsMonikers = new MonikerPolicyAssertion (false, true);
                            }
                        else
                                            if (PersistenceServicePolicy.PolicyAssertionNames.FolderBackable == policyAssertion)
                            {
                            // Both Document and Directory reach this branch, but only a Directory
                            // is marked folder backed.
                            if ("Directory".Equals (className))
                                {
                                // EXCEPTIONAL_CASE(The PolicyAssertion.Required requests are directed
                                // towards the behavior of the assertions as they implemented for the RepositorySchema
                                // derived classes.  They do not affect the behavior the of assertions for the plugin extended classes)
                                // For e.g. response to a Required request for this class with the file based assertions will be
                                // ignored  The responses based on the "requirement" will however be returned for the
                                // FileResource, directoryResource and their subclasses defined in the RepositorySchema
                                // since the RepositorySchema derived classes are not defined by this plugin's ECSchema.
                                policy.FolderBackable = new FolderBackedPolicyAssertion (true);
                                policy.FolderBackable.Required = true;
                                }
                            }
                        else
                                                if (PersistenceServicePolicy.PolicyAssertionNames.FileBackable == policyAssertion && !policyNotSupported)
                            {
                            if ("Document".Equals (className))
                                {
                                // EXCEPTIONAL_CASE(The PolicyAssertion.Required requests are directed
                                // towards the behavior of the assertions as they implemented for the RepositorySchema
                                // derived classes.  They do not affect the behavior the of assertions for the plugin extended classes)
                                // For e.g. response to a Required request for this class with the file based assertions will be
                                // ignored  The responses based on the "requirement" will however be returned for the
                                // FileResource, directoryResource and their subclasses defined in the RepositorySchema
                                // since the RepositorySchema derived classes are not defined by this plugin's ECSchema.
                                policy.FileBackable = new FileBackedPolicyAssertion (true);
                                policy.FileBackable.Required = true;
                                }
                            }
                        }
                    }
                else
                    if ("DirectoryParent".Equals (className)
                        || "DocumentParent".Equals (className))
                    {
                    // The parent relationships only report insert and update, which is how a file
                    // or folder is moved between parents. They are never reported as selectable or
                    // deletable.
                    foreach (String policyAssertion in policyAssertions)
                        {
                        if (PersistenceServicePolicy.PolicyAssertionNames.Insertable == policyAssertion && !policyNotSupported)
                            {
                            policy.Insertable = new InsertablePolicyAssertion (true);
                            }
                        else
                            if (PersistenceServicePolicy.PolicyAssertionNames.Updateable == policyAssertion && !policyNotSupported)
                            {
                            policy.Updateable = new UpdateablePolicyAssertion (true);
                            }
                        }
                    }
                }
            }


        /// <summary>
        /// Creates an ECInstance for the given file or folder
        /// </summary>
        /// <param name="connection">This identifies the repository connection the instance belongs to</param>
        /// <param name="fileSystemObject">The path and name of File/Folder</param>
        /// <param name="fileSystemObjectType">The fileSystemObject Type</param>
        /// <param name="existingInstance">An existing instance which if present will
        /// be set to the required status. A new instance will be created if its null</param>
        /// <param name="myCompSchema">The schema to which the instance will belong</param>
        /// <param name="loadModifiers">Load modifiers (controlling whether the file/folder get loaded, Moniker info, etc)</param>
        private IECInstance InstanceFromFileSystemObj (RepositoryConnection connection, String fileSystemObject, String fileSystemObjectType,
                IECInstance existingInstance, IECSchema myCompSchema, LoadModifiers loadModifiers)
            {
            if (connection == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));
            IECInstance instance = existingInstance;
            // The type string decides which class and which properties are filled. An unknown type
            // returns the existing instance unchanged, or null when there was none.
            switch (fileSystemObjectType)
                {
                case "Directory":
                    {
                    DirectoryInfo localDirectory = new System.IO.DirectoryInfo (fileSystemObject);
                    // A folder that no longer exists yields null and never an exception, so stale
                    // paths drop out of query results.
                    if (!localDirectory.Exists)
                        return null;
                    // A path that resolves to a drive root is rebuilt as a Drive, even when the
                    // caller asked for a Directory.
                    if (Utility.IsDrive (localDirectory.FullName))
                        {
                        return InstanceFromFileSystemObj (connection, fileSystemObject, "Drive", existingInstance, myCompSchema, loadModifiers);
                        }
                    // Hidden and system folders are left out, and return null, so they never
                    // appear in results or in parent links.
                    if (((localDirectory.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden) ||
                        ((localDirectory.Attributes & FileAttributes.System) == FileAttributes.System))
                        {
                        return null;
                        }
                    if (instance == null)
                        {
                        ECClass ecClass = myCompSchema.GetClass ("Directory") as ECClass;
                        instance = ecClass.CreateInstance ();
                        }
                    // The instance id is the full path, so the same folder always maps to the same
                    // id whatever form the caller passed in.
                    instance.InstanceId = Path.GetFullPath (localDirectory.FullName);
                    instance.SetAsString ("Name", localDirectory.Name);
                    resetReadOnlyProperty (instance, "Type", "File Folder");
                    resetReadOnlyProperty (instance, "IsDrive", "false");
                    resetReadOnlyProperty (instance, "DateModified", Convert.ToString (localDirectory.LastWriteTime));
                    // Check if this directory has any subfolders
                    String[] desktopSubFolders = null;
                    // Subfolders are listed only to set HasSubFolders. A folder that cannot be
                    // listed reports "0" and is still returned; the failure is only logged.
                    try
                        {
                        desktopSubFolders = Directory.GetDirectories (fileSystemObject);
                        }
                    catch (UnauthorizedAccessException)
                        {
                        m_logger.info (String.Format ("Unauthorized Access to \"{0}\", could not retrieve directory contents.", localDirectory.FullName));
                        }
                    catch (IOException exception)
                        {
                        m_logger.info (String.Format ("Cannot access \"{0}\", could not retrieve directory contents. Exception Information: " + exception.ToString (), localDirectory.FullName));
                        }
                    if (desktopSubFolders != null && desktopSubFolders.Length > 0)
                        {
                        resetReadOnlyProperty (instance, "HasSubFolders", "1");
                        }
                    else
                        {
                        resetReadOnlyProperty (instance, "HasSubFolders", "0");
                        }

                    if (((loadModifiers & LoadModifiers.IncludeFolderBackedDescriptor) > 0) && fileSystemObject != null)
                        {
                        NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.SetIn (instance, new FolderBackedDescriptor (fileSystemObject));
                        }
                    break;
                    }
                case "Drive":
                    {
                    // Drives use the Directory class with IsDrive set to "true". The instance id
                    // is DriveInfo.Name, which is the root form with a trailing separator.
                    DriveInfo localDrive = new System.IO.DriveInfo (fileSystemObject);
                    if (instance == null)
                        {
                        ECClass ecClass = myCompSchema.GetClass ("Directory") as ECClass;
                        instance = ecClass.CreateInstance ();
                        }
                    instance.InstanceId = localDrive.Name;
                    instance.SetAsString ("Name", localDrive.Name);
                    resetReadOnlyProperty (instance, "Type", localDrive.DriveType.ToString ());
                    // Drives that are not ready, such as an empty removable drive, skip the
                    // listing and report "0" instead of failing.
                    if (localDrive.IsReady)
                        {
                        // Check if this drive has any subfolders
                        String[] desktopSubFolders = null;
                        try
                            {
                            desktopSubFolders = Directory.GetDirectories (fileSystemObject);
                            }
                        catch (UnauthorizedAccessException)
                            {
                            m_logger.info (String.Format ("Unauthorized Access to '{0}', could not retrieve directory contents.", localDrive.Name));
                            }
                        catch (IOException exception)
                            {
                            m_logger.info (String.Format ("Cannot access '{0}', could not retrieve directory contents. Exception Information: " + exception.ToString (), localDrive.Name));
                            }
                        if (desktopSubFolders != null && desktopSubFolders.Length > 0)
                            {
                            resetReadOnlyProperty (instance, "HasSubFolders", "1");
                            }
                        else
                            {
                            resetReadOnlyProperty (instance, "HasSubFolders", "0");
                            }
                        }
                    else
                        {
                        resetReadOnlyProperty (instance, "HasSubFolders", "0");
                        }
                    resetReadOnlyProperty (instance, "IsDrive", "true");
                    // A drive has no last-write time here, so today's date at midnight is
                    // reported.
                    resetReadOnlyProperty (instance, "DateModified", Convert.ToString (DateTime.Today));

                    if (((loadModifiers & LoadModifiers.IncludeFolderBackedDescriptor) > 0) && fileSystemObject != null)
                        {
                        NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.SetIn (instance, new FolderBackedDescriptor (fileSystemObject));
                        }
                    break;
                    }
                case "Document":
                    {
                    FileInfo localFile = new System.IO.FileInfo (fileSystemObject);
                    // Hidden and system files are excluded in the same way as folders. A file path
                    // that does not exist is not checked up front, unlike the folder branch.
                    if (((localFile.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden) ||
                       ((localFile.Attributes & FileAttributes.System) == FileAttributes.System))
                        {
                        return null;
                        }
                    if (instance == null)
                        {
                        ECClass ecClass = myCompSchema.GetClass ("Document") as ECClass;
                        instance = ecClass.CreateInstance ();
                        }
                    instance.InstanceId = Path.GetFullPath (localFile.FullName);
                    instance.SetAsString ("Name", localFile.Name);
                    resetReadOnlyProperty (instance, "Type", GetFileSystemType (instance.InstanceId));
                    // Size and DateModified are written with the current culture, so their text
                    // form depends on the machine's locale settings.
                    resetReadOnlyProperty (instance, "Size", Convert.ToString (localFile.Length, CultureInfo.CurrentCulture));
                    resetReadOnlyProperty (instance, "DateModified", Convert.ToString (localFile.LastWriteTime, CultureInfo.CurrentCulture));
                    if (((loadModifiers & LoadModifiers.IncludeFileBackedDescriptor) > 0) && fileSystemObject != null)
                        NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.SetIn (instance, new FileBackedDescriptor (connection.RepositoryIdentifier.ECPluginID, fileSystemObject, localFile.LastWriteTime));
                    break;
                    }
                default:
                    {
                    break;
                    }
                }

            // The moniker descriptor is added last, after the instance id has been set, because it
            // is built from that id.
            if (instance != null)
                {
                setMonikerDescriptors (instance, loadModifiers);
                }

            return instance;
            }

        /// <summary>
        /// Read-only properties cannot be overwritten in place. A value that is already present and
        /// different is removed first and then set again. An equal value is left as it is, and an
        /// absent one is set directly.
        /// </summary>
        private void resetReadOnlyProperty (IECInstance instance, String accessString, String propertyValue)
            {
            if (instance.FindPropertyValue (accessString, false, false, false) == null)
                instance.SetAsString (accessString, propertyValue);
            else
                if (instance.GetAsString (accessString) != propertyValue)
                {
                // A readonly property in the ECSchema can't be set directly,
                // so it is removed and then set again.
                instance.RemoveValue (instance.GetPropertyValue (accessString));
                instance.SetAsString (accessString, propertyValue);
                }
            }

        /// <summary>
        /// Returns the list of folders based on the query.
        /// It Handles the query Of the form Select * FROM Directory
        /// where IECInstanceId = 'c:\xyz' and Monikers = ('c:\a', 'c:\f')
        /// </summary>
        /// <param name="query">The query</param>
        /// <param name="resultSet">The list the found paths are added to</param>
        /// <returns>String of either "Directory" or "Drive", or null</returns>
        private string selectDirectories (Bentley.EC.Persistence.Query.ECQuery query, ArrayList resultSet)
            {
            WhereCriteria whereCriteria = query.WhereClause;
            // With no criteria there is nothing to select, so the result is null and no paths are
            // added.
            if (whereCriteria.Count == 0)
                return null;
            String fileorfolder = null;
            // Only the first criterion of a recognised kind is answered, because every branch
            // returns. Later criteria are left for the evaluation in ExecuteQuery.
            for (int i = 0; i < whereCriteria.Count; i++)
                {
                if (whereCriteria[i] is ECInstanceIdExpression)
                    {
                    String path = ((Bentley.EC.Persistence.Query.Expression) whereCriteria[i]).RightSideString;
                    // An id that is not an existing folder is not added, but the result is still
                    // "Directory", so the query yields an empty result and no error.
                    if (Utility.IsDirectory (path))
                        resultSet.Add (path);
                    fileorfolder = "Directory";
                    return fileorfolder;
                    }
                else
                    if (whereCriteria[i] is ECKeyExpression)
                    {
                    ECKey[] keySet = ((ECKeyExpression) whereCriteria[i]).ECKeySet;
                    foreach (ECKey key in keySet)
                        {
                        if (Utility.IsDirectory (key.InstanceId))
                            resultSet.Add (key.InstanceId);
                        }
                    fileorfolder = "Directory";
                    return fileorfolder;
                    }
                else
                        if (whereCriteria[i] is PropertyExpression)
                    {
                    PropertyExpression propExpression = (PropertyExpression) whereCriteria[i];
                    // Only "IsDrive" compared with "true", in any letter case, lists drives. Any
                    // other property criterion falls through to the next criterion.
                    if (propExpression.LeftSideString.Equals ("IsDrive") && propExpression.RightSideString.ToLower ().Equals ("true"))
                        {
                        DriveInfo[] drives = null;
                        Boolean includeDrives = Convert.ToBoolean (((Bentley.EC.Persistence.Query.Expression) whereCriteria[i]).RightSide);
                        if (includeDrives)
                            drives = System.IO.DriveInfo.GetDrives ();
                        foreach (DriveInfo drive in drives)
                            {
                            resultSet.Add (drive.Name);
                            }
                        fileorfolder = "Drive";
                        return fileorfolder;
                        }
                    }
                else
                            if (whereCriteria[i] is MonikerExpression)
                    {
                    // The moniker branch re-reads the whole where clause and returns null, so
                    // ExecuteQuery finds each path's type itself.
                    GetFileSystemInfoFromMoniker (query.WhereClause, resultSet);
                    return null;
                    }
                else
                                if (whereCriteria[i] is RelatedCriterion)
                    {
                    RelatedCriterion relCriterion = (RelatedCriterion) whereCriteria[i];
                    IECRelationshipClass relationshipClass = (IECRelationshipClass) s_schema.GetClass ("DirectoryParent");
                    // Only DirectoryParent queries in the forward direction, from child to parent,
                    // are answered. These ask for the folders whose parent is the given path.
                    if (!relCriterion.RelatedClassSpecifier.RelationshipClass.Equals (relationshipClass))
                        return null;
                    if (relCriterion.RelatedClassSpecifier.RelatedDirection != RelatedInstanceDirection.Forward)
                        {
                        return null;
                        }
                    int relWhereCriteriaCount = relCriterion.RelatedWhereCriteria.Count;
                    for (int j = 0; j < relWhereCriteriaCount; j++)
                        {
                        if (relCriterion.RelatedWhereCriteria[j] is ECInstanceIdExpression)
                            {
                            try
                                {
                                // The related id expression carries an array of paths; only the
                                // first one is listed.
                                String[] pathSpec = (string[]) (((Bentley.EC.Persistence.Query.Expression) relCriterion.RelatedWhereCriteria[j]).RightSide);
                                String[] derivedDirectories = Directory.GetDirectories (pathSpec[0]);
                                if (derivedDirectories != null && derivedDirectories.Length > 0)
                                    {
                                    // Subfolders are sorted by full path so folder listings come
                                    // out in a stable order. Files in selectDocuments are not
                                    // sorted.
                                    Array.Sort (derivedDirectories);
                                    }
                                foreach (String subDirectory in derivedDirectories)
                                    resultSet.Add (subDirectory);
                                fileorfolder = "Directory";
                                }
                            catch (IOException e)
                                {
                                String message = e.Message;
                                // A drive that is not ready ends the query with null and no rows.
                                // This is detected by comparing the message text
                                // case-insensitively, so it only matches where the system message
                                // is in that wording. Any other IO error moves on to the next
                                // related criterion.
                                if (message.Trim ().ToLower ().Equals ("The device is not ready.".ToLower ()))
                                    {
                                    fileorfolder = null;
                                    return fileorfolder;
                                    }
                                continue;
                                }
                            return fileorfolder;
                            }
                        }
                    }
                }
            return fileorfolder;
            }

        private String selectDocuments (Bentley.EC.Persistence.Query.ECQuery query, ArrayList resultSet)
            {
            WhereCriteria whereCriteria = query.WhereClause;
            if (whereCriteria.Count == 0)
                return null;
            // Unlike folders, the type starts as "Document", so a query whose criteria are all
            // unrecognised still returns "Document" with an empty list.
            String fileorfolder = "Document";
            for (int i = 0; i < whereCriteria.Count; i++)
                {
                if (whereCriteria[i] is ECInstanceIdExpression)
                    {
                    Boolean isFile = Utility.IsFile (((Bentley.EC.Persistence.Query.Expression) whereCriteria[i]).RightSideString);
                    if (isFile)
                        resultSet.Add (((Bentley.EC.Persistence.Query.Expression) whereCriteria[i]).RightSideString);
                    return fileorfolder;
                    }
                else
                    if (whereCriteria[i] is ECKeyExpression)
                    {
                    ECKey[] keySet = ((ECKeyExpression) whereCriteria[i]).ECKeySet;
                    foreach (ECKey key in keySet)
                        {
                        if (Utility.IsFile (key.InstanceId))
                            resultSet.Add (key.InstanceId);
                        }
                    return fileorfolder;
                    }
                else
                        if (whereCriteria[i] is MonikerExpression)
                    {
                    GetFileSystemInfoFromMoniker (query.WhereClause, resultSet);
                    return null;
                    }
                else
                            if (whereCriteria[i] is RelatedCriterion)
                    {
                    RelatedCriterion relCriterion = (RelatedCriterion) whereCriteria[i];
                    // As for folders, only forward DocumentParent queries are answered, listing
                    // the files directly inside the given folder.
                    IECRelationshipClass relationshipClass = (IECRelationshipClass) s_schema.GetClass ("DocumentParent");
                    if (!relCriterion.RelatedClassSpecifier.RelationshipClass.Equals (relationshipClass))
                        return null;
                    if (relCriterion.RelatedClassSpecifier.RelatedDirection != RelatedInstanceDirection.Forward)
                        {
                        return null;
                        }
                    int relWhereCriteriaCount = relCriterion.RelatedWhereCriteria.Count;
                    for (int j = 0; j < relWhereCriteriaCount; j++)
                        {
                        if (relCriterion.RelatedWhereCriteria[j] is ECInstanceIdExpression)
                            {
                            try
                                {
                                String[] pathSpec = (string[]) (((Bentley.EC.Persistence.Query.Expression) relCriterion.RelatedWhereCriteria[j]).RightSide);
                                String[] derivedFiles = Directory.GetFiles (pathSpec[0]);
                                foreach (String subFile in derivedFiles)
                                    resultSet.Add (subFile);
                                }
                            catch (IOException e)
                                {
                                String message = e.Message;
                                if (message.Trim ().ToLower ().Equals ("The device is not ready.".ToLower ()))
                                    {
                                    fileorfolder = null;
                                    return fileorfolder;
                                    }
                                continue;
                                }
                            return fileorfolder;
                            }
                        }
                    }
                }
            return fileorfolder;
            }

        /// <summary>
        /// Returns the FileSystemType of the file system object.
        /// </summary>
        private string GetFileSystemType (string path)
            {
            // The type text follows the registry's file-class description. For example, ".txt"
            // maps to its class name and then to that class's default value. When either step is
            // missing, it falls back to the extension in upper case, as in "TXT File". A name with
            // no extension is just "File".
            if (Utility.IsDirectory (path))
                {
                return "File Folder";
                }
            string path1 = Path.GetExtension (path);
            if (path1 == null || path1 == "")
                {
                return "File";
                }
            RegistryKey root = Registry.ClassesRoot.OpenSubKey (path1);
            if ((root == null) || (root.GetValue ("") == null))
                {
                // Substring(1) drops the leading dot that GetExtension always includes.
                return path1.Substring (1).ToUpper () + " File";
                }
            root = Registry.ClassesRoot.OpenSubKey ((string) root.GetValue (""));
            if ((root == null) || (root.GetValue ("") == null))
                {
                return path1.Substring (1).ToUpper () + " File";
                }
            else
                {
                return (string) root.GetValue ("");
                }
            }

        private string GetSchemaPath ()
            {
            // Look in the directory of the plugin assembly
            string uriCodeBase = Assembly.GetExecutingAssembly ().CodeBase;
            // CodeBase is a URI, so it is turned into a local path before the folder name is
            // taken.
            String path = new System.Uri (uriCodeBase).LocalPath;
            path = Path.GetDirectoryName (path);
            return path;
            }

        /// <summary>
        /// A Helper method to execute an Insert operation on the instance
        /// </summary>
        ///<param name="connection">The Repository Connection</param>
        ///<param name="instance">The Instance to be inserted</param>
        ///<param name="writeModifiers">The write modifiers</param>
        ///<param name="extendedParameters">Extende Parameters</param>
        ///<param name="policy">The persisetence policy to be followed</param>
        ///<param name="operation">The Opeation to be executed</param>
        ///<param name="operationSequence">The operation Sequence</param>
        ///<param name="index">The index of the operation</param>        
        private void executeInsertOperation (RepositoryConnection connection, IECInstance instance, WriteModifiers writeModifiers, IExtendedParameters extendedParameters,
                PersistenceServicePolicy policy, ECOperation operation, IList<ECOperation> operationSequence, int index)
            {
            // A relationship instance that has an nonexistent endpoint may not be inserted
            if (isNonExistantRelationshipInstance (instance))
                {
                throw ThrowingPolicy.Apply (new ResourceNotExistException (string.Format ("The relationship instance with target '{0}' and source '{1}' is not valid.",
                            ((IECRelationshipInstance) instance).Target.InstanceId, ((IECRelationshipInstance) instance).Source.InstanceId)));
                }
            else
                if (!policy.Insertable.Supported)
                {
                if (!operation.IgnoreIfNotSupported)
                    {
                    throw ThrowingPolicy.Apply (new OperationNotSupportedException ("The instance does not support PersistenceServicePolicy.Insertable", operationSequence, index));
                    }
                return;
                }
            else
                    if ((writeModifiers & WriteModifiers.IncludeBackingFiles) > 0 && isFileInstance (instance))
                {
                if (!NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.IsContainedIn (instance.ExtendedData))
                    throw ThrowingPolicy.Apply (new FileBackedDescriptorMissingException ());
                if (!policy.FileBackable.Required || !policy.FileBackable.Supported)
                    {
                    throw ThrowingPolicy.Apply (new ResourceNotSupportedException ("The instance does not support PersistenceServicePolicy.FileBackable (Required and Supported)"));
                    }
                insertFile (instance, extendedParameters);
                return;
                }
            else
                        if ((writeModifiers & WriteModifiers.IncludeBackingFolders) > 0 && isFolderInstance (instance))
                {
                if (!NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.IsContainedIn (instance.ExtendedData))
                    throw ThrowingPolicy.Apply (new FolderBackedDescriptorMissingException ());
                if (!policy.FolderBackable.Required || !policy.FolderBackable.Supported)
                    {
                    throw ThrowingPolicy.Apply (new ResourceNotSupportedException ("The instance does not support PersistenceServicePolicy.FolderBackable (Required and Supported)"));
                    }
                insertFolder (instance, extendedParameters);
                return;
                }
            else
                            if (isFileParentInstance (instance) || isFolderParentInstance (instance))
                {
                IECRelationshipClass relClass = (IECRelationshipClass) instance.ClassDefinition;
                throw ThrowingPolicy.Apply (new Bentley.ECObjects.ECObjectsException.RelationshipCardinalityViolationException (relClass, relClass.Source, RelationshipEndpoint.Target));
                }
            throw ThrowingPolicy.Apply (new ResourceRequiredException ("Should be either FileBackable or FolderBackable"));
            }


        /// <summary>
        /// Only the source, the child file or folder, is checked for existence; the parent target
        /// is not. Any other class counts as existing.
        /// </summary>
        private Boolean isNonExistantRelationshipInstance (IECInstance instance)
            {
            if (isFileParentInstance (instance))
                {
                IECInstance endPointInstance = ((IECRelationshipInstance) instance).Source;
                if (!File.Exists (endPointInstance.InstanceId))
                    return true;
                }
            else
                if (isFolderParentInstance (instance))
                {
                IECInstance endPointInstance = ((IECRelationshipInstance) instance).Source;
                if (!Directory.Exists (endPointInstance.InstanceId))
                    return true;
                }
            return false;
            }


        private Boolean isFileInstance (IECInstance instance)
            {
            return ECClassHelper.AreEqual (instance.ClassDefinition, s_schema.GetClass ("Document"));
            }


        private Boolean isFolderInstance (IECInstance instance)
            {
            return ECClassHelper.AreEqual (instance.ClassDefinition, s_schema.GetClass ("Directory"));
            }


        private Boolean isFileParentInstance (IECInstance instance)
            {
            return ECClassHelper.AreEqual (instance.ClassDefinition, s_schema.GetClass ("DocumentParent"));
            }


        private Boolean isFolderParentInstance (IECInstance instance)
            {
            return ECClassHelper.AreEqual (instance.ClassDefinition, s_schema.GetClass ("DirectoryParent"));
            }

        /// <summary>
        /// A Helper method to execute an Update operation on the instance
        /// </summary>
        ///<param name="connection">The Repository Connection</param>
        ///<param name="instance">The Instance to be updated</param>
        ///<param name="writeModifiers">The write modifiers</param>
        ///<param name="extendedParameters">Extende Parameters</param>
        ///<param name="policy">The persisetence policy to be followed</param>
        ///<param name="operation">The Opeation to be executed</param>
        ///<param name="operationSequence">The operation Sequence</param>
        ///<param name="index">The index of the operation</param>        
        private void executeUpdateOperation (RepositoryConnection connection, IECInstance instance, WriteModifiers writeModifiers, IExtendedParameters extendedParameters,
                PersistenceServicePolicy policy, ECOperation operation, IList<ECOperation> operationSequence, int index)
            {
            // Update tries the file and folder paths first, then the parent relationships. A
            // relationship update moves the child into the target folder.
            if (!policy.Updateable.Supported)
                {
                if (!operation.IgnoreIfNotSupported)
                    {
                    throw ThrowingPolicy.Apply (new OperationNotSupportedException ("The instance does not support PersistenceServicePolicy.Updateable", operationSequence, index));
                    }
                return;
                }
            if ((writeModifiers & WriteModifiers.IncludeBackingFiles) > 0 && policy.FileBackable.Required && policy.FileBackable.Supported && isFileInstance (instance))
                {
                UpdateFile (instance, connection, extendedParameters);
                return;
                }
            if ((writeModifiers & WriteModifiers.IncludeBackingFolders) > 0 && policy.FolderBackable.Required && policy.FolderBackable.Supported && isFolderInstance (instance))
                {
                UpdateFolder (instance, connection, extendedParameters);
                return;
                }
            if (isFileParentInstance (instance))
                {
                moveFile (instance, extendedParameters);
                return;
                }
            if (isFolderParentInstance (instance))
                {
                moveFolder (instance, extendedParameters);
                return;
                }
            throw ThrowingPolicy.Apply (new ResourceRequiredException ("Should be either FileBackable/FolderBackable or a File/Folder Parent Relationship"));
            }

        /// <summary>
        /// A Helper method to execute an Delete operation on the instance
        /// </summary>
        ///<param name="connection">The Repository Connection</param>
        ///<param name="instance">The Instance to be updated</param>
        ///<param name="writeModifiers">The write modifiers</param>
        ///<param name="extendedParameters">Extende Parameters</param>
        ///<param name="policy">The persisetence policy to be followed</param>
        ///<param name="operation">The Opeation to be executed</param>
        ///<param name="operationSequence">The operation Sequence</param>
        ///<param name="index">The index of the operation</param>        
        private void executeDeleteOperation (RepositoryConnection connection, IECInstance instance, WriteModifiers writeModifiers, IExtendedParameters extendedParameters,
                PersistenceServicePolicy policy, ECOperation operation, IList<ECOperation> operationSequence, int index)
            {
            // When delete is not allowed and the operation is marked IgnoreIfNotSupported, nothing
            // is thrown. An instance that is neither file nor folder is skipped quietly as well.
            if (!policy.Deleteable.Supported)
                {
                if (!operation.IgnoreIfNotSupported)
                    {
                    throw ThrowingPolicy.Apply (new OperationNotSupportedException ("The instance (ID:" + instance.InstanceId + ") does not support PersistenceServicePolicy.Deletable.  Instance Class: " + instance.ClassDefinition.Name, operationSequence, index));
                    }
                }
            else
                if (policy.FileBackable.Required && policy.FileBackable.Supported && isFileInstance (instance))
                {
                DeleteFile (instance);
                }
            else
                    if (policy.FolderBackable.Required && policy.FolderBackable.Supported && isFolderInstance (instance))
                {
                DeleteFolder (instance);
                }
            }

        /// <summary>
        /// A Helper method to execute an InsertOrUpdate operation on the instance
        /// </summary>
        ///<param name="connection">The Repository Connection</param>
        ///<param name="instance">The Instance to be inserted or updated</param>
        ///<param name="writeModifiers">The write modifiers</param>
        ///<param name="extendedParameters">Extende Parameters</param>
        ///<param name="policy">The persisetence policy to be followed</param>
        ///<param name="operation">The Opeation to be executed</param>
        ///<param name="operationSequence">The operation Sequence</param>
        ///<param name="index">The index of the operation</param>        
        private void executeInsertOrUpdateOperation (RepositoryConnection connection, IECInstance instance, WriteModifiers writeModifiers, IExtendedParameters extendedParameters,
                PersistenceServicePolicy policy, ECOperation operation, IList<ECOperation> operationSequence, int index)
            {
            // Insert-or-update picks update whenever the instance id already names an existing
            // file, folder or drive on disk, otherwise insert. The choice rests on the disk, not
            // on the instance's state.
            if (Utility.IsFile (instance.InstanceId) || Utility.IsDirectory (instance.InstanceId) || Utility.IsDrive (instance.InstanceId))
                executeUpdateOperation (connection, instance, writeModifiers, extendedParameters, policy, operation, operationSequence, index);
            else
                executeInsertOperation (connection, instance, writeModifiers, extendedParameters, policy, operation, operationSequence, index);
            }

        /// <summary>
        /// A Helper method to execute an ExportBackingFile operation on the instance
        /// </summary>
        ///<param name="connection">The Repository Connection</param>
        ///<param name="instance">The Instance to be inserted or updated</param>
        ///<param name="writeModifiers">The write modifiers</param>
        ///<param name="extendedParameters">Extende Parameters</param>
        ///<param name="policy">The persisetence policy to be followed</param>
        ///<param name="operation">The Opeation to be executed</param>
        ///<param name="operationSequence">The operation Sequence</param>
        ///<param name="index">The index of the operation</param>        
        private void executeExportBackingFileOperation (RepositoryConnection connection, IECInstance instance, WriteModifiers writeModifiers, IExtendedParameters extendedParameters,
                PersistenceServicePolicy policy, ExportBackingFileOperation operation, IList<ECOperation> operationSequence, int index)
            {
            if (operation.ExportPath == null)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("operation.ExportPath"));
                }
            // The export folder must already exist; it is never created.
            if (!Directory.Exists (operation.ExportPath))
                {
                throw ThrowingPolicy.Apply (new DirectoryNotFoundException (operation.ExportPath));
                }
            if (!policy.FileBackable.Supported)
                {
                if (!operation.IgnoreIfNotSupported)
                    {
                    throw ThrowingPolicy.Apply (new Bentley.EC.Persistence.Operations.ResourceNotSupportedException ("The instance does not support PersistenceServicePolicy.FileBackable"));
                    }
                return;
                }
            else
                    if (!Utility.IsFile (instance.InstanceId))
                {
                throw ThrowingPolicy.Apply (new InstanceDoesNotExistException ("The instance does not exist in the repository\n" + instance.InstanceId));
                }
            // Export keeps the file name and overwrites any file of that name already in the
            // export folder.
            File.Copy (instance.InstanceId, Path.Combine (operation.ExportPath, Path.GetFileName (instance.InstanceId)), true);
            }

        /// <summary>
        /// A Helper method to execute an RefreshInstance operation on the instance
        /// </summary>
        ///<param name="connection">The Repository Connection</param>
        ///<param name="instance">The Instance to be inserted or updated</param>
        ///<param name="loadModifiers">The load modifiers</param>
        ///<param name="extendedParameters">Extende Parameters</param>
        ///<param name="policy">The persisetence policy to be followed</param>
        ///<param name="operation">The Opeation to be executed</param>
        ///<param name="operationSequence">The operation Sequence</param>
        ///<param name="index">The index of the operation</param>        
        private void executeRefreshInstanceOperation (RepositoryConnection connection, IECInstance instance, LoadModifiers loadModifiers, IExtendedParameters extendedParameters,
                PersistenceServicePolicy policy, ECOperation operation, IList<ECOperation> operationSequence, int index)
            {
            if (instance == null)
                {
                throw ThrowingPolicy.Apply (new InstanceDoesNotExistException ());
                }
            // Refresh rereads the disk into the same instance object. Because
            // InstanceFromFileSystemObj fills an existing instance, the caller's reference stays
            // valid. Its result is discarded, so a path that has vanished leaves the instance as
            // it was.
            String fileSystemType = Utility.GetFileSystemType (instance.InstanceId);
            InstanceFromFileSystemObj (connection, instance.InstanceId, fileSystemType, instance, Utility.GetMyCompSchema (connection), loadModifiers);
            // A refresh instance will simple refresh the instance in the InstanceContainer, with
            // whatever information it has.
            }

        /// <summary>
        /// A Helper method to execute an RetrieveBackingFile operation on the instance
        /// </summary>
        ///<param name="connection">The Repository Connection</param>
        ///<param name="instance">The Instance to be inserted or updated</param>
        ///<param name="writeModifiers">The write modifiers</param>
        ///<param name="extendedParameters">Extende Parameters</param>
        ///<param name="policy">The persisetence policy to be followed</param>
        ///<param name="operation">The Opeation to be executed</param>
        ///<param name="operationSequence">The operation Sequence</param>
        ///<param name="index">The index of the operation</param>        
        private void executeRetrieveBackingFileOperation (RepositoryConnection connection, IECInstance instance, WriteModifiers writeModifiers, IExtendedParameters extendedParameters,
                PersistenceServicePolicy policy, ECOperation operation, IList<ECOperation> operationSequence, int index)
            {
            // Retrieve does no copying here. It only confirms the backing file exists, since the
            // instance id is already a local path.
            if (!policy.FileBackable.Supported)
                {
                if (!operation.IgnoreIfNotSupported)
                    {
                    throw ThrowingPolicy.Apply (new Bentley.EC.Persistence.Operations.ResourceNotSupportedException ("The instance does not support PersistenceServicePolicy.FileBackable"));
                    }
                return;
                }
            else
                    if (!Utility.IsFile (instance.InstanceId))
                {
                throw ThrowingPolicy.Apply (new InstanceDoesNotExistException ("The instance does not exist in the repository\n" + instance.InstanceId));
                }
            }

        /// <summary>
        /// Moves the file in the relationship instance to the file system object directory specified
        /// by the file parent instance
        /// </summary>
        private void moveFile (IECInstance instance, IExtendedParameters extendedParameters)
            {
            IECRelationshipInstance relInstance = instance as IECRelationshipInstance;
            if (relInstance == null)
                {
                throw ThrowingPolicy.Apply (new ProgrammerException ("Unable to move file because the instance passed in is not an IECRelationshipInstance.",
                    new InvalidCastException ("parameter 'instance' could not be cast as an IECRelationshipInstance")));
                }
            IECInstance fileResource = relInstance.Source;
            IECInstance folderResource = relInstance.Target;

            string filePath = fileResource.InstanceId;
            string pathToMoveTo = folderResource.InstanceId;

            // Paths that are not absolute come from another repository and are resolved through
            // the source connection passed in the extended parameters.
            if (!Path.IsPathRooted (filePath))
                {
                filePath = tryToRootFilePath (fileResource, filePath, extendedParameters);
                }

            if (!Path.IsPathRooted (pathToMoveTo))
                {
                pathToMoveTo = tryToRootFolderPath (folderResource, pathToMoveTo, extendedParameters);
                }

            if (!File.Exists (filePath))
                {
                throw ThrowingPolicy.Apply (new FileNotFoundException ("The file " + filePath + " does not exist."));
                }
            if (!Directory.Exists (pathToMoveTo))
                {
                throw ThrowingPolicy.Apply (new DirectoryNotFoundException ("The directory " + pathToMoveTo + " does not exist."));
                }


            string destination = Path.Combine (pathToMoveTo, Path.GetFileName (filePath));
            // The paths are compared case-insensitively because the file system ignores case. A
            // file that already sits in the target folder is left alone; File.Move would fail on
            // the same path.
            if (filePath.Equals (destination, StringComparison.InvariantCultureIgnoreCase))
                return;

            try
                {
                File.Move (filePath, destination);
                }
            catch (UnauthorizedAccessException unauth)
                {
                throw ThrowingPolicy.Apply (new Bentley.EC.Persistence.Operations.InsufficientPrivilegesException (unauth.Message, unauth));
                }

            // The source instance takes the new path only after the move succeeds, so a failed
            // move leaves the id pointing at the old file.
            fileResource.InstanceId = destination;
            relInstance.Source = fileResource;
            }

        /// <summary>
        /// Moves the folder in the relationship instance to the file system object directory specified
        /// by the folder parent instance
        /// </summary>
        private void moveFolder (IECInstance instance, IExtendedParameters extendedParameters)
            {
            IECRelationshipInstance relInstance = instance as IECRelationshipInstance;
            if (relInstance == null)
                {
                throw ThrowingPolicy.Apply (new ProgrammerException ("Unable to move folder because the instance passed in is not an IECRelationshipInstance.",
                    new InvalidCastException ("parameter 'instance' could not be cast as an IECRelationshipInstance")));
                }
            IECInstance folderResource = relInstance.Source;
            IECInstance folderResourceParent = relInstance.Target;

            string folderPath = folderResource.InstanceId;
            string pathToMoveTo = folderResourceParent.InstanceId;

            if (!Path.IsPathRooted (folderPath))
                {
                folderPath = tryToRootFolderPath (folderResource, folderPath, extendedParameters);
                }

            if (!Path.IsPathRooted (pathToMoveTo))
                {
                pathToMoveTo = tryToRootFolderPath (folderResourceParent, pathToMoveTo, extendedParameters);
                }

            if (!Directory.Exists (folderPath))
                {
                throw ThrowingPolicy.Apply (new DirectoryNotFoundException ("The folder " + folderPath + " does not exist."));
                }
            if (!Directory.Exists (pathToMoveTo))
                {
                throw ThrowingPolicy.Apply (new DirectoryNotFoundException ("The directory " + pathToMoveTo + " does not exist."));
                }

            // The trailing separator is trimmed first; otherwise GetFileName of a path such as
            // "C:\a\b\" is empty and the folder would be moved onto its parent.
            string destination = Path.Combine (pathToMoveTo, Path.GetFileName (folderPath.TrimEnd (Path.DirectorySeparatorChar)));
            if (folderPath.Equals (destination, StringComparison.InvariantCultureIgnoreCase))
                return;

            try
                {
                Directory.Move (folderPath, destination);
                }
            catch (UnauthorizedAccessException unauth)
                {
                throw ThrowingPolicy.Apply (new Bentley.EC.Persistence.Operations.InsufficientPrivilegesException (unauth.Message, unauth));
                }

            folderResource.InstanceId = destination;
            relInstance.Source = folderResource;
            }

        private string tryToRootFilePath (IECInstance instance, string path, IExtendedParameters extendedParameters)
            {
            // Without a source connection a relative path cannot be resolved, so it is reported as
            // not found.
            if (!NamedValueAccessor<SourceRepositoryConnectionAccessor, RepositoryConnection>.IsContainedIn (extendedParameters))
                throw ThrowingPolicy.Apply (new FileNotFoundException ("The path specified is not absolute and SourceRepositoryConnectionAccessor does not contain the path\n" + path));

            RepositoryConnection connToSrcRepo = NamedValueAccessor<SourceRepositoryConnectionAccessor, RepositoryConnection>.GetFrom (extendedParameters);
            FileResourceManager resourceMgr = new FileResourceManager (connToSrcRepo);
            return resourceMgr.GetFileLocation (instance);
            }

        private string tryToRootFolderPath (IECInstance instance, string path, IExtendedParameters extendedParameters)
            {
            if (!NamedValueAccessor<SourceRepositoryConnectionAccessor, RepositoryConnection>.IsContainedIn (extendedParameters))
                throw ThrowingPolicy.Apply (new FileNotFoundException ("The path specified is not absolute and SourceRepositoryConnectionAccessor does not contain the path\n" + path));

            RepositoryConnection connToSrcRepo = NamedValueAccessor<SourceRepositoryConnectionAccessor, RepositoryConnection>.GetFrom (extendedParameters);
            FolderResourceManager resourceMgr = new FolderResourceManager (connToSrcRepo);
            return resourceMgr.GetFolderLocation (instance);
            }

        /// <summary>
        /// Insert the File in the FileResource into the FileSystem
        /// </summary>
        /// <param name="instance">The instance, whose associated File Is to be Inserted</param>
        /// <param name="extendedParameters">Any additional parameters</param>
        /// <returns>Void</returns>
        private void insertFile (IECInstance instance, IExtendedParameters extendedParameters)
            {
            FileBackedDescriptor fileResource = NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.GetFrom (instance.ExtendedData);
            if (fileResource == null)
                {
                throw ThrowingPolicy.Apply (new FileNotFoundException ("The FileBackedDescriptor is null"));
                }
            // The descriptor's path is the file to copy in, which may live in another repository.
            String filePath = fileResource.RelativePath;
            if (!Path.IsPathRooted (filePath))
                {
                filePath = tryToRootFilePath (instance, filePath, extendedParameters);
                }
            if (!Utility.IsFile (filePath))
                {
                throw ThrowingPolicy.Apply (new FileNotFoundException ("The path of the FileResource does not exist\n" + filePath));
                }
            IECRelationshipClass directoryParentRelationship = (IECRelationshipClass) s_schema.GetClass ("DocumentParent");
            IECClass directoryClass = s_schema.GetClass ("Directory");
            // Exactly one forward DocumentParent to a Directory is required: none means there is
            // no target folder, and two break the relationship's cardinality.
            IEnumerator enumerator = instance.GetRelationshipInstances ().GetRelatedInstances (directoryParentRelationship, RelatedInstanceDirection.Forward, directoryClass).GetEnumerator ();
            if (!enumerator.MoveNext ())
                {
                throw ThrowingPolicy.Apply (new DirectoryNotFoundException ("MyComputerPlugin requires the directory, to insert the file"));
                }
            IECInstance parentDir = (IECInstance) enumerator.Current;
            if (enumerator.MoveNext ())
                {
                throw ThrowingPolicy.Apply (new Bentley.ECObjects.ECObjectsException.RelationshipCardinalityViolationException (directoryParentRelationship, directoryParentRelationship.Target, RelationshipEndpoint.Source));
                }
            string directoryPath = parentDir.InstanceId;
            if (!Utility.IsDirectory (directoryPath))
                {
                throw ThrowingPolicy.Apply (new DirectoryNotFoundException ("The directory in which the File Resource being inserted does not exist \n" + directoryPath));
                }
            // Begin Default newFileName based on actual file name
            string newFileName = Path.GetFileName (filePath);
            //Overwrite default newFileName if the instance has a different name
            IECPropertyValue namePropValue = instance["Name"];
            // A non-null Name renames the file on the way in; otherwise the source file name is
            // kept.
            if (namePropValue != null && !namePropValue.IsNull)
                {
                newFileName = namePropValue.StringValue;
                }

            // Build the complete path (directory plus newFileName)
            string newFilePath = Path.Combine (directoryPath, newFileName);
            // The copy overwrites an existing file of the same name. The source is copied, not
            // moved, so the original stays where it was.
            if (newFilePath != filePath)
                File.Copy (filePath, newFilePath, true);
            // if there was any relative path or ProviderInformation set, we need to update it
            // after we have moved that file.
            fileResource.RelativePath = newFilePath;
            instance.InstanceId = newFilePath;
            instance.SetAsString ("Name", newFileName);
            }

        /// <summary>
        /// Insert the Folder in the FolderResource into the FileSystem
        /// </summary>
        /// <param name="instance">The instance, whose associated Folder Is to be Inserted</param>
        /// <param name="extendedParameters">Any extended Parameters</param>
        /// <returns>Void</returns>
        private void insertFolder (IECInstance instance, IExtendedParameters extendedParameters)
            {
            FolderBackedDescriptor folderResource = NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.GetFrom (instance.ExtendedData);
            if (folderResource == null)
                {
                throw ThrowingPolicy.Apply (new DirectoryNotFoundException ("The FolderBackedDescriptor is null"));
                }
            IECRelationshipClass directoryParentRelationship = (IECRelationshipClass) s_schema.GetClass ("DirectoryParent");
            IEnumerator enumerator = instance.GetRelationshipInstances ().GetRelatedInstances (directoryParentRelationship, RelatedInstanceDirection.Forward, instance.ClassDefinition).GetEnumerator ();
            if (!enumerator.MoveNext ())
                {
                throw ThrowingPolicy.Apply (new DirectoryNotFoundException ("MyComputerPlugin requires the directory, to insert the file"));
                }
            IECInstance parentDir = (IECInstance) enumerator.Current;
            if (enumerator.MoveNext ())
                {
                throw ThrowingPolicy.Apply (new Bentley.ECObjects.ECObjectsException.RelationshipCardinalityViolationException (directoryParentRelationship, directoryParentRelationship.Target, RelationshipEndpoint.Source));
                }
            string directoryPath = parentDir.InstanceId;
            if (!Path.IsPathRooted (directoryPath))
                {
                directoryPath = tryToRootFolderPath (instance, directoryPath, extendedParameters);
                }

            if (!Utility.IsDirectory (directoryPath))
                {
                throw ThrowingPolicy.Apply (new DirectoryNotFoundException ("The directory in which the Folder Resource being inserted does not exist \n" + directoryPath));
                }
            String folderPath = folderResource.RelativePath;
            // Begin Default newFolderName based on actual Folder name
            string newFolderName = folderPath.Substring (folderPath.LastIndexOf (Path.DirectorySeparatorChar)).Trim (Path.DirectorySeparatorChar);
            //Overwrite default newFolderName if the instance has a different name
            IECPropertyValue namePropValue = instance["Name"];
            if (namePropValue != null && !namePropValue.IsNull)
                {
                newFolderName = namePropValue.StringValue;
                }

            // Build the complete path (directory plus newFolderName)
            string newFilePath = Path.Combine (directoryPath, newFolderName);

            // An existing target folder is reused without error, so inserting a folder that
            // already exists leaves its contents as they are.
            if (!Utility.IsDirectory (newFilePath))
                {
                try
                    {
                    Directory.CreateDirectory (newFilePath);
                    }
                catch (UnauthorizedAccessException unauth)
                    {
                    throw ThrowingPolicy.Apply (new Bentley.EC.Persistence.Operations.InsufficientPrivilegesException (unauth.Message, unauth));
                    }
                }
            // if there was any relative path or ProviderInformation set, we need to update it
            // after we have created that folder.
            folderResource.RelativePath = newFilePath;
            instance.InstanceId = newFilePath;
            instance.SetAsString ("Name", newFolderName);
            }

        /// <summary>
        /// Updates the File in the FileResource in the FileSystem
        /// </summary>
        /// <param name="instance">The instance, whose associated File Is to be Inserted</param>
        /// <param name="connection">The RepositoryConnection to the repository. (Required)</param>
        /// <param name="extendedParameters">Any extended Parameters</param>
        private void UpdateFile (IECInstance instance, RepositoryConnection connection, IExtendedParameters extendedParameters)
            {
            // The very basic logic is to look for a parent file/directory and move or copy the instance's file to the new
            // location with its new name
            if (!Utility.IsFile (instance.InstanceId))
                {
                throw ThrowingPolicy.Apply (new InstanceDoesNotExistException ("The instance does not exist in the repository\n" + instance.InstanceId));
                }
            FileBackedDescriptor fileResource = null;
            NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.TryGetFrom (instance.ExtendedData, out fileResource);
            String directoryPath = Path.GetDirectoryName (instance.InstanceId);
            IECRelationshipClass directoryParentRelationship = (IECRelationshipClass) s_schema.GetClass ("DocumentParent");
            IECClass directoryClass = s_schema.GetClass ("Directory");
            IEnumerator enumerator = instance.GetRelationshipInstances ().GetRelatedInstances (directoryParentRelationship, RelatedInstanceDirection.Forward, directoryClass).GetEnumerator ();
            // With no parent relationship and no descriptor, there is nothing to move or rename,
            // so update does nothing. A descriptor with no parent relationship goes on, and keeps
            // the file's current folder.
            bool hasParent = enumerator.MoveNext ();
            if (!hasParent && fileResource == null)
                {
                return;
                }
            if (hasParent)
                {
                IECInstance parentDir = (IECInstance) enumerator.Current;
                directoryPath = parentDir.InstanceId;
                }
            if (hasParent && enumerator.MoveNext ())
                {
                throw ThrowingPolicy.Apply (new Bentley.ECObjects.ECObjectsException.RelationshipCardinalityViolationException (directoryParentRelationship, directoryParentRelationship.Target, RelationshipEndpoint.Source));
                }
            if (!Utility.IsDirectory (directoryPath))
                {
                throw ThrowingPolicy.Apply (new DirectoryNotFoundException ("The directory in which the Folder Resource being inserted does not exist \n" + directoryPath));
                }
            string filePath;
            if (fileResource != null)
                {
                filePath = fileResource.RelativePath;
                // A relative descriptor path is tried through this connection first, and only then
                // through the source connection in the extended parameters.
                if (!Path.IsPathRooted (filePath))
                    {
                    FileResourceManager resourceMgr = new FileResourceManager (connection);
                    filePath = resourceMgr.GetFileLocation (instance);
                    if (!Utility.IsFile (filePath))
                        {
                        filePath = tryToRootFilePath (instance, filePath, extendedParameters);
                        }
                    }
                }
            else
                {
                filePath = instance.InstanceId;
                }
            if (!Utility.IsFile (filePath))
                {
                throw ThrowingPolicy.Apply (new FileNotFoundException ("The path of the FileResource does not exist\n" + filePath));
                }

            // Begin Default newFileName based on actual file name
            string newFileName = Path.GetFileName (filePath);
            //Overwrite default newFileName if the instance has a different name
            IECPropertyValue namePropValue = instance["Name"];
            if (namePropValue != null && !namePropValue.IsNull)
                {
                newFileName = namePropValue.StringValue;
                }

            // Build the complete path (directory plus newFileName)
            string newFilePath = Path.Combine (directoryPath, newFileName);
            // When the file being updated is the instance's own file, it is moved, which renames
            // it or puts it in another folder. When the descriptor names a different file, that
            // file is copied over to the new path and replaces nothing, because Copy is called
            // without overwrite.
            if (filePath == instance.InstanceId && newFilePath != filePath)
                {
                try
                    {
                    File.Move (filePath, newFilePath);
                    }
                catch (UnauthorizedAccessException unauth)
                    {
                    throw ThrowingPolicy.Apply (new Bentley.EC.Persistence.Operations.InsufficientPrivilegesException (unauth.Message, unauth));
                    }
                }
            else
                if (filePath != instance.InstanceId && newFilePath != filePath)
                {
                try
                    {
                    File.Copy (filePath, newFilePath);
                    }
                catch (UnauthorizedAccessException unauth)
                    {
                    throw ThrowingPolicy.Apply (new Bentley.EC.Persistence.Operations.InsufficientPrivilegesException (unauth.Message, unauth));
                    }
                }

            instance.InstanceId = newFilePath;
            instance.SetAsString ("Name", newFileName);
            if (fileResource != null)
                {
                fileResource.RelativePath = newFilePath;
                // The resource's last update time is refreshed from the file.
                fileResource.LastUpdateTime = File.GetLastWriteTime (newFilePath);
                }
            }

        /// <summary>
        /// Update the Folder represented by the FolderResource in the FileSystem
        /// </summary>
        /// <param name="instance">The instance, whose associated Folder Is to be Updated</param>
        /// <param name="connection">The RepositoryConnection to the repository. (Required)</param>
        /// <param name="extendedParameters">Any extended Parameters</param>
        private void UpdateFolder (IECInstance instance, RepositoryConnection connection, IExtendedParameters extendedParameters)
            {
            if (!Utility.IsDirectory (instance.InstanceId))
                {
                throw ThrowingPolicy.Apply (new InstanceDoesNotExistException ("The instance does not exist in the repository\n" + instance.InstanceId));
                }
            // The very basic logic is to look for a parent file/directory and move the instance's folder to the new
            // location with its new name
            FolderBackedDescriptor folderResource = null;
            NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.TryGetFrom (instance.ExtendedData, out folderResource);
            String directoryPath = Path.GetDirectoryName (instance.InstanceId);
            IECRelationshipClass directoryParentRelationship = (IECRelationshipClass) s_schema.GetClass ("DirectoryParent");
            IEnumerator enumerator = instance.GetRelationshipInstances ().GetRelatedInstances (directoryParentRelationship,
                RelatedInstanceDirection.Forward, instance.ClassDefinition).GetEnumerator ();
            bool hasParent = enumerator.MoveNext ();
            if (!hasParent && folderResource == null)
                {
                return;
                }
            if (hasParent)
                {
                IECInstance parentDir = (IECInstance) enumerator.Current;
                directoryPath = parentDir.InstanceId;
                }
            // Unlike UpdateFile, a relative parent path is resolved through the source connection
            // before the folder is checked.
            if (!Path.IsPathRooted (directoryPath))
                {
                directoryPath = tryToRootFolderPath (instance, directoryPath, extendedParameters);
                }
            if (hasParent && enumerator.MoveNext ())
                {
                throw ThrowingPolicy.Apply (new Bentley.ECObjects.ECObjectsException.RelationshipCardinalityViolationException (directoryParentRelationship, directoryParentRelationship.Target, RelationshipEndpoint.Source));
                }
            if (!Utility.IsDirectory (directoryPath))
                {
                throw ThrowingPolicy.Apply (new DirectoryNotFoundException ("The directory in which the Folder Resource being inserted does not exist \n" + directoryPath));
                }
            string folderPath;
            if (folderResource != null)
                {
                folderPath = folderResource.RelativePath;
                }
            else
                {
                folderPath = instance.InstanceId;
                }
            // Begin Default folderName based on actual Folder name
            string newFolderName = folderPath.Substring (folderPath.LastIndexOf (Path.DirectorySeparatorChar)).Trim (Path.DirectorySeparatorChar);
            //Overwrite default newFolderName if the instance has a different Name
            IECPropertyValue namePropValue = instance["Name"];
            if (namePropValue != null && !namePropValue.IsNull)
                {
                newFolderName = namePropValue.StringValue;
                }
            // Build the complete path (directory plus newFolderName)
            string newFilePath = Path.Combine (directoryPath, newFolderName);
            // The comparison is case-sensitive, so a change of letter case alone still calls
            // Directory.Move.
            if (newFilePath != instance.InstanceId)
                {
                try
                    {
                    Directory.Move (instance.InstanceId, newFilePath);
                    }
                catch (UnauthorizedAccessException unauth)
                    {
                    throw ThrowingPolicy.Apply (new Bentley.EC.Persistence.Operations.InsufficientPrivilegesException (unauth.Message, unauth));
                    }
                }
            // if there was any relative path or ProviderInformation set, we need to update it
            // after we have moved that folder.
            instance.InstanceId = newFilePath;
            instance.SetAsString ("Name", newFolderName);
            if (folderResource != null)
                {
                folderResource.RelativePath = newFilePath;
                }
            }

        /// <summary>
        /// Deletes a file with the instanceid in the connection into the fileSystem
        /// </summary>
        /// <param name="instance">The instance, whose associated File Is to be Deleted</param>        
        private void DeleteFile (IECInstance instance)
            {
            if (!Utility.IsFile (instance.InstanceId))
                {
                throw ThrowingPolicy.Apply (new InstanceDoesNotExistException ("The instance does not exist in the repository\n" + instance.InstanceId));
                }
            try
                {
                File.Delete (instance.InstanceId);
                }
            catch (UnauthorizedAccessException unauth)
                {
                throw new Bentley.EC.Persistence.Operations.InsufficientPrivilegesException (unauth.Message, unauth);
                }
            }

        /// <summary>
        /// Deletes a folder with the instanceid in the connection into the fileSystem
        /// </summary>
        /// <param name="instance">The instance, whose associated Folder Is to be Deleted</param>        
        private void DeleteFolder (IECInstance instance)
            {
            if (!Utility.IsDirectory (instance.InstanceId))
                {
                throw ThrowingPolicy.Apply (new InstanceDoesNotExistException ("The instance does not exist in the repository\n" + instance.InstanceId));
                }
            try
                {
                // The folder is deleted recursively, taking every file and subfolder under it.
                Directory.Delete (instance.InstanceId, true);
                }
            catch (UnauthorizedAccessException unauth)
                {
                throw new Bentley.EC.Persistence.Operations.InsufficientPrivilegesException (unauth.Message, unauth);
                }
            }

        /// <summary>
        /// Executes the specified operation sequence on the instance.  The instance policy is queried
        /// to determine which repository operations are allowed, then the operation sequence is executed.
        /// </summary>
        private void ExecuteOperationSequenceOnInstance (RepositoryConnection connection,
                IECInstance instance,
                String comments,
                IList<ECOperation> operationSequence,
                LoadModifiers loadModifiers,
                WriteModifiers writeModifiers,
                BatchExecutionController<IECInstance> batchExecutionController,
                IExtendedParameters extendedParameters)
            {
            // Policy is queried once per instance before any operation runs. An operation that
            // changes the instance, such as a rename, still uses the policy read beforehand.
            string[] policyAssertions = new string[] { PersistenceServicePolicy.PolicyAssertionNames.Insertable, 
                                                        PersistenceServicePolicy.PolicyAssertionNames.FileBackable, 
                                                        PersistenceServicePolicy.PolicyAssertionNames.FolderBackable, 
                                                        PersistenceServicePolicy.PolicyAssertionNames.Deleteable,
                                                        PersistenceServicePolicy.PolicyAssertionNames.Updateable};
            PersistenceServicePolicy policy = PersistenceServiceFactory.GetService ().GetInstancePolicy (connection, instance, null, policyAssertions);

            // The operations are executed serially; the first error ends the sequence.
            ExecutionError storedExecError = null;
            // The operations run in order. The first failure is reported through the controller
            // and stops this instance's sequence, while the batch goes on with the next instance.
            for (int i = 0; i < operationSequence.Count; i++)
                {
                try
                    {
                    // Get the operation
                    ECOperation operation = operationSequence[i];

                    if (operation is InsertOperation)
                        {
                        executeInsertOperation (connection, instance, writeModifiers, extendedParameters, policy, operation, operationSequence, i);
                        }
                    else
                        if (operation is UpdateOperation)
                        {
                        executeUpdateOperation (connection, instance, writeModifiers, extendedParameters, policy, operation, operationSequence, i);
                        }
                    else
                            if (operation is DeleteOperation)
                        {
                        executeDeleteOperation (connection, instance, writeModifiers, extendedParameters, policy, operation, operationSequence, i);
                        }
                    else
                                if (operation is InsertOrUpdateOperation)
                        {
                        executeInsertOrUpdateOperation (connection, instance, writeModifiers, extendedParameters, policy, operation, operationSequence, i);
                        }
                    else
                                    if (operation is RetrieveBackingFileOperation)
                        {
                        executeRetrieveBackingFileOperation (connection, instance, writeModifiers, extendedParameters, policy, operation, operationSequence, i);
                        }
                    else
                                        if (operation is ExportBackingFileOperation)
                        {
                        executeExportBackingFileOperation (connection, instance, writeModifiers, extendedParameters, policy, (ExportBackingFileOperation) operation, operationSequence, i);
                        }
                    else
                                            if (operation is RefreshInstanceOperation)
                        {
                        executeRefreshInstanceOperation (connection, instance, loadModifiers, extendedParameters, policy, operation, operationSequence, i);
                        }
                    else
                        {
                        // Operations outside the domain of the ECPersistence module are not handled
                        if (!operation.IgnoreIfNotSupported)
                            {
                            storedExecError = new ExecutionError (i, new OperationNotSupportedException ("The following operation is not supported: " + operation.GetType ().Name, operationSequence, i));
                            }
                        }
                    }
                catch (BatchExecutionTerminatedException)
                    {
                    // Bubble BatchExecutionTerminatedException Up
                    throw;
                    }
                catch (Exception ex)
                    {
                    storedExecError = new ExecutionError (i, ex);
                    }

                if (storedExecError != null)
                    {
                    batchExecutionController.RaiseExecutionResultAvailable (
                        new ExecutionResult<IECInstance> (operationSequence, instance, storedExecError, "Bentley.MyComputerECPlugin"));
                    return;
                    }
                }

            // Success is reported only when the controller asks for success results; failures are
            // always reported.
            if (batchExecutionController.RaiseOnSuccessResult)
                {
                batchExecutionController.RaiseExecutionResultAvailable (new ExecutionResult<IECInstance> (operationSequence, instance, "Bentley.MyComputerECPlugin"));
                }
            }
        }
    }
