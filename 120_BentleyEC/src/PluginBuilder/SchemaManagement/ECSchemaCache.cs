/*
 * Shares schemas by content hash so identical schemas resolve to one instance, holding them
 * through weak references so they stay collectable. GetOrAdd hashes a schema and returns any live
 * instance cached under that hash, or else caches the given one. TryGetSchema misses when the hash
 * is absent or its schema was collected.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.EC.PluginBuilder.SchemaManagement
    {
    public static class GlobalECSchemaCache
        {
        public static ECSchemaCache Cache
            {
            get { return s_schemaCache; }
            }
        private static readonly ECSchemaCache s_schemaCache = new ECSchemaCache();
        }

    public class ECSchemaCache
        {

        internal IDictionary<string, WeakReference> CachedSchemas
            {
            get { return m_cachedSchemas; }
            }

        private readonly IDictionary<string, WeakReference> m_cachedSchemas = new Dictionary<string, WeakReference>();

        public bool TryGetSchema(string hash, out IECSchema schema)
            {
            lock (this)
                {
                WeakReference target;
                if (CachedSchemas.TryGetValue(hash, out target))
                    {
                    // Target is null once the schema has been garbage collected, so a present key
                    // alone is not a hit.
                    IECSchema result = target.Target as IECSchema;
                    if (result != null)
                        {
                        schema = result;
                        return true;
                        }
                    };
                }

            schema = null;
            return false;
            }

        public IECSchema GetOrAdd(IECSchema schema)
            {
            var hash = ECHashCalculator.GetHash(schema, ECHashCalculatorOptions.Default);

            lock (this)
                {
                IECSchema result;
                // The lock is reentrant on one thread, and holding it across lookup and insert
                // keeps two callers from caching different instances for one hash.
                if (TryGetSchema(hash, out result))
                    {
                    return result;
                    }

                WeakReference referenceToSchemaInstance = new WeakReference(schema);
                // The indexer replaces an entry whose schema was collected.
                CachedSchemas[hash] = referenceToSchemaInstance;
                }

            return schema;
            }
        }
    }
