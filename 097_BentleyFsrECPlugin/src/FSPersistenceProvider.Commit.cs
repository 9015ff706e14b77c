/*
 * Commits EC instances to a file-system-backed repository by merging each incoming instance into
 * the instance cache, raising change preview, changing and changed events around the merge, and
 * then recursing into its related instances and relationships through
 * ExecuteInsertOrUpdateOperation. A processed-instance tracker kept in the extended parameters is
 * shared by the whole recursive commit, so each instance is committed at most once per operation.
 * The helpers resolve file and folder backing: WriteBackingFile finds the source file, works out
 * its target under the connection's working directory, copies it there and rewrites its
 * descriptor. The containing folder for that target is found first from the instance's in-memory
 * parent relationships and only then by a repository query.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Bentley.ECObjects.XML;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence.FileSystemResource;
using Bentley.MyComputerECPlugin;
using Bentley.Exceptions;
using Bentley.Collections;
using NORLANIA.EC.Persistence;
using Bentley.Logging;
using System.Data.SqlClient;
using static Bentley.ECObjects.Instance.ECInstanceDifferences;
using Bentley.EC.Plugin;


namespace Bentley.FsrECPlugin
{
    #region FSPersistenceProvider class
    public partial class FSPersistenceProvider : PersistenceProvider
    {
        /// <summary>
        /// Returns the cached instance that holds the committed data, not the incoming one. The
        /// order matters: assign an id, stop if already processed, check relationship endpoints,
        /// mark processed, collect the properties to copy, merge into the cache with events around
        /// the copy, then recurse. Marking happens before the recursion so that a relationship
        /// leading back to this instance ends at the early return instead of looping.
        /// </summary>
        private IECInstance CommitInstanceRecursive (RepositoryConnection connection, IECInstance instance, ChangeSet changeSet, InstanceCache cache, bool commitRelatedInstances, WriteModifiers writeModifiers, bool isInsertOperation, VersionManager versions, ref IExtendedParameters extendedParameters, bool removeExtendedDataFromInstances, InstanceChangeEventContext eventContext)
        {
            // An instance with no id gets a new GUID here, because the tracker, the cache lookups
            // and the endpoint keys below all need an id.
            if (String.IsNullOrEmpty(instance.InstanceId))
            {
                instance.InstanceId = System.Guid.NewGuid().ToString();
            }

            // The tracker travels in extendedParameters, which is passed by ref into every
            // recursive call, so all levels of one commit see the same set of processed instances.
            ProcessedInstanceTracker processedInstanceTracker = NamedValueAccessor<ProcessedInstancesAccessor, ProcessedInstanceTracker>.GetFrom (extendedParameters);
            // A second visit in the same commit returns what the cache already holds for this
            // class and id, without copying data or raising events again.
            if (processedInstanceTracker.IsProcessed(instance))
            {
                return cache.GetInstance(instance.ClassDefinition, instance.InstanceId);
            }

            // Relationships are checked before being marked processed, so a missing endpoint
            // throws and leaves the relationship unmarked and uncommitted.
            IECRelationshipInstance relationshipInstance = instance as IECRelationshipInstance;
            if (null != relationshipInstance)
            {
                ValidateEndpointExistence(relationshipInstance, relationshipInstance.Target, changeSet, cache);
                ValidateEndpointExistence(relationshipInstance, relationshipInstance.Source, changeSet, cache);
            }

            // From here on, any recursive path that reaches this instance again returns at the
            // check above.
            processedInstanceTracker.MarkProcessed(instance);

            // cachingOptions is what CopyInstanceData receives as its load modifiers for the copy.
            LoadModifiers cachingOptions = LoadModifiers.None;
            if ((writeModifiers & WriteModifiers.None) > 0)
            {
                cachingOptions |= LoadModifiers.None;
            }

            if ((writeModifiers & WriteModifiers.None) > 0)
            {
                cachingOptions |= LoadModifiers.None;
            }

            // Holds the access strings of the properties to copy. An update with a change set
            // copies only the properties the change set reports as changed; an insert, or an
            // update without a change set, copies every property value of the instance. For
            // example, an update where only Name changed yields a list holding just Name's access
            // string.
            List<String> changedPropertyAccessorList = new List<string>();
            if (!isInsertOperation && changeSet != null)
            {
                IEnumerator changedPropertiesEnumerator = changeSet.GetChangedPropertiesEnumerator(instance);
                // Reset puts the enumerator before the first element so the MoveNext loop sees
                // every changed property.
                changedPropertiesEnumerator.Reset();

                while (changedPropertiesEnumerator.MoveNext())
                {
                    IECPropertyValue changedPropertyValue = changedPropertiesEnumerator.Current as IECPropertyValue;
                    changedPropertyAccessorList.Add(changedPropertyValue.AccessString);
                }
            }
            else
            {
                foreach (IECPropertyValue childPropertyValue in instance)
                {
                    changedPropertyAccessorList.Add(childPropertyValue.AccessString);
                }
            }

            // Looks up the existing cached copy by class, instance id and global id; when none
            // exists, a new empty instance of the same class becomes the target, so the copy below
            // always has somewhere to write.
            IECInstance cachedInstance = cache.Get(instance.ClassDefinition, instance.InstanceId, ECObjects.Standards.InstanceGlobalId.Get(instance), false, null);
            if (null == cachedInstance)
            {
                cachedInstance = instance.ClassDefinition.CreateInstance();
            }


            // Preview listeners can exclude the instance from change management through
            // ExcludeFromChangeManagementConsideration; when there are none the flag stays false.
            bool changeEventProcessingSuppressedByPreview = false;
            if (eventContext.HaveAtLeastOneChangePreviewListener)
            {
                GetChangeEventProcessingStatusAfterEventPreview(instance, (null != (object)relationshipInstance), (isInsertOperation ? ChangeSetElementState.New : ChangeSetElementState.Modified), eventContext, out changeEventProcessingSuppressedByPreview);
            }

            // Changing and changed events are raised only when no preview excluded the instance
            // and at least one changing or changed listener exists.
            bool doProcessChangeEvents = !changeEventProcessingSuppressedByPreview && (eventContext.HaveAtLeastOneChangingListener || eventContext.HaveAtLeastOneChangedListener);

            // For relationships the cached state is cloned before CopyInstanceData overwrites it;
            // the clone is the original passed to the changing event and to the update form of the
            // changed event.
            IECRelationshipInstance originalRelationshipInstanceClone = null;
            if (null != relationshipInstance)
            {
                if (doProcessChangeEvents)
                {
                    originalRelationshipInstanceClone = cachedInstance.Clone() as IECRelationshipInstance;
                }
            }

            DifferenceList instanceDifferences = null;
            IList<PropertyValueDifference> changedProperties = null;

            // The changing event fires before any data is copied, so listeners see the cached
            // (old) and incoming (new) states side by side.
            if (doProcessChangeEvents && eventContext.HaveAtLeastOneChangingListener)
            {
                ChangeSetElementState instanceChangeState = (isInsertOperation ? ChangeSetElementState.New : ChangeSetElementState.Modified); 
                if (null == relationshipInstance)
                    eventContext.ChangeEventManager.OnInstanceChanging(cachedInstance, instance, instanceChangeState);
                else
                    eventContext.ChangeEventManager.OnRelationshipChanging(originalRelationshipInstanceClone, relationshipInstance, instanceChangeState);
            }

            // When the cache already holds this very object, nothing is copied and no differences
            // are computed, since both sides are the same instance.
            if (!Object.ReferenceEquals(cachedInstance, instance))
            {
                if (doProcessChangeEvents && eventContext.HaveAtLeastOneChangedListener)
                {
                    // Differences must be taken before the copy, because afterwards the cached
                    // instance already matches the incoming one. They are only computed when a
                    // changed listener will receive them.
                    instanceDifferences = ECInstanceDifferences.GetInstanceDifferences(cachedInstance, instance);
                    changedProperties = instanceDifferences.GetPropertyValueDifferences(cachedInstance, instance, null, true);
                }

                // The last flag keeps extended data on the copy exactly when
                // removeExtendedDataFromInstances is false.
                CopyInstanceData(connection, instance, cachedInstance, changedPropertyAccessorList, cachingOptions, !removeExtendedDataFromInstances, extendedParameters);
                // Runs after the copy so the file or folder descriptor path follows the name
                // property just copied.
                UpdateInstanceData(connection, cachedInstance);
            }

            // The cache is updated even when cachedInstance and instance were the same object.
            cache.Set(cachedInstance);

            // The changed event fires after the cache holds the new state. For relationships, an
            // insert reports the committed relationship as New, while an update reports the
            // original clone and the committed relationship.
            if (doProcessChangeEvents && eventContext.HaveAtLeastOneChangedListener)
            {
                ChangeSetElementState instanceChangeState = (isInsertOperation ? ChangeSetElementState.New : ChangeSetElementState.Modified); 
                if (null == relationshipInstance)
                    eventContext.ChangeEventManager.OnInstanceChanged(cachedInstance, changedProperties, instanceChangeState);
                else
                {
                    IECRelationshipInstance committedRelationshipInstance = instance as IECRelationshipInstance;
        
                    if (isInsertOperation)
                        eventContext.ChangeEventManager.OnRelationshipChanged(committedRelationshipInstance, ChangeSetElementState.New);
                    else
                        eventContext.ChangeEventManager.OnRelationshipChanged(originalRelationshipInstanceClone, committedRelationshipInstance);
                }
            }

            // Relationships are read from the incoming instance, not from the cached copy.
            IECRelationshipInstanceCollection relatedInstances = instance.GetRelationshipInstances();
            // Related instances are committed before the loop below commits the relationships that
            // link them.
            if (commitRelatedInstances)
            {
                foreach (IECInstance relatedInstance in relatedInstances.GetRelatedInstances())
                {
                    ExecuteInsertOrUpdateOperation (connection, writeModifiers, relatedInstance, null, changeSet, cache, commitRelatedInstances, versions, ref extendedParameters, removeExtendedDataFromInstances, eventContext);

                }
            }

            // This runs whether or not commitRelatedInstances is set, so every relationship held
            // by the incoming instance is passed on for commit.
            foreach (IECRelationshipInstance changedRelationship in relatedInstances)
            {
                ExecuteInsertOrUpdateOperation (connection, writeModifiers, changedRelationship, null, changeSet, cache, commitRelatedInstances, versions, ref extendedParameters, removeExtendedDataFromInstances, eventContext);
            }

            return cachedInstance;
        }

        /// <summary>
        /// Raises the relationship or the instance preview event, depending on the flag, and
        /// reports through the out parameter whether a listener excluded the instance from change
        /// management.
        /// </summary>
        private static void GetChangeEventProcessingStatusAfterEventPreview(IECInstance instance, bool isRelationshipInstance, ChangeSetElementState changeSetElementState, InstanceChangeEventContext eventContext,
            out bool previewListenerSuppressedChangeEventProcessing)
        {
            InstanceChangePreviewEventArguments instanceChangePreviewEventArguments;
            if (isRelationshipInstance)
            {
                instanceChangePreviewEventArguments = eventContext.ChangeEventManager.OnRelationshipChangePreview(instance as IECRelationshipInstance, changeSetElementState);
            }
            else
            {
                instanceChangePreviewEventArguments = eventContext.ChangeEventManager.OnInstanceChangePreview(instance, changeSetElementState);
            }

            previewListenerSuppressedChangeEventProcessing = instanceChangePreviewEventArguments.ExcludeFromChangeManagementConsideration;
        }

        /// <summary>
        /// An endpoint passes if it is in the cache; otherwise its key is looked up in the change
        /// set. With a null change set the cache is the only place checked, so an uncached endpoint
        /// always throws through ThrowingPolicy.
        /// </summary>
        private void ValidateEndpointExistence (IECRelationshipInstance relationshipInstance, IECInstance endpointInstance, ChangeSet changeSet, InstanceCache cache)
        {
            IECInstance cachedEndpointInstance = cache.Get(endpointInstance.ClassDefinition, endpointInstance.InstanceId, false, null);
            if (null == cachedEndpointInstance)
            {
                ECTypedKey key = Bentley.EC.Persistence.Utility.CreateECObjectsKey(endpointInstance);
                if (changeSet == null || changeSet.FindInstance(key) == null)
                {
                    throw ThrowingPolicy.Apply (new RelationshipEndpointNotExistException("Relationship instance " + relationshipInstance.InstanceId + " can't be committed because the endpoint instance " + key.InstanceId + " does not exist."));
                }
            }
        }

        /// <summary>
        /// Renames the descriptor path to match the instance's name property while keeping its
        /// directory. For example, a RelativePath of docs\a.txt with a file name property of b.txt
        /// becomes docs\b.txt. A file descriptor is checked first, so a folder descriptor is only
        /// used when there is no file descriptor.
        /// </summary>
        private void UpdateInstanceData(RepositoryConnection connection, IECInstance cachedInstance)
        {
            FileBackedDescriptor fileBackedDescriptor = null;
            FolderBackedDescriptor folderBackedDescriptor = null;
            if (NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.TryGetFrom(cachedInstance.ExtendedData, out fileBackedDescriptor))
            {
                FilePropertiesDescriptor filePropertiesDescriptor = StandardPropertiesHelper.GetFilePropertiesDescriptor(cachedInstance.ClassDefinition);
                // A class without file property metadata leaves the descriptor untouched.
                if (null == filePropertiesDescriptor)
                {
                    return;
                }

                string fileNameProperty = filePropertiesDescriptor.FileName;
                IECPropertyValue propertyValue = cachedInstance[fileNameProperty]; 
                // A null file name value keeps the existing path.
                if (!propertyValue.IsNull)
                {
                    fileBackedDescriptor.RelativePath = Path.Combine (Path.GetDirectoryName(fileBackedDescriptor.RelativePath), propertyValue.StringValue);
                }
            }
            else if (NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.TryGetFrom(cachedInstance.ExtendedData, out folderBackedDescriptor))
            {
                // A class without folder property metadata leaves the descriptor untouched.
                FolderPropertiesDescriptor folderPropertiesDescriptor = StandardPropertiesHelper.GetFolderPropertiesDescriptor(cachedInstance.ClassDefinition);
                if (null == folderPropertiesDescriptor)
                {
                    return;
                }

                string folderNameProperty = folderPropertiesDescriptor.FolderName;
                IECPropertyValue propertyValue = cachedInstance[folderNameProperty]; 
                if (!propertyValue.IsNull)
                {
                    // Same rename for folders: root\old with a folder name value of new becomes
                    // root\new.
                    folderBackedDescriptor.RelativePath = Path.Combine (Path.GetDirectoryName(folderBackedDescriptor.RelativePath), propertyValue.StringValue); 
                }
                
            }
        }

        /// <summary>
        /// Writes working-directory state for a folder-backed or file-backed instance; both blocks
        /// run when both descriptors are present. The folder block creates the directory if needed
        /// and records folder metadata in the manifest; the file block creates the parent directory
        /// and marks the file as synchronized.
        /// </summary>
        private static void SetWorkingDirectoryMetadataFromExtendedData(RepositoryConnection connection, IECInstance instance, VersionManager versions)
        {
            if (NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.IsContainedIn (instance.ExtendedData))
            {
                FolderResourceManager manager = new FolderResourceManager(connection);
                string relativePath = manager.GetFolderLocation(instance);

                if (!Directory.Exists(relativePath))
                {
                    Directory.CreateDirectory(relativePath);
                }

                FolderMetaData metaData = new FolderMetaData();
                metaData.ProviderId = "Bentley.FsrECPlugin";
                metaData.Key = Bentley.EC.Persistence.Utility.CreateECObjectsKey(instance);
                // Trimming spaces and slashes at both ends lets GetFileName return the last
                // segment; for example, C:\work\Docs\ becomes C:\work\Docs, and its folder name
                // becomes Docs.
                relativePath = relativePath.Trim (new char[] {' ', '\\', '/'});
                metaData.FolderName = Path.GetFileName (relativePath);

                ManifestXmlDocument.SetFolderMetaData (relativePath, metaData);
            }
            
            if (NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.IsContainedIn(instance.ExtendedData))
            {
                FileBackedDescriptor descriptor = NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.GetFrom(instance.ExtendedData);
    
                FileResourceManager manager = new FileResourceManager(connection);
                string fileName = manager.GetFileLocation(instance);

                string locationPath = Path.GetDirectoryName(fileName);
                if (!Directory.Exists(locationPath))
                {
                    Directory.CreateDirectory(locationPath);
                }

                // When a version descriptor is present, the file's directory is made hidden and,
                // if a VersionManager was given, the instance is added as a version.
                if (NamedValueAccessor<VersionDescriptor, VersionDescriptor>.IsContainedIn(instance.ExtendedData))
                {
                    File.SetAttributes(locationPath, File.GetAttributes(locationPath) | FileAttributes.Hidden);

                    if (versions != null)
                    {
                        versions.AddVersion(instance);
                    }
                }

                // Synchronization is recorded with the descriptor's relative path and last update
                // time, so these must already be set when this runs.
                manager.SetAsSynchronizedWithRepository(instance, "Bentley.FsrECPlugin", descriptor.RelativePath, descriptor.LastUpdateTime);
            }
        }

        /// <summary>
        /// Scans the instance's in-memory relationships and returns the Target of the first
        /// document-parent or folder-parent relationship whose Source is this instance, or null if
        /// none matches. The Target is the relationship's own endpoint, not the cached instance;
        /// the helper call may first copy a backing descriptor onto it.
        /// </summary>
        internal static IECInstance GetContainingFolderFromRelationshipCollection (RepositoryConnection connection, IECInstance instance, InstanceCache cache)
        {
            IECRelationshipClass documentParent = (IECRelationshipClass)RepositoryStandardClassesHelper.DocumentParentRelationshipClass (connection);
            IECRelationshipClass folderParent = (IECRelationshipClass)RepositoryStandardClassesHelper.FolderParentRelationshipClass (connection);
            foreach (IECRelationshipInstance relationshipInstance in instance.GetRelationshipInstances())
            {
                IECRelationshipClass relationshipClass = null;
                // A relationship without a class definition is compared with a null class.
                if (null != relationshipInstance.ClassDefinition)
                    relationshipClass = (IECRelationshipClass)relationshipInstance.ClassDefinition;

                if (UpdateInstanceFileOrFolderDescriptor (instance, cache, documentParent, folderParent, relationshipInstance, relationshipClass))
                {
                     return relationshipInstance.Target;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true for a document-parent or folder-parent relationship whose Source is this
        /// instance, even when the target is not cached or has no descriptor. When the cached
        /// target has a descriptor, a new descriptor with the same values is set on the
        /// relationship's target, so that endpoint carries the backing path without a reload. The
        /// document-parent branch copies a FileBackedDescriptor with plugin id, path and time; the
        /// folder-parent branch copies only the folder path.
        /// </summary>
        private static bool UpdateInstanceFileOrFolderDescriptor(IECInstance instance, InstanceCache cache, IECRelationshipClass documentParent, IECRelationshipClass folderParent, IECRelationshipInstance relationshipInstance, IECRelationshipClass relationshipClass)
        {
            if (ECClassHelper.AreEqual(relationshipClass, documentParent) &&
                ECInstanceHelper.AreEqual(relationshipInstance.Source, instance))
            {
                IECInstance containingFolder = cache.Get(relationshipInstance.Target);
                if (containingFolder != null)
                {
                    FileBackedDescriptor containingFolderDescriptor = null;
                    if (NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.TryGetFrom(containingFolder.ExtendedData, out containingFolderDescriptor))
                    {
                        FileBackedDescriptor descriptor = new FileBackedDescriptor(containingFolderDescriptor.PluginID, containingFolderDescriptor.RelativePath, containingFolderDescriptor.LastUpdateTime);
                        NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.SetIn(relationshipInstance.Target, descriptor);
                    }
                }

                return true;
            }
            else if (ECClassHelper.AreEqual(relationshipClass, folderParent) &&
                ECInstanceHelper.AreEqual(relationshipInstance.Source, instance))
            {
                IECInstance containingFolder = cache.Get(relationshipInstance.Target);
                if (containingFolder != null)
                {
                    FolderBackedDescriptor containingFolderDescriptor = null;
                    if (NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.TryGetFrom(containingFolder.ExtendedData, out containingFolderDescriptor))
                    {
                        FolderBackedDescriptor descriptor = new FolderBackedDescriptor(containingFolderDescriptor.RelativePath);
                        NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.SetIn(relationshipInstance.Target, descriptor);
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Tries the instance's in-memory relationships first. Failing that, it queries this
        /// instance by id together with its related instances and scans the relationships of that
        /// result. It returns null when the query does not yield exactly one instance or no parent
        /// relationship is found.
        /// </summary>
        private IECInstance LookupContainingFolder(RepositoryConnection connection, IECInstance instance, InstanceCache cache)
        {
            //exit immediately if its in the relationship cache.
            IECInstance containingFolder = GetContainingFolderFromRelationshipCollection (connection, instance, cache);
            if (null != containingFolder)
            {
                return containingFolder;
            }
            
            //if it wasn't in the cache then run a query that may bring the containing folder into memory.
            ECQuery query = new ECQuery (instance.ClassDefinition);
            query.WhereClause.Add(new ECInstanceIdExpression(instance.InstanceId));
            // Asks the query to load related instances, since the second scan needs the result to
            // carry its relationships.
            QueryHelper.SelectAllRelatedInstances(query, false, 1);

            using (QueryResults containingFolderResults = ExecuteQuery(connection, query, -1, LoadModifiers.None, null))
            {
                // The query filters on a single id, so anything other than one result, such as an
                // instance not yet in the repository, means no containing folder.
                if (containingFolderResults.Count == 1)
                {
                    return GetContainingFolderFromRelationshipCollection (connection, containingFolderResults[0], cache);
                }
            }

            return null;
        }

        /// <summary>
        /// Builds the resource path as the containing folder's relative path combined with
        /// resourceName; for example, a folder path of Projects\Site and plan.dgn give
        /// Projects\Site\plan.dgn. With no containing folder the path stays empty and the result is
        /// just plan.dgn, at the repository root. It throws when the folder is not cached after the
        /// optional commit, or when the folder has no folder descriptor.
        /// </summary>
        private string GetNewFileSystemResourceRelativePath(RepositoryConnection connection, IECInstance insertInstance, string resourceName, InstanceCache cache, bool insertOrUpdateRelatedInstances, WriteModifiers writeModifiers, VersionManager versions, ref IExtendedParameters extendedParameters, InstanceChangeEventContext eventContext)
        {
            string relativeFilePath = "";

            IECInstance containingFolder = LookupContainingFolder(connection, insertInstance, cache);
            if (containingFolder != null)
            {
                //The containing folder needs to be inserted or updated even if the folder alread exists in the repository, because
                //we must make sure that the directory exists in the working directory, and we have to set the adate modified time correctly.
                if (insertOrUpdateRelatedInstances)
                {
                    // The folder is committed with no change set and with extended data kept,
                    // through the same recursive path as other related instances.
                    ExecuteInsertOrUpdateOperation(connection, writeModifiers, containingFolder, null, null, cache, insertOrUpdateRelatedInstances, versions, ref extendedParameters, false, eventContext);
                }

                // The descriptor is read from the cache, which holds the committed state, rather
                // than from the instance returned by the lookup.
                IECInstance cachedInstance = cache.GetInstance(containingFolder.ClassDefinition, containingFolder.InstanceId);

                if (null == cachedInstance)
                {
                    String message = "The commit operation specifies a containing folder backed instance that does not exist in the repository." +
                        "You must either insert the instance first or set the operation to InsertOrUpdateRelatedInstances.";

                    throw ThrowingPolicy.Apply(new InstanceDoesNotExistException(message));
                }

                FolderBackedDescriptor containingDescriptor;
                if (!NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.TryGetFrom(cachedInstance.ExtendedData, out containingDescriptor))
                {
                    String message = "Can not insert a file system resource backed instance into an instance that is not FolderBacked." +
                        "If you are trying to insert new file backed instances with NEW related folder backed instances then make sure you have set WriteModifiers.IncludeBackingFolders.";
                    throw ThrowingPolicy.Apply (new FolderBackedDescriptorMissingException(message));
                }

                relativeFilePath = containingDescriptor.RelativePath;
            }

            return Path.Combine(relativeFilePath, resourceName);
        }

        /// <summary>
        /// Resolves where the source file is, computes its target under the working directory,
        /// copies it there when the paths differ, and leaves the descriptor holding the target's
        /// relative path, last write time and plugin id. If no existing file is found, nothing is
        /// copied and the descriptor keeps whatever path resolution left in it.
        /// </summary>
        private void WriteBackingFile(RepositoryConnection connection, IECInstance fileBackedInstance, InstanceCache cache, bool insertOrUpdateRelatedInstances, WriteModifiers writeModifiers, VersionManager versions, bool useConnectionWorkingDirectoryIfNotRooted, bool forceToRepositoryRoot, ChangeSet changeSet, ref IExtendedParameters extendedParameters, InstanceChangeEventContext eventContext)
        {
            s_log.trace("ENTER WriteBackingFile: Class={0}; InstanceId={1}", fileBackedInstance.ClassDefinition.Name, fileBackedInstance.InstanceId);

            FileBackedDescriptor descriptor = NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.GetFrom(fileBackedInstance.ExtendedData);

            // A relative path arriving with a source repository connection in the extended
            // parameters is resolved through that connection's file location instead of this
            // connection's.
            if (!Path.IsPathRooted(descriptor.RelativePath) && NamedValueAccessor<SourceRepositoryConnectionAccessor, RepositoryConnection>.IsContainedIn(extendedParameters))
            {
                RepositoryConnection sourceRepositoryConnection = NamedValueAccessor<SourceRepositoryConnectionAccessor, RepositoryConnection>.GetFrom(extendedParameters);
                FileResourceManager fileResourceManager = new FileResourceManager(sourceRepositoryConnection);
                descriptor.RelativePath = fileResourceManager.GetFileLocation(fileBackedInstance);
            }

            // Throws FileNotFoundException here when the path is not a rooted, existing file and
            // falling back to the working directory is not allowed.
            CheckAndUpdateFileDescriptorRelativePath(connection, fileBackedInstance, descriptor, useConnectionWorkingDirectoryIfNotRooted);

            // If the resolved path has no file, the cached copy's descriptor is tried, and its
            // path is used only if that file exists.
            if (!File.Exists(descriptor.RelativePath))
            {
                //it may be in the cache already
                IECInstance cachedInstance = cache.Get(fileBackedInstance.ClassDefinition, fileBackedInstance.InstanceId);
                if (null != cachedInstance)
                {
                    FileBackedDescriptor cachedDescriptor = NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.GetFrom(cachedInstance.ExtendedData);

                    CheckAndUpdateFileDescriptorRelativePath(connection, cachedInstance, cachedDescriptor, useConnectionWorkingDirectoryIfNotRooted);

                    if (File.Exists(cachedDescriptor.RelativePath))
                    {
                        descriptor.RelativePath = cachedDescriptor.RelativePath;
                    }
                }
            }

            if (File.Exists (descriptor.RelativePath))
            {
                string relativePath;
                
                // forceToRepositoryRoot keeps only the file name, which places the file directly
                // in the working directory; otherwise the name goes under the containing folder's
                // path.
                if (forceToRepositoryRoot)
                    relativePath = Path.GetFileName(descriptor.RelativePath);
                else
                    relativePath = GetNewFileSystemResourceRelativePath(connection, fileBackedInstance, Path.GetFileName(descriptor.RelativePath),
                                                                  cache, insertOrUpdateRelatedInstances, writeModifiers, versions, ref extendedParameters, eventContext);

                string calculatedFileName = Path.Combine(WorkingDirectoryManager.Get(connection), relativePath);
                
                // The path lookup may have committed related instances, so the descriptor is
                // checked again and re-resolved through the connection if it is not a rooted,
                // existing file.
                if (insertOrUpdateRelatedInstances)
                {
                    CheckAndUpdateFileDescriptorRelativePath(connection, fileBackedInstance, descriptor, useConnectionWorkingDirectoryIfNotRooted);
                }

                // No copy is made when the source already sits at the computed target. Otherwise
                // the target directory is created if needed, any existing target file is
                // overwritten, and attributes are reset to Normal so flags from the source are not
                // carried over.
                if (descriptor.RelativePath != calculatedFileName)
                {
                    string directory = Path.GetDirectoryName(calculatedFileName);
                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }

                    s_log.trace("WriteBackingFile copying file : Source={0}; Target={1}", descriptor.RelativePath, calculatedFileName);
                    File.Copy(descriptor.RelativePath, calculatedFileName, true);
                    File.SetAttributes(calculatedFileName, FileAttributes.Normal);
                }

                // Both names are passed by ref, and the descriptor below uses whatever values this
                // call leaves in them.
                SetFileStandardAttributes(fileBackedInstance, changeSet, ref calculatedFileName, ref relativePath);

                // The descriptor now holds a path relative to the working directory, where before
                // it held an absolute source path, and its time comes from the target file.
                descriptor.RelativePath = relativePath;
                descriptor.LastUpdateTime = File.GetLastWriteTime(calculatedFileName);
                descriptor.PluginID = "Bentley.FsrECPlugin";
            }

            s_log.trace("EXIT WriteBackingFile: Class={0}; InstanceId={1}", fileBackedInstance.ClassDefinition.Name, fileBackedInstance.InstanceId);

        }

        /// <summary>
        /// A path counts as valid only if it is rooted and the file exists, so a relative path is
        /// always treated as invalid. An invalid path throws when the working-directory fallback is
        /// off, and is otherwise replaced by the connection's file location without checking that
        /// file again.
        /// </summary>
        private static void CheckAndUpdateFileDescriptorRelativePath(RepositoryConnection connection, IECInstance fileBackedInstance, FileBackedDescriptor descriptor, bool useConnectionWorkingDirectoryIfNotRooted)
        {
            //Check if path is rooted and file still exists
            bool resourceValid = Path.IsPathRooted(descriptor.RelativePath) && File.Exists(descriptor.RelativePath);
            if (!resourceValid)
            {
                if (!useConnectionWorkingDirectoryIfNotRooted)
                {
                    throw ThrowingPolicy.Apply(new FileNotFoundException("The specified resource path does not exist", descriptor.RelativePath));
                }
                
                UpdateFileDescriptor(connection, fileBackedInstance, descriptor);
            }
        }

        /// <summary>
        /// Overwrites the descriptor path with the file location that FileResourceManager gives for
        /// this instance on this connection.
        /// </summary>
        private static void UpdateFileDescriptor(RepositoryConnection connection, IECInstance fileBackedInstance, FileBackedDescriptor descriptor)
        {
            FileResourceManager manager = new FileResourceManager(connection);
            descriptor.RelativePath = manager.GetFileLocation(fileBackedInstance);
        }
    }




    #endregion //FSPersistenceProvider

}
