namespace Bentley.ECXAttributes
{
    using Bentley.ECObjects;
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects.Standards;
    using Bentley.ECObjects.XML;
    using Bentley.Logging;
    using Bentley.Ustn.Element;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.InteropServices;
    using System.Text;
    using Bentley.Collections;
    using Bentley.Exceptions;

    public partial class ECXAttributes
    {
        private static int SCHEMA_STORED_BaseID = 100000;
        private static int SCHEMA_EXTERNAL_BaseID = 200000;

        public static string TRAVERSE_CHECK_FOR_AMBIGUOUS_IDS = "TRAVERSE_CHECK_FOR_AMBIGUOUS_IDS";
        public static string MISSING_EXTERNAL_SCHEMAS = "MISSING_EXTERNAL_SCHEMAS";

        /// <summary>
        /// Created on the first GetLocalizedString call from the "LocalizableStrings" resources of
        /// this assembly, then reused by every later call.
        /// </summary>
        private static System.Resources.ResourceManager s_resourceManager;
        private static bool s_initialized = false;

        /// <summary>
        /// Used by the instance methods only; the static helpers in this class reach the per-file
        /// cache through m_schemaCache instead.
        /// </summary>
        private ECXADgnFileSchemaLocater m_schemaLocater;

        /// <summary>
        /// Per-file schema cache plus schema persistence records; every static helper below reaches
        /// it through s_ecXAttributesInstance rather than the lazy property, so the singleton must
        /// already exist when they run.
        /// </summary>
        private ECXASchemaCache m_schemaCache;

        /// <summary>
        /// Shared schema cache: keys come from GetSchemaCacheKey (full schema name combined with
        /// its supplemental schema names) and values are IECSchema objects. While it is null,
        /// AddToSharedSchemaCache and RemoveFromSharedSchemaCache do nothing and
        /// FindSchemaInSharedSchemaCache returns null.
        /// </summary>
        private Hashtable m_nameToSchemaMap;

        /// <summary>
        /// Static and therefore shared by all callers; read and written only through the
        /// SaveIsInProgress property.
        /// </summary>
        private static bool m_saveIsInProgress = false;

        /// <summary>
        /// Keyed by DgnCache pointer; EnsureThatSchemaDiscoveryHasBeenCalled skips discovery for
        /// any cache with an entry, and for the active model's cache only when its value is true.
        /// ClearCaches and ClearSchemaDiscoveryCallFlag empty it, which makes discovery run again
        /// on the next stored-schema load.
        /// </summary>
        internal static Dictionary<IntPtr, bool> s_storedSchemaDiscoveryWasDoneInCaches = new Dictionary<IntPtr, bool>();

        /// <summary>
        /// Holds events deferred by FireSchemaPersistenceChangedEvent while undo/redo or file
        /// processing is under way; FirePendingSchemaPersistenceChangedEvents raises them in
        /// insertion order and then empties the list.
        /// </summary>
        internal static IList<SchemaPersistenceChangeArgs> s_pendingSchemaPersistenceChangedEvents = new List<SchemaPersistenceChangeArgs>();

        private static ILogger s_log = LoggerFactory.createLogger("ECXAttributes");

        /// <summary>
        /// Stays null until the PendingUserMessagesForDataCopyIssues getter first reads it.
        /// </summary>
        internal static IList<string> s_pendingUserMessagesForDataCopyIssues = null;

        public static string XAttributeIdKey = "ECXAttributes.XAttributeIdKey";

        /// <summary>
        /// Key of the schema extended-data entry holding the list of locations that
        /// AddLocationToSchema maintains.
        /// </summary>
        public static string SchemaLocationKey = "ECXAttributes.SchemaLocationKey";

        /// <summary>
        /// Tracks supplemented copies of schemas held in the shared cache; AddToSharedSchemaCache
        /// and FindSchemaInSharedSchemaCache feed it, RemoveFromSharedSchemaCache drops single
        /// entries and ClearCaches empties it.
        /// </summary>
        private SupplementedSchemasManager m_sharedSupplementedSchemasManager;

        public static int s_dump = 0;

        public event OnSchemaPersistenceChangedHandler OnSchemaPersistenceChangedEvent;

        public event OnSchemaPreLoadFromFileHandler OnSchemaPreLoadFromFileEvent;

        private void RaiseSchemaPersistenceChanged(SchemaPersistenceChangeArgs args)
        {
            // Copies the event to a local first, so a handler removed between the null check and
            // the call cannot leave a null delegate to invoke.
            OnSchemaPersistenceChangedHandler handler = OnSchemaPersistenceChangedEvent;
            if (null != handler)
            {
                handler(args);
            }
        }

        /// <summary>
        /// Raised only from GetPreLoadedSchemaObject; subscribers fill in the args object, which
        /// the caller reads after every handler has returned.
        /// </summary>
        private void RaiseSchemaPreLoadFromFile(SchemaLoadFromFileArgs args)
        {
            OnSchemaPreLoadFromFileHandler handler = OnSchemaPreLoadFromFileEvent;
            if (null != handler)
            {
                handler(args);
            }
        }

        public static Bentley.Logging.ILogger Log
        {
            get
            {
                return ECXAttributes.s_log;
            }
        }

        /// <summary>
        /// Returns null for a null key; otherwise looks the key up in the assembly's string
        /// resources and never returns null for a missing entry.
        /// </summary>
        public static string GetLocalizedString(string key)
        {
            string result = null;

            if (null == key)
            {
                return null;
            }

            if (null == s_resourceManager)
            {
                Assembly assembly = Assembly.GetAssembly(typeof(ECXAttributes));
                s_resourceManager = new System.Resources.ResourceManager("LocalizableStrings", assembly);
            }

            if (null != s_resourceManager)
            {
                result = s_resourceManager.GetString(key);
            }

            // A key with no resource string comes back wrapped as a visible marker, e.g. key "Foo"
            // yields "XX-<Foo>-XX", so untranslated text shows up in the UI instead of failing.
            return (null != result) ? result : "XX-<" + key + ">-XX";
        }

        public static void Initialize()
        {
            // Going through the ECXAttributesInstance property creates the singleton on first use
            // before InitializeECXAttributesInstance runs on it.
            ECXAttributesInstance.InitializeECXAttributesInstance();
        }

        // Clear the schema caches when a design file is closed.
        internal static void HandleDesignFileClose(string fileName)
        {
            // The trace message is only built when trace logging is enabled, which avoids the
            // string concatenation otherwise.
            if (s_log.isSeverityEnabled(Bentley.Logging.SEVERITY.LOG_TRACE))
            {
                s_log.trace("NewDesignFileHandler BeforeDesignFileClose handled for " + fileName);
            }

            // ClearECSchemaCaches takes no file argument, so closing one design file empties the
            // caches for all files and resets every discovery flag.
            ECXAttributes.ClearECSchemaCaches();
        }

        /// <summary>
        /// Lazily creates the single shared instance on first read and returns the same object on
        /// every later read, so this getter never returns null.
        /// </summary>
        public static ECXAttributes ECXAttributesInstance
        {
            get
            {
                if (null != s_ecXAttributesInstance)
                {
                    return s_ecXAttributesInstance;
                }

                s_ecXAttributesInstance = new ECXAttributes();

                return s_ecXAttributesInstance;
            }
        }
        private static ECXAttributes s_ecXAttributesInstance;

        public static int GetHandlerMajorId()
        {
            return 0x56FF;
        }

        public static int GetHandlerExternalSchemaId()
        {
            return 1;
        }

        public static int GetHandlerStoredSchemaId()
        {
            return 0;
        }

        /// <summary>
        /// Wraps FindSchemaInternal for callers holding raw handles: the cache IntPtr is turned
        /// into a DgnCache pointer, and the schema element reference is returned as an IntPtr that
        /// stays IntPtr.Zero unless FindSchemaInternal sets it. outSchema is passed by ref, so the
        /// caller's value reaches FindSchemaInternal and may be replaced.
        /// </summary>
        public static bool FindSchema
        (
        ref IECSchema outSchema,
        out IntPtr  schemaElementRefIntPtr,                    
        IntPtr dgnCacheIntPtr,
        string schemaName,
        int majorVersion,
        int minorVersion,
        SchemaMatchType matchType,
        bool importIfNecessary
        )
        {
            bool result;

            unsafe
            {
                IElementRef * schemaElementRef = null;

                DgnCache * dnCache = (DgnCache*) dgnCacheIntPtr.ToPointer();
                result = FindSchemaInternal(ref outSchema, ref schemaElementRef, dnCache, schemaName,
                                                     majorVersion, minorVersion, matchType, importIfNecessary);

                schemaElementRefIntPtr = new IntPtr(schemaElementRef);
            }

            return result;
        }

        public static bool FindSchema
        ( 
            ref IECSchema outSchema,
            ref Bentley.Internal.MicroStation.Elements.Element outElement,
            Bentley.Internal.MicroStation.ModelReference model,
            string schemaName,
            bool importIfNecessary
        )
        {
            // Fixes the requested version at 1.0 with SchemaMatchType.Latest and forwards to the
            // overload that takes explicit versions.
            return FindSchema(ref outSchema, ref outElement, model, schemaName, 1, 0, SchemaMatchType.Latest, importIfNecessary);
        }

        /// <summary>
        /// Saves a schema into a file's non-model cache, overwriting an existing compatible stored
        /// copy when one exists.
        /// </summary>
        unsafe private static IElementRef* SaveSchemaInFile(DgnFile* file, IECSchema schema)
        {
            IElementRef* schemaRef = null;
            IECSchema existingSchema = null;

            DgnCache * dnCache = Module1.dgnFileObj_getNonModelCache(file);
            // Looks for a stored schema with the same name and major version and any minor version
            // of at least 0, importing if necessary; when nothing is found schemaRef stays null
            // and SaveSchema receives null.
            FindSchemaInternal(ref existingSchema, ref schemaRef, dnCache, schema.Name,
                                                schema.VersionMajor, 0, SchemaMatchType.LatestWriteCompatible, true);

            return SaveSchema(dnCache, schema, schemaRef);
        }

