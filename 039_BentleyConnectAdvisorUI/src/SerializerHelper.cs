using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Bentley.Connect.Advisor.UI
{
    public static class SerializerHelper
    {
        private static IDictionary<Type, XmlSerializer> s_serializerCache;
        private static object s_serializerCacheLock = new object();

        /// <summary>
        /// Gets the serializer by type.
        /// </summary>
        /// <param name="targetType">Type of the target.</param>
        /// <returns>XmlSerializer by type.</returns>
        public static XmlSerializer GetSerializerByType(Type targetType)
        {
            // One lock guards cache creation, lookup and building, so concurrent first calls for a
            // type share one serializer, and callers wait while any type builds.
            lock (s_serializerCacheLock)
            {
                // Create s_serializerCache 
                if (s_serializerCache == null)
                {
                    s_serializerCache = new Dictionary<Type, XmlSerializer>();
                }

                // Check if the entry is already in the cache and return that.
                XmlSerializer outputSerializer;

                // A null targetType throws ArgumentNullException here.
                if (s_serializerCache.TryGetValue(targetType, out outputSerializer))
                {
                    return outputSerializer;
                }

                // Create the serializer
                XmlSerializer[] xmlSerializers = XmlSerializer.FromTypes(new Type[] { targetType });

                // A failed build returns null without caching, so the next call for that type
                // tries again.
                if (xmlSerializers == null || xmlSerializers.Length != 1)
                {
                    return null;
                }

                outputSerializer = xmlSerializers[0];

                // save the serializer for future use.
                s_serializerCache[targetType] = outputSerializer;

                return outputSerializer;
            }
        }
    }
}
