using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;

namespace Bentley.ECXAttributes
    {
    /// <summary>
    /// This is a general Exception that indicates something has gone wrong in our code.
    /// </summary>
    public class ECXAttributesException : System.ApplicationException
        {
        public ECXAttributesException (String msg) : base (msg) { }

        /// <summary>
        /// This Exception says the supplied schema causes problems
        /// </summary>
        public class SchemaInvalid : ECXAttributesException
            {
            public SchemaInvalid (String msg) : base (msg) { }
            }

        /// <summary>
        /// This Exception says the schema you are trying to import already exists
        /// </summary>
        public class SchemaAlreadyPresent : ECXAttributesException
            {
            public SchemaAlreadyPresent (String msg) : base (msg) { }
            }

        /// <summary>
        /// This Exception says something is wrong with the supplied schema and it couldn't be imported.
        /// </summary>
        public class FailedToImportSchema : ECXAttributesException
            {
            public FailedToImportSchema (String msg) : base (msg) { }
            }
        /// <summary>
        /// This Exception says the instance you are trying to attach is already attached (and should be updated instead).
        /// </summary>
        public class InstanceAlreadyPresent : ECXAttributesException
            {
            public InstanceAlreadyPresent (String msg) : base (msg) { }
            } // InstanceAlreadyPresent

        /// <summary>
        /// This Exception says something is wrong with the supplied instance and it couldn't be attached.
        /// </summary>
        public class InstanceInvalid : ECXAttributesException
            {
            public InstanceInvalid (String msg) : base (msg) { }
            }
        } // ECXAttributesException

    public class MicroStationSchemaFileLocater : SchemaFileLocater
        {
        public MicroStationSchemaFileLocater()
            {
            }
        } // MicroStationSchemaFileLocater
    /// <summary>
    /// ECXAttributeChangedArgs is a message sent to IECXAttributeChangeHandler upon changes to an ECXAttribute.
    /// </summary>
    /// <seealso cref="IECXAttributeChangeHandler"/>
    /// <seealso cref="ECXAttributeChangeHandler_Test"/>
    public class ECXAttributeChangedArgs
        {
        private IECInstance _oldInstance = null;
        private IECInstance _newInstance = null;
        unsafe private IElementRef* _elemRef = null;
        private int _xAttrId = 0;

        internal unsafe ECXAttributeChangedArgs (IECInstance oldInstance, IECInstance newInstance,
                                                 IElementRef* elemRef, int xAttrId)
            {
            _oldInstance = oldInstance;
            _newInstance = newInstance;
            _elemRef = elemRef;
            _xAttrId = xAttrId;
            } // constructor

        /// <summary>
        /// Gets the instance being replaced, or null if ECXAttributes is being added.
        /// </summary>
        public IECInstance OldInstance
            {
            get { return _oldInstance; }
            } // OldInstance

        /// <summary>
        /// Gets the instance that was just inserted or updated.
        /// </summary>
        public IECInstance NewInstance
            {
            get { return _newInstance; }
            } // NewInstance

        /// <summary>
        /// Gets the DgnModel element containing XAttributes that were just updated.
        /// </summary>
        unsafe public IElementRef* ElemRef
            {
            get { return _elemRef; }
            } // ElemRef

        /// <summary>
        /// Gets the ECXAttibute's id (unique only within the context of the DgnModel in ElemRef).
        /// </summary>
        public int XAttrId
            {
            get { return _xAttrId; }
            } // XAttrId
        } // ECXAttributeChangedArgs

    /// <summary>
    /// ECXAttributeDeleteledArgs is a message sent to IECXAttributeChangeHandler upon deletion of an ECXAttribute.
    /// </summary>
    /// <seealso cref="IECXAttributeChangeHandler"/>
    /// <seealso cref="ECXAttributeChangeHandler_Test"/>
    public class ECXAttributeDeletedArgs
        {
        private IECInstance _instance = null;
        unsafe private IElementRef* _elemRef = null;
        private int _xAttrId = 0;

        internal unsafe ECXAttributeDeletedArgs (IECInstance instance, IElementRef* elemRef, int xAttrId)
            {
            _instance = instance;
            _elemRef = elemRef;
            _xAttrId = xAttrId;
            } // constructor

        /// <summary>
        /// Gets the instance being deleted
        /// </summary>
        public IECInstance Instance
            {
            get { return _instance; }
            } // Instance

        /// <summary>
        /// Gets the DgnModel element containing XAttributes that were just updated.
        /// </summary>
        unsafe public IElementRef* ElemRef
            {
            get { return _elemRef; }
            } // ElemRef

        /// <summary>
        /// Gets the ECXAttibute's id (unique only within the context of the DgnModel in ElemRef).
        /// </summary>
        public int XAttrId
            {
            get { return _xAttrId; }
            } // XAttrId
        } // ECXAttributeDeletedArgs

    /// <summary>
    /// This class serves as a registry for IECXAttributeChangeHandlers, and is responsible for notifying them about changes to ECXAttributes.
    /// </summary>
    /// <seealso cref="IECXAttributeChangeHandler"/>
    /// <seealso cref="ECXAttributeHandlerManager_Test"/>
    public class ECXAttributeHandlerManager
        {
        #region ECXHandlerManager registration logic

        // provides fast lookup to the right handler
        private static Dictionary<string, IECXAttributeChangeHandler> s_handlerMap = null;

        // NOTE: Schema name can NOT contain "_$_". That is not a valid character in a schema name, but we
        //  should check for existance of that just in case.

        /// <summary>
        /// Returns the concatenation of the schema name and class name.
        /// If the class name is null, returns just the schema name.
        /// </summary>
        /// <param name="schemaName">The name of the schema containing the class</param>
        /// <param name="className">The class name</param>
        /// <returns>The hash key for the given schema and class</returns>
        static private string GetKey (string schemaName, string className)
            {
            // Example: schema "Plant", class "Pump" gives key "Plant_$_Pump"; a null class gives
            // just "Plant", which is the schema-wide registration key.
            return (null == className ? schemaName : String.Format ("{0}_$_{1}", schemaName, className));
            } // GetKey

        /// <summary>
        /// Try to find a handler for the ECXAttribute change.
        /// Looks first for an exact schema/class match and secondarily for a schema-only handler. 
        /// </summary>
        /// <param name="instance">The instance containing the ECClass/Schema info</param>
        /// <returns>The registered handler, or null if none is found</returns>
        static private IECXAttributeChangeHandler GetHandler (IECInstance instance)
            {
            // Returns null both for a null instance and when no handler has ever been registered,
            // since the map is only created on first registration.
            if (null != instance && null != s_handlerMap)
                {
                IECClass ecClass = instance.ClassDefinition;
                string schemaName = ecClass.Schema.Name;

                string key = GetKey (schemaName, ecClass.Name);
                IECXAttributeChangeHandler xAttrChangeHandler = null;

                // Exact schema-plus-class key is tried first so a class-specific handler wins over
                // a schema-wide one; only on a miss does the schema-only key (no "_$_" suffix) get
                // consulted.
                if (!s_handlerMap.TryGetValue (key, out xAttrChangeHandler))
                    {
                    // if we didn't find a value based on schema and class name, look for one based on schema name only
                    // It's important for this method to do the class name only first, since you can end up overriding the schema+class with just the schema
                    s_handlerMap.TryGetValue (GetKey (schemaName, null), out xAttrChangeHandler);
                    }

                return xAttrChangeHandler;
                }
            else
                return null;
            } // GetHandler

        #endregion

        /// <summary>
        /// This method is called <b>before</b> the affected ECXAttribute is actually replaced.  New information is obtained from argument newInstance,
        /// while old information is obtained from argument elemRef/xAttrId.
        /// </summary>
        /// <param name="oldInstance">The instance being replaced.</param>
        /// <param name="newInstance">The new instance to attach to the element.</param>
        /// <param name="elemRef">The ElementRef containing the affected ECXAttribute.</param>
        /// <param name="xAttrId">The transient ID of the instance being updated in this model.</param>
        /// <remarks>In the current implementation, <i>oldInstance</i> and <i>newInstance</i> always have the <b>same</b> ECClass!
        /// <br>Callers must have a .MDL application lock to use function safely.</remarks>
        internal static unsafe void OnECXAttributeChanged (IECInstance oldInstance, IECInstance newInstance,
                                                           IElementRef* elemRef, int xAttrId)
            {
            // Handler lookup uses the old instance's class; this relies on old and new instances
            // sharing the same ECClass, so a handler for the new class alone would not be reached.
            IECXAttributeChangeHandler xAttrChangeHandler = GetHandler(oldInstance);

            if (null != xAttrChangeHandler)
                xAttrChangeHandler.ECXAttributeChanged (new ECXAttributeChangedArgs (oldInstance, newInstance, elemRef, xAttrId));
            } // OnECXAttributeChanged

        /// <summary>
        /// This method is called <b>before</b> the affected ECXAttribute is actually removed from elemRef.  Information for elemRef/xAttrId is currently available.
        /// </summary>
        /// <param name="instance">The ECXAttribute instance being deleted.</param>
        /// <param name="elemRef">The ElementRef containing the affected ECXAttribute.</param>
        /// <param name="xAttrId">The transient ID of the instance being removed from this model.</param>
        /// <remarks>Callers must have a .MDL application lock to use function safely.</remarks>
        internal static unsafe void OnECXAttributeDeleted (IECInstance instance, IElementRef* elemRef, int xAttrId)
            {
            IECXAttributeChangeHandler xAttrChangeHandler = GetHandler(instance);

            if (null != xAttrChangeHandler)
                xAttrChangeHandler.ECXAttributeDeleted (new ECXAttributeDeletedArgs (instance, elemRef, xAttrId));
            }

        /// <summary>
        /// Gets a value indicating if any handlers have been set.
        /// Useful to avoid lots of "wasted" calls to RTS if nobody is paying attention to us.
        /// </summary>
        public static bool AnyHandlers
            {
            // True only once at least one key exists; callers can skip building change
            // notifications entirely when this is false.
            [return: MarshalAs (UnmanagedType.U1)]
            get { return (null != s_handlerMap && 0 != s_handlerMap.Count); }
            } // AnyHandlers

        /// <summary>
        /// Use this method to set a new ECXAttributeChangeHandler.  Any existing handler is registered is returned by this method.
        /// </summary>
        /// <param name="schemaName">Restricts the new handler to only receive messages for ECXAttributes of the given Schema.</param>
        /// <param name="className">Optionally restricts the new handler to only receive messages for ECXAttributes of the given Class name.</param>
        /// <param name="handler">The new ECXAttribute handler.</param>
        /// <returns>The IECXAttributeChangeHandler previously registered to handle ECXAttributes changes.
        /// If schemaName/className combination was not registered to a handler, "null" is returned.</returns>
        public static IECXAttributeChangeHandler RegisterHandler (string schemaName, string className, IECXAttributeChangeHandler handler)
            {
            IECXAttributeChangeHandler prevHandler = null;
            if (null == s_handlerMap)
                s_handlerMap = new Dictionary<string, IECXAttributeChangeHandler>();

            string key = GetKey (schemaName, className);

            prevHandler = null;
            // TryGetValue leaves prevHandler null on a miss, so a first registration returns null;
            // the indexer then overwrites any existing entry instead of throwing as Add would.
            s_handlerMap.TryGetValue (key, out prevHandler);

            // Registering a null handler keeps the key in the map, so AnyHandlers stays true even
            // though GetHandler will then return null for that key.
            s_handlerMap[key] = handler;

            return prevHandler;
            } // RegisterHandler
        } // ECXAttributeHandlerManager

    public abstract class SchemaCacheAdapter
        {
        public abstract string GetKeyForSchema (IECSchema schema);
        public abstract IECSchema GetSchemaByKey (string schemaKey);

        unsafe DgnCache* m_dgnCache;
        public unsafe SchemaCacheAdapter()
            {
            this.m_dgnCache = null;
            }
        public virtual string ParseKeyForSchema (string potencialSchemaKey)
            {
            return potencialSchemaKey;
            }
        public virtual unsafe DgnCache* GetDgnCache ()
            {
            return m_dgnCache;
            }
        public virtual unsafe void SetDgnCache (DgnCache* dgnCache)
            {
            this.m_dgnCache = dgnCache;
            }
        }

    public partial class SupplementedSchemaInfo
        {

        static Bentley.Logging.ILogger s_log = Bentley.Logging.LoggerFactory.createLogger ("SupplementedSchemaInfo");

        private static Bentley.Logging.ILogger Log
            {
            get { return SupplementedSchemaInfo.s_log; }
            }


        List<string> m_supplementalSchemaKeys;
        IECSchema m_supplementedSchema;
        SchemaCacheAdapter m_schemaCacheAdapter;

        public SupplementedSchemaInfo (string supplementalSchemaKey, SchemaCacheAdapter schemaCacheAdapter)
            {
            this.m_schemaCacheAdapter = schemaCacheAdapter;
            m_supplementalSchemaKeys = new List<string>();
            AddSupplementalSchemaKey(supplementalSchemaKey);
            }
        public SupplementedSchemaInfo (IECSchema primarySchema, SchemaCacheAdapter schemaCacheAdapter)
            {
            this.m_schemaCacheAdapter = schemaCacheAdapter;
            m_supplementalSchemaKeys = new List<string>();
            SetPrimarySchema(primarySchema);
            }
        public void AddSupplementalSchemaKey (string supplementalSchemaKey)
            {
            if (!m_supplementalSchemaKeys.Contains (supplementalSchemaKey))
                {
                m_supplementalSchemaKeys.Add (supplementalSchemaKey);
                // Any newly added key invalidates the merged schema so the next
                // GetSupplementedSchema rebuilds it; a duplicate key leaves the cache intact.
                m_supplementedSchema = null;
                }
            }
        public void SetPrimarySchema (IECSchema primarySchema)
            {
            // Only a primary schema that lists supplemental names contributes keys; with no names
            // the cached supplemented schema is left as is.
            if (null != primarySchema.SupplementalInformation.SupplementalSchemaNames && primarySchema.SupplementalInformation.SupplementalSchemaNames.Length > 0)
                {
                int prevCount = m_supplementalSchemaKeys.Count;
                for (int i = 0; i < primarySchema.SupplementalInformation.SupplementalSchemaNames.Length; i++)
                    AddSupplementalSchemaKey (m_schemaCacheAdapter.ParseKeyForSchema (primarySchema.SupplementalInformation.SupplementalSchemaNames[i]));

                // The primary schema is stored directly as the supplemented result only when no
                // keys existed before or no new keys were added; otherwise the cache stays null so
                // the next request rebuilds it with the new supplements.
                if (prevCount == 0 || prevCount == m_supplementalSchemaKeys.Count)
                    {
                    if (null == m_supplementedSchema)
                        m_supplementedSchema = primarySchema;
                    }
                }
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public bool TryRemoveFromSupplementalSchemaContext (string supplementalSchemaKey)
            {

            if (m_supplementalSchemaKeys.Contains (supplementalSchemaKey))
                {
                m_supplementalSchemaKeys.Remove(supplementalSchemaKey);
                // Removing a key invalidates the merged schema for the same reason adding one
                // does.
                m_supplementedSchema = null;
                return true;
                }
            return false;
            }
        public IECSchema GetSupplementedSchema (IECSchema primarySchema)
            {
            SupplementedSchemaInfo.s_log.debug ("Trying to return cached supplemented schema for: " + primarySchema.FullName);

            // The merged schema is built lazily and reused until a key is added or removed.
            if (null == m_supplementedSchema)
                {
                IECSchema supplementedSchema = BuildSupplementedSchema(primarySchema);
                m_supplementedSchema = supplementedSchema;
                
                // Records the primary schema on the merged schema so the primary can be recovered
                // from it later.
                Bentley.Collections.NamedValueAccessor<PrimarySchemaAccessor, IECSchema>.SetIn ((Bentley.Collections.IExtendable)supplementedSchema, primarySchema);
                }

            return m_supplementedSchema;
            }
        public IList<IECSchema> GetSuitableSupplementalSchemas (IECSchema primarySchema)
            {
            return GetSuitableSupplementalSchemas (primarySchema.FullName);
            }
        public IList<IECSchema> GetSuitableSupplementalSchemas (string primarySchemaFullName)
            {
            SupplementedSchemaInfo.s_log.debug("Getting supplemental schemas for: " + primarySchemaFullName);

            List<IECSchema> supplementalSchemas = new List<IECSchema>();
            List<string> malconfiguredSchemaKeys = new List<string>();

            // Keys the cache adapter cannot resolve are collected rather than removed here,
            // because removing from the list while enumerating it would throw.
            foreach (string schemaKey in m_supplementalSchemaKeys)
                {
                IECSchema supplementalSchema = m_schemaCacheAdapter.GetSchemaByKey (schemaKey);
                if (null != supplementalSchema)
                    {
                    supplementalSchemas.Add (supplementalSchema);
                    }
                else
                    malconfiguredSchemaKeys.Add (schemaKey);
                }

            // go through the malconfigured
            foreach (string malconfiguredSchemaKey in malconfiguredSchemaKeys)
                TryRemoveFromSupplementalSchemaContext (malconfiguredSchemaKey);

            if (null != supplementalSchemas && supplementalSchemas.Count >= 1)
                {
                string schemaName;
                int versionMajor;
                int versionMinor;
                // The full name is split into name and major/minor version so the builder can pick
                // only supplements that target this primary version.
                Bentley.ECObjects.ECObjects.ParseFullSchemaName(out schemaName, out versionMajor, out versionMinor, primarySchemaFullName);


                IList<IECSchema> suitableSupplementalSchemas  = SupplementedSchemaBuilder.BuildListOfSupplementalSchemas(schemaName, versionMajor, versionMinor, supplementalSchemas, null);
                if (null != suitableSupplementalSchemas && suitableSupplementalSchemas.Count >= 1)    
                    return suitableSupplementalSchemas;
                else
                    {
                    SupplementedSchemaInfo.s_log.debug("No suitable supplemental schemas were found for schema: " + primarySchemaFullName);
                    // Callers get null rather than an empty list both when nothing resolves and
                    // when nothing is suitable.
                    return null;
                    }
                }
            else
                SupplementedSchemaInfo.s_log.debug("No supplemental schemas were found for schema: " + primarySchemaFullName);

            return null;
            }
        }

    public class SupplementedSchemasManager
        {
        Dictionary<String, SupplementedSchemaInfo >m_supplementedSchemaInfoMap;
        SchemaCacheAdapter m_schemaCacheAdapter;
        public SupplementedSchemasManager (SchemaCacheAdapter schemaCacheAdapter)
            {
            m_supplementedSchemaInfoMap = new Dictionary<string, SupplementedSchemaInfo>();
            m_schemaCacheAdapter = schemaCacheAdapter;
            }
       
        internal void ProcessSchema(IECSchema schema)
            {
            SupplementedSchemaInfo supplementedSchemaInfo = null;
            SupplementalSchemaMetaData supplementalSchemaMetaData;
            string primarySchemaFullName;
            // A supplemental schema is filed under the full name of the primary it targets, so
            // supplements may arrive before their primary and still be grouped together.
            if (SupplementalSchemaMetaData.TryGetFromSchema(schema, out supplementalSchemaMetaData))
                {
                // Example: primary "Plant" version 1.2 yields the same key string as that
                // primary's own FullName, which is what GetSupplementedSchema looks up.
                primarySchemaFullName = Bentley.ECObjects.ECObjects.FormatFullSchemaName(supplementalSchemaMetaData.PrimarySchemaName, supplementalSchemaMetaData.PrimarySchemaMajorVersion, supplementalSchemaMetaData.PrimarySchemaMinorVersion);
                string supplementalSchemaKey = m_schemaCacheAdapter.GetKeyForSchema(schema);
                supplementedSchemaInfo = null;
                if (!m_supplementedSchemaInfoMap.TryGetValue(primarySchemaFullName, out supplementedSchemaInfo))
                    m_supplementedSchemaInfoMap.Add (primarySchemaFullName, new SupplementedSchemaInfo (supplementalSchemaKey, m_schemaCacheAdapter));
                else
                    supplementedSchemaInfo.AddSupplementalSchemaKey (supplementalSchemaKey);
                }
            else if (schema.IsSupplemented)
                {
                string schemaName = schema.FullName;
                supplementedSchemaInfo = null;
                if (!m_supplementedSchemaInfoMap.TryGetValue(schemaName, out supplementedSchemaInfo))
                    m_supplementedSchemaInfoMap.Add (schemaName, new SupplementedSchemaInfo (schema, m_schemaCacheAdapter));
                else
                    supplementedSchemaInfo.SetPrimarySchema (schema);
                }            
            }
        internal unsafe IECSchema GetSupplementedSchema(IECSchema schema, DgnCache* dgnCache)
            {
            SupplementedSchemaInfo supplementedSchemaInfo = null;

            if (m_supplementedSchemaInfoMap.TryGetValue(schema.FullName, out supplementedSchemaInfo))
                {
                // The adapter's DgnCache is only replaced when one is supplied, so a null argument
                // keeps the previously set cache for key resolution.
                if (null != dgnCache)
                    m_schemaCacheAdapter.SetDgnCache(dgnCache);

                return supplementedSchemaInfo.GetSupplementedSchema(schema);
                }

            // A schema with no tracked supplements is returned unchanged.
            return schema;
            }
        internal void Clear()
            {
            m_supplementedSchemaInfoMap.Clear();
            }
        internal void Remove(string schemaFullName)
            {

            // A primary's full name removes its whole entry; otherwise the name is treated as a
            // supplemental key and removed from the first entry that holds it.
            if (m_supplementedSchemaInfoMap.ContainsKey(schemaFullName))
                {
                m_supplementedSchemaInfoMap.Remove(schemaFullName);
                }
            else
                {
                foreach (SupplementedSchemaInfo supplementalSchemaInfo in m_supplementedSchemaInfoMap.Values)
                    {
                    if (supplementalSchemaInfo.TryRemoveFromSupplementalSchemaContext(schemaFullName))
                        {
                        break;
                        }
                    }
                }
            }
        internal IList<IECSchema> GetSupplementalSchemas(string primarySchemaFullName)
            {
            SupplementedSchemaInfo supplementedSchemaInfo = null;
            if (m_supplementedSchemaInfoMap.TryGetValue(primarySchemaFullName, out supplementedSchemaInfo))
                {
                return supplementedSchemaInfo.GetSuitableSupplementalSchemas (primarySchemaFullName);
                }

            return null;
            }
        }




    /// <summary>
    /// Accepts only the schema and class of the instance being updated, and accepts a property only
    /// if the existing instance has no value for it, so deserializing does not overwrite set
    /// values.
    /// </summary>
    internal class UpdateInstanceFilter : IECDeserializationFilter
        {
        IECInstance m_iecInstance;
        ECInstance m_ecInstance;
        String m_acceptableSchemaFullName;
        String m_acceptableClassName;
        IECClass m_acceptableClass;

        public UpdateInstanceFilter(IECInstance iecInstance)
            {
            this.m_iecInstance = iecInstance;
            this.m_ecInstance = iecInstance as ECInstance;
            IECClass ecClass = iecInstance.ClassDefinition;
            this.m_acceptableClass = ecClass;
            m_acceptableClassName = ecClass.Name;
            m_acceptableSchemaFullName = m_acceptableClass.Schema.FullName;
            }

        [return: MarshalAs (UnmanagedType.U1)]
        public virtual bool AcceptableSchema(IECSchema schema)
            {
            if (null == schema)
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("schema"));

            return (m_acceptableSchemaFullName == schema.FullName);

            }

        [return: MarshalAs (UnmanagedType.U1)]
        public virtual bool AcceptableClass (IECSchema schema, String className)
            {
            if (null == schema)
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("schema"));

            if (null == className)
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("className"));

            return (m_acceptableSchemaFullName == schema.FullName && m_acceptableClassName == className);
            }

        [return: MarshalAs (UnmanagedType.U1)]
        public virtual bool AcceptableProperty(IECNamedValueContainer container, String propertyName)
            {

            // Properties not defined on the class are accepted.
            IECProperty property = m_acceptableClass[propertyName];
            if (null == property)
                return true;

            // Read-only properties are always accepted, since the instance cannot otherwise
            // receive their values.
            if (property.IsReadOnly)
                return true;

            // A calculated property is accepted when the instance holds no stored value for it;
            // this check only applies when the instance is an ECInstance.
            if (null != m_ecInstance)
                if (Bentley.ECObjects.Standards.EncapsulatedECCustomAttribute<IECProperty, Bentley.ECObjects.Standards.CalculatedECPropertySpecification>.ExistsOn(property))
                    if (!m_ecInstance.PropertyValueCollection.ContainsKey(propertyName))
                        return true;

            IECValue ecValue = m_iecInstance.FindPropertyValue(propertyName, false, false, false);
            // A property that already has a value is rejected so the update keeps the current
            // value.
            return (null == ecValue);
            }
        }
    /// <summary>
    /// ECXADgnFileLocateContext is used to pass state to an IDgnFileLocater.
    /// </summary>
    internal class ECXADgnFileLocateContext
        {
        unsafe private IElementRef* m_outputElementRef;
        unsafe private DgnCache* m_inputDgnCache;
        private bool m_inputUseSharedSchemaCache;
        string m_schemaNameForOutputElementRef;
        bool m_skipSchemaDiscovery;

        unsafe internal ECXADgnFileLocateContext (DgnCache* dgnCache, string schemaNameForOutputElementRef, [MarshalAs (UnmanagedType.U1)] bool useSharedSchemaCache)
            {
            m_inputDgnCache = dgnCache;
            m_inputUseSharedSchemaCache = useSharedSchemaCache;
            m_schemaNameForOutputElementRef = schemaNameForOutputElementRef;
            m_outputElementRef = null;
            m_skipSchemaDiscovery = false;
            }

        /// <summary>
        /// Leaves the target schema name null, so SetElementRefIfSchemaNameMatches accepts every
        /// schema.
        /// </summary>
        unsafe internal ECXADgnFileLocateContext (DgnCache* dgnCache, [MarshalAs (UnmanagedType.U1)] bool useSharedSchemaCache)
            {
            m_inputDgnCache = dgnCache;
            m_inputUseSharedSchemaCache = useSharedSchemaCache;
            m_outputElementRef = null;
            m_skipSchemaDiscovery = false;
            }

        unsafe internal IElementRef* SchemaElementRef
            {
            get { return this.m_outputElementRef; }
            set { m_outputElementRef = value; }
            }

        unsafe internal DgnCache* DgnCache
            {
            get { return this.m_inputDgnCache; }
            }

        internal bool UseSharedSchemaCache
            {
            [return: MarshalAs (UnmanagedType.U1)] get { return m_inputUseSharedSchemaCache; }
            }

        internal string SchemaNameForOutputElementRef
            {
            get { return m_schemaNameForOutputElementRef; }
            set { m_schemaNameForOutputElementRef = value; }
            }

        [return: MarshalAs (UnmanagedType.U1)]
        unsafe internal bool SetElementRefIfSchemaNameMatches (string schemaName, IElementRef* schemaElementRef)
            {
            string schemaNameForOutputElementRef = m_schemaNameForOutputElementRef;

            // A null target schema name matches any schema, so the first call wins and later calls
            // overwrite it with each new element.
            bool writeThisOne = ((null == schemaNameForOutputElementRef) || (schemaName == schemaNameForOutputElementRef));

            if (!writeThisOne)
                return false;

            m_outputElementRef = schemaElementRef;
            return true;
            }
        internal bool SkipSchemaDiscovery
            {
            [return: MarshalAs (UnmanagedType.U1)] get { return m_skipSchemaDiscovery; }
            [param: MarshalAs (UnmanagedType.U1)] set { m_skipSchemaDiscovery = value; }
            }
        } // ECXADgnFileLocateContext

    /// <summary>
    /// This class manages per-file in-memory ECSchema cache.
    /// Caller must obtain the MDL lock if one wishes to avoid reentrancy issues across callbacks (and even if one does not!).
    /// </summary>
    internal partial class ECXASchemaCache
        {
        Hashtable m_fileToCache;   // track in-memory caches per DgnFile
        public ECXASchemaCache ()
            {
            this.m_fileToCache = new Hashtable();
            }

        /// <summary>
        /// Adding also tags the schema with the file's name as its location.
        /// </summary>
        unsafe public void AddSchemaToPerFileCache (IntPtr dgnFile, IElementRef* schemaElementRef, IECSchema schema)
            {
            GetOrCreatePerFileCache (dgnFile).AddSchema (schemaElementRef, schema);
            ECXAttributes.AddLocationToSchema (ECXAttributes.GetFileName ((DgnFile*)dgnFile.ToPointer()), schema);
            }

        unsafe public IECSchema FindSchemaInPerFileCacheByName (IElementRef** pSchemaElementRef, UInt64* elementId, DgnFile* dgnFile, string schemaName)
            {
            IntPtr key = new IntPtr (dgnFile);
            // Caches are keyed by the DgnFile pointer; a file with no cache yields null rather
            // than creating one.
            ECXADgnFileSchemaCache dgnFileSchemaCache = m_fileToCache[key] as ECXADgnFileSchemaCache;
            if (null != dgnFileSchemaCache)
                return dgnFileSchemaCache.SchemaFromName (elementId, pSchemaElementRef, schemaName);

            return null;
            }

        unsafe public IECSchema GetSupplementedSchemaFromPerFileCache(DgnFile* dgnFile, IECSchema schema)
            {
            IntPtr key = new IntPtr(dgnFile);
            ECXADgnFileSchemaCache dgnFileSchemaCache = m_fileToCache[key] as ECXADgnFileSchemaCache;
            if (null != dgnFileSchemaCache)
                {
                DgnCache* dgnCache = Module1.dgnFileObj_getNonModelCache(dgnFile);
                return dgnFileSchemaCache.GetSupplementedSchema(schema, dgnCache);
                }

            return schema;
            }

        unsafe public IECSchema FindSchemaInPerFileCacheByElementId (DgnFile* dgnFile, UInt64 elementId)
            {
            IntPtr key = new IntPtr (dgnFile);
            ECXADgnFileSchemaCache dgnFileSchemaCache = m_fileToCache[key] as ECXADgnFileSchemaCache;
            if (null != dgnFileSchemaCache)
                return dgnFileSchemaCache.SchemaFromElementId (elementId, dgnFile);

            return null;
            }

        unsafe public string FindSchemaFullNameInPerFileCacheByElementId(DgnFile* dgnFile, UInt64 elementId)
            {
            IntPtr key = new IntPtr(dgnFile);
            ECXADgnFileSchemaCache dgnFileSchemaCache = m_fileToCache[key] as ECXADgnFileSchemaCache;
            if (null != dgnFileSchemaCache)
                return dgnFileSchemaCache.SchemaFullNameFromElementId(elementId);

            // A file with no cache yields an empty string here, unlike the lookups above which
            // return null.
            return string.Empty;
            }

        unsafe internal void SetSchemaPersistence(DgnCache* dgnCache, string schemaFullName, IElementRef* schemaElementRef)
            {
            IntPtr dgnFilePtr = new IntPtr(Module1.dgnCache_getDgnFile(dgnCache));

            // Persistence changes create the per-file cache on demand, so a file can gain a cache
            // before any schema is added to it.
            ECXADgnFileSchemaCache cache = GetOrCreatePerFileCache(dgnFilePtr);
            cache.SetSchemaPersistenceInCache(schemaFullName, schemaElementRef);
            }

        unsafe internal void ClearSchemaPersistenceCache(DgnCache* dgnCache, string schemaFullName)
            {
            IntPtr dgnFilePtr = new IntPtr(Module1.dgnCache_getDgnFile(dgnCache));

            ECXADgnFileSchemaCache cache = GetOrCreatePerFileCache(dgnFilePtr);
            cache.ClearSchemaPersistenceFromCache(schemaFullName);
            }
        public unsafe void ClearPerFileCache (DgnFile* dgnFile)
            {
            if (ECXAttributes.Log.isSeverityEnabled (Bentley.Logging.SEVERITY.LOG_TRACE))
                ECXAttributes.Log.trace ("ClearPerFileCache called for " + ECXAttributes.GetFileName (dgnFile));

            IntPtr key = new IntPtr (dgnFile);

            ECXADgnFileSchemaCache dgnFileSchemaCache = m_fileToCache[key] as ECXADgnFileSchemaCache;
            if (null != dgnFileSchemaCache)
                {
                // The per-file cache is cleared before being dropped from the map so its contents
                // are released even if others still reference it.
                dgnFileSchemaCache.Clear ();
                m_fileToCache.Remove (key);
                if (ECXAttributes.Log.isSeverityEnabled (Bentley.Logging.SEVERITY.LOG_TRACE))
                    ECXAttributes.Log.trace("ClearPerFileCache cleared ECXADgnFileSchemaCache for " + ECXAttributes.GetFileName(dgnFile));
                }
            }

        internal unsafe IList<string> GetSupplementalSchemaNamesFromPerFileCache(DgnFile* dgnFile, string fullSchemaName)
            {
            IntPtr key = new IntPtr(dgnFile);
            ECXADgnFileSchemaCache dgnFileSchemaCache = m_fileToCache[key] as ECXADgnFileSchemaCache;
            if (null != dgnFileSchemaCache)
                {
                DgnCache* dgnCache = Module1.dgnFileObj_getNonModelCache(dgnFile);
                return dgnFileSchemaCache.GetSupplementalSchemaNamesByFullName(fullSchemaName);
                }

            return null;
            }

        internal unsafe IECSchema FindSchemaInAnyFileCache(string fullSchemaName)
            {
            string schemaName = null;
            int versionMajor;
            int versionMinor;
            Bentley.ECObjects.ECObjects.ParseFullSchemaName(out schemaName, out versionMajor, out versionMinor, fullSchemaName);

            // Searches caches in Hashtable order and returns the first schema whose name and major
            // and minor versions all match; with several files holding it, which one is returned
            // is not defined.
            foreach (object value in m_fileToCache.Values)
                {
                ECXADgnFileSchemaCache dgnFileSchemaCache = value as ECXADgnFileSchemaCache;
                if (null != dgnFileSchemaCache)
                    {
                    // Schema lookup is by plain name, so the version is compared afterwards.
                    IECSchema schema = dgnFileSchemaCache.SchemaFromName (null, null, schemaName);
                    if (null != schema && schema.VersionMajor == versionMajor && versionMinor == schema.VersionMinor)
                        return schema;
                    }
                }

            return null;
            }
        }

    public class SchemaPersistenceChangeArgs
        {
        private SchemaPersistenceChangeType m_changeType;
        private string m_oldSchemaFullName;
        private string m_newSchemaFullName;
        unsafe private DgnCache* m_dgnCache;

        unsafe public SchemaPersistenceChangeArgs(SchemaPersistenceChangeType changeType, string oldSchemaFullName, string newSchemaFullName, DgnCache* dgnCache)
            {
            this.m_changeType = changeType;
            this.m_oldSchemaFullName = oldSchemaFullName;
            this.m_newSchemaFullName = newSchemaFullName;
            this.m_dgnCache = dgnCache;
            }

        public SchemaPersistenceChangeType ChangeType
            {
            get {return m_changeType;}
            }
        public string OldSchemaFullName
            {
            get {return m_oldSchemaFullName;}
            }
        public string NewSchemaFullName
            {
            get {return m_newSchemaFullName;}
            }
        unsafe public DgnCache* DgnCache
            {
            get { return m_dgnCache; }
            }
        }

    /// <summary>
    /// The loader can set OutSchema to supply a schema, and SkipStoredSchema defaults to false.
    /// </summary>
    public class SchemaLoadFromFileArgs
        {
        string m_schemaFullName;
        IECSchema m_schema;
        bool m_skipStoredSchema;
        public SchemaLoadFromFileArgs(string schemaFullName)
            {
            this.m_schemaFullName = schemaFullName;
            }
        public string SchemaFullName
            {
            get { return m_schemaFullName; }
            }
        public IECSchema OutSchema
            {
            get { return m_schema; }
            set { m_schema = value; }
            }
        public bool SkipStoredSchema
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return m_skipStoredSchema; }
            [param: MarshalAs (UnmanagedType.U1)]
            set { m_skipStoredSchema = value; }
            }
        }
    
    }