        // Append a list of ECInstances to a model header element
        unsafe static public int AppendInstancesToModelHeaderElement(Bentley.Internal.MicroStation.ModelReference modelRef, ECInstanceList ecInstances)
        {
            // Resolves the model reference to its DgnCache and hands the list to the cache-level
            // routine, whose result is returned unchanged.
            Bentley.Ustn.DgnModelRef * dgnModelRef = (Bentley.Ustn.DgnModelRef*) modelRef.DgnModelRefPtr;
            return AppendInstancesToModelHeaderElementInCache(Module1.mdlModelRef_getCache(dgnModelRef), ecInstances);
        }

        // Remove a list of ECInstances from a model header element
        unsafe static public int RemoveInstancesFromModelHeaderElement(Bentley.Internal.MicroStation.ModelReference modelRef, ECInstanceList ecInstances)
        {
            // Same model-to-cache resolution as AppendInstancesToModelHeaderElement, then
            // delegates the removal to the cache-level routine.
            Bentley.Ustn.DgnModelRef * dgnModelRef = (Bentley.Ustn.DgnModelRef*) modelRef.DgnModelRefPtr;
            return RemoveInstancesFromModelHeaderElementInCache(Module1.mdlModelRef_getCache(dgnModelRef), ecInstances);
        }

        // call back for traverse
        [return:MarshalAs(UnmanagedType.I1)]
        private static bool CheckExistenceDelegate(Bentley.Internal.MicroStation.Elements.Element element, IECInstance ecXmlInstance, IntPtr xAttrPtr, object userObj)
        {
            IECInstance newInstance = userObj as IECInstance;

            IECClass newClass = newInstance.ClassDefinition;
            IECSchema newSchema = newClass.Schema;

            IECClass idClass = ecXmlInstance.ClassDefinition;
            IECSchema idSchema = idClass.Schema;

            if (idSchema.Name.Equals(newSchema.Name) && idClass.Name.Equals(newClass.Name))
            {
                // Throwing aborts the traversal, so the first duplicate found stops the whole
                // check; non-matching instances return false.
                throw new ECXAttributesException.InstanceAlreadyPresent(String.Format(GetLocalizedString("InstanceAlreadyPresent"), newClass.Name));
            }

            return false;
        }

        unsafe static public void AppendInstance(Bentley.Internal.MicroStation.Elements.Element mstnElement, IECInstance ecInstance, Bentley.Internal.MicroStation.Elements.Element schemaElement)
        {
            IntPtr schemaModelRef = schemaElement.ModelRef;
            IntPtr schemaElementRef = schemaElement.ElementRef;

            // A display path built from the schema element's element reference and model reference
            // identifies which stored schema the appended instance belongs to.
            DisplayPath * schemaDisplayPath = Module1.mdlDisplayPath_new((IElementRef*) schemaElementRef.ToPointer(),
                                                                        (Bentley.Ustn.DgnModelRef*) schemaModelRef.ToPointer());
            AppendInstance(mstnElement, ecInstance, schemaDisplayPath);
            // Released right after the append; the path exists only for the duration of that call.
            Module1.mdlDisplayPath_release(schemaDisplayPath);
        }

        unsafe static public uint AppendInstance(IElementRef* elementRef, IECInstance ecInstance)
        {
            return AppendInstance(elementRef, ecInstance, false);
        }

        unsafe static public uint AppendInstance(Bentley.Internal.MicroStation.Elements.Element mstnElement, IECInstance ecInstance)
        {
            IntPtr elementRef = mstnElement.ElementRef;
            return AppendInstance((IElementRef*) elementRef.ToPointer(), ecInstance);
        }

        unsafe private static uint AppendInstance(IElementRef* elementRef, IECInstance ecInstance, IElementRef* schemaElementRef, bool useHiddenAttributeId)
        {  
            // uint.MaxValue is passed for xAttributeIdToSet in place of a specific id.
            return AppendInstance(elementRef, ecInstance, schemaElementRef, uint.MaxValue, useHiddenAttributeId);
        }

        //[input] *ElRef
        //[input] *ecInstance
        //[input] *schemaElementRef
        //[input] xAttributeidToSet 
        unsafe static private uint AppendInstance(IElementRef* elementRef, IECInstance ecInstance, IElementRef* schemaElementRef, uint xAttributeIdToSet)
        {
            return AppendInstance(elementRef, ecInstance, schemaElementRef, xAttributeIdToSet, false);
        }
               
        unsafe static public uint AppendInstance(IElementRef* elementRef, IECInstance ecInstance, IElementRef* schemaElementRef)
        {
            // Same forwarding as above: uint.MaxValue instead of a specific id, and hidden
            // XAttribute ids not used.
            return AppendInstance(elementRef, ecInstance, schemaElementRef, uint.MaxValue, false);
        }

        unsafe static public void ReplaceInstanceByXAttributeId(Bentley.Internal.MicroStation.Elements.Element mstnElement, IECInstance ecInstance, uint xAttribId, bool appendIfNew, bool storeSchemaIfAppended)
        {
            IntPtr elementRef = mstnElement.ElementRef;
            ReplaceInstanceByXAttributeId((IElementRef*) elementRef.ToPointer(), ecInstance, xAttribId, appendIfNew, storeSchemaIfAppended,false);
        }

        unsafe static public void ReplaceInstanceByXAttributeId (IElementRef* elRef, IECInstance ecInstance, uint xAttribId, bool appendIfNew, bool storeSchemaIfAppended, bool useHiddenAttributeId)
        {
            ECXAttributes.ReplaceCallbackArg cbArg = new ECXAttributes.ReplaceCallbackArg(ecInstance);

            // ReplaceInstanceDelegate reports success by setting cbArg.m_replaced; the boolean
            // Traverse returns is not used here.
            Traverse(ReplaceInstanceDelegate, elRef, null, xAttribId, null, cbArg,useHiddenAttributeId);

            // if not replaced append it
            if (!cbArg.m_replaced && appendIfNew)
            {
                // With storeSchemaIfAppended the instance is appended against a stored schema
                // element found (and imported if needed) in the element's cache; otherwise it is
                // appended without naming a schema element.
                if (storeSchemaIfAppended)
                {
                    IElementRef* schemaElementRefToBeUsed = null;
                    IECClass newClass = ecInstance.ClassDefinition;
                    IECSchema newSchema = newClass.Schema;
                    string name = newSchema.Name;
                    int major = newSchema.VersionMajor;

                    IECSchema outSchema = null;
                    // Requests any stored schema with the same name and major version and a minor
                    // version of at least 0; when FindSchemaInternal fails, nothing is appended
                    // and no error is raised.
                    if (FindSchemaInternal(ref outSchema, ref schemaElementRefToBeUsed, Module1.elementRef_getCache(elRef), name, major, 0, SchemaMatchType.LatestWriteCompatible, true))
                    {
                        AppendInstance(elRef, ecInstance, schemaElementRefToBeUsed,useHiddenAttributeId);
                    }
                }
                else
                {
                    AppendInstance(elRef, ecInstance, useHiddenAttributeId);
                }
            }
        }

        unsafe static public void ReplaceInstanceByXAttributeId(IElementRef* elRef, IECInstance ecInstance, uint xAttribId, bool appendIfNew, bool storeSchemaIfAppended)
        {
            ReplaceInstanceByXAttributeId(elRef, ecInstance, xAttribId, appendIfNew, storeSchemaIfAppended,false);
        }

        unsafe static public void ReplaceInstance(Bentley.Internal.MicroStation.Elements.Element mstnElement, IECInstance ecInstance, bool appendIfNew, bool storeSchemaIfAppended)
        {
            // Passes uint.MaxValue rather than a specific XAttribute id, so the match is left to
            // ReplaceInstanceDelegate.
            ReplaceInstanceByXAttributeId(mstnElement, ecInstance, uint.MaxValue, appendIfNew, storeSchemaIfAppended);
        }

        /// <summary>
        /// Copies values from updatedInstance into ecInstance one property at a time, keyed by
        /// access string; properties that updatedInstance does not enumerate keep their current
        /// values in ecInstance.
        /// </summary>
        private static void MergeInstancesProperties(IECInstance ecInstance, IECInstance updatedInstance)
        {
            foreach(IECPropertyValue csp in updatedInstance) 
            {
                CalculatedECPropertySpecification spec = null;

                if (!csp.IsReadOnly)
                {
                    // We always want to replace a value that is not read-only.
                    ECInstanceHelper.AddPropertyValue(csp.AccessString, csp, ecInstance, updatedInstance);
                }
                else
                {
                    // Do not move these 2 lines into the "if".  We intentionally want to check IsReadOnly first which
                    // returns true in the case of an unattempted encapsulated calculated property.  We do not want
                    // to encapsulate the property based on a write to an unwriteable property.
                    spec = EncapsulatedECCustomAttribute<IECProperty, CalculatedECPropertySpecification>.Get(csp.Property);
                    // A read-only property is copied only when it is a calculated property
                    // configured to keep its last valid value on failure; every other read-only
                    // value is left as it is in ecInstance.
                    if ((null != spec) && spec.UseLastValidValueOnFailure) 
                    {
                        ECInstanceHelper.AddPropertyValue(csp.AccessString, csp, ecInstance, updatedInstance);
                    }
                }
            }
        }

        unsafe static public void UpdateInstanceByXAttributeId(IElementRef* elRef, IECInstance ecInstance, uint xAttribId, bool appendIfNew, bool storeSchemaIfAppended)
        {
            // Example: for a class with 5 properties, an instance carrying 5 values counts as
            // complete and replaces the stored one; with 3 values the stored instance is updated
            // in place through the traversal instead.
            int properyValueCount = GetPropertyValuesCount(ecInstance);
            int propertyCountFromClass = ECClassHelper.CountECProperties(ecInstance.ClassDefinition);

            if (properyValueCount == propertyCountFromClass)
            {
                // The instance is fully specified, so we just replace it.
                ReplaceInstanceByXAttributeId(elRef, ecInstance, xAttribId, appendIfNew, storeSchemaIfAppended);
                return;
            }

            // The instance is not fully specified, so we need to update it.
            ECXAttributes.UpdateCallbackArg cbArg = new ECXAttributes.UpdateCallbackArg(ecInstance);
            // On the partial-update path nothing is ever appended, so appendIfNew and
            // storeSchemaIfAppended only matter when the instance is fully specified.
            UpdateInstanceFilter filter = new UpdateInstanceFilter(ecInstance);
            Traverse(UpdateInstanceDelegate, elRef, null, xAttribId, filter, cbArg);
        }

