namespace Bentley.FsrECPlugin
{
	using System.IO;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing.Imaging;

	using Bentley.Collections;
	using Bentley.ECObjects.Instance;
	using Bentley.ECObjects.Schema;
	using Bentley.ECObjects.Standards;
	using Bentley.ECObjects.Transformation;
	using SchemaGraphFactory = Bentley.ECObjects.Transformation.SchemaGraphFactory;
	using static Bentley.ECObjects.ECObjectsException;
	using Bentley.ECSystem;
	using Bentley.ECSystem.Extensibility;
	using Bentley.ECSystem.Logging;
	using Bentley.ECSystem.Repository;
	using Bentley.Exceptions;
	using Bentley.EC.Persistence;
	using Bentley.EC.Persistence.FileSystemResource;
	using Bentley.EC.Persistence.Operations;
	using Bentley.EC.Persistence.Query;
	using Bentley.EC.Plugin;
	using Bentley.Logging;
	using BE = Bentley.ECObjects;

	// Implements the IECPersistenceProvider interface
	//  This class is loaded by the ECObjects ECPluginService
	public partial class FSPersistenceProvider : PersistenceProvider
	{
		///////////////////////////////////////////////////////////////////////////////
		// Implementation of BackingFile operations in PersistenceProvider
		///////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Exports the backing file of the passed compound instance to the directory specified in operation.ExportPath.
		/// Preserve the file name of the exported file same as its backing file name.
		/// </summary>
		/// <param name="connection">repository on which the operation has to be performed.</param>
		/// <param name="clientInstance">iECInstance that is the item to be exported. It should be FileBacked.</param>
		/// <param name="cache">cache created using the connection</param>
		/// <param name="operation">The ExportBackingFileOperation</param>
		private void ExecuteExportBackingFileOperation(RepositoryConnection connection,
			IECInstance clientInstance, InstanceCache cache, ExportBackingFileOperation operation)
		{
			if (operation.ExportPath == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException("operation.ExportPath"));

			if (!Directory.Exists(operation.ExportPath))
				throw ThrowingPolicy.Apply(new DirectoryNotFoundException(operation.ExportPath));

			IECInstance instance = cache.GetInstance(clientInstance.ClassDefinition, clientInstance.InstanceId);
			if (instance == null)
				throw ThrowingPolicy.Apply(new InstanceDoesNotExistException());

			if (!NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.IsContainedIn(instance.ExtendedData))
			{
				throw ThrowingPolicy.Apply(new ResourceNotExistException("A file resource does not exist for instance "
					+ instance.InstanceId + " of class " + instance.ClassDefinition.Name));
			}
			// The descriptor check above already raises an error when the instance is not
			// file-backed.
			NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.GetFrom(instance.ExtendedData);

			FileResourceManager frm = new FileResourceManager(connection);
			string sourceFile = frm.GetFileLocation(instance);
			if (!File.Exists(sourceFile))
			{
				throw ThrowingPolicy.Apply(new ResourceNotExistException("A file resource does not exist for instance "
					+ instance.InstanceId + " of class " + instance.ClassDefinition.Name));
			}
			// The exported copy keeps the backing file's own name. For example, a source of
			// "a/b/x.dgn" with the export path "d" gives "d/x.dgn".
			string destFile = Path.Combine(operation.ExportPath, Path.GetFileName(sourceFile));
			// Overwrite it - next file written could have the same name and need to be written to.
			File.Copy(sourceFile, destFile, true);

		}

