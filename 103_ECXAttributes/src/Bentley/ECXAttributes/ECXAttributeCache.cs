using System;
using System.Collections.Generic;
using System.Resources;
using System.Reflection;
using System.Collections;
using System.Runtime.InteropServices;
using System.Diagnostics;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.Logging;

using Bentley.Ustn;
using Bentley.Ustn.Element;
using Bentley.Internal.MicroStation;

namespace Bentley.ECXAttributes
    {
    /// <summary>
    /// A NamedValueAccessor enumerator based on ECSchema names
    /// </summary>
    public class PrimarySchemaAccessor : NamedValueAccessor<PrimarySchemaAccessor, IECSchema>
        {
        }

    /// <summary>
    /// Holds a persistent path to the element that stores a schema, plus the serialized instance
    /// bytes read against that schema. The path is allocated with AllocHGlobal and must be released
    /// through FreeNativeResources, Dispose or the finalizer.
    /// </summary>
    internal partial class ECXASchemaStoredAccessor : IDisposable
        {
        //=======================================================================================
        // Attribute functions
        //=======================================================================================
        /// <summary>
        /// Get the Handler for this XAttribute
        /// </summary>
        /// <returns>The XAttribute Handler</returns>
        unsafe public static Bentley.Ustn.Element.XAttributeHandler* GetHandler ()
            {
            // The stored-schema handler is cast to the generic XAttributeHandler so callers can
            // register or look up attributes without knowing the concrete handler type.
            return (Bentley.Ustn.Element.XAttributeHandler*)ECXASchemaStoredHandler.GetHandler();
            }

        /// <summary>
        /// Get the Pointer Container Handler associated with this XAttribute Handler
        /// </summary>
        /// <returns>The XAttribute Pointer Container Handler</returns>
        unsafe public static Bentley.Ustn.Element.IXAttributePointerContainerHandler* GetPointerContainerHandler ()
            {
            // The pointer container handler is a field embedded in the handler, so its address is
            // only valid while the handler exists; a null handler yields null rather than an
            // offset from null.
            ECXASchemaStoredHandler* handler = ECXASchemaStoredHandler.GetHandler();
            return (null == handler) ? (IXAttributePointerContainerHandler*)null : (IXAttributePointerContainerHandler*)&(handler->m_pointerContainerHandler);
            }
        //=======================================================================================

        unsafe private Bentley.Ustn.Element.PersistentElementPath*    m_schemaElement;     // points to the ElementPath for the ECSchema instance
        private byte[]                     m_instanceData;      // the serialized binary image of the ECInstance

        //-----------------------------------------------------------------------------------
        // Dispose pattern
        //-----------------------------------------------------------------------------------
        /// <summary>
        /// Release resources held by this instance. 
        /// </summary>
        /// <param name="freeManagedResources">Pass true for this argument if called from 
        /// the public IDisposable interface. Pass false if called from the finalizer</param>
        protected virtual void Dispose (bool freeManagedResources)
            {
            // Managed and finalizer paths free the same thing, because the only owned resource is
            // the native path; the flag is therefore unused.
            FreeNativeResources ();
            }
        //-----------------------------------------------------------------------------------

        /// <summary>
        /// Finalizes an instance of the ECXASchemaStoredAccessor class. 
        /// This method will be called by the garbage collector.
        /// Call Dispose() to release non-managed resources 
        /// </summary>
        ~ECXASchemaStoredAccessor ()
            {
            Dispose (false);
            }

        /// <summary>
        /// Release non-managed resources held by this instance. 
        /// Note that this method may be called multiple times. </summary>
        public unsafe void FreeNativeResources ()
            {
            // Dispose on the path runs before FreeHGlobal because the path may own native data of
            // its own that must be released while its memory is still valid.
            if (null != m_schemaElement)
                {
                m_schemaElement->Dispose ();
                Marshal.FreeHGlobal ((IntPtr)m_schemaElement);
                }
            // Nulling the pointer makes repeated calls harmless: the Dispose call, the finalizer
            // and explicit calls can all reach this method.
            m_schemaElement = null;
            }
        //-----------------------------------------------------------------------------------

        /// <summary>
        /// Dispose method from IDisposable pattern
        /// </summary>
        public void Dispose ()
            {
            Dispose (true);
            GC.SuppressFinalize (this);
            }
        //-----------------------------------------------------------------------------------

        /// <summary>
        /// Gets/Sets the PersistentElementPath this ECXASchemaStoredAccessor is currently holding
        /// </summary>
        internal unsafe PersistentElementPath*   PersistentElementPath
            {
            get { return m_schemaElement; }
            set
                {
                // The setter takes ownership of the new pointer and frees the old one. Assigning
                // the same pointer again would free memory that is still in use, and the caller
                // must not free a pointer it has assigned.
                PersistentElementPath* oldVal = m_schemaElement;
                if (null != oldVal)
                    {
                    oldVal->Dispose ();
                    Marshal.FreeHGlobal ((IntPtr)oldVal);
                    }
                m_schemaElement = value;
                }
            }

        /// <summary>
        /// Construct a ECXASchemaStoredAccessor with data about the referenced ECSchema and if necessary the instance.
        /// </summary>
        /// <param name="elementRef">(Required) IElementRef that refers to the schema in the dgn file.</param>
        /// <param name="instanceData">(Optional) Byte array that represents the native ECInstance that can access the schema dynamically.</param>
        unsafe public ECXASchemaStoredAccessor (IElementRef* elementRef, byte[] instanceData)
            {
            // The path is constructed into unmanaged memory so it can be handed to native code as
            // a raw pointer; ownership passes to this object.
            m_schemaElement = (PersistentElementPath*)Marshal.AllocHGlobal (sizeof (PersistentElementPath));
            *m_schemaElement = new PersistentElementPath (elementRef);
            m_instanceData  = instanceData;
            }

        /// <summary>
        /// Construct a ECXASchemaStoredAccessor with data about the referenced ECSchema and if necessary the instance.
        /// </summary>
        /// <param name="displayPath">(Required) DisplayPath that permits proper schema drilling.</param>
        /// <param name="instanceData">(Optional) Byte array that represents the native ECInstance that can access the schema dynamically.</param>
        unsafe public ECXASchemaStoredAccessor (DisplayPath* displayPath, byte[] instanceData)
            {
            m_schemaElement = (PersistentElementPath*)Marshal.AllocHGlobal (sizeof (PersistentElementPath));
            *m_schemaElement = new PersistentElementPath (displayPath);
            m_instanceData  = instanceData;
            }

        /// <summary>
        /// Resolves the element inside the given cache each time rather than caching a reference,
        /// because a persistent path can lead to different element refs in different caches.
        /// Returns null when the element cannot be found.
        /// </summary>
        unsafe internal IECSchema LoadSchema (DgnCache* dgnCache, ECXADgnFileLocateContext locateContext)
            {
            IElementRef* schemaElementRef = m_schemaElement->GetBestIERef (dgnCache);
            if (null == schemaElementRef)
                return null;

            return ECXAttributes.LoadSchema (schemaElementRef, locateContext);
            }

        /// <summary>
        /// The marshalled bool is one byte so native callers that read a C++ bool see the correct
        /// value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal bool InstanceDataEqual (ECXASchemaStoredAccessor other)
            {
            // Both arrays must be non-null; a null on either side throws. Equal length with
            // byte-for-byte equality is required, so two empty arrays compare equal.
            Byte[] thisData = this.m_instanceData;
            int len = thisData.Length;
            Byte[] otherData = other.m_instanceData;
            if (len != otherData.Length)
                return false;

            for (int i = 0; i < len; i++)
                {
                if (thisData[i] != otherData[i])
                    return false;
                }
            return true;
            }

        /// <summary>
        /// Get the ECInstance based on the current data contained in this ECXASchemaStoredAccessor.
        /// </summary>
        /// <param name="schema">Previously located ECSchema.</param>
        /// <param name="filter">The IECDeserialization filter on which instances may be filtered. (It is OK to pass null.)</param>
        /// <param name="model">The ModelReference which will be used to set IECInstance::ReferenceObject</param>
        /// <returns>The new IECInstance object.</returns>
        public IECInstance GetInstance (IECSchema schema, IECDeserializationFilter filter, ModelReference model, ECXADgnFileLocateContext locateContext)
            {
            // With no instance bytes there is nothing to read, and null is returned without
            // touching the schema.
            if (null != m_instanceData)
                {
                ECInstanceBinaryReader instanceReader = new ECInstanceBinaryReader (filter);
                try
                    {
                    // The locate context is set on the reader so that schemas referenced from the
                    // instance are resolved against the same file.
                    instanceReader.SchemaContext = locateContext;
                    IECInstance instance = instanceReader.DeserializeInstance (m_instanceData, schema, null, ECXASchemaExternalAccessor.GetECInstanceCreateDelegate (model));

                    return instance;
                    }
                catch (ECObjectsException e)
                    {
                    // When the policy only logs, execution falls through to the null return, so
                    // callers must handle null even if no exception is thrown.
                    HandlingPolicy.Apply (e);  // rethrow if HandlingPolicy not set to ExceptionHandlingPolicy.LogOnly
                    }
                }
            return null;
            }


        unsafe public ulong GetSchemaElementId (DgnCache* dgnCache)
            {
            IElementRef* schemaElementRef = m_schemaElement->GetBestIERef (dgnCache);
            // 0 serves as the "no element" id; callers cannot tell a missing element from an
            // element whose id is 0.
            return (null == schemaElementRef) /*Had no valid element ref */ ? 0 : schemaElementRef->GetElemID();
            }

        unsafe public IElementRef* GetSchemaElementRef (DgnCache* dgnCache)
            {
            IElementRef* schemaElementRef = m_schemaElement->GetBestIERef (dgnCache);
            // Unlike the other lookups, a missing element here is treated as a corrupt attribute
            // and throws instead of returning null.
            if (null == schemaElementRef)
                throw new ECXAttributesException.InstanceInvalid ("Invalid ECXAttribute refers to a stored ECSchema that does not exist in the file.");
            return schemaElementRef;            
            }

        }

    /// <summary>
    /// A way to package all of the data associated with a Stored Schema.
    /// </summary>
    internal class StoredSchemaInfo
        {
        /// <summary>
        /// Pairs a schema's name and version with the element that stores it in a given cache. The
        /// schema itself stays null until SetSchema, LoadSchema or the per-file lookup fills it.
        /// </summary>
        unsafe private DgnCache*                    m_dgnCache;
        private string                              m_schemaName;
        private int                                 m_majorVersion;
        private int                                 m_minorVersion;
        unsafe private IElementRef*                 m_elementRef;
        private IECSchema                           m_ecSchema;

        unsafe internal StoredSchemaInfo (DgnCache* dgnCache, string schemaName, int majorVersion, int minorVersion, IElementRef* elementRef)
            {
            m_dgnCache      = dgnCache;
            m_schemaName    = schemaName;
            m_majorVersion  = majorVersion;
            m_minorVersion  = minorVersion;
            m_elementRef    = elementRef;
            m_ecSchema      = null;
            }

        unsafe internal void SetSchema (IECSchema schema)
            {
            DgnFile* dgnFile = Bentley.Ustn.DgnCacheObj.GetDgnFile(m_dgnCache);
            // The schema is added to the per-file cache first, so later lookups by element id find
            // it even when this object is discarded.
            ECXAttributes.AddSchemaToPerFileCache (dgnFile, m_elementRef, schema);
            m_ecSchema = schema;
            }
        [return: MarshalAs (UnmanagedType.U1)]
        unsafe internal bool LoadSchema ()
            {
            // The second constructor argument is passed as true; its meaning is defined by
            // ECXADgnFileLocateContext.
            ECXADgnFileLocateContext locateContext = new ECXADgnFileLocateContext (m_dgnCache, true);
            m_ecSchema = ECXAttributes.LoadSchema(m_elementRef, locateContext);
            return (null != m_ecSchema);
            }

        [return: MarshalAs (UnmanagedType.U1)]
        unsafe internal bool AttemptToGetSchemaFromPerFileCache ()
            {
            DgnFile* dgnFile = Bentley.Ustn.DgnCacheObj.GetDgnFile(m_dgnCache);
            // The lookup is by element id, not by name, so a schema stored under a different
            // element with the same name is not returned.
            m_ecSchema = ECXAttributes.FindSchemaInPerFileCache(dgnFile, m_elementRef->GetElemID());
            if (null != m_ecSchema)
                ECXAttributes.Log.debug("Successfully found IECSchema object in per-file cache of \"" + ECXAttributes.GetFileName (dgnFile) + "\".");
            return (null != m_ecSchema);
            }

        unsafe internal IECSchema FindSchemaInList (IList<StoredSchemaInfo> schemaInfos)
            {
            foreach (StoredSchemaInfo curr in schemaInfos)
                {
                String schemaName = curr.m_schemaName;
                // Name, major version and minor version must all match, and the candidate must
                // already hold a loaded schema.
                if (m_schemaName == schemaName && m_majorVersion == curr.m_majorVersion && m_minorVersion == curr.m_minorVersion)
                    {
                    IECSchema currSchema = curr.m_ecSchema;
                    if (null != currSchema)
                        {
                        String currSchemaCacheKey = ECXAttributes.GetSchemaCacheKey (currSchema);
                        // The cache keys are compared as well, so a schema with the same name and
                        // version that was loaded for another file is not reused.
                        if (currSchemaCacheKey == ECXAttributes.GetSchemaCacheKey (m_dgnCache, this.SchemaFullName))
                            return curr.m_ecSchema;
                        }
                    }
                }
            return null;
            }

        /// <summary>
        /// Gets the IECSchema object if set by SetSchema
        /// </summary>
        internal IECSchema Schema
            {
            [DebuggerStepThrough]
            get {return m_ecSchema;}
            }

        internal string SchemaFullName
            {
            [DebuggerStepThrough]
            get {return Bentley.ECObjects.ECObjects.FormatFullSchemaName (m_schemaName, m_majorVersion, m_minorVersion);}
            }

        internal string SchemaName
            {
            [DebuggerStepThrough]
            get {return m_schemaName;}
            }

        internal int MajorVersion
            {
            [DebuggerStepThrough]
            get {return m_majorVersion;}
            }

        internal int MinorVersion
            {
            [DebuggerStepThrough]
            get {return m_minorVersion;}
            // Only the minor version is writable, so a record can be moved to a newer minor
            // version without changing which schema family it names.
            set {m_minorVersion = value;}
            }

        unsafe internal DgnCache* DgnCache
            {
            [DebuggerStepThrough]
            get {return m_dgnCache;}
            }
        unsafe internal String FileName
            {
            [DebuggerStepThrough]
            get {return ECXAttributes.GetFileName (Bentley.Ustn.DgnCacheObj.GetDgnFile(m_dgnCache));}
            }
        internal bool IsSupplemental
            {
            [DebuggerStepThrough]
            [return: MarshalAs (UnmanagedType.U1)]
            get { return this.m_schemaName.Contains ("Supplemental"); }
            }
        }

    internal partial class ECXADgnFileSchemaLocater : IECSchemaLocater
        {
        public ECXADgnFileSchemaLocater ()
            {
            }

        [return: MarshalAs (UnmanagedType.U1)]
        unsafe bool TryGetSchemaFromSharedSchemaCache (ref IECSchema outSchema, ECXADgnFileLocateContext ecxaLocateContext, string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType)
            {
            outSchema = null;

            // The shared cache is consulted only when the context allows it; otherwise the search
            // goes straight to the per-file sources. The match type is not used here: only an
            // exact full name is found.
            if (ecxaLocateContext.UseSharedSchemaCache)
                {
                String schemaFullName = Bentley.ECObjects.ECObjects.FormatFullSchemaName (schemaName, versionMajor, versionMinor);
                outSchema = ECXAttributes.FindSchemaInSharedSchemaCache (ecxaLocateContext.DgnCache, schemaFullName);
                if (null != outSchema)
                    return true;
                }
            return false;
            }

        unsafe public virtual IECSchema LocateSchema (string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
            {
            ECXADgnFileLocateContext ecxaLocateContext = context as ECXADgnFileLocateContext;
            if (ecxaLocateContext == null)
                return null;

            // Discovery fills the per-file caches, so it must run before the cache lookups below
            // unless the caller has suppressed it, for example to avoid re-entering discovery.
            if (!ecxaLocateContext.SkipSchemaDiscovery)
                ECXAttributes.EnsureThatSchemaDiscoveryHasBeenCalled (ecxaLocateContext.DgnCache);

            IECSchema outSchema = null;
            if (TryGetSchemaFromSharedSchemaCache (ref outSchema, ecxaLocateContext, schemaName, versionMajor, versionMinor, matchType))
                return outSchema;

            if (TryGetSchemaFromPerFileCache (ref outSchema, ecxaLocateContext, schemaName, versionMajor, versionMinor, matchType))
                return outSchema;

            String fullSchemaName = Bentley.ECObjects.ECObjects.FormatFullSchemaName (schemaName, versionMajor, versionMinor);
                    
            IElementRef *schemaElementRef = null;
            // As a last resort, finds the element that persists the schema in the file and loads
            // it. A null element ref means the file does not contain the schema.
            ECXAttributes.DetermineSchemaPersistence (out schemaElementRef, ecxaLocateContext.DgnCache, fullSchemaName, schemaName, versionMajor, versionMinor, matchType);
            return (null == schemaElementRef) ? null : ECXAttributes.LoadSchema (schemaElementRef, ecxaLocateContext);
            }

        unsafe public virtual int GetPriority (object context)
            {
            // 2147483646 is one less than int.MaxValue, which gives this locater almost the
            // highest priority for file contexts. Any other context gets -1 and is skipped.
            return (context as ECXADgnFileLocateContext != null) ? 2147483646 : -1;
            }
        }

    /// <summary>
    /// Cache to store already loaded schemas, to prevent extensive re-loading of schemas.
    /// </summary>
    internal class ECXADgnFileSchemaCache
        {
        /// <summary>
        /// One entry per stored schema. Entries are matched by element id first and by name second,
        /// so each name and each element id should appear at most once.
        /// </summary>
        class Member
            {
            unsafe public        Member (ulong elementId, string schemaName, IECSchema schema, IElementRef* elementRef)
                {
                m_elementId = elementId;
                m_schemaName = schemaName;
                m_schema = schema;
                m_elementRef = elementRef;
                }
            public ulong     m_elementId;
            public string    m_schemaName;
            public IECSchema m_schema;
            unsafe public IElementRef* m_elementRef;
            }

        private List<Member> m_members;
        /// <summary>
        /// Maps a full name such as "Name.01.02" to a raw element-ref pointer. A full name is only
        /// added, never replaced, by AddSchema, so the first ref recorded for it stays.
        /// </summary>
        private Dictionary<string, IntPtr> m_fullNameToSchemaElementRefMap;
        private SupplementedSchemasManager m_perFileSupplementedSchemasManager;

        Member MemberFromName (string schemaName)
            {
            foreach (object obj in m_members)
                {
                Member member = obj as Member;
                if (null != member)
                    {
                    if (schemaName.Equals (member.m_schemaName))
                       return member;
                    }
                }
            return null;
            }

        Member MemberFromElementId (ulong elementId)
            {
            foreach (object obj in m_members)
                {
                Member member = obj as Member;
                if (null != member)
                    {
                    if (elementId == member.m_elementId)
                       return member;
                    }
                }
            return null;
            }

        public ECXADgnFileSchemaCache ()
            {
            m_members = new List<Member> ();
            m_fullNameToSchemaElementRefMap = new Dictionary<string, IntPtr> ();
            m_perFileSupplementedSchemasManager = new SupplementedSchemasManager (new PerFileSchemaCacheAdapter (this));
            }

        unsafe public void AddSchema (IElementRef* schemaElementRef, IECSchema schema)
            {
            ulong elementId = schemaElementRef->GetElemID();

            // An existing entry for the same element is refreshed first. Otherwise an entry with
            // the same name is re-pointed to the new element, which keeps names unique. Otherwise
            // a new entry is added.
            Member member = MemberFromElementId (elementId);
            if (null != member)
                {
                member.m_schema = schema;
                member.m_schemaName = schema.Name;
                member.m_elementRef = schemaElementRef;
                }
			else
                {
                member = MemberFromName (schema.Name);
                if (null != member)
                    {
                    member.m_elementId  = elementId;
                    member.m_schema     = schema;
                    member.m_elementRef = schemaElementRef;
                    }
                else
                    {
                    m_members.Add (new Member (elementId, schema.Name, schema, schemaElementRef));
                    }
                }

            // Add a reference in the map to find the full name with the supplied element ref
            if (false == m_fullNameToSchemaElementRefMap.ContainsKey (schema.FullName))
                {
                IntPtr pSchemaElementRef = (IntPtr)schemaElementRef;
                m_fullNameToSchemaElementRefMap.Add (schema.FullName, pSchemaElementRef);
                }

            // The supplement manager needs to see every added schema so that primary schemas and
            // their supplements can be linked, whichever arrives first.
            m_perFileSupplementedSchemasManager.ProcessSchema (schema);
            // The ref's reference is released although the raw pointer is kept in the member and
            // the map. The stored pointer does not hold a count of its own, so it is only valid
            // while the element ref stays alive elsewhere.
            if (null != schemaElementRef)
                schemaElementRef->Release();
            }

        unsafe public IECSchema SchemaFromName (ulong* elementId, IElementRef** pSchemaElementRef, string schemaName)
            {
            // The out id is zeroed first, so a failed lookup leaves 0 rather than a stale value.
            if (null != elementId)
                *elementId = 0;

            Member member = MemberFromName (schemaName);
            if (null != member)
                {
                if (null != elementId)
                    *elementId = member.m_elementId;

                if (null != pSchemaElementRef)
                    *pSchemaElementRef = member.m_elementRef;

                // The schema returned is the supplemented one, merged for the cache of the stored
                // element, not the raw stored schema.
                return GetSupplementedSchema (member.m_schema, member.m_elementRef->GetCache());
                }
            return null;
            }

        unsafe public IECSchema GetSupplementedSchema (IECSchema schema, DgnCache* dgnCache)
            {
            return m_perFileSupplementedSchemasManager.GetSupplementedSchema (schema, dgnCache);
            }

        unsafe public IECSchema SchemaFromElementId (ulong elementId)
            {
            return SchemaFromElementId (elementId, null);
            }

        unsafe public IECSchema SchemaFromElementId (ulong elementId, DgnFile* dgnFile)
            {
            Member member = MemberFromElementId (elementId);
            if (null != member)
                {
                // Without a file, a null cache is passed to the supplement manager.
                DgnCache* supplementPlaceholderDgnCache = (null == dgnFile) ? null : DgnFileObj.GetNonModelCache (dgnFile);
                return GetSupplementedSchema (member.m_schema, supplementPlaceholderDgnCache);
                }
            return null;
            }

        public ulong ElementIdFromName (string schemaName)
            {
            Member member = MemberFromName (schemaName);
            return (null != member) ? member.m_elementId : 0UL;
            }

        public void Clear ()
            {
            // Only the member list is cleared; the full-name map and the supplement manager keep
            // their entries.
            m_members.Clear ();
            }

        unsafe public string SchemaFullNameFromElementId (ulong elementId)
            {
            // Element id 0 is treated as "no element" and yields an empty string without a search.
            if (0UL == elementId)
                return "";

            // This is a linear scan over the map that dereferences every stored pointer; each of
            // them must still point to a live element ref.
            foreach (string name in m_fullNameToSchemaElementRefMap.Keys)
                {
                IntPtr pSchemaElementRef = m_fullNameToSchemaElementRefMap[name];
                if (IntPtr.Zero == pSchemaElementRef)
                    continue;
                
                IElementRef* pElemRef = (IElementRef*)pSchemaElementRef.ToPointer();
                if (null == pElemRef)
                    continue;

                if (pElemRef->GetElemID() == elementId)
                    return name;
                }
            return "";
            }

        unsafe internal void SetSchemaPersistenceInCache (string schemaFullName, IElementRef* schemaElementRef)
            {
            if (m_fullNameToSchemaElementRefMap.ContainsKey(schemaFullName) == true)
                {
                IntPtr pElementRef = (IntPtr)schemaElementRef;
                m_fullNameToSchemaElementRefMap[schemaFullName] = pElementRef;
                }
            else
                {
                IntPtr pElementRef = (IntPtr)schemaElementRef;
                m_fullNameToSchemaElementRefMap.Add(schemaFullName, pElementRef);
                }
            // As in AddSchema, the ref's reference is released after its pointer has been stored.
            if (null != schemaElementRef)
                schemaElementRef->Release();
            }

        internal void ClearSchemaPersistenceFromCache (string schemaFullName)
            {
            if (m_fullNameToSchemaElementRefMap.ContainsKey(schemaFullName) == true)
                {
                m_fullNameToSchemaElementRefMap.Remove(schemaFullName);
                }
            // Removes the full-name mapping, the supplement data and any loaded member for that
            // full name, so that a later lookup reloads the schema from the file.
            m_perFileSupplementedSchemasManager.Remove (schemaFullName);

            // If we previously loaded a schema it might be in this cache as well so we need to check if the associated member contains this schemaFullName
            Member removeNode = null;
            foreach (object obj in m_members)
                {
                Member member = obj as Member;
                if ((null != member) && (null != member.m_schema))
                    {
                    if (schemaFullName == member.m_schema.FullName)
                        {
                        removeNode = member;
                        break;
                        }
                    }
                }
            if (null != removeNode)
                m_members.Remove (removeNode);
           }

        internal IList<string> GetSupplementalSchemaNamesByFullName (string fullSchemaName)
            {
            IList<IECSchema> supplementalSchemas = m_perFileSupplementedSchemasManager.GetSupplementalSchemas (fullSchemaName);
            // Null, not an empty list, is returned when there are no supplements.
            if (null != supplementalSchemas && supplementalSchemas.Count >= 1)
                {
                List<string> supplementalSchemaNames = new List<string> ();
                foreach (IECSchema supplementalSchema in supplementalSchemas)
                    supplementalSchemaNames.Add (supplementalSchema.FullName);
                return supplementalSchemaNames;
                }
            return null;
            }

        private class PerFileSchemaCacheAdapter : SchemaCacheAdapter
            {
            private ECXADgnFileSchemaCache m_dgnFileSchemaCache;

            public PerFileSchemaCacheAdapter (ECXADgnFileSchemaCache dgnFileSchemaCache)
                {
                this.m_dgnFileSchemaCache = dgnFileSchemaCache;
                }

            public override string GetKeyForSchema (IECSchema schema)
                {
                // Keys are plain schema names without version, so supplement matching ignores
                // versions in this cache.
                return schema.Name;
                }

            public override string ParseKeyForSchema (string potencialSchemaKey)
                {
                string name;
                int majorVersion, minorVersion;
                // Full names are reduced to the bare name to match GetKeyForSchema. Strings that
                // do not parse are used as they are.
                if (Bentley.ECObjects.ECObjects.ParseFullSchemaName (out name, out majorVersion, out minorVersion, potencialSchemaKey))
                    return name;
                else
                    return potencialSchemaKey;
                }

            public override IECSchema GetSchemaByKey (string schemaKey)
                {
                Member member = m_dgnFileSchemaCache.MemberFromName (schemaKey);
                return (null == member) ? null : member.m_schema;
                }
            }
        }

    class InstanceCreator
        {
        private ModelReference m_modelRef;

        public InstanceCreator (ModelReference modelRef)
            {
            m_modelRef = modelRef;
            }

        public IECInstance CreateECInstance (IECClass ecClass)
            {
            IECInstance instance = ecClass.CreateInstance ();
            // Every created instance is tagged with the model, which is how callers can tell which
            // model an instance came from.
            instance.ReferenceObject = m_modelRef;
            return instance;
            }
        }

    /// <summary>
    /// Refers to a schema outside the file by name and version only, and holds the instance bytes
    /// to read against it.
    /// </summary>
    internal partial class ECXASchemaExternalAccessor
        {
        string      m_schemaName;
        int         m_versionMajor;      
        int         m_versionMinor;
        byte[]      m_instanceData;      // the serialized binary image of the ECInstance

        /// <summary>
        /// The schema major version as read in from the ECXAttribute the last time it was written to the dgn file.  If the external schema has been updated since this ECXAttribute
        /// was last saved and the version of the new schema differs from this number, it will be necessary to call ECXAttachCustomAttributeEx to update the value.
        /// </summary>
        public int SchemaMajorVersion { get { return m_versionMajor; }}

        /// <summary>
        /// The schema minor version as read in from the ECXAttribute the last time it was written to the dgn file.  If the external schema has been updated since this ECXAttribute
        /// was last saved and the version of the new schema differs from this number, it will be necessary to call ECXAttachCustomAttributeEx to update the value.
        /// </summary>
        public int SchemaMinorVersion { get { return m_versionMinor; }}

        [return: MarshalAs (UnmanagedType.U1)]
        internal bool InstanceDataEqual (ECXASchemaExternalAccessor other)
            {
            Byte[] thisData = this.m_instanceData;
            int len = thisData.Length;
            Byte[] otherData = other.m_instanceData;
            if (len != otherData.Length)
                return false;

            for (int i = 0; i < len; i++)
                {
                if (thisData[i] != otherData[i])
                    return false;
                }
            return true;
            }

        public static CreateInstanceDelegate GetECInstanceCreateDelegate (ModelReference model)
            {
            // With no model, no delegate is created and the reader uses its default instance
            // creation, so ReferenceObject stays unset.
            return (null == model) ? null : new CreateInstanceDelegate (new InstanceCreator (model).CreateECInstance);
            }

        /// <summary>
        /// Get the Handler for this XAttribute
        /// </summary>
        /// <returns>The XAttribute Handler</returns>
        unsafe public static Bentley.Ustn.Element.XAttributeHandler* GetHandler()
            {
            return (XAttributeHandler*)ECXASchemaExternalHandler.GetECXASchemaExternalHandler();
            }

        /// <summary>
        /// Construct a ECXASchemaExternalAccessor with data about an ECSchema.
        /// </summary>
        /// <param name="schemaName">(Required) Name of the schema referred to by this accessor. </param>
        /// <param name="versionMajor">(Required) The major version of the schema.</param>
        /// <param name="versionMinor">(Required) The minor version of the schema.</param>
        /// <param name="instanceData">(Optional) Byte array that represents the native ECInstance that can access the schema dynamically.</param>
        public ECXASchemaExternalAccessor (string schemaName, int versionMajor, int versionMinor, byte[] instanceData)
            {
            m_schemaName    = schemaName;
            m_versionMajor  = versionMajor;
            m_versionMinor  = versionMinor;
            m_instanceData  = instanceData;
            }

        /// <summary>
        /// Access the name of the ECSchema whose name this ECXASchemaExternalAccessor holds.
        /// </summary>
        /// <returns>The ECSchema name.</returns>
        public string GetSchemaName()
            {
            return m_schemaName;
            }


        /// <summary>
        /// Get the ECInstance based on the current data contained in this ECXASchemaExternalAccessor, using an ECSchema that was located beforehand.
        /// </summary>
        /// <param name="schema">Previously located ECSchema.</param>
        /// <param name="filter">An IECDeserializationFilter that will be used only to filter the instance. It is OK to pass null.</param>
        /// <param name="model">If set, the ReferenceObject property of IECInstance will be set to this value.</param>
        /// <returns>The new IECInstance object, or null.</returns>
        public Bentley.ECObjects.Instance.IECInstance GetInstance (Bentley.ECObjects.Schema.IECSchema schema, Bentley.ECObjects.XML.IECDeserializationFilter filter, ModelReference model)
            {
            if (null != m_instanceData)
                {
                ECInstanceBinaryReader instanceReader = new ECInstanceBinaryReader (filter);
                try
                    {
                    IECInstance instance = instanceReader.DeserializeInstance (m_instanceData, schema, null, GetECInstanceCreateDelegate (model));

                    return instance;
                    }
                catch (ECObjectsException e)
                    {
                    HandlingPolicy.Apply (e);  // rethrow if HandlingPolicy not set to ExceptionHandlingPolicy.LogOnly
                    }
                }
            return null;
            }

        /// <summary>
        /// Locates the ECSchema this accessor refers to and gets the ECInstance from the stored data.
        /// </summary>
        /// <param name="filter">Used to accept the schema and to filter the instance. It is OK to pass null.</param>
        /// <param name="userObj">Passed as the context when locating the ECSchema</param>
        /// <param name="model">If set, the ReferenceObject property of IECInstance will be set to this value. Otherwise the ReferenceObject property will not be set.</param>
        /// <param name="extendedParameters">If it holds an entry for missing external schemas, the names of schemas that could not be located are added to it.</param>
        /// <returns>The new IECInstance object, or null.</returns>
        public IECInstance GetECInstance (IECDeserializationFilter filter, object userObj, ModelReference model, Bentley.Collections.IExtendedParameters extendedParameters)
            {
            if (null == m_instanceData)
                return null;

            string   schemalookupName = m_schemaName;
            if (null == schemalookupName)
                {
                s_log.error ("Unable to get ECSchema name for ECXAttribute.");
                return null;
                }

            // The match type is Latest, so a newer compatible schema can be returned rather than
            // the exact stored version.
            Bentley.ECObjects.Schema.IECSchema   schema = Bentley.ECObjects.ECObjects.LocateSchema (schemalookupName, m_versionMajor, m_versionMinor, Bentley.ECObjects.Schema.SchemaMatchType.Latest, null, userObj);
            if (null == schema)
                {
                s_log.error ("Unable to locate ECSchema '" + schemalookupName + "' for ECXAttribute.");

                if (null != extendedParameters)
                    {
                    IDictionary<string, string> missingSchemaNames;
                    // Names are only recorded when the caller has already put the key in the
                    // parameters. A null value under that key is replaced by a new dictionary.
                    if (extendedParameters.TryGetValueAs<IDictionary<string, string>> (ECXAttributes.MISSING_EXTERNAL_SCHEMAS, out missingSchemaNames))
                        {
                        if (null == missingSchemaNames)
                            {
                            missingSchemaNames = new Dictionary<string, string> ();
                            extendedParameters[ECXAttributes.MISSING_EXTERNAL_SCHEMAS] = missingSchemaNames;
                            }
                        String fullSchemaName = Bentley.ECObjects.ECObjects.FormatFullSchemaName (schemalookupName, m_versionMajor, m_versionMinor);
                        // The full name is used as both key and value, so each missing schema is
                        // listed once.
                        missingSchemaNames[fullSchemaName] = fullSchemaName;    // dictionary version of HashSet
                        }
                    }

                return null;
                }

            // The schema filter runs only after the schema is found, so a rejected schema is not
            // reported as missing.
            if (null != filter && false == filter.AcceptableSchema (schema))
                 return null;

             ECInstanceBinaryReader instanceReader = new ECInstanceBinaryReader (filter);
            try
                {
                 IECInstance instance = instanceReader.DeserializeInstance (m_instanceData, schema, null, GetECInstanceCreateDelegate (model));

                return instance;
                }
            catch (ECObjectsException e)
                {
                HandlingPolicy.Apply (e);  // rethrow if HandlingPolicy not set to ExceptionHandlingPolicy.LogOnly
                }
            return null;
            }

        /// <summary>
        /// After calling this method, the object holds the name and version of the given schema; the ECXAttribute has to be saved again so that
        /// the file refers to that schema.
        /// </summary>
        /// <param name="schema">The schema whose name and version are taken over.</param>
        public void OverrideSchema (IECSchema schema)
            {
            // Only name and version change; the instance bytes stay and are read later against the
            // new schema.
            m_schemaName = schema.Name;
            m_versionMajor = schema.VersionMajor;
            m_versionMinor = schema.VersionMinor;
            }

        private static ILogger  s_log = LoggerFactory.createLogger ("ECXAttributes");
       }
   }