        // call back for remove instance
        [return:MarshalAs(UnmanagedType.I1)]
        private unsafe static bool RemoveInstanceDelegate(IECInstance ecInstanceFromAttribute, IntPtr xAttrIteratorAsIntPtr, object userObj)
        {
            // userObj must be a RemoveCallbackArg; its m_index and m_removed fields carry state
            // between successive callbacks and back to RemoveInstance.
            RemoveCallbackArg cbArg = userObj as RemoveCallbackArg;

            IECClass classFromCallback = cbArg.m_class;
            IECSchema schemaFromCallback = classFromCallback.Schema;

            IECClass classOfInstanceFromAttribute = ecInstanceFromAttribute.ClassDefinition;
            IECSchema schemaOfInstanceFromAttribute = classOfInstanceFromAttribute.Schema;

            Bentley.Ustn.Element.XAttributeHandle* xAttributeHandle = (Bentley.Ustn.Element.XAttributeHandle*) Module1.GetXAttributeHandle((Bentley.Ustn.Element.ElemHandle.XAttributeIter*)xAttrIteratorAsIntPtr.ToPointer());

            // An iterator with no XAttribute handle is skipped rather than treated as an error.
            if (0 == (int)xAttributeHandle)
            {
                return false;
            }

            // Matches on schema name and class name only, so instances from any version of the
            // schema qualify.
            if (schemaOfInstanceFromAttribute.Name.Equals(schemaFromCallback.Name) &&
                classOfInstanceFromAttribute.Name.Equals(classFromCallback.Name))
            {
                // m_index counts down across matching instances, and the instance where it has
                // reached 0 is deleted. Example: index 2 skips the first two matches (2 to 1, 1 to
                // 0) and deletes the third, making it a zero-based position.
                int index = cbArg.m_index;
                if (index <= 0)
                {
                    // delete the xattribute
                    Module1.DeleteXAttribute(Module1.GetCurrentTransaction(), xAttributeHandle);
                    cbArg.m_removed = true;
                    return true;
                }
                else
                {
                    cbArg.m_index = index - 1;
                    return false;
                }
            }

            return false;
        }

        unsafe static public int RemoveInstance(IElementRef* elRef, IECClass ecClass, int index)
        {
            // Forwards uint.MaxValue in place of a specific XAttribute id.
            return RemoveInstance(elRef, ecClass, uint.MaxValue, index);
        }

        static public int RemoveInstance(Bentley.Internal.MicroStation.Elements.Element mstnElement, IECClass ecClass, int index)
        {
            return RemoveInstance(mstnElement, ecClass, uint.MaxValue, index);
        }

        /// <summary>
        /// Returns how many traversal passes deleted an instance; with index above 0 a single pass
        /// runs, so the result is 0 or 1.
        /// </summary>
        unsafe static public int RemoveInstance(IElementRef* elRef, IECClass ecClass, uint xAttributeId, int index, bool useHiddenAttributeId)
        {
            int returnValue = 0;
            bool wasDeleted;

            do
            {
                // A new argument object and filter are created for each pass, so m_index and
                // m_removed start fresh every time.
                RemoveCallbackArg cbArg = new RemoveCallbackArg(ecClass, index);
                using (InstanceRemoveFilter filter = new InstanceRemoveFilter(cbArg))
                {
                    Traverse(RemoveInstanceDelegate, elRef, null, xAttributeId, filter, cbArg, useHiddenAttributeId);
                }
                wasDeleted = cbArg.m_removed;
                if (wasDeleted)
                {
                    returnValue++;
                }
            } while (index <= 0 && wasDeleted);

            return returnValue;
        }

        unsafe static public int RemoveInstance(Bentley.Internal.MicroStation.Elements.Element mstnElement, IECClass ecClass, uint xAttributeId, bool useHiddenAttributeId)
        {
            IntPtr elementRef = mstnElement.ElementRef;
            // -1 selects the remove-all mode of the loop in the five-argument RemoveInstance.
            return RemoveInstance((IElementRef*) elementRef.ToPointer(), ecClass, xAttributeId, -1, useHiddenAttributeId);
        }
        unsafe static private int RemoveInstance(Bentley.Internal.MicroStation.Elements.Element mstnElement, IECClass ecClass, uint xAttributeId, int index)
        {
            IntPtr elementRef = mstnElement.ElementRef;
            return RemoveInstance((IElementRef*) elementRef.ToPointer(), ecClass, xAttributeId, index, false);
        }
        unsafe static private int RemoveInstance(IElementRef* elRef, IECClass ecClass, uint xAttributeId, int index)
        {           
            return RemoveInstance(elRef, ecClass, xAttributeId, index, false); 
        }

        unsafe static public int RemoveInstanceByXAttributeId(IElementRef* elRef, IECClass ecClass, uint xAttributeId)
        {
            // -1 means every instance of ecClass under xAttributeId is removed, not a single
            // positional one.
            return RemoveInstance(elRef, ecClass, xAttributeId, -1);
        }

        /// <summary>
        /// Removes instances which match the ECClass and the xAttributeId
        /// </summary>
        static public int RemoveInstanceByXAttributeId(Bentley.Internal.MicroStation.Elements.Element mstnElement, IECClass ecClass, uint xAttributeId)
        {           
            // Reaches the loop through the element overload with index -1 and hidden XAttribute
            // ids not processed.
            return RemoveInstance(mstnElement, ecClass, xAttributeId, false);
        }

        [return:MarshalAs(UnmanagedType.I1)]
        unsafe static bool InternalTraverse(TraverseDelegate Delegate, Bentley.Ustn.Element.ElemHandle* elemHandle, Bentley.Internal.MicroStation.ModelReference model, uint xAttributeId, IECDeserializationFilter filter, object userObj)
        {
            // Fixed defaults: false for the flag after filter, null for the argument after
            // userObj, and hidden XAttribute ids not processed.
            return InternalTraverse(Delegate, elemHandle, model, xAttributeId, filter, false, userObj, null, false);
        }

        /// <summary>
        /// Traverses all the XAttributes to find the ECInstances.
        /// 
        /// Default implementation does not process the hidden attributes.
        /// Based on the usage use the right traverse method.
        /// 
        /// </summary>
        [return:MarshalAs(UnmanagedType.I1)]
        unsafe static public bool Traverse(TraverseDelegate Delegate, Bentley.Ustn.Element.ElemHandle * elemHandle, uint xAttributeId, IECDeserializationFilter filter, object userObj,bool processHiddenAttributeIds)
        {
            Bentley.Internal.MicroStation.ModelReference modelRef;
            // The model reference comes from the element handle itself; a handle with no model
            // reference passes null on to the traversal.
            if (0 != (int) elemHandle->GetModelRef())
            {
                modelRef = new Bentley.Internal.MicroStation.ModelReference(new IntPtr(elemHandle->GetModelRef()));
            }
            else
            {
                modelRef = null;
            }

            return InternalTraverse(Delegate, elemHandle, modelRef, xAttributeId, filter, false, userObj, null, processHiddenAttributeIds);
        }

        [return:MarshalAs(UnmanagedType.I1)]
        unsafe static public bool Traverse(TraverseDelegate Delegate, IElementRef * elemRef, Bentley.Internal.MicroStation.ModelReference model, uint xAttributeId, IECDeserializationFilter filter, object userObj, bool processHiddenAttributeIds)
        {
            // Forwards with false for the flag after filter and null for the argument after
            // userObj; only processHiddenAttributeIds is left to the caller.
            return Traverse(Delegate, elemRef, model, xAttributeId, filter, false, userObj, null, processHiddenAttributeIds);
        }

