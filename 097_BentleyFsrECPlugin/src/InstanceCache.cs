/*
 * Keeps an in-memory cache of EC instances for one open file-system repository connection, with
 * one XML file per class at metadata path\schema full name\class name.xml. GetInstance builds a
 * single cache per connection and stores it in the connection's extended data. The constructor
 * also maps every base class in the local schemas to the classes derived from it. LoadDescriptor
 * reads a class file into a CacheDescriptor on first use and keeps a read-write stream open when
 * the caller intends to modify the data. Set and the Remove methods change only memory, and Write
 * saves every descriptor that holds a stream and then releases the stream. Read methods can also
 * fill in RelativePath for file and folder instances by walking parent relationships up to the
 * root, and a caller-supplied dictionary keyed by instance ID remembers the paths already built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Xml;

using Bentley.Collections;
using Bentley.Exceptions;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Bentley.ECObjects.XML;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Operations;
using Bentley.EC.Persistence.Operations;

using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;

using Bentley.Serialization;

namespace Bentley.FsrECPlugin
    {
    /// <summary>
    /// The static IsContainedIn, SetIn, GetFrom and RemoveFrom calls are not declared in this
    /// class, so they come from the NamedValueAccessor base. They attach the cache to a
    /// connection's ExtendedData and find it there again.
    /// </summary>
    internal class InstanceCache : NamedValueAccessor<InstanceCache, InstanceCache>, IECModel, IEnumerable, IECDump, IECNamed, IECDescribed
        {
        /// <summary>
        /// Static, so a single lock covers cache creation for every connection in the process. Two
        /// threads racing on the same new connection therefore cannot each build and attach their
        /// own cache.
        /// </summary>
        private static object s_cacheLock = new object();
        
        /// <summary>
        /// Keyed by GetQualifiedName. It holds descriptors parsed from disk and also empty
        /// descriptors created for writing to a class file that does not exist yet.
        /// </summary>
        private Dictionary<string, CacheDescriptor> m_cache;
        /// <summary>
        /// Filled only by the constructor and only read afterwards. Each key is a base class's
        /// qualified name, and its value lists every class that reached that base during base-class
        /// traversal.
        /// </summary>
        private Dictionary<string, List<IECClass>> m_derivedClasses;
        /// <summary>
        /// Root metadata directory for the repository. LoadDescriptor creates one subfolder per
        /// schema full name beneath it.
        /// </summary>
        private string m_path;
        private RepositoryConnection m_connection;
        /// <summary>
        /// The document and folder classes are the only classes whose whole descriptor gets
        /// relative paths assigned in SetRelativePathsForDescriptor.
        /// </summary>
        private IECClass m_documentClass;
        private IECClass m_folderClass;
        /// <summary>
        /// Per-cache lock for loading and creating descriptors. The first TryGetDescriptor call
        /// runs outside it, so hits on descriptors that are already trusted cost no locking.
        /// </summary>
        private object m_descriptorLock = new object();

        #region Constructor, Get
        /// <summary>
        /// Private, so instances come only from GetInstance, which passes the metadata path that
        /// the provider reports for the repository.
        /// </summary>
        private InstanceCache (RepositoryConnection connection, string path)
            {
            m_cache = new Dictionary<string, CacheDescriptor> ();
            m_connection = connection;
            m_path = path;
            m_documentClass = RepositoryStandardClassesHelper.DocumentClass (connection);
            m_folderClass = RepositoryStandardClassesHelper.FolderClass(connection);

            m_derivedClasses = new Dictionary<string, List<IECClass>>();
            FSPersistenceProvider provider = new FSPersistenceProvider ();
            // If there are no local schema names or no schema context, the derived-class map stays
            // empty and GetDerivedClasses returns null for every class.
            string[] schemaNames = provider.GetLocalSchemaNames (connection);
            object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext (m_connection);
            if (schemaNames != null && schemaContext != null)
                {
                foreach (String name in schemaNames)
                    {
                    // Uses a LatestCompatible match here. The name-based lookups further down use
                    // Exact, so they can fail on a schema that this map still covers.
                    IECSchema schema = ECObjects.ECObjects.LocateSchema (name, SchemaMatchType.LatestCompatible, null, schemaContext);
                    if (null != schema)
                        {
                        foreach (IECClass ecClass in schema)
                            {
                            // A class with no base classes adds nothing by itself. It can still
                            // appear in the map as a derived class of something else.
                            if (null != ecClass.BaseClasses)
                                {
                                // The class being examined travels through args and is appended to
                                // the list of every base class the traversal visits. For example,
                                // if C derives from B and B from A, and the traversal reaches
                                // both, then C is listed under B and under A.
                                ecClass.TraverseBaseClasses(delegate(IECClass baseClass, object args)
                                    {
                                    List<IECClass> derivedClasses = null;
                                    string qualifiedName = InstanceCache.GetQualifiedName(baseClass);
                                    m_derivedClasses.TryGetValue (qualifiedName, out derivedClasses);
                                    if (null == derivedClasses)
                                        {
                                        derivedClasses = new List<IECClass> ();
                                        m_derivedClasses[qualifiedName] = derivedClasses;
                                        }

                                    derivedClasses.Add ((IECClass)args);

                                    return false;
                                    },
                                    true, ecClass);
                                }
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Builds the key used by m_cache, m_derivedClasses and the relationship indexes. For
        /// example, schema full name S.01.00 and class Doc give "S.01.00:Doc".
        /// </summary>
        public static string GetQualifiedName (IECClass ecClass)
            {
            return ecClass.Schema.FullName + ":" + ecClass.Name;
            }

        /// <summary>
        /// Throws ArgumentNullException for a null connection and ClosedRepositoryException unless
        /// the provider reports the connection as Open. The cache lives as long as the connection's
        /// extended data, or until ClearInstanceCache is called.
        /// </summary>
        public static InstanceCache GetInstance (RepositoryConnection connection)
    {
            if (null == connection)
        {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));
        }

                FSRepositoryProvider provider = new FSRepositoryProvider();
                ConnectionState state = provider.GetState(connection, null);
                if (state != ConnectionState.Open)
        {
                    throw ThrowingPolicy.Apply (new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));
        }

            // Double-checked creation: the unlocked test avoids locking once the cache exists, and
            // the repeat test inside the lock keeps a second thread from replacing a cache the
            // first one has just attached.
            if (!IsContainedIn(connection.ExtendedData))
            {
                lock(s_cacheLock)
                {
                    if (!IsContainedIn(connection.ExtendedData))
                {
                        string repositoryMetaDataPath = provider.GetRepositoryMetaDataPath (connection.RepositoryIdentifier);
                        InstanceCache cache = new InstanceCache (connection, repositoryMetaDataPath);
                        SetIn(connection, cache);
                }
            }
        }

            // Reads the cache back from the connection so that every caller, including threads
            // that lost the race, gets the same object.
            return GetFrom(connection.ExtendedData);
        }

        /// <summary>
        /// Only detaches the cache from the connection. The next GetInstance builds a fresh one,
        /// which reads the schemas again and starts with no loaded descriptors.
        /// </summary>
        public static void ClearInstanceCache (RepositoryConnection connection)
    {
            if (IsContainedIn(connection.ExtendedData))
            RemoveFrom(connection.ExtendedData);
        }

        /// <summary>
        /// Returns the descriptor for a class, reading its file when the cached copy cannot be
        /// trusted. It returns null for a null class or schema, or when reading finds no file. When
        /// loadForWrite is true it always returns a descriptor with a write stream, creating an
        /// empty one if needed. The sequence is: a lock-free attempt, then a second attempt under
        /// the lock, then a timestamp check on a cached copy, then creation or parsing.
        /// TryGetDescriptor hands back any cached descriptor even when it returns false, and the
        /// timestamp check relies on that.
        /// </summary>
        private CacheDescriptor LoadDescriptor (IECClass ecClass, bool loadForWrite)
            {
                if ((null == ecClass) || (null == ecClass.Schema))
                return null;

            string qualifiedClassName = GetQualifiedName (ecClass);

            CacheDescriptor descriptor = null;
            if (TryGetDescriptor (out descriptor, qualifiedClassName, loadForWrite))
                return descriptor;
            

            lock (m_descriptorLock)
                {
                if (TryGetDescriptor (out descriptor, qualifiedClassName, loadForWrite))
                    return descriptor;

                // Runs on reads too, so looking up a class can create an empty schema folder as a
                // side effect.
                string folderPath = Path.Combine (m_path, ecClass.Schema.FullName);
                if (!Directory.Exists (folderPath))
                    Directory.CreateDirectory (folderPath);
            
                string filePath = Path.Combine (folderPath, ecClass.Name + ".xml");

                // Reaching this point with a descriptor means it is cached but has no open stream,
                // and the connection is not in single-user mode, so another writer may have
                // changed the file since it was loaded.
                if (null != descriptor)
                    {
                    bool reload = false;
                    if (File.Exists (filePath))
                        {
                        DateTime lastWriteTime = File.GetLastWriteTime (filePath);
                        // loadTime holds the file's own last write time from when it was parsed,
                        // not the clock time. For example, if the file was stamped 10:00 when
                        // loaded and another process saves it at 10:05, the descriptor is
                        // reloaded. If the file has since been deleted, reload stays false and the
                        // cached copy is reused.
                        if (lastWriteTime > descriptor.loadTime)
                            reload = true;
                        }

                    if (!reload)
                        {
                        if (loadForWrite)
                            descriptor.writeStream = SharedDocument.Open (descriptor.filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite);

                        return descriptor;
                    }
                }

                // A missing file means the class has no stored instances. A read caller gets null
                // instead of an empty list, while a write caller gets a new empty descriptor.
                if (!File.Exists (filePath))
                    {
                    // we haven't been able to check the cache or load from a stream. If we need to load the file for write, make an empty descriptor and don't store it in the cache. 
                    // This allows us to be aware of the open file handle.
                    if (loadForWrite)
                        {
                        if (ecClass is IECRelationshipClass)
                            descriptor = new RelationshipClassCacheDescriptor ();
                        else
                            descriptor = new CacheDescriptor ();
                        
                        descriptor.ecClass = ecClass;
                            descriptor.filePath = filePath;
                        descriptor.writeStream = SharedDocument.Open (descriptor.filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                        // MinValue ensures that any file which later appears on disk counts as
                        // newer, so once Write has released the stream the descriptor is reloaded
                        // rather than trusted.
                        descriptor.loadTime = DateTime.MinValue;

                        // Registering the empty descriptor in m_cache is how Write finds its open
                        // stream and creates the file containing whatever Set added.
                        m_cache [qualifiedClassName] = descriptor;
                        
                        return descriptor;
                    }
                    else
                    {
                        return null;
                    }
                }

                FSPersistenceProvider.s_log.trace ("FSPersistenceProvider loading all instances from " + filePath);

                if (ecClass is IECRelationshipClass)
                    descriptor = new RelationshipClassCacheDescriptor ();
                else
                    descriptor = new CacheDescriptor ();

                descriptor.ecClass = ecClass;
                descriptor.filePath = filePath;
                // The timestamp is taken before parsing so that the next freshness check compares
                // against the version actually read.
                descriptor.loadTime = File.GetLastWriteTime (filePath);

                // The descriptor is put in the cache before the file is read. If parsing throws,
                // the descriptor is taken out of the cache again.
                m_cache[qualifiedClassName] = descriptor;

                object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext (m_connection);
                // These parameters carry the schema context and are used only on the fallback
                // path, for elements that lack the ECInstance wrapper.
                IExtendedParameters extendedParameters = SchemaContextAccessor.CreateExtendedParametersContaining (schemaContext);
                
                FileStream fs = null;
                // A read opens the file read-only and closes it after parsing. A write opens it
                // read-write and keeps it as the new descriptor's writeStream; the descriptor was
                // just created, so its stream is still null here.
                if (!loadForWrite)
                    fs = SharedDocument.Open (filePath, FileMode.Open, FileAccess.Read);
                else
                    {
                    fs = SharedDocument.Open (descriptor.filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite);

                    if (null == descriptor.writeStream)
                        descriptor.writeStream = fs;
                }

                try
                    {
                    // A zero-length file, for example one just created for write, yields a
                    // descriptor with no instances and skips the XML parsing entirely.
                    if (fs.Length > 0)
                        {
                        // CloseInput is false so that disposing the reader leaves fs open, which
                        // the write path needs because fs is kept as writeStream. CheckCharacters
                        // is false so that characters outside the XML character range do not abort
                        // the load.
                        using (XmlReader reader = XmlReader.Create (fs, new XmlReaderSettings () { CloseInput = false, CheckCharacters = false }))
                            {
                            // The root must be ECInstances. Any other root throws, and the catch
                            // block below undoes the cache entry.
                            reader.ReadStartElement ("ECInstances");
                            while (!reader.EOF)
                                {
                                    IECInstance instance = null;

                                reader.MoveToContent();

                                    // skip new lines?
                                if (!reader.IsStartElement())
                                reader.Read ();
                                else
                                    {
                                        // We don't fail to load instances that don't have the standard deserializer wrapper for ExtendedData. 
                                        // This is to support previous data sets and mainly to make the Migration tests pass... 
                                        if (reader.Name == "ECInstance")
                                        {
                                            // Read the instance with the standard Instance XML deserializer.
                                            reader.ReadStartElement();

                                            reader.MoveToContent ();
                                            // ReadOuterXml returns the complete instance element
                                            // and moves the reader past it. That leaves the reader
                                            // positioned on the optional extended-data element
                                            // that follows.
                                            ECInstanceXmlStringReader ecStringReader = new ECInstanceXmlStringReader (ecClass.Schema, reader.ReadOuterXml ());
                                            ecStringReader.SchemaContext = schemaContext;
                                instance = ecStringReader.Deserialize();

                                            reader.MoveToContent ();
                                            // An element after the instance carries its extended
                                            // data. Both the Hashtable form and the named-value
                                            // form are copied entry by entry into the instance,
                                            // and any other deserialized type is ignored.
                                            if (reader.IsStartElement ())
                                            {
                                                // Read the ExtendedData with the miniscule dynamic XML serializer.
                                                object deserializedObject = DynamicXmlSerializer.Deserialize (reader);
                                                // Old extended data is serialized to a Hashtable, for backwards compatibility purposes
                                                if (deserializedObject is Hashtable)
                                                {
                                                    Hashtable extendedData = (Hashtable) deserializedObject;
                                                    foreach (DictionaryEntry entry in extendedData)
                                                    {
                                                        instance.ExtendedDataValueSetter.Add ((string) entry.Key, entry.Value);
                                                    }

                }
                                                else if (deserializedObject is IReadAndRemoveNamedValues<object>)
            {
                                                    IReadAndRemoveNamedValues<object> extendedData = (IReadAndRemoveNamedValues<object>) deserializedObject;
                                                    foreach (KeyValuePair<string, object> entry in extendedData)
                    {
                                                        instance.ExtendedDataValueSetter.Add(entry.Key, entry.Value);
                    }
                }
            }

                                            // Consumes the closing ECInstance tag, so the next
                                            // loop pass starts at the following instance.
                                            reader.ReadEndElement ();
                        }
                        else
                        {
                                            // Read the ExtendedData and ECInstance with the miniscule dynamic XML serializer.
                                            // This handles instances serialized without ExtendedData, which is untested possibility.
                                            instance = (IECInstance) DynamicXmlSerializer.Deserialize (reader, extendedParameters);
                                        }

                                        // Each parsed instance enters the descriptor through Add,
                                        // the same entry point Set uses, so instances loaded from
                                        // disk are indexed the same way as new ones.
                                        descriptor.Add (instance);
                                    }
                                }
                            }
                        }

                    // Only the read-only stream is closed here. On the write path fs stays open as
                    // writeStream until Write or Clear disposes it.
                    if (!loadForWrite)
                    {
                        fs.Close ();
                        fs.Dispose ();
                    }
                }
                    catch (Exception)
                    {
                    // On any failure the descriptor loses its stream and leaves the cache, so the
                    // next call retries from disk. The stream is closed in both modes, and the
                    // bare throw keeps the original exception and stack trace.
                    descriptor.writeStream = null;
                    m_cache.Remove (qualifiedClassName);
                    fs.Close ();
                    fs.Dispose ();
                    throw;
                }

                FSPersistenceProvider.s_log.trace ("FSPersistenceProvider loaded " + descriptor.instanceList.Count + " instances from " + filePath);
                
                return descriptor;

                }
            }

        /// <summary>
        /// Returns true when the cached descriptor can be used without checking the file. That is
        /// the case if it holds an open write stream, meaning this cache owns the file, or if the
        /// connection's extended data contains SINGLE_USER_MODE, meaning no other writer is
        /// expected. On false, descriptor may still be the cached entry, which LoadDescriptor then
        /// checks against the file's timestamp.
        /// </summary>
        private bool TryGetDescriptor (out CacheDescriptor descriptor, string qualifiedClassName, bool loadForWrite)
            {
            // We only know if we have previously loaded the descriptor from cache if there is a stream attached or in single user mode
            if (m_cache.TryGetValue (qualifiedClassName, out descriptor) && null != descriptor.writeStream)
                return true;
            else if (null != descriptor && m_connection.ExtendedData.ContainsKey ("SINGLE_USER_MODE"))
                {
                // This runs only when the descriptor has no stream, because the first branch
                // already returned for descriptors that hold one.
                if (loadForWrite)
                    descriptor.writeStream = SharedDocument.Open (descriptor.filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                return true;
                }
            
            return false;
            }

        /// <summary>
        /// Only descriptors whose class matches the document or folder class per
        /// ECClassHelper.AreEqual are processed. Other classes come back unchanged. Sharing one
        /// pathCache across the loop lets sibling instances reuse a parent path that has already
        /// been built.
        /// </summary>
        private void SetRelativePathsForDescriptor (CacheDescriptor descriptor, Dictionary<string, string> pathCache)
            {
            if (ECClassHelper.AreEqual (descriptor.ecClass, m_documentClass) || ECClassHelper.AreEqual (descriptor.ecClass, m_folderClass))
                {
                foreach (KeyValuePair<string, IECInstance> pair in descriptor.instanceList)
                    {
                    IECInstance instance = pair.Value;
                    SetRelativePath(ref instance, pathCache);
                    }
                }
            }

            /// <summary>
            /// The file-backed descriptor is looked up on the instance itself and the folder-backed
            /// one on its ExtendedData. If both are present the file case is chosen, and an
            /// instance with neither is left unchanged. A null instance is accepted so that Get can
            /// pass a failed lookup straight through.
            /// </summary>
            internal void SetRelativePath(ref IECInstance instance, Dictionary<string, string> pathCache)
            {
            if (null == instance)
                return;

            FileBackedDescriptor fileBackedDescriptor = null;
            FolderBackedDescriptor folderBackedDescriptor = null;
            if (FileBackedDescriptorAccessor.TryGetFrom(instance, out fileBackedDescriptor))
                {
                SetRelativePathForFileInstance (instance, pathCache, fileBackedDescriptor);
            }
            else if (FolderBackedDescriptorAccessor.TryGetFrom (instance.ExtendedData, out folderBackedDescriptor))
                {
                SetRelativePathForFolderInstance (instance, pathCache, folderBackedDescriptor);
                }
        }

        /// <summary>
        /// Computes the folder's path as its parent's path plus its own name. It returns at once if
        /// pathCache already holds the folder's own ID. It throws when the class lacks
        /// FolderDependentProperties or a FolderName property, or when the connection has no
        /// folder-parent relationship class, and that last check applies even when the parent is
        /// found without it. A folder with no parent keeps its current RelativePath and is not
        /// cached.
        /// </summary>
        internal void SetRelativePathForFolderInstance (IECInstance instance, Dictionary<string, string> pathCache, FolderBackedDescriptor folderDescriptor)
            {
            if (null == instance)
                return;

            string parentDirectory = "";

            // Check if we have a cached container path for this instance.
            if (pathCache != null && pathCache.TryGetValue(instance.InstanceId, out parentDirectory))
            {
                folderDescriptor.RelativePath = parentDirectory;
                return;
            }

            FolderPropertiesDescriptor descriptor = StandardPropertiesHelper.GetFolderPropertiesDescriptor (instance.ClassDefinition);

            if (descriptor == null)
                {
                throw ThrowingPolicy.Apply (new StandardFolderPropertyException ("The Class '" + instance.ClassDefinition.Name + "' from the Schema '" + instance.ClassDefinition.Schema + "' does not support standard folder properties.\nTo support standard folder properties apply the 'FolderDependentProperties' ECCustomAttribute to this class."));
                }

            string folderName = descriptor.FolderName;
            if (string.IsNullOrEmpty(folderName))
                {
                throw ThrowingPolicy.Apply (new StandardFolderPropertyException ("The Class '" + instance.ClassDefinition.Name + "' from the Schema '" + instance.ClassDefinition.Schema + "' does not support the FolderDependentProperties.FolderName property."));
                }

            //Fetch the FolderName property on the file. If not set, fallback 
            string fileOrFolderName = null;
            // If the FolderName property is null, the last segment of the descriptor's existing
            // RelativePath serves as the name. For example, "Top\Sub" gives "Sub".
            IECPropertyValue propertyValue = instance[folderName];
            if ((propertyValue != null) && !propertyValue.IsNull)
                {
                fileOrFolderName = propertyValue.StringValue;
                }
                else
                {
                // If wasn't able to get the property from the instance, use (what we believe) is the file name.
                fileOrFolderName = Path.GetFileName(folderDescriptor.RelativePath);
                }

            // Since it is multiple cardinality, have to search by both properties
            IECInstance parentInstance = FSPersistenceProvider.GetContainingFolderFromRelationshipCollection (m_connection, instance, this);

            IECRelationshipClass folderParent = RepositoryStandardClassesHelper.FolderParentRelationshipClass (m_connection);
            if (folderParent == null)
                {
                throw ThrowingPolicy.Apply (new RepositoryStandardClassesException ("No 'FolderParentRelationshipClass' could be found for this connection. " + m_connection.RepositoryIdentifier + ":" + m_connection.ConnectionID));
                }

            if (parentInstance == null)
                {
                // Try to get the folder instance using the *SINGLE-CARDINALITY* folder parent relations (DocumentOwnsFile, etc.)
                parentInstance = GetInstanceParent (instance, folderParent);
                if (parentInstance == null)
                    {
                    return;
                    }
                }

            parentDirectory = "";
            string relativePath;
            // A cached parent path is combined directly. For example, parent "Top" and name "Sub"
            // give "Top\Sub" on Windows. Without a cached parent path, the whole chain up to the
            // root is rebuilt instead.
            if (pathCache != null && pathCache.TryGetValue (parentInstance.InstanceId, out parentDirectory))
                {
                relativePath = Path.Combine (parentDirectory, fileOrFolderName);
                }
            else
                {
                // Instead of getting the file instance and then navigating the relationship to get the folder, we already found the folder instance.
                relativePath = BuildPathFromFolderInstanceToRoot (ref parentInstance, fileOrFolderName, folderParent, folderName, pathCache);
                }

            folderDescriptor.RelativePath = relativePath;
            // Instances with an empty ID are not cached. Later calls for them rebuild the path
            // each time.
            if (pathCache != null && !string.IsNullOrEmpty (instance.InstanceId))
                {
                pathCache.Add (instance.InstanceId, relativePath);
            }
            }

        /// <summary>
        /// Works like the folder version, with two differences. The fallback parent comes through
        /// the document-parent relationship, and when the parent's path is not cached it is built
        /// from the parent folder class's own FolderName property, which requires
        /// FolderDependentProperties on that class. A file with no parent keeps its current
        /// RelativePath.
        /// </summary>
        internal void SetRelativePathForFileInstance (IECInstance instance, Dictionary<string, string> pathCache, FileBackedDescriptor fileDescriptor)
            {
            string parentDirectory = "";
            if (pathCache != null && pathCache.TryGetValue(instance.InstanceId, out parentDirectory))
            {
                fileDescriptor.RelativePath = parentDirectory;
                return;
            }

            FilePropertiesDescriptor descriptor = StandardPropertiesHelper.GetFilePropertiesDescriptor (instance.ClassDefinition);

            if (descriptor == null)
                {
                throw ThrowingPolicy.Apply (new StandardFilePropertyException ("The Class '" + instance.ClassDefinition.Name + "' from the Schema '" + instance.ClassDefinition.Schema + "' does not support standard file properties.\nTo support standard file properties apply the 'FileDependentProperties' ECCustomAttribute to this class."));
            }

            string fileName = descriptor.FileName;
            if (string.IsNullOrEmpty(fileName))
            {
                throw ThrowingPolicy.Apply (new StandardFilePropertyException ("The Class '" + instance.ClassDefinition.Name + "' from the Schema '" + instance.ClassDefinition.Schema + "' does not support the FileDependentProperties.FileName property."));
            }

            //Fetch the FileName property on the file. If not set, fallback 
            string fileOrFolderName = null;
            // When FileName is null, the last segment of the descriptor's existing RelativePath is
            // reused as the name.
            IECPropertyValue propertyValue = instance[fileName];
            if ((propertyValue != null) && !propertyValue.IsNull)
                {
                fileOrFolderName = propertyValue.StringValue;
                }
                else
                {
                // If wasn't able to get the property from the instance, use (what we believe) is the file name.
                fileOrFolderName = Path.GetFileName(fileDescriptor.RelativePath);
            }

            // Since it is multiple cardinality, have to search by both properties
            IECInstance parentInstance = FSPersistenceProvider.GetContainingFolderFromRelationshipCollection (m_connection, instance, this);

            IECRelationshipClass documentParent = RepositoryStandardClassesHelper.DocumentParentRelationshipClass (m_connection);
            if (documentParent == null)
            {
                throw ThrowingPolicy.Apply (new RepositoryStandardClassesException ("No 'DocumentParentRelationshipClass' could be found for this connection. " + m_connection.RepositoryIdentifier + ":" + m_connection.ConnectionID));
            }

            if (parentInstance == null)
                {
                // Try to get the folder instance using the *SINGLE-CARDINALITY* document parent relations (DocumentOwnsFile, etc.)
                parentInstance = GetInstanceParent (instance, documentParent);
                if (parentInstance == null)
                {
                    return;
                }
            }

            parentDirectory = "";
            string relativePath;
            if (pathCache != null && pathCache.TryGetValue(parentInstance.InstanceId, out parentDirectory))
            {
                relativePath = Path.Combine(parentDirectory, fileOrFolderName);
            }
            else
            {
                // Instead of getting the file instance and then navigating the relationship to get the folder, we already found the folder instance.
                IECRelationshipClass folderParent = RepositoryStandardClassesHelper.FolderParentRelationshipClass (m_connection);
                if (folderParent == null)
                {
                    throw ThrowingPolicy.Apply (new RepositoryStandardClassesException ("No 'FolderParentRelationshipClass' could be found for this connection. " + m_connection.RepositoryIdentifier + ":" + m_connection.ConnectionID));
                }

                FolderPropertiesDescriptor folderProperties = StandardPropertiesHelper.GetFolderPropertiesDescriptor (parentInstance.ClassDefinition);
                if (folderProperties == null)
                {
                    throw ThrowingPolicy.Apply (new StandardFolderPropertyException ("The Class '" + parentInstance.ClassDefinition.Name + "' from the Schema '" + parentInstance.ClassDefinition.Schema + "' does not support standard folder properties.\nTo support standard folder properties apply the 'FolderDependentProperties' ECCustomAttribute to this class."));
                }

                string folderNameProperty = folderProperties.FolderName;
                if (string.IsNullOrEmpty(folderNameProperty))
                {
                    throw ThrowingPolicy.Apply (new StandardFolderPropertyException ("The Class '" + instance.ClassDefinition.Name + "' from the Scheam '" + instance.ClassDefinition.Schema + "' does not support the FolderDependentProperties.FolderName property."));
                }

                relativePath = BuildPathFromFolderInstanceToRoot (ref parentInstance, fileOrFolderName, folderParent, folderNameProperty, pathCache);
            }

            fileDescriptor.RelativePath = relativePath;
            if (pathCache != null && !string.IsNullOrEmpty (instance.InstanceId))
                {
                pathCache.Add (instance.InstanceId, relativePath);
            }
            }

        // Will modify the input instance to reference a different instance.
        private string BuildPathFromFolderInstanceToRoot (ref IECInstance parentInstance, string childInstanceName, IECRelationshipClass folderParentClass, string folderNamePropertyName, Dictionary<string, string> pathCache)
            {
            StringBuilder directory = new StringBuilder(childInstanceName);
            while (parentInstance != null)
                {
                parentInstance = Get (parentInstance, false, pathCache);
                IECPropertyValue propertyValue = parentInstance.FindPropertyValue (folderNamePropertyName, false, false, false);
                if ((null == propertyValue) || propertyValue.IsNull)
                    {
                    throw ThrowingPolicy.Apply (new StandardFilePropertyException(string.Format("The FolderName property: {0}.{1} is null on the instance ID: {2}", parentInstance.ClassDefinition.Name, folderNamePropertyName, parentInstance.InstanceId)));
                    }

                // A literal backslash is inserted here, whereas the cached-parent branches use
                // Path.Combine. The ancestors visited in this loop are not added to pathCache.
                directory.Insert (0, '\\');
                directory.Insert (0, propertyValue.StringValue);
                parentInstance = GetInstanceParent (parentInstance, folderParentClass);
                }

            return directory.ToString();
            }

        /// <summary>
        /// Looks up relationship instances of the given class whose source is this instance,
        /// matched by class and ID, and returns the target of the first match as the parent. It
        /// returns null when the relationship index has no entry for the instance.
        /// </summary>
        private IECInstance GetInstanceParent (IECInstance instance, IECRelationshipClass instanceParentRelationClass)
            {
            List<IECInstance> instances = Get (instanceParentRelationClass, RelationshipEndpoint.Source, ((IECNamedValueContainer) instance).ClassDefinition, instance.InstanceId);
            if (null == instances)
                {
                return null;
                }

            // Since it is single cardinality, just look at the target
            IECRelationshipInstance documentOwnsFile = (IECRelationshipInstance) instances[0];

            return documentOwnsFile.Target;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns the list stored in the map itself, not a copy, or null for an unknown base class
        /// or one without a schema.
        /// </summary>
        public List<IECClass> GetDerivedClasses (IECClass baseClass)
        {
            if ((null == baseClass) || (null == baseClass.Schema))
                return null;

            List<IECClass> derivedClasses = null;
            m_derivedClasses.TryGetValue(GetQualifiedName(baseClass), out derivedClasses);

            return derivedClasses;
        }

        /// <summary>
        /// Each convenience overload creates a new pathCache, so paths are remembered only within a
        /// single call.
        /// </summary>
        public IECInstance Get (IECClass ecClass, string instanceId, string globalId)
        {
            Dictionary<string, string> pathCache = new Dictionary<string, string>();
            return Get (ecClass, instanceId, globalId, true, pathCache);
        }

        public IECInstance Get (IECClass ecClass, string instanceId)
        {
            Dictionary<string, string> pathCache = new Dictionary<string, string>();
            return Get (ecClass, instanceId, true, pathCache);
        }

        /// <summary>
        /// A non-empty globalId takes precedence. Its lookup uses globalIdList and never falls back
        /// to instanceId when it misses. With neither ID, the result is null, and SetRelativePath
        /// accepts that.
        /// </summary>
        public IECInstance Get (IECClass ecClass, string instanceId, string globalId, bool updateRelativePaths, Dictionary<string, string> pathCache)
        {
        	CacheDescriptor descriptor = LoadDescriptor (ecClass, false);
            if (descriptor == null)
                {
                    return null;
                }

            IECInstance result = null;

            if (!string.IsNullOrEmpty(globalId))
                {
                descriptor.globalIdList.TryGetValue (globalId, out result);
                }
            else if (null != instanceId)
                {
                descriptor.instanceList.TryGetValue (instanceId, out result);
             }

            if (updateRelativePaths)
                {
                SetRelativePath(ref result, pathCache);
                }

            return result;
        }

        /// <summary>
        /// Looks up by instance ID only. A missing class file or a null ID gives null, and relative
        /// paths are set on a hit when requested.
        /// </summary>
        public IECInstance Get(IECClass ecClass, string instanceId, bool updateRelativePaths, Dictionary<string, string> pathCache)
        {
            CacheDescriptor descriptor = LoadDescriptor (ecClass, false);
            if (null == descriptor)
            {
                return null;
            }

            IECInstance result = null;

            if (null != instanceId)
            {
                descriptor.instanceList.TryGetValue (instanceId, out result);
            }

            if (updateRelativePaths)
            {
                SetRelativePath(ref result, pathCache);
            }

            return result;
        }

        public SortedList<string, IECInstance> Get (IECClass ecClass)
            {
            Dictionary<string, string> pathCache = new Dictionary<string, string>();
            return Get (ecClass, true, pathCache);
            }

        /// <summary>
        /// Returns the descriptor's own SortedList, so callers see later Set and Remove changes.
        /// Updating paths also changes RelativePath on the cached instances in place.
        /// </summary>
        public SortedList<string, IECInstance> Get (IECClass ecClass, bool updateRelativePaths, Dictionary<string, string> pathCache)
            {
            CacheDescriptor descriptor = LoadDescriptor (ecClass, false);
            if (null == descriptor)
                    {
                        return null;
                    }

            if (updateRelativePaths)
            {
                SetRelativePathsForDescriptor (descriptor, pathCache);
            }

            return descriptor.instanceList;
            }

        /// <summary>
        /// Resolves the schema with an Exact match and throws SchemaNotFound or ClassNotFound
        /// rather than returning null. It then delegates to the class overload with a fresh path
        /// cache.
        /// </summary>
        public SortedList<string, IECInstance> Get(string className, string schemaName)
            {
            PersistenceService service = PersistenceServiceFactory.GetService();
            object schemaContext = service.GetSchemaContext(m_connection);

            IECSchema schema = ECObjects.ECObjects.LocateSchema(schemaName, SchemaMatchType.Exact, null, schemaContext);

            if (null == schema)
            {
                throw ThrowingPolicy.Apply (new ECObjectsException.SchemaNotFound (schemaName));
            }

            IECClass ecClass = schema[className] as IECClass;
            if (null == ecClass)
            {
                throw ThrowingPolicy.Apply (new ECObjectsException.ClassNotFound (className));
            }

            return Get (ecClass);
        }

        // NOTE:: EndPoint refers to the endpoint of the relationship, not the target or source of the request.
        // In the case that you wanted to see all the files for a given document, you would give a RelationshipEndpoint.Source,
        // since "Document" is owning the "File", Document being on the Source. You would also pass in the Document's IECClass,
        // and its instance ID. This would then be potentially several File instances, pointed at by the document.
        public List<IECInstance> Get (IECRelationshipClass ecRelClass, RelationshipEndpoint endPoint, IECClass endPointClass, string instanceId)
        {
            if (null == endPointClass || instanceId == null)
                return null;

            RelationshipClassCacheDescriptor descriptor = (RelationshipClassCacheDescriptor) LoadDescriptor (ecRelClass, false);
            if (null == descriptor)
                    {
                        return null;
                    }
            
            List<IECInstance> result = null;
            if (endPoint == RelationshipEndpoint.Source)
                {
                descriptor.sourceIndex.TryGetValue(GetQualifiedName(endPointClass) + ":" + instanceId, out result);
            }
            else if (endPoint == RelationshipEndpoint.Target)
                {
                descriptor.targetIndex.TryGetValue(GetQualifiedName(endPointClass) + ":" + instanceId, out result);
            }

            return result;
        }

        public IECInstance Get (IECInstance instance)
        {
            Dictionary<string, string> pathCache = new Dictionary<string, string>();
            return Get (instance, true, pathCache);
        }

        /// <summary>
        /// Instances with an ID are found by ID alone. If that lookup misses, the result is null
        /// even for relationships, because the endpoint search runs only for relationship instances
        /// without an ID.
        /// </summary>
        public IECInstance Get (IECInstance instance, bool updateRelativePaths, Dictionary<string, string> pathCache)
            {
            if (null == instance)
                {
                return null;
                }

            if (!string.IsNullOrEmpty(instance.InstanceId))
                {
                IECInstance result = Get(((IECNamedValueContainer) instance).ClassDefinition, instance.InstanceId, updateRelativePaths, pathCache);
                if (null != result)
                    return result;
                }
            else if (instance is IECRelationshipInstance)
                {
                IECRelationshipInstance relInstance = (IECRelationshipInstance) instance;
                IECRelationshipClass relClass = (IECRelationshipClass) ((IECNamedValueContainer) instance).ClassDefinition;

                // if SR is single cardinality, try to find based on target
                if (relClass.Source.Cardinality.UpperLimit == 1)
                    {
                    List<IECInstance> result = Get(relClass, RelationshipEndpoint.Target, ((IECNamedValueContainer) relInstance.Target).ClassDefinition, relInstance.Target.InstanceId);
                    if (null != result && result.Count > 0)
                        {
                        return result[0];
                        }
                    }

                // if TR is single cardinality, try to find based on source
                if (relClass.Target.Cardinality.UpperLimit == 1)
                    {
                    List<IECInstance> result = Get(relClass, RelationshipEndpoint.Source, ((IECNamedValueContainer) relInstance.Source).ClassDefinition, relInstance.Source.InstanceId);
                    if (null != result && result.Count > 0)
                        {
                        return result[0];
                        }
                    }
                }

            return null;
            }

        public bool Exists(IECInstance instance)
            {
            bool matchedOnInstanceId = false;
            bool matchedOnGlobalId = false;
            string globalId = string.Empty;
            return Exists (instance, out matchedOnInstanceId, out matchedOnGlobalId, out globalId);
            }

        /// <summary>
        /// matchedOnInstanceId uses the lookup without relative paths. The global ID check loads
        /// the descriptor for write, which leaves a write stream open, so the next Write rewrites
        /// that class file even if nothing changed.
        /// </summary>
        public bool Exists (IECInstance instance, out bool matchedOnInstanceId, out bool matchedOnGlobalId, out string globalId)
            {
            matchedOnInstanceId = Get(instance, false, null) == null ? false : true;

            matchedOnGlobalId = false;
            globalId = ECObjects.Standards.InstanceGlobalId.Get (instance);
            if (!string.IsNullOrEmpty(globalId))
                {
                CacheDescriptor descriptor = LoadDescriptor (((IECNamedValueContainer) instance).ClassDefinition, true);
                if (null != descriptor)
                    {
                    IECInstance inst = null;
                    descriptor.globalIdList.TryGetValue (globalId, out inst);
                    if (null != inst)
                        matchedOnGlobalId = true;
                    }
                }

            return matchedOnGlobalId || matchedOnInstanceId;
            }

        /// <summary>
        /// Adds or replaces an instance in memory. Nothing reaches disk until Write. Loading for
        /// write means a class with no file still gets a descriptor here.
        /// </summary>
        public void Set(IECInstance instance)
            {
            CacheDescriptor descriptor = LoadDescriptor (((IECNamedValueContainer) instance).ClassDefinition, true);

            IECRelationshipInstance relInstance = instance as IECRelationshipInstance;
            if (null != relInstance)
                {
                IECRelationshipClass relClass = (IECRelationshipClass) ((IECNamedValueContainer) instance).ClassDefinition;

                // if SR is single cardinality, remove relationships involving the target from the cache (to make way for the new one)
                if (relClass.Source.Cardinality.UpperLimit == 1)
                    {
                    foreach (IECRelationshipInstance oldRelInstance in descriptor.instanceList.Values)
                        {
                        if (relInstance.Target.InstanceId == oldRelInstance.Target.InstanceId)
                            {
                            if (string.IsNullOrEmpty(instance.InstanceId))
                                {
                                instance.InstanceId = oldRelInstance.InstanceId; // preserve ID of updated instance
                                }

                            descriptor.Remove(oldRelInstance);
                            break;
                            }
                        }
                    }

                // if TR is single cardinality, remove relationships involving the source from the cache (to make way for the new one)
                if (relClass.Target.Cardinality.UpperLimit == 1)
                    {
                    foreach (IECRelationshipInstance oldRelInstance in descriptor.instanceList.Values)
                        {
                        if (relInstance.Source.InstanceId == oldRelInstance.Source.InstanceId)
                            {
                            if (string.IsNullOrEmpty(instance.InstanceId))
                                {
                                instance.InstanceId = oldRelInstance.InstanceId; // preserve ID of updated instance
                                }

                            descriptor.Remove(oldRelInstance);
                            break;
                            }
                        }
                    }
                }

            // Generate an instance ID if one isn't provided
            if (string.IsNullOrEmpty(instance.InstanceId))
                {
                // A new GUID is assigned only when no ID was supplied and none was inherited from
                // a replaced relationship.
                instance.InstanceId = System.Guid.NewGuid().ToString();
                }

            descriptor.Add (instance);
            }

        /// <summary>
        /// Saves every descriptor holding a write stream, truncates its file and writes all of its
        /// instances in standard XML serialization mode. Descriptors without a stream are skipped
        /// as read-only. The result dictionary is keyed by qualified class name and records success
        /// or an ExecutionError with code -1.
        /// </summary>
        public Dictionary<string, ExecutionResult<CacheDescriptor>> Write()
            {
            Dictionary<string, ExecutionResult<CacheDescriptor>> descriptors = new Dictionary<string, ExecutionResult<CacheDescriptor>>();

            List<string> removalList = new List<string>();
            
            foreach (KeyValuePair<string, CacheDescriptor> pair in m_cache)
                {
                CacheDescriptor descriptor = pair.Value;
                if (null != descriptor.writeStream)
                    {
                    try
                        {
                        FSPersistenceProvider.s_log.trace ("FSPersistenceProvider writing " + descriptor.instanceList.Count + " instances of " + descriptor.filePath);

                        IExtendedParameters extendedParameters = ExtendedParameters.Create();
                        ECInstanceSerializationBehaviorsAccessor.SetIn (extendedParameters, ECInstanceSerializationMode.StandardXmlSerialization);
                        // The using block disposes the stream. Clearing writeStream afterwards
                        // makes the descriptor subject to the timestamp check again, and because
                        // the file was just written its time is later than loadTime, so the next
                        // load outside single-user mode rereads it.
                        using (FileStream fs = descriptor.writeStream)
                            {
                            descriptor.writeStream.SetLength (0);

                            using (XmlTextWriter writer = new XmlTextWriter(descriptor.writeStream, Encoding.UTF8))
                                {
                                writer.WriteStartDocument ();
                            	writer.WriteStartElement ("ECInstances");

                                foreach (IECInstance instance in descriptor.instanceList.Values)
                                    {
                                    DynamicXmlSerializer.Serialize (writer, extendedParameters, instance);
                                    }

                            writer.WriteEndElement ();
                        }
                    }

                        descriptor.writeStream = null;
                        descriptors[pair.Key] = new ExecutionResult<CacheDescriptor> (OperationSequenceHelper.CreateSequence (PersistenceOperation.Update), descriptor, "Bentley.FsrECPlugin");
                    }
                    catch (Exception e)
                    {
                        // Failed descriptors are removed only after the loop, because a Dictionary
                        // cannot be changed while it is being enumerated. Removing them means
                        // their unsaved changes are dropped and the next read starts from disk.
                        removalList.Add (pair.Key);

                        ExecutionError error = new ExecutionError ("The FSR ECPlugin encountered an error while commiting instances of class " + pair.Key + " to the repository", -1, e);
                        descriptors[pair.Key] = new ExecutionResult<CacheDescriptor>(OperationSequenceHelper.CreateSequence(PersistenceOperation.Update), pair.Value, error, "Bentley.FsrECPlugin");
                    }
                    }
                }
            
            foreach (string removing in removalList)
                {
                m_cache.Remove (removing);
            }

            return descriptors;
            }

        /// <summary>
        /// Releases every open write stream and empties the cache, discarding changes that Write
        /// has not saved. The derived-class map is kept.
        /// </summary>
        public void Clear()
            {
            foreach (KeyValuePair<string, CacheDescriptor> pair in m_cache)
                {
                CacheDescriptor descriptor = pair.Value;
                if (null != descriptor.writeStream)
                    {
                    descriptor.writeStream.Dispose();
                    descriptor.writeStream = null;
                    }
                }

            m_cache.Clear();
            }
        #endregion
        #region IECModel Members

		/// <summary>
		/// Delegates to Set, so the instance is saved only on the next Write.
		/// </summary>
		public void AddInstance(IECInstance instanceToAdd)
			{
			Set(instanceToAdd);
			}

		/// <summary>
		/// A fixed label that DisplayLabel, Name and Description also return.
		/// </summary>
		public string FullName
			{
			get { return "FSR InstanceCache"; }
			}

		public IECInstance GetInstance(IECKey key)
			{
            Dictionary<string, string> pathCache = new Dictionary<string, string>();
            return this.GetInstance(key, true, pathCache);
            }

        /// <summary>
        /// Throws for a null key and when the key's schema (exact match) or class cannot be found.
        /// A missing instance or a missing class file gives null.
        /// </summary>
        public IECInstance GetInstance(IECKey key, bool updateRelativePaths, Dictionary<string, string> pathCache)
        {
            if (null == key)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException("key", "FSR - InstanceCache.GetInstance: passed in IECKey is null."));
            }


            PersistenceService service = PersistenceServiceFactory.GetService();
            object schemaContext = service.GetSchemaContext(m_connection);

            IECSchema schema = ECObjects.ECObjects.LocateSchema(key.SchemaName, SchemaMatchType.Exact, null, schemaContext);

            if (null == schema)
            {
                throw ThrowingPolicy.Apply (new ECObjectsException.SchemaNotFound (key.SchemaName));
            }

            IECClass ecClass = schema[key.ClassName] as IECClass;
            if (null == ecClass)
            {
                throw ThrowingPolicy.Apply (new ECObjectsException.ClassNotFound (key.ClassName));
            }

            return Get (ecClass, key.InstanceId, updateRelativePaths, pathCache);
        }

        public IECInstance GetInstance(IECClass ecClass, string instanceId)
            {
            return Get (ecClass, instanceId);
            }

        public System.Collections.Generic.ICollection<IECInstance> GetInstances()
			{
			throw new Exception("The method or operation is not implemented.");
			}

		public System.Collections.Generic.ICollection<IECInstance> GetRelationshipInstances()
			{
			throw new Exception("The method or operation is not implemented.");
			}

		/// <summary>
		/// Returns the Values of the cached list itself, with relative paths updated on the way. It
		/// returns null if the relationship class has no file.
		/// </summary>
		public System.Collections.Generic.ICollection<IECInstance> GetRelationshipInstances(IECRelationshipClass relationshipClass)
			{
			var result = Get(relationshipClass);
			if (result != null)
				{
				return result.Values;
				}

			return null;
			}

		public void RemoveInstancesOfClass(IECClass ecClass)
			{
			// Loading for write always yields a descriptor for a class with a schema and keeps its
			// stream open. As a result, the emptied list is written out as an empty ECInstances
			// file on the next Write.
			CacheDescriptor descriptor = LoadDescriptor (ecClass, true);
			descriptor.Clear();
			}

		public void RemoveInstance(IECInstance instance)
			{
			// Loading for write keeps the stream open, so the removal reaches disk on the next
			// Write.
			CacheDescriptor descriptor = LoadDescriptor (((IECNamedValueContainer) instance).ClassDefinition, true);
			descriptor.Remove(instance);
			}

		#region IEnumerable Members
		public System.Collections.IEnumerator GetEnumerator()
			{
            throw new Exception("The method or operation is not implemented.");
			}
		#endregion

		#endregion

		#region IECDump Members

		public void Dump(System.IO.TextWriter output, string linePrefix)
			{
			}

		#endregion

		#region IECDescribed Members

		public string DisplayLabel
			{
			get
				{
				return this.FullName;
				}
			set
				{
				}
			}

		#endregion

		#region IECNamed Members

		public string Name
			{
			get
				{
				return this.FullName;
				}
			set
				{
				}
			}

		#endregion

		#region IECDescribed Members

		public string Description
			{
			get
				{
				return this.FullName;
				}
			set
				{
				}
			}

		#endregion
		}
	}
