/*
 * Makes a deep copy of an object by writing it to a memory stream with DataContractSerializer and
 * reading it back.
 */
using System.IO;
using System.Runtime.Serialization;

namespace Bentley.Connect.Advisor.UI.Helpers
{
    public static class ExtensionMethods
    {
        // Deep clone
        public static T DeepClone<T>(this T a)
        {
            if (a == null)
                return default(T);

            using (MemoryStream stream = new MemoryStream())
            {
                // Serializes by the runtime type, so derived objects keep their type;
                // preserveObjectReferences true keeps shared references and cycles in the copy.
                DataContractSerializer serializer = new DataContractSerializer(a.GetType(), null, int.MaxValue, false, true, null);
                serializer.WriteObject(stream, a);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