        /// <summary>
        /// Traverses all the XAttributes to find the ECInstances. (Declared for backward compatibility)
        /// Default implementation does not process the hidden attributes.
        /// Based on the usage use the right traverse method.
        /// 
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        unsafe static public bool Traverse(TraverseDelegate Delegate, Bentley.Ustn.Element.ElemHandle* elemHandle, uint xAttributeId, IECDeserializationFilter filter, object userObj)
        {
            Bentley.Internal.MicroStation.ModelReference modelRef;
            if (0 != (int)elemHandle->GetModelRef())
            {
                modelRef = new Bentley.Internal.MicroStation.ModelReference(new IntPtr(elemHandle->GetModelRef()));
            }
            else
            {
                modelRef = null;
            }

            // Behaves like the overload above with processHiddenAttributeIds false, reached
            // through the six-argument InternalTraverse.
            return InternalTraverse(Delegate, elemHandle, modelRef, xAttributeId, filter, userObj);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        unsafe static public bool Traverse(TraverseDelegate Delegate, IElementRef * elemRef, Bentley.Internal.MicroStation.ModelReference model, uint xAttributeId, IECDeserializationFilter filter, object userObj)
        {
            return Traverse(Delegate, elemRef, model, xAttributeId, filter, false, userObj, null, false);
        }

        [return:MarshalAs(UnmanagedType.I1)]
        unsafe static public bool TraverseModelHeaderElement(TraverseModelHeaderElementDelegate Delegate, TraverseModelHeaderElementDelegateUnresolved UnresolvedDelegate, Bentley.Internal.MicroStation.ModelReference modelRef, object userObj)
        {
            Bentley.Ustn.DgnModelRef * dgnModelRef = (Bentley.Ustn.DgnModelRef*) modelRef.DgnModelRefPtr;
            // The model reference is reduced to its DgnCache, so the traversal works on that
            // cache's model header element.
            return TraverseModelHeaderElementInCache(Delegate, UnresolvedDelegate, Module1.mdlModelRef_getCache(dgnModelRef), userObj);
        }

        /// <summary>
        /// Does nothing while the shared map is null; otherwise a null cache pointer or a null
        /// schema is rejected before any lookup.
        /// </summary>
        unsafe internal static void AddToSharedSchemaCache(DgnCache * dgnCache, IECSchema schema)
        {
            SupplementalSchemaMetaData existingSchemaSupplementalMetaData = null;

            if (null != ECXAttributesInstance.m_nameToSchemaMap)
            {
                if (0 == (int) dgnCache)
                {
                    throw ThrowingPolicy.Apply(new System.ArgumentNullException("dgnCache"));
                }
                if (null == schema)
                {
                    throw ThrowingPolicy.Apply(new System.ArgumentNullException("schema"));
                }

                // A schema already present under the computed key is kept, and the new copy is
                // dropped with only a warning.
                IECSchema existingSchema = FindSchemaInSharedSchemaCache(dgnCache, schema.FullName);
                if (null != existingSchema)
                {
                    s_log.warning("Attempted to add ECSchema \"" + schema.FullName + "\" to the Shared ECSchema Cache, but " +
                                    "an ECSchema by that name already exists in the cache. The new copy was not added to cache.");
                    return;
                }

                s_log.debug("Adding " + schema.ToString() + " to shared schema cache.");

                // The key combines the full name with the supplemental schema names recorded for
                // this file, so the same schema supplemented differently in two files gets two
                // entries.
                string key = GetSchemaCacheKey(dgnCache, schema.FullName);
                ECXAttributesInstance.m_nameToSchemaMap[key] = schema;

                ECXAttributesInstance.m_sharedSupplementedSchemasManager.ProcessSchema(schema);

                existingSchemaSupplementalMetaData = null;
                // When the added schema supplements another, the cached primary schema is re-filed
                // under a key rebuilt from this file's current supplemental list, keeping its key
                // in step with the newly added supplement.
                if (SupplementalSchemaMetaData.TryGetFromSchema(schema, out existingSchemaSupplementalMetaData))
                {
                    string investigatingSchemaName = ECObjects.FormatFullSchemaName(existingSchemaSupplementalMetaData.PrimarySchemaName, existingSchemaSupplementalMetaData.PrimarySchemaMajorVersion, existingSchemaSupplementalMetaData.PrimarySchemaMinorVersion);
                    IECSchema backupSchema = null;
                    string cachedSchemaToBeRenamed = null;

                    // Scans every entry comparing the cached schema's full name with the
                    // primary's; if several match, the last one enumerated is the one re-keyed.
                    foreach (string existingNameOfSchemaInCacheAsOption in ECXAttributesInstance.m_nameToSchemaMap.Keys)
                    {
                        IECSchema existingSchemaInCache = (IECSchema)ECXAttributesInstance.m_nameToSchemaMap[existingNameOfSchemaInCacheAsOption];

                        if (existingSchemaInCache.FullName.Equals(investigatingSchemaName))
                        {
                            backupSchema = existingSchemaInCache;
                            cachedSchemaToBeRenamed = existingNameOfSchemaInCacheAsOption;
                        }
                    }

                    if (null != backupSchema && !string.IsNullOrEmpty(cachedSchemaToBeRenamed))
                    {
                        // Removal and re-insertion happen only after the enumeration has finished,
                        // because changing a Hashtable during enumeration would fail.
                        ECXAttributesInstance.m_nameToSchemaMap.Remove(cachedSchemaToBeRenamed);
                        string modifiedKey = GetSchemaCacheKey(dgnCache, investigatingSchemaName);
                        ECXAttributesInstance.m_nameToSchemaMap[modifiedKey] = backupSchema;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing while the shared map is null; an unknown schema only logs a warning.
        /// </summary>
        unsafe internal static void RemoveFromSharedSchemaCache(DgnCache * dgnCache, string schemaFullName)
        {
            if (null != ECXAttributesInstance.m_nameToSchemaMap)
            {
                if (0 == (int)dgnCache)
                {
                    throw ThrowingPolicy.Apply(new System.ArgumentNullException("dgnCache"));
                }
                if (string.IsNullOrEmpty(schemaFullName))
                {
                    throw ThrowingPolicy.Apply(new System.ArgumentNullException("schemaFullName"));
                }

                IECSchema existingSchema = FindSchemaInSharedSchemaCache(dgnCache, schemaFullName);
                if (null == existingSchema)
                {
                    s_log.warning("Attempted to remove ECSchema \"" + schemaFullName + "\" from the Shared ECSchema Cache, but " +
                                                        "there is no such a schema available in the cache.");
                }
                else
                {
                    s_log.debug("Removing " + existingSchema.ToString() + " from shared schema cache.");

                    // The removal key is built from the cached schema's own supplemental names,
                    // not from the per-file list used for the lookup just before.
                    string key = GetSchemaCacheKey(existingSchema);

                    ECXAttributesInstance.m_nameToSchemaMap.Remove(key);

                    ECXAttributesInstance.m_sharedSupplementedSchemasManager.Remove(schemaFullName);
                }
            }
        }

        /// <summary>
        /// Element id 0 is rejected before the cache is consulted; a null result means no schema is
        /// cached for that element in this file.
        /// </summary>
        unsafe internal static IECSchema FindSchemaInPerFileCache(DgnFile * dgnFile, ulong elementId)
        {
            if (0 == (int)dgnFile)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("dgnFile"));
            }
            if (0 == elementId)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentException("elementId cannot be 0"));
            }

            return s_ecXAttributesInstance.m_schemaCache.FindSchemaInPerFileCacheByElementId(dgnFile, elementId);
        }

        /// <summary>
        /// Same argument checks as FindSchemaInPerFileCache, but only the full schema name is
        /// returned, not the schema object.
        /// </summary>
        unsafe internal static string FindSchemaFullNameInPerFileCache(DgnFile * dgnFile, ulong elementId)
        {
            if (0 == (int)dgnFile)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("dgnFile"));
            }
            if (0 == elementId)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentException("elementId cannot be 0"));
            }

            return s_ecXAttributesInstance.m_schemaCache.FindSchemaFullNameInPerFileCacheByElementId(dgnFile, elementId);
        }

        /// <summary>
        /// Empties the per-file cache, the shared map, the supplemented-schema manager and the
        /// discovery flags, so the next stored-schema load runs discovery again from an empty
        /// state.
        /// </summary>
        internal void ClearCaches()
        {
            s_log.debug("Clearing all ECXAttributes ECSchema caches (shared and per-file).");

            m_schemaCache.ClearAll();

            Hashtable schemaMap = m_nameToSchemaMap;
            if (null != schemaMap)
            {
                schemaMap.Clear();
            }

            SupplementedSchemasManager supplementedSchemasManager = m_sharedSupplementedSchemasManager;
            if (null != supplementedSchemasManager)
            {
                supplementedSchemasManager.Clear();
            }

            s_storedSchemaDiscoveryWasDoneInCaches.Clear();
        }

        /// <summary>
        /// The property creates the singleton if needed, so this always reaches ClearCaches.
        /// </summary>
        public static void ClearECSchemaCaches()
        {
            if (null != ECXAttributesInstance)
            {
                ECXAttributesInstance.ClearCaches();
            }
        }

        // Is either the model permissions or element permissions for the model of the provided element set for read only.
        [return: MarshalAs(UnmanagedType.I1)]
        unsafe static public bool ElementIsReadOnly(Bentley.Ustn.DgnModelRef * modelRef, IElementRef* elRef)
        {
            // A null modelRef stands for the active model before either check runs.
            if (0 == (int)modelRef)
            {
                modelRef = Module1.mdlModelRef_getActive();
            }

            // the element is read-only if either the element is read-only or the model is
            // Module1.MdlElementRefIsEffectivelyLocked determines whether the element is read-only (because of the model or because of the element)
            if (ElementRefModifier.LOCKED == Module1.mdlElementRef_isEffectivelyLocked(modelRef, elRef, 1))
            {
                return true;
            }

            // If it is not get the models read-only status
            return (1 == Module1.mdlModelRef_isReadOnly(modelRef));
        }

        /// <summary>
        /// Builds a schema-info instance describing an external schema XAttribute, or returns null
        /// when the schema cannot be located.
        /// </summary>
        unsafe static Bentley.ECObjects.Instance.IECInstance CreateECSchemaInfoInstanceForExternalSchemaECXAttribute(Bentley.Ustn.Element.ElemHandle.XAttributeIter * iterator, object userObj, IExtendedParameters extendedParameters)
        {
            IDictionary<string, string> missing = null;

            ECXASchemaExternalAccessor accessor = new ECXASchemaExternalAccessor(iterator);
            string schemaName = accessor.GetSchemaName();
            int major = accessor.SchemaMajorVersion;
            int minor = accessor.SchemaMinorVersion;

            // The name and version come from the XAttribute, and any located schema with the same
            // major version and an equal or higher minor version is accepted.
            IECSchema outSchema = ECObjects.LocateSchema(schemaName, major, minor, SchemaMatchType.LatestWriteCompatible, null, userObj);
            if (null == outSchema)
            {
                // Missing schemas are recorded only when TryGetValueAs finds the
                // MISSING_EXTERNAL_SCHEMAS entry in extendedParameters. A found but null value is
                // replaced by a new dictionary stored back under that key, and each full name is
                // used as both key and value, so repeats collapse to one entry.
                if (null != extendedParameters && extendedParameters.TryGetValueAs<IDictionary<string, string>>(MISSING_EXTERNAL_SCHEMAS, out missing))
                {
                    if (null == missing)
                    {
                        missing = new Dictionary<string, string>();
                        extendedParameters[MISSING_EXTERNAL_SCHEMAS] = missing;
                    }
                    string fullSchemaName = ECObjects.FormatFullSchemaName(schemaName, major, minor);
                    missing[fullSchemaName] = fullSchemaName;
                }

                return null;
            }

            return StandardClassesHelper.CreateECSchemaInfoInstance(schemaName, major, minor);
        }

        [Obsolete("Deprecated: Use ConvertExternalToStoredSchemaECXAttribute method instead.", false)]
        unsafe public static uint CovertExternalToStoredSchemaECXAttribute(IElementRef* elementRef, Bentley.Ustn.DgnModelRef * dgnModelRefP, uint xAttributeId, out IECInstance ecInstance)
        {
            // Forwards unchanged; the Obsolete attribute with false gives callers a compiler
            // warning, not an error.
            return ConvertExternalToStoredSchemaECXAttribute(elementRef, dgnModelRefP, xAttributeId, out ecInstance);
        }

        private static void WriteInReport(string message)
        {
            // Opens the report in append mode in the user's temp folder, so successive runs
            // accumulate in the same log.
            StreamWriter oSW = new StreamWriter(System.IO.Path.GetTempPath() + "MarkExternalReport.log", true);
            try
            {
                // A blank or whitespace-only message writes an empty line, which WriteReportFooter
                // uses as a separator.
                if (message.Trim() != "")
                {
                    oSW.WriteLine(message);
                }
                else
                {
                    oSW.WriteLine();
                }
            }
            catch (Exception ex)
            {
                // A write failure is shown in the message center instead of propagating, and the
                // finally block still flushes and closes the writer.
                Module1.MessageCenterShow(MessageCenterMessageType.Error, ex.Message, ex.StackTrace);
            }
            finally
            {
                oSW.Flush();
                oSW.Close();
            }
        }

        unsafe private static void WriteReportHeader(string message, bool reportOnly)
        {
            WriteInReport("*-------------------------------------------------------------------------------------**");
            // The file name is taken from the active model's cache, so the header names whichever
            // DGN file is active when the report starts.
            WriteInReport("Dgn File: " + GetFileName(Module1.dgnCache_getDgnFile(Module1.mdlModelRef_getCache(Module1.mdlModelRef_getActive()))));
            // Timestamps use day, abbreviated month name and four-digit year followed by 24-hour
            // time.
            WriteInReport("Run At: " + string.Format("{0:dd/MMM/yyyy HH:mm:ss}", DateTime.Now));
            WriteInReport("External Schema: " + message);
            WriteInReport("Is report only: " + ((reportOnly) ? "Yes" : "No"));
            WriteInReport("+---------------+---------------+---------------+---------------+---------------+------*");
        }

        unsafe private static void WriteReportFooter()
        {
            WriteInReport("");
            WriteInReport("Completed At: " + string.Format("{0:dd/MMM/yyyy HH:mm:ss}", DateTime.Now));
        }

        private static void WriteException(Exception ex)
        {
            WriteInReport("Error: " + ex.Message);
            WriteInReport("Stacktrace: " + ex.StackTrace);
        }

        /// <summary>
        /// Wraps the cache handle and schema name in a DGN-file locate context, so
        /// ECObjects.LocateSchema can search this file (and the shared cache when
        /// useSharedSchemaCache is true) along with its other locaters.
        /// </summary>
        unsafe public static IECSchema LocateSchema(IntPtr dgnCacheP_as_IntPtr, bool useSharedSchemaCache, string schemaName, int majorVersion, int minorVersion, SchemaMatchType matchType)
        {
            DgnCache * dgnCacheP = (DgnCache*) dgnCacheP_as_IntPtr.ToPointer();
            ECXADgnFileLocateContext dgnFileLocateContext = new ECXADgnFileLocateContext(dgnCacheP, schemaName, useSharedSchemaCache);
            return ECObjects.LocateSchema(schemaName, majorVersion, minorVersion, matchType, null, dgnFileLocateContext);
        }

        /// <summary>
        /// All three arguments are required; the schema is recorded against its schema element in
        /// the given file.
        /// </summary>
        internal unsafe static void AddSchemaToPerFileCache(DgnFile* dgnFile, IElementRef* schemaElementRef, IECSchema schema)
        {
            if (0 == (int)schemaElementRef)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("schemaElementRef"));
            }
            if (0 == (int)dgnFile)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("dgnFile"));
            }
            if (null == schema)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("schema"));
            }

            s_log.debug("Adding " + schema.ToString() + " to per-file schema cache for \"" + GetFileName(dgnFile) + "\".");

            IntPtr dgnFileAsIntPtr = new IntPtr((void*)dgnFile);
            s_ecXAttributesInstance.m_schemaCache.AddSchemaToPerFileCache(dgnFileAsIntPtr, schemaElementRef, schema);
        }

        /// <summary>
        /// Asks the per-file cache for the copy of schema supplemented as this file specifies; both
        /// arguments are required.
        /// </summary>
        unsafe internal static IECSchema GetSupplementedSchemaFromPerFileCache(DgnFile* dgnFile, IECSchema schema)
        {
            if (0 == (int)dgnFile)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("dgnFile"));
            }
            if (null == schema)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("schema"));
            }
            return s_ecXAttributesInstance.m_schemaCache.GetSupplementedSchemaFromPerFileCache(dgnFile, schema);
        }

        /// <summary>
        /// The name must always match exactly. Then LatestWriteCompatible needs the same major
        /// version and an equal or higher minor, Latest accepts any version, and Exact needs both
        /// numbers equal. Example: seeking 2.1, candidate 2.3 matches LatestWriteCompatible and
        /// Latest but not Exact, and candidate 3.0 matches only Latest.
        /// </summary>
        internal static bool SchemasMatch(SchemaMatchType matchType, string soughtName, int soughtMajor, int soughtMinor, string candidateName, int candidateMajor, int candidateMinor)
        {
            if (!candidateName.Equals(soughtName))
            {
                return false;
            }

            if ((matchType == SchemaMatchType.LatestWriteCompatible) &&
                (candidateMajor == soughtMajor) &&
                (candidateMinor >= soughtMinor))
            {
                return true;
            }

            if (matchType == SchemaMatchType.Latest)
            {
                return true;
            }

            if ((matchType == SchemaMatchType.Exact) &&
                (candidateMajor == soughtMajor) &&
                (candidateMinor == soughtMinor))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null when no stored schema element of exactly this name and version is recorded;
        /// otherwise the schema comes through the usual cache-then-load path.
        /// </summary>
        unsafe public static IECSchema FindStoredSchema(IntPtr dgnCacheP_as_IntPtr, string schemaName, int majorVersion, int minorVersion)
        {
            DgnCache * dgnCacheP = (DgnCache*) dgnCacheP_as_IntPtr.ToPointer();

            string schemaFullName = ECObjects.FormatFullSchemaName(schemaName, majorVersion, minorVersion);

            IElementRef* outSchemaElementRef = null;
            DetermineSchemaPersistence(out outSchemaElementRef, dgnCacheP, schemaFullName, schemaName, majorVersion, minorVersion, SchemaMatchType.Exact);

            if (0 == (int)outSchemaElementRef)
            {
                return null;
            }

            return FindOrLoadStoredSchema(dgnCacheP, outSchemaElementRef);
        }

        unsafe static public IElementRef* FindStoredSchemaElementRef(IntPtr dgnCacheP_as_IntPtr, IECSchema schema)
        {
            return FindStoredSchemaElementRef((DgnCache*) dgnCacheP_as_IntPtr.ToPointer(), schema);
        }

        /// <summary>
        /// Exact matching only; the returned reference is null when no stored schema has this name
        /// and version.
        /// </summary>
        unsafe static public IElementRef* FindStoredSchemaElementRef(IntPtr dgnCacheP_as_IntPtr, string schemaName, int majorVersion, int minorVersion)
        {           
            DgnCache * dgnCacheP = (DgnCache*) dgnCacheP_as_IntPtr.ToPointer();

            string schemaFullName = ECObjects.FormatFullSchemaName(schemaName, majorVersion, minorVersion);

            IElementRef* outSchemaElementRef;
            DetermineSchemaPersistence(out outSchemaElementRef, dgnCacheP, schemaFullName, schemaName, majorVersion, minorVersion, SchemaMatchType.Exact);
            return outSchemaElementRef;
        }

        /// <summary>
        /// Uses the schema's own name and version with an exact match, so another minor version
        /// stored in the file is not returned.
        /// </summary>
        unsafe internal static IElementRef* FindStoredSchemaElementRef(DgnCache* dgnCache, IECSchema schema)
        {
            IElementRef* outSchemaElementRef;
            DetermineSchemaPersistence(out outSchemaElementRef, dgnCache, schema.FullName, schema.Name, schema.VersionMajor, schema.VersionMinor, SchemaMatchType.Exact);
            return outSchemaElementRef;
        }

        unsafe internal static SchemaPersistence DetermineSchemaPersistence(out IElementRef * outSchemaElementRef, DgnCache * dgnCache, string schemaFullName, string schemaName, int major, int minor, SchemaMatchType schemaMatchType)
        {
            // The callers above use only the out element reference, not the returned
            // SchemaPersistence value.
            return s_ecXAttributesInstance.m_schemaCache.DetermineSchemaPersistence(out outSchemaElementRef, dgnCache, schemaFullName, schemaName, major, minor, schemaMatchType);
        }

        /// <summary>
        /// Records in the per-file cache which schema element holds schemaFullName for this cache.
        /// </summary>
        unsafe internal static void SetSchemaPersistence(DgnCache * dgnCache, string schemaFullName, IElementRef* schemaElementRef)
        {
            s_ecXAttributesInstance.m_schemaCache.SetSchemaPersistence(dgnCache, schemaFullName, schemaElementRef);
        }

        /// <summary>
        /// Drops the recorded element for schemaFullName, so the next DetermineSchemaPersistence
        /// call for it has to look it up again.
        /// </summary>
        unsafe internal static void ClearSchemaPersistenceCache(DgnCache * dgnCache, string schemaFullName)
        {
            s_ecXAttributesInstance.m_schemaCache.ClearSchemaPersistenceCache(dgnCache, schemaFullName);
        }

        /// <summary>
        /// Returns null while the shared map is null; otherwise both arguments are required.
        /// </summary>
        unsafe internal static IECSchema FindSchemaInSharedSchemaCache(DgnCache * dgnCacheP, string schemaFullname)
        {
            if (null == ECXAttributesInstance.m_nameToSchemaMap)
            {
                return null;
            }

            if (0 == (int)dgnCacheP)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("dgnCache"));
            }
            if (null == schemaFullname)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("schemaFullName"));
            }

            // The key includes the supplemental names this file records for the schema, so a
            // lookup only finds an entry supplemented the same way.
            string key = GetSchemaCacheKey(dgnCacheP, schemaFullname);

            IECSchema candidateSchema = ECXAttributesInstance.m_nameToSchemaMap[key] as IECSchema;

            if (null != candidateSchema && null != ECXAttributesInstance.m_sharedSupplementedSchemasManager)
            {
                // The supplemented copy from the manager is checked by rebuilding its key from its
                // own supplemental names and comparing that with the key computed from this file's
                // list.
                IECSchema returnCopy = ECXAttributesInstance.m_sharedSupplementedSchemasManager.GetSupplementedSchema(candidateSchema, dgnCacheP);
                string key1 = GetSchemaCacheKey(returnCopy);
                string key2 = GetSchemaCacheKey(dgnCacheP, candidateSchema.FullName);
                // When the keys differ, the manager's copy is supplemented differently from what
                // this file records, so the file's own supplemented copy is returned instead and
                // also registered with the manager.
                if (key1 != key2)
                {
                    IECSchema localCopy = GetSupplementedSchemaFromPerFileCache(Module1.dgnCache_getDgnFile(dgnCacheP), candidateSchema);
                    ECXAttributesInstance.m_sharedSupplementedSchemasManager.ProcessSchema(localCopy);

                    return localCopy;
                }
                else
                {
                    return returnCopy;
                }
            }
            else
            {
                // Reached when nothing is cached under the key or no supplemented-schema manager
                // exists; the value is then null or the plain cached schema.
                return candidateSchema;
            }
        }

        /// <summary>
        /// Lookup order: discovery for the cache, the per-file cache by element id, the shared
        /// cache by full name (copying a hit into the per-file cache), and finally a load from the
        /// element. Null pointers are rejected at the start.
        /// </summary>
        unsafe internal static IECSchema FindOrLoadStoredSchema(DgnCache* dgnCache, IElementRef* schemaElementRef, bool getSchemaFullNameFromSchemaXmlFragment)
        {           
            string name = null;
            if (0 == (int)dgnCache)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("dgnCache"));
            }
            if (0 == (int)schemaElementRef)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("schemaElementRef"));
            }

            DgnFile* dgnFile = Module1.dgnCache_getDgnFile(dgnCache);

            // Discovery runs first so the per-file lookup that follows sees the schemas stored in
            // this cache and its references.
            EnsureThatSchemaDiscoveryHasBeenCalled(dgnCache);
            ulong elementId = Module1.elementRef_getElemID(schemaElementRef);
  
            IECSchema existingSchema = FindSchemaInPerFileCache(dgnFile, elementId);
            
            if (null != existingSchema)
            {
                return existingSchema;
            }           

            int major;
            int minor;
            // The flag picks which reader supplies the name and version, the schema XML fragment
            // or the other reader; either failure raises EnvironmentalException.
            if (getSchemaFullNameFromSchemaXmlFragment)
            {
                if (!ExtractSchemaNameAndVersionFromECSchemaXmlFragment(schemaElementRef, out name, out major, out minor))
                {
                    throw ThrowingPolicy.Apply(new EnvironmentalException("Unable to get schema name and version from the expected schema elementRef."));
                }
            }
            else
            {
                if (!TryGetSchemaNameAndVersion(schemaElementRef, out name, out major, out minor))
                {
                    throw ThrowingPolicy.Apply(new EnvironmentalException("Unable to get schema name and version from the expected schema elementRef."));
                }
            }

            string fullSchemaName = ECObjects.FormatFullSchemaName(name, major, minor);

            IECSchema existingSchemaInSharedSchemaCache = FindSchemaInSharedSchemaCache(dgnCache, fullSchemaName);
            if (null != existingSchemaInSharedSchemaCache)
            {
                s_log.debug("Found " + existingSchemaInSharedSchemaCache.ToString() +
                                " in the shared schema cache. Adding it to the per-file cache for \"" + GetFileName(dgnFile) + "\".");

                // Caching the shared hit per file means the next request for the same element is
                // answered by the element-id lookup above.
                AddSchemaToPerFileCache(dgnFile, schemaElementRef, existingSchemaInSharedSchemaCache);
                return existingSchemaInSharedSchemaCache;
            }

            // The locate context is built with the shared cache enabled, so schemas referenced
            // while loading can also come from the shared cache.
            ECXADgnFileLocateContext dgnFileLocateContext = new ECXADgnFileLocateContext(dgnCache, name, true);

            return LoadSchema(schemaElementRef, dgnFileLocateContext);
        }

        unsafe public static IECSchema FindOrLoadStoredSchema(IntPtr dgnCacheP_as_IntPtr, IElementRef* schemaElementRef)
        {
            return FindOrLoadStoredSchema((DgnCache*) dgnCacheP_as_IntPtr.ToPointer(), schemaElementRef);
        }

        unsafe public static IECSchema FindOrLoadStoredSchema(DgnCache* dgnCache, IElementRef* schemaElementRef)
        {
            return FindOrLoadStoredSchema(dgnCache, schemaElementRef,false);
        }

        unsafe static public void ImportSchema(Bentley.Internal.MicroStation.ModelReference model, IECSchema schema, bool replace)
        {
            Bentley.Ustn.DgnModelRef * dgnModelRef = (Bentley.Ustn.DgnModelRef*) model.DgnModelRefPtr;
            // Converts the model reference to its cache and defers to the IntPtr overload.
            DgnCache * dnCache = Module1.mdlModelRef_getCache(dgnModelRef);

            IntPtr dgnCacheP_as_IntPtr = new IntPtr(dnCache);
            ImportSchema(dgnCacheP_as_IntPtr, schema, replace);
        }

        unsafe static public void ImportSchema(IntPtr dgnCacheP_as_IntPtr, IECSchema schema, bool replace)
        {
            if (null == schema)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("ECXAttributes::ImportSchema (schema)"));
            }

            // A standard schema is accepted only when StandardSchemas does not forbid importing
            // it; a forbidden one raises ProgrammerException, an allowed one just gets a debug log
            // entry.
            if (StandardSchemas.IsStandardSchema(schema.Name))
            {
                if (StandardSchemas.SchemaShouldNotBeImported(schema.FullName))
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("Attempted to import the standard ECSchema \"" + schema.FullName + " in "+
                                                                         "the DGN File. Standard ECSchemas should be located via ECObjects.LocateSchema with some exceptions, " +
                                                                         "which do not apply for provided one."));
                }

                s_log.debug("Importing the standard ECSchema \"" + schema.FullName + " into the DGN File.");
            }

            DgnCache* dgnCache = (DgnCache*) dgnCacheP_as_IntPtr.ToPointer();
            IECSchema existingSchema = null;
            IElementRef* schemaElementRef = null;

            // Latest match with no importing: any stored version of a schema with the same name
            // counts as already present.
            FindSchemaInternal(ref existingSchema, ref schemaElementRef, dgnCache, schema.Name, 1, 0, SchemaMatchType.Latest, false);
            
            if ( 0 != (int) schemaElementRef)
            {
                // replace overwrites the existing stored schema element; without it the call
                // throws SchemaAlreadyPresent and nothing is saved.
                if (replace)
                {
                    SaveSchema(dgnCache, schema, schemaElementRef);
                    return;
                }
                else
                {
                    throw ThrowingPolicy.Apply(new ECXAttributesException.SchemaAlreadyPresent(String.Format(GetLocalizedString("SchemaAlreadyPresent"), schema.Name)));
                }
            }

            // No stored schema of that name exists, so null tells SaveSchema to create a new
            // schema element.
            SaveSchema(dgnCache, schema, null);
        }

        // Delete a stored schema from the DGN file; throws if the schema is not found.
        public unsafe static void DeleteSchema(IntPtr dgnCacheP_as_IntPtr,string schemaName,int majorVersion, int minorVersion)
        {
            DgnCache* dgnCache = (DgnCache*) dgnCacheP_as_IntPtr.ToPointer();

            string schemaFullName = ECObjects.FormatFullSchemaName(schemaName,majorVersion,minorVersion);

            IElementRef* schemaElementRef = null;
            // An exact match is required, so another minor version of the same schema is not
            // deleted and SchemaNotFound is raised instead.
            DetermineSchemaPersistence(out schemaElementRef, dgnCache, schemaFullName, schemaName, majorVersion, minorVersion, SchemaMatchType.Exact);
            if (0 == (int)schemaElementRef)
            {
                throw ThrowingPolicy.Apply(new Bentley.ECObjects.ECObjectsException.SchemaNotFound (schemaFullName));
            }

            // Deletes the schema element directly; no schema cache entry is cleared here.
            Module1.elementRef_deleteElement(schemaElementRef,0);
        }

        [return:MarshalAs(UnmanagedType.I1)]
        internal unsafe static bool TraverseStoredSchemas(DgnCache* dgnCache, TraverseStoredECSchemasDelegate traversalDelegate, object context)
        {
            if (0 == (int) dgnCache)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("dgnCache"));
            }
            if (traversalDelegate == null)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("traversalDelegate"));
            }

            string schemaName = null;

            int minorRead;
            int majorRead;

            DgnCacheIterator* it = Module1.dgnCacheIterator_create();

            DgnFile * dgnFile = Module1.dgnCache_getDgnFile(dgnCache);
            // Iteration always uses the file's non-model cache, even when dgnCache is a model
            // cache, because stored schemas sit there.
            Module1.dgnCacheIterator_setDgnCache(it, Module1.dgnFileObj_getNonModelCache(dgnFile), DgnCacheSections.SchemaElements);

            IElementRef * elRef = Module1.dgnCacheIterator_firstElementRef(it);
            // An empty schema section hits end-of-file at once, so the delegate is never called
            // and false is returned.
            if (0 == Module1.dgnCacheIterator_hitEOF(it) )
            {
                do
                {
                    // Only elements of type 39 that are not deleted are examined; others are
                    // stepped over.
                    if (39 == Module1.elementRef_getElemType(elRef) && 0 == Module1.elementRef_isElementDeleted(elRef))
                    {                        
                        schemaName = null;
                        // The values are reset before each read, so a failed read cannot carry
                        // over the previous element's name or version.
                        majorRead = -1;
                        minorRead = -1;

                        if (TryGetSchemaNameAndVersion(elRef, out schemaName, out majorRead, out minorRead))
                        {
                            // A true return from the delegate ends the traversal immediately with
                            // true.
                            bool shouldBreak = traversalDelegate(dgnCache, schemaName, majorRead, minorRead, elRef, context);
                            if (shouldBreak)
                            {
                                return true;
                            }
                        }
                    }
                    elRef = Module1.dgnCacheIterator_nextElementRef(it);
                } while (0 == Module1.dgnCacheIterator_hitEOF(it));
            }

            return false;
        }

        /// <summary>
        /// Runs discovery at most once per cache while its flag entry remains; the dictionary is
        /// only read here and entries disappear through ClearCaches and
        /// ClearSchemaDiscoveryCallFlag.
        /// </summary>
        unsafe internal static void EnsureThatSchemaDiscoveryHasBeenCalled(DgnCache* dgnCache)
        {            
            IntPtr dgnCacheKey = new IntPtr(dgnCache);
            if (!s_storedSchemaDiscoveryWasDoneInCaches.ContainsKey(dgnCacheKey))
            {
                Bentley.Ustn.DgnModelRef* dgnModelRef = Module1.mdlModelRef_findFromCacheInFile(dgnCache, Module1.dgnCache_getDgnFile(dgnCache));
                
                // When no model in the cache's file uses this cache, discovery falls back to the
                // active model, and it is skipped if the active model's cache is already flagged
                // true.
                if (0 == (int) dgnModelRef)
                {
                    dgnModelRef = Module1.mdlModelRef_getActive();
                    
                    IntPtr activeModelCacheKey = new IntPtr(Module1.mdlModelRef_getCache(dgnModelRef));
                    bool schemaDiscoveryWasCalledOnActiveModelCache;
                    if (s_storedSchemaDiscoveryWasDoneInCaches.TryGetValue(activeModelCacheKey, out schemaDiscoveryWasCalledOnActiveModelCache) &&
                                                schemaDiscoveryWasCalledOnActiveModelCache)
                    {			 
                        return;
                    }
                }

                IList<string> warnings;
                // The warnings from discovery are collected but ignored here.
                DiscoverStoredSchemas(dgnModelRef, 7, -1, out warnings);
            }
        }

        /// <summary>
        /// Forgets every per-cache discovery flag so that the next stored-schema load runs
        /// discovery again.
        /// </summary>
        public static void ClearSchemaDiscoveryCallFlag()
        {
            s_storedSchemaDiscoveryWasDoneInCaches.Clear();
        }

        // Discovers all the stored schemas in the given file and its loaded references.
        // Returns the list of schemas in the file and its references. 
        // Warnings for the multiple versions of the same schema
        unsafe public static IList<IECSchema> DiscoverStoredSchemas(IntPtr rootDgnModelRefPAsIntPtr, int modelIterationMask, int modelIterationDepth, out IList<string> outWarnings)
        {
            return DiscoverStoredSchemas((Bentley.Ustn.DgnModelRef*) rootDgnModelRefPAsIntPtr.ToPointer(), modelIterationMask, modelIterationDepth, out outWarnings);
        }

        unsafe public static IList<IECSchema> DiscoverStoredSchemas(Bentley.Ustn.DgnModelRef* rootModel, int modelIterationMask, int modelIterationDepth, out IList<string> outWarnings)
        {
            s_log.debug("--- Begin DiscoverStoredSchemas: ModelIterationMask = " + modelIterationMask + ", ModelIterationDepth = " + modelIterationDepth + " ---");

            // Assigned before any work, so callers get a list even when nothing is discovered.
            outWarnings = new List<string>();

            List<StoredSchemaInfo> storedSchemaInfoList  = CollectStoredSchemaInfos(rootModel, modelIterationMask, modelIterationDepth);

            foreach (StoredSchemaInfo curSchemaInfo in storedSchemaInfoList)
            {
                s_log.debug("Discovered ECSchema \"" + curSchemaInfo.SchemaFullName + "\" in \"" + curSchemaInfo.FileName + "\".");
                // Entries whose schema is not yet known first try the per-file cache.
                if (null == curSchemaInfo.Schema)
                {
                    curSchemaInfo.AttemptToGetSchemaFromPerFileCache();
                }
            }

            List<IECSchema> sampleList = new List<IECSchema>();

            int numberOfSupplementalSchemas = 0;
            // Supplemental schemas will be modified by non-supplemental schemas later in the progressing,
            // so we must process the supplemental schemas first.
            for (int i = storedSchemaInfoList.Count - 1; i >= numberOfSupplementalSchemas; i--)
            {
                StoredSchemaInfo curSchemaInfo = storedSchemaInfoList[i];
                if (curSchemaInfo.IsSupplemental)
                {
                    storedSchemaInfoList.Remove(curSchemaInfo);
                    storedSchemaInfoList.Insert(0, curSchemaInfo);

                    numberOfSupplementalSchemas++;
                    // i++ cancels the loop's i-- because inserting at the front shifted every
                    // unvisited item up by one. Example: [A, S1, B, S2] becomes [S2, A, S1, B] at
                    // i=3, then [S1, S2, A, B] at i=2, and the loop stops once i falls below the
                    // count of moved items, leaving supplemental entries first in their original
                    // order.
                    i++;
                }
            }

            // Later entries with the same name and major version take the minor version of the
            // first such entry. previousMinorVersions maps each changed entry's full name, read
            // before the overwrite, to that first entry's full name.
            Dictionary<string, string> previousMinorVersions = new Dictionary<string, string>();

            for (int i = 0; i < storedSchemaInfoList.Count; i++)
            {
                StoredSchemaInfo curSchemaInfo = storedSchemaInfoList[i];
                for (int j = i + 1; j < storedSchemaInfoList.Count; j++)
                {
                    StoredSchemaInfo loadedSchemaInfo = storedSchemaInfoList[j];
                    if ((curSchemaInfo.SchemaName == loadedSchemaInfo.SchemaName) &&
                                (curSchemaInfo.MajorVersion == loadedSchemaInfo.MajorVersion) &&
                                (curSchemaInfo.MinorVersion != loadedSchemaInfo.MinorVersion))
                    {
                        previousMinorVersions[loadedSchemaInfo.SchemaFullName] = curSchemaInfo.SchemaFullName;
                        // Example: if a 1.2 entry of a schema comes before a 1.0 entry, the 1.0
                        // entry's minor becomes 2 and is resolved as 1.2 below.
                        loadedSchemaInfo.MinorVersion = curSchemaInfo.MinorVersion;
                    }
                }
            }

            foreach (StoredSchemaInfo infoItem in storedSchemaInfoList)
            {
                if (null == infoItem.Schema)
                {
                    // Resolution order for an entry without a schema: another entry in this list
                    // already holding the schema, then the shared cache, then loading from the
                    // entry itself.
                    IECSchema newSchema = infoItem.FindSchemaInList(storedSchemaInfoList);
                    if (null == newSchema)
                    {
                        newSchema = FindSchemaInSharedSchemaCache(infoItem.DgnCache, infoItem.SchemaFullName);
                        if (null != newSchema)
                        {
                            infoItem.SetSchema(newSchema);
                        }
                        else
                        {
                            infoItem.LoadSchema();
                        }
                    }
                    else
                    {
                        infoItem.SetSchema(newSchema);
                    }
                }

                // The result holds each distinct schema object once, compared by reference.
                if (null != infoItem.Schema && !sampleList.Contains(infoItem.Schema))
                {
                    sampleList.Add(infoItem.Schema);
                }
            }

            // Only the first entry of each schema name is compared with the later ones, so every
            // later same-named entry is checked against that one entry only.
            Dictionary<string, bool> usedSchemaNames = new Dictionary<string, bool>();

            for (int i = 0; i < storedSchemaInfoList.Count; i++)
            {
                StoredSchemaInfo targetSchemaInfo = storedSchemaInfoList[i];

                if (usedSchemaNames.ContainsKey(targetSchemaInfo.SchemaName))
                {
                    continue;
                }

                usedSchemaNames.Add(targetSchemaInfo.SchemaName, true);

                for (int j = i + 1; j < storedSchemaInfoList.Count; j++)
                {
                    StoredSchemaInfo loadedSchemaInfo = storedSchemaInfoList[j];
                    if (targetSchemaInfo.SchemaName != loadedSchemaInfo.SchemaName)
                    {
                        continue;
                    }
                    if (targetSchemaInfo.MajorVersion != loadedSchemaInfo.MajorVersion)
                    {
                        WarningMajorVersionsDiffer(ref outWarnings, targetSchemaInfo, loadedSchemaInfo);
                    }
                    else if (targetSchemaInfo.MinorVersion != loadedSchemaInfo.MinorVersion)
                    {
                        WarningMinorVersionsDiffer(ref outWarnings, targetSchemaInfo, loadedSchemaInfo);
                    }
                    else if (null != targetSchemaInfo.Schema && null != loadedSchemaInfo.Schema && (targetSchemaInfo.Schema != loadedSchemaInfo.Schema))
                    {
                        WarningMultipleCopiesOfTheSameSchema(ref outWarnings, targetSchemaInfo, loadedSchemaInfo);
                    }
                }
            }

            // The minor-version renames made by the normalisation pass are reported together as
            // one extra warning call.
            if (previousMinorVersions.Count > 0)
            {
                WarningMinorVersionsDiffer(ref outWarnings, previousMinorVersions);
            }

            s_log.debug("--- End DiscoverStoredSchemas having discovered " + sampleList.Count + " of them.");

            return sampleList;
        }

        /// <summary>
        /// Returns, for each requested name, one schema loaded from every stored copy found in the
        /// model and its references.
        /// </summary>
        unsafe static public IDictionary<string, IList<IECSchema>> GetAllCopiesOfStoredSchemas(Bentley.Ustn.DgnModelRef* rootModel, IList<string> schemaNames, int modelIterationMask, int modelIterationDepth)
        {
            IDictionary<string, IList<IECSchema>> schemaInstances = new Dictionary<string, IList<IECSchema>>();

            IList<IECSchema> listOfSchemaInstances = null;

            List<StoredSchemaInfo> storedSchemaInfoList = CollectStoredSchemaInfos(rootModel, modelIterationMask, modelIterationDepth);
            foreach (StoredSchemaInfo schemaInfo in storedSchemaInfoList)
            {
                // Clears all caches before each stored schema (whatever its name), so each match
                // is loaded with the caches empty; the final clear at the end leaves no copy
                // loaded here cached.
                ClearECSchemaCaches();

                foreach (string schemaName in schemaNames)
                {
                    // A name repeated in schemaNames adds the same copy once per repetition.
                    if (!string.Equals(schemaName, schemaInfo.SchemaName))
                    {
                        continue;
                    }

                    schemaInfo.LoadSchema();
                    if (!schemaInstances.TryGetValue(schemaName, out listOfSchemaInstances))
                    {
                        listOfSchemaInstances = new List<IECSchema>();
                        schemaInstances.Add(schemaName, listOfSchemaInstances);
                    }
                    listOfSchemaInstances.Add(schemaInfo.Schema);
                }
            }

            ClearECSchemaCaches();
            return schemaInstances;
        }

        unsafe internal static void FireSchemaPersistenceChangedEvent(SchemaPersistenceChangeType schemaPersistenceChangeType, string oldSchemaFullName, string newSchemaFullName, DgnCache * dgnCache)
        {
            SchemaPersistenceChangeArgs eventArgs = new SchemaPersistenceChangeArgs(schemaPersistenceChangeType, oldSchemaFullName, newSchemaFullName, dgnCache);
            Bentley.Ustn.MSDgnFile * pDgnFile = (Bentley.Ustn.MSDgnFile *) Module1.dgnCache_getDgnFile(dgnCache);
            // During undo/redo or while the file is being processed, the event is queued instead
            // of raised; FirePendingSchemaPersistenceChangedEvents delivers it later.
            if (Module1.IsUndoRedoInProgress(Module1.GetTransactionManager()) || Module1.IsFileBeingProcessed(pDgnFile))
            {
                s_pendingSchemaPersistenceChangedEvents.Add(eventArgs);
                return;
            }
            else
            {
                ECXAttributes.ECXAttributesInstance.RaiseSchemaPersistenceChanged(eventArgs);
            }
        }

        unsafe internal static IList<string>GetSupplementalSchemaNamesFromPerFileCache(DgnFile * dgnFile, string fullSchemaName)
        { 
            if (0 == (int) dgnFile)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("dgnFile"));
            }
            if (null == fullSchemaName)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("fullSchemaName"));
            }
            // Both arguments are required; the result lists the supplemental schema names this
            // file records for fullSchemaName.
            return s_ecXAttributesInstance.m_schemaCache.GetSupplementalSchemaNamesFromPerFileCache(dgnFile, fullSchemaName);
        }

        internal static bool IsSchemaAvailableInAnyPerFileCache(string fullSchemaName)
        {
            if (null == fullSchemaName)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("fullSchemaName"));
            }
            
            // Searches the per-file caches of all files, not a particular one.
            return (null != s_ecXAttributesInstance.m_schemaCache.FindSchemaInAnyFileCache(fullSchemaName));
        }

        public static bool DoesSchemaExistsInCache(string fullSchemaName, out IECSchema outSchema)
        {
            if (null == fullSchemaName)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("fullSchemaName"));
            }

            // outSchema is always assigned, null when no per-file cache holds the schema.
            outSchema = s_ecXAttributesInstance.m_schemaCache.FindSchemaInAnyFileCache(fullSchemaName);

            return (null != outSchema);
        }


        unsafe internal static string GetSchemaCacheKey(DgnCache * dgnCache, string fullSchemaName)
        {
            // Uses the supplemental names recorded for the cache's file; they are included only
            // when the returned list is a List<string>.
            List<string> suppList = GetSupplementalSchemaNamesFromPerFileCache(Module1.dgnCache_getDgnFile(dgnCache), fullSchemaName) as List<string>;
            string [] supplementalSchemaArray = null;
            if (null != suppList)
            {
                supplementalSchemaArray = suppList.ToArray();
            }
            return FormatSchemasForMessage(fullSchemaName, supplementalSchemaArray);
        }

        internal static string GetSchemaCacheKey(IECSchema schema)
        {
            string [] supplementalSchemaArray = null;
            if (schema.IsSupplemented)
            {
                // Clones the array, so FormatSchemasForMessage gets a copy rather than the
                // schema's own array.
                supplementalSchemaArray = (string[])schema.SupplementalInformation.SupplementalSchemaNames.Clone();
            }
            return FormatSchemasForMessage(schema.FullName, supplementalSchemaArray);
        }

        internal static void AddLocationToSchema(string location, IECSchema schema)
        {
            IList<string> locationList = null;
            // Reuses the list already stored on the schema when there is one; a missing entry or a
            // null value gets a new list stored under SchemaLocationKey.
            if (((IExtendable)schema).ExtendedData.ContainsKey(SchemaLocationKey))
            {
                locationList = (IList<string>)((IExtendable)schema).ExtendedData[SchemaLocationKey];
            }
            if (null == locationList)
            {
                locationList = new List<string>();
                ((IExtendable)schema).ExtendedDataValueSetter[SchemaLocationKey] = locationList;
            }
            // Locations are kept without duplicates, in the order they were first added.
            if (!locationList.Contains(location))
            {
                locationList.Add(location);
            }
        }

        internal static bool SaveIsInProgress
        {
            // Marshaled as a one-byte bool on both getter and setter for native callers.
            [return: MarshalAs(UnmanagedType.I1)]
            get { return m_saveIsInProgress; }
            [param: MarshalAs(UnmanagedType.I1)]
            set { m_saveIsInProgress = value; }
        }

        internal void FirePendingSchemaPersistenceChangedEvents()
        {
            IEnumerator<SchemaPersistenceChangeArgs> iter = null;
            Exception exception = null;
            SchemaPersistenceChangeArgs args = null;

            // Does nothing when the queue is empty; otherwise events are raised in queue order.
            if (null != s_pendingSchemaPersistenceChangedEvents && s_pendingSchemaPersistenceChangedEvents.Count > 0)
            {
                try
                {
                    iter = s_pendingSchemaPersistenceChangedEvents.GetEnumerator();
                    while (iter.MoveNext())
                    {
                        args = iter.Current;
                        ECXAttributesInstance.RaiseSchemaPersistenceChanged(args);
                    }
                }
                catch (Exception ex)
                {
                    exception = ex;
                    // An exception from a handler ends delivery of the remaining events and is
                    // passed to ThrowingPolicy.Apply.
                    ThrowingPolicy.Apply(exception);
                }
                catch
                {
                    s_log.error("FirePendingSchemaPersistenceChangeEvents: Unknown exception occured while while firing OnSchemaPersistenceChangedEvent.");
                    return;
                }
                finally
                {
                    // Runs whether delivery finished or failed, so events not delivered are
                    // dropped rather than kept for another attempt.
                    s_pendingSchemaPersistenceChangedEvents.Clear();
                }
            }
        }

        internal static IList<string> PendingUserMessagesForDataCopyIssues
        {
            get
            {
                // Created on first access, so callers can add messages without a null check.
                if (null == s_pendingUserMessagesForDataCopyIssues)
                {
                    s_pendingUserMessagesForDataCopyIssues = new List<string>();
                }

                return s_pendingUserMessagesForDataCopyIssues;
            }
        }

        internal SchemaLoadFromFileArgs GetPreLoadedSchemaObject( string fullSchemaName)
        {
            // Handlers of OnSchemaPreLoadFromFileEvent may fill in the args; the caller gets the
            // same object back whether or not any handler ran.
            SchemaLoadFromFileArgs schemaArg = new SchemaLoadFromFileArgs(fullSchemaName);
            RaiseSchemaPreLoadFromFile(schemaArg);
            return schemaArg;
        }

        /// <summary>
        /// Keys schemas by their plain full name and reads the shared map directly through the
        /// singleton.
        /// </summary>
        public class SharedSchemaCacheAdapter : SchemaCacheAdapter
        {
            public override string GetKeyForSchema(IECSchema schema)
            {
                return schema.FullName;
            }

            public override IECSchema GetSchemaByKey(string schemaKey)
            {
                return ECXAttributes.ECXAttributesInstance.m_nameToSchemaMap[schemaKey] as IECSchema;
            }
        };

        /// <summary>
        /// Traversal state for replacement: m_instance is the replacement, and m_replaced starts
        /// false and is read by ReplaceInstanceByXAttributeId to decide whether to append.
        /// </summary>
        public class ReplaceCallbackArg
        {
            public IECInstance m_instance;
            public bool m_replaced;

            public ReplaceCallbackArg(IECInstance instance)
            {
                m_instance = instance;
                m_replaced = false;
            }
        };
        /// <summary>
        /// Carries the partial instance that UpdateInstanceByXAttributeId hands to
        /// UpdateInstanceDelegate.
        /// </summary>
        public class UpdateCallbackArg
        {
            public IECInstance m_instance;

            public UpdateCallbackArg(IECInstance instance)
            {
                m_instance = instance;
            }
        };

        /// <summary>
        /// Per-XAttribute callback: receives the deserialized instance, the XAttribute handle or
        /// iterator as an IntPtr, and the caller's state object.
        /// </summary>
        public delegate bool TraverseDelegate(IECInstance ecXmlInstance, IntPtr xAttrHandle, object userObj);

        public delegate bool TraverseModelHeaderElementDelegate(IECInstance ecInstance, object userObj);

        public delegate bool TraverseModelHeaderElementDelegateUnresolved(string xml, IECInstance ecInstance, object userObj);

        /// <summary>
        /// Callback for TraverseStoredSchemas; returning true stops the traversal at that schema
        /// element.
        /// </summary>
        internal unsafe delegate bool TraverseStoredECSchemasDelegate(DgnCache* dgnCache, string schemaName, int majorVersion, int minorVersion, IElementRef* elementRef, object context);
    }
}
