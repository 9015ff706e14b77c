using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;

using Bentley.Collections;
using Bentley.DesignSync.DgnAPIHelper;
using Bentley.DesignSync.Interfaces;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnECPlugin;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.DesignSync.Support;
using Bentley.Exceptions;
using DgnRepositoryConnection = Bentley.DgnECPlugin.DgnRepositoryConnection;
using DgnRepositoryConnectionAccessor = Bentley.DgnECPlugin.DgnRepositoryConnectionAccessor;
using DgnECInstance = Bentley.DgnPlatformNET.DgnEC.DgnECInstance;
using Utility = Bentley.DesignSync.Support.Utility;

namespace Bentley.DesignSync
{
    internal class DGNDesignSyncConnection : DesignSyncConnection, IDisposable
    {
        #region Fields

        /// <summary>
        /// Extended-data key that AddElementToExtendedData falls back to when the instance is not a
        /// DgnECDInstance.
        /// </summary>
        internal const string KEY_ELEMENT = "KEY_ELEMENT";
        private DgnRepositoryConnection m_consensusDgnRepositoryConnection; // This connection wraps a DgnFile that is used for the true XA Data.
        private Bentley.ECSystem.Repository.RepositoryConnection m_ecConsensusRepositoryConnection;
        private IHostAppDesignSyncConnection m_hostManager;

        /// <summary>
        /// Set per UpdateRepository call and read by getElement during that call's commits.
        /// </summary>
        private CopyContext cc;

        #endregion Fields

        #region Constructors



        /// <summary>
        /// Constructs a new instance of a not-yet-initialized DGN DesignSyncConnection.
        ///
        /// This function is called by DesignSyncConnectionServiceFactory.
        /// </summary>
        internal DGNDesignSyncConnection(
        IHostAppDesignSyncConnection hostManager,
        RepositoryConnection connection)
            : base(hostManager, connection)
        {
            Logger.info("In DGNDesignSyncConnection constructor...");
            m_hostManager = hostManager;
            m_ecConsensusRepositoryConnection = connection;

            // setup the XA repository connection
            if (!NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom(connection.ExtendedData,
                out m_consensusDgnRepositoryConnection))
            {
                var msg = "Unable to get consensus dgn DgnRepositoryConnection object";
                Logger.error(msg);
                throw ThrowingPolicy.Apply(new InvalidOperationException(msg));
            }

            DgnECManager.Manager.DiscoverSchemas(m_consensusDgnRepositoryConnection.DgnModel, true, false);

            // From here on the plugin asks this class for the element behind each written
            // instance, and it notifies this class around deletes.
            GetElementForInstance elementForInstanceDelgate = new GetElementForInstance(getElement);
            DgnECPluginHelper.SetElementForInstanceDelegate(connection, elementForInstanceDelgate);

            PostDeleteOperationEvent postDeleteOperationEventDelegate = new PostDeleteOperationEvent(DeletePostEventHandler);
            PreDeleteOperationEvent preDeleteOperationEventDelegate = new PreDeleteOperationEvent(DeletePreEventHandler);

            DgnECPluginHelper.SetPostDeleteOperationEvent(connection, postDeleteOperationEventDelegate);
            DgnECPluginHelper.SetPreDeleteOperationEvent(connection, preDeleteOperationEventDelegate);
        }

        /// <summary>
        /// Initializes a consensus DGN file and XA data repository that has not yet been initialized.
        /// </summary>
        /// <param name="commitMessage">
        /// Commit message; default value is null.
        /// </param>
        public override void Initialize(string commitMessage)
        {
            Logger.info("In DGNDesignSyncConnection Initialize...");

            // Initialize does nothing once any revision exists, because
            // GetAllTransactionLogInstances yields one entry per design-history revision. Calling
            // it again is harmless, even on a read-only file that is already initialized.
            if (GetAllTransactionLogInstances().Count >= 1)
                return;

            if (IsReadOnly)
            {
                var msg = "DGN file is ReadOnly!";
                Logger.error(msg);
                throw ThrowingPolicy.Apply(new ReadOnlyException(msg));
            }

            // Initialize User Name
            var userName = HostManager.GetUserName();

            // The ImportDesignSyncSchema override also creates design history when the file lacks
            // it and the policy supports a transaction log.
            ImportDesignSyncSchema();

            // Initialize and Commit Something Trivial into Design History
            if (!DesignHistoryHelper.InitializeDesignHistory(m_consensusDgnRepositoryConnection.DgnFile, userName, commitMessage))
                throw ThrowingPolicy.Apply(new InvalidOperationException("Unable to initialize Dgn design history"));

            // Commit version in History
            m_consensusDgnRepositoryConnection.DgnFile.ProcessChanges(DgnSaveReason.CommitVersion);
        }