		/// <summary>
		/// Retrieves the backing file for the passed compound instance.
		/// </summary>
		/// <param name="connection">repository on which the operation has to be performed.</param>
		/// <param name="clientInstance">iECInstance whose backing file is retrieved. It should be FileBacked.</param>
		/// <param name="cache">cache created using the connection</param>
		/// <param name="operation">The RetrieveBackingFileOperation</param>
		private void ExecuteRetrieveBackingFileOperation(RepositoryConnection connection,
			IECInstance clientInstance, InstanceCache cache, RetrieveBackingFileOperation operation)
		{
			IECInstance instance = cache.GetInstance(clientInstance.ClassDefinition, clientInstance.InstanceId);
			if (instance == null)
				throw ThrowingPolicy.Apply(new InstanceDoesNotExistException());

			if (!NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.IsContainedIn(instance.ExtendedData))
			{
				// When the caller asked to ignore items that are not file-backed, such an item
				// returns quietly without any error.
				if (!operation.IgnoreIfNotFileBacked)
				{
					throw ThrowingPolicy.Apply(new ResourceNotExistException("A file resource does not exist for instance "
						+ instance.InstanceId + " of class " + instance.ClassDefinition.Name));
				}

				return;
			}

			FileBackedDescriptor descriptor = NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.GetFrom(instance.ExtendedData);
			FileResourceManager frm = new FileResourceManager(connection);

			string relativePath = descriptor.RelativePath;
			string fileName = frm.GetFileLocation(clientInstance);

			if (!File.Exists(fileName))
			{
				throw ThrowingPolicy.Apply(new ResourceNotExistException("A file resource does not exist for instance "
					+ instance.InstanceId + " of class " + instance.ClassDefinition.Name));
			}

			// Since we are making a local copy of the item we set the LastWrite as being synchronized with the
			//	repository.  If someone writes to the file it will change the value  and will be sent back to the repository
			//	if the client saves.
			frm.SetAsSynchronizedWithRepository(clientInstance, "Bentley.FsrECPlugin", relativePath, File.GetLastWriteTime(fileName));
		}

		/// <summary>
		/// Removes the backing file for the passed compound instance.  
		/// </summary>
		/// <param name="connection">repository on which the operation has to be performed.</param>
		/// <param name="clientInstance">iECInstance whose backing file is removed.</param>
		/// <param name="cache">cache created using the connection</param>
		/// <param name="operation">The RemoveBackingFileOperation</param>
		private void ExecuteRemoveBackingFileOperation(RepositoryConnection connection,
			IECInstance clientInstance, InstanceCache cache, RemoveBackingFileOperation operation)
		{
			IECInstance instance = cache.GetInstance(clientInstance.ClassDefinition, clientInstance.InstanceId);
			if (instance == null)
				throw ThrowingPolicy.Apply(new InstanceDoesNotExistException());

			// An instance that is not file-backed has no file to purge, so removal does nothing
			// and raises no error.
			if (!NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.IsContainedIn(instance.ExtendedData))
				return;

			FileResourceManager frm = new FileResourceManager(connection);

			try
			{
				frm.Purge(instance);
			}
			catch (UnauthorizedAccessException ex)
			{
				// An access-denied failure during purge is rethrown as a privileges error, with
				// the original kept as the inner exception. The descriptors are then left in
				// place, because their removal below happens only after the purge succeeds.
				throw new InsufficientPrivilegesException(ex.Message, ex);
			}

			// The backing file is deleted
			// Remove the file backed descriptor from extended data
			NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.RemoveFrom(clientInstance);

			// The instance in the cache is changed as well.  This doesn't change the other instances 	
			//	out there.
			NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.RemoveFrom(instance);

			// The cached instance is stored back so that later lookups see it without the
			// descriptor.
			cache.Set(instance);
		}

		/// <summary>
		/// Refreshes the instance.
		/// 
		///     One problem with how we are setup is that the GetByteArray functions on individual ecinstances don't notify anything
		///     that a lazy property has been cached.  There is no way for us to respond to such a request - at least not without dipping
		///     into the ecobjects routines.
		/// 
		///     Also properties are not shared between ecinstances representing the same object.  What one sees about a lazy property
		///     another does not.
		/// </summary>
		/// <param name="connection">repository on which the operation has to be performed.</param>
		/// <param name="clientInstance">iECInstance that is the item to be refreshed.</param>
		/// <param name="cache">cache created using the connection</param>
		/// <param name="operation">The RefreshInstanceOperation</param>
		private void ExecuteRefreshInstanceOperation(RepositoryConnection connection, IECInstance clientInstance,
			InstanceCache cache, RefreshInstanceOperation operation, LoadModifiers loadModifiers)
		{
			IECInstance instance = cache.GetInstance(clientInstance.ClassDefinition, clientInstance.InstanceId);
			if (instance == null)
				throw ThrowingPolicy.Apply(new InstanceDoesNotExistException());

			// Only properties present on the client instance are refreshed. Properties the client
			// never loaded stay unloaded.
			List<string> accessStrings = new List<string>();
			foreach (IECPropertyValue pv in clientInstance)
			{
				accessStrings.Add(pv.AccessString);
			}

			// Data flows from the cached instance into the client instance.
			CopyInstanceData(connection, instance, clientInstance, accessStrings, loadModifiers, false, null);

			// Since the work is done instance side no need to update anything in the cache.
		}

