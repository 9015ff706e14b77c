using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using static Bentley.ECObjects.ECObjectsException;
using Bentley.ECObjects.Instance;
using Bentley.EC.Plugin;
using Bentley.EC.Persistence.Operations;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.ECSystem.Logging;
using Bentley.Logging;
using Bentley.EC.Persistence.FileSystemResource;
using System.IO;

namespace Bentley.FsrECPlugin
    {
    public partial class FSPersistenceProvider : PersistenceProvider
    {
        internal static Logging.ILogger s_log = LoggerManager.CreateLogger("Bentley.FsrECPlugin.FSPersistenceProvider");

        private static string FSRInputChangeSet = "FSRInputChangeSet";

        public override void GetInstancePolicy(PersistenceServicePolicy policy, RepositoryConnection repositoryConnection, IECInstance instance, ICollection<string> policyAssertions, Bentley.Collections.IExtendedParameters extendedParameters)
            {
            FSRepositoryProvider fsrProvider = new FSRepositoryProvider();
            // Policy is filled in only for connections to this plugin whose location is an
            // existing repository; for any other connection the policy is left untouched.
            if (!(repositoryConnection.RepositoryIdentifier.ECPluginID == "Bentley.FsrECPlugin" && fsrProvider.IsExistingFSRLocation(repositoryConnection.RepositoryIdentifier.Location)
                                                                                               )
               )
                {
                return;
                }
            // do this check so that we fail gracefully when the schema is not supported for the server connection
            if (!SupportsObjectType(repositoryConnection, instance.ClassDefinition))
                {
                return;
                }
            base.GetClassPolicy(policy, repositoryConnection, instance.ClassDefinition, policyAssertions, extendedParameters);
            }

        public override void GetInstancePolicy(PersistenceServicePolicy policy, RepositoryConnection repositoryConnection,
                                        ECTypedKey typedKey, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            FSRepositoryProvider fsrProvider = new FSRepositoryProvider();
            if (!(repositoryConnection.RepositoryIdentifier.ECPluginID == "Bentley.FsrECPlugin" && fsrProvider.IsExistingFSRLocation(repositoryConnection.RepositoryIdentifier.Location)
                                                                                               )
               )
                {
                return;
                }
            // do this check so that we fail gracefully when the schema is not supported for the server connection
            if (!SupportsObjectType(repositoryConnection, typedKey))
                {
                return;
                }

            // The class is taken from the cached instance, so a key naming a base class gets the
            // policy of the class actually stored; a key with no cached instance leaves the policy
            // untouched.
            InstanceCache fcache = InstanceCache.GetInstance(repositoryConnection);
            IECInstance instance = fcache.GetInstance(typedKey);
            if (instance == null)
                {
                return;
                }
            base.GetClassPolicy(policy, repositoryConnection, instance.ClassDefinition, policyAssertions, extendedParameters);
            }

        /// <summary>
        /// Test if the given ecclass is supported by the fsr. It exports EC schema from the given connection and then checks the class
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="ecClass"></param>
        /// <returns></returns>
        internal static bool SupportsObjectType(RepositoryConnection connection, IECClass ecClass)
            {
            IECClass differentVersion;
            return SupportsObjectType(connection, ecClass, out differentVersion, false);
            }

        /// <summary>
        /// Test if the given ecclass is supported by the fsr. It exports EC schema from the given connection and then checks the class
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="ecClass"></param>
        /// <returns></returns>
        internal static bool SupportsObjectType(RepositoryConnection connection, IECClass ecClass, out IECClass differentVersion, bool throwExceptions)
            {
            if (connection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            if (ecClass == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecClass"));

            differentVersion = null;

            // Without a schema context the connection cannot answer, so this returns false even
            // when throwExceptions is true.
            object context = PersistenceServiceFactory.GetService().GetSchemaContext(connection);
            if (context == null)
                {
                return false;
                }

            if (null == ecClass.Schema)
                {
                if (throwExceptions)
                    throw ThrowingPolicy.Apply(new ClassHasNoSchema(ecClass.Name));
                else
                    return false;
                }

            // InstanceCount is not natively supported by the FSR
            // It is provided as a convenient accessor object for apps to query Instance counts
            // Don't check to see if the schema supports this class or not
            if (ECClassHelper.AreEqual(ecClass, StandardClassesHelper.InstanceCountClass))
                {
                return true;
                }

            // The latest compatible schema is accepted, so a class from an older minor version
            // still matches; the version difference is reported through differentVersion and does
            // not fail the check.
            IECSchema schema = PersistenceServiceFactory.GetService().LocateSchema(connection, ecClass.Schema.FullName, SchemaMatchType.LatestCompatible);
            if (schema == null)
                {
                if (throwExceptions)
                    throw ThrowingPolicy.Apply(new SchemaNotSupportedException(String.Format("The schema '{0}' does not exist in the repository '{1}'", ecClass.Schema.FullName, connection.RepositoryIdentifier.Location)));
                else
                    return false;
                }

            // Schemas whose name starts with this prefix are always refused, even when they are
            // found.
            if (schema.Name.StartsWith("Bentley_MyComputer"))
                {
                if (throwExceptions)
                    throw ThrowingPolicy.Apply(new SchemaNotSupportedException(String.Format("The schema '{0}' is not supported by this repository '{1}'", ecClass.Schema.FullName, connection.RepositoryIdentifier.Location)));
                return false;
                }

            IECClass fsrclass = schema.GetClass(ecClass.Name);
            if (null == fsrclass)
                {
                if (throwExceptions)
                    throw ThrowingPolicy.Apply(new ClassNotFound(ecClass.Name, schema.FullName));
                else
                    return false;
                }
            else if (fsrclass.Schema.VersionMinor != ecClass.Schema.VersionMinor || fsrclass.Schema.VersionMajor != ecClass.Schema.VersionMajor)
                {
                // version info does not match
                differentVersion = fsrclass;
                }

            return true;
            }

        /// <summary>
        /// Returns true if the provider supports working with the given EC class. The EC class definition must be substantially similar to the definition 
        /// in the FSR. Case insensitive matching is used for comparing the FSR definition to the input EC definition.
        /// </summary>
        /// <param name="connection">The repository connection for searching against the correct FSR</param>
        /// <param name="key">The EC Instance key.</param>
        /// <returns>True if the provider supports operations on this class</returns>
        internal static bool SupportsObjectType(RepositoryConnection connection, ECTypedKey key)
            {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            if (null == key)
                throw ThrowingPolicy.Apply(new ArgumentNullException("key"));

            // The request is only for the ECObjects type system.
            if (!key.TypeSystem.Equals(Bentley.EC.Persistence.Utility.TYPESYSTEM_ECOBJECTS))
                return false;
            
            // Check if the schema exists and if the class is supported by the FSR
            object context = PersistenceServiceFactory.GetService().GetSchemaContext(connection);
            if (null == context)
                {
                return false;
                }

            if (null == key.SchemaName || null == key.ClassName)
                {
                return false;
                }

            // Unlike the class overload, this one takes the latest schema by name only and never
            // reports a version difference.
            IECSchema schema = Bentley.ECObjects.ECObjects.LocateSchema(key.SchemaName, SchemaMatchType.Latest, null, context);
            if (null == schema || schema.Name.StartsWith("Bentley_MyComputer"))
                {
                return false;
                }

            if ((null == schema.GetClass(key.ClassName)))
                {
                return false;
                }

            return true;
            }

        /// <summary>
        /// Convert an existing instance, to an equivalent instance of class newClass
        /// Conversions only occur when one of the two classes derives from the other.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="existingInstance"></param>
        /// <param name="newClass"></param>
        /// <returns></returns>
        internal static IECInstance ConvertInstance(RepositoryConnection connection, IECInstance existingInstance, IECClass newClass)
            {
            if (connection == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
                }
            if (existingInstance == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("existingInstance"));
                }
            if (newClass == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("newClass"));
                }

            // Identify the class whose properties are shared; the classes must be derived from one another
            IECClass existingClass = existingInstance.ClassDefinition;
            IECClass superClass = null;

            if (existingClass.Is(newClass))
                {
                // subclass to superclass
                superClass = newClass;
                }
            else if (newClass.Is(existingClass))
                {
                // superclass to subclass
                superClass = existingClass;
                }

            // Use the cache provided instance, not this one
            InstanceCache cache = InstanceCache.GetInstance(connection);
            // The copy below reads from the cached instance rather than the caller's object, so
            // file and folder details held only in the cache's extended data are carried over. A
            // missing cache entry stops the conversion before anything is created.
            IECInstance cachedInstance = cache.Get(existingInstance.ClassDefinition, existingInstance.InstanceId);
            if (cachedInstance == null)
                {
                throw ThrowingPolicy.Apply(new InstanceDoesNotExistException("The instance " + existingInstance.ClassDefinition.Name + ":" + existingInstance.InstanceId + " does not exist in the FSR"));
                }
            existingInstance = cachedInstance;

            // This is checked only after the cache lookup, so a missing instance is reported ahead
            // of a lineage mismatch.
            if (superClass == null)
                {
                throw ThrowingPolicy.Apply(new ProgrammerException("Instance of class %1 can not be converted to class %2 because they do not share the same lineage in the class hierarchy", existingClass.ToString(), newClass.ToString()));
                }

            // create a new instance of the new class          
            IECInstance newInstance = newClass.CreateInstance();
            
            // copy the properties from the old instance to the new instance
            FSPersistenceProvider.CopyInstanceData(connection, existingInstance, newInstance, ECInstanceHelper.GetAsPropertyAccessors(superClass), Bentley.EC.Persistence.LoadModifiers.IncludeFileBackedDescriptor | Bentley.EC.Persistence.LoadModifiers.IncludeFolderBackedDescriptor, true /*copy extended data*/, null/*extendedParameters*/);

            IList<IECSchema> schemas = PersistenceServiceFactory.GetService().GetConnectionSchemas(connection);
            // Fix up relationships
            IList<IECSchema> connectionSchemas = schemas;
            IList<IECRelationshipClass> relationshipClasses = ECSchemaHelper.GetRelationships(connectionSchemas, RelationshipEndpoint.Both, existingClass);
            foreach (IECRelationshipClass rclass in relationshipClasses)
                {
                bool? sourceCheck = null;
                if (rclass.Source.SupportsClass(existingClass))
                    {
                    // With a specified existing class, if the source class is existing class, we must check if the new class is a sub-class of the relationship
                    if (rclass.Source.SupportsClass( newClass))
                        {
                        sourceCheck = true;
                        }
                    else
                        {
                        sourceCheck = false;
                        }
                    }

                // The target end is checked only when the source check did not already rule the
                // new class out, so a failed source check is never overwritten by a passing target
                // check.
                if (null == sourceCheck || sourceCheck.Value)
                    {
                    if (rclass.Target.SupportsClass(existingClass))
                        {
                        // With a specified existing class, if the target class is existing class, we must check if the new class is a sub-class of the relationship
                        if (rclass.Target.SupportsClass( newClass))
                            {
                            sourceCheck = true;
                            }
                        else
                            {
                            sourceCheck = false;
                            }
                        }
                    }
                // A relationship keeps its link only when the new class is still allowed at every
                // end where the old class was allowed; if the old class sits at neither end, or
                // the new class fails either check, the replacement is null and the relationship
                // instances are only removed from the cache.
                IECInstance replacementInstance = (sourceCheck.HasValue && sourceCheck.Value) ? newInstance : null;

                // Instances related to other Instances
                List<IECInstance> replaceInstanceList = cache.Get(rclass, RelationshipEndpoint.Source, existingClass, existingInstance.InstanceId);
                if (null != replaceInstanceList)
                    {
                    ConvertInstance_RemoveOrReplaceRelationshipInstanceInCache(existingInstance, replacementInstance, replaceInstanceList, cache);
                    }

                replaceInstanceList = cache.Get(rclass, RelationshipEndpoint.Target, existingClass, existingInstance.InstanceId);
                if (null != replaceInstanceList)
                    {
                    ConvertInstance_RemoveOrReplaceRelationshipInstanceInCache(existingInstance, replacementInstance, replaceInstanceList, cache);
                    }
                }

            // The old instance leaves the cache only after its relationships have been rewritten,
            // because the lookups above are keyed by the old class and id.
            cache.RemoveInstance(existingInstance);
            cache.AddInstance(newInstance);

            // fix up any descriptors based on files/folders
            SetWorkingDirectoryMetadataFromExtendedData(connection, newInstance, VersionManager.GetInstance(connection));

            return newInstance;
            }

        // Remove or replace old instance as the source or target of the relationship
        private static void ConvertInstance_RemoveOrReplaceRelationshipInstanceInCache(IECInstance existingInstance, IECInstance newInstance, List<IECInstance> relationshipList, InstanceCache cache)
            {
            // Make a copy
            List<IECInstance> tempList = new List<IECInstance>(relationshipList);
            foreach (IECInstance instance in tempList)
                {
                // Each relationship is removed first and added back only once its ends point at
                // the new instance, so the cache never indexes it under a half-changed state.
                cache.RemoveInstance(instance);
                if (null != newInstance)
                    {
                    // Replace
                    IECRelationshipInstance relInstance = (IECRelationshipInstance)instance;
                    // Both ends are checked on their own, so a relationship from an instance to
                    // itself gets both ends replaced.
                    if (ECInstanceHelper.AreEqual(relInstance.Source, existingInstance))
                        {
                        relInstance.Source = newInstance;
                        }
                    if (ECInstanceHelper.AreEqual(relInstance.Target, existingInstance))
                        {
                        relInstance.Target = newInstance;
                        }
                    // Add it back to the cache
                    cache.Set(instance);
                    }
                }
            }

        /// <summary>
        /// Copy the instance data from one instance to another compatible instance
        /// e.g. newInstance = newClassDefinition.CreateInstance();
        /// CopyInstanceData(oldInstance, newInstance);
        /// </summary>
        /// <param name="fromInstance"></param>
        /// <param name="toInstance"></param>
        internal static void CopyInstanceData(RepositoryConnection connection, IECInstance fromInstance, IECInstance toInstance, IEnumerable<string> propertyAccessors, Bentley.EC.Persistence.LoadModifiers loadModifiers, bool IncludeAdditionalExtendedData, IExtendedParameters extendedParameters)
            {
            ECInstanceHelper.CopyInstanceData(fromInstance, toInstance, propertyAccessors);
            CopyExtendedData(connection, fromInstance, toInstance, loadModifiers, IncludeAdditionalExtendedData, extendedParameters);
            // Both sides must be relationships; if only one is, the instance is handled like an
            // ordinary one and gets moniker descriptors instead of copied ends.
            if (fromInstance.ClassDefinition is IECRelationshipClass && toInstance.ClassDefinition is IECRelationshipClass)
                {
                IECRelationshipInstance fromRelationshipInstance = (IECRelationshipInstance)fromInstance;
                IECRelationshipInstance toRelationshipInstance = (IECRelationshipInstance)toInstance;
                // At this time (FSR update), we must create a shallow copy of the source/target for the "toInstance" because setting the endpoints in the
                // IECInstance will set the "relationship-aware-dirty" flag to dirty.  We made the source and target lazy loaded off of the instance in the FSR and required
                // the relationship-aware-dirty flag be true when we loaded the source/target.  Therefore we need to create a copy without this flag being set
                IECInstance sourceInstance = fromRelationshipInstance.Source.ClassDefinition.CreateInstance();
                sourceInstance.InstanceId = fromRelationshipInstance.Source.InstanceId;
                toRelationshipInstance.Source = sourceInstance;
                IECInstance targetInstance = fromRelationshipInstance.Target.ClassDefinition.CreateInstance();
                targetInstance.InstanceId = fromRelationshipInstance.Target.InstanceId;
                toRelationshipInstance.Target = targetInstance;
                }
            else
                {
                SetMonikerDescriptors(connection, fromInstance, toInstance, loadModifiers);
                }
            // This runs last so live file or folder values override whatever the plain property
            // copy wrote for the same accessors.
            CopyResourceDependantProperties(connection, propertyAccessors, fromInstance, toInstance);
            }

        private static void CopyExtendedData(RepositoryConnection connection, IECInstance fromInstance, IECInstance toInstance, Bentley.EC.Persistence.LoadModifiers loadModifiers, bool IncludeAdditionalExtendedData, IExtendedParameters extendedParameters)
            {
            // If RemovePerInstanceUnitOverrides is true in extended data parameter, remove the "PerInstanceUnitOverrides" from working directory instance's ExtendedData to 
            // preventing it from being copied to working directory. This prevents unexpected update and dirty state of the commit instance 
            // when SQLiteInstanceFilter set the PerInstaneUnitOverride descriptor instance and its extended data to the working directory from underlying instance.
            if (null != extendedParameters && extendedParameters.ContainsKey ("RemovePerInstanceUnitOverrides"))
                {
                toInstance.ExtendedData.Remove ("PerInstanceUnitOverrides");
                }

            foreach (KeyValuePair<string, object> pair in fromInstance.ExtendedData)
                {
                if (pair.Value is FileBackedDescriptor)
                    {
                    // File descriptors are copied only when MergeFile is set; otherwise the file
                    // link is dropped, even when IncludeAdditionalExtendedData is true.
                    if ((loadModifiers & Bentley.EC.Persistence.LoadModifiers.IncludeFileBackedDescriptor) > 0)
                        {
                        InstanceCache instanceCache = InstanceCache.GetInstance(connection);
                        FileBackedDescriptor fbd = ((FileBackedDescriptor)pair.Value);
                        // The relative path must be resolved on the source before its location is
                        // looked up below.
                        instanceCache.SetRelativePathForFileInstance(fromInstance, null, fbd);
                        FileResourceManager fileResourceManager = new FileResourceManager(connection);
                        string location = fileResourceManager.GetFileLocation(fromInstance);
                        // A descriptor whose file is gone from disk is not copied, so the new
                        // instance loses its file link instead of pointing at a missing file. The
                        // file's last write time becomes the synchronization stamp.
                        if (File.Exists(location))
                            {
                            fileResourceManager.SetAsSynchronizedWithRepository(toInstance, "Bentley.FsrECPlugin", fbd.RelativePath, File.GetLastWriteTime(location));
                            }
                        }
                    }
                else if (pair.Value is FolderBackedDescriptor)
                    {
                    if ((loadModifiers & Bentley.EC.Persistence.LoadModifiers.IncludeFolderBackedDescriptor) > 0)
                        {
                        InstanceCache instanceCache = InstanceCache.GetInstance(connection);
                        FolderBackedDescriptor fbd = ((FolderBackedDescriptor)pair.Value);
                        instanceCache.SetRelativePathForFolderInstance(fromInstance, null, fbd);
                        FolderResourceManager folderResourceManager = new FolderResourceManager(connection);
                        string location = folderResourceManager.GetFolderLocation(fromInstance);
                        // A fresh descriptor built only from the relative path is stored, rather
                        // than sharing the source descriptor object.
                        if (Directory.Exists(location))
                            {
                            FolderBackedDescriptor newFbd = new FolderBackedDescriptor(fbd.RelativePath);
                            NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.SetIn(toInstance, newFbd);
                            }
                        }
                    }
                else if (IncludeAdditionalExtendedData)
                    {
                    // Other extended data is copied by reference and overwrites any entry of the
                    // same key already on the target.
                    toInstance.ExtendedDataValueSetter[pair.Key] = pair.Value;
                    }
                }
            }

        private static void CopyResourceDependantProperties(RepositoryConnection connection, IEnumerable<string> propertyAccessors, IECInstance fromInstance, IECInstance toInstance)
            {
            // File values are taken from disk only when the source is backed by a file, the class
            // declares file property names, and the file exists; otherwise the copied values stay
            // as they are.
            if (NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.IsContainedIn(fromInstance.ExtendedData))
                {
                FilePropertiesDescriptor fpd = StandardPropertiesHelper.GetFilePropertiesDescriptor(fromInstance.ClassDefinition);
                if (null != fpd && fpd.HasValues)
                    {
                    FileResourceManager frm = new FileResourceManager(connection);
                    string fileLocation = frm.GetFileLocation(fromInstance);
                    FileInfo fi = new FileInfo(fileLocation);
                    if (fi.Exists)
                        {
                        foreach (string accessorString in propertyAccessors)
                            {
                            if (fpd.FileName == accessorString)
                                {
                                // A read-only property is set to null first so the value below can
                                // be written to it.
                                if (toInstance[accessorString].IsReadOnly)
                                    {
                                    toInstance[accessorString].SetToNull();
                                    }
                                toInstance[accessorString].StringValue = fi.Name;
                                }
                            if (fpd.FileSize == accessorString)
                                {
                                if (toInstance[accessorString].IsReadOnly)
                                    {
                                    toInstance[accessorString].SetToNull();
                                    }
                                // The byte length is stored as a double; a 1048576 byte file gives
                                // 1048576.0.
                                toInstance[accessorString].DoubleValue = (double)fi.Length;
                                }
                            else if (fpd.DateCreated == accessorString)
                                {
                                if (toInstance[accessorString].IsReadOnly)
                                    {
                                    toInstance[accessorString].SetToNull();
                                    }
                                toInstance[accessorString].NativeValue = fi.CreationTime;
                                }
                            else if (fpd.DateModified == accessorString)
                                {
                                if (toInstance[accessorString].IsReadOnly)
                                    {
                                    toInstance[accessorString].SetToNull();
                                    }
                                toInstance[accessorString].NativeValue = fi.LastWriteTime;
                                }
                            else if (fpd.IsReadOnly == accessorString)
                                {
                                if (toInstance[accessorString].IsReadOnly)
                                    {
                                    toInstance[accessorString].SetToNull();
                                    }
                                toInstance[accessorString].NativeValue = fi.IsReadOnly;
                                }
                            else if (fpd.IsHidden == accessorString)
                                {
                                if (toInstance[accessorString].IsReadOnly)
                                    {
                                    toInstance[accessorString].SetToNull();
                                    }
                                // The attributes are read again from the path, so a change between
                                // the FileInfo snapshot and this call shows here but not in the
                                // other values.
                                bool hidden = (File.GetAttributes(fileLocation) & FileAttributes.Hidden) == FileAttributes.Hidden;
                                toInstance[accessorString].NativeValue = hidden;
                                }
                            }
                        }
                    }
                }
            // A source with both a file and a folder descriptor gets folder values written after
            // the file values, so shared accessors end with the folder values.
            if (NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.IsContainedIn(fromInstance.ExtendedData))
                {
                FolderPropertiesDescriptor fpd = StandardPropertiesHelper.GetFolderPropertiesDescriptor(fromInstance.ClassDefinition);
                if (null != fpd && fpd.HasValues)
                    {
                    FolderResourceManager frm = new FolderResourceManager(connection);
                    string folderLocation = frm.GetFolderLocation(fromInstance);
                    DirectoryInfo di = new DirectoryInfo(folderLocation);
                    if (di.Exists)
                        {
                        foreach (string accessorString in propertyAccessors)
                            {
                            if (fpd.FolderName == accessorString)
                                {
                                if (toInstance[accessorString].IsReadOnly)
                                    {
                                    toInstance[accessorString].SetToNull();
                                    }
                                toInstance[accessorString].StringValue = di.Name;
                                }
                            else if (fpd.DateCreated == accessorString)
                                {
                                if (toInstance[accessorString].IsReadOnly)
                                    {
                                    toInstance[accessorString].SetToNull();
                                    }
                                toInstance[accessorString].NativeValue = di.CreationTime;
                                }
                            else if (fpd.DateModified == accessorString)
                                {
                                if (toInstance[accessorString].IsReadOnly)
                                    {
                                    toInstance[accessorString].SetToNull();
                                    }
                                toInstance[accessorString].NativeValue = di.LastWriteTime;
                                }
                            else if (fpd.IsHidden == accessorString)
                                {
                                if (toInstance[accessorString].IsReadOnly)
                                    {
                                    toInstance[accessorString].SetToNull();
                                    }
                                // For example, attributes Hidden|Directory still give true,
                                // because only the Hidden bit is compared.
                                bool hidden = (di.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden;
                                toInstance[accessorString].NativeValue = hidden;
                                }
                            }
                        }
                    }
                }
            }

        private static void SetMonikerDescriptors(RepositoryConnection connection, IECInstance fromInstance, IECInstance toInstance, Bentley.EC.Persistence.LoadModifiers loadModifiers)
            {
            if ((loadModifiers & LoadModifiers.IncludeLocationMoniker) > 0)
                {
                IECInstance targetInstance = null;
                // Only when neither descriptor is on the given instance is the cached copy used;
                // the cache lookup is keyed by the class and id of the given instance.
                if (!NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.IsContainedIn(fromInstance.ExtendedData) &&
                    !NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.IsContainedIn(fromInstance.ExtendedData))
                    {
                    // The FileBackedDescriptor/FolderBackedDescriptor normally would be in the extended data of the instance.  However, because we
                    // allow subclassing, that information may have already been lost.
                    // Therefore we need to get the instance from the cache and use it to get the file/folder.
                    InstanceCache cache = InstanceCache.GetInstance(connection);
                    targetInstance = cache.GetInstance(fromInstance.ClassDefinition, fromInstance.InstanceId);
                    }
                else
                    {
                    targetInstance = fromInstance;
                    }
                string actualLocation = null;
                if (targetInstance != null && NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.IsContainedIn(targetInstance.ExtendedData))
                    {
                    FileResourceManager fileResourceManager = new FileResourceManager(connection);
                    actualLocation = fileResourceManager.GetFileLocation(targetInstance);
                    }
                else if (targetInstance != null && NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.IsContainedIn(targetInstance.ExtendedData))
                    {
                    FolderResourceManager folderResourceManager = new FolderResourceManager(connection);
                    actualLocation = folderResourceManager.GetFolderLocation(targetInstance);
                    }
                // An instance with no file or folder descriptor, even after the cache lookup, gets
                // no location moniker.
                if (actualLocation != null)
                    {
                    MonikerDescriptor mDescriptor = new MonikerDescriptor(actualLocation);
                    NamedValueAccessor<LocationMonikerDescriptorAccessor, MonikerDescriptor>.SetIn(toInstance, mDescriptor);
                    }
                }

            // The permanent moniker is built from the repository location and the source instance,
            // so it does not depend on a file or folder existing.
            if ((loadModifiers & LoadModifiers.IncludePermanentMoniker) > 0)
                {
                string permanentLocation = MonikerSupport.BuildPermanentMoniker(connection.RepositoryIdentifier.Location, fromInstance);
                MonikerDescriptor mDescriptor = new MonikerDescriptor(permanentLocation);
                NamedValueAccessor<PermanentMonikerDescriptorAccessor, MonikerDescriptor>.SetIn(toInstance, mDescriptor);
                }
            }



        }

    // This is a local cache descriptor which is passed to the instance cache to identify the file to load
    internal class CacheDescriptor
        {
        /// <summary>
        /// Both lists are keyed by string with ordinal-sorted lookup; the same instance may appear
        /// in both.
        /// </summary>
        public SortedList<string, IECInstance> instanceList = new SortedList<string, IECInstance>();
        public SortedList<string, IECInstance> globalIdList = new SortedList<string, IECInstance>();
        public System.DateTime loadTime;

        public string filePath;
        public IECClass ecClass;
        public System.IO.FileStream writeStream;

        // This class acts as a list wrapper around the cache and maintains a global id list for easier searching
        public virtual void Add(IECInstance instance)
            {
            // Adding an instance whose id is already present replaces the older entry instead of
            // throwing.
            this.instanceList[instance.InstanceId] = instance;
            string globalId = InstanceGlobalId.Get(instance);
            // Instances without a global id are kept only in instanceList.
            if (!string.IsNullOrEmpty(globalId))
                {
                this.globalIdList[globalId] = instance;
                }
            }

        public virtual void Remove(IECInstance instance)
            {
            // Removing an id that is not present does nothing.
            this.instanceList.Remove(instance.InstanceId);
            string globalId = InstanceGlobalId.Get(instance);
            if (!string.IsNullOrEmpty(globalId))
                {
                this.globalIdList.Remove(globalId);
                }
            }

        public virtual void Clear()
            {
            this.instanceList.Clear();
            this.globalIdList.Clear();
            }
        }
    }
