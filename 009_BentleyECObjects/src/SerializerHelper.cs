using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Bentley.ECObjects
    {
    /// <summary>
    /// Helper methods.
    /// </summary>
    public static class SerializerHelper
        {
        private static Object s_serializerCacheLock = new Object();
        private static IDictionary<Type, XmlSerializer> s_serializerCache;

        /// <summary>
        /// Gets the serializer by the given type
        /// </summary>
        /// <param name="targetType">The type to serialize.</param>
        /// <returns>The cached or newly created serializer, or null if none could be created.</returns>
        public static XmlSerializer GetSerializerByType(Type targetType)
            {
            // Both creating the cache and adding to it happen under the lock, so concurrent
            // callers never race on the dictionary.
            lock (s_serializerCacheLock)
                {
                if (s_serializerCache == null)
                    s_serializerCache = new Dictionary<Type, XmlSerializer>();

                Debug.Assert(s_serializerCache != null);

                XmlSerializer retValue = null;
                if (s_serializerCache.TryGetValue(targetType, out retValue))
                    return retValue;

                // Create and store a new serializer...
                XmlSerializer[] serializers = XmlSerializer.FromTypes (new Type[] { targetType });
                // When no serializer can be made, nothing is cached, so later calls for that type
                // try again.
                if (serializers == null || serializers.Length != 1)
                    return null;

                retValue = serializers[0];
                s_serializerCache[targetType] = retValue;

                return retValue;
                }
            }
        }
    }
