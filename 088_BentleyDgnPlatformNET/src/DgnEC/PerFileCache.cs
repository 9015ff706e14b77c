/*
 * Keeps two-way lookup tables between managed and native EC classes and schemas for one DgnFile.
 * The cache is stored as application data on the file, and GetForFile creates it on first use. Add
 * fills both directions of a table at once. A class lookup that misses falls back to the class's
 * registered schema and then caches the class it finds. OnSchemaUpdateOrDelete empties every
 * table.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECN;
using Bentley.ECObjects.Instance;
using Bentley.Logging;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    internal unsafe partial class PerFileCache
        {
        /// <summary>
        /// GetForFile and RemoveFromFile must both use this key to find the same cache object on a
        /// file.
        /// </summary>
        private static readonly string AppDataKey = "DgnECManagedPerFileCache";

        //                      .NET kind           Native kind
        private Dictionary<IECClass,    IntPtr>     m_managedClassToNative;
        /// <summary>
        /// Keyed by the native pointer value. Add writes this table and its managed-to-native
        /// partner together so the two stay paired.
        /// </summary>
        private Dictionary<IntPtr,      IECClass>   m_nativeClassToManaged;

        private Dictionary<IECSchema,   IntPtr>     m_managedSchemaToNative;
        private Dictionary<IntPtr,      IECSchema>  m_nativeSchemaToManaged;

        /// <summary>
        /// Instances are created only through GetForFile, which stores each new cache on its file.
        /// </summary>
        private PerFileCache ()
            {
            m_managedClassToNative = new Dictionary<IECClass, IntPtr>();
            m_nativeClassToManaged = new Dictionary<IntPtr, IECClass>();

            m_managedSchemaToNative = new Dictionary<IECSchema, IntPtr>();
            m_nativeSchemaToManaged = new Dictionary<IntPtr, IECSchema>();
            }

        /// <summary>
        /// Returns null for a schema pointer never registered through Add. Unlike the class lookup,
        /// there is no fallback here.
        /// </summary>
        internal IECSchema LookupManagedSchema(ECN.ECSchema* nativeSchema)
            {
            IECSchema managedSchema = null;
            IntPtr nativeSchemaPtr = (IntPtr) nativeSchema;
            m_nativeSchemaToManaged.TryGetValue (nativeSchemaPtr, out managedSchema);

            return managedSchema;
            }

        internal IECClass LookupManagedClass (ECN.ECClass* nativeClass)
            {
            IECClass managedClass = null;
            ECN.ECSchema* schema = null;
            {
            IntPtr nativeClassPtr = (IntPtr) nativeClass;
            m_nativeClassToManaged.TryGetValue (nativeClassPtr, out managedClass);

            // On a miss, the class is resolved through its native schema. If that schema is not
            // registered, null is returned and nothing is cached.
            if (null == managedClass)
                {
                schema = nativeClass->GetSchema();

                IECSchema managedSchema = null;

                IntPtr nativeSchemaPtr = (IntPtr) schema;
                m_nativeSchemaToManaged.TryGetValue (nativeSchemaPtr, out managedSchema);

                if (null != managedSchema)
                    {
                    // The native class name is copied into a managed string and used to index the
                    // managed schema. A hit is added to both tables so the next lookup finds it
                    // directly.
                    managedClass = managedSchema [new string (nativeClass->GetName().c_str())];
                    if (null != managedClass)
                        Add (managedClass, nativeClass);
                    }
                }
            }

            return managedClass;
            }

        internal void Add (IECClass managedClass, ECN.ECClass* nativeClass)
            {
            IntPtr nativeClassPtr = (IntPtr) nativeClass;
            // Indexer assignment overwrites an existing entry instead of throwing on a duplicate
            // key.
            m_nativeClassToManaged[nativeClassPtr] = managedClass;
            m_managedClassToNative[managedClass] = nativeClassPtr;
            }

        internal void Add (IECSchema managedSchema, ECN.ECSchema* nativeSchema)
            {
            IntPtr nativeSchemaPtr = (IntPtr) nativeSchema;
            m_nativeSchemaToManaged[nativeSchemaPtr] = managedSchema;
            m_managedSchemaToNative[managedSchema] = nativeSchemaPtr;
            }

        internal void OnSchemaUpdateOrDelete(ECN.ECSchema* schema)
            {
            // All four tables are cleared whichever schema is passed. Class lookups return null
            // until schemas are added again, because the class fallback depends on the schema
            // table.
            m_nativeSchemaToManaged.Clear();
            m_managedSchemaToNative.Clear();
            m_nativeClassToManaged.Clear();
            m_managedClassToNative.Clear();
            }

        internal static PerFileCache GetForFile (DgnFile dgnfile)
            {
            // The as cast yields null when the key is absent or holds another type. In either case
            // a new cache is stored under the key.
            PerFileCache cache = dgnfile.FindApplicationData (AppDataKey) as PerFileCache;
            if (null == cache)
                {
                cache = new PerFileCache();
                dgnfile.SetApplicationData (AppDataKey, cache);
                }
            return cache;
            }

        internal static PerFileCache GetForInstance (Bentley.DgnPlatform.DgnECInstance* instance)
            {
            // The instance's native file is converted to its managed DgnFile, so all instances in
            // one file share that file's cache.
            return GetForFile (Convert.DgnFileToManaged (instance->GetDgnFile()));
            }

        internal static void RemoveFromFile (DgnFile dgnfile)
            {
            PerFileCache cache = dgnfile.FindApplicationData (AppDataKey) as PerFileCache;
            if (null != cache)
                {
                // The cache is detached from the file before it is disposed, so the file no longer
                // returns it.
                dgnfile.RemoveApplicationData (AppDataKey);

                IDisposable disposable = cache as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
                }
            }
        }
    }
