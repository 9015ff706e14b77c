using System;
using System.Collections.Generic;
using System.IO;

using Bentley.Collections;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;
using Bentley.Logging;

namespace Bentley.EC.Persistence.FileSystemResource
{
    /// <summary>
    /// The static helper class that provides operations with Folder-backed instances.
    /// </summary>
    public static class FolderOperationHelper
    {
        #region CannotInsertDueToParentCardinalityConstraints
        /// <summary>
        /// A convenience helper method to determine if folderParentRelationship from this connection's repository schemas has the Cardinality.LowerLimit greater than 0.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns>True if cannot insert, false otherwise.</returns>
        public static bool CannotInsertDueToFolderParentCardinalityConstraints(RepositoryConnection connection)
        {
            // The relationship class can be null for repositories whose schemas do not define it,
            // so it is checked before its constraint is read.
            var folderParentClass = RepositoryStandardClassesHelper.FolderParentRelationshipClass(connection);
            if (folderParentClass != null)
            {
                var parentConstraint = ECRelationshipUtility.GetParentConstraint(folderParentClass);
                // A lower limit of one or more means every folder must have a parent. An insert
                // without a parent would then break the relationship's cardinality, so the method
                // reports true. When the repository defines no folder-parent relationship class,
                // nothing constrains the insert and the result is false.
                if (parentConstraint.Cardinality.LowerLimit >= 1)
                    return true;
            }
            return false;
        }
        #endregion
        #region InsertFolder
        /// <summary>
        /// Inserts a new Folder-backed instance with the imputed folder name into a location based on the parentInstanceMoniker.
        /// Note: This is an explicit Persistence Service operation, it does not participate in PersistenceUnit.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="parentInstanceMoniker">The moniker of an existing instance that has a corresponding Folder-backed instance</param>
        /// <param name="newFolderName">The folder name of the new Folder-backed instance you wish to create (such as:"myFolder").</param>
        /// <param name="newInstanceId">The InstanceId of the new Folder-backed instance you wish to create. To have one automatically generated, pass empty string.</param>
        /// <param name="comments">The comments to communicate per this operation.</param>        
        /// <returns>The Folder-backed instance that was inserted.</returns>
        /// <remarks>This operation will cause a dirty instance, so make sure that you call refresh to get the correct state if you use this instance again.</remarks>
        public static IECInstance InsertFolder(RepositoryConnection connection, string parentInstanceMoniker, string newFolderName, string newInstanceId, string comments)
        {
            // An empty global id tells CreateNewFolderBackedInstance to generate a new GUID. It
            // does this only when the folder class has a GlobalId property.
            string newGlobalId = string.Empty;
            return InsertFolderUsingGlobalId(connection, parentInstanceMoniker, newFolderName, newInstanceId, newGlobalId, comments, null);
        }

        /// <summary>
        /// Inserts a new Folder-backed instance with the imputed folder name into a location based on the parentInstanceMoniker.
        /// Note: This is an explicit Persistence Service operation, it does not participate in PersistenceUnit.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="parentInstanceMoniker">The moniker of an existing instance that has a corresponding Folder-backed instance</param>
        /// <param name="newFolderName">The folder name of the new Folder-backed instance you wish to create (such as:"myFolder").</param>
        /// <param name="newInstanceId">The InstanceId of the new Folder-backed instance you wish to create. To have one automatically generated, pass empty string.</param>
        /// <param name="newGlobalId">The global Id Value of the new Folder-backed instance to Insert.  To have one automatically generated, pass string.empty. </param>
        /// <param name="comments">The comments to communicate per this operation.</param>        
        /// <returns>The Folder-backed instance that was inserted.</returns>
        /// <remarks>This operation will cause a dirty instance, so make sure that you call refresh to get the correct state if you use this instance again.</remarks>
        public static IECInstance InsertFolderUsingGlobalId(RepositoryConnection connection, string parentInstanceMoniker, string newFolderName, string newInstanceId, string newGlobalId, string comments)
        {
            return InsertFolderUsingGlobalId(connection, parentInstanceMoniker, newFolderName, newInstanceId, newGlobalId, comments, null);
        }

        /// <summary>
        /// Inserts a new Folder-backed instance with the imputed folder name into a location based on the parentInstanceMoniker.
        /// Note: This is an explicit Persistence Service operation, it does not participate in PersistenceUnit.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="parentInstanceMoniker">The moniker of an existing instance that has a corresponding Folder-backed instance</param>
        /// <param name="newFolderName">The folder name of the new Folder-backed instance you wish to create (such as:"myFolder").</param>
        /// <param name="newInstanceId">The InstanceId of the new Folder-backed instance you wish to create. To have one automatically generated, pass empty string.</param>
        /// <param name="comments">The comments to communicate per this operation.</param>        
        /// <param name="extendedParameters">The extended parameters for this call, or null.</param>
        /// <returns>The Folder-backed instance that was inserted.</returns>
        /// <remarks>This operation will cause a dirty instance, so make sure that you call refresh to get the correct state if you use this instance again.</remarks>
        public static IECInstance InsertFolder(RepositoryConnection connection, string parentInstanceMoniker, string newFolderName, string newInstanceId, string comments, IExtendedParameters extendedParameters)
        {
            // An empty global id here also means "generate one", exactly as in the overload
            // without extended parameters.
            string newGlobalId = string.Empty;
            return InsertFolderUsingGlobalId(connection, parentInstanceMoniker, newFolderName, newInstanceId, newGlobalId, comments, extendedParameters);
        }

        /// <summary>
        /// Inserts a new Folder-backed instance with the imputed folder name into a location based on the parentInstanceMoniker.
        /// Note: This is an explicit Persistence Service operation, it does not participate in PersistenceUnit.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="parentInstanceMoniker">The moniker of an existing instance that has a corresponding Folder-backed instance</param>
        /// <param name="newFolderName">The folder name of the new Folder-backed instance you wish to create (such as:"myFolder").</param>
        /// <param name="newInstanceId">The InstanceId of the new Folder-backed instance you wish to create. To have one automatically generated, pass empty string.</param>
        /// <param name="newGlobalId">The global Id Value of the new Folder-backed instance to Insert.  To have one automatically generated, pass string.empty. </param>
        /// <param name="comments">The comments to communicate per this operation.</param>        
        /// <param name="extendedParameters">The extended parameters for this call, or null.</param>
        /// <returns>The Folder-backed instance that was inserted.</returns>
        /// <remarks>This operation will cause a dirty instance, so make sure that you call refresh to get the correct state if you use this instance again.</remarks>
        public static IECInstance InsertFolderUsingGlobalId(RepositoryConnection connection, string parentInstanceMoniker, string newFolderName, string newInstanceId, string newGlobalId, string comments, IExtendedParameters extendedParameters)        
        {
            // These checks repeat those in the private overloads so that the thrown exception
            // names the public argument before any repository work starts.
            if (null == connection)
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("connection"));
            if (String.IsNullOrEmpty(newFolderName))
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("newFolderName"));

