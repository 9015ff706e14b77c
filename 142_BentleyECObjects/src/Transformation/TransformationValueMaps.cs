using System;
using System.Collections.Generic;
using System.Linq;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Holds one or more Distionaries of Dictionaries.  Each Dictionary has a unique key and contains a collection of key entry/value mappings to generate
    /// a particular output value for a given input value.
    /// </summary>
    public class TransformationValueMaps : EncapsulatedECCustomAttribute<IECSchema, TransformationValueMaps>
        {
        /// <summary>
        /// The string constants below must match the property names of the standard
        /// 'TransformationValueMaps' custom attribute class. Reading and writing both look
        /// properties up by these names, so renaming one breaks round-tripping.
        /// </summary>
        private const string ValueMapsPropertyName = "ValueMaps";  // The name of the 'ValueMaps' property of the 'TransformationValueMaps' standards custom attribute
        private const string ValueMapNamePropertyName = "Name";  // The name of the 'Name' property of the 'ValueMaps' standards custom attribute
        private const string ValueMapEntriesPropertyName = "Entries";  // The name of the 'Entires' property of the 'ValueMaps' standards custom attribute
        private const string ValueMapEntryKeyPropertyName = "Key";  // The name of the 'Key' property of the 'ValueMaps' standards custom attribute
        private const string ValueMapEntryValuePropertyName = "Value";  // The name of the 'Value' property of the 'ValueMaps' standards custom attribute
        /// <summary>
        /// Keyed by map name. Each inner dictionary maps an input value to its output value. When
        /// built from a caller's dictionary, this holds that same object, not a copy.
        /// </summary>
        private IDictionary<string, IDictionary<string, string>> m_valueMapDictionary;  // The dictionary of key map Dictionaries

        /// <summary>
        /// Gets a reference to an IDictionaryof Dictionaries where the key of the first Dictionary is the 'Source' for a given transformation and the contained 
        /// Dictionaries map values of the source to be 'Transformed' into a new output.
        /// </summary>
        internal IDictionary<string, IDictionary<string, string>> ValueMaps
            {
            get { return m_valueMapDictionary; }
            }

        /// <summary>
        /// Gets the name of the ECClass that this class represents from the standard schema that contains a collection
        /// of differently keyed Dictionaries mapping input values to output values.
        /// </summary>
        public static string ECClassName
            {
            get { return "TransformationValueMaps"; }
            }

        private static object  s_lock = new object();
        private static IECClass s_transformationValueMapCollection;
        /// <summary>
        /// Gets the ECClass that this class represents from the standard schema that contains a collection
        /// of differently keyed Dictionaries mapping input values to output values.
        /// </summary>
        public static IECClass ECClass
            {
            get 
                {
                // This is a double-checked lazy lookup. The first caller resolves the class under
                // the lock, and later callers read the cached static without locking.
                if (s_transformationValueMapCollection == null)
                    {
                    lock (s_lock)
                        {
                        if (s_transformationValueMapCollection == null)
                            {
                            s_transformationValueMapCollection = StandardSchemas.Bentley_Standard_CustomAttributes[ECClassName];
                            // The result is cached only on success. A missing class throws on
                            // every access instead of caching null.
                            if (null == s_transformationValueMapCollection)
                                {
                                throw ThrowingPolicy.Apply(new ECObjectsException.ClassNotFound(ECClassName, "Bentley_Standard_CustomAttributes"));
                                }
                            }
                        }
                    }
                
                return s_transformationValueMapCollection; 
                }
            }

        /// <summary>
        /// Default constructor for a TransformationValueMaps object
        /// </summary>
        public TransformationValueMaps()
            {
            m_valueMapDictionary = new Dictionary<string, IDictionary<string, string>>();
            }

        /// <summary>
        /// Constructor for a TransformationValueMaps object
        /// </summary>
        /// <param name="valueMapInstance">An instance of the ECClass 'TransformationValueMaps' containing a collection of 'TranformationKeyMapDictionary' structures each containing a dictionary of 'TransformationKeyMapEntry' structures</param>
        /// <exception cref="System.ArgumentNullException">Thrown when the input instance is null.</exception>
        /// <exception cref="Bentley.Exceptions.ProgrammerException">Thrown when the ecInstance is not of the class from the Standard Schema.</exception>
        public TransformationValueMaps(IECNamedValueContainer valueMapInstance)
            {
            // The instance is checked before the dictionary is created, so a null or wrong-class
            // instance throws without building anything.
            VerifyValueContainer(valueMapInstance);
            m_valueMapDictionary = new Dictionary<string, IDictionary<string, string>>();
            AddValueMapsToCollection(valueMapInstance);
            }

        private static void VerifyValueContainer(IECNamedValueContainer valueMapInstance)
            {
            if (null == valueMapInstance)
                throw ThrowingPolicy.Apply(new ArgumentNullException("valueMapInstance"));

            if (!ECClassHelper.AreEqual(ECClass, valueMapInstance.ClassDefinition))
                throw ThrowingPolicy.Apply(new ProgrammerException(string.Format(System.Globalization.CultureInfo.CurrentCulture, "The input custom attribute is of the wrong class.  Expected: '{0}'   Actual: '{1}'", ECClass.Name, valueMapInstance.ClassDefinition.Name)));
            }

        /// <summary>
        /// This appends to the current maps and never replaces them. If it throws partway through,
        /// the maps added before the failure stay in place.
        /// </summary>
        private void AddValueMapsToCollection(IECNamedValueContainer valueMapInstance)
            {
            IECStructArrayValue structArray = valueMapInstance.GetPropertyValue(ValueMapsPropertyName) as IECStructArrayValue;
            // An instance with no 'ValueMaps' array adds nothing and is not an error.
            if (null == structArray)
                return;

            foreach (IECValueContainer valueMap in structArray.ContainedValues)
                {
                if (valueMap == null)
                    continue;

                string name;
                IECPropertyValue namePropVal = valueMap.GetPropertyValue(ValueMapNamePropertyName);
                // Every map needs a name. A nameless entry throws, while a null entry above is
                // silently skipped.
                if (!namePropVal.TryGetStringValue(out name))
                    {
                    throw ThrowingPolicy.Apply(new ProgrammerException("Found a 'TransformationValueMap' without a name.  "));
                    }

                IECStructArrayValue transformationStructArray = valueMap.GetPropertyValue(ValueMapEntriesPropertyName) as IECStructArrayValue;
                // A named map with no 'Entries' array is dropped entirely, so no empty dictionary
                // is registered under its name.
                if (null == transformationStructArray)
                    continue;

                Dictionary<string, string> valueMapDictionary = new Dictionary<string, string>(transformationStructArray.Count);
                foreach (IECValueContainer sourceKeyEntry in transformationStructArray.ContainedValues)
                    {
                    string key = ECInstanceHelper.GetInstanceStringValue(sourceKeyEntry, ValueMapEntryKeyPropertyName, null);
                    // Entries with a null or empty key or value are dropped, so such pairs do not
                    // survive a write-then-read round trip.
                    if (string.IsNullOrEmpty(key))
                        continue;

                    string value = ECInstanceHelper.GetInstanceStringValue(sourceKeyEntry, ValueMapEntryValuePropertyName, null);
                    if (string.IsNullOrEmpty(value))
                        continue;

                    // A key repeated within one map throws ArgumentException from Dictionary.Add.
                    valueMapDictionary.Add(key, value);
                    }

                // A name that is already present, from earlier in this array or from a previous
                // call, throws ArgumentException. Maps added before it remain.
                m_valueMapDictionary.Add(name, valueMapDictionary);
                }
            }

        /// <summary>
        /// Constructor for a TransformationValueMaps object
        /// </summary>
        /// <param name="valueMapDictionary">Dictionary containing Dictionaries of different transformations</param>
        /// <exception cref="System.ArgumentNullException">Thrown when the input Dictionary is null.</exception>
        public TransformationValueMaps(IDictionary<string, IDictionary<string, string>> valueMapDictionary)
            {
            if (null == valueMapDictionary)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("valueMapDictionary"));
                }

            // The caller's dictionary is kept by reference. Later changes made through either side
            // are seen by both.
            m_valueMapDictionary = valueMapDictionary;
            }

        /// <summary>
        /// Adds the KeyMaps from the inputted TransformationValueMaps collection to the existing K2ryMap Dictionary.
        /// </summary>
        /// <param name="valueMapCollection">The TransformationValueMaps collection whose values are to be added to the existing collection.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if the input either of the Dictionaries set to null.</exception>
        /// <exception cref="System.ArgumentException">For each value of each source mapping, the same value cannot be mapped to one or more transformation entries.</exception>
        public void AddValueMaps(TransformationValueMaps valueMapCollection)
            {
            if (null == valueMapCollection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("valueMapCollection"));

            // The inner dictionaries are shared by reference with the source object, not copied.
            // The first duplicate name throws, and the maps added before it are kept.
            foreach (KeyValuePair<string, IDictionary<string, string>> valueMap in valueMapCollection.ValueMaps)
                {
                AddValueMap(valueMap.Key, valueMap.Value);
                }
            }

        /// <summary>
        /// Adds the KeyMaps from the inputted transformation collection to the existing KeyMap Dictionary.
        /// </summary>
        /// <param name="transformationMapCollection">The transformation collection whose values are to be added to the existing collection.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if the input either of the Dictionaries set to null.</exception>
        /// <exception cref="System.ArgumentException">For each value of each source mapping, the same value cannot be mapped to one or more transformation entries.</exception>
        public void AddValueMaps(IECNamedValueContainer transformationMapCollection)
            {
            VerifyValueContainer(transformationMapCollection);
            AddValueMapsToCollection(transformationMapCollection);
            }

        /// <summary>
        /// Gets the value map for the inputted mapping key value.
        /// </summary>
        /// <param name="mapKey">The mapping key pointing to a valid transformation map.</param>
        /// <returns>The Dictionary for the inputted mapping key.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if the input key is null or empty.</exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">Key does not exist in the ValueMap Collection.</exception>
        public IDictionary<string, string> GetValueMap(string mapKey)
            {
            // An unknown key throws KeyNotFoundException from the indexer. Use TryGetValueMap when
            // absence is expected.
            IDictionary<string, string> valueMap = m_valueMapDictionary[mapKey];
            return valueMap;
            }

        /// <summary>
        /// Tries to get the value map for the inputted mapping key.  If the Dictionary does not exist, valueMap is set to null and the method returns false.
        /// </summary>
        /// <param name="mapKey">The mapping key.</param>
        /// <param name="valueMap">The returned Dictionary if currently defined; null otherwise.</param>
        /// <returns>true if the key is found in the Dictionary; false otherwise.</returns>
        public bool TryGetValueMap(string mapKey, out IDictionary<string, string> valueMap)
            {
            // valueMap is always null when this returns false, including for a null or empty key.
            valueMap = null;
            if (string.IsNullOrEmpty(mapKey))
                {
                return false;
                }
            
            return m_valueMapDictionary.TryGetValue(mapKey, out valueMap);
            }

        /// <summary>
        /// Adds the inputted value map to this TransformationValueMaps object.
        /// </summary>
        /// <param name="mapKey">The mapping key for the value map.</param>
        /// <param name="valueMap">The value map.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if the mappingKey or distionary are null or empty, respectively.</exception>
        /// <exception cref="System.ArgumentException">For each value of each source mapping, the same value cannot be mapped to one or more transformation entries.</exception>
        public void AddValueMap(string mapKey, IDictionary<string, string> valueMap)
            {
            // An empty name is rejected here as well as a null one, matching the check on read.
            if (string.IsNullOrEmpty(mapKey))
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("mapKey"));
                }
            
            if (null == valueMap)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("valueMap"));
                }

            lock (s_lock)
                {
                // The dictionary is stored by reference. A name that already exists throws
                // ArgumentException.
                m_valueMapDictionary.Add(mapKey, valueMap);
                }
            }

        /// <summary>
        /// Tries to add the inputted value map to TransformationValueMaps object.
        /// </summary>
        /// <param name="mapKey">The mapping key for the value map.</param>
        /// <param name="valueMap">The value map.</param>
        /// <returns>False if the key is null or empty, the value map is null or the Dictionary already exists, true otherwise.</returns>
        public bool TryAddValueMap(string mapKey, IDictionary<string, string> valueMap)
            {
            if (string.IsNullOrEmpty(mapKey))
                {
                return false;
                }

            if (null == valueMap)
                {
                return false;
                }

            // The early ContainsKey check is made without the lock. The check is repeated inside
            // the lock before adding.
            if (m_valueMapDictionary.ContainsKey(mapKey))
                {
                return false;
                }

            lock (s_lock)
                {
                if (m_valueMapDictionary.ContainsKey(mapKey))
                    {
                    return true;
                    }

                m_valueMapDictionary.Add(mapKey, valueMap);
                }

            return true;
            }

        /// <summary>
        /// Removes all Dictionaries from this object.
        /// </summary>
        public void Clear()
            {
            // This removes the maps from this object only. Any inner dictionaries shared with
            // other objects keep their contents.
            m_valueMapDictionary.Clear();
            }

        /// <summary>
        /// Check wether the specified key is in the Source transformation Dictionaries
        /// </summary>
        /// <param name="mapKey">The key for the desired Dictionaries.</param>
        /// <returns>True if the Dictionaries is contained this object, False otherwise.</returns>
        public bool Contains(string mapKey)
            {
            // Null and empty keys are answered false instead of being passed to the dictionary.
            if (string.IsNullOrEmpty(mapKey))
                {
                return false;
                }

            return m_valueMapDictionary.ContainsKey(mapKey);
            }

        /// <summary>
        /// Removes the value with the specified key from the Dictionaries.
        /// </summary>
        /// <param name="mapKey">The mapping key for the value mapping to remove.</param>
        /// <returns>True if the transformation value was successfully remove; false otherwise.</returns>
        public bool Remove(string mapKey)
            {
            if (string.IsNullOrEmpty(mapKey))
                {
                return false;
                }

            return m_valueMapDictionary.Remove(mapKey);
            }

        /// <summary>
        /// Constructs an instance from this object.
        /// </summary>
        /// <param name="ecInstance">If non-null it will be enriched with TransformationValueMaps data; otherwise a new instance will be created.</param>
        /// <returns>A instance from this object.</returns>
        /// <exception cref="Bentley.Exceptions.ProgrammerException">Thrown if the input instance is non-null and not of class 'TransformationValueMaps'  extended from BentleyStandardsSchema.</exception>
        public IECInstance ConstructInstance(IECInstance ecInstance)
            {
            // A null instance gets a fresh one of the standard class. Any other instance must be
            // exactly that class.
            if (null == ecInstance)
                {
                ecInstance = ECClass.CreateInstance();
                }
            else if (!ECClassHelper.AreEqual(ECClass, ecInstance.ClassDefinition))
                {
                throw ThrowingPolicy.Apply(new ProgrammerException(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    "The input instance was not of the expected class.  Expected: '{0}'  Actual: '{1}'.",
                    ECClassName, ecInstance.ClassDefinition.Name))); 
                }

            // Maps are appended to whatever 'ValueMaps' the instance already holds. Passing an
            // instance that already has maps adds to it and does not replace it.
            IECStructArrayValue valueMapStructArray = ecInstance[ValueMapsPropertyName] as IECStructArrayValue;
            foreach (KeyValuePair<string, IDictionary<string, string>> valueMap in m_valueMapDictionary)
                {
                // Each map becomes one struct holding its name plus an 'Entries' array of
                // Key/Value structs, which is the same shape AddValueMapsToCollection reads back.
                IECStructValue transformationMapDictionaryStruct = valueMapStructArray.Add() as IECStructValue;
                transformationMapDictionaryStruct[ValueMapNamePropertyName].StringValue = valueMap.Key;
                IECStructArrayValue entryStructArray = transformationMapDictionaryStruct[ValueMapEntriesPropertyName] as IECStructArrayValue;
                foreach (KeyValuePair<string, string> keyMapEntry in valueMap.Value)
                    {
                    IECStructValue structValue = entryStructArray.Add() as IECStructValue;
                    structValue[ValueMapEntryKeyPropertyName].StringValue = keyMapEntry.Key;
                    structValue[ValueMapEntryValuePropertyName].StringValue = keyMapEntry.Value;
                    }
                }

            return ecInstance;
            }

        /// <summary>
        /// This is used to set the attribute value contained in this object.
        /// </summary>
        /// <param name="customAttributeInstance">An IECInstance that must be of the proper ECClass</param>
        protected override void SetValueOfECCustomAttribute(IECInstance customAttributeInstance)
            {
            // The attribute instance is filled in place. The returned reference is the same
            // instance, so it is not needed.
            ConstructInstance(customAttributeInstance);
            }

        /// <summary>
        /// This is used by the constructor to initalize the object state if a custom attribute is set.
        /// </summary>
        /// <param name="customAttributeHolder"> The object that holds the custom attribute defined in the base class. </param>
        /// <param name="customAttributeInstance">An IECInstance that must be of the proper ECClass</param>
        protected override void PopulateFromECCustomAttribute(IECSchema customAttributeHolder, IECInstance customAttributeInstance)
            {
            // Population appends to the dictionary the constructor already created, with the same
            // name and duplicate rules as reading an instance.
            AddValueMapsToCollection(customAttributeInstance);
            }
        }
    }
