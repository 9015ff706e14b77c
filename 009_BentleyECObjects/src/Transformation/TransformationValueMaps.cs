using System;
using System.Collections.Generic;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;

using ECObjectsException = Bentley.ECObjects.ECObjectsException;

using Bentley.Exceptions;
using System.Collections;
using System.Resources;
using System.Globalization;
using System.Xml.Serialization;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Object that encapsulates a 'TransformationValueMaps' class custom attribute.
    /// </summary>
    public class TransformationValueMaps : EncapsulatedECCustomAttribute<IECSchema, TransformationValueMaps>
        {
        #region Private fields
        /// <summary>
        /// A single static lock shared by every instance, so writes to different instances also
        /// serialise on it.
        /// </summary>
        private static object s_lock = new object();
        private const string ValueMapsPropertyName = "ValueMaps";
        private const string ValueMapNamePropertyName = "Name";
        private const string ValueMapEntriesPropertyName = "Entries";
        private const string ValueMapEntryKeyPropertyName = "Key";
        /// <summary>
        /// These names must match the property names of the TransformationValueMaps class in
        /// Bentley_Standard_CustomAttributes.
        /// </summary>
        private const string ValueMapEntryValuePropertyName = "Value";

        /// <summary>
        /// This dictionary is the way maps are kept on this object.  The Key in this dictionary is simply the name of the value map, and
        /// the Value then is the map with the key being the key and the value of the map and its value.
        /// </summary>
        private IDictionary<string, IDictionary<String, String>> m_valueMapDictionary;

        #endregion

        #region Internal accessor
        /// <summary>
        /// The value map dictionary object.
        /// </summary>
        internal IDictionary<string, IDictionary<String, String>> ValueMaps
            {
            get { return m_valueMapDictionary; }
            }
        #endregion

        #region Override members and static member that are specific to the EC class
        public static string ECClassName
            {
            get
                {
                return "TransformationValueMaps";
                }
            }

        private static IECClass s_transformationValueMapCollection;

        public static IECClass ECClass
            {
            get
                {
                // The ECClass is resolved lazily once and cached. A missing class throws on every
                // access, because nothing is cached in that case.
                if (s_transformationValueMapCollection == null)
                    {
                    lock (s_lock)
                        {
                        if (s_transformationValueMapCollection == null)
                            {
                            s_transformationValueMapCollection = StandardSchemas.Bentley_Standard_CustomAttributes[ECClassName];

                            if (s_transformationValueMapCollection == null)
                                {
                                ECObjectsException exception = new ECObjectsException.ClassNotFound(
                                                    ECClassName, "Bentley_Standard_CustomAttributes");
                                throw ThrowingPolicy.Apply(exception);
                                }
                            }
                        }
                    }

                return s_transformationValueMapCollection;
                }
            }

        #endregion

        #region Constructors
        public TransformationValueMaps ()
            {
            m_valueMapDictionary = new Dictionary<string, IDictionary<string, string>>();
            }

        /// <summary>
        /// Takes an instance of the IECInstance for a TransformationValueMaps custom attribute and returns an object encapsulating that instance.
        /// </summary>
        public TransformationValueMaps (IECNamedValueContainer valueMapInstance)
            {
            VerifyValueContainer(valueMapInstance);
            m_valueMapDictionary = new Dictionary<string, IDictionary<string, string>>();
            AddValueMapsToCollection(valueMapInstance);
            }

        private static void VerifyValueContainer (IECNamedValueContainer valueMapInstance)
            {
            if (valueMapInstance == null)
                {
                ArgumentNullException exception = 
                            new ArgumentNullException("valueMapInstance");
                throw ThrowingPolicy.Apply(exception);
                }

            if (!ECClassHelper.AreEqual(ECClass, valueMapInstance.ClassDefinition))
                {
                ProgrammerException exception = new ProgrammerException (string.Format(CultureInfo.CurrentCulture, "The input custom attribute is of the wrong class.  Expected: '{0}'   Actual: '{1}'",
                        ECClass.Name, valueMapInstance.ClassDefinition.Name));
                throw ThrowingPolicy.Apply(exception);
                }
            }

        /// <summary>
        /// Appends every map in the "ValueMaps" struct array. A map without a name throws. A map
        /// whose Entries array is absent is skipped, but an empty array still adds an empty map.
        /// </summary>
        private void AddValueMapsToCollection (IECNamedValueContainer valueMapInstance)
            {
            IECStructArrayValue valueMaps = valueMapInstance.GetPropertyValue(ValueMapsPropertyName) as IECStructArrayValue;

            if (valueMaps == null)
                return;

            foreach (IECValueContainer valueMap in valueMaps.ContainedValues)
                {
                if (valueMap == null)
                    continue;

                IECPropertyValue nameValue = valueMap.GetPropertyValue(ValueMapNamePropertyName);
                String mapName;
                // A null Name property value fails here; the empty-string case is not rejected by
                // this check.
                if (!nameValue.TryGetStringValue(out mapName))
                    {
                    ProgrammerException exception = new ProgrammerException("Found a 'TransformationValueMap' without a name.  ");
                    throw ThrowingPolicy.Apply(exception);
                    }

                IECStructArrayValue mapEntries = valueMap.GetPropertyValue(ValueMapEntriesPropertyName) as IECStructArrayValue;
                if (mapEntries != null)
                    {
                    Dictionary<String, String> entries = new Dictionary<String, String>(mapEntries.Count);

                    foreach (IECValueContainer entry in mapEntries.ContainedValues)
                        {
                        String key = ECInstanceHelper.GetInstanceStringValue(entry, ValueMapEntryKeyPropertyName, null);
                        // Entries with a null or empty key or value are dropped silently, so a map
                        // can end up with fewer entries than the instance holds.
                        if (String.IsNullOrEmpty(key))
                            continue;

                        String value = ECInstanceHelper.GetInstanceStringValue(entry, ValueMapEntryValuePropertyName, null);
                        if (String.IsNullOrEmpty(value))
                            continue;

                        // A repeated key within one map throws ArgumentException, and so does a
                        // repeated map name at the next Add below.
                        entries.Add(key, value);
                        }

                    m_valueMapDictionary.Add(mapName, entries);
                    }
                }
            }

        /// <summary>
        /// Constructs a ValueMapCollection with a given IDictionary of value map dictionaries.  The IDictionary controls the name of each value map.
        /// </summary>
        public TransformationValueMaps (IDictionary<String, IDictionary<String, String>> valueMapDictionary)
            {
            if (valueMapDictionary == null)
                {
                ArgumentNullException exception =
                            new ArgumentNullException("valueMapDictionary");
                throw ThrowingPolicy.Apply(exception);
                }

            // The caller's dictionary is kept, not copied, so later changes on either side are
            // shared.
            m_valueMapDictionary = valueMapDictionary;
            }

        #endregion

        #region API Members

        /// <summary>
        /// Adds value maps onto this ValueMapCollection object by using the value maps on the given TransformationValueMaps instance.
        /// </summary>
        public void AddValueMaps (TransformationValueMaps valueMapCollection)
            {
            if (valueMapCollection == null)
                {
                ArgumentNullException exception =
                            new ArgumentNullException("valueMapCollection");
                throw ThrowingPolicy.Apply(exception);
                }

            // Stops with ArgumentException at the first name already present; maps added before
            // that point stay added.
            foreach (KeyValuePair<string, IDictionary<string, string>> keyValuePair in valueMapCollection.ValueMaps)
                {
                AddValueMap(keyValuePair.Key, keyValuePair.Value);
                }
            }

        public void AddValueMaps (IECNamedValueContainer transformationMapCollection)
            {
            VerifyValueContainer(transformationMapCollection);
            AddValueMapsToCollection(transformationMapCollection);
            }

        /// <summary>
        /// Gets the value map entries for a given key. Throws an exception if the given key does not correspond to a value map.
        /// </summary>
        public IDictionary<String, String> GetValueMap (String mapKey)
            {
            // The indexer throws KeyNotFoundException for an unknown name and
            // ArgumentNullException for null.
            IDictionary<String, String> valueMap = m_valueMapDictionary[mapKey];
            return valueMap;
            }

        /// <summary>
        /// Tries to get the value map entries for a given key.  Returns a flag indicating success, and passes back the entries as an out parameter.
        /// </summary>
        public bool TryGetValueMap (String mapKey, out IDictionary<String, String> valueMap)
            {
            valueMap = null;

            if (String.IsNullOrEmpty(mapKey))
                return false;

            return m_valueMapDictionary.TryGetValue(mapKey, out valueMap);
            }

        /// <summary>
        /// Adds a value map to this ValueMapCollection object.
        /// </summary>
        public void AddValueMap (String mapKey, IDictionary<string, string> valueMap)
            {
            if (String.IsNullOrEmpty(mapKey))
                {
                ArgumentNullException exception =
                            new ArgumentNullException("mapKey");
                throw ThrowingPolicy.Apply(exception);
                }

            if (valueMap == null)
                {
                ArgumentNullException exception =
                            new ArgumentNullException("valueMap");
                throw ThrowingPolicy.Apply(exception);
                }

            lock (s_lock)
                {
                //  Throws an exception if the key is already in the dictionary.
                m_valueMapDictionary.Add(mapKey, valueMap);
                }
            }

        /// <summary>
        /// Tries to add a value map to this object.  Returns a flag indicating if the 'add' operation was successful.
        /// </summary>
        public bool TryAddValueMap (String mapKey, IDictionary<String, String> valueMap)
            {
            if (String.IsNullOrEmpty(mapKey))
                return false;

            if (valueMap == null)
                return false;

            // A duplicate found before locking returns false. A duplicate found inside the lock,
            // added by another thread in between, returns true although nothing was added.
            if (m_valueMapDictionary.ContainsKey(mapKey))
                return false;

            lock (s_lock)
                {
                if (m_valueMapDictionary.ContainsKey(mapKey))
                    return true;

                m_valueMapDictionary.Add(mapKey, valueMap);
                return true;
                }
            }

        /// <summary>
        /// Clears the entire ValueMapCollection of all value maps.
        /// </summary>
        public void Clear ()
            {
            // Clear, Remove, TryGetValueMap and Contains do not take s_lock, unlike the add
            // methods.
            m_valueMapDictionary.Clear();
            }

        /// <summary>
        /// Determines if the ValueMapCollection contains a value map with a given key.
        /// </summary>
        public bool Contains (String mapKey)
            {
            if (String.IsNullOrEmpty(mapKey))
                return false;

            return m_valueMapDictionary.ContainsKey(mapKey);
            }

        /// <summary>
        /// Removes the value map corresponding to the given key and returns a flag indicating success.
        /// </summary>
        public bool Remove (String mapKey)
            {
            if (String.IsNullOrEmpty(mapKey))
                return false;

            return m_valueMapDictionary.Remove(mapKey);
            }

        /// <summary>
        /// Writes the value maps of this object onto the given IECInstance, or onto a new instance if none is given.  If the given IECInstance is not of the 
        /// TransformationValueMaps class, an exception is thrown.
        /// </summary>
        public IECInstance ConstructInstance (IECInstance ecInstance)
            {
            // Check that the instance object is of the correct ECClass
            if (ecInstance == null)
                {
                ecInstance = ECClass.CreateInstance();
                }
            else if (!ECClassHelper.AreEqual(ECClass, ecInstance.ClassDefinition))
                {
                ProgrammerException exception = new ProgrammerException (string.Format(CultureInfo.CurrentCulture, "The input instance was not of the expected class.  Expected: '{0}'  Actual: '{1}'.",
                        ECClassName, ecInstance.ClassDefinition.Name));
                throw ThrowingPolicy.Apply(exception);
                }

            // Get the value map struct array
            IECStructArrayValue ecStructArray = ecInstance[ValueMapsPropertyName] as IECStructArrayValue;

            // Add maps to the struct property of the given ECInstance
            foreach (KeyValuePair<string, IDictionary<string, string>> keyValuePair in m_valueMapDictionary)
                {
                // Maps are written in dictionary enumeration order, which the Dictionary type does
                // not guarantee to match insertion order.
                IECStructValue ecStruct = ecStructArray.Add() as IECStructValue;
                ecStruct[ValueMapNamePropertyName].StringValue = keyValuePair.Key;

                IECStructArrayValue entries = ecStruct[ValueMapEntriesPropertyName] as IECStructArrayValue;

                foreach (KeyValuePair<String, String> entry in keyValuePair.Value)
                    {
                    IECStructValue entryStruct = entries.Add() as IECStructValue;
                    entryStruct[ValueMapEntryKeyPropertyName].StringValue = entry.Key;
                    entryStruct[ValueMapEntryValuePropertyName].StringValue = entry.Value;
                    }
                }

            return ecInstance;
            }

        protected override void SetValueOfECCustomAttribute (IECInstance customAttributeInstance)
            {
            this.ConstructInstance(customAttributeInstance);
            }

        protected override void PopulateFromECCustomAttribute (IECSchema customAttributeHolder, IECInstance customAttributeInstance)
            {
            // Adds to whatever maps are already held, so a repeated populate fails on the first
            // duplicate map name.
            this.AddValueMapsToCollection(customAttributeInstance);
            }

        #endregion
        }
    }
