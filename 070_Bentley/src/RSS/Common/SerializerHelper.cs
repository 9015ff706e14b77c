using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Bentley.RSS.Common
{
    /// <summary>
    /// Class to help cache XmlSerializers.
    /// Note: XmlSerializers need to be created with XmlSerializerFactory, to share the Xml generated assembly
    /// Reference: http://www.kbalertz.com/Feedback_645970.aspx
    /// </summary>
    public static class SerializerHelper
    {
        #region private varaibles
        
        /// <summary>
        /// Dictionary to hold the cached XmlSerializers of different types
        /// </summary>
        private static System.Collections.Generic.IDictionary<Type, XmlSerializer> s_serializerCache;

        /// <summary>
        /// Lock object for serializer cache
        /// Note: Make the lock as a seperate object, instead as one as 
        /// <see cref="GlobalVariables"/>, for performance gain.
        /// </summary>
        private static object s_serializerCacheLock = new object ();
        #endregion


        #region public methods
        
        /// <summary>
        /// Retrieves a serializer by its Target Type.
        /// </summary>
        /// <param name="targetType"></param>
        /// <returns></returns>
        public static XmlSerializer GetSerializerByType(Type targetType)
        {
            // One lock guards both the lazy creation of the dictionary and every lookup and
            // insert, so two threads asking for the same type never build two serializers.
            lock (s_serializerCacheLock)
            {
                // Determine if we need to instantiate the serializer cache here
                if (s_serializerCache == null)
                {
                    s_serializerCache = new System.Collections.Generic.Dictionary<Type, XmlSerializer>();
                }

                // Determine if we have an existing cached serializer
                XmlSerializer serializer = null;
                // A cached serializer is reused for every later call with the same type, so each
                // type is generated only once per process.
                if (s_serializerCache.TryGetValue(targetType, out serializer))
                {
                    return serializer;
                }

                // Create a serializer and cache it
                XmlSerializer[] foundSerializers = XmlSerializer.FromTypes(new Type[] { targetType });
                // FromTypes is asked for exactly one type, so anything other than one result is
                // treated as failure; callers then receive null and nothing is cached, so the next
                // call tries again.
                if (foundSerializers == null || foundSerializers.Length != 1)
                {
                    // Error condition -- something terrible must have gone wrong
                    return null;
                }

                // Stores the serializer and returns the same instance, so later lookups hit the
                // cache.
                s_serializerCache[targetType] = serializer = foundSerializers[0];
                return serializer;
            }
        }

        #endregion
    }
}
