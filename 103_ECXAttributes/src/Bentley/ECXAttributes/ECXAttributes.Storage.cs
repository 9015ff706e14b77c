using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;
using Bentley.Internal.MicroStation;
using Bentley.Ustn;
using Bentley.Ustn.Element;

namespace Bentley.ECXAttributes
    {
    /// <summary>
    /// The storage half of ECXAttributes: a stored ECSchema is an element of the file's non-model section (type 39)
    /// carrying the schema's XML in one XAttribute; an ECInstance is an XAttribute of the ECXAttributes handler on its
    /// element, holding the stored schema's element id (stored-schema handler) or the schema's name and version
    /// (external-schema handler), then the instance in ECObjects' binary form.
    /// </summary>
    public partial class ECXAttributes : UstnNativeModule
        {
        internal const int StoredSchemaElementType = 39;
        /// <summary>The minor handler id of the XAttribute that holds a stored schema's XML.</summary>
        internal const int SchemaXmlHandlerMinorId = 2;
        /// <summary>XAttribute ids from here on are hidden: traversals skip them unless asked for them.</summary>
        internal const uint FirstHiddenAttributeId = 0x80000000;

        internal static bool _WasSchemaDiscoveryCalled;

        internal void InitializeECXAttributesInstance ()
            {
            if (s_initialized)
                return;
            m_schemaCache = new ECXASchemaCache ();
            m_nameToSchemaMap = new Hashtable ();
            m_sharedSupplementedSchemasManager = new SupplementedSchemasManager (new SharedSchemaCacheAdapter ());
            m_schemaLocater = new ECXADgnFileSchemaLocater ();
            ECObjects.ECObjects.AddSchemaLocater (m_schemaLocater);
            RegisterXAttributeHandlers ();
            s_initialized = true;
            }

        /// <summary>Registers the stored-schema and external-schema handlers with the host, which calls them as their XAttributes change.</summary>
        static unsafe void RegisterXAttributeHandlers ()
            {
            xAttrHandler_register (StoredHandlerId, (xAttr, transType) => _OnPreDelete (Instance, xAttr, transType), null);
            xAttrHandler_register (ExternalHandlerId, (xAttr, transType) => _OnPreDelete (ECXASchemaExternalHandler.GetECXASchemaExternalHandler (), xAttr, transType),
                (xAttr, newData, newSize, transType) => _OnReplaceSize (ECXASchemaExternalHandler.GetECXASchemaExternalHandler (), xAttr, newData, newSize, transType));
            }

        internal static ECXASchemaCache SchemaCache { get { return ECXAttributesInstance.m_schemaCache; } }

        static XAttributeHandlerId StoredHandlerId { get { return new XAttributeHandlerId (GetHandlerMajorId (), GetHandlerStoredSchemaId ()); } }
        static XAttributeHandlerId ExternalHandlerId { get { return new XAttributeHandlerId (GetHandlerMajorId (), GetHandlerExternalSchemaId ()); } }
        static XAttributeHandlerId SchemaXmlHandlerId { get { return new XAttributeHandlerId (GetHandlerMajorId (), SchemaXmlHandlerMinorId); } }

        #region Stored schemas

        /// <summary>The XML of the schema stored on a schema element, or null.</summary>
        internal static unsafe string GetSchemaXml (IElementRef* schemaElementRef)
            {
            XAttributeHandle* xa = xAttr_find (schemaElementRef, SchemaXmlHandlerId, 0);
            return null == xa ? null : Encoding.UTF8.GetString (xAttr_getData (xa));
            }

        internal static unsafe string GetSchemaNameFromElementRef (IElementRef* schemaElementRef)
            {
            string name;
            int major, minor;
            return ExtractSchemaNameAndVersionFromECSchemaXmlFragment (schemaElementRef, out name, out major, out minor) ? name : null;
            }

        /// <summary>The version of the stored schema as "MM.mm", or null.</summary>
        internal static unsafe string GetSchemaVersionFromElementRef (IElementRef* schemaElementRef)
            {
            string name;
            int major, minor;
            if (!ExtractSchemaNameAndVersionFromECSchemaXmlFragment (schemaElementRef, out name, out major, out minor))
                return null;
            return ECObjects.ECObjects.FormatFullSchemaName (name, major, minor).Substring (name.Length + 1);
            }

        internal static unsafe bool ExtractSchemaNameAndVersionFromECSchemaXmlFragment (IElementRef* schemaElementRef, out string outSchemaName, out int majorVersion, out int minorVersion)
            {
            outSchemaName = null;
            majorVersion = -1;
            minorVersion = -1;
            string xml = GetSchemaXml (schemaElementRef);
            return null != xml && ExtractSchemaNameAndVersionFromECSchemaXmlString (xml, out outSchemaName, out majorVersion, out minorVersion);
            }

        /// <summary>Writes the schema in the file of the cache: over the given schema element, or on a new one.</summary>
        internal static unsafe IElementRef* SaveSchema (DgnCache* dgnCache, IECSchema schema, IElementRef* schemaElementRef)
            {
            DgnFile* dgnFile = dgnCache_getDgnFile (dgnCache);
            DgnCache* nonModelCache = dgnFileObj_getNonModelCache (dgnFile);
            byte[] xml = Encoding.UTF8.GetBytes (new ECSchemaXmlStringWriter ().Serialize (schema));
            string oldSchemaFullName = null;

            if (null != schemaElementRef)
                {
                oldSchemaFullName = FindSchemaFullNameInPerFileCache (dgnFile, elementRef_getElemID (schemaElementRef));
                XAttributeHandle* xa = xAttr_find (schemaElementRef, SchemaXmlHandlerId, 0);
                CheckImportStatus (null == xa ? AddXAttribute (GetCurrentTransaction (), schemaElementRef, SchemaXmlHandlerId, 0, xml)
                                              : ReplaceXAttributeData (GetCurrentTransaction (), xa, xml));
                if (!string.IsNullOrEmpty (oldSchemaFullName))
                    {
                    ClearSchemaPersistenceCache (nonModelCache, oldSchemaFullName);
                    if (null != FindSchemaInSharedSchemaCache (nonModelCache, oldSchemaFullName))
                        RemoveFromSharedSchemaCache (nonModelCache, oldSchemaFullName);
                    }
                }
            else
                {
                if (1 == dgnFile_isReadOnly (dgnFile))
                    CheckImportStatus (MDLERR_FILEREADONLY);
                schemaElementRef = dgnCache_addNonModelElement (nonModelCache, StoredSchemaElementType);
                CheckImportStatus (AddXAttribute (GetCurrentTransaction (), schemaElementRef, SchemaXmlHandlerId, 0, xml));
                }

            SetSchemaPersistence (nonModelCache, schema.FullName, schemaElementRef);
            AddSchemaToPerFileCache (dgnFile, schemaElementRef, schema);
            if (null == FindSchemaInSharedSchemaCache (nonModelCache, schema.FullName))
                AddToSharedSchemaCache (nonModelCache, schema);
            if (string.IsNullOrEmpty (oldSchemaFullName))
                FireSchemaPersistenceChangedEvent (SchemaPersistenceChangeType.Imported, string.Empty, schema.FullName, nonModelCache);
            else
                FireSchemaPersistenceChangedEvent (SchemaPersistenceChangeType.Replaced, oldSchemaFullName, schema.FullName, nonModelCache);
            return schemaElementRef;
            }

        /// <summary>Reads the schema stored on a schema element (schemas it refers to are located through the context).</summary>
        internal static unsafe IECSchema LoadSchema (IElementRef* schemaElementRef, ECXADgnFileLocateContext locateContext)
            {
            string xml = GetSchemaXml (schemaElementRef);
            string name;
            int major, minor;
            if (null == xml || !ExtractSchemaNameAndVersionFromECSchemaXmlString (xml, out name, out major, out minor))
                return null;

            DgnCache* dgnCache = elementRef_getCache (schemaElementRef);
            DgnFile* dgnFile = dgnCache_getDgnFile (dgnCache);
            SchemaLoadFromFileArgs preLoaded = ECXAttributesInstance.GetPreLoadedSchemaObject (ECObjects.ECObjects.FormatFullSchemaName (name, major, minor));
            IECSchema schema = preLoaded.OutSchema;
            if (null == schema && !preLoaded.SkipStoredSchema)
                {
                ECXADgnFileLocateContext context = new ECXADgnFileLocateContext (dgnCache, locateContext.UseSharedSchemaCache) { SkipSchemaDiscovery = true };
                ECSchemaXmlStringReader reader = new ECSchemaXmlStringReader (xml);
                reader.SchemaContext = context;
                schema = reader.Deserialize ();
                }
            if (null == schema)
                return null;

            locateContext.SetElementRefIfSchemaNameMatches (schema.Name, schemaElementRef);
            SetSchemaPersistence (dgnCache, schema.FullName, schemaElementRef);
            AddSchemaToPerFileCache (dgnFile, schemaElementRef, schema);
            if (locateContext.UseSharedSchemaCache && null == FindSchemaInSharedSchemaCache (dgnCache, schema.FullName))
                AddToSharedSchemaCache (dgnCache, schema);
            return schema;
            }

        /// <summary>
        /// Finds the schema stored in the file (matching as asked), else, when importIfNecessary, locates it and stores it.
        /// </summary>
        internal static unsafe bool FindSchemaInternal (ref IECSchema outSchema, ref IElementRef* outSchemaElementRef, DgnCache* dgnCache, string schemaName,
                                                        int majorVersion, int minorVersion, SchemaMatchType matchType, bool importIfNecessary)
            {
            IElementRef* schemaElementRef;
            DetermineSchemaPersistence (out schemaElementRef, dgnCache, ECObjects.ECObjects.FormatFullSchemaName (schemaName, majorVersion, minorVersion),
                                        schemaName, majorVersion, minorVersion, matchType);
            if (null != schemaElementRef)
                {
                outSchemaElementRef = schemaElementRef;
                outSchema = FindOrLoadStoredSchema (elementRef_getCache (schemaElementRef), schemaElementRef);
                return null != outSchema;
                }
            if (!importIfNecessary)
                return false;

            IECSchema schema = ECObjects.ECObjects.LocateSchema (schemaName, majorVersion, minorVersion, matchType, null, null);
            if (null == schema)
                return false;
            outSchemaElementRef = SaveSchema (dgnCache, schema, null);
            outSchema = schema;
            return true;
            }

        public static unsafe bool FindSchema (ref IECSchema outSchema, ref Bentley.Internal.MicroStation.Elements.Element outElement, ModelReference model,
                                              string schemaName, int majorVersion, int minorVersion, SchemaMatchType matchType, bool importIfNecessary)
            {
            IElementRef* schemaElementRef = null;
            DgnCache* dgnCache = mdlModelRef_getCache ((DgnModelRef*)model.DgnModelRefPtr);
            bool found = FindSchemaInternal (ref outSchema, ref schemaElementRef, dgnCache, schemaName, majorVersion, minorVersion, matchType, importIfNecessary);
            if (null != schemaElementRef)
                outElement = new Bentley.Internal.MicroStation.Elements.Element (new IntPtr (schemaElementRef), model.DgnModelRefPtr);
            return found;
            }

        /// <summary>The stored schemas of the root model's file (the stand-in host has no references to walk).</summary>
        internal static unsafe List<StoredSchemaInfo> CollectStoredSchemaInfos (DgnModelRef* rootModel, int modelIterationMask, int modelIterationDepth)
            {
            List<StoredSchemaInfo> infos = new List<StoredSchemaInfo> ();
            if (null == rootModel)
                return infos;
            DgnCache* modelCache = mdlModelRef_getCache (rootModel);
            DgnCache* nonModelCache = dgnFileObj_getNonModelCache (dgnCache_getDgnFile (modelCache));
            s_storedSchemaDiscoveryWasDoneInCaches[new IntPtr (modelCache)] = true;
            s_storedSchemaDiscoveryWasDoneInCaches[new IntPtr (nonModelCache)] = true;
            TraverseStoredSchemas (nonModelCache, CollectStoredSchemaInfo, infos);
            return infos;
            }

        /// <summary>Reports the minor versions that discovery rewrote (old full name to the name it now goes by).</summary>
        internal static void WarningMinorVersionsDiffer (ref IList<string> refWarnings, Dictionary<string, string> previousMinorVersions)
            {
            foreach (KeyValuePair<string, string> pair in previousMinorVersions)
                {
                string warning = string.Format ("ECSchemas with differing minor versions were discovered. \"{0}\" is used as \"{1}\".", pair.Key, pair.Value);
                Log.warning (warning);
                refWarnings.Add (warning);
                }
            }
        #endregion Stored schemas

        #region Instances

        /// <summary>Appends the instance to the element: stored with the schema element when one is given, else external.</summary>
        internal static unsafe uint AppendInstance (IElementRef* elementRef, IECInstance ecInstance, IElementRef* schemaElementRef, uint xAttributeIdToSet, bool useHiddenAttributeId)
            {
            if (null == elementRef)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("elementRef"));
            if (null == ecInstance)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("ecInstance"));
            byte[] binaryInstance = new ECInstanceBinaryWriter ().SerializeInstance (ecInstance);
            byte[] data;
            XAttributeHandlerId handlerId;
            if (null != schemaElementRef)
                {
                using (ECXASchemaStoredAccessor accessor = new ECXASchemaStoredAccessor (schemaElementRef, binaryInstance))
                    data = accessor.ToBytes ();
                handlerId = StoredHandlerId;
                }
            else
                {
                IECSchema schema = ecInstance.ClassDefinition.Schema;
                data = new ECXASchemaExternalAccessor (schema.Name, schema.VersionMajor, schema.VersionMinor, binaryInstance).ToBytes ();
                handlerId = ExternalHandlerId;
                }

            // uint.MaxValue takes the first free id, among the hidden ids when asked for one.
            uint id = xAttributeIdToSet;
            if (uint.MaxValue == id)
                for (id = useHiddenAttributeId ? FirstHiddenAttributeId : 0; null != xAttr_find (elementRef, handlerId, id); id++)
                    {
                    }
            int status = AddXAttribute (GetCurrentTransaction (), elementRef, handlerId, id, data);
            if (0 != status)
                throw ThrowingPolicy.Apply (new ECXAttributesException.InstanceInvalid (string.Format ("The ECInstance could not be attached to the element (error {0}).", status)));
            return id;
            }

        /// <summary>Appends the instance, with the file's stored schema of the instance when there is one.</summary>
        internal static unsafe uint AppendInstance (IElementRef* elementRef, IECInstance ecInstance, bool useHiddenAttributeId)
            {
            IElementRef* schemaElementRef = FindStoredSchemaElementRef (elementRef_getCache (elementRef), ecInstance.ClassDefinition.Schema);
            return AppendInstance (elementRef, ecInstance, schemaElementRef, uint.MaxValue, useHiddenAttributeId);
            }

        public static unsafe uint AppendInstance (Bentley.Internal.MicroStation.Elements.Element mstnElement, IECInstance ecInstance, DisplayPath* schemaDisplayPath)
            {
            return AppendInstance ((IElementRef*)mstnElement.ElementRef.ToPointer (), ecInstance, DisplayPathTarget (schemaDisplayPath), uint.MaxValue, false);
            }

        /// <summary>
        /// Reads the ECInstance of each ECXAttribute of the element (of that id, unless uint.MaxValue) and hands it to the
        /// delegate with the XAttribute's iterator, until the delegate answers true (then true is returned).
        /// </summary>
        internal static unsafe bool InternalTraverse (TraverseDelegate Delegate, ElemHandle* elemHandle, ModelReference model, uint xAttributeId, IECDeserializationFilter filter,
                                                      bool skipExternalSchemaInstances, object userObj, IExtendedParameters extendedParameters, bool processHiddenAttributeIds)
            {
            IElementRef* elementRef = elemHandle->GetElementRef ();
            if (null == elementRef)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("elemHandle"));
            IXAttributeTraverseFilter traverseFilter = filter as IXAttributeTraverseFilter;

            foreach (XAttributeHandlerId handlerId in new XAttributeHandlerId[] { StoredHandlerId, ExternalHandlerId })
                {
                if (skipExternalSchemaInstances && handlerId.minor == ExternalHandlerId.minor)
                    continue;
                ElemHandle.XAttributeIter* iter = xAttrIter_create (elementRef, &handlerId);
                for (; xAttrIter_isValid (iter); xAttrIter_toNext (iter))
                    {
                    XAttributeHandle* xa = GetXAttributeHandle (iter);
                    uint id = xAttr_getId (xa);
                    if (uint.MaxValue != xAttributeId && id != xAttributeId)
                        continue;
                    if (!processHiddenAttributeIds && id >= FirstHiddenAttributeId && uint.MaxValue == xAttributeId)
                        continue;
                    if (null != traverseFilter && !traverseFilter.AcceptableXAttribute (elementRef, iter))
                        continue;

                    IECInstance instance;
                    if (handlerId.minor == StoredHandlerId.minor)
                        {
                        using (ECXASchemaStoredAccessor accessor = new ECXASchemaStoredAccessor (xa))
                            {
                            DgnCache* dgnCache = elementRef_getCache (elementRef);
                            IElementRef* schemaElementRef = accessor.GetSchemaElementRef (dgnCache);
                            IECSchema schema = FindOrLoadStoredSchema (elementRef_getCache (schemaElementRef), schemaElementRef);
                            if (null != filter && !filter.AcceptableSchema (schema))
                                continue;
                            instance = accessor.GetInstance (schema, filter, model, new ECXADgnFileLocateContext (dgnCache, true));
                            }
                        }
                    else
                        instance = new ECXASchemaExternalAccessor (xa).GetECInstance (filter, userObj, model, extendedParameters);

                    if (null != instance && Delegate (instance, new IntPtr (iter), userObj))
                        return true;
                    }
                }
            return false;
            }

        internal static unsafe bool Traverse (TraverseDelegate Delegate, IElementRef* elemRef, ModelReference model, uint xAttributeId, IECDeserializationFilter filter,
                                              bool skipExternalSchemaInstances, object userObj, IExtendedParameters extendedParameters, bool processHiddenAttributeIds)
            {
            ElemHandle elemHandle = ElemHandle.FromElementRef (elemRef, null == model ? null : (DgnModelRef*)model.DgnModelRefPtr);
            return InternalTraverse (Delegate, &elemHandle, model, xAttributeId, filter, skipExternalSchemaInstances, userObj, extendedParameters, processHiddenAttributeIds);
            }

        /// <summary>Writes the instance over the XAttribute that the iterator stands on, with the same schema reference.</summary>
        static unsafe void WriteInstance (IntPtr xAttrIteratorAsIntPtr, IECInstance newInstance)
            {
            XAttributeHandle* xa = GetXAttributeHandle ((ElemHandle.XAttributeIter*)xAttrIteratorAsIntPtr.ToPointer ());
            byte[] binaryInstance = new ECInstanceBinaryWriter ().SerializeInstance (newInstance);
            byte[] data;
            if (xAttr_getHandlerId (xa).minor == StoredHandlerId.minor)
                {
                using (ECXASchemaStoredAccessor accessor = new ECXASchemaStoredAccessor (xa))
                    {
                    accessor.InstanceData = binaryInstance;
                    data = accessor.ToBytes ();
                    }
                }
            else
                {
                IECSchema schema = newInstance.ClassDefinition.Schema;
                data = new ECXASchemaExternalAccessor (schema.Name, schema.VersionMajor, schema.VersionMinor, binaryInstance).ToBytes ();
                }
            int status = ReplaceXAttributeData (GetCurrentTransaction (), xa, data);
            if (0 != status)
                throw ThrowingPolicy.Apply (new ECXAttributesException.InstanceInvalid (string.Format ("The ECInstance could not be written (error {0}).", status)));
            }

        // call back for replace instance: the first instance of the same class is replaced
        private static bool ReplaceInstanceDelegate (IECInstance ecInstanceFromAttribute, IntPtr xAttrIteratorAsIntPtr, object userObj)
            {
            ReplaceCallbackArg cbArg = (ReplaceCallbackArg)userObj;
            IECClass newClass = cbArg.m_instance.ClassDefinition;
            IECClass oldClass = ecInstanceFromAttribute.ClassDefinition;
            if (!oldClass.Schema.Name.Equals (newClass.Schema.Name) || !oldClass.Name.Equals (newClass.Name))
                return false;
            WriteInstance (xAttrIteratorAsIntPtr, cbArg.m_instance);
            cbArg.m_replaced = true;
            return true;
            }

        // call back for update instance: the stored values that the instance lacks are kept, the others replaced
        private static bool UpdateInstanceDelegate (IECInstance ecInstanceFromAttribute, IntPtr xAttrIteratorAsIntPtr, object userObj)
            {
            UpdateCallbackArg cbArg = (UpdateCallbackArg)userObj;
            MergeInstancesProperties (ecInstanceFromAttribute, cbArg.m_instance);
            WriteInstance (xAttrIteratorAsIntPtr, ecInstanceFromAttribute);
            return true;
            }

        unsafe static public uint ConvertExternalToStoredSchemaECXAttribute (IElementRef* elementRef, DgnModelRef* dgnModelRefP, uint xAttributeId, out IECInstance ecInstance)
            {
            ecInstance = null;
            XAttributeHandle* xa = xAttr_find (elementRef, ExternalHandlerId, xAttributeId);
            if (null == xa)
                return uint.MaxValue;
            ModelReference model = null == dgnModelRefP ? null : new ModelReference (new IntPtr (dgnModelRefP));
            IECInstance instance = new ECXASchemaExternalAccessor (xa).GetECInstance (null, null, model, null);
            if (null == instance)
                return uint.MaxValue;
            IECSchema schema = instance.ClassDefinition.Schema;
            IECSchema storedSchema = null;
            IElementRef* schemaElementRef = null;
            if (!FindSchemaInternal (ref storedSchema, ref schemaElementRef, elementRef_getCache (elementRef), schema.Name, schema.VersionMajor, schema.VersionMinor, SchemaMatchType.LatestWriteCompatible, true))
                return uint.MaxValue;
            DeleteXAttribute (GetCurrentTransaction (), xa);
            ecInstance = instance;
            return AppendInstance (elementRef, instance, schemaElementRef, uint.MaxValue, false);
            }
        #endregion Instances

        #region Model header element

        static unsafe IElementRef* ModelHeaderElementRef (DgnCache* dgnCache)
            {
            IElementRef* headerRef = dgnCache_getModelHeaderElementRef (dgnCache);
            if (null == headerRef)
                throw ThrowingPolicy.Apply (new ArgumentException ("The cache has no model header element.", "dgnCache"));
            return headerRef;
            }

        /// <summary>Appends each instance to the model's header element, its schema stored in the file; returns how many.</summary>
        internal static unsafe int AppendInstancesToModelHeaderElementInCache (DgnCache* dgnCache, ECInstanceList ecInstances)
            {
            IElementRef* headerRef = ModelHeaderElementRef (dgnCache);
            int appended = 0;
            foreach (IECInstance ecInstance in ecInstances)
                {
                IECSchema schema = ecInstance.ClassDefinition.Schema;
                IECSchema storedSchema = null;
                IElementRef* schemaElementRef = null;
                if (!FindSchemaInternal (ref storedSchema, ref schemaElementRef, dgnCache, schema.Name, schema.VersionMajor, schema.VersionMinor, SchemaMatchType.LatestWriteCompatible, false))
                    schemaElementRef = SaveSchemaInFile (dgnCache_getDgnFile (dgnCache), schema);
                AppendInstance (headerRef, ecInstance, schemaElementRef, uint.MaxValue, false);
                appended++;
                }
            return appended;
            }

        /// <summary>Removes from the model's header element every instance of the classes of the given instances; returns how many.</summary>
        internal static unsafe int RemoveInstancesFromModelHeaderElementInCache (DgnCache* dgnCache, ECInstanceList ecInstances)
            {
            IElementRef* headerRef = ModelHeaderElementRef (dgnCache);
            int removed = 0;
            foreach (IECInstance ecInstance in ecInstances)
                removed += RemoveInstance (headerRef, ecInstance.ClassDefinition, -1);
            return removed;
            }

        /// <summary>Hands each instance of the model's header element to the delegate, until it answers true.</summary>
        internal static unsafe bool TraverseModelHeaderElementInCache (TraverseModelHeaderElementDelegate Delegate, TraverseModelHeaderElementDelegateUnresolved UnresolvedDelegate,
                                                                      DgnCache* dgnCache, object userObj)
            {
            IElementRef* headerRef = dgnCache_getModelHeaderElementRef (dgnCache);
            if (null == headerRef)
                return false;
            DgnModelRef* modelRef = mdlModelRef_findFromCacheInFile (dgnCache, dgnCache_getDgnFile (dgnCache));
            ModelReference model = null == modelRef ? null : new ModelReference (new IntPtr (modelRef));
            return Traverse ((instance, xAttr, obj) => Delegate (instance, obj), headerRef, model, uint.MaxValue, null, userObj);
            }
        #endregion Model header element
        }

    internal partial class ECXASchemaStoredAccessor
        {
        /// <summary>Reads an ECXAttribute of the stored-schema handler: the schema element id, then the instance.</summary>
        unsafe public ECXASchemaStoredAccessor (XAttributeHandle* xAttribute)
            {
            byte[] data = UstnNativeModule.xAttr_getData (xAttribute);
            m_schemaElement = (PersistentElementPath*)System.Runtime.InteropServices.Marshal.AllocHGlobal (sizeof (PersistentElementPath));
            *m_schemaElement = new PersistentElementPath (BitConverter.ToUInt64 (data, 0));
            m_instanceData = new byte[data.Length - 8];
            Array.Copy (data, 8, m_instanceData, 0, m_instanceData.Length);
            }

        internal byte[] InstanceData { set { m_instanceData = value; } }

        internal unsafe byte[] ToBytes ()
            {
            byte[] data = new byte[8 + m_instanceData.Length];
            BitConverter.GetBytes (m_schemaElement->ElementId).CopyTo (data, 0);
            m_instanceData.CopyTo (data, 8);
            return data;
            }
        }

    internal partial class ECXASchemaExternalAccessor
        {
        /// <summary>Reads an ECXAttribute of the external-schema handler: the schema name and version, then the instance.</summary>
        unsafe public ECXASchemaExternalAccessor (byte* data, uint size)
            {
            byte[] bytes = new byte[size];
            System.Runtime.InteropServices.Marshal.Copy ((IntPtr)data, bytes, 0, (int)size);
            using (BinaryReader reader = new BinaryReader (new MemoryStream (bytes), Encoding.UTF8))
                {
                m_schemaName = reader.ReadString ();
                m_versionMajor = reader.ReadInt32 ();
                m_versionMinor = reader.ReadInt32 ();
                m_instanceData = reader.ReadBytes ((int)(size - reader.BaseStream.Position));
                }
            }

        unsafe public ECXASchemaExternalAccessor (XAttributeHandle* xAttribute) : this (UstnNativeModule.xAttr_getData (xAttribute)) { }

        unsafe public ECXASchemaExternalAccessor (ElemHandle.XAttributeIter* iterator) : this (UstnNativeModule.GetXAttributeHandle (iterator)) { }

        unsafe ECXASchemaExternalAccessor (byte[] data)
            {
            fixed (byte* p = data)
                {
                ECXASchemaExternalAccessor read = new ECXASchemaExternalAccessor (p, (uint)data.Length);
                m_schemaName = read.m_schemaName;
                m_versionMajor = read.m_versionMajor;
                m_versionMinor = read.m_versionMinor;
                m_instanceData = read.m_instanceData;
                }
            }

        internal byte[] ToBytes ()
            {
            MemoryStream stream = new MemoryStream ();
            using (BinaryWriter writer = new BinaryWriter (stream, Encoding.UTF8))
                {
                writer.Write (m_schemaName);
                writer.Write (m_versionMajor);
                writer.Write (m_versionMinor);
                writer.Write (m_instanceData);
                }
            return stream.ToArray ();
            }
        }

    internal partial class ECXASchemaCache
        {
        unsafe ECXADgnFileSchemaCache GetOrCreatePerFileCache (IntPtr dgnFile)
            {
            ECXADgnFileSchemaCache cache = m_fileToCache[dgnFile] as ECXADgnFileSchemaCache;
            if (null == cache)
                m_fileToCache[dgnFile] = cache = new ECXADgnFileSchemaCache ();
            return cache;
            }

        internal void ClearAll ()
            {
            foreach (object value in m_fileToCache.Values)
                ((ECXADgnFileSchemaCache)value).Clear ();
            m_fileToCache.Clear ();
            }

        sealed class PersistenceSearch
            {
            internal string name;
            internal int major, minor;
            internal SchemaMatchType matchType;
            internal IntPtr found;
            internal int foundMajor = -1, foundMinor = -1;
            }

        /// <summary>
        /// Whether the file of the cache stores the schema (matching as asked; of several, the highest version) and its element.
        /// </summary>
        unsafe internal SchemaPersistence DetermineSchemaPersistence (out IElementRef* outSchemaElementRef, DgnCache* dgnCache, string schemaFullName, string schemaName,
                                                                      int major, int minor, SchemaMatchType schemaMatchType)
            {
            outSchemaElementRef = null;
            if (null == dgnCache)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("dgnCache"));
            PersistenceSearch search = new PersistenceSearch { name = schemaName, major = major, minor = minor, matchType = schemaMatchType };
            ECXAttributes.TraverseStoredSchemas (dgnCache, FindPersistedSchema, search);
            if (IntPtr.Zero == search.found)
                return SchemaPersistence.External;
            outSchemaElementRef = (IElementRef*)search.found;
            return SchemaPersistence.Stored;
            }

        unsafe static bool FindPersistedSchema (DgnCache* dgnCache, string schemaName, int majorVersion, int minorVersion, IElementRef* elementRef, object context)
            {
            PersistenceSearch search = (PersistenceSearch)context;
            if (!ECXAttributes.SchemasMatch (search.matchType, search.name, search.major, search.minor, schemaName, majorVersion, minorVersion))
                return false;
            if (majorVersion > search.foundMajor || (majorVersion == search.foundMajor && minorVersion > search.foundMinor))
                {
                search.found = new IntPtr (elementRef);
                search.foundMajor = majorVersion;
                search.foundMinor = minorVersion;
                }
            return false;
            }
        }

    internal partial class ECXADgnFileSchemaLocater
        {
        unsafe bool TryGetSchemaFromPerFileCache (ref IECSchema outSchema, ECXADgnFileLocateContext ecxaLocateContext, string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType)
            {
            IElementRef* schemaElementRef = null;
            ulong elementId = 0;
            IECSchema schema = ECXAttributes.SchemaCache.FindSchemaInPerFileCacheByName (&schemaElementRef, &elementId, UstnNativeModule.dgnCache_getDgnFile (ecxaLocateContext.DgnCache), schemaName);
            if (null == schema || !ECXAttributes.SchemasMatch (matchType, schemaName, versionMajor, versionMinor, schema.Name, schema.VersionMajor, schema.VersionMinor))
                return false;
            ecxaLocateContext.SetElementRefIfSchemaNameMatches (schemaName, schemaElementRef);
            outSchema = schema;
            return true;
            }
        }

    public partial class SupplementedSchemaInfo
        {
        /// <summary>The primary schema supplemented with its suitable supplemental schemas (the primary itself when there are none).</summary>
        IECSchema BuildSupplementedSchema (IECSchema primarySchema)
            {
            IList<IECSchema> supplementalSchemas = GetSuitableSupplementalSchemas (primarySchema);
            if (null == supplementalSchemas)
                return primarySchema;
            return new SupplementedSchemaBuilder ().BuildSchema (primarySchema, supplementalSchemas);
            }
        }

    /// <summary>The C runtime's start-up entry points of the mixed assembly: managed code has no C runtime to start.</summary>
    internal static class NativeMethods
        {
        internal static int __crt_dll_initialize () { return 1; }
        internal static int __crt_dll_terminate () { return 1; }
        }
    }
