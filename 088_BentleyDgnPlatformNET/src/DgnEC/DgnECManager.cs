/*
 * Connects DgnEC schemas, instances and repository connections to design files through a wrapped
 * native manager. Schema lookups run through a shared cache keyed by native schema address,
 * per-file caches, a delivered-schema locator that is also registered globally, and this class
 * itself as an IECSchemaLocater whose priority depends on the lookup context. Connections are
 * built from a repository location split into a file path and a model name; CreateDgnFileOwner
 * opens and loads the file, and the chosen connection type takes or skips ownership of it.
 * Instance and relationship writes go through enablers obtained per file and class, while native
 * instances become managed ones through registered providers picked by ID. Schema, instance and
 * update-operation events are raised to subscribers, and refreshes are posted to the connections a
 * file keeps as application data under RepositoryConnectionKey.
 */
using Bentley.DgnPlatformNET.FileIO;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.DgnPlatform;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Presentation.Content;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects;
using Bentley.Collections;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem;
using System.Diagnostics.CodeAnalysis;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>
    /// Provides services for locating, importing, updating and querying DgnECSchema and DgnECInstances.
    /// </summary>
    /// <group>DgnEC Manager</group>
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    unsafe public partial class DgnECManager : IECSchemaLocater
        {
        #region Constructor

        /// <summary>
        /// Null until the first GetString call, which creates it over the assembly's
        /// LocalizableStrings resources and reuses it afterwards.
        /// </summary>
        ResourceManager m_resourceManager;
        /// <summary>
        /// Stored exactly as the private constructor receives it.
        /// </summary>
        DgnPlatform.DgnECManager* m_nativeDgnECManager;
        /// <summary>
        /// Non-null only between ActivateDgnECEvents and DeactivateDgnECEvents;
        /// GetDgnECNativeEventAdapter returns it as is, so callers see null while events are off.
        /// </summary>
        DgnECNativeEventAdapter m_nativeEventAdapter;
        /// <summary>
        /// The same locator object is added to the global ECObjects locater list in the
        /// constructor, and LocateDeliveredSchema queries it directly.
        /// </summary>
        IECSchemaLocater m_dgnDeliveredSchemaLocator;
        /// <summary>
        /// Registered providers. RegisterProvider keeps their IDs unique, and
        /// ConvertNativeInstanceToManaged picks among them by the provider ID of a native
        /// instance's enabler.
        /// </summary>
        List<IDgnECProvider> m_providers;
        /// <summary>
        /// Managed schemas keyed by the address of their native schema, so each native schema maps
        /// to at most one managed schema until RemoveSchemaFromSharedSchemaCache drops it.
        /// </summary>
        Dictionary<IntPtr, IECSchema> m_sharedSchemaCache;

        private unsafe DgnECManager (DgnPlatform.DgnECManager* nativePersistenceManager)
            {
            m_nativeDgnECManager = nativePersistenceManager;

            // Adding the locator to the global list makes it one of the locaters ECObjects
            // consults, not only a field of this manager.
            DgnDeliveredManagedSchemaLocator dgnDeliveredSchemaLocator = new DgnDeliveredManagedSchemaLocator (this);
            m_dgnDeliveredSchemaLocator = dgnDeliveredSchemaLocator;
            ECObjects.ECObjects.AddSchemaLocater (dgnDeliveredSchemaLocator);

            m_providers         = new List<IDgnECProvider>();
            m_sharedSchemaCache = new Dictionary<IntPtr, IECSchema>();
            }
        #endregion Constructor

        #region Private Members
        IECSchema LocateSchemaInSharedSchemaCache (ECN.ECSchema* nativeSchema)
            {
            IECSchema schema = null;
            // The key is the native pointer's address alone; the schema's name and version play no
            // part, and a miss returns null.
            IntPtr key = new IntPtr (nativeSchema);
            if (m_sharedSchemaCache.TryGetValue (key, out schema))
                return schema;

            return null;
            }

        /// <summary>
        /// Adds the pair only when the address is not yet cached and the managed schema is
        /// non-null. A second call for the same address keeps the first schema rather than throwing
        /// as Dictionary.Add would.
        /// </summary>
        void AddSchemaToSharedSchemaCache (ECN.ECSchema* nativeSchema, IECSchema managedSchema)
            {
            IntPtr key = new IntPtr (nativeSchema);
            if (!m_sharedSchemaCache.ContainsKey (key) && null != managedSchema)
                m_sharedSchemaCache.Add (key, managedSchema);
            }

        /// <summary>
        /// Opens the file named by the connection's location and wraps the named model in a
        /// model-scoped connection that receives the file owner. Returns null when the file cannot
        /// be opened, but throws FailedToOpenException through ThrowingPolicy when the file opens
        /// and the model cannot be loaded.
        /// </summary>
        DgnModelRepositoryConnection CreateModelConnection (RepositoryConnection connection)
            {
            // Item1 of the split location is the file path and Item2 is the model name.
            var fileInfo     = Module1.SplitRepositoryLocation (connection);
            string filePath  = fileInfo.Item1;
            string modelName = fileInfo.Item2;
            DgnFileOwner fileOwner = CreateDgnFileOwner (connection, filePath);
            if (null == fileOwner)
                return null;
            
            DgnFile dgnFile = fileOwner.DgnFile;
            if (null == dgnFile)
                return null;

            DgnModel dgnModel = Module1.LoadModelByName (dgnFile, modelName);
            if (null == dgnModel)
                {
                // The owner is disposed before throwing, because no connection will take ownership
                // of the file opened above.
                fileOwner.Dispose ( );
                throw ThrowingPolicy.Apply (new FailedToOpenException ());
                }

            return DgnModelRepositoryConnection.CreateConnection (connection, fileOwner, dgnModel);    
            }

        /// <summary>
        /// Works like CreateModelConnection, except that a null or empty model name yields a
        /// connection over the whole file. Only a named model that cannot be loaded raises
        /// FailedToOpenException.
        /// </summary>
        DgnFileRepositoryConnection CreateFileConnection (RepositoryConnection connection)
            {
            var fileInfo     = Module1.SplitRepositoryLocation (connection);
            string filePath  = fileInfo.Item1;
            string modelName = fileInfo.Item2;
            DgnFileOwner fileOwner = CreateDgnFileOwner (connection, filePath);
            DgnFile dgnFile        = null != fileOwner ? fileOwner.DgnFile : null;

            if (null == dgnFile)
                return null;

            if (String.IsNullOrEmpty (modelName))
                return new DgnFileRepositoryConnection (connection, fileOwner);

            DgnModel model = Module1.LoadModelByName (dgnFile, modelName);
            if (null == model)
                {
                if (null != fileOwner)
                    fileOwner.Dispose();

                throw ThrowingPolicy.Apply (new FailedToOpenException ());
                }

            return new DgnFileRepositoryConnection (connection, fileOwner, model); 
            }

        /// <summary>
        /// A null file gives null; otherwise the lookup is answered by the PerFileCache attached to
        /// that file.
        /// </summary>
        Bentley.ECObjects.Schema.IECSchema GetSchemaFromPerFileCache (string schemaName, int majorVersion, int minorVersion, SchemaMatchType schemaMatchType, DgnFile dgnFile)
            {
            if (null == dgnFile)
                return null;

            PerFileCache cache = PerFileCache.GetForFile (dgnFile);
            return cache.LookupManagedSchema (schemaName, majorVersion, minorVersion, schemaMatchType);
            }

        /// <summary>
        /// Swaps the caller's schema for the latest version the global locaters return for its full
        /// name. When nothing is found, the schema is left unchanged; the ref parameter is how the
        /// replacement reaches the caller.
        /// </summary>
        void TryDoExternalSchemaSupplementation (ref IECSchema schema)
            {
            IECSchema regSchema = ECObjects.ECObjects.LocateSchema (schema.FullName, SchemaMatchType.Latest, null, null);
            if (null != regSchema)
                schema = regSchema;
            }

        /// <summary>
        /// Null options are replaced by a default ImportSchemaOptions. Its provider ID, external
        /// flag and import-referenced flag are then passed to the five-argument static overload.
        /// </summary>
        public SchemaImportStatus ImportSchema (Bentley.ECObjects.Schema.IECSchema schema, DgnFile dgnfile, ImportSchemaOptions options)
            {
            if (null == options)
                options = new ImportSchemaOptions();

            return ImportSchema (schema, dgnfile, options.ProviderId, options.IsExternal, options.ImportReferencedSchemas);
            }

        /// <summary>
        /// The shorter internal overloads fix the provider to DefaultProviderId and set any flag
        /// they do not take to false. This one imports a non-external schema without its referenced
        /// schemas.
        /// </summary>
        internal static SchemaImportStatus ImportSchema (Bentley.ECObjects.Schema.IECSchema ecSchema, DgnFile dgnFile)
            {
            return ImportSchema (ecSchema, dgnFile, DefaultProviderId, false, false);
            }

        internal static SchemaImportStatus ImportSchema (Bentley.ECObjects.Schema.IECSchema ecSchema, DgnFile dgnFile, bool isExternal)
            {
            return ImportSchema (ecSchema, dgnFile, DefaultProviderId, isExternal, false);
            }

        /// <summary>
        /// Of the internal overloads, only this one lets the caller import referenced schemas as
        /// well.
        /// </summary>
        internal static SchemaImportStatus ImportSchema (Bentley.ECObjects.Schema.IECSchema ecSchema, DgnFile dgnFile, bool isExternal, bool importReferencedSchemas)
            {
            return ImportSchema (ecSchema, dgnFile, DefaultProviderId, isExternal, importReferencedSchemas);
            }

        /// <summary>
        /// Null options become a default UpdateSchemaOptions, which supplies the provider ID, the
        /// external flag and the instance-update flag.
        /// </summary>
        public SchemaUpdateStatus UpdateSchema (Bentley.ECObjects.Schema.IECSchema schema, DgnFile dgnfile, UpdateSchemaOptions options)
            {
            if (null == options)
                options = new UpdateSchemaOptions();

            return UpdateSchema (schema, dgnfile, options.ProviderId, options.IsExternal, options.UpdateInstances);
            }

        /// <summary>
        /// Updates with DefaultProviderId and does not update existing instances.
        /// </summary>
        internal static SchemaUpdateStatus UpdateSchema (Bentley.ECObjects.Schema.IECSchema ecSchema, DgnFile dgnFile, bool isExternal)
            {
            return UpdateSchema (ecSchema, dgnFile, DefaultProviderId, isExternal, false);
            }

        /// <summary>
        /// Drops the entry for this native address; Dictionary.Remove does nothing when the address
        /// is not cached.
        /// </summary>
        internal void RemoveSchemaFromSharedSchemaCache (ECN.ECSchema* nativeSchema)
            {
            IntPtr key = new IntPtr (nativeSchema);
            m_sharedSchemaCache.Remove (key);
            }
        #endregion Private methods

        #region Internal members

        /// <summary>
        /// Reads the native instance's class and resolves it to a managed class through
        /// LocateManagedClass, scoped to the file that owns the given model.
        /// </summary>
        internal unsafe IECClass GetManagedClassForNativeInstance (DgnModel dgnModel, ECN.IECInstance* nativeInstance)
            {
            return LocateManagedClass (Module1.ECInstanceGetClass (nativeInstance), dgnModel.GetDgnFile());
            }

        // Special method used to find an ECClass based on name and version information
        // This method will check the root ECSchema and all its references, once it finds a match for the name and qualifications specified
        // it looks for the requested ECClass in that ECSchema.  If the ECClass is not found it will keep looking in other possible schema matches
        // for the specified ECClass.
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        internal IECClass FindClassByName (string className, string schemaName, uint majorVersion, uint minorVersion, SchemaMatchType matchType, IECSchema rootSchema)
            {
            IECClass ecClass = null;
            // The root schema is tried first. A schema that matches but lacks the class does not
            // end the search.
            if (ECObjects.ECObjects.SchemasMatch (matchType, schemaName, (int)majorVersion, (int)minorVersion, rootSchema.Name, rootSchema.VersionMajor, rootSchema.VersionMinor))
                {
                ecClass = rootSchema[className];
                if (null != ecClass)
                    return ecClass;
                }

            // Only the array from GetReferencedSchemas is walked, in its order, and the first
            // matching schema that holds the class wins. Example: asking for class Pipe in schema
            // Plant 1.0 with root Main 1.0 that references Plant 1.0 skips the root and returns
            // Plant's Pipe.
            IECSchema[] ecSchemas = rootSchema.GetReferencedSchemas();
            for (int i = 0; i < ecSchemas.Length; i++)
                {
                var nextSchema = ecSchemas[i];
                if (ECObjects.ECObjects.SchemasMatch (matchType, schemaName, (int)majorVersion, (int)minorVersion, nextSchema.Name, nextSchema.VersionMajor, nextSchema.VersionMinor))
                    {
                    ecClass = nextSchema[className];
                    if (null != ecClass)
                        return ecClass;
                    }
                }

            // Reached only when no candidate held the class, so the value returned is null.
            return ecClass;
            }


        #endregion

        #region Public members

        /// <summary>
        /// Refreshes the connections of the file and notifies listeners of a schema change.
        /// </summary>
        internal void RaiseSchemaEvent (String oldSchemaName, String newSchemaName, DgnFile dgnfile, StyleEventType type, bool isUndoRedo)
            {
            // Connections are refreshed first, so SendRefreshConnectionEvent has run before any
            // subscriber sees the schema event.
            SendRefreshConnectionEvent (dgnfile);
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot make the call fail.
            var handler = OnSchemaEvent;

            DgnECSchemaEventArgs args = new DgnECSchemaEventArgs (oldSchemaName, newSchemaName, dgnfile, type, isUndoRedo);
            if (null != handler)
                handler (this, args);
            }
        public delegate void DgnECSchemaEventHandler (object sender, DgnECSchemaEventArgs args);

        /// <summary>
        /// The handler receives only the instance, with no sender. Nothing happens when no handler
        /// is attached.
        /// </summary>
        internal void RaiseInstanceUpdatedEvent (IDgnECInstance instance)
            {
            var handler = OnInstanceUpdated;
            if (null != handler)
                handler (instance);
            }
        /// <summary>
        /// Allows the caller to receive notification when a DgnECInstance successfully changes its value(s).
        /// </summary>
        public delegate void DgnECInstanceUpdatedEventHandler (IDgnECInstance instance);

        /// <summary>
        /// For internal use only.
        /// </summary>
        internal void RaiseUpdateSchemaOperation (Bentley.ECN.ECSchema* oldSchema, Bentley.ECN.ECSchema* newSchema, Bentley.DgnPlatform.DgnFile* dgnfile, bool isPostEvent)
            {
            // The full names of both native schemas are read through native string accessors and
            // copied into managed strings before the arguments are built.
            String oName = new String (Module1.WStringGetWCharCP ((Bentley.StandardCpp.StdBlock8Part01*)Module1.ECSchemaGetFullSchemaName (oldSchema)));
            String nName = new String (Module1.WStringGetWCharCP ((Bentley.StandardCpp.StdBlock8Part01*)Module1.ECSchemaGetFullSchemaName (newSchema)));
            // Maps the native file pointer to its managed DgnFile.
            DgnFile file = DgnFile.GetManagedDgnFile (dgnfile);

            DgnECUpdateSchemaEventArgs args = new DgnECUpdateSchemaEventArgs (oName, nName, file);
            // isPostEvent selects the event: true raises UpdateSchemaOperationFinished and false
            // raises UpdateSchemaOperationStarted, both with the same arguments.
            if (isPostEvent)
                {
                var handler = UpdateSchemaOperationFinished;
                if (null != handler)
                    handler (this, args);
                }
            else
                {
                var handler = UpdateSchemaOperationStarted;
                if (null != handler)
                    handler (this, args);
                }
            }
        /// <summary>
        /// Allows the caller to receive notification when an import/update schema operation occurs.
        /// </summary>
        public delegate void DgnECUpdateSchemaEventHandler (object sender, DgnECUpdateSchemaEventArgs args);




        /// <summary>
        /// For Managed use only
        /// </summary>
        internal void SendRefreshConnectionEvent (DgnFile dgnfile)
            {
            // Send refresh event for all connections connected to this DgnFile
            IList<RepositoryConnection> connections = dgnfile.FindApplicationData (RepositoryConnectionKey) as IList<RepositoryConnection>;
            // A file without that list, or with application data of another type under the key,
            // makes the as-cast yield null and is skipped.
            if (null != connections)
                {
                foreach (RepositoryConnection connection in connections)
                    {
                    RefreshConnectionPostEvent ev = new RefreshConnectionPostEvent (connection);
                    ev.Trigger (false); // Events need to be posted.
                    }
                }
            }

        /// <summary>
        /// Opens the document at filePath and returns a loaded DgnFileOwner, or null on any
        /// failure. The caller then holds the owner and is responsible for disposing it.
        /// </summary>
        internal static DgnFileOwner CreateDgnFileOwner (RepositoryConnection connection, string filePath)
            {
            if (null == connection)
                return null;
            
            DgnFileOwner fileOwner = null;
            DgnFileStatus status   = DgnFileStatus.Success;

            // The document is fetched for reading, with DefaultDgnFileId as the file ID.
            DgnDocument file = DgnDocument.CreateFromFileName (out status, filePath, null, DefaultDgnFileId,
                                                               DgnDocument.FetchMode.Read, DgnDocument.FetchOptions.Default);
            if (null == file)
                {
                Log.Logger.error ("DgnECManager failed to get a DgnDcoumentPtr for " + filePath);
                // A missing file ends here. Other failures fall through to the status check below,
                // which also returns null whenever the status is not Success.
                if (DgnFileStatus.FileNotFound == status)
                    return null;
                }

            if (DgnFileStatus.Success != status)
                {
                Log.Logger.error ("DgnECManager failed to OpenDocumentFromFileName for " + filePath + ".  OpenStatus = " + (int)status);
                return null;
                }
           
            DgnECConnectionOptions options = new DgnECConnectionOptions (connection.ConnectionInfo);
            // The editing option sets the open mode: No gives read-only, MarkupFilesOnly gives
            // read-only unless the file is an overlay, and any other value asks for read-write.
            // Example: with MarkupFilesOnly, plan.overlay.dgn opens writable and plan.dgn opens
            // read-only.
            bool isReadonly = AllowEditingOption.No == options.AllowEditing ? true : false;
            if (AllowEditingOption.MarkupFilesOnly == options.AllowEditing)
                isReadonly = !IsOverlayFile (filePath);

            DgnFileOpenMode openMode = isReadonly ? DgnFileOpenMode.ReadOnly : DgnFileOpenMode.PreferableReadWrite;
            fileOwner = DgnFile.Create (file, openMode);
            
            StatusInt stat;
            status = fileOwner.DgnFile.LoadDgnFile(out stat);
            // A load failure disposes the owner before returning null, so no partly opened file is
            // left behind.
            if (DgnFileStatus.Success != status)
                {
                Log.Logger.error ("DgnECManager failed to LoadDgnFile for " + filePath);
                if (null != fileOwner)
                    fileOwner.Dispose();

                return null;
                }

            // Every opened file is marked shareable, but SetTransactable is called only for files
            // opened for writing.
            fileOwner.DgnFile.IsShareable = true;

            if (!isReadonly)
                fileOwner.DgnFile.SetTransactable(true);

            DgnFileFormatType version;
            int versionMajor;
            int versionMinor;
            StatusInt versionStatus = fileOwner.DgnFile.GetVersion (out version, out versionMajor, out versionMinor);
            StatusInt statusInt = StatusInt.Success;

            // The dictionary model is filled only when the version query succeeds and the format
            // is not V7, DWG or DXF. For those formats, or when the version cannot be read, the
            // owner is returned without it.
            if (statusInt == versionStatus && 
                DgnFileFormatType.V7 != version && 
                DgnFileFormatType.DWG != version &&
                DgnFileFormatType.DXF != version)
                {
                StatusInt result = fileOwner.DgnFile.FillDictionaryModel();
                stat = StatusInt.Success;
                // A failed fill disposes the owner and returns null, in the same way as a failed
                // load.
                if (stat != result)
                    {
                    if (null != fileOwner)
                        fileOwner.Dispose();

                    Log.Logger.error ("DgnECManager failed to FillDictionaryModel for " + filePath);
                    return null;
                    }
                }

            return fileOwner;
            }

        /// <summary>
        /// Determines whether or not the file is an overlay file.
        /// </summary>
        internal static bool IsOverlayFile (string filePath)
            {
            // True only for a .dgn file, in any case, whose name before the extension contains
            // .overlay. Example: Site.OVERLAY.dgn leaves Site.OVERLAY, which contains it, so the
            // result is true; site.overlay.dwg fails on the extension. Any exception, such as
            // calling Equals on the null extension of a null path, yields false.
            try
                {
                if (!Path.GetExtension (filePath).Equals (".dgn", StringComparison.CurrentCultureIgnoreCase))
                    return false;

                return -1 != Path.GetFileNameWithoutExtension (filePath).IndexOf (".overlay", StringComparison.CurrentCultureIgnoreCase);
                }
            catch (Exception)
                {
                return false;
                }
            }

        internal string GetString (string key)
            {
            // A null key returns null. A key with no resource value returns a marked placeholder
            // instead: key Title gives XX-<Title>-XX, so missing entries stand out rather than
            // appearing empty.
            if (null == key)
                return null;

            Assembly thisExe;
            thisExe = System.Reflection.Assembly.GetAssembly (typeof (DgnECManager));
            // The resource manager is created once and kept in m_resourceManager for later calls.
            if (null == m_resourceManager)
                m_resourceManager = new System.Resources.ResourceManager ("LocalizableStrings", thisExe);

            string value = null;
            ResourceManager resourceManager = m_resourceManager;

            if (null != resourceManager)
                value = resourceManager.GetString (key);

            if (null != value)
                return value;

            return String.Format (CultureInfo.InvariantCulture, "XX-<{0}>-XX", key);
            }
        /// <summary>
        /// Writes an ECInstance onto an element in the dgnfile owned by the connection.
        /// </summary>
        internal static IDgnECInstance InsertDgnECInstance
        (IECInstance instance, DgnRepositoryConnection connection, Element element, bool instanceOwnsElement)
            {
            // The element must be non-null. The enabler for the element's file and the instance's
            // class must support creating instances on elements, or a ProgrammerException is
            // thrown.
            if (null == element)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("element"));

            DgnFile dgnFile = element.DgnModel.GetDgnFile();
            DgnECInstanceEnabler enabler = Manager.ObtainInstanceEnabler (dgnFile, instance.ClassDefinition);
            if (!enabler.SupportsCreateInstanceOnElement)
                throw new ProgrammerException ("Attempted to CreateInstanceOnElement for an ECClass with a DgnECEnabler that does not support CreateInstanceOnElement");

            // A source that is not memory-based is first copied into a new StandaloneECDInstance
            // of the same class, because the enabler is given the memory-based form.
            IMemoryBasedECDInstance memoryBasedInstance = instance as IMemoryBasedECDInstance;
            if (null == memoryBasedInstance)
                {
                memoryBasedInstance = new StandaloneECDInstance (instance.ClassDefinition);
                CopyInstanceData (memoryBasedInstance, instance);
                }

            IDgnECInstance ecInstance = enabler.CreateInstanceOnElement (element, memoryBasedInstance.Instance, instanceOwnsElement, connection.ConnectionOptions.QualifiedPepBasedInstanceIds);
            // The caller's instance takes the new instance's ID, so afterwards it refers to the
            // data written on the element.
            instance.InstanceId = ecInstance.InstanceId;
            return ecInstance;
            }

        /// <summary>
        /// Get a count of specified class instances by class name
        /// </summary>
        public Dictionary<InstanceCountClassSpecifier, int> GetInstanceCounts (DgnRepositoryConnection connection, IList<InstanceCountClassSpecifier> requestedClasses, ECQueryProcessFlags process, DgnECHostType hostType)
            {
            // The connection supplies the scope for the host type. Without a scope, the result is
            // an empty dictionary rather than null.
            FindInstancesScope scope = connection.GetScope (hostType);
            if (null != scope)
                return GetInstanceCounts (scope, requestedClasses, process);

            return new Dictionary<InstanceCountClassSpecifier, int>();
            }

        /// <summary>
        /// Get a count of specified class instances by class name
        /// </summary>
        public Dictionary<InstanceCountClassSpecifier, int> GetInstanceCounts (DgnRepositoryConnection connection, IList<InstanceCountClassSpecifier> requestedClasses, ECQueryProcessFlags process)
            {
            // Counts with DgnECHostType.Unknown as the host type.
            return GetInstanceCounts (connection, requestedClasses, process, DgnECHostType.Unknown);
            }

        internal Dictionary<InstanceCountClassSpecifier, int> GetInstanceCounts (DgnModel dgnModel, IList<InstanceCountClassSpecifier> requestedClasses, ECQueryProcessFlags process)
            {
            ModelFindInstancesScope scope;
            // Counts cover a single model for any host type, including its attachments and public
            // children. A null model gives an empty dictionary.
            FindInstancesScopeOption option = new FindInstancesScopeOption (DgnECHostType.AnyHostOption);
            option.SearchAttachments = true;
            option.SearchPublicChildren = true;

            if (null != dgnModel)
                scope = new ModelFindInstancesScope (dgnModel, option);
            else
                scope = null;

            if (null == scope)
                return new Dictionary<InstanceCountClassSpecifier, int>();

            return GetInstanceCounts (scope, requestedClasses, process);
            }

        internal static void DeleteInstance (IECInstance instance, DgnRepositoryConnection connection, bool ignoreElementOwnership)
            {
            // Both arguments are checked before forwarding to the model-based overload with the
            // connection's model.
            if (null == instance)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("instance"));

            if (null == connection)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            DeleteInstance (instance, connection.DgnModel, ignoreElementOwnership);
            }


        /// <summary>
        /// For internal use
        /// Write a DgnECInstance to dgnfile associated with the DgnModel
        /// </summary>
        internal static void InsertRelationshipInstance (IECRelationshipInstance relationshipInstance, DgnModel dgnModel)
            {
            // The relationship class decides the enabler. False is passed where the connection
            // overload passes its QualifiedPepBasedInstanceIds option.
            DgnECManager manager = Manager;
            IECRelationshipClass relClass = relationshipInstance.ClassDefinition as IECRelationshipClass;
            DgnECRelationshipEnabler enabler = manager.ObtainDgnECRelationshipEnabler (dgnModel.GetDgnFile(), relClass);
            enabler.CreateRelationshipOnElement (relationshipInstance, dgnModel, false);
            }

        /// <summary>
        /// For internal use
        /// Write a DgnECInstance to dgnfile associated with the connection
        /// </summary>
        internal static void InsertRelationshipInstance (IECRelationshipInstance relationshipInstance, DgnRepositoryConnection connection)
            {
            DgnECManager manager = Manager;
            IECRelationshipClass relClass = relationshipInstance.ClassDefinition as IECRelationshipClass;
            DgnECRelationshipEnabler enabler = manager.ObtainDgnECRelationshipEnabler (connection.DgnModel.GetDgnFile(), relClass);
            enabler.CreateRelationshipOnElement (relationshipInstance, connection.DgnModel, connection.ConnectionOptions.QualifiedPepBasedInstanceIds);
            }

        /// <summary>
        /// For internal use
        /// </summary>
        internal static IDgnECRelationshipInstance InsertRelationshipInstance (IECInstance source, IECInstance target, IECRelationshipClass relClass, DgnModel dgnModel)
            {
            // Builds a relationship instance of relClass from source to target, writes it into the
            // model and returns that same object.
            DgnECDRelationshipInstance instance = DgnECDRelationshipInstance.Create (relClass);
            instance.Source = source;
            instance.Target = target;
            InsertRelationshipInstance (instance, dgnModel);
            return instance;
            }


        /// <summary>
        /// For internal use
        /// </summary>
        internal static StatusInt UpdateRelationshipInstance (IECRelationshipInstance relationshipInstance, DgnRepositoryConnection connection)
            {
            DgnECManager manager = Manager;
            StatusInt status = StatusInt.Success;

            IECRelationshipClass relClass = relationshipInstance.ClassDefinition as IECRelationshipClass;
            // The enabler comes from the connection model's file and the relationship class, and
            // the connection's qualified-ID option is passed through to the update.
            DgnECRelationshipEnabler enabler = manager.ObtainDgnECRelationshipEnabler (connection.DgnModel.GetDgnFile(), relClass);
            enabler.UpdateRelationship (relationshipInstance, connection.DgnModel, connection.ConnectionOptions.QualifiedPepBasedInstanceIds);
            return status;
            }

        /// <summary>
        /// For internal use
        /// Discovers all the ECSchemas that are used in the DgnECInstances for an DgnModel.
        /// </summary>
        /// <param name="dgnModel">The model to look in for DgnECInstances. </param>
        /// <param name="refOption">The reference scope to use.</param>
        /// <param name="discoverExternalSchemas">Set to true to include External Schemas; set to false to not discover External Schemas.</param>
        internal IList<IECSchema> DiscoverECSchemasForModel (DgnModel dgnModel, ReferencedModelScopeOption refOption, bool discoverExternalSchemas)
            {
            String schemaName   = null;
            IList<IECSchema> schemaList = new List<IECSchema>();
            // Each discovered full name is parsed and then located in the model with an exact
            // version match. Names that fail to parse, and schemas that are not found, are
            // skipped, so the list can be shorter than the names discovered; its order follows
            // discovery.
            foreach (String fullSchemaName in DiscoverSchemasForModel (dgnModel, refOption, discoverExternalSchemas))
                {
                int schemaMajor, schemaMinor;
                if (!ECObjects.ECObjects.ParseFullSchemaName (out schemaName, out schemaMinor, out schemaMajor, fullSchemaName))
                    continue;

                IECSchema schema = LocateSchemaInModel (schemaName, schemaMinor, schemaMajor, SchemaMatchType.Exact, dgnModel, refOption, null);
                if (null != schema)
                    schemaList.Add (schema);
                }

            return schemaList;
            }
        /// <summary>
        /// Copies the ECProperty values from one DgnECInstance to another
        /// </summary>
        /// <param name="toInstance">Destination Instance</param>
        /// <param name="fromInstance">Source Instance</param>
        public static void CopyInstanceData (IMemoryBasedECDInstance toInstance, IECInstance fromInstance)
            {
            // The fast copy needs both a memory-based source and a StandaloneECDInstance
            // destination. Any other pairing uses the generic property copy below.
            IMemoryBasedECDInstance fromMemoryBasedInstance = fromInstance as IMemoryBasedECDInstance;
            if (null != fromMemoryBasedInstance)
                {
                // If we have a memory based instance as a source, we can do a much more efficient copy - so let's let them handle the copy!
                StandaloneECDInstance standaloneTo = toInstance as StandaloneECDInstance;
                if (null != standaloneTo)
                    {
                    StandaloneECDInstance.CopyInstanceData (standaloneTo, fromMemoryBasedInstance);
                    return;
                    }
                }

            // Otherwise fall back to a generic property-by-property copy.
            Module1.CopyAllPropertyValues (toInstance.Instance, fromInstance);
            }


        #endregion

        #region ECDRelationship Helper Methods

        /// <summary>
        /// To be used to activate all DgnEC events. Note that EventMonitor will be enabled.
        /// </summary>
        /// <remarks>See EventMonitor class for more information</remarks>
        /// <groupName>DgnEC Manager</groupName>
        public void ActivateDgnECEvents()
            {
            // The adapter is created only once, and repeated activation reuses it. The transaction
            // manager is started if it is not active, and DeactivateDgnECEvents leaves it running.
            if (null == m_nativeEventAdapter)
                m_nativeEventAdapter = new DgnECNativeEventAdapter();

            if (!TransactionManager.IsActive)
                TransactionManager.Activate();
            }
        /// <summary>
        /// To be used to deactivate all DgnEC events.
        /// </summary>
        /// <description>
        /// To be used to deactivate all DgnEC events.
        /// </description>
        /// <groupName>DgnEC Manager</groupName>
        public void DeactivateDgnECEvents()
            {
            // Disposing the adapter and clearing the field lets a later ActivateDgnECEvents create
            // a fresh one. A second deactivate finds null and disposes nothing.
            DgnECNativeEventAdapter adapter = m_nativeEventAdapter;
            if (null != adapter)
                adapter.Dispose();

            m_nativeEventAdapter = null;
            }

        /// <summary>
        /// Gets the <see cref="DgnECNativeEventAdapter"/>.
        /// </summary>
        /// <remarks>You should never have to call this method.
        /// It is not a guaranteed or supported method.</remarks>
        public DgnECNativeEventAdapter GetDgnECNativeEventAdapter ()
            {
            return m_nativeEventAdapter;
            }
        /// <summary>
        /// Tries to find a specific ECSchema in a DgnFile.
        /// </summary>
        public static bool IsSchemaContainedWithinFile(DgnFile dgnFile, IECSchema ecSchema, SchemaMatchType matchType)
            {
            // Compares by the schema's name and its major and minor versions under matchType.
            return IsSchemaContainedWithinFile(dgnFile, ecSchema.Name, ecSchema.VersionMajor, ecSchema.VersionMinor, matchType);
            }
        /// <summary>
        /// Creates the Partial Instance ID for an ECInstance ID
        /// </summary>
        /// <param name="instance">The ECInstance to create the partial ID for</param>
        /// <returns>The partial instance ID or null if the specified instance does not have a fully qualified native ID.</returns>
        public static string CreatePartialInstanceId (IECInstance instance)
            {
            // A null instance throws, and an ID that IsFullyQualifiedInstanceId rejects gives
            // null. Otherwise the text after the last colon is kept and prefixed with two colons:
            // an ID ending in :42 yields ::42.
            if (null == instance)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("instance"));

            if (!IsFullyQualifiedInstanceId (instance.InstanceId))
                return null;

            string temp = instance.InstanceId.Substring (instance.InstanceId.LastIndexOf (':') + 1);
            return "::" + temp;
            }
        #endregion

        #region IECSchemaLocater Members

        /// <summary>
        /// Discover all ECSchemas that have been stored in a file
        /// </summary>
        public IEnumerable<string> DiscoverSchemas (DgnRepositoryConnection connection)
            {
            return connection.DiscoverSchemas();
            }


        /// <summary>
        /// For internal use.
        /// Tries to find an ECSchema based on name, major version number and minor version number
        /// </summary>
        /// <param name="schemaName">Name of the ECSchema.</param>
        /// <param name="versionMajor">Requested major version.</param>
        /// <param name="versionMinor">Requested minor version.</param>
        /// <param name="matchType">How strict to be when selecting the version.</param>
        /// <param name="parentSchema">This is a useful hint for XML Schemas that contain references to other XML Schemas that were not actually imported into a parent XML schema.</param>
        /// <param name="context">DgnFile</param>
        public virtual IECSchema LocateSchema (string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, Object context)
            {
            DgnModel dgnModel = null;
            DgnFile file = null;
            // The context picks the search scope. An IDgnECInstance uses its file, a DgnModel
            // searches that model and all referenced models, and a DgnFile searches only its
            // dictionary model with no references. Any other context, including null, returns
            // null.
            IDgnECInstance instance = context as IDgnECInstance;
            if (null != instance)
                file = instance.File;
            else
                {
                dgnModel = context as DgnModel;
                if (null == dgnModel)
                    file = context as DgnFile;
                }
            

            if (null != dgnModel)
                return LocateSchemaInModel (schemaName, versionMajor, versionMinor, matchType, dgnModel, ReferencedModelScopeOption.All, context);

            if (null != file)
                return LocateSchemaInModel (schemaName, versionMajor, versionMinor, matchType, file.GetDictionaryModel(), ReferencedModelScopeOption.None, context);

            return null;
            }

        /// <summary>
        /// This providers priority in relation to other providers. If multiple providers match, the provider will highest priority is chosen.
        /// </summary>
        public virtual int GetPriority (object context)
            {
            // DgnModel and IDgnECInstance contexts get DgnLocaterPriority (997), which is above
            // the DefaultLocaterPriority (-1) used for everything else. A DgnFile context
            // therefore ranks low even though LocateSchema accepts it.
            if ((null == context as DgnModel) && (null == context as IDgnECInstance))
                return DefaultLocaterPriority;

            return DgnLocaterPriority;
            }


        #endregion

        #region Native Instance Conversion

        /// <summary>
        /// Converts a native DgnECInstance into a managed instance, optionally selecting all its relationships.
        /// </summary>
        public IDgnECInstance ConvertNativeInstanceToManaged (DgnPlatform.DgnECInstance* native, bool selectRelationship)
            {
            IDgnECInstance instance = null;
            // The provider is chosen by the provider ID of the native instance's enabler. When no
            // registered provider has that ID, the result is null.
            IDgnECProvider provider = GetProviderById (Module1.DgnECEnablerGetProviderId (Module1.DgnECInstanceGetEnabler (native)));
            if (null != provider)
                instance = provider.ConvertToManaged (native);

            if (null != instance && selectRelationship)
                {
                // A fresh select clause carries an extended-data flag that asks for all
                // relationships of the instance to be selected.
                instance.SelectClause = new SelectCriteria();
                NamedValueAccessor<DgnSelectAllRelationshipsAccessor, bool>.SetIn (instance.SelectClause.ExtendedDataValueSetter, true);
                }

            return instance;
            }

        /// <summary>
        /// Converts a native DgnECInstance on the given element into a managed instance.
        /// </summary>
        public IDgnECInstance ConvertNativeInstanceToManaged (DgnPlatform.DgnECInstance* native, Element element)
            {
            // Uses the same provider lookup, but the provider is also given the element that holds
            // the instance.
            IDgnECProvider provider = GetProviderById (Module1.DgnECEnablerGetProviderId (Module1.DgnECInstanceGetEnabler (native)));
            if (null != provider)
                return provider.ConvertToManaged (native, element);

            return null;
            }

        /// <summary>
        /// Converts a native DgnECInstance into a managed instance.
        /// </summary>
        public IDgnECInstance ConvertNativeInstanceToManaged (DgnPlatform.DgnECInstance* native)
            {
            IDgnECProvider provider = GetProviderById (Module1.DgnECEnablerGetProviderId (Module1.DgnECInstanceGetEnabler (native)));
            if (null != provider)
                return provider.ConvertToManaged (native);

            return null;
            }

        /// <summary>
        /// Gets the DgnECInstance that holds the given property value.
        /// </summary>
        public static IDgnECInstance ExtractDgnECInstanceFromPropertyValue (IECPropertyValue propVal)
            {
            // A lightweight value is replaced by its heavyweight form when the helper returns one.
            // The owning instance is returned only if it is an IDgnECInstance, and null otherwise.
            IECPropertyValue heavyweightValue = LightweightHelper.GetHeavyweightPropertyValue (propVal);
            if (null != heavyweightValue)
                propVal = heavyweightValue;

            return propVal.Instance as IDgnECInstance;
            }

        #endregion

        #region Connections

        /// <summary>
        /// Creates a file scoped connection for the given file and model.
        /// </summary>
        public DgnRepositoryConnection CreateConnection (RepositoryConnection connection, DgnFile dgnFile, DgnModel dgnModel)
            {
            // Returns null unless the options ask for file scope. With no file, one is opened from
            // the connection's location; with a file but no model, the whole file is wrapped;
            // otherwise the file and model are wrapped together.
            DgnECConnectionOptions options = new DgnECConnectionOptions (connection.ConnectionInfo);
            if (ConnectionScopeOption.File != options.ConnectionScope)
                return null;

            if (null == dgnFile)
                return CreateFileConnection (connection);

            if (null == dgnModel)
                return new DgnFileRepositoryConnection (connection, dgnFile);

            return new DgnFileRepositoryConnection (connection, dgnFile, dgnModel);
            }

        /// <summary>
        /// Creates a model scoped connection for the given model.
        /// </summary>
        public DgnRepositoryConnection CreateConnection (RepositoryConnection connection, DgnModel dgnModel)
            {
            // Returns null unless the options ask for model scope. A null model opens the file and
            // model from the location; otherwise the given model is wrapped with no file owner, so
            // the connection does not take over that file.
            DgnECConnectionOptions options = new DgnECConnectionOptions (connection.ConnectionInfo);
            if (ConnectionScopeOption.Model != options.ConnectionScope)
                return null;

            if (null == dgnModel)
                return CreateModelConnection (connection);

            return DgnModelRepositoryConnection.CreateConnection (connection, null, dgnModel);
            }

        /// <summary>
        /// Creates a file scoped connection for the given file.
        /// </summary>
        public DgnRepositoryConnection CreateConnection (RepositoryConnection connection, DgnFile dgnFile)
            {
            // Forwards with a null model, so under file scope the result covers the whole file.
            return CreateConnection (connection, dgnFile, null);
            }

        /// <summary>
        /// Creates a connection according to the scope requested in the connection options.
        /// </summary>
        public DgnRepositoryConnection CreateConnection (RepositoryConnection connection)
            {
            // File, Model and Path scopes each get their own connection type, and Path uses the
            // repository location directly. Any other scope returns null.
            DgnECConnectionOptions options = new DgnECConnectionOptions (connection.ConnectionInfo);
            if (ConnectionScopeOption.File == options.ConnectionScope)
                return CreateFileConnection (connection);

            if (ConnectionScopeOption.Model == options.ConnectionScope)
                return CreateModelConnection (connection);

            if (ConnectionScopeOption.Path == options.ConnectionScope)
                return DgnPathBasedRepositoryConnection.CreateConnection (connection, connection.RepositoryIdentifier.Location, false);

            return null;
            }

        /// <summary>
        /// Clears the cached schema of every connection to the given DgnFile.
        /// </summary>
        public void ReloadRepositoryConnections (DgnFile dgnFile)
            {
            // Only connections recorded on this file under RepositoryConnectionKey are touched,
            // and each loses the schema entry cached in its extended data.
            IList<RepositoryConnection> connections = dgnFile.FindApplicationData (RepositoryConnectionKey) as IList<RepositoryConnection>;
            if (null != connections)
                {
                foreach (RepositoryConnection connection in connections)
                    connection.ExtendedData.Remove ("Bentley.EC.Persistence:schema");
                }
            }

        /// <summary>
        /// Tries to find a delivered ECSchema.
        /// </summary>
        public IECSchema LocateDeliveredSchema (string schemaName, int majorVersion, int minorVersion, SchemaMatchType schemaMatchType, DgnFile dgnfile)
            {
            // Queries the delivered-schema locator directly, with this manager as the context and
            // no parent schema.
            return m_dgnDeliveredSchemaLocator.LocateSchema (schemaName, majorVersion, minorVersion, schemaMatchType, null, this);
            }

        #endregion
    
        #region IDgnECProvider Registration


        /// <summary>
        /// Registers a DgnECProvider with the DgnECManager.
        /// </summary>
        /// <param name="provider">The provider to register.</param>
        public void RegisterProvider (IDgnECProvider provider)
            {
            // A provider whose ID is already registered is ignored, so the first registration for
            // an ID stays in effect.
            if (null == GetProviderById (provider.ID))
                m_providers.Add (provider);
            }
        /// <summary>
        /// Unregisters a DgnECProvider from the DgnECManager.
        /// </summary>
        /// <param name="provider">The provider to unregister.</param>
        public void UnregisterProvider (IDgnECProvider provider)
            {
            // Removes by equality; unregistering a provider that is not in the list does nothing.
            m_providers.Remove (provider);
            }

        #endregion // IDgnECProvider Registration

        #region Relationship Support Methods and Properties

        /// <summary>
        /// Deletes a Relationship
        /// </summary>
        public static void DeleteRelationship (IECRelationshipInstance relationship, DgnModel dgnModel)
            {
            DgnECManager manager = Manager;
            IECRelationshipClass relClass = relationship.ClassDefinition as IECRelationshipClass;
            // The delete is carried out by the enabler for the model's file and the relationship's
            // class.
            DgnECRelationshipEnabler enabler = manager.ObtainDgnECRelationshipEnabler (dgnModel.GetDgnFile(), relClass);
            enabler.DeleteRelationship (relationship, dgnModel);
            }
        /// <summary>
        /// Deletes a Relationship
        /// </summary>
        public static void DeleteRelationship (IECRelationshipInstance relationship, DgnRepositoryConnection connection)
            {
            // Deletes through the connection's model.
            DeleteRelationship (relationship, connection.DgnModel);
            }


        #endregion

        /// <summary>
        /// Provider ID used by the internal import and update overloads that take no provider.
        /// </summary>
        const ushort DefaultProviderId      = 22271;
        /// <summary>
        /// File ID passed when CreateDgnFileOwner creates a document from a file name.
        /// </summary>
        const int    DefaultDgnFileId       = -101;
        const int    DefaultLocaterPriority = -1;
        const int    DgnLocaterPriority     = 997;

        internal static readonly string NativeSchemaKey             = "DgnECManager.NativeSchemaKey";
        internal static readonly string NativeClassKey              = "DgnECManager.NativeClassKey";
        internal static readonly string NativeRelationshipClassKey  = "DgnECManager.NativeRelationshipClassKey";
        /// <summary>
        /// RepositoryConnectionKey is where SendRefreshConnectionEvent and
        /// ReloadRepositoryConnections find a file's list of connections.
        /// </summary>
        internal static readonly string RepositoryConnectionKey     = "DgnECManager.RepositoryConnectionKey";

        internal static readonly StatusInt UpdateOperationInstanceNotFound = new StatusInt { m_status = 16 };

        #region events
#pragma warning disable 108, 109
        /// <summary>
        /// RaiseUpdateSchemaOperation raises UpdateSchemaOperationStarted when isPostEvent is false
        /// and UpdateSchemaOperationFinished when it is true.
        /// </summary>
        public new event DgnECUpdateSchemaEventHandler UpdateSchemaOperationStarted;
        public new event DgnECUpdateSchemaEventHandler UpdateSchemaOperationFinished;
        /// <summary>
        /// Raised by RaiseInstanceUpdatedEvent with only the updated instance.
        /// </summary>
        public new event DgnECInstanceUpdatedEventHandler OnInstanceUpdated;
        /// <summary>
        /// Raised by RaiseSchemaEvent after the file's connections have been sent refresh events.
        /// </summary>
        public new event DgnECSchemaEventHandler OnSchemaEvent;
#pragma warning restore 108, 109
        #endregion
        }
    }