            // The connection must support monikers before a MonikerExpression is built from the
            // caller's string. The check runs first so an unsupported repository fails here rather
            // than inside query execution.
            FileOperationHelper.CheckIfSupportsMoniker(connection, true);

            ECQuery parentInstanceQuery = null;
            // A null or empty moniker leaves the parent query null. The private overload then
            // passes a null parent, and the folder is placed under whatever path GetFolderPath
            // returns for no parent, with no parent relationship added.
            if (!string.IsNullOrEmpty(parentInstanceMoniker))
            {
                // The expression holds exactly one moniker, so the query can match at most that
                // one instance. The result count is still checked after execution.
                MonikerExpression queryMonikerExpression = new MonikerExpression(new string[] { parentInstanceMoniker });
                parentInstanceQuery = new ECQuery(queryMonikerExpression);  
            }
            
            return InsertFolderUsingGlobalId(connection, newFolderName, parentInstanceQuery, newInstanceId, newGlobalId, comments, extendedParameters);  
        }

        /// <summary>
        /// Inserts a new Folder-backed instance with the imputed folder name into a location based on the parentInstanceKey.
        /// Note: This is an explicit Persistence Service operation, it does not participate in PersistenceUnit.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="parentInstanceKey">The key of an existing instance that has a corresponding Folder-backed instance</param>
        /// <param name="newFolderName">The folder name of the new Folder-backed instance you wish to create (such as:"myFolder").</param>
        /// <param name="newInstanceId">The InstanceId of the new Folder-backed instance you wish to create. To have one automatically generated, pass empty string.</param>
        /// <param name="comments">The comments to communicate per this operation.</param>        
        /// <returns>The Folder-backed instance that was inserted.</returns>
        /// <remarks>This operation will cause a dirty instance, so make sure that you call refresh to get the correct state if you use this instance again.</remarks>
        public static IECInstance InsertFolder(RepositoryConnection connection, ECTypedKey parentInstanceKey, string newFolderName, string newInstanceId, string comments)
        {
            string newGlobalId = string.Empty;
            return InsertFolderUsingGlobalId(connection, parentInstanceKey, newFolderName, newInstanceId, newGlobalId, comments);
        }

        /// <summary>
        /// Inserts a new Folder-backed instance with the imputed folder name into a location based on the parentInstanceKey.
        /// Note: This is an explicit Persistence Service operation, it does not participate in PersistenceUnit.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="parentInstanceKey">The key of an existing instance that has a corresponding Folder-backed instance</param>
        /// <param name="newFolderName">The folder name of the new Folder-backed instance you wish to create (such as:"myFolder").</param>
        /// <param name="newInstanceId">The InstanceId of the new Folder-backed instance you wish to create. To have one automatically generated, pass empty string.</param>
        /// <param name="newGlobalId">The global Id Value of the new Folder-backed instance to Insert.  To have one automatically generated, pass string.empty. </param>
        /// <param name="comments">The comments to communicate per this operation.</param>        
        /// <returns>The Folder-backed instance that was inserted.</returns>
        /// <remarks>This operation will cause a dirty instance, so make sure that you call refresh to get the correct state if you use this instance again.</remarks>
        public static IECInstance InsertFolderUsingGlobalId(RepositoryConnection connection, ECTypedKey parentInstanceKey, string newFolderName, string newInstanceId, string newGlobalId, string comments)
        {
            return InsertFolderUsingGlobalId(connection, parentInstanceKey, newFolderName, newInstanceId, newGlobalId, comments, null);
        }

        /// <summary>
        /// Inserts a new Folder-backed instance with the imputed folder name into a location based on the parentInstanceKey.
        /// Note: This is an explicit Persistence Service operation, it does not participate in PersistenceUnit.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="parentInstanceKey">The key of an existing instance that has a corresponding Folder-backed instance</param>
        /// <param name="newFolderName">The folder name of the new Folder-backed instance you wish to create (such as:"myFolder").</param>
        /// <param name="newInstanceId">The InstanceId of the new Folder-backed instance you wish to create. To have one automatically generated, pass empty string.</param>
        /// <param name="comments">The comments to communicate per this operation.</param>        
        /// <param name="extendedParameters">The extended parameters for this call, or null.</param>
        /// <returns>The Folder-backed instance that was inserted.</returns>
        /// <remarks>This operation will cause a dirty instance, so make sure that you call refresh to get the correct state if you use this instance again.</remarks>
        public static IECInstance InsertFolder(RepositoryConnection connection, ECTypedKey parentInstanceKey, string newFolderName, string newInstanceId, string comments, IExtendedParameters extendedParameters)
        {
            string newGlobalId = string.Empty;
            return InsertFolderUsingGlobalId(connection, parentInstanceKey, newFolderName, newInstanceId, newGlobalId, comments, extendedParameters);
        }

        /// <summary>
        /// Inserts a new Folder-backed instance with the imputed folder name into a location based on the parentInstanceKey.
        /// Note: This is an explicit Persistence Service operation, it does not participate in PersistenceUnit.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="parentInstanceKey">The key of an existing instance that has a corresponding Folder-backed instance</param>
        /// <param name="newFolderName">The folder name of the new Folder-backed instance you wish to create (such as:"myFolder").</param>
        /// <param name="newInstanceId">The InstanceId of the new Folder-backed instance you wish to create. To have one automatically generated, pass empty string.</param>
        /// <param name="newGlobalId">The global Id Value of the new Folder-backed instance to Insert.  To have one automatically generated, pass string.empty. </param>
        /// <param name="comments">The comments to communicate per this operation.</param>        
        /// <param name="extendedParameters">The extended parameters for this call, or null.</param>
        /// <returns>The Folder-backed instance that was inserted.</returns>
        /// <remarks>This operation will cause a dirty instance, so make sure that you call refresh to get the correct state if you use this instance again.</remarks>
        public static IECInstance InsertFolderUsingGlobalId(RepositoryConnection connection, ECTypedKey parentInstanceKey, string newFolderName, string newInstanceId, string newGlobalId, string comments, IExtendedParameters extendedParameters)     
        {
            if (null == connection)
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("connection"));
            if (String.IsNullOrEmpty(newFolderName))
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("newFolderName"));
                   
            // The parent query stays null unless a key is given and it belongs to the ECObjects
            // type system. In every other case the folder is created as if no parent had been
            // given.
            ECQuery parentInstanceQuery = null;
            if (null != parentInstanceKey)
            {
                // The comparison is ordinal, so the type system name must match case and
                // characters exactly.
                if (StringComparer.Ordinal.Equals(parentInstanceKey.TypeSystem, Utility.TYPESYSTEM_ECOBJECTS))
                {
                    // The key is turned into a query against this connection's schema context, so
                    // the key's class must be known to that context.
                    parentInstanceQuery = QueryHelper.CreateQuery(s_persistenceService.GetSchemaContext(connection), new ECKey[] { parentInstanceKey });
                }
            }

            return InsertFolderUsingGlobalId(connection, newFolderName, parentInstanceQuery, newInstanceId, newGlobalId, comments, extendedParameters);
        }

        /// <summary>
        /// All moniker-based and key-based insert overloads converge here. The parent is always
        /// resolved by running a query, never taken from the caller directly.
        /// </summary>
        private static IECInstance InsertFolderUsingGlobalId(RepositoryConnection connection, string newFolderName, ECQuery queryForParentInstance, string newInstanceId, string newGlobalId, string comments, IExtendedParameters extendedParameters)
        {
            if (null == connection)
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("connection"));
            if (String.IsNullOrEmpty(newFolderName))
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("newFolderName"));

            IECInstance parentInstance = null;
            if (null != queryForParentInstance)
            {
                // A limit of -1 places no cap on the result count, so a query that matches several
                // instances is detected and rejected. IncludeFolderBackedDescriptor loads the
                // parent's folder descriptor. GetFolderPath needs it to work out the parent
                // folder's path.
                using (QueryResults instances = s_persistenceService.ExecuteQuery(connection, queryForParentInstance, -1, LoadModifiers.IncludeFolderBackedDescriptor))
                {
                    // A parent query that finds nothing is an error, not a fallback to the root.
                    // Only a null query, from a missing moniker or an unusable key, produces a
                    // parentless folder.
                    if (0 == instances.Count)
                        throw Bentley.Exceptions.ThrowingPolicy.Apply<InstanceDoesNotExistException>(new InstanceDoesNotExistException("InsertFolder Error: No results returned from query for parent instance."));
                    // More than one match is treated as a caller error, because the new folder can
                    // sit under only one parent.
                    if (1 < instances.Count)
                        throw Bentley.Exceptions.ThrowingPolicy.Apply<ProgrammerException>(new ProgrammerException("InsertFolder Error: Query for parent instance may only return one result."));

                    // The instance is taken out before the using block disposes the results. The
                    // code relies on the instance staying usable after that disposal.
                    parentInstance = instances[0];
                }
            }

            // The instance is fully built, with its id, global id, folder properties, descriptor
            // and parent relationship, before anything is written. Nothing reaches the repository
            // until the insert sequence below runs.
            IECInstance newInstance = CreateNewFolderBackedInstance(connection, parentInstance, newFolderName, newInstanceId, newGlobalId);
            return InsertFolder(connection, newInstance, comments, extendedParameters);
        }

        /// <summary>
        /// Inserts a new Folder-backed instance with the imputed folder name into a location based on the parentInstance.
        /// Note: This is an explicit Persistence Service operation, it does not participate in PersistenceUnit.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="newFolderName">The folder name of the new Folder-backed instance you wish to create (such as:"myFolder").</param>
        /// <param name="newInstanceId">The InstanceId of the new Folder-backed instance you wish to create. To have one automatically generated, pass empty string.</param>
        /// <param name="parentInstance">The existing parent instance that you wish the new Folder-backed instance to be rooted at.</param>
        /// <param name="comments">The comments to communicate per this operation.</param> 
        /// <returns>The Folder-backed instance that was inserted.</returns>
        /// <remarks>This operation will cause a dirty instance, so make sure that you call refresh to get the correct state if you use this instance again.</remarks>
        public static IECInstance InsertFolder(RepositoryConnection connection, string newFolderName, string newInstanceId, IECInstance parentInstance, string comments)
        {
            string newGlobalId = string.Empty;
            return InsertFolderUsingGlobalId(connection, newFolderName, newInstanceId, newGlobalId, parentInstance, comments);
        }
    
        /// <summary>
        /// Inserts a new Folder-backed instance with the imputed folder name into a location based on the parentInstance.
        /// Note: This is an explicit Persistence Service operation, it does not participate in PersistenceUnit.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="newFolderName">The folder name of the new Folder-backed instance you wish to create (such as:"myFolder").</param>
        /// <param name="newInstanceId">The InstanceId of the new Folder-backed instance you wish to create. To have one automatically generated, pass empty string.</param>
        /// <param name="newGlobalId">The global Id Value of the new Folder-backed instance to Insert.  To have one automatically generated, pass string.empty. </param>
        /// <param name="parentInstance">The existing parent instance that you wish the new Folder-backed instance to be rooted at.</param>
        /// <param name="comments">The comments to communicate per this operation.</param> 
        /// <returns>The Folder-backed instance that was inserted.</returns>
        /// <remarks>This operation will cause a dirty instance, so make sure that you call refresh to get the correct state if you use this instance again.</remarks>
        public static IECInstance InsertFolderUsingGlobalId(RepositoryConnection connection, string newFolderName, string newInstanceId, string newGlobalId, IECInstance parentInstance, string comments)
        {
            return InsertFolderUsingGlobalId(connection, newFolderName, newInstanceId, newGlobalId, parentInstance, comments, null);
        }

        /// <summary>
        /// Inserts a new Folder-backed instance with the imputed folder name into a location based on the parentInstance.
        /// Note: This is an explicit Persistence Service operation, it does not participate in PersistenceUnit.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="newFolderName">The folder name of the new Folder-backed instance you wish to create (such as:"myFolder").</param>
        /// <param name="newInstanceId">The InstanceId of the new Folder-backed instance you wish to create. To have one automatically generated, pass empty string.</param>
        /// <param name="parentInstance">The existing parent instance that you wish the new Folder-backed instance to be rooted at.</param>
        /// <param name="comments">The comments to communicate per this operation.</param> 
        /// <param name="extendedParameters">The extended parameters for this call, or null.</param>
        /// <returns>The Folder-backed instance that was inserted.</returns>
        /// <remarks>This operation will cause a dirty instance, so make sure that you call refresh to get the correct state if you use this instance again.</remarks>
        public static IECInstance InsertFolder(RepositoryConnection connection, string newFolderName, string newInstanceId, IECInstance parentInstance, string comments, IExtendedParameters extendedParameters)
        {
            string newGlobalId = string.Empty;
            return InsertFolderUsingGlobalId(connection, newFolderName, newInstanceId, newGlobalId, parentInstance, comments, extendedParameters);
        }

        /// <summary>
        /// Inserts a new Folder-backed instance with the imputed folder name into a location based on the parentInstance.
        /// Note: This is an explicit Persistence Service operation, it does not participate in PersistenceUnit.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="newFolderName">The folder name of the new Folder-backed instance you wish to create (such as:"myFolder").</param>
        /// <param name="newInstanceId">The InstanceId of the new Folder-backed instance you wish to create. To have one automatically generated, pass empty string.</param>
        /// <param name="newGlobalId">The global Id Value of the new Folder-backed instance to Insert.  To have one automatically generated, pass string.empty. </param>
        /// <param name="parentInstance">The existing parent instance that you wish the new Folder-backed instance to be rooted at.</param>
        /// <param name="comments">The comments to communicate per this operation.</param> 
        /// <param name="extendedParameters">The extended parameters for this call, or null.</param>
        /// <returns>The Folder-backed instance that was inserted.</returns>
        /// <remarks>This operation will cause a dirty instance, so make sure that you call refresh to get the correct state if you use this instance again.</remarks>
        public static IECInstance InsertFolderUsingGlobalId(RepositoryConnection connection, string newFolderName, string newInstanceId, string newGlobalId, IECInstance parentInstance, string comments, IExtendedParameters extendedParameters)
        {
            // This overload takes the parent instance directly and skips the moniker-support check
            // and the parent query. The parent must therefore already carry whatever GetFolderPath
            // needs to resolve its path.
            if (null == connection)
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("connection"));
            if (String.IsNullOrEmpty(newFolderName))
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("newFolderName"));
                   
            IECInstance newInstance = CreateNewFolderBackedInstance(connection, parentInstance, newFolderName, newInstanceId, newGlobalId);
            return InsertFolder(connection, newInstance, comments, extendedParameters);
        }

        /// <summary>
        /// This is the single point where a new folder-backed instance is written. Every public
        /// insert overload ends here.
        /// </summary>
        private static IECInstance InsertFolder(RepositoryConnection connection, IECInstance newInstance, string comments, IExtendedParameters extendedParameters)
        {
            if (null == connection)
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("connection"));
            if (null == newInstance)
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("newInstance"));

            // The one-element list is wrapped in a pageable container because
            // ExecuteOperationSequence consumes containers, not single instances.
            ECInstanceList instanceList = new ECInstanceList();
            instanceList.Add(newInstance);

            IECInstance insertedInstance;
            // A page size of 1 and a limit of -1 suit a container that only ever holds this one
            // instance.
            using (PageableContainer<IECInstance> instances = new PageableContainer<IECInstance>(connection, 1, -1, new ForwardCursorDataSupplier<IECInstance>(instanceList)))
            {
                // WriteModifiers.IncludeBackingFolders asks the sequence to act on the folder on
                // disk as well as the instance. IncludeFolderBackedDescriptor makes the returned
                // instance come back with its descriptor loaded. The sequence holds only the
                // Insert operation.
                insertedInstance = FileOperationHelper.ExecuteOperationSequence(connection, instances, OperationSequenceHelper.CreateSequence(new ECOperation[] { PersistenceOperation.Insert }), LoadModifiers.IncludeFolderBackedDescriptor, WriteModifiers.IncludeBackingFolders, comments, extendedParameters);
            }
            return insertedInstance;
        }

        /// <summary>
        /// The instance is built in this order. First comes the id, then the global id, then the
        /// folder name and hidden flag, then the folder descriptor, and last the parent
        /// relationship. The descriptor and the relationship both use the combined path worked out
        /// before the instance is created.
        /// </summary>
        private static IECInstance CreateNewFolderBackedInstance(RepositoryConnection connection, IECInstance parentInstance, String newFolderName, String newInstanceId, string newGlobalId)
        {
            if (null == connection)
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("connection"));
            if (String.IsNullOrEmpty(newFolderName))
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("newFolderName"));

            // An empty instance id is replaced by a new GUID string. A caller-supplied id is used
            // as given, and uniqueness is left to the insert.
            if (String.IsNullOrEmpty(newInstanceId))
                newInstanceId = Guid.NewGuid().ToString();

            // The parent path is resolved before the name is trimmed. A null parent is passed
            // through to GetFolderPath unchanged.
            string parentFolderPath = FileOperationHelper.GetFolderPath(connection, parentInstance);
            // Only the last path segment of the requested name is kept. For example,
            // "a\\b\\myFolder\\" becomes "myFolder". Callers therefore cannot create nested
            // folders through this name.
            newFolderName = GetFolderName(newFolderName);
            // For example, a parent path "Root\\Sub" with the name "myFolder" gives
            // "Root\\Sub\\myFolder". This path goes into both the descriptor and the parent
            // relationship.
            string newFolderPath = Path.Combine(parentFolderPath, newFolderName);

            IECClass folderClass = RepositoryStandardClassesHelper.FolderClass(connection);
            // A repository without a folder class cannot hold folder-backed instances, so the
            // insert stops here before any instance exists.
            if (null == folderClass)
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ProgrammerException>(new ProgrammerException("The FolderClass for " + connection.DisplayLabel + " could not be found."));

            IECInstance newInstance = folderClass.CreateInstance();
            newInstance.InstanceId = newInstanceId;

            // GlobalId
            IECPropertyValue globalIdPropertyValue = InstanceGlobalId.GetProperty(newInstance);
            // A global id can only be honoured when the class has a GlobalId property. An explicit
            // id without the property throws. An empty id without the property is skipped
            // silently.
            if (null == globalIdPropertyValue && !String.IsNullOrEmpty(newGlobalId))
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ProgrammerException>(new ProgrammerException("InsertFile Error: GlobalId property does not exist for this instance."));
            if (null != globalIdPropertyValue)
            {
                // When the property exists but no id was given, a fresh GUID string is stored.
                // This keeps every inserted folder instance with a non-empty global id.
                if (string.IsNullOrEmpty(newGlobalId))
                    globalIdPropertyValue.StringValue = Guid.NewGuid().ToString(); // attempts to set IECInstance's GlobalId property.
                else
                    globalIdPropertyValue.StringValue = newGlobalId;
            }

            // Folder Properties
            FolderPropertiesDescriptor folderProperties = StandardPropertiesHelper.GetFolderPropertiesDescriptor(newInstance.ClassDefinition);

            IECPropertyValue hiddenPropertyValue = null;
            // Classes without folder properties get neither a folder name nor a hidden flag. Only
            // the descriptor carries the path for them.
            if (null != folderProperties)
            {
                var folderNameProp = folderProperties.FolderName;
                // The trimmed name is stored, not the caller's original string. The folder name
                // property and the last segment of the descriptor path therefore always agree.
                if (folderNameProp != null)
                    newInstance.SetAsString(folderNameProp, newFolderName);

                var isHiddenProp = folderProperties.IsHidden;
                if (isHiddenProp != null)
                {
                    // If the class declares an IsHidden property but no value can be found for it,
                    // this is treated as a schema error and the method throws.
                    hiddenPropertyValue = newInstance.FindPropertyValue(isHiddenProp, true, false, false);
                    if (null != hiddenPropertyValue)
                       hiddenPropertyValue.NativeValue = false;
                    else
                        throw Bentley.Exceptions.ThrowingPolicy.Apply<ProgrammerException>(new ProgrammerException("\nThe property " + isHiddenProp + " for " + newInstance.ClassDefinition.Name + " coud not be found."));
                }
            }
            // Folder Backed Descriptor
            FolderBackedDescriptor descriptor = new FolderBackedDescriptor(newFolderPath);
            // FolderExists tests for this descriptor. An instance without it is never reported as
            // having a backing folder.
            NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.SetIn(newInstance, descriptor);

            // Parent relationship
            if (null != parentInstance)
            {
                IECRelationshipClass folderParentRelationship = RepositoryStandardClassesHelper.FolderParentRelationshipClass(connection);
                // The relationship points forward from the new folder to its parent and carries
                // the new folder path with it. It is added only when a parent was resolved.
                newInstance.GetRelationshipInstances().Add(folderParentRelationship, RelatedInstanceDirection.Forward, parentInstance, newFolderPath);
            }
            return newInstance;
        }

        /// <summary>
        /// The split uses only backslashes. A name that uses forward slashes is returned whole.
        /// </summary>
        private static string GetFolderName(string folderPath)
        {
            // TrimEnd removes every trailing backslash. For example, "a\\b\\\\" becomes "a\\b"
            // before the last segment is taken.
            if (folderPath.EndsWith("\\", StringComparison.Ordinal))
                folderPath = folderPath.TrimEnd('\\');

            // When there is no backslash, the index is -1 and the name is returned as it is. A
            // name made only of backslashes ends up as an empty string.
            int lastSlashIndex = folderPath.LastIndexOf("\\", StringComparison.Ordinal);
            if (lastSlashIndex >= 0)
                folderPath = folderPath.Substring(lastSlashIndex + 1);
            return folderPath;
        }

        #endregion // InsertFolder

        #region FolderExists
        /// <summary>
        /// Finds out if there is a folder that corresponds to a Folder-backed instance identified with the moniker.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="moniker">The moniker of the Folder-backed instance whose backing folder's existence you wish to determine.</param>
        /// <param name="folderPath">[optional] A string containing the folder path if the citing folder exists. Else it will be an empty string.</param>
        /// <returns>True if a backing folder exists, false if no folder exists.</returns>
        public static bool FolderExists(RepositoryConnection connection, string moniker, out string folderPath)
        {
            if (null == connection)
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("connection"));
            if (String.IsNullOrEmpty(moniker))
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("moniker"));

            // The moniker check runs before the query is built, in the same way as the
            // moniker-based insert.
            FileOperationHelper.CheckIfSupportsMoniker(connection, true);

            MonikerExpression queryMonikerExpression = new MonikerExpression(new string[] { moniker });
            ECQuery queryForStreamingFile = new ECQuery(queryMonikerExpression);

            return FolderExists(connection, queryForStreamingFile, out folderPath); 
        }

        /// <summary>
        /// Finds out if there is a folder that corresponds to a Folder-backed instance identified with the moniker.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="moniker">The moniker of the Folder-backed instance whose backing folder's existence you wish to determine.</param>
        /// <param name="folderInstance">An instance of the Folder-backed instance found by the identifying instance fragment.</param>
        /// <returns>True if a backing folder exists, false if no folder exists.</returns>
        public static bool FolderExists(RepositoryConnection connection, string moniker, out IECInstance folderInstance)
        {
            if (null == connection)
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("connection"));
            if (String.IsNullOrEmpty(moniker))
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("moniker"));

            FileOperationHelper.CheckIfSupportsMoniker(connection, true);

            MonikerExpression queryMonikerExpression = new MonikerExpression(new string[] { moniker });
            ECQuery queryForStreamingFile = new ECQuery(queryMonikerExpression);
            return FolderExists(connection, queryForStreamingFile, out folderInstance);
        }

        /// <summary>
        /// Finds out if there is a folder that corresponds to a Folder-backed instance identified with the key.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="key">The key of the Folder-backed instance whose backing folder's existence you wish to determine.</param>
        /// <param name="folderPath">[optional] A string containing the folder path if the citing folder exists. Else it will be an empty string.</param>
        /// <returns>True if a backing folder exists, false if no folder exists.</returns>
        public static bool FolderExists(RepositoryConnection connection, ECTypedKey key, out string folderPath)
        {
            if (null == connection)
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("connection"));
            if (null == key)
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("key"));

            // Key-based lookups skip the moniker-support check and go through the schema context
            // instead.
            ECQuery keyQuery = QueryHelper.CreateQuery(s_persistenceService.GetSchemaContext(connection), new ECKey[] { key });
            return FolderExists(connection, keyQuery, out folderPath);
        }

        /// <summary>
        /// Finds out if there is a folder that corresponds to a Folder-backed instance identified with the key.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="key">The key of the Folder-backed instance whose backing folder's existence you wish to determine.</param>
        /// <param name="folderInstance">An instance of the Folder-backed instance found by the identifying instance fragment.</param>
        /// <returns>True if a backing folder exists, false if no folder exists.</returns>
        public static bool FolderExists(RepositoryConnection connection, ECTypedKey key, out IECInstance folderInstance)
        {
            if (null == connection)
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("connection"));
            if (null == key)
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("key"));

            ECQuery keyQuery = QueryHelper.CreateQuery(s_persistenceService.GetSchemaContext(connection), new ECKey[] { key });
            return FolderExists(connection, keyQuery, out folderInstance);
        }

        /// <summary>
        /// The out parameter is set to null before the query runs, so it is null on every false
        /// return.
        /// </summary>
        private static bool FolderExists(RepositoryConnection connection, ECQuery query, out IECInstance folderInstance)
        {
            if (null == connection)
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("connection"));
            if (null == query)
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("query"));

            folderInstance = null;
            // With no limit on results, an ambiguous query can be seen and answered with false.
            using (QueryResults instances = s_persistenceService.ExecuteQuery(connection, query, -1, LoadModifiers.IncludeFolderBackedDescriptor))
            {
                // Zero or several matches both yield false rather than an exception. Callers
                // cannot tell a missing instance from an ambiguous one by the result alone.
                if (1 != instances.Count)
                    return false;

                // A single match counts as a folder only if it carries the descriptor that
                // IncludeFolderBackedDescriptor loads. A match that is not folder-backed returns
                // false.
                if (NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.IsContainedIn(instances[0]))
                {
                    folderInstance = instances[0];
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// When the result is false, folderPath is null.
        /// </summary>
        private static bool FolderExists(RepositoryConnection connection, ECQuery query, out string folderPath)
        {
            folderPath = null;
            IECInstance instance = null;
            
            if (FolderExists(connection, query, out instance))
            {
                // The value returned is the descriptor's RelativePath as stored. It is not
                // combined with any repository root.
                folderPath = NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.GetFrom(instance).RelativePath;
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Finds out if there is a folder that corresponds to a Folder-backed instance identified with the instance.
        /// NOTE: works only if instance.InstanceId has been set and the instance is real. 
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="instance">The Folder-backed instance whose backing folder's existence you wish to determine.</param>
        /// <param name="folderPath">[optional] A string containing the folder path if the citing folder exists. Else it will be an empty string.</param>
        /// <returns>True if a backing folder exists, false if no folder exists. Returns false if unable to construct a query from the instance.</returns>
        /// <exception cref="ProgrammerException">If you try to perform this operation where there is no capability to search by moniker or you try to perform this operation on a virtual instance.</exception>
        public static bool FolderExists(RepositoryConnection connection, IECInstance instance, out string folderPath)
        {
            if (null == instance)            
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("instance"));

            // This overload checks moniker support before querying. The overload with the instance
            // out parameter does not.
            FileOperationHelper.CheckIfSupportsMoniker(connection, true);
                       
            ECQuery queryForStreamingFile = null;
            // The query is built from the instance's id, so the instance must already carry the id
            // it has in the repository.
            queryForStreamingFile = QueryHelper.CreateQueryForInstanceId(instance);

            return FolderExists(connection, queryForStreamingFile, out folderPath);
        }

        /// <summary>
        /// Finds out if there is a folder that corresponds to a Folder-backed instance identified with the instance.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="instance">The Folder-backed instance whose backing folder's existence you wish to determine.</param>
        /// <param name="folderInstance">An instance of the Folder-backed instance found by the identifying instance fragment.</param>
        /// <returns>True if a backing folder exists, false if no folder exists. Returns false if unable to construct a query from the instance.</returns>
        /// <exception cref="ProgrammerException">If you try to perform this operation where there is no capability to search by moniker or you try to perform this operation on a virtual instance.</exception>
        public static bool FolderExists(RepositoryConnection connection, IECInstance instance, out IECInstance folderInstance)
        {
            if (null == instance)
                throw Bentley.Exceptions.ThrowingPolicy.Apply<ArgumentNullException>(new ArgumentNullException("instance"));

            ECQuery queryForStreamingFile = null;
            // No moniker-support check is made here, so this overload relies only on the id-based
            // query.
            queryForStreamingFile = QueryHelper.CreateQueryForInstanceId(instance);

            return FolderExists(connection, queryForStreamingFile, out folderInstance);
        }
        #endregion // FolderExists

        #region Update
        /// <summary>
        /// Updates the Folder-backed instance and its backing folder identified with the moniker with the modified values of the instance.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="moniker">The moniker usable to find the Folder-backed instance you wish to update.</param>
        /// <param name="comments">The comments to communicate per this operation.</param>        
        /// <param name="onlyExecuteIfLockHeld">Enforce that you can only call this method if you own the lock on the instance.</param>
        /// <param name="ignoreIfNotSupported">If the repository does not support locking and/or version control, ignore the operation.</param>        
        /// <returns>The updated object instance.</returns>
        /// <remarks>The backing folder is the only thing that gets updated as objects are immutable in eB Documents.</remarks>
        public static IECInstance Update(RepositoryConnection connection, string moniker, string comments, bool onlyExecuteIfLockHeld, bool ignoreIfNotSupported)
        {
            // Folder updates use the same path as file updates. The null means no extended
            // parameters are passed on.
            return FileOperationHelper.Update(connection, moniker, comments, onlyExecuteIfLockHeld, ignoreIfNotSupported, null);
        }

        /// <summary>
        /// Updates the Folder-backed instance and its backing folder identified with the moniker with the modified values of the instance.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="moniker">The moniker usable to find the Folder-backed instance you wish to update.</param>
        /// <param name="comments">The comments to communicate per this operation.</param>        
        /// <param name="onlyExecuteIfLockHeld">Enforce that you can only call this method if you own the lock on the instance.</param>
        /// <param name="ignoreIfNotSupported">If the repository does not support locking and/or version control, ignore the operation.</param>        
        /// <param name="extendedParameters">The extended parameters for this call, or null.</param>
        /// <returns>The updated object instance.</returns>
        /// <remarks>The backing folder is the only thing that gets updated as objects are immutable in eB Documents.</remarks>
        public static IECInstance Update(RepositoryConnection connection, string moniker, string comments, bool onlyExecuteIfLockHeld, bool ignoreIfNotSupported, IExtendedParameters extendedParameters)
        {
            return FileOperationHelper.Update(connection, moniker, comments, onlyExecuteIfLockHeld, ignoreIfNotSupported, extendedParameters);
        }

        /// <summary>
        /// Updates the Folder-backed instance and its backing folder identified with the moniker with the modified values of the instance.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="key">The key of the Folder-backed instance you wish to update.</param>
        /// <param name="comments">The comments to communicate per this operation.</param>        
        /// <param name="onlyExecuteIfLockHeld">Enforce that you can only call this method if you own the lock on the instance.</param>
        /// <param name="ignoreIfNotSupported">If the repository does not support locking and/or version control, ignore the operation.</param>        
        /// <returns>The updated object instance.</returns>
        /// <remarks>The backing folder is the only thing that gets updated as objects are immutable in eB Documents.</remarks>
        public static IECInstance Update(RepositoryConnection connection, ECTypedKey key, string comments, bool onlyExecuteIfLockHeld, bool ignoreIfNotSupported)
        {
            // The key overload forwards unchanged, and the lookup and validation take place in
            // FileOperationHelper.
            return FileOperationHelper.Update(connection, key, comments, onlyExecuteIfLockHeld, ignoreIfNotSupported, null);
        }

        /// <summary>
        /// Updates the Folder-backed instance and its backing folder identified with the moniker with the modified values of the instance.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="key">The key of the Folder-backed instance you wish to update.</param>
        /// <param name="comments">The comments to communicate per this operation.</param>        
        /// <param name="onlyExecuteIfLockHeld">Enforce that you can only call this method if you own the lock on the instance.</param>
        /// <param name="ignoreIfNotSupported">If the repository does not support locking and/or version control, ignore the operation.</param>        
        /// <param name="extendedParameters">The extended parameters for this call, or null.</param>
        /// <returns>The updated object instance.</returns>
        /// <remarks>The backing folder is the only thing that gets updated as objects are immutable in eB Documents.</remarks>
        public static IECInstance Update(RepositoryConnection connection, ECTypedKey key, string comments, bool onlyExecuteIfLockHeld, bool ignoreIfNotSupported, IExtendedParameters extendedParameters)
        {
            return FileOperationHelper.Update(connection, key, comments, onlyExecuteIfLockHeld, ignoreIfNotSupported, extendedParameters);
        }

        /// <summary>
        /// Updates the Folder-backed instance and its backing file identified with the instance with the modified values of the instance.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="instance">The instance whose backing folder you wish to modify.</param>
        /// <param name="comments">The comments to communicate per this operation.</param>        
        /// <param name="onlyExecuteIfLockHeld">Enforce that you can only call this method if you own the lock on the instance.</param>
        /// <param name="ignoreIfNotSupported">If the repository does not support locking and/or version control, ignore the operation.</param>        
        /// <returns>The updated object instance.</returns>
        /// <remarks>The backing folder is the only thing that gets updated as objects are immutable in eB Documents.</remarks>
        public static IECInstance Update(RepositoryConnection connection, IECInstance instance, string comments, bool onlyExecuteIfLockHeld, bool ignoreIfNotSupported)
        {
            return FileOperationHelper.Update(connection, instance, comments, onlyExecuteIfLockHeld, ignoreIfNotSupported, null);
        }

        /// <summary>
        /// Updates the Folder-backed instance and its backing file identified with the instance with the modified values of the instance.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="instance">The instance whose backing folder you wish to modify.</param>
        /// <param name="comments">The comments to communicate per this operation.</param>        
        /// <param name="onlyExecuteIfLockHeld">Enforce that you can only call this method if you own the lock on the instance.</param>
        /// <param name="ignoreIfNotSupported">If the repository does not support locking and/or version control, ignore the operation.</param>        
        /// <param name="extendedParameters">The extended parameters for this call, or null.</param>
        /// <returns>The updated object instance.</returns>
        /// <remarks>The backing folder is the only thing that gets updated as objects are immutable in eB Documents.</remarks>
        public static IECInstance Update(RepositoryConnection connection, IECInstance instance, string comments, bool onlyExecuteIfLockHeld, bool ignoreIfNotSupported, IExtendedParameters extendedParameters)
        {
            return FileOperationHelper.Update(connection, instance, comments, onlyExecuteIfLockHeld, ignoreIfNotSupported, extendedParameters);
        }

        /// <summary>
        /// Updates the Folder-backed instance and its backing file identified with the instance with the modified values of the instance.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="instanceFromOtherConnection">The instance whose backing file you wish to modify.</param>
        /// <param name="otherConnection">The other connection where the instance originated.</param>
        /// <param name="comments">The comments to communicate per this operation.</param>        
        /// <param name="onlyExecuteIfLockHeld">Enforce that you can only call this method if you own the lock on the instance.</param>
        /// <param name="ignoreIfNotSupported">If the repository does not support locking and/or version control, ignore the operation.</param>        
        /// <param name="extendedParameters">The extended parameters for this call, or null.</param>
        /// <returns>The updated object instance.</returns>
        /// <remarks>The backing folder is the only thing that gets updated as objects are immutable in eB Documents.</remarks>
        public static IECInstance Update(RepositoryConnection connection, IECInstance instanceFromOtherConnection, RepositoryConnection otherConnection, string comments, bool onlyExecuteIfLockHeld, bool ignoreIfNotSupported, IExtendedParameters extendedParameters)
        {
            // The instance originates on the other connection and is applied through the first
            // connection.
            return FileOperationHelper.Update(connection, instanceFromOtherConnection, otherConnection, comments, onlyExecuteIfLockHeld, ignoreIfNotSupported, extendedParameters);
        }

        /// <summary>
        /// Updates the Folder-backed instance and its backing file identified with the instance with the modified values of the instance.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="instance">The instance whose backing folder you wish to modify.</param>
        /// <param name="modifiedProperties">Collection of modified properties.</param>
        /// <param name="refreshInstance">Refresh the given instance with top level properties included</param>
        /// <param name="comments">The comments to communicate per this operation.</param>
        /// <param name="onlyExecuteIfLockHeld">Enforce that you can only call this method if you own the lock on the instance.</param>
        /// <param name="ignoreIfNotSupported">If the repository does not support locking and/or version control, ignore the operation.</param>        
        /// <param name="extendedParameters">The extended parameters for this call, or null.</param>
        /// <returns>The updated object instance.</returns>
        /// <remarks>The backing folder is the only thing that gets updated as objects are immutable in eB Documents.</remarks>
        public static IECInstance Update(RepositoryConnection connection, IECInstance instance, IEnumerable<IECPropertyValue> modifiedProperties, bool refreshInstance, string comments, bool onlyExecuteIfLockHeld, bool ignoreIfNotSupported, IExtendedParameters extendedParameters)
        {
            // Only the listed modified properties are forwarded. Whether the given instance is
            // refreshed afterwards depends on refreshInstance.
            return FileOperationHelper.Update(connection, instance, modifiedProperties, refreshInstance, comments, onlyExecuteIfLockHeld, ignoreIfNotSupported, extendedParameters);
        }

        /// <summary>
        /// Updates the Folder-backed instance and its backing file identified with the instance with the modified values of the instance.
        /// </summary>
        /// <param name="connection">The other connection where the instance originated.</param>
        /// <param name="instanceFromOtherConnection">The instance whose backing file you wish to modify.</param>
        /// <param name="modifiedProperties">Collection of modified properties.</param>
        /// <param name="otherConnection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="refreshInstance">Refresh the given instance and all top-level properties</param>
        /// <param name="comments">The comments to communicate per this operation.</param>
        /// <param name="onlyExecuteIfLockHeld">Enforce that you can only call this method if you own the lock on the instance.</param>
        /// <param name="ignoreIfNotSupported">If the repository does not support locking and/or version control, ignore the operation.</param>        
        /// <param name="extendedParameters">The extended parameters for this call, or null.</param>
        /// <returns>The updated object instance.</returns>
        /// <remarks>The backing folder is the only thing that gets updated as objects are immutable in eB Documents.</remarks>
        public static IECInstance Update(RepositoryConnection connection, IECInstance instanceFromOtherConnection, IEnumerable<IECPropertyValue> modifiedProperties, RepositoryConnection otherConnection, bool refreshInstance, string comments, bool onlyExecuteIfLockHeld, bool ignoreIfNotSupported, IExtendedParameters extendedParameters)
        {
            return FileOperationHelper.Update(connection, instanceFromOtherConnection, modifiedProperties, otherConnection, refreshInstance, comments, onlyExecuteIfLockHeld, ignoreIfNotSupported, extendedParameters);
        }

        #endregion // Update

        #region Delete
        /// <summary>
        /// Deletes the Folder-backed instance and its corresponding backing folder on disk identified with the moniker.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="moniker">The moniker matching the Folder-backed instance you wish to delete.</param>
        /// <param name="comments">The comments to communicate per this operation.</param>        
        /// <param name="ignoreIfNotSupported">If the repository does not support locking and/or version control, ignore the operation.</param>
        /// <exception cref="InstanceDoesNotExistException">The instance identified by the moniker wasn't found in this connection. Instances must exist to be deleteable.</exception>        
        /// <exception cref="Bentley.EC.Persistence.Operations.CannotDeleteNonFolderBackedInstanceException">Thrown when the caller attempts to delete an instance that doesn't exist (whether deleted or not).</exception>
        /// <exception cref="Bentley.EC.Persistence.Operations.CannotInsertChildrenException">Thrown when this operation would result in orphaning related instances that exist in a non-folder backed source.</exception>
        /// <remarks>Ordinarily the folder's related instances will be orphaned or deleted. Orphaned instances will be returned in 
        /// the returned instance list, while deleted instances are still not accessible.</remarks>
        public static void Delete(RepositoryConnection connection, string moniker, string comments, bool ignoreIfNotSupported)
        {
            // Deletion is delegated. Removal of the backing folder and handling of related
            // instances happen inside FileOperationHelper.Delete.
            FileOperationHelper.Delete(connection, moniker, comments, ignoreIfNotSupported, null);
        }

        /// <summary>
        /// Deletes the Folder-backed instance and its corresponding backing folder on disk identified with the moniker.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="moniker">The moniker matching the Folder-backed instance you wish to delete.</param>
        /// <param name="comments">The comments to communicate per this operation.</param>        
        /// <param name="ignoreIfNotSupported">If the repository does not support locking and/or version control, ignore the operation.</param>
        /// <param name="extendedParameters">The extended parameters for this call, or null. If extended parameters are specified, they are passed down to any operations.</param>
        /// <exception cref="InstanceDoesNotExistException">The instance identified by the moniker wasn't found in this connection. Instances must exist to be deleteable.</exception>        
        /// <exception cref="Bentley.EC.Persistence.Operations.CannotDeleteNonFolderBackedInstanceException">Thrown when the caller attempts to delete an instance that doesn't exist (whether deleted or not).</exception>
        /// <exception cref="Bentley.EC.Persistence.Operations.CannotInsertChildrenException">Thrown when this operation would result in orphaning related instances that exist in a non-folder backed source.</exception>
        /// <remarks>Ordinarily the folder's related instances will be orphaned or deleted. Orphaned instances will be returned in 
        /// the returned instance list, while deleted instances are still not accessible.</remarks>
        public static void Delete(RepositoryConnection connection, string moniker, string comments, bool ignoreIfNotSupported, IExtendedParameters extendedParameters)
        {
            FileOperationHelper.Delete(connection, moniker, comments, ignoreIfNotSupported, extendedParameters);
        }

        /// <summary>
        /// Deletes the Folder-backed instance and its corresponding backing folder on disk identified with the moniker.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="key">The key of the Folder-backed instance you wish to delete.</param>
        /// <param name="comments">The comments to communicate per this operation.</param>        
        /// <param name="ignoreIfNotSupported">If the repository does not support locking and/or version control, ignore the operation.</param>
        /// <exception cref="InstanceDoesNotExistException">The instance identified by the moniker wasn't found in this connection. Instances must exist to be deleteable.</exception>        
        /// <exception cref="Bentley.EC.Persistence.Operations.CannotDeleteNonFolderBackedInstanceException">Thrown when the caller attempts to delete an instance that doesn't exist (whether deleted or not).</exception>
        /// <exception cref="Bentley.EC.Persistence.Operations.CannotInsertChildrenException">Thrown when this operation would result in orphaning related instances that exist in a non-folder backed source.</exception>
        /// <remarks>Ordinarily the folder's related instances will be orphaned or deleted. Orphaned instances will be returned in 
        /// the returned instance list, while deleted instances are still not accessible.</remarks>
        public static void Delete(RepositoryConnection connection, ECTypedKey key, string comments, bool ignoreIfNotSupported)
        {
            FileOperationHelper.Delete(connection, key, comments, ignoreIfNotSupported, null);
        }

        /// <summary>
        /// Deletes the Folder-backed instance and its corresponding backing folder on disk identified with the moniker.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="key">The key of the Folder-backed instance you wish to delete.</param>
        /// <param name="comments">The comments to communicate per this operation.</param>        
        /// <param name="ignoreIfNotSupported">If the repository does not support locking and/or version control, ignore the operation.</param>
        /// <param name="extendedParameters">The extended parameters for this call, or null.</param> 
        /// <exception cref="InstanceDoesNotExistException">The instance identified by the moniker wasn't found in this connection. Instances must exist to be deleteable.</exception>        
        /// <exception cref="Bentley.EC.Persistence.Operations.CannotDeleteNonFolderBackedInstanceException">Thrown when the caller attempts to delete an instance that doesn't exist (whether deleted or not).</exception>
        /// <exception cref="Bentley.EC.Persistence.Operations.CannotInsertChildrenException">Thrown when this operation would result in orphaning related instances that exist in a non-folder backed source.</exception>
        /// <remarks>Ordinarily the folder's related instances will be orphaned or deleted. Orphaned instances will be returned in 
        /// the returned instance list, while deleted instances are still not accessible.</remarks>
        public static void Delete(RepositoryConnection connection, ECTypedKey key, string comments, bool ignoreIfNotSupported, IExtendedParameters extendedParameters)
        {
            FileOperationHelper.Delete(connection, key, comments, ignoreIfNotSupported, extendedParameters);
        }

        /// <summary>
        /// Deletes the Folder-backed instance and its corresponding backing folder on disk identified with the moniker.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="instance">The Folder-backed instance you wish to delete.</param>
        /// <param name="comments">The comments to communicate per this operation.</param>        
        /// <param name="ignoreIfNotSupported">If the repository does not support locking and/or version control, ignore the operation.</param>
        /// <exception cref="InstanceDoesNotExistException">The instance identified by the moniker wasn't found in this connection. Instances must exist to be deleteable.</exception>        
        /// <exception cref="Bentley.EC.Persistence.Operations.CannotDeleteNonFolderBackedInstanceException">Thrown when the caller attempts to delete an instance that doesn't exist (whether deleted or not).</exception>
        /// <exception cref="Bentley.EC.Persistence.Operations.CannotInsertChildrenException">Thrown when this operation would result in orphaning related instances that exist in a non-folder backed source.</exception>
        /// <remarks>Ordinarily the folder's related instances will be orphaned or deleted. Orphaned instances will be returned in 
        /// the returned instance list, while deleted instances are still not accessible.</remarks>
        public static void Delete(RepositoryConnection connection, IECInstance instance, string comments, bool ignoreIfNotSupported)
        {
            FileOperationHelper.Delete(connection, instance, comments, ignoreIfNotSupported, null);
        }

        /// <summary>
        /// Deletes the Folder-backed instance and its corresponding backing folder on disk identified with the moniker.
        /// </summary>
        /// <param name="connection">The connection to the ECRepository being used for this persistence operation.</param>
        /// <param name="instance">The Folder-backed instance you wish to delete.</param>
        /// <param name="comments">The comments to communicate per this operation.</param>        
        /// <param name="ignoreIfNotSupported">If the repository does not support locking and/or version control, ignore the operation.</param>
        /// <param name="extendedParameters">The extended parameters for this call, or null. To apply the LoadModifiers option to the delete operation the caller needs to set the SaveModifiers extended param, with the option SaveModifiers.ExecutingServerDoNotUseThis</param>
        /// <exception cref="InstanceDoesNotExistException">The instance identified by the moniker wasn't found in this connection. Instances must exist to be deleteable.</exception>        
        /// <exception cref="Bentley.EC.Persistence.Operations.CannotDeleteNonFolderBackedInstanceException">Thrown when the caller attempts to delete an instance that doesn't exist (whether deleted or not).</exception>        
        /// <exception cref="Bentley.EC.Persistence.Operations.CannotInsertChildrenException">Thrown when this operation would result in orphaning related instances that exist in a non-folder backed source.</exception>
        /// <remarks>Ordinarily the folder's related instances will be orphaned or deleted. Orphaned instances will be returned in 
        /// the returned instance list, while deleted instances are still not accessible.</remarks>
        public static void Delete(RepositoryConnection connection, IECInstance instance, string comments, bool ignoreIfNotSupported, IExtendedParameters extendedParameters)
        {
            // When extended parameters are given, they are handed on unchanged to the shared
            // delete.
            FileOperationHelper.Delete(connection, instance, comments, ignoreIfNotSupported, extendedParameters);
        }        
        #endregion // Delete

        /// <summary>
        /// This static field is initialised once, the first time the class is used, and is then
        /// shared by every call and connection in the application domain.
        /// </summary>
        private static PersistenceService s_persistenceService = PersistenceServiceFactory.GetService();
    }
}
