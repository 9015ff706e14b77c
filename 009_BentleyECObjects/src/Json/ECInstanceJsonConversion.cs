using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Bentley.ECObjects.Json
    {
    /// <summary>
    /// This static class contains helper methods to convert back and forth between ECInstances and JSON format.
    /// </summary>
    public static class ECJsonConversion
        {

        /// <summary>
        /// Convert an EC Json string into an IECInstance.
        /// </summary>
        /// <param name="json"></param>
        /// <param name="defaultSchema"></param>
        /// <returns></returns>
        public static IECInstance JsonStringToECInstance (string json, IECSchema defaultSchema = null, object schemaContext = null)
            {
            // Blank or whitespace-only text returns null rather than throwing, so callers must
            // check the result.
            if (string.IsNullOrWhiteSpace (json))
                {
                return null;
                }
            // The default schema and context apply only when reading; the converter uses them when
            // the JSON itself names no schema.
            ECInstanceJsonConverter converter = new ECInstanceJsonConverter (null, defaultSchema, schemaContext);
            return JsonConvert.DeserializeObject<IECInstance> (json, converter);
            }

        /// <summary>
        /// Convert an EC Json string that represents a collection of ECInstances into a collection of IECInstance.
        /// </summary>
        /// <param name="json"></param>
        /// <param name="defaultSchema">Schema to use if none is found in the json</param>
        /// <returns></returns>
        public static IEnumerable<IECInstance> JsonStringToECInstances (string json, IECSchema defaultSchema = null, object schemaContext = null)
            {
            if (string.IsNullOrWhiteSpace (json))
                {
                return null;
                }
            // Every element of the array is read through this one instance converter, so all items
            // share the same default schema and context.
            ECInstanceCollectionJsonConverter converter = new ECInstanceCollectionJsonConverter (new ECInstanceJsonConverter (null, defaultSchema, schemaContext));
            return JsonConvert.DeserializeObject<IEnumerable<IECInstance>> (json, converter);
            }

        /// <summary>
        /// Converts the specified instance to json.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        public static string ECInstanceToJsonString (IECInstance instance, bool indented = true)
            {
            // A null instance throws here instead of being written as a JSON null.
            ArgumentChecker.ThrowIfNull (instance, "instance");
            // Writing needs no default schema or context, so the converter is built with all three
            // arguments null.
            return JsonConvert.SerializeObject (instance, indented ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None, new ECInstanceJsonConverter (null, null, null));
            }

        /// <summary>
        /// Converts the specified collection of instances to json.
        /// </summary>
        /// <param name="instances">The instances to convert from. Is not enforced to have a single schema, but it is very common as reader results when filtering by base class.</param>
        /// <returns></returns>
        public static string ECInstancesToJsonString (IEnumerable<IECInstance> instances, bool indented = true)
            {
            ArgumentChecker.ThrowIfNull (instances, "instances");
            // Passing null makes the collection converter create its own instance converter with
            // no defaults.
            return JsonConvert.SerializeObject (instances, indented ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None,
                                            new ECInstanceCollectionJsonConverter (null));
            }
        }
    /// <summary>
    /// Helper extensions to make calls more readable.
    /// </summary>
    public static class ECInstanceJsonExtensions
        {
        /// <summary>
        /// Converts the specified instance to json.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        public static string ToJson (this IECInstance instance, bool indented = true)
            {
            return ECJsonConversion.ECInstanceToJsonString (instance, indented);
            }

        /// <summary>
        /// Converts the specified collection of instances to json.
        /// </summary>
        /// <param name="instances">The instance collection.</param>
        /// <returns></returns>
        public static string ToJson (this IEnumerable<IECInstance> instances, bool indented = true)
            {
            return ECJsonConversion.ECInstancesToJsonString (instances, indented);
            }
        }

    /// <summary>
    /// Converts a collection of IECInstance to or from a JSON string.
    /// </summary>
    public class ECInstanceCollectionJsonConverter : JsonConverter
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="ECInstanceCollectionJsonConverter"/> class.
        /// </summary>
        public ECInstanceCollectionJsonConverter (ECInstanceJsonConverter ecInstanceJsonConverter = null)
            {
            // With no converter supplied, items are read and written with no default schema or
            // context.
            if (null == ecInstanceJsonConverter)
                {
                ecInstanceJsonConverter = new ECInstanceJsonConverter (null, null, null);
                }
            m_ecInstanceJsonConverter = ecInstanceJsonConverter;
            }

        /// <summary>
        /// Determines whether this instance can convert the specified object type.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <returns></returns>
        public override bool CanConvert (Type objectType)
            {
            // IsAssignableFrom also accepts concrete types such as arrays or lists of IECInstance,
            // not only the interface itself.
            return typeof (IEnumerable<IECInstance>).IsAssignableFrom (objectType);
            }

        private readonly ECInstanceJsonConverter m_ecInstanceJsonConverter;

        /// <summary>
        /// Reads the JSON representation of the object.
        /// </summary>
        /// <param name="reader">The <see cref="JsonReader" /> to read from.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="existingValue">The existing value of object being read.</param>
        /// <param name="serializer">The calling serializer.</param>
        /// <returns>
        /// The object value.
        /// </returns>
        /// <exception cref="System.ArgumentException"></exception>
        public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
            ArgumentChecker.ThrowIfNull (reader, "reader");
            ArgumentChecker.ThrowIfNull (serializer, "serializer");
            if (!CanConvert (objectType))
                {
                throw ThrowingPolicy.Apply (new ArgumentException ("The ECInstanceJsonConverter can only convert into type IECInstance."));
                }

            // The whole array is buffered into memory before any instance is built.
            JToken token = JToken.Load (reader);

            // The top-level token must be a JSON array; any other token throws on this cast.
            JArray array = (JArray)token;
            // ReadInstances is an iterator, so nothing is converted here. Each item is read when
            // the result is enumerated, so read errors surface then. Enumerating twice reads every
            // item twice.
            return ReadInstances (array);
            }

        /// <summary>
        /// Converts a json array into an enumerable of ECInstances.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <returns></returns>
        public IEnumerable<IECInstance> ReadInstances (JArray array)
            {
            if (null != array)
                {
                // Each element must be a JSON object; other element kinds throw on the implicit
                // cast.
                foreach (JObject item in array)
                    {
                    if (null == item)
                        {
                        // The first null item ends the whole sequence; items after it are never
                        // read.
                        yield break;
                        }

                    IECInstance instance = m_ecInstanceJsonConverter.ReadInstance (item, true);
                    // Items that read as null are dropped. For example, an array of 3 objects
                    // where one reads as null yields 2 instances.
                    if (null != instance)
                        {
                        yield return instance;
                        }
                    }

                }
            }

        /// <summary>
        /// Writes the JSON representation of the object.
        /// </summary>
        /// <param name="writer">The <see cref="JsonWriter" /> to write to.</param>
        /// <param name="value">The value.</param>
        /// <param name="serializer">The calling serializer.</param>
        /// <exception cref="System.ArgumentException">The ECInstanceCollectionJsonConverter can only convert enumerables that contain IECInstance.</exception>
        public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer)
            {
            ArgumentChecker.ThrowIfNull (writer, "writer");
            ArgumentChecker.ThrowIfNull (value, "value");
            ArgumentChecker.ThrowIfNull (serializer, "serializer");
            if (!CanConvert (value.GetType ()))
                {
                throw ThrowingPolicy.Apply (new ArgumentException ("The ECInstanceCollectionJsonConverter can only convert enumerables that contain IECInstance."));
                }

            IEnumerable<IECInstance> ecInstances = value as IEnumerable<IECInstance>;
            if (null == ecInstances)
                {
                IEnumerable nonGenericEnumerable = value as IEnumerable;
                if (null != nonGenericEnumerable)
                    {
                    ecInstances = nonGenericEnumerable.Cast<IECInstance> ();
                    }
                }

            WriteInstances (writer, ecInstances);
            }

        /// <summary>
        /// Serializes an enumerable of ECInstance into a JSON array.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instances">The instances.</param>
        public void WriteInstances (JsonWriter writer, IEnumerable<IECInstance> instances)
            {
            // The array brackets are always written, so a null or empty collection produces "[]".
            writer.WriteStartArray ();
            if (null != instances)
                {
                foreach (IECInstance instance in instances)
                    {
                    // Instances are written in enumeration order, each by the same instance
                    // converter.
                    m_ecInstanceJsonConverter.WriteInstance (writer, instance);
                    }
                }

            writer.WriteEndArray ();
            }
        }
    }
