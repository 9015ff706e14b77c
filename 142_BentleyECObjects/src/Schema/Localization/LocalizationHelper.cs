using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Resources;

using Bentley.Logging;

using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Schema.Localization
{
    /// <summary>
    /// Helper class for localization methods.
    /// </summary>
    internal class LocalizationHelper
    {

        /// <summary>
        /// This method is needed to eliminate the issue where the last entry is overwriting the others.
        /// (Since the key is based on enough schema info to be unique, an overwrite of Values only is possible)
        /// This method will take a dictionary of keys => values, and turn it into a dictionary of values => list of keys.
        /// </summary>
        internal static Dictionary<string, object> removeDuplicatesFromDictionary(Dictionary<string, string> oldDictionary)
        {
            // Result values are either a string, meaning the text, or a Guid, meaning a pointer to
            // the shared "GUID:" entry holding the text.
            Dictionary<string, object> newDictionary = new Dictionary<string, object>();
            Dictionary<string, List<string>> valuesToKeys = new Dictionary<string, List<string>>();

            //Make a dictionary that matches values to keys since a values can be applied to multiple keys
            foreach (KeyValuePair<string, string> kvp in oldDictionary)
            {
                List<string> keys;
                // Equal texts are grouped with exact, case-sensitive string matching, so "Name"
                // and "name" stay separate.
                if (valuesToKeys.TryGetValue(kvp.Value, out keys))
                    keys.Add(kvp.Key);
                else
                {
                    keys = new List<string>();
                    keys.Add(kvp.Key);
                    valuesToKeys[kvp.Value] = keys;
                }
            }

            //Add the matched lists of (value => keys) to the new dictionary
            //In the case where a single key is being matched to a single value, just add the scalar value to the object field
            //In the case where multiple keys need to be matched to a value, we generate a guid for the new combined key
            //And we match that guid to the value the keys are assigned.
            //Then we replace all the singular keys in that list to the guid.
            //End result will be a scalar values that can act as a lookup.
            foreach (KeyValuePair<string, List<string>> kvp in valuesToKeys)
            {
                //To eliminate issue where the key list could contain multiple keys. and we need to appy a Guid
                List<string> keys = kvp.Value;
                if (1 == keys.Count)
                {
                    // A text used by only one key is stored directly under that key.
                    newDictionary.Add(keys[0], kvp.Key);
                }
                else
                {
                    // A new Guid is made per run, so output files from two runs differ even for
                    // the same input.
                    Guid guid = Guid.NewGuid();
                    newDictionary.Add(SchemaResourceStringFormatter.FormatGUIDLabel(guid.ToString()), kvp.Key);

                    //Because we are changing the Key, we need to make sure that all the items are duplicated
                    //with the new keys
                    foreach (string v in keys)
                    {
                        // Each original key stores the Guid object itself, not a string, so
                        // readers can tell pointer entries apart with an "is Guid" check.
                        newDictionary.Add(v, guid);
                    }
                }
            }
            return newDictionary;
        }

        /// <summary>
        /// Gets the name of the supplemental localization schema given the primary ECSchema and localization settings.
        /// </summary>
        /// <param name="schemaName">Name of the primary schema to be localized. </param>
        /// <param name="locale">The localization culture.</param>
        /// <returns>Supplemental schema name </returns>
        public static string GetLocalizationSchemaName(string schemaName, string locale)
        {
            // For example, schema "Foo" and locale "de" give "Foo_Supplemental_Localization_de".
            return schemaName + "_Supplemental_Localization_" + locale;
        }

        /// <summary>
        /// Helper method that determines if the specified schema is a localization supplemental schema
        /// </summary>
        internal static bool IsLocalizationSupplementalSchema(IECSchema schema)
        {
            // The name check comes first as a fast rejection; a schema counts only when it also
            // carries a LocalizationSpecification attribute.
            if(!schema.FullName.Contains("_Localization_"))
                return false;

            IECInstance localizationInstance = schema.GetCustomAttributes("LocalizationSpecification");

            if (localizationInstance == null)
                return false;
            
            return true;
        }
        /// <summary>
        /// Converts supplemental schema to a resource set
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:DoNotDisposeObjectsMultipleTimes", Justification = "It is ok to Dispose twice")]
        internal static ResourceSet SupplementSchemaToResourceSet(IECSchema schema)
        {
            Dictionary<string, string> guidToValues = new Dictionary<string,string>();
            Dictionary<string, string> keysToValues = new Dictionary<string,string>();
            Dictionary<string, string> guidToKey = new Dictionary<string, string>();

            // The schema must carry LocalizationSpecification, since the next line dereferences
            // the instance without checking; callers are expected to have checked with
            // IsLocalizationSupplementalSchema.
            IECInstance localizationCAInstance = schema.GetCustomAttributes("LocalizationSpecification");

            IECStructArrayValue arrayValue = localizationCAInstance.GetPropertyValue("Resource") as IECStructArrayValue;

            //Segregate the localization data into keys with pointer lookups where we are duplicating values
            if (null != arrayValue)
            {
                IECStructArrayValue locDataArray = arrayValue;
                foreach (IECStructValue entry in locDataArray.ContainedValues)
                {
                    string key = ECInstanceHelper.GetInstanceStringValue(entry, "Key", "");
                    string value = ECInstanceHelper.GetInstanceStringValue(entry, "Value", "");
                    bool isGuid = ECInstanceHelper.GetInstanceBoolValue(entry, "IsGUID", false);

                    string searchString = "GUID:";
                    //The key is a combined key that maps to many Keys, so we want to separate this.
                    if (key.StartsWith(searchString, StringComparison.OrdinalIgnoreCase))
                    {
                        guidToValues.Add(key, value);
                    }
                    
                    //The value is actually a lookup value that points to a combined key
                    else if (isGuid)
                    {
                        // The stored value has no "GUID:" prefix, so the prefix is added here to
                        // build the lookup key for guidToValues.
                        guidToKey.Add(key, searchString + value);
                    }

                    //The value is a plain string of value so we can use that directoy
                    else
                    {
                        keysToValues.Add(key, value);
                    }
                }
            }

            //Actually create the key => value pairs
            //Using the guid lookups previously stored.
            foreach (KeyValuePair<String, String> kvp in guidToKey)
            {
                // This throws when a pointer names a GUID entry the schema lacks, and when a key
                // appears both as a pointer and as plain text.
                keysToValues.Add(kvp.Key, guidToValues[kvp.Value]);
            }

            //Write them to an in memory resource file for generating a Resource set
            using (Stream inMemResxFile = new MemoryStream())
            {
                using (ResXResourceWriter resxWriter = new ResXResourceWriter(inMemResxFile))
                {
                    foreach (KeyValuePair<string, string> kvp in keysToValues)
                    {
                        resxWriter.AddResource(kvp.Key, kvp.Value);
                    }

                    resxWriter.Generate();
                    // The stream must be rewound so the reader starts at the beginning of the
                    // content just written.
                    inMemResxFile.Seek(0, SeekOrigin.Begin);

                    using (ResXResourceReader resxReader = new ResXResourceReader(inMemResxFile))
                    {
                        // ResourceSet reads all entries when it is built, so the set stays usable
                        // after the reader and stream are disposed.
                        return new ResourceSet(resxReader);
                    }
                }
            }
        }

        internal static string GetLocaleFromSupplementalSchema(IECSchema schema)
        {
            IECInstance localizationInstance = schema.GetCustomAttributes("LocalizationSpecification");

            if(null == localizationInstance)
                return null;

            // Returns null when either the attribute or its Locale value is missing.
            string locale = ECInstanceHelper.GetInstanceStringValue(localizationInstance, "Locale", null);

            return locale;
        }

        /// <summary>
        /// Gets a key/value pair which needs to go into the resource file, taking into account knowledge of whether it should be appended to with other attributes or not.
        /// </summary>
        /// <param name="rsxr">The resource file being read.</param>
        /// <returns>Key/value pair</returns>
        internal static Dictionary<string, object> GetFilteredKeyValuePairs(string schemaName, ResXResourceReader rsxr)
        {
            // Counts how many of this schema's keys point to each GUID, so singly used GUIDs can
            // be folded back into plain text.
            Dictionary<string, int> guidKeyCount = new Dictionary<string, int>();
            Dictionary<string, string> guidToValue = new Dictionary<string, string>();

            //First do a precheck to see which keys show up multiple times and which are unique
            foreach (System.Collections.DictionaryEntry de in rsxr)
            {
                string key = de.Key.ToString();

                // Only keys of the requested schema are counted; the prefix match is
                // case-insensitive, so "Standard:Foo" also matches keys for "Standard:FooBar".
                if (key.StartsWith("Standard:" + schemaName, StringComparison.OrdinalIgnoreCase))
                {
                    if (de.Value is Guid)
                    {
                        string guid = "GUID:" + de.Value.ToString();
                        int count;

                        if (guidKeyCount.TryGetValue(guid, out count))
                            guidKeyCount[guid] = ++count;
                        else
                            guidKeyCount.Add(guid, 1);
                    }
                }
                else if (key.StartsWith("GUID:", StringComparison.OrdinalIgnoreCase))
                {
                    // Throws if the file holds the same "GUID:" key twice.
                    guidToValue.Add(key, de.Value.ToString());
                }
            }

            //Now build a new filtered key/value pair which can be directly used. 
            Dictionary<string, object> keyValues = new Dictionary<string, object>();
            foreach (System.Collections.DictionaryEntry de in rsxr)
            {
                string key = de.Key.ToString();

                if (key.StartsWith("Standard:" + schemaName, StringComparison.OrdinalIgnoreCase))
                {
                    if (de.Value is String)
                    {
                        keyValues.Add(key, de.Value);
                    }
                    else if (de.Value is Guid)
                    {
                        string guid = "GUID:" + de.Value.ToString();
                        int count = 0;

                        // Every Guid value was counted in the first pass, so this lookup always
                        // succeeds; pointers whose GUID entry is missing throw in the else branch.
                        if (guidKeyCount.TryGetValue(guid, out count))
                        {
                            // A GUID shared by several keys of this schema stays a pointer; when
                            // only one key uses it, the text is copied straight in so no GUID
                            // entry is needed.
                            if (count > 1) //Multiple references exist.
                                keyValues.Add(key, de.Value); //Keep the guid
                            else
                                keyValues.Add(key, guidToValue[guid]); //Use the actual value of guid here.
                        }
                    }
                }
                else if (key.StartsWith("GUID:", StringComparison.OrdinalIgnoreCase)) //Check for objects that have been done with the above logic.
                {
                    // A GUID entry is kept only when this schema has more than one pointer to it;
                    // entries for other schemas or singly used GUIDs are dropped.
                    int count = 1;
                    if (guidKeyCount.TryGetValue(key, out count) && count > 1)
                        keyValues.Add(key, de.Value);
                }
            }

            return keyValues;
        }

        /// <summary>
        /// Gets the full list of supplemental localization schemas from the resource file
        /// </summary>
        /// <param name="rsxr">The resource file being read.</param>
        /// <returns>The names of the schemas found in the resource keys.</returns>
        internal static Collection<String> GetSupplementalSchemaList(ResXResourceReader rsxr)
        {
            Collection<String> suppSchemas = new Collection<string>();

            String prefix = "Standard:";
            int LENGTH = prefix.Length;

            foreach (System.Collections.DictionaryEntry de in rsxr)
            {
                String key = de.Key.ToString();

                if (key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    // The schema name runs from after "Standard:" to the first '.', e.g.
                    // "Standard:Foo.01.00:Bar" gives "Foo"; a key with no '.' makes Substring
                    // throw.
                    int firstIndex = key.IndexOf('.');
                    String res = key.Substring(LENGTH, firstIndex - LENGTH);
                    if (!suppSchemas.Contains(res))
                        suppSchemas.Add(res);
                }
            }

            return suppSchemas;
        }

        /// <summary>
        /// Determines whether duplicate localized values are allowed for the given property of the container's
        /// AllowDuplicateLocalizedValues custom attribute.
        /// </summary>
        /// <param name="container">The container whose custom attributes are checked.</param>
        /// <param name="propertyName">The property of the custom attribute to read.</param>
        /// <returns>True if duplicates are allowed; otherwise False.</returns>
        internal static bool AllowDuplication(IECCustomAttributeContainer container, string propertyName)
        {
            IList<IECInstance> attributes = container.GetCustomAttributeList();
            if (attributes != null)
            {
                foreach (IECInstance attribute in attributes)
                {
                    // Only the first attribute named AllowDuplicateLocalizedValues counts; its
                    // missing property means false.
                    if (string.Equals(attribute.ClassDefinition.Name, "AllowDuplicateLocalizedValues", StringComparison.OrdinalIgnoreCase))
                        return ECInstanceHelper.GetInstanceBoolValue(attribute, propertyName, false);
                }
            }
            return false;
        }
    }
}
