#region

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

#endregion

namespace Bentley.Connect.Advisor.Business.Common
{
    /// <summary>
    /// Class ExtensionMethods.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Performs deep copy.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="a">Instance of T</param>
        /// <returns>Deep copy of T</returns>
        public static T DeepClone<T>(this T a)
        {
            // Round-trips the value through binary serialization, so T and every object it
            // references must be marked serializable or Serialize throws. A null input comes back
            // as null.
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, a);
                // Rewind before reading. After Serialize the stream sits at its end, so
                // Deserialize would find no data.
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// Add a range of object.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection"></param>
        /// <param name="items"></param>
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            // Items are copied to a list first, so the source is fully enumerated before the
            // collection changes. Each Add raises its own change notification, so n items give n
            // notifications.
            items.ToList().ForEach(collection.Add);
        }
    }
}