        ~DGNDesignSyncConnection()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// On the finalizer path (disposing false) no managed object is touched.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // We need to dispose this copycontext here because we are using
                // an event in DGNECPlugin to cause the copy contexts to be created
                // and refreshed on each update.  There is no way to dispose these
                // copy contexts without delacring one just for this purpose.
                if (null != cc)
                    cc.Dispose();
            }
        }

        private void DeletePreEventHandler(IECInstance deleteInstance)
        { }

        /// <summary>
        /// After an instance is deleted, this removes its graphics from the consensus model.
        /// Schedule instances resolve no element directly, so the element is found through
        /// KEY_TARGET_ELEMENT instead. Only top-level elements are deleted.
        /// </summary>
        private void DeletePostEventHandler(IECInstance deletedInstance)
        {
            Element element = GetTargetGraphicsElement(deletedInstance);

            // check if this is a schedule instance
            // we need the get the element using KEY_TARGET_ELEMENT
            if ((null == element) && (((IExtendable)deletedInstance).ExtendedData.ContainsKey("KEY_TARGET_ELEMENT")))
            {
                Element targetElement = ((IExtendable)deletedInstance).ExtendedData["KEY_TARGET_ELEMENT"] as Element;
                element = GetTargetGraphicsElement(targetElement);
            }

            if (null == element)
                return;

            if (null == element.ParentElement)
            {
                element.DeleteFromModel();
            }
        }

        /// <summary>
        /// Maps a DgnECInstance or DgnECDInstance to its consensus element. If an instance matched
        /// both casts, the DgnECDInstance result would win. Any other instance type gives null.
        /// </summary>
        private Element GetTargetGraphicsElement(IECInstance ecInstance)
        {
            Element targetElement = null;
            DgnECInstance dgnInstance = ecInstance as DgnECInstance;
            if (null != dgnInstance)
            {
                targetElement = GetTargetGraphicsElement(dgnInstance.GetElement());
            }

            DgnECDInstance dgnDInstance = ecInstance as DgnECDInstance;
            if (null != dgnDInstance)
            {
                targetElement = GetTargetGraphicsElement(dgnDInstance.Element);
            }

            return targetElement;
        }

        /// <summary>
        /// An element already in the consensus model is returned as is. Otherwise the lookup reuses
        /// the source ElementId, so this relies on ids being the same in both files.
        /// </summary>
        private Element GetTargetGraphicsElement(Element sourceElement)
        {
            if (null == sourceElement)
                return null;

            if (sourceElement.DgnModel == m_consensusDgnRepositoryConnection.DgnModel)
                return sourceElement;

            Element target = m_consensusDgnRepositoryConnection.DgnModel.FindElementById(sourceElement.ElementId);

            // If we don't find the element assume it is a foreign file element.  If so we will return null.
            return target;
        }

        /// <summary>
        /// Registered as the plugin's element-for-instance delegate in the constructor. On insert
        /// it copies a top-level graphic element into the consensus model through cc. On update it
        /// replaces the target element and returns null. On delete it removes top-level elements
        /// and returns null. Child elements and non-graphics are never copied, replaced or deleted
        /// here.
        /// </summary>
        private Element getElement(IECInstance instance, ECOperation instanceOperation)
        {
            DgnECDInstance ecdInstance = instance as DgnECDInstance;
            // Handle Insert/Update of Schedules.  DesignSyncPlugin will have wrapped them in a DgnECDInstance
            // and added KEY_SOURCE_ELEMENT to the ExtendedData.  This will copy the source element and replace
            // the targetElement.
            if (instanceOperation is InsertOperation)
            {
                if (ecdInstance != null)
                {
                    Element elem = ecdInstance.Element;
                    if (!elem.IsGraphics)
                        return null;
                    if (null != elem.ParentElement)
                        return null;

                    List<string> list = new List<string>(1);
                    list.Add(instance.ClassDefinition.Schema.FullName);

                    // The copy is told to skip EC XA instances from the instance's own schema, so
                    // the copied element carries none from that schema.
                    DgnECManager.SetCopyContextToSkipECXAInstancesFromSchemas(cc, list);

                    // cc is assigned only in UpdateRepository, so this path depends on the insert
                    // running inside that call.
                    Element copy = cc.DoCopy(elem);
                    return copy;
                }
                else if (((IExtendable)instance).ExtendedData.ContainsKey("KEY_SOURCE_ELEMENT"))
                {
                    // Process when user added schedule with Design Sync plugin.
                    Element sourceElement = ((IExtendable)instance).ExtendedData["KEY_SOURCE_ELEMENT"] as Element;
                    if (!sourceElement.IsGraphics)
                        return null;
                    if (null != sourceElement.ParentElement)
                        return null;

                    List<string> list = new List<string>(1);
                    list.Add(instance.ClassDefinition.Schema.FullName);

                    DgnECManager.SetCopyContextToSkipECXAInstancesFromSchemas(cc, list);

                    Element copy = cc.DoCopy(sourceElement);
                    return copy;
                }
                return null;
            }

            if (instanceOperation is UpdateOperation)
            {
                if (((IExtendable)instance).ExtendedData.ContainsKey("KEY_SOURCE_ELEMENT"))
                {
                    Element sourceElement = ((IExtendable)instance).ExtendedData["KEY_SOURCE_ELEMENT"] as Element;
                    if (null == sourceElement)
                        return null;
                    if (!sourceElement.IsGraphics)
                        return null;
                    if (null != sourceElement.ParentElement)
                        return null;

                    // Both KEY_SOURCE_ELEMENT and KEY_TARGET_ELEMENT must be present and resolve
                    // in the consensus model; otherwise nothing is replaced.
                    Element targetElement = null;
                    if (((IExtendable)instance).ExtendedData.ContainsKey("KEY_TARGET_ELEMENT"))
                    {
                        targetElement = ((IExtendable)instance).ExtendedData["KEY_TARGET_ELEMENT"] as Element;
                        targetElement = GetTargetGraphicsElement(targetElement);
                        if (null == targetElement)
                            return null;
                    }

                    if (null == targetElement)
                        return null;

                    // The target is changed in place, so null is returned even after a successful
                    // replace.
                    ElementHelper.ReplaceElement(sourceElement, targetElement, instance.ClassDefinition.Schema.FullName);
                }
                return null;
            }

            if (instanceOperation is DeleteOperation)
            {
                DgnECInstance dgnEcInstance = instance as DgnECInstance;
                if (null != dgnEcInstance)
                {
                    Element element = dgnEcInstance.GetElement();
                    if (null == element.ParentElement)
                    {
                        element.DeleteFromModel();
                    }
                }
                if (null != ecdInstance)
                {
                    Element element = ecdInstance.Element;
                    if (null == element.ParentElement)
                    {
                        element.DeleteFromModel();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the policy that determines policies for features implemented
        /// in DesignSyncConnection and that are supported by the DGN plug-in.
        /// </summary>
        /// <returns></returns>
        public override DesignSyncPolicy GetPolicy()
        {
            DesignSyncPolicy policy = new DesignSyncPolicy(ECPolicyEnforcement.OptInOnly);

            policy.SupportsTransactionLog = new PolicyAssertion(true);
            policy.SupportsAlwaysRejectedOption = new PolicyAssertion(true);

            policy.SupportsRevisionDifferencing = new PolicyAssertion(true);
            policy.SupportsViewRevisionData = new PolicyAssertion(true);
            policy.SupportsRevisionUpdate = new PolicyAssertion(true);
            policy.SupportsRevisionRecover = new PolicyAssertion(true); // revert to revision number
            policy.SupportsRevisionMerge = new PolicyAssertion(true);

            // Every assertion must be set above this call, since the policy is sealed here.
            policy.SetReadOnly();

            return policy;
        }

        /// <summary>
        /// Returns the ChangeSetPreprocessor that should be used with UpdateRepository in this DesignSyncConnection type.
        /// </summary>
        /// <returns>changeSetPreprocessorCallback</returns>
        /// <remarks>The several implementations of GetChangeSetPreprocessorCallback() were introduced
        /// to support differing requirements between spatial datasources such as iModel, iModelHub, and DGN LineStyles and
        /// Text Style Spatial data sources.  We chose to go futher and place all the create logic in the
        /// UpdateRepository() methods depending on the framework when design history data sources are involved.</remarks>
        public override object GetChangeSetPreprocessorCallback()
        {
            ChangeSetPreprocessor preprocessorCallback = new ChangeSetPreprocessor(CopyDGNGraphics);
            return preprocessorCallback;
        }

        /// <summary>
        /// Change-set preprocessor. It stashes the source and target elements on the change-set
        /// instance under KEY_SOURCE_ELEMENT and KEY_TARGET_ELEMENT, which getElement and
        /// DeletePostEventHandler read back later. A null source or target simply adds nothing for
        /// that key.
        /// </summary>
        internal void CopyDGNGraphics(IECInstance cgInstance, IECInstance sourceInstance, IECInstance targetInstance)
        {
            AddElementToExtendedData(sourceInstance, cgInstance, "KEY_SOURCE_ELEMENT");
            AddElementToExtendedData(targetInstance, cgInstance, "KEY_TARGET_ELEMENT");
        }

        /// <summary>
        /// The element comes from a DgnECDInstance or, failing that, from the KEY_ELEMENT
        /// extended-data entry. If neither yields an Element, toInstance is left unchanged.
        /// </summary>
        static private void AddElementToExtendedData(IECInstance fromInstance, IECInstance toInstance, String key)
        {
            if (null == fromInstance)
                return;

            Element element = null;
            DgnECDInstance dgnECDInstance = fromInstance as DgnECDInstance;
            if (dgnECDInstance != null)
            {
                element = dgnECDInstance.Element;
            }
            else if (fromInstance.ExtendedData.ContainsKey(KEY_ELEMENT))
            {
                element = fromInstance.ExtendedData[KEY_ELEMENT] as Element;
            }

            if (null != element)
            {
                toInstance.ExtendedDataValueSetter.Add(key, element);
            }
        }

        /// <summary>
        /// A missing consensus connection counts as read-only, so every write method throws
        /// ReadOnlyException rather than dereferencing null.
        /// </summary>
        private bool IsReadOnly
        {
            get
            {
                if (null == m_consensusDgnRepositoryConnection)
                    return true;

                return m_consensusDgnRepositoryConnection.DgnModel.GetDgnModel().IsReadOnly;
            }
        }

        /// <summary>
        /// Updates the repository. The specified ChangeSet is stored by the repository as a new atomic unit.  All
        /// changes are made in a transaction so that the changes either succeed as an atomic unit, or they fail.
        /// </summary>
        /// <param name="changeSet">
        /// Data change set to store.
        /// </param>
        /// <param name="commitMessage">
        /// Commit message.
        /// </param>
        /// <param name="writeModifiers">
        /// Controls how the method applies the data changes. The default value is Normal.
        /// </param>
        /// <param name="preCommitSequence">
        /// Can be used to supply a sequence of ECOperation objects that will be executed before any data changes in the supplied
        /// data change module. The default value is null.
        /// </param>
        /// <param name="postCommitSequence">
        /// Can be used to supply a sequence of ECOperation objects that will be executed after the supplied data change module. The
        /// default value is null.
        /// </param>
        /// <param name="batchExecutionController">
        /// Can be used to supply a BatchExecutionController object that will be used to detect cancellation and to
        /// set BatchExecutionMessage as the object being operated on changes. Default value is null.
        /// </param>
        /// <param name="extendedParameters">
        /// Reserved for future use.
        /// </param>
        /// <param name="transformHandler">
        /// If supplied, this object will be called to transform changes
        /// from one schema version to another schema version. Default value is null.
        /// </param>
        public override void UpdateRepository(ChangeSet changeSet, string commitMessage,
        WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence,
        BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters,
        ITransformHandler transformHandler, bool isMajorRevision)
        {
            Logger.info("In DGNDesignSyncConnection UpdateRepository...");

            if (IsReadOnly)
            {
                var msg = "DGN file is ReadOnly!";
                Logger.error(msg);
                throw ThrowingPolicy.Apply(new ReadOnlyException(msg));
            }

            ChangeSet transformedChangeSet = changeSet;

            // Assigning cc here, before any commit, matters because getElement reads it while
            // CommitChangeSet runs. Each UpdateRepository call gets a fresh CopyContext tied to
            // the consensus model, and the using block disposes it when the call ends.
            using (var copyContextHolder = cc = new CopyContext(m_consensusDgnRepositoryConnection.DgnModel))
            {
                try
                {
                    if (transformHandler != null)
                    {
                        transformedChangeSet = TransformChangeSet(changeSet, transformHandler);
                    }

                    // Execute the graphics inserts/updates/deletes first.
                    CommitChangeSet(transformedChangeSet, commitMessage, writeModifiers, preCommitSequence, postCommitSequence, batchExecutionController, extendedParameters);

                    // Now that we have executed the graphics changes execute any extendedData updates via ECDUpdate instances
                    using (ChangeSet setExtendedDataChangeSet = ProcessExtendedDataUpdateDirectives(transformedChangeSet))
                    {
                        if ((null != setExtendedDataChangeSet) && (setExtendedDataChangeSet.HasChanges))
                        {
                            CommitChangeSet(setExtendedDataChangeSet, commitMessage, writeModifiers, preCommitSequence, postCommitSequence, batchExecutionController, extendedParameters);
                        }
                    }

                    UpdateRepositoryChangeSetCommittedEventArgs eventArgs = new UpdateRepositoryChangeSetCommittedEventArgs();
                    OnUpdateRepositoryChangeSetCommitted(eventArgs);

                    // The log entry is written after both commits and after the committed event,
                    // so the single design-history revision covers the graphics and the
                    // extended-data changes together.
                    AddTransactionLogEntry(changeSet, commitMessage, batchExecutionController, extendedParameters, isMajorRevision);
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    // Only a change set produced by TransformChangeSet is disposed here; the
                    // caller's changeSet is never disposed by this method.
                    if (null != transformedChangeSet && transformedChangeSet != changeSet)
                        transformedChangeSet.Dispose();
                }
            }
        }

        /// <summary>
        /// For each modified instance whose extended data holds a KEY_STRUCTARRAY_ACCESSORS XML
        /// string, this re-reads the stored instance with all properties and trims its struct
        /// arrays. The XML is read as a root element whose ACCESSOR children each hold one property
        /// accessor. It returns null when nothing was collected; otherwise the caller owns and
        /// disposes the returned set.
        /// </summary>
        private ChangeSet ProcessExtendedDataUpdateDirectives(ChangeSet changeSet)
        {
            ChangeSet extendedDataChangeSet = new ChangeSet(false);
            foreach (IECInstance instance in changeSet)
            {
                // Inserted and deleted instances are skipped; only updates carry array-trim
                // directives.
                if (!(changeSet.IsModified(instance)))
                    continue;

                if (!(instance.ExtendedData.ContainsKey("KEY_STRUCTARRAY_ACCESSORS")))
                    continue;

                // A value that is not a string gives null here and the instance is skipped.
                string accessors = instance.ExtendedData["KEY_STRUCTARRAY_ACCESSORS"] as string;
                if (string.IsNullOrEmpty(accessors))
                    continue;

                // A null result means the instance is not in the consensus model yet, so there is
                // nothing to trim.
                IECInstance clonedInstance = GetDgnECDInstance(instance, true) as DgnECDInstance;
                if (null == clonedInstance)
                    continue;

                extendedDataChangeSet.Add(clonedInstance, ChangeSetElementState.Modified);

                List<string> accessorsList = new List<string>();
                // XElement.Parse throws on malformed XML. Nothing catches it here, so it reaches
                // the caller of UpdateRepository after the first commit has already run.
                XElement accessorsElement = XElement.Parse(accessors);
                accessorsList = accessorsElement.Elements("ACCESSOR")
                    .Select(x => (string)x)
                    .ToList();

                foreach (var accessor in accessorsList)
                {
                    IECArrayValue sourceArray = clonedInstance.FindPropertyValue(accessor, true, true, true) as IECArrayValue;
                    IECArrayValue targetArray = instance.FindPropertyValue(accessor, true, true, true) as IECArrayValue;
                    ReduceTargetArraySize(targetArray, sourceArray);
                }
            }

            if (extendedDataChangeSet.HasChanges)
                return extendedDataChangeSet;
            else
                extendedDataChangeSet.Dispose();

            return null;
        }

        /// <summary>
        /// Removes trailing entries from targetArray until its count matches sourceArray; it never
        /// adds entries. Example: target count 5, source count 3 removes indices 4 and 3, leaving
        /// 3. An empty source (last index -1) removes every entry. Removing from the end keeps the
        /// lower indices from shifting during the loop.
        /// </summary>
        private static void ReduceTargetArraySize(IECArrayValue sourceArray, IECArrayValue targetArray)
        {
            if ((null == sourceArray) || (null == targetArray))
                return;

            if (0 == targetArray.Count)
                return;
            int sourceLastIndex = sourceArray.Count - 1;
            int targetLastIndex = targetArray.Count - 1;
            for (int targetIndex = targetLastIndex; targetIndex > sourceLastIndex; targetIndex--)
            {
                targetArray.RemoveAt(targetIndex);
            }
        }

        /// <summary>
        /// Queries the consensus model by the instance's id and returns the first match, or null.
        /// The enumerable is disposed as soon as the first item has been taken.
        /// </summary>
        private DgnECDInstance GetDgnECDInstance(IECInstance instance, bool selectAllProperties)
        {
            DgnECManager ecManaager = DgnECManager.Manager;
            ECQuery query = QueryHelper.CreateQueryForInstanceId(instance, selectAllProperties);
            var instanceEnumerable = ecManaager.GetDgnECDInstanceEnumerable(m_consensusDgnRepositoryConnection.DgnModel, query);
            DgnECDInstance foundInstance = instanceEnumerable.FirstOrDefault();
            instanceEnumerable.Dispose();
            return foundInstance;
        }

        /// <summary>
        /// Adds log entry to the transaction log.
        /// </summary>
        /// <param name="changeSet">
        /// Data change set that has been committed.
        /// </param>
        /// <param name="commitMessage">
        /// Commit message.
        /// </param>
        /// <param name="batchExecutionController">
        /// Can be used to supply a BatchExecutionController object that will be used to detect cancellation and to
        /// set BatchExecutionMessage as the object being operated on changes. Default value is null.
        /// </param>
        /// <param name="extendedParameters">
        /// Reserved for future use.
        /// </param>
        protected override void AddTransactionLogEntry(ChangeSet changeSet, string commitMessage, BatchExecutionController<IECInstance> batchExecutionController,
        IExtendedParameters extendedParameters, bool isMajorRevision)
        {
            Logger.info("In DGNDesignSyncConnection AddTransactionLogEntry...");

            // With log entries disabled this returns without committing a design-history revision
            // or calling ProcessChanges.
            if (!HostManager.CreateTransactionLogEntries)
                return;

            if (IsReadOnly)
            {
                var msg = "DGN file is ReadOnly!";
                Logger.error(msg);
                throw ThrowingPolicy.Apply(new ReadOnlyException(msg));
            }

            // Only a null message is rejected; an empty string passes even when messages are
            // mandated. A null message is stored as empty when not mandated.
            if ((null == commitMessage) && (HostManager.MandateCommitMessages))
            {
                var msg = "AddTransactionLogEntry: Consensus repository requires a commit message";
                Logger.error(msg);
                throw ThrowingPolicy.Apply(new ArgumentNullException("commitMessage", msg));
            }
            else if (null == commitMessage)
                commitMessage = string.Empty;

            bool storeChangeSet = false;
            if ((null != extendedParameters) && (extendedParameters.ContainsKey("StoreChangeSetInTransactionLog")))
            {
                // The cast throws InvalidCastException if the parameter holds a non-bool value.
                storeChangeSet = (bool)extendedParameters["StoreChangeSetInTransactionLog"];
            }

            // The number is taken once, so the stored change set and the history revision are
            // recorded under the same revision string.
            RevisionNumberInfo revisionNumber = GetNextPossibleRevisionNumber(isMajorRevision);
            if ((storeChangeSet) && (null != changeSet))
                AddTransactionLogInstance(changeSet, commitMessage, batchExecutionController, extendedParameters, revisionNumber, storeChangeSet);

            string userName = GetUserNameFromHost();

            if (!DesignHistoryHelper.CommitRevisionInDesignHistory(m_consensusDgnRepositoryConnection.DgnFile, userName, revisionNumber.revisionString,
            commitMessage, false))
            {
                var msg = "Unable to commit revision in design history.";
                Logger.error(msg);
                throw ThrowingPolicy.Apply(new InvalidOperationException(msg));
            }

            // Commit Version in History
            m_consensusDgnRepositoryConnection.DgnFile.ProcessChanges(DgnSaveReason.CommitVersion);
        }

        /// <summary>
        /// The next number is derived from the current tip. A tip formatted as ".." means history
        /// was never initialized. The internal number defaults to 1 when the tip has no log
        /// instance.
        /// </summary>
        protected override RevisionNumberInfo GetNextPossibleRevisionNumber(bool isMajorRevision)
        {
            Logger.debug("in GetNextPossibleRevisionNumber");

            var dgnDesignHistory = new DesignHistory(m_consensusDgnRepositoryConnection.DgnFile);
            string currentTip = dgnDesignHistory.GetTip().Format();
            if (String.Compare(currentTip, "..") == 0)
            {
                var msg = "GetNextPossibleRevisionNumber: DesignHistory has not been initialized";
                Logger.error(msg);
                throw new InvalidOperationException(msg);
            }

            int internalRevisionNumber = 1;

            IECInstance transactionLogInstance = null;
            transactionLogInstance = GetTransactionLogInstance(currentTip);

            if (null != transactionLogInstance)
            {
                TransactionLog transactionLog = new TransactionLog(transactionLogInstance);
                internalRevisionNumber = transactionLog.InternalRevisionNumber;
            }

            RevisionNumberInfo currentRevisionNumber = new RevisionNumberInfo();
            currentRevisionNumber.revisionString = currentTip;
            currentRevisionNumber.internalRevisionNumber = internalRevisionNumber;

            RevisionNumberInfo nextRevisionNumberInfo = GetNextPossibleRevisionNumber(isMajorRevision, currentRevisionNumber);
            return nextRevisionNumberInfo;
        }

        /// <summary>
        /// Returns the revision just before currentRevision, counting from the earliest. Example:
        /// revisions A, B, C with current C give index 2, so B is returned. It returns an empty
        /// string when the current revision is the earliest (index 0) or is not found (-1).
        /// </summary>
        protected override string GetPreviousRevisionNumber(string currentRevision)
        {
            var dgnDesignHistory = new DesignHistory(m_consensusDgnRepositoryConnection.DgnFile);
            RevisionNumber currentNumber = dgnDesignHistory.ParseRevisionNumber(currentRevision);
            RevisionInformation[] revisions = dgnDesignHistory.GetRevisions(dgnDesignHistory.GetEarliest(), currentNumber);
            int indexOfCurrentRev = -1;
            foreach (var revision in revisions)
            {
                if (revision.GetRevisionNumber().Format() == currentNumber.Format())
                    indexOfCurrentRev = Array.IndexOf(revisions, revision);
            }

            if (0 >= indexOfCurrentRev)
                return string.Empty;

            RevisionInformation revisionInfo = revisions[--indexOfCurrentRev];
            return revisionInfo.GetRevisionNumber().Format();
        }

        /// <summary>
        /// Reverts the consensus DGN file to the specified revision number.
        /// Host must ensure minimal concurrency control.
        /// Use a design storyboard to manage concurrent access to the consensus DGN file.
        /// </summary>
        /// <param name="revision">
        /// Revision to which to revert.
        /// </param>
        /// <returns>
        /// Success or failure.
        /// </returns>
        /// <remarks>If the revision number is null or empty, this method throws an ArgumentNullException.</remarks>
        /// <exception cref="System.ArgumentNullException">
        /// </exception>
        public override bool RevertToRevisionNumber(string revision)
        {
            // Restores the file to the target revision, commits any resulting changes as a new
            // revision, then combines everything from the target through the new tip into one
            // revision. That revision keeps the target's original description and user. The file
            // is compacted afterwards.
            Logger.info("In DGNDesignSyncConnection RevertToRevisionNumber...");

            // A new log entry is required because AddTransactionLogEntry returns without
            // committing when entries are disabled.
            if (!HostManager.CreateTransactionLogEntries)
            {
                var msg = @"This operation requires the creation of a new transcation log
        but the IHostAppDesignSyncConnection.CreateTransactionLogEntry property is False.";
                Logger.error(msg);
                throw ThrowingPolicy.Apply(new InvalidOperationException(msg));
            }

            if (String.IsNullOrEmpty(revision))
            {
                var msg = "Need target revision number";
                Logger.error(msg);
                throw ThrowingPolicy.Apply(new ArgumentNullException("revision", msg));
            }

            if (IsReadOnly)
            {
                var msg = "DGN file is ReadOnly!";
                Logger.error(msg);
                throw ThrowingPolicy.Apply(new ReadOnlyException(msg));
            }

            var dgnDesignHistory = new DesignHistory(m_consensusDgnRepositoryConnection.DgnFile);
            RevisionNumber currentNumber = dgnDesignHistory.ParseRevisionNumber(revision);

            // is current tip same as revision number?
            if (dgnDesignHistory.GetTip().Format() == currentNumber.Format())
                return true;

            string origDesc = "";
            string origUser = "";
            RevisionInformation[] revisions = dgnDesignHistory.GetRevisions(dgnDesignHistory.GetEarliest(), dgnDesignHistory.GetTip());
            int indexOfCurrentRev = -1;
            foreach (var revisionHistoryEntry in revisions)
            {
                if (revisionHistoryEntry.GetRevisionNumber().Format() == currentNumber.Format())
                {
                    indexOfCurrentRev = Array.IndexOf(revisions, revisionHistoryEntry);
                    origDesc = revisionHistoryEntry.Description;
                    origUser = revisionHistoryEntry.User;
                    break;
                }
            }

            // A revision not in the history returns false before anything is restored.
            if (-1 == indexOfCurrentRev)
                return false;

            DesignHistoryRestore.Restore(dgnDesignHistory.GetDgnFile(), currentNumber);

            // Check for and commit any uncommitted changes
            CommitDescription cd = null;
            if (dgnDesignHistory.CheckUncommittedChanges(false))
            {
                string message = "Restored to " + revision;
                // The change set is read from the target's log entry, so it must be fetched before
                // DeleteTransactionLogInstance removes that entry.
                using (ChangeSet changeSet = GetTransactionChangeSet(currentNumber.Format()))
                {
                    IExtendedParameters parms = null;
                    if (null != changeSet)
                        parms = ExtendedParameters.Create("StoreChangeSetInTransactionLog", true);

                    // Remove old revision instance and make new one
                    DeleteTransactionLogInstance(currentNumber.Format());
                    AddTransactionLogEntry(changeSet, message, null, parms, false);
                }
            }
            // The combine runs even when the restore left nothing uncommitted.
            cd = new CommitDescription(origDesc);
            cd.UserName = origUser;
            RevisionNumber tip = dgnDesignHistory.GetTip();
            dgnDesignHistory.CombineRevisions(currentNumber, tip, cd);

            // Process Changes in DGN File
            m_consensusDgnRepositoryConnection.DgnFile.ProcessChanges(DgnSaveReason.CommitVersion);

            // Compaction runs only after the combine has been written.
            DGNDesignSyncHelper.CompactDgn(m_consensusDgnRepositoryConnection);

            return true;
        }

        /// <summary>
        /// Imports the ECSchema that is compiled into the Consensus to the Consensus repository if it is missing.
        /// This method is intended to be called from DesignSyncConnection() and when updating the schema.
        /// </summary>
        protected internal override void ImportDesignSyncSchema()
        {
            Logger.debug("in ImportDesignSyncSchema");

            PolicyAssertion assertion = null;
            // Reads back the assertion set in GetPolicy. History is created only when that
            // assertion is supported and the file has none, and always before the base schema
            // import.
            this.GetPolicy().TryGetAssertionValue("SupportsTransactionLog", out assertion);
            if ((null != assertion) && (assertion.Supported) && (!DesignHistory.ContainsHistory(m_consensusDgnRepositoryConnection.DgnFile)))
            {
                if (Bentley.DgnPlatformNET.StatusInt.Success != DesignHistory.InitializeHistory(m_consensusDgnRepositoryConnection.DgnFile, "Initialized Design Sync History"))
                {
                    var msg = "Unable to initialize Design History for the current repository.";
                    Logger.error("ImportDesignSyncSchema: " + msg);
                    throw new InvalidOperationException(msg);
                }
            }
            base.ImportDesignSyncSchema();
        }

        /// <summary>
        /// Builds one log instance per design-history revision, numbered 1, 2, 3… in the order
        /// returned. Example: three revisions give internal numbers 1 to 3. The ChangeSet property
        /// is then copied from the base log instances whose RevisionNumber matches.
        /// </summary>
        public override IList<IECInstance> GetAllTransactionLogInstances()
        {
            var dgnDesignHistory = new DesignHistory(m_consensusDgnRepositoryConnection.DgnFile);

            RevisionInformation[] revisions = dgnDesignHistory.GetRevisions(dgnDesignHistory.GetEarliest(), dgnDesignHistory.GetTip());

            // Can be null if no design history
            IList<IECInstance> instances = new List<IECInstance>();
            if (null == revisions)
                return instances;

            int internalRevisionNumber = 1;
            foreach (var ri in revisions)
            {
                var ti = new TransactionLog();
                ti.RevisionNumber = ri.GetRevisionNumber().Format();
                ti.UserName = ri.User;
                ti.Description = ri.Description;
                ti.dateTime = ri.Time;
                ti.InternalRevisionNumber = internalRevisionNumber;
                instances.Add(ti.GetInstance());

                internalRevisionNumber++;
            }

            // If there are embedded change sets in the base collection, copy the name to the transaction info instance.
            IList<IECInstance> baseInstances = base.GetAllTransactionLogInstances();

            // Can be null if no design history
            if (null == baseInstances)
                return instances;

            Dictionary<string, IECInstance> setOfNameValueInstances = new Dictionary<string, IECInstance>();

            foreach (var instance in baseInstances)
            {
                string val = Utility.GetECPropertyValueAsString(instance, "RevisionNumber", "");
                if (!string.IsNullOrEmpty(val))
                {
                    // Dictionary.Add throws ArgumentException if two base instances share a
                    // revision number.
                    setOfNameValueInstances.Add((val), instance);
                }
            }

            foreach (var instance in instances)
            {
                string val = Utility.GetECPropertyValueAsString(instance, "RevisionNumber", "");
                IECInstance embeddedInstance = null; // Note that it is valid that there isn't one (change set embedding is optional)

                // Instances with an empty revision number were never added above, so they find no
                // match.
                setOfNameValueInstances.TryGetValue(val, out embeddedInstance);

                if (null != embeddedInstance)
                    Utility.SetECPropertyValueAsString(instance, "ChangeSet",
                        Utility.GetECPropertyValueAsString(embeddedInstance, "ChangeSet", ""));
            }

            return instances;
        }

        public override ChangeSet GetTransactionChangeSet(string revision)
        {
            return base.GetTransactionChangeSet(revision);
        }

        /// <summary>
        /// Opens the revision on a read-only copy so the consensus file itself is never reverted.
        /// </summary>
        public override DesignSyncConnection GetRevision(string revision)
        {
            // Unfortunately there is some problem with opening DGN from the same connection to
            // it, so we need to copy it to a test location and create a new connection from there.
            string originalPath = m_consensusDgnRepositoryConnection.DgnFile.GetFileName();
            // GetTempFileName creates an empty file at its returned path. Appending ".dgn" gives a
            // different path, so File.Copy, which does not overwrite, finds no existing file.
            string Path = System.IO.Path.GetTempFileName() + ".dgn";
            System.IO.File.Copy(originalPath, Path);
            RepositoryConnection connection = DesignSyncHelper.Open(m_ecConsensusRepositoryConnection.Session, "Bentley.DgnECPlugin3", Path, new ConnectionInfo(), true);

            DesignSyncConnection outConnection = DesignSyncConnectionServiceFactory.CreateInstance(m_hostManager, connection);
            if (outConnection == null)
                return null;

            outConnection.RevertToRevisionNumber(revision);
            return outConnection;
        }

        /// <summary>
        /// Recovers the specified revision to a new one.
        /// </summary>
        /// <param name="revision"></param>
        /// <param name="commitMessage"></param>
        /// <returns></returns>
        public override bool RecoverRevision(string revision, string commitMessage, bool isMajorRevision)
        {
            // Restores the revision's content and commits it as a new revision on top of the tip.
            // Unlike RevertToRevisionNumber, later revisions are kept, nothing is combined and the
            // file is not compacted.
            Logger.info("In DGNDesignSyncConnection RecoverRevision...");

            if (!HostManager.CreateTransactionLogEntries)
            {
                var msg = @"This operation requires the creation of a new transcation log
        but the IHostAppDesignSyncConnection.CreateTransactionLogEntry property is False.";
                Logger.error(msg);
                throw ThrowingPolicy.Apply(new InvalidOperationException(msg));
            }

            if (String.IsNullOrEmpty(revision))
            {
                var msg = "Need target revision number";
                Logger.error(msg);
                throw ThrowingPolicy.Apply(new ArgumentNullException("revision", msg));
            }

            if (IsReadOnly)
            {
                var msg = "DGN file is ReadOnly!";
                Logger.error(msg);
                throw ThrowingPolicy.Apply(new ReadOnlyException(msg));
            }

            var dgnDesignHistory = new DesignHistory(m_consensusDgnRepositoryConnection.DgnFile);
            RevisionNumber selectedTipRevision = dgnDesignHistory.ParseRevisionNumber(revision);

            // is current tip same as revision number?
            if (dgnDesignHistory.GetTip().Format() == selectedTipRevision.Format())
                return true;

            RevisionInformation[] revisions = dgnDesignHistory.GetRevisions(dgnDesignHistory.GetEarliest(), dgnDesignHistory.GetTip());
            int indexOfCurrentRev = -1;
            foreach (var revisionHistoryEntry in revisions)
            {
                if (revisionHistoryEntry.GetRevisionNumber().Format() == selectedTipRevision.Format())
                {
                    indexOfCurrentRev = Array.IndexOf(revisions, revisionHistoryEntry);
                    break;
                }
            }

            if (-1 == indexOfCurrentRev)
                return false;

            DesignHistoryRestore.Restore(dgnDesignHistory.GetDgnFile(), selectedTipRevision);

            // Check for and commit any uncommitted changes
            if (dgnDesignHistory.CheckUncommittedChanges(false))
            {
                // The recovered revision's stored change set, if any, is kept with the new log
                // entry.
                using (ChangeSet changeSetToStore = GetTransactionChangeSet(selectedTipRevision.Format()))
                {
                    IExtendedParameters extendedParameters = null;
                    if (null != changeSetToStore)
                        extendedParameters = ExtendedParameters.Create("StoreChangeSetInTransactionLog", true);

                    AddTransactionLogEntry(changeSetToStore, commitMessage, null, extendedParameters, isMajorRevision);
                }
            }
            else
            {
                // If the restore produced no differences, no revision is written and false is
                // returned.
                return false;
            }

            m_consensusDgnRepositoryConnection.DgnFile.ProcessChanges(DgnSaveReason.CommitVersion);

            return true;
        }

        /// <summary>
        /// Combines two revisions under commitMessage. The user name is overridden only when the
        /// host supplies a non-empty one. A failed combine or ProcessChanges returns false, and
        /// compaction happens only after both succeed.
        /// </summary>
        public override bool MergeRevisions(string firstRevision, string secondRevision, string commitMessage)
        {
            Logger.info("In DGNDesignSyncConnection MergeRevisions...");

            if (String.IsNullOrEmpty(firstRevision))
            {
                var msg = "firstRevision is null or empty";
                Logger.error(msg);
                throw ThrowingPolicy.Apply(new ArgumentNullException("firstRevision", "Need revision number"));
            }

            if (String.IsNullOrEmpty(secondRevision))
            {
                var msg = "secondRevision is null or empty";
                Logger.error(msg);
                throw ThrowingPolicy.Apply(new ArgumentNullException("secondRevision", "Need revision number"));
            }

            if (IsReadOnly)
            {
                var msg = "DGN file is ReadOnly!";
                Logger.error(msg);
                throw ThrowingPolicy.Apply(new ReadOnlyException(msg));
            }

            var dgnDesignHistory = new DesignHistory(m_consensusDgnRepositoryConnection.DgnFile);
            RevisionNumber currentNumber = dgnDesignHistory.ParseRevisionNumber(firstRevision);
            RevisionNumber toMergeNumber = dgnDesignHistory.ParseRevisionNumber(secondRevision);
            CommitDescription cd = new CommitDescription(commitMessage);
            if (!String.IsNullOrEmpty(HostManager.GetUserName()))
            {
                cd.UserName = HostManager.GetUserName();
            }

            StatusInt result = dgnDesignHistory.CombineRevisions(currentNumber, toMergeNumber, cd);
            if (StatusInt.Success != result)
                return false;

            result = m_consensusDgnRepositoryConnection.DgnFile.ProcessChanges(DgnSaveReason.CommitVersion);

            if (StatusInt.Success != result)
                return false;

            DGNDesignSyncHelper.CompactDgn(m_consensusDgnRepositoryConnection);
            return true;
        }
        #endregion Methods

    }
}