		/// <summary>
		/// Performs a datasource query against the user instance cache, returns a list of EC instances
		/// as a result.  The IECPersistenceProvider may return a instance other than IECInstance if it
		/// so desires as long as it implements that interface.  It may choose a more specialized derived
		/// interface for performance, extensibility or to supply a feature such as a watch notification, etc.
		/// 
		/// Derived classes can change all aspects of how the query is evaluated, they may ignore the initial
		/// seed of the query.  They Add specialized behaviors by handling compound match criteria, predefined
		/// properties within the search criteria, etc.  For the simple cases of a very light derived user 
		/// instance cache case, the Ecobjects evaluation routines can be called to produce the result set.
		/// 
		/// Known issues/Hacks
		/// 
		///     - Right now owning projects that don't match the original query are not returned if they
		///       own data that we are returning.  If data the user asks for is part of a compound object
		///       we need to return that compound object to him! 
		///   
		///     - At present there is no file watching/polling code.   This means that if a non SE user goes
		///       to a share directory, an administrator can come in and open that project.  If the non SE user
		///       then attempts to open the project it will open the data temporarily for exclusive modification
		///       right out from under the non SE user.   For now the last person who saves the project wins
		///       but if the administrator doesn't make any wholistic changes then the non SE user's
		///       changes are actually what gets thrown away.
		/// 
		///     - From the client we optimize out readonly files/directories by not putting them in the cache.   Only
		///       files/directories we can write is put in the cache.  This means that if a ClientSpecific query is issued
		///       and a file not writable supplies the one object that matches the query - it won't be noted as a match
		///       since the file won't be in the cache.
		///       
		///     - The link between a projects location and it's "app moniker" is broken so we don't know if a Location/Backing file
		///       attribute is local or not.
		///    
		/// </summary>
		/// <param name="connection">Used to retrieve ownership information.</param>
		/// <param name="query">The ECQuery to run against the user/client instance cache.</param>
		/// <param name="pageSize">The initial page size.  ECPersistenceProvider derived classes can
		/// implement and return a ECPageableQueryResult instead of a normal ECQueryResult.   The initial
		/// page size can be used to alter how many instances returned in the first page should the derivation 
		/// of ECQueryResult have pagable capabilities.</param>
		/// <param name="loadModifiers">Modifiers ECPersistenceProviders may take into account when implementing
		/// query support.  See LoadModifers definition for more details.</param>
		/// <param name="extendedParameters">Extended parameters as passed by the client in addition to
		/// LoadModifers.  Other than standard derived behavior these tend to be rarely supported
		/// parameters.</param>
		/// <returns>ECQueryResult containing the result of matching instances against the user/client cache.</returns>
		public override QueryResults ExecuteQuery(RepositoryConnection connection, ECQuery query,
			int pageSize, LoadModifiers loadModifiers, IExtendedParameters extendedParameters)
		{
			if (null == connection)
				throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

			if (null == query)
				throw ThrowingPolicy.Apply(new ArgumentNullException("query"));

			// would prefer not to have to construct this just to check that we support the connection.
			FSRepositoryProvider fsp = new FSRepositoryProvider();

			// Returning null rather than throwing leaves the query to other providers in the
			// stack.
			if (false == fsp.SupportsConnection(connection))
				return null;    // Other providers may be in the stack...

			// Queries run only against an open repository. Any other state throws.
			if (ConnectionState.Open != fsp.GetState(connection, null))
				throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));

			// Used when we need to query against a file/folder's properties.   It caches these so we don't have
			//	to open a file/folder directory very often!   This is the main reason to use the instance
			//	cache over working with the instances directly.
			InstanceCache cache = InstanceCache.GetInstance(connection);

			List<IECInstance> instances = new List<IECInstance>();
			// This path cache is shared by every search class in one query, so paths resolved for
			// one class are reused by the next.
			Dictionary<string, string> pathCache = new Dictionary<string, string>();

			foreach (SearchClass objectClass in query.SearchClasses)
			{
				instances.AddRange(EvaluateWhereCriteria(connection, cache, objectClass.Class,
					objectClass.IsPolymorphic, query, pathCache));
			}

			// If there are no search classes in the query, only monikers are evaluated.
			if (0 == query.SearchClasses.Count)
			{
				instances.AddRange(GetInstancesMatchingMonikers(connection, cache, null, false, query, pathCache));
			}

