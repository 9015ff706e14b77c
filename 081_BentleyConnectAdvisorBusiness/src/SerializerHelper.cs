using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Bentley.Connect.Advisor.Business
{
    public static class SerializerHelper
    {
        /// <summary>
        /// Guards both the lazy creation of the dictionary and every read and write on it, since
        /// Dictionary is not thread-safe.
        /// </summary>
        private static object s_serializerCacheLock = new Object();

        //Avoid creating serializer every time,it creates a new Assembly file each time it is invoked, and this could lead to memory leaks. 
        private static IDictionary<Type, XmlSerializer> s_serializerCache;

        //This returns the xml serializer from a cached location. 
        //If the location doesnt have one, it creates it and then puts it in the cache.
        public static XmlSerializer GetSerializerByType(Type targetType)
        {
            lock (s_serializerCacheLock)
            {
                if (s_serializerCache == null)
                    s_serializerCache = new Dictionary<Type, XmlSerializer>();

                XmlSerializer tmpResult = null;
                if (s_serializerCache.TryGetValue(targetType, out tmpResult))
                    return tmpResult;

                // FromTypes returns one serializer per type passed, so exactly one is expected
                // here; anything else gives null and nothing is cached, so the next call tries
                // again.
                XmlSerializer[] serializers = XmlSerializer.FromTypes(new Type[] { targetType });
                if (serializers == null || serializers.Length != 1)
                    return null;
                
                tmpResult = serializers[0];
                s_serializerCache[targetType] = tmpResult;

                return tmpResult;
            }
        }
    }

}
