/*
 * Updates, inserts-or-updates and deletes EC instances in a file-system backed repository, keeping
 * backing files, folders and their descriptors in extended data in step with a shared instance
 * cache. An update finds the stored instance, by relationship endpoint or by instance id and
 * global id, then reconciles file and folder descriptors with the disk, commits recursively and
 * refreshes working directory metadata. Document-parent and folder-parent relationship instances
 * go through CommitResourceBackedRelationshipEndpoints, which rewrites the backing file or folder
 * under its new parent and purges the old file. A delete queries the repository for the instance
 * and its related instances, cascades along embedding and parent relationships, removes backing
 * resources, and raises change events around cache removal.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using Bentley.Collections;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence.FileSystemResource;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Logging;
using Bentley.ECSystem.Repository;
using Bentley.EC.Plugin;
using Bentley.Exceptions;
using Bentley.Logging;

namespace Bentley.FsrECPlugin
{
	public partial class FSPersistenceProvider : PersistenceProvider
	{
		/// <summary>
		/// Attaches, moves or detaches the parent of a resource-backed document or folder.
		/// instanceShouldExist picks update (true) or insert (false), and deletingInstance detaches
		/// with no new target. It returns the relationship instance the cache should reflect. For
		/// any other relationship class nothing is written.
		/// </summary>
		private IECInstance CommitResourceBackedRelationshipEndpoints
		(
		RepositoryConnection connection,
		WriteModifiers writeModifiers,
		IECRelationshipInstance clientInstance,
		System.Boolean instanceShouldExist,
		System.Boolean deletingInstance,
		InstanceCache cache,
		System.Boolean insertOrUpdateRelatedInstances,
		VersionManager versions,
		ref Bentley.Collections.IExtendedParameters extendedParameters,
		InstanceChangeEventContext eventContext
		)
		{
			Bentley.Logging.ILogger log = s_log;
			log.trace("CommitResourceBackedRelationshipEndpoints: Class={0}; InstanceId={1}", clientInstance.ClassDefinition.Name, clientInstance.InstanceId);
			// Both managers are created up front because the old location is read before the write
			// and compared with the new one after it.
			FileResourceManager fileResourceManager = new FileResourceManager(connection);
			FolderResourceManager folderResourceManager = new FolderResourceManager(connection);
			// True for the document-parent class and false for the folder-parent class; it selects
			// file or folder handling in every later branch.
			Boolean haveDocumentRelationship;

			// This method should only be called for resource backed relationship.
			if (ECClassHelper.AreEqual(RepositoryStandardClassesHelper.DocumentParentRelationshipClass(connection), clientInstance.ClassDefinition))
			{
				haveDocumentRelationship = true;
			}
			else if (ECClassHelper.AreEqual(RepositoryStandardClassesHelper.FolderParentRelationshipClass(connection), clientInstance.ClassDefinition))
			{
				haveDocumentRelationship = false;
			}
			else
			{
				// An update of an unrelated relationship class returns the cached copy, and an
				// insert returns the client instance untouched.
				if (instanceShouldExist)
				{
					return cache.Get(clientInstance);
				}
				else
				{
					return clientInstance;
				}
			}

			IECRelationshipInstance writableRelationshipInstance = null;
			// look for the relationship instance
			List<IECInstance> relationshipInstances = cache.Get((IECRelationshipClass)clientInstance.ClassDefinition, RelationshipEndpoint.Source, clientInstance.Source.ClassDefinition, clientInstance.Source.InstanceId);
			if (!instanceShouldExist)
			{
				// On insert, any existing parent link for the same source is a duplicate, so this
				// path allows a single parent per resource.
				if (relationshipInstances != null && relationshipInstances.Count > 0)
					throw ThrowingPolicy.Apply(new Bentley.EC.Persistence.Operations.DuplicateInstanceException());

				// Create Instance...
				writableRelationshipInstance = clientInstance.ClassDefinition.CreateInstance() as IECRelationshipInstance;
				// The new instance receives a copy of the client's property values, so later steps
				// change this instance and not the client's object.
				CopyInstanceData(connection, clientInstance, writableRelationshipInstance, ECInstanceHelper.GetAsPropertyAccessors(clientInstance), Bentley.EC.Persistence.LoadModifiers.None, true, extendedParameters);
			}
			else
			{
				if (relationshipInstances == null || relationshipInstances.Count == 0)
					throw ThrowingPolicy.Apply(new Bentley.EC.Persistence.Operations.InstanceDoesNotExistException());
				// With two or more parent links there is no single location to move from, so an
				// error is logged and the cached instance is returned without touching any file.
				if (relationshipInstances.Count > 1)
				{
					LoggerManager.LogSessionMessage(s_log, connection.Session, SEVERITY.LOG_ERROR, "CommitResourceBackedRelationshipEndpoints can not update resources for a resource backed instance with multiple parent folders.");
					return cache.Get(clientInstance.ClassDefinition, clientInstance.InstanceId);
				}

				// On update the existing link is reused, so the current source is taken from the
				// cache, not from the client.
				writableRelationshipInstance = (IECRelationshipInstance)relationshipInstances[0];
			}

			// Get the old absolute path of the document being modified
			IECInstance readOnlyDocInstance = cache.Get(writableRelationshipInstance.Source.ClassDefinition, writableRelationshipInstance.Source.InstanceId);
			if (readOnlyDocInstance == null)
			{
				throw ThrowingPolicy.Apply(new Bentley.EC.Persistence.Operations.InstanceDoesNotExistException("The relationship source instance " + clientInstance.Source.InstanceId + " does not exist"));
			}

			// If this instance is not resource backed we shouldn't do anything else...
			if ((haveDocumentRelationship) && (!NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.IsContainedIn(readOnlyDocInstance.ExtendedData)))
				return writableRelationshipInstance;
			else if ((!haveDocumentRelationship) && (!NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.IsContainedIn(readOnlyDocInstance.ExtendedData)))
				return writableRelationshipInstance;

			IECInstance writableTargetInstance = null;
			// NOTE: We do not have to check type because we are trying to move to a specific instance.
			// By checking instanceId we can ensure that type is correct.
			if (!deletingInstance)
			{
				writableTargetInstance = cache.Get(clientInstance.Target.ClassDefinition, clientInstance.Target.InstanceId, false, null);
				if (writableTargetInstance == null)
					throw ThrowingPolicy.Apply(new Bentley.EC.Persistence.Operations.InstanceDoesNotExistException("The relationship target instance " + clientInstance.Target.InstanceId + " does not exist"));
				if (!NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.IsContainedIn(writableTargetInstance.ExtendedData))
					throw new Bentley.Exceptions.ProgrammerException("You can not move a resource backed instance into an instance that is not currently folder backed.");
			}

			// The old path is captured before the write so that a changed location can be detected
			// and the old file purged afterwards.
			string sourceOutputPath;
			if (haveDocumentRelationship)
				sourceOutputPath = fileResourceManager.GetFileLocation(readOnlyDocInstance);
			else
				sourceOutputPath = folderResourceManager.GetFolderLocation(readOnlyDocInstance);

			// Existing links are cleared so the write sees only the new parent link added below;
			// on delete none is added and the resource is written with no parent.
			readOnlyDocInstance.GetRelationshipInstances().Clear();

			if (!deletingInstance)
			{
				// On update a fresh instance replaces the cached link rather than changing it in
				// place.
				if (instanceShouldExist)
				{
					writableRelationshipInstance = (IECRelationshipInstance)clientInstance.ClassDefinition.CreateInstance();
				}

				writableRelationshipInstance.Source = readOnlyDocInstance;
				writableRelationshipInstance.Target = writableTargetInstance;
				readOnlyDocInstance.GetRelationshipInstances().Add(writableRelationshipInstance);
			}

			// The write gets fresh extended parameters; the caller's extendedParameters are not
			// passed into this nested write.
			Bentley.Collections.IExtendedParameters myExtendedParameters = Bentley.Collections.ExtendedParameters.Create();
			if (haveDocumentRelationship)
			{
				WriteBackingFile(connection, readOnlyDocInstance, cache, insertOrUpdateRelatedInstances, writeModifiers, versions, true, deletingInstance, null, ref myExtendedParameters, eventContext);
			}
			else
			{
				WriteBackingFolder(connection, readOnlyDocInstance, cache, insertOrUpdateRelatedInstances, deletingInstance, writeModifiers, versions, ref myExtendedParameters, eventContext);
			}

			// Cleared again before caching, so the stored document carries no temporary link; the
			// link itself is returned to the caller.
			readOnlyDocInstance.GetRelationshipInstances().Clear();
			cache.Set(readOnlyDocInstance);

			//See if this was an update.
			bool documentStillResourceBacked = false;
			if (NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.IsContainedIn(readOnlyDocInstance.ExtendedData))
			{
				FileResourceManager fileResMgr = new FileResourceManager(connection);
				string newFilePath = fileResMgr.GetFileLocation(readOnlyDocInstance);

				documentStillResourceBacked = System.IO.File.Exists(newFilePath);
			}
			else if (NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.IsContainedIn(readOnlyDocInstance.ExtendedData))
			{
				FolderResourceManager folderResMgr = new FolderResourceManager(connection);
				string newFolderPath = folderResMgr.GetFolderLocation(readOnlyDocInstance);

				documentStillResourceBacked = System.IO.Directory.Exists(newFolderPath);
			}

			//If it was an update we should update the working directory.
			if (documentStillResourceBacked)
			{
				SetWorkingDirectoryMetadataFromExtendedData(connection, readOnlyDocInstance, versions);
			}

			//If it was a commit we need to clean up the existing document here.
			if ((haveDocumentRelationship) && (sourceOutputPath != fileResourceManager.GetFileLocation(readOnlyDocInstance)))
			{
				FileResourceManager.Purge(sourceOutputPath);
			}

			return writableRelationshipInstance;
		}

		/// <summary>
		/// Finds the stored instance for the client instance, reconciles its file and folder
		/// descriptors with the disk, then commits recursively. If no stored instance is found it
		/// throws InstanceDoesNotExistException.
		/// </summary>
		private void ExecuteUpdateOperation(
			RepositoryConnection connection,
			WriteModifiers writeModifiers,
			IECInstance clientInstance,
			ChangeSet changeSet,
			InstanceCache cache,
			System.Boolean insertOrUpdateRelatedInstances,
			VersionManager versions,
			ref Bentley.Collections.IExtendedParameters extendedParameters,
			System.Boolean removeExtendedDataFromInstances,
			InstanceChangeEventContext eventContext)
		{
			Bentley.Logging.ILogger log = s_log;
			log.trace("ENTER ExecuteUpdateOperation: Class={0}; InstanceId={1}", clientInstance.ClassDefinition.Name, clientInstance.InstanceId);

			IECInstance existingInstance;
			// Relationships go through endpoint handling as an update that must already exist and
			// is not a delete.
			IECRelationshipInstance rel = clientInstance as IECRelationshipInstance;
			if (rel != null)
			{
				existingInstance = this.CommitResourceBackedRelationshipEndpoints(connection, writeModifiers, rel, true, false, cache, insertOrUpdateRelatedInstances, versions, ref extendedParameters, eventContext);
			}
			else
			{
				// Ensure GlobalID's match (if required)
				String globalId = InstanceGlobalId.Get(clientInstance);
				// The conflict check runs only when both a global id and an instance id are
				// present.
				if (!string.IsNullOrEmpty(globalId) && !string.IsNullOrEmpty(clientInstance.InstanceId))
				{
					Boolean instanceIdMatches = false;
					Boolean globalIdMatches = false;
					String matchedInstanceGlobalId = String.Empty;

					// if the cache already contains an instance with the same ID or GlobalID bail out
					if (cache.Exists(clientInstance, out instanceIdMatches, out globalIdMatches, out matchedInstanceGlobalId))
					{
						String errorMed = String.Empty;
						if (instanceIdMatches && !globalIdMatches)
						{
							errorMed = string.Format(CultureInfo.CurrentCulture, "ExecuteUpdateOperation failure because Instance with InstanceId={0} already exists but with a different GlobalId", clientInstance.InstanceId);
						}
						else if (!instanceIdMatches && globalIdMatches)
						{
							errorMed = string.Format(CultureInfo.CurrentCulture, "ExecuteUpdateOperation failure because Instance with GlobalId={0} already exists but with different InstanceId", matchedInstanceGlobalId);
						}
						if (!string.IsNullOrEmpty(errorMed))
						{
							throw ThrowingPolicy.Apply(new Bentley.EC.Persistence.Operations.DuplicateInstanceException(errorMed));
						}
					}
				}

				// Passing the global id lets the lookup find the stored instance by global id even
				// when instance ids differ.
				existingInstance = cache.Get(clientInstance.ClassDefinition, clientInstance.InstanceId, InstanceGlobalId.Get(clientInstance));
			}

			if (existingInstance == null)
			{
				throw ThrowingPolicy.Apply(new Bentley.EC.Persistence.Operations.InstanceDoesNotExistException());
			}

			// With a global id, the client adopts the stored instance id, so later steps work with
			// the id already in the repository.
			if (!string.IsNullOrEmpty(InstanceGlobalId.Get(clientInstance)))
			{
				clientInstance.InstanceId = existingInstance.InstanceId;
			}

			// Called before the backing writes below, which receive the same extendedParameters.
			CreateProcessedInstancesList(ref extendedParameters);

			// write the resources as update might have realized the file or directory needs an update ...
			// if client provided an updated file structure then re-write the file backing the instance
			if ((0 < (writeModifiers & WriteModifiers.IncludeBackingFiles)) && NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.IsContainedIn(clientInstance.ExtendedData))
			{
				WriteBackingFile(connection, clientInstance, cache, insertOrUpdateRelatedInstances, writeModifiers, versions, true, false, changeSet, ref extendedParameters, eventContext);
			}
			// if existing instance implies a buildout exists then update the buildout in case
			else if (NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.IsContainedIn(existingInstance.ExtendedData))
			{
				// get a handle to the existing document backing the class
				FileBackedDescriptor desc = NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.GetFrom(existingInstance.ExtendedData);
				FileResourceManager fileResMgr = new FileResourceManager(connection);
				String filePath = fileResMgr.GetFileLocation(existingInstance);
				String relativeReqPath = desc.RelativePath;

				// Both paths are passed by ref, so the existence check and the descriptor update
				// below use whatever values this call leaves in them.
				SetFileStandardAttributes(clientInstance, changeSet, ref filePath, ref relativeReqPath);

				// A missing file drops the descriptor, so the instance is no longer treated as
				// file backed and the update still succeeds instead of failing.
				if (!System.IO.File.Exists(filePath))
				{
					// remove the extended data since the file does not exist on the BIS and let the update succeed
					NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.RemoveFrom(existingInstance);
					FileResourceManager.Purge(filePath);
				}
				else
				{
					// Update the descriptor's store relative path
					desc.RelativePath = relativeReqPath;
					// Update the LastUpdateTime to the current crawl time
					desc.LastUpdateTime = System.IO.File.GetLastWriteTime(filePath);
					// Update the Plugin ID
					desc.PluginID = "Bentley.FsrECPlugin";
				}
			}

			// Same pattern for folders under IncludeBackingFolders, except that a missing folder
			// only loses its descriptor and nothing is purged.
			if ((0 < (writeModifiers & WriteModifiers.IncludeBackingFolders)) && NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.IsContainedIn(clientInstance.ExtendedData))
			{
				WriteBackingFolder(connection, clientInstance, cache, insertOrUpdateRelatedInstances, false, writeModifiers, versions, ref extendedParameters, eventContext);
			}
			// if existing instance implies a buildout exists then update the buildout in case
			else if (NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.IsContainedIn(existingInstance.ExtendedData))
			{
				// get a handle to the existing document backing the class
				FolderBackedDescriptor desc = NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.GetFrom(existingInstance.ExtendedData);
				FolderResourceManager folderResMgr = new FolderResourceManager(connection);
				String folderPath = folderResMgr.GetFolderLocation(existingInstance);
				String relativeReqPath = desc.RelativePath;

				SetFolderStandardAttributes(clientInstance, ref folderPath, ref relativeReqPath);

				if (!System.IO.Directory.Exists(folderPath))
				{
					// remove the extended data since the folder does not exist on the BIS and let the update succeed
					NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.RemoveFrom(existingInstance);
				}
				else
				{
					// Update the descriptor's store relative path
					desc.RelativePath = relativeReqPath;
				}
			}

			// The commit result replaces existingInstance, so working directory metadata below is
			// taken from the committed instance.
			existingInstance = CommitInstanceRecursive(connection, clientInstance, changeSet, cache, insertOrUpdateRelatedInstances, writeModifiers, false, versions, ref extendedParameters, removeExtendedDataFromInstances, eventContext);

			//Set the Working directory meta data here!!
			SetWorkingDirectoryMetadataFromExtendedData(connection, existingInstance, versions);

			Bentley.Logging.ILogger log2 = s_log;
			log2.trace("EXIT ExecuteUpdateOperation: Class={0}; InstanceId={1}", clientInstance.ClassDefinition.Name, clientInstance.InstanceId);
		}

		/// <summary>
		/// Inserts when the cache holds no match for the client instance and updates otherwise;
		/// differentVersion is used only on the insert path.
		/// </summary>
		private void ExecuteInsertOrUpdateOperation(
		RepositoryConnection connection,
		WriteModifiers writeModifiers,
		IECInstance clientInstance,
        IECClass differentVersion,
		ChangeSet changeSet,
		InstanceCache cache,
		System.Boolean insertOrUpdateRelatedInstances,
		VersionManager versions,
		ref Bentley.Collections.IExtendedParameters extendedParameters,
		System.Boolean removeExtendedDataFromInstances,
		InstanceChangeEventContext eventContext)
		{
			if (!cache.Exists(clientInstance))
			{
				ExecuteInsertOperation(connection, writeModifiers, clientInstance, differentVersion, changeSet, cache, insertOrUpdateRelatedInstances, versions, ref extendedParameters, removeExtendedDataFromInstances, eventContext);
				return;
			}
			else
			{
				ExecuteUpdateOperation(connection, writeModifiers, clientInstance, changeSet, cache, insertOrUpdateRelatedInstances, versions, ref extendedParameters, removeExtendedDataFromInstances, eventContext);
				return;
			}
		}

		/// <summary>
		/// Overload that treats a missing instance as an error.
		/// </summary>
		private void ExecuteDeleteOperation(
		RepositoryConnection connection,
		WriteModifiers writeModifiers,
		IECInstance clientInstance,
		InstanceCache cache,
		ref Bentley.Collections.IExtendedParameters extendedParameters,
		InstanceChangeEventContext eventContext)
		{
			ExecuteDeleteOperation(connection, writeModifiers, clientInstance, cache, true /*throw on not exist*/, ref extendedParameters, eventContext);
		}

		/// <summary>
		/// Cascading calls pass bThrowOnNotExist as false, so a related instance that is already
		/// gone is skipped quietly.
		/// </summary>
		private void ExecuteDeleteOperation(
		RepositoryConnection connection,
		WriteModifiers writeModifiers,
		IECInstance clientInstance,
		InstanceCache cache,
		System.Boolean bThrowOnNotExist,
		ref Bentley.Collections.IExtendedParameters extendedParameters,
		InstanceChangeEventContext eventContext)
		{
			// Take a snapshot of the instance being deleted for class-level change notifications...
			IECInstance snapshotInstance = clientInstance;
			// A relationship delete first detaches the resource from its parent, with no target
			// required and the version manager taken from the connection's extended data.
			if (clientInstance is IECRelationshipInstance)
			{
				this.CommitResourceBackedRelationshipEndpoints(connection, writeModifiers, (IECRelationshipInstance)clientInstance, true, true, cache, true, NamedValueAccessor<VersionManager, VersionManager>.GetFrom(connection.ExtendedData), ref extendedParameters, eventContext);
			}

			// The query matches by global id when the instance has a non-null, non-empty one, and
			// by instance id otherwise.
			ECQuery query = new ECQuery(clientInstance.ClassDefinition);
			IECPropertyValue globalIdProperty = InstanceGlobalId.GetProperty(clientInstance);
			String globalIdValue = null;
			if (globalIdProperty != null && !globalIdProperty.IsNull)
			{
				globalIdValue = globalIdProperty.StringValue;
			}
			Boolean isGlobalIdDelete = !string.IsNullOrEmpty(globalIdValue);
			if (isGlobalIdDelete)
			{
				QueryHelper.WherePropertyExpressions(query, InstanceGlobalId.GetPropertyName(clientInstance.ClassDefinition), RelationalOperator.EQ, globalIdValue);
			}
			else
			{
				query.WhereClause.Add(new ECInstanceIdExpression(clientInstance.InstanceId));
			}

			if (globalIdProperty != null)
			{
				query.SelectClause.SelectedProperties.Add(globalIdProperty.Property);
			}
			// Related instances are requested so the result carries the relationships walked in
			// the cascade below.
			QueryHelper.SelectAllRelatedInstances(query, false, 1);

			// Results are disposed in the finally block even when a throw occurs; only the first
			// match is kept.
			QueryResults results = PersistenceServiceFactory.GetService().ExecuteQuery(connection, query, -1, Bentley.EC.Persistence.LoadModifiers.None);
			try
			{
				// An empty result with bThrowOnNotExist false returns at once: nothing is purged,
				// the cache is unchanged and no events are raised.
				if (results.Count == 0)
				{
					// The cache will have one instance even if the instance or any of it's relationship
					// don't exist on the server because instances are cached before being processed...
					if (bThrowOnNotExist)
					{
						if (isGlobalIdDelete)
						{
							throw ThrowingPolicy.Apply(new Bentley.EC.Persistence.Operations.InstanceDoesNotExistException("The Query for the instance with GlobalId " + globalIdValue + " did not return any instances."));
						}
						else
						{
							throw ThrowingPolicy.Apply(new Bentley.EC.Persistence.Operations.InstanceDoesNotExistException("The Query for the instance with instanceId " + clientInstance.InstanceId + " did not return any instances."));
						}
					}
					else
					{
						return;
					}
				}

				// From here clientInstance is the stored instance, with its relationships and
				// extended data, not the caller's object.
				clientInstance = results[0];
			}
			finally
			{
				if (results != null)
					results.Dispose();
			}

			List<IECRelationshipInstance> relationshipInstancesToBeDeleted = new List<IECRelationshipInstance>();
			ChangeSet existingFileChangeSet = null;
			ProcessedInstanceTracker existingFileProcessedInstances = null;
			Boolean bHaveExistingProcessedInstances = false;
			// The processed-instance tracker is used only when extendedParameters holds an input
			// change set under FSRInputChangeSet.
			if (null != extendedParameters)
			{
				bHaveExistingProcessedInstances = extendedParameters.TryGetValueAs<ChangeSet>(FSRInputChangeSet, out existingFileChangeSet);
			}
			if (bHaveExistingProcessedInstances)
			{
				existingFileProcessedInstances = NamedValueAccessor<ProcessedInstancesAccessor, ProcessedInstanceTracker>.GetFrom(extendedParameters);
			}

			// Embedding cascades to the embedded side: with Backward strength, when this instance
			// is the target its source is deleted; with Forward strength, when it is the source
			// its target is deleted. For parent relationships where this is the parent, the child
			// is deleted. Each relationship is queued for removal.
			foreach (IECRelationshipInstance relationshipInstance in clientInstance.GetRelationshipInstances())
			{
				IECRelationshipClass relationshipClass = (IECRelationshipClass)relationshipInstance.ClassDefinition;

				if (StrengthType.Embedding == relationshipClass.Strength)
				{
					if (ECInstanceHelper.AreEqual(clientInstance, relationshipInstance.Target) && relationshipClass.StrengthDirection == RelatedInstanceDirection.Backward)
					{
						ExecuteDeleteOperation(connection, writeModifiers, relationshipInstance.Source, cache, /* throw on not exist? */false, ref extendedParameters, eventContext);
						if (bHaveExistingProcessedInstances)
						{
							MarkAsProcessed(existingFileChangeSet, relationshipInstance, existingFileProcessedInstances);
						}
					}
					else if (ECInstanceHelper.AreEqual(clientInstance, relationshipInstance.Source) && relationshipClass.StrengthDirection == RelatedInstanceDirection.Forward)
					{
						ExecuteDeleteOperation(connection, writeModifiers, relationshipInstance.Target, cache, /* throw on not exist? */false, ref extendedParameters, eventContext);
						if (bHaveExistingProcessedInstances)
						{
							MarkAsProcessed(existingFileChangeSet, relationshipInstance, existingFileProcessedInstances);
						}
					}
				}
				else if (ECClassHelper.AreEqual(relationshipClass, RepositoryStandardClassesHelper.FolderParentRelationshipClass(connection)) || ECClassHelper.AreEqual(relationshipClass, RepositoryStandardClassesHelper.DocumentParentRelationshipClass(connection)))
				{
					if (ECInstanceHelper.AreEqual(clientInstance, relationshipInstance.Target))
					{
						ExecuteDeleteOperation(connection, writeModifiers, relationshipInstance.Source, cache, /* throw on not exist? */false, ref extendedParameters, eventContext);
						if (bHaveExistingProcessedInstances)
						{
							MarkAsProcessed(existingFileChangeSet, relationshipInstance, existingFileProcessedInstances);
						}
					}
				}

				relationshipInstancesToBeDeleted.Add(relationshipInstance);
			}

			// Cache removal waits until the walk over clientInstance's relationships has finished.
			foreach (IECRelationshipInstance relationshipInstance in relationshipInstancesToBeDeleted)
			{
				cache.RemoveInstance(relationshipInstance);
			}

			// If ExtendedData is a FileBackedDescriptor then delete backing file
			if (NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.IsContainedIn(clientInstance.ExtendedData))
			{
				FileResourceManager fileResMgr = new FileResourceManager(connection);
				try
				{
					fileResMgr.Purge(clientInstance);
				}
				catch (System.UnauthorizedAccessException exceptionLocalizer)
				{
					throw new Bentley.EC.Persistence.Operations.InsufficientPrivilegesException(exceptionLocalizer.Message, exceptionLocalizer);
				}
			}

			// If ExtendedData is a FolderBackedDescriptor then delete backing folder
			if (NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.IsContainedIn(clientInstance.ExtendedData))
			{
				FolderResourceManager folderResMgr = new FolderResourceManager(connection);
				String sFolderPath = folderResMgr.GetFolderLocation(clientInstance);
				//Only delete the folder if it contains only the manifest.xml file which will be the case when 
				//no other documents existed here.
				if (System.IO.Directory.Exists(sFolderPath) && System.IO.Directory.GetFileSystemEntries(sFolderPath).Length <= 1)
				{
					try
					{
						System.IO.Directory.Delete(sFolderPath, true);
					}
					catch (System.UnauthorizedAccessException exceptionLocalizer)
					{
						throw new Bentley.EC.Persistence.Operations.InsufficientPrivilegesException(exceptionLocalizer.Message, exceptionLocalizer);
					}
				}

				// Trailing backslashes and spaces are trimmed so GetDirectoryName yields the
				// parent: "root\A\B\" becomes "root\A\B", whose parent is "root\A".
				if (sFolderPath.EndsWith("\\", StringComparison.OrdinalIgnoreCase))
					sFolderPath = sFolderPath.TrimEnd(new Char[] { ' ', '\\' });

				// Folder metadata is removed only when the parent directory exists.
				if (System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(sFolderPath)))
					ManifestXmlDocument.RemoveFolderMetaData(sFolderPath);
			}

			Boolean isRelationshipInstance = clientInstance is IECRelationshipInstance;

			// Only fire the Indiviudal event if the module has been captured for the IChangeSet and the indiviual event hasn't been handled...
			Boolean isModuleCaptured = false;
			// Preview listeners may capture the delete for later; a capture sets isModuleCaptured
			// and suppresses the individual changing and changed events below.
			if (eventContext.HaveAtLeastOneChangePreviewListener)
			{
				GetChangeEventProcessingStatusAfterEventPreview(clientInstance, isRelationshipInstance, ChangeSetElementState.Deleted, eventContext, out isModuleCaptured);
			}

			// only call on instance changing and on instance changed if individual event was
			// not captured for later processing and there is at least one listener
			bool passChangeEvent = !isModuleCaptured &&
								   (eventContext.HaveAtLeastOneChangingListener ||
									eventContext.HaveAtLeastOneChangedListener);

			IECRelationshipInstance changingRelationshipInstance = null;

			// For relationships, the cached copy without its relationships is used for the events
			// and for removal.
			if (isRelationshipInstance)
			{
				clientInstance = cache.Get(clientInstance, /* do not include relationships */false, null);
				changingRelationshipInstance = clientInstance as IECRelationshipInstance;
			}

			if (passChangeEvent)
			{
				if (eventContext.HaveAtLeastOneChangingListener)
				{
					if (isRelationshipInstance)
					{
						eventContext.ChangeEventManager.OnRelationshipChanging(changingRelationshipInstance, changingRelationshipInstance, ChangeSetElementState.Deleted);
					}
					else
					{
						eventContext.ChangeEventManager.OnInstanceChanging(snapshotInstance, snapshotInstance, ChangeSetElementState.Deleted);
					}
				}
			}

			// remove the instance from the cache
			cache.RemoveInstance(clientInstance);

			// again, only call listeners if we're the ultimate handler and there is at least one listener
			if (passChangeEvent)
			{
				if (eventContext.HaveAtLeastOneChangedListener)
				{
					if (isRelationshipInstance)
					{
						eventContext.ChangeEventManager.OnRelationshipChanged(changingRelationshipInstance, ChangeSetElementState.Deleted);
					}
					else
					{
						// Property differences for the deleted instance are built from the
						// snapshot's values.
						IList<PropertyValueDifference> propertyValueDifferences = InstanceChangeEventManager.ConstructPropertyValueDifferencesFromPropertyValues(snapshotInstance);
						eventContext.ChangeEventManager.OnInstanceChanged(snapshotInstance, propertyValueDifferences, ChangeSetElementState.Deleted);
					}
				}
			}
		}

		/// <summary>
		/// Finds the change-set copy of the relationship's source by its key and marks it
		/// processed; if the change set has no instance with that key, nothing is marked.
		/// </summary>
		private static void MarkAsProcessed(ChangeSet changeSet, IECRelationshipInstance relationshipInstance, ProcessedInstanceTracker processedInstances)
		{
			ECTypedKey sourceKey = Bentley.EC.Persistence.Utility.CreateECObjectsKey(relationshipInstance.Source);
			IECInstance sourceInstance = changeSet.FindInstance(sourceKey);
			if (null != sourceInstance)
			{
				processedInstances.MarkProcessed(sourceInstance);
			}
		}
	}
}