			return new QueryResults(connection, instances.Count, pageSize,
				new ResultSetSupplier(connection, loadModifiers, cache, instances, query),
				query);
		}

		/// <summary>
		/// Evaluates the where criteria and returns a result set of IECInstances.
		/// 
		///	Note that this is not marked a public - keep it that way!  It confuses derived classes.  Use ExecuteQuery.
		/// </summary>
		/// <param name="connection">The RespositoryConnection.</param>
		/// <param name="cache">The InstanceCache to use to evaluate cache against.</param>
		/// <param name="query">The ECQuery to evaluate against the cache.</param>
		/// <param name="pathCache">The pathCache from a previous query.</param>
		/// <returns></returns>
		private List<IECInstance> EvaluateWhereCriteria(RepositoryConnection connection, InstanceCache cache,
			IECClass forClass, bool isForClassPolyMorphic, ECQuery query, Dictionary<string, string> pathCache)
		{
			List<IECInstance> instances = new List<IECInstance>();
			int maxCount = query.MaxResults;

			if (0 == maxCount)
				return instances;

			// "Where" is referred to in code as WhereCriteria, but may refer to the entire query through ECQuery.WhereCriteria.
			WhereCriteria queryCriteria = query.WhereClause;
			// A MaxResults of -1 means no limit. A value of 0 has already returned an empty list
			// above. Any other value caps the result count and is checked before each step that
			// adds more instances.
			bool useMaxResults = (-1 != maxCount);

			// An InstanceCount query never looks at stored items of the class. It returns one
			// synthetic count instance per class instead.
			if (true == ECClassHelper.AreEqual(forClass, StandardClassesHelper.InstanceCountClass))
			{
				instances.AddRange(CountInstances(connection, cache, query));
				return instances;
			}

			// Find all the instances for classes that are in the class hierarchy we are searching for.

			//	For the moment we don't have a query cache.
			SortedList<string, IECInstance> queriedForClassInstances =
				cache.Get(forClass, false, null);

			// For an exact-class query, a missing or empty class list means nothing can match. A
			// polymorphic query still has to look at derived classes.
			if (false == isForClassPolyMorphic)
			{
				// If we are querying for an exact match and we don't have any instances for this class then 
				//	there is nothing to evaluate we can just quit!
				if ((null == queriedForClassInstances) || (0 == queriedForClassInstances.Count))
					return instances;
			}

			// Direct Instance Queries:
			// ECInstanceId may come in through both the WhereCriteria and the RelatedCriteria on ECQuery.

			// Find all the instances for classes PolyMophically related to this one.
			// Evaluate against all constraints for a cache hit
			//
			// Deal with cache version of instanceId = instanceId
			// We evaluate here to support the direct instance query/ECInstanceId query cases -
			//	which although it could be evaluated satisfactorily using whatever mechanisms providers
			//	apply to literal comparisons it has to be evaluated here for cache queries.
			if (1 == queryCriteria.Count && queryCriteria[0] is ECInstanceIdExpression)
			{
				// The right side of an ECInstanceIdExpression holds an array of ids. Each id is
				// looked up on its own, so a query naming several ids returns the union of their
				// matches.
				string[] instanceIds = (string[])((Expression)queryCriteria[0]).RightSide;
				List<IECClass> derivedClasses = null;
				// The list stays null for an exact-class query, so AddInstancesMatchingId looks
				// only in the exact class list.
				if (isForClassPolyMorphic)
					derivedClasses = cache.GetDerivedClasses(forClass);

				foreach (string instanceId in instanceIds)
				{
					if (useMaxResults && instances.Count >= maxCount)
						break;

					// Passing true for findMultipleInstances makes derived classes get searched
					// even after an exact-class hit. The cap is checked only before each id, not
					// inside the call.
					instances.AddRange(AddInstancesMatchingId(cache, instanceId,
						queriedForClassInstances, derivedClasses, true, pathCache, maxCount));
				}
			}
			// Related Instance Queries:
			// The result is all instances related to the queryId.
			// Only handles those of the form Related == ECInstanceId, not 'or' or 'and'
			//	Basically no compound expressions are supported by the storage provider.
			else if ((1 == queryCriteria.Count && queryCriteria[0] is RelatedCriterion) &&
				(1 == ((RelatedCriterion)queryCriteria[0]).RelatedWhereCriteria.Count &&
				((RelatedCriterion)queryCriteria[0]).RelatedWhereCriteria[0] is ECInstanceIdExpression))
			{
				RelatedCriterion relatedCriterion = (RelatedCriterion)queryCriteria[0];
				string[] instanceIds = 
					(string[])((Expression)relatedCriterion.RelatedWhereCriteria[0]).RightSide;

				List<IECRelationshipInstance> relatedInstances = new List<IECRelationshipInstance>();
				// By default the related instances sit at the target end of the relationship. A
				// Backward query looks them up at the source end instead.
				RelationshipEndpoint direction = RelationshipEndpoint.Target;

				// If we need to query negatively along the relationship then swap search direction
				if (relatedCriterion.RelatedClassSpecifier.RelatedDirection == RelatedInstanceDirection.Backward)
					direction = RelationshipEndpoint.Source;

				foreach (string instanceId in instanceIds)
				{
					// The cache returns the relationship instances that touch this id at the
					// chosen end. A null result means there are none and is skipped.
					List<IECInstance> temp = cache.Get(relatedCriterion.RelatedClassSpecifier.RelationshipClass,
						direction, relatedCriterion.RelatedClassSpecifier.RelatedClass, instanceId);

					if (temp != null)
					{
						foreach (IECRelationshipInstance instance in temp)
						{
							relatedInstances.Add(instance);
						}
					}
				}

				// Now for all the related instances find the files/folders that match our criteria
				//	and return them.
				IECInstance foundInstance = null;
				foreach (IECRelationshipInstance relationshipInstance in relatedInstances)
				{
					string sid;
					IECClass forRelatedClass; // Use class as seed to query

					// The id and class come from the same end the lookup used, so they name the
					// related item rather than the queried seed.
					if (direction == RelationshipEndpoint.Source)
					{
						sid = relationshipInstance.Source.InstanceId;
						forRelatedClass = relationshipInstance.Source.ClassDefinition;
					}
					else
					{
						sid = relationshipInstance.Target.InstanceId;
						forRelatedClass = relationshipInstance.Target.ClassDefinition;
					}

					if (useMaxResults && instances.Count >= maxCount)
						break;

					SortedList<string, IECInstance> sortedInstanceListForCurrentClass = null;

					// An exact-class query always searches the list for the queried class. A
					// polymorphic query searches only when the related item's class is the queried
					// class or derives from it. Otherwise the list stays null and the item is
					// skipped.
					if (isForClassPolyMorphic == false)
					{
						sortedInstanceListForCurrentClass = queriedForClassInstances;
					}
					else
					{
						if (forRelatedClass.Is(forClass))
						{
							sortedInstanceListForCurrentClass = cache.Get(forRelatedClass, false, null);
						}
					}

					if (sortedInstanceListForCurrentClass != null)
					{
						// TryGetValue sets foundInstance to null on a miss, so a hit from an
						// earlier relationship never carries over.
						sortedInstanceListForCurrentClass.TryGetValue(sid, out foundInstance);

						if (foundInstance != null)
						{
							// The list entry is swapped for the one that cache.Get returns with
							// the flag set to true. The pathCache is shared across the whole
							// query.
							foundInstance = cache.Get(foundInstance, true, pathCache);
							instances.Add(foundInstance);
						}
					}
				}
			}
			// Query for Monikers - 80k+ items!
			// This evaluates the where clause by parsing it and comparing the pieces
			//	individually. It's a performance win to pull them out and compare them individually!
			//	Whether the moniker is a file system path or GE object id it pulls them both out
			//	and performs matches.
			else if ((1 == queryCriteria.Count && queryCriteria[0] is MonikerExpression))
			{
				instances.AddRange(GetInstancesMatchingMonikers(connection, cache, forClass, isForClassPolyMorphic, query, pathCache));
			}
			// Physical files, "Ids"
			//
			// Do direct comparisons against a lightweight non-type
			else
			{
				// A null list means no instances of the exact class are cached. Derived classes
				// are still searched below when the query is polymorphic.
				bool useClassTypeInQuery = (null != queriedForClassInstances) ? true : false;

				// If we have exact instances of the class queried for recalled from cache.
				if (true == useClassTypeInQuery)
				{
					foreach (IECInstance instance in queriedForClassInstances.Values)
					{
						if (useMaxResults && instances.Count >= maxCount)
							break;

						// Exact-class instances are tested first, so they fill the capped result
						// ahead of derived-class instances.
						if (true == EvaluationHelper.IsMatch(cache, instance, queryCriteria))
							instances.Add(instance);
					}
				}

				if (true == isForClassPolyMorphic)
				{
					IList<IECClass> derivedClasses = cache.GetDerivedClasses(forClass);

					if (null != derivedClasses)
					{
						foreach (IECClass derivedClass in derivedClasses)
						{
							if (useMaxResults && instances.Count >= maxCount)
								break;

							// If we have instances of the class queried for recalled from cache.
							SortedList<string, IECInstance> queriedForDerivedClassInstances =
										cache.Get(derivedClass, false, null);

							if (null != queriedForDerivedClassInstances)
							{
								foreach (IECInstance instance in queriedForDerivedClassInstances.Values)
								{
									if (useMaxResults && instances.Count >= maxCount)
										break;

									if (EvaluationHelper.IsMatch(cache, instance, queryCriteria))
										instances.Add(instance);
								}
							}
						}
					}
				}
			}

			return instances;
		}

		private List<IECInstance> GetInstancesMatchingMonikers(RepositoryConnection connection,
			InstanceCache cache, IECClass forClass, bool isPolymorphic, ECQuery query,
			Dictionary<string, string> pathCache)
		{
			List<IECInstance> instances = new List<IECInstance>();
			int maxCount = query.MaxResults;

			if (0 == maxCount)
				return instances;

			// "Where" is referred to in code as WhereCriteria, but may refer to the entire query through ECQuery.WhereCriteria.
			WhereCriteria queryCriteria = query.WhereClause;
			bool useMaxResults = (-1 != maxCount);

			if (1 == queryCriteria.Count && queryCriteria[0] is MonikerExpression)
			{
				MonikerExpression moniker = (MonikerExpression)queryCriteria[0];
				string[] monikerSet = moniker.MonikerSet;

				foreach (string m in monikerSet)
				{
					if (useMaxResults && instances.Count >= maxCount)
						break;

					IECInstance instance = null;
					// A permanent moniker converts to a typed key. When conversion gives null, the
					// string is tried as a location moniker, meaning a file or folder path, below.
					ECTypedKey key = MonikerSupport.ConvertPermanentMonikerToKey(connection.RepositoryIdentifier.Location, m);
					if (null != key)
					{
						if (null != forClass)
						{
							// A class matches only when both the class name and the schema name
							// agree. A same-named class from another schema does not match.
							if (forClass.Name == key.ClassName && forClass.Schema.Name == key.SchemaName)
							{
								instance = cache.Get(forClass, key.InstanceId, true, pathCache);
								if (null != instance)
									instances.Add(instance);
							}
							else if (isPolymorphic)
							{
								foreach (IECClass derivedClass in cache.GetDerivedClasses(forClass) ?? new List<IECClass>())
								{
									if (useMaxResults && instances.Count >= maxCount)
										break;

									if (derivedClass.Name == key.ClassName && derivedClass.Schema.Name == key.SchemaName)
									{
										instance = cache.Get(derivedClass, key.InstanceId, true, pathCache);
										if (null != instance)
											instances.Add(instance);
									}
								}
							}
						}
						else
						{
							// With no class filter, the key alone identifies the instance. A null
							// from the cache is dropped rather than added.
							instance = cache.GetInstance(key, true, pathCache);
							if (null != instance)
								instances.Add(instance);
						}
					}
					else if (MonikerSupport.ValidateLocationMoniker(connection.RepositoryIdentifier.Location, m))
					{
						ECTypedKey metaDataFileKey = null;

						// A path is checked as a file first and then as a folder. A path that is
						// neither yields no key and adds nothing.
						if (true == File.Exists(m))
						{
							FileMetaData metaData = ManifestXmlDocument.GetFileMetaData(m);
							if (null != metaData)
								metaDataFileKey = metaData.Key;
						}
						else if (Directory.Exists(m))
						{
							FolderMetaData metaData = ManifestXmlDocument.GetFolderMetaData(m);
							if (null != metaData)
								metaDataFileKey = metaData.Key;
						}

						if (null != metaDataFileKey)
						{
							// A null forClass accepts metadata of any class.
							if (null == forClass ||
								(metaDataFileKey.ClassName == forClass.Name && metaDataFileKey.SchemaName == forClass.Schema.Name))
							{
								instance = cache.GetInstance(metaDataFileKey, true, pathCache);
								if (null != instance)
									instances.Add(instance);
							}
							else if (isPolymorphic)
							{
								foreach (IECClass derivedClass in cache.GetDerivedClasses(forClass) ?? new List<IECClass>())
								{
									if (useMaxResults && instances.Count >= maxCount)
										break;

									if (derivedClass.Name == metaDataFileKey.ClassName && derivedClass.Schema.Name == metaDataFileKey.SchemaName)
									{
										// The instance is fetched through the metadata key, and
										// the derived class serves only as the match test.
										instance = cache.GetInstance(metaDataFileKey, true, pathCache);
										if (null != instance)
											instances.Add(instance);
									}
								}
							}
						}
					}
				}
			}

			return instances;
		}

		private List<IECInstance> AddInstancesMatchingId(InstanceCache cache,
						string instanceId,
						SortedList<string, IECInstance> sortedInstanceList,
						List<IECClass> derivedClasses,
						bool findMultipleInstances,
						Dictionary<string, string> pathCache,
						int maxResultValue)
		{
			List<IECInstance> instances = new List<IECInstance>();

			// The derived-class search is skipped only when the id was found directly and a single
			// instance is wanted.
			bool needToSearchForDerived = true;

			IECInstance foundInstance = null;
			bool useMaxResults = (-1 != maxResultValue);

			// Direct comparison
			if (null != sortedInstanceList)
			{
				sortedInstanceList.TryGetValue(instanceId, out foundInstance);

				if (null != foundInstance)
				{
					foundInstance = cache.Get(foundInstance, true, pathCache);
					instances.Add(foundInstance);
					needToSearchForDerived = false;
				}
			}

			if (null != derivedClasses)
			{
				// Quick Exit case for normal query case
				if (true == needToSearchForDerived || true == findMultipleInstances)
				{
					foreach (IECClass derivedClass in derivedClasses)
					{
						// The cap is compared with this call's own list, which starts empty, not
						// with the caller's running total.
						if (useMaxResults && instances.Count >= maxResultValue)
							break;

						foundInstance = null;

						// Find in derived types.
						SortedList<string, IECInstance> derivedClassSortedInstanceList =
							cache.Get(derivedClass, false, null);

						if (null != derivedClassSortedInstanceList)
						{

							derivedClassSortedInstanceList.TryGetValue(instanceId, out foundInstance);

							if (null != foundInstance)
							{
								foundInstance = cache.Get(foundInstance, true, pathCache);
								instances.Add(foundInstance);

								// We assume that a given instance id just appears once, so return!
								// If we change this to return all instances we need to change loop termination code!
								if (false == findMultipleInstances)
									break;
							}
						}
					}
				}
			}

			return instances;
		}

		private List<IECInstance> CountInstances(RepositoryConnection connection, InstanceCache cache, ECQuery query)
		{
			List<IECInstance> instances = new List<IECInstance>();
			int maxCount = query.MaxResults;

			if (0 == maxCount)
				return instances;

			// Make a list of classes to query.
			IECClass[] classes;

			WhereCriteria queryCriteria = query.WhereClause;

			// When the query does not pin down classes, every class of every local schema is
			// counted. If the schema names or the schema context are missing, the class list is
			// empty and no counts are returned.
			if (false == InstanceCountHelper.IsClassConstrained(connection, queryCriteria, out classes))
			{
				// we have to handle two cases.  Either the range wasn't constrained, or it got all confused
				//  and wasn't able to figure out which range the connection was active on and thus we need to get all.
				List<IECClass> classlist = new List<IECClass>();
				string[] schemaNames = GetLocalSchemaNames(connection);
				object schemaContext =
							 PersistenceServiceFactory.GetService().GetSchemaContext(connection);

				// We don't even know what ranges this data source is compatible with...
				if ((null != schemaNames) && (null != schemaContext))
				{
					foreach (string schemaName in schemaNames)
					{
						IECSchema schema = BE.ECObjects.LocateSchema(schemaName,
											SchemaMatchType.Exact, null, schemaContext);

						foreach (IECClass derivedClass in schema.GetClasses())
						{
							classlist.Add(derivedClass);
						}
					}
				}

				classes = classlist.ToArray();
			}

			bool useMaxResults = (-1 != maxCount);

			// Go through list counting how many instances there are, then making a dummy instance
			//	if it passes the filter.
			foreach (IECClass derivedClass in classes)
			{
				if (useMaxResults && instances.Count >= maxCount)
					break;

				int numberOfInstances = 0;

				// A class with nothing cached gets a count of 0. The count instance is still built
				// and filtered, so zero counts can appear in the result.
				SortedList<string, IECInstance> temp = cache.Get(derivedClass);

				if (null != temp)
					numberOfInstances = temp.Count;

				// Make fake IECInstance to return binding to the underlying callers.
				IECInstance instance = StandardClassesHelper.CreateInstanceCountInstance(derivedClass.Schema.FullName,
						derivedClass.Name, numberOfInstances);

				// The count instance lives in no cache, so it is matched with a null cache,
				// against its count values only.
				if (EvaluationHelper.IsMatch(null, instance, queryCriteria))
					instances.Add(instance);
			}


			return instances;
		}

		/// <summary>
		/// Attempts to export a schema to the connected repository
		/// </summary>
		/// <param name="connection">Repository connection to export to</param>
		/// <param name="schemaGraph">schema to be imported to the repository</param>
		/// <param name="deleteSchemasMarkedForDeletion">if true: delete schema files for any schema that is marked HasBeenDeleted  
		///			in the schema graph or is removed from the repository because of a schema map migration.
		///		if false: Only delete the schema if the schema is sure to be compatible with the target version. Even when updating
		///			the version we want to delete the old version because there could inconsistencies between the version if 
		///			other files in the directory that must be unique.</param>
		public override void UpdateSchema(RepositoryConnection connection, SchemaGraphNodeDictionary schemaGraph, SchemaMapCollection schemaMaps, bool deleteSchemasMarkedForDeletion, IExtendedParameters extendedParameters)
		{
			// Both arguments are required. A null schemaMaps is allowed and selects the
			// map-generating path below.
			if (null == connection)
				throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

			if (null == schemaGraph)
				throw ThrowingPolicy.Apply(new ArgumentNullException("schemaGraph"));

			// would prefer not to have to construct this just to check that we support the connection.
			FSRepositoryProvider fsp = new FSRepositoryProvider();

			// Unlike the query path, a connection this plugin does not support is an error here,
			// not a pass to another provider.
			if (false == fsp.SupportsConnection(connection))
				throw ThrowingPolicy.Apply(new NotSupportedException(
							"The FSRECPlugin does not support schema import against the specified repository"));

			if (ConnectionState.Open != fsp.GetState(connection, null))
				throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));

			string repositoryMetaDataPath = fsp.GetRepositoryMetaDataPath(connection.RepositoryIdentifier);

			// This shouldn't happen because if the repository was closed an exception would be thrown above and the repository provider should
			//     be opened, but just to be sure...
			if (null == repositoryMetaDataPath)
			{
				LoggerManager.LogSessionMessage(s_log, connection.Session, SEVERITY.LOG_FATAL,
						"FSRepositoryProvider.GetOpenRepositoryMetaDataPath returned null.  This is unexpected because the method should throw an exception if the repository is not open.");

				throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));
			}

			// When planning for this method we intentionally made this library not responsible for transforming EC instances from one version of a schema
			//     to another. This is because different repository types may store the instances differently, and we wanted to allow for a single central point
			//     of instance transformation in the case that multiple repository providers were composited together.  This is done by using a schema map which 
			//     specifies three transformations that: (1) copy unchanged instances to new schemas, (2) move/copy instances from one location/class to another,
			//     and (3) prepare property values for removal from a class.
			if (null != schemaMaps)
			{
				// When the caller supplies maps, they are used as given, and no graph of the
				// current repository schemas is built.
				UpdateSchemaGraph(connection, null, schemaGraph, schemaMaps, deleteSchemasMarkedForDeletion, repositoryMetaDataPath);

				return;
			}

			// If there is no schema map then all schemas are new for this repository
			List<IECSchema> newSchemas = new List<IECSchema>();

			// Every schema currently in the repository must load. One that cannot be found stops
			// the update before anything changes.
			foreach (string schemaName in GetLocalSchemaNames(connection))
			{
				IECSchema schema = GetSchema(connection, schemaName);

				if (null == schema)
					throw ThrowingPolicy.Apply(new SchemaNotFound(schemaName, connection.RepositoryIdentifier.Location));

				newSchemas.Add(schema);
			}

			SchemaGraphNodeDictionary migratedSchemaGraph = SchemaGraphFactory.Create(newSchemas);

			// The maps run from the repository's current schemas to the incoming graph. These are
			// the same inputs the caller-supplied path expects.
			SchemaMapCollection newSchemaMaps = SchemaMapFactory.GenerateSchemaMaps(migratedSchemaGraph, schemaGraph);

			UpdateSchemaGraph(connection, migratedSchemaGraph, schemaGraph, newSchemaMaps, deleteSchemasMarkedForDeletion, repositoryMetaDataPath);
		}

	}
}
