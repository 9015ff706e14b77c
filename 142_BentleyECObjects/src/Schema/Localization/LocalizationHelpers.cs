/*
 * Converts between the localizable text in a schema's custom attributes and key/value resource
 * data, and writes translated strings back onto those attributes. LocalizationHelper merges values
 * repeated under several keys into one shared "GUID:" entry, turns a supplemental schema's
 * "Resource" struct array into a ResX-backed ResourceSet, and filters or lists ResX entries by
 * their "Standard:" and "GUID:" key prefixes. CustomAttributeLocalizationHelper walks a schema,
 * its classes and their locally declared properties to collect Localizable strings under keys of
 * the form source@target. Its ApplyLocalization parses those keys back to locate the attribute
 * property to overwrite. SuspendResourceManager clears a schema's ResourceManager until the
 * returned scope is disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Text;

using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using System.Security.Cryptography;

namespace Bentley.ECObjects.Schema.Localization
    {
    /// <summary>
    /// Helper methods to handle localization in the runtime and tools.
    /// </summary>
    internal class LocalizationHelper
        {
        /// <summary>
        /// Create key->value dictionary with unique values.  If there are multiple keys for the same value, it creates a single new key=guid value=->condition, and new entries key=guid value->key
        /// </summary>
        /// <param name="oldDictionary">Original key value pairs</param>
        /// <returns>new dictionary with no repeating keys or values.</returns>
        internal static Dictionary<string, object> removeDuplicatesFromDictionary(Dictionary<string, string> oldDictionary)
            {
            // First group keys by value
            Dictionary<string, List<string>> firstPass = new Dictionary<string, List<string>>();
            // First pass inverts the map, so each distinct value collects the keys that carry it;
            // {A:"Open", B:"Open", C:"Close"} becomes {"Open":[A,B], "Close":[C]}.
            foreach (KeyValuePair<string, string> pair in oldDictionary)
                {
                List<string> strings;
                if (firstPass.TryGetValue(pair.Value, out strings))
                    {
                    strings.Add(pair.Key);
                    }
                else
                    {
                    // The first key seen for a value starts that value's list.
                    strings = new List<string>();
                    strings.Add(pair.Key);
                    firstPass[pair.Value] = strings;
                    }
                }
            //Second pass to convert dictionary with no duplication.
            Dictionary<string, object> newDictionary = new Dictionary<string, object>();
            // A value with one key is written back as key->string. A value shared by several keys
            // is stored once under a label made from a new GUID, and each sharing key maps to the
            // Guid object. With the example: C->"Close", label(g)->"Open", A->g, B->g. Values are
            // therefore either strings or Guids, hence the object value type.
            foreach (KeyValuePair<string, List<string>> pair in firstPass)
                {
                List<string> keyList = pair.Value;        //keyList is never null
                if (1 == keyList.Count)
                    {
                    newDictionary.Add(keyList[0], pair.Key);
                    }
                else
                    {
                    Guid guid = Guid.NewGuid();
                    newDictionary.Add(SchemaResourceStringFormatter.FormatGUIDLabel(guid.ToString()), pair.Key); // add condition
                    foreach (string key in keyList)
                        {
                        // The Guid is stored as an object, not as text, so
                        // GetFilteredKeyValuePairs can tell shared references apart with an "is
                        // Guid" test.
                        newDictionary.Add(key, guid);
                        }
                    }
                }
            return newDictionary;
            }

        /// <summary>
        /// Get supplemental schema name for locales..
        /// </summary>
        /// <param name="schemaName">Display name for the schema to be supplemented.</param>
        /// <param name="locale">The locale of the supplement</param>
        /// <returns>The supplemental schema name</returns>
        public static string GetLocalizationSchemaName(string schemaName, string locale)
            {
            // ("Foo.01.00", "fr") gives "Foo.01.00_Supplemental_Localization_fr", which contains
            // the "_Localization_" marker that IsLocalizationSupplementalSchema looks for.
            return schemaName + "_Supplemental_Localization_" + locale;
            }

        /// <summary>
        /// Both tests must pass: the full name must contain "_Localization_" (case-sensitive), and
        /// the schema must carry a LocalizationSpecification attribute. A matching name alone
        /// returns false.
        /// </summary>
        internal static bool IsLocalizationSupplementalSchema(IECSchema schema)
            {
            if (!schema.FullName.Contains("_Localization_"))
                {
                return false;
                }

            IECInstance lsInstance = schema.GetCustomAttributes("LocalizationSpecification");
            if (null == lsInstance)
                {
                return false;
                }

            return true;
            }

        /// <summary>
        /// Convert a supplemental schema to a schema resource set.
        /// </summary>
        /// <param name="schema"></param>
        /// <returns></returns>
        internal static ResourceSet SupplementSchemaToResourceSet(IECSchema schema)
            {
            string key;
            IECStructValue structValue;

            Stream stream;
            string value;

            // keyGuid holds entries whose own key starts with "GUID:" (the shared text).
            // tripodKeyHiddenGuid holds IsGUID-flagged keys whose value names such an entry.
            // tripodKeyValue holds plain key->string pairs and ends up as the full output.
            Dictionary<string, string> keyGuid = new Dictionary<string, string>();
            Dictionary<string, string> tripodKeyValue = new Dictionary<string, string>();
            Dictionary<string, string> tripodKeyHiddenGuid = new Dictionary<string, string>();

            // The schema must carry a LocalizationSpecification attribute. A null here makes the
            // next line throw NullReferenceException, and IsLocalizationSupplementalSchema checks
            // this first. A missing or non-array "Resource" property yields an empty set.
            IECInstance locAttribute = schema.GetCustomAttributes("LocalizationSpecification");
            IECStructArrayValue arrayValue = locAttribute.GetPropertyValue("Resource") as IECStructArrayValue;
            if (null != arrayValue)
                {
                foreach (IECStructValue ecStructValue in arrayValue.ContainedValues)
                    {
                    structValue = ecStructValue;
                    // A missing Key or Value reads as an empty string, and a missing IsGUID reads
                    // as false.
                    key = ECInstanceHelper.GetInstanceStringValue(structValue, "Key", "");
                    value = ECInstanceHelper.GetInstanceStringValue(structValue, "Value", "");
                    bool isGuid = ECInstanceHelper.GetInstanceBoolValue(structValue, "IsGUID", false);
                    string guidLabel = "GUID:";
                    // The prefix test ignores case, so "guid:…" keys also land in keyGuid.
                    // Dictionary.Add throws on a key repeated within any bucket.
                    if (key.StartsWith(guidLabel, StringComparison.OrdinalIgnoreCase))
                        {
                        keyGuid.Add(key, value);
                        }
                    else if (isGuid)
                        {
                        // "GUID:" is prepended so the value takes the form of keyGuid's keys;
                        // value "x" is later looked up as keyGuid["GUID:x"]. That lookup uses the
                        // default, case-sensitive comparer.
                        tripodKeyHiddenGuid.Add(key, guidLabel + value);
                        }
                    else
                        {
                        tripodKeyValue.Add(key, value);
                        }
                    }
                }

            // References are resolved only after the loop because a "GUID:" entry may come after
            // the keys that point to it. A reference with no matching entry throws
            // KeyNotFoundException.
            foreach (KeyValuePair<string, string> guidReverseNeeded in tripodKeyHiddenGuid)
                {
                string trueGuid = guidReverseNeeded.Value;
                tripodKeyValue.Add(guidReverseNeeded.Key, keyGuid[trueGuid]);
                }

            // All pairs go into an in-memory ResX document, which is read back as a ResourceSet.
            // Generate must finish before the rewind, and without the Seek the reader would start
            // at the end of the stream.
            stream = new MemoryStream();
            ResXResourceWriter writer = new ResXResourceWriter(stream);
            foreach (var pair in tripodKeyValue)
                {
                writer.AddResource(pair.Key, pair.Value);
                }
            writer.Generate();
            stream.Seek(0, SeekOrigin.Begin);

            ResXResourceReader rsxr = new ResXResourceReader(stream);

            return new ResourceSet(rsxr);
            }

        /// <summary>
        /// Returns null when the attribute is absent; otherwise the Locale property, or null when
        /// it is unset.
        /// </summary>
        internal static string GetLocaleFromSupplementalSchema(IECSchema schema)
            {
            IECInstance locAttribute = schema.GetCustomAttributes("LocalizationSpecification");
            if (null == locAttribute)
                {
                return null;
                }

            return ECInstanceHelper.GetInstanceStringValue(locAttribute, "Locale", null);
            }

        /// <summary>
        /// Filtered Dictionary.
        /// </summary>
        /// <param name="schemaName"></param>
        /// <param name="rsxr"></param>
        /// <returns></returns>
        internal static Dictionary<string, object> GetFilteredKeyValuePairs(string schemaName, ResXResourceReader rsxr)
            {
            // Pass 1: get GUID usage information
            Dictionary<string, int> guids = new Dictionary<string, int>();
            // guids counts how many of this schema's keys point at each "GUID:<id>". condTable
            // maps each "GUID:" key to its text. Keys Standard:S.a->g and Standard:S.b->g give
            // guids["GUID:g"] = 2.
            Dictionary<string, string> condTable = new Dictionary<string, string>();
            foreach (DictionaryEntry entry in rsxr)
                {
                string key = entry.Key.ToString();
                // Only Guid-valued keys of the requested schema are counted, so references from
                // other schemas don't keep a shared entry alive.
                if (key.StartsWith("Standard:" + schemaName, StringComparison.OrdinalIgnoreCase) && entry.Value is Guid)
                    {
                    // This builds the same "GUID:" form as the condition keys, so counts and
                    // condTable can be joined on it.
                    string guid = "GUID:" + entry.Value.ToString();
                    int count;
                    if (guids.TryGetValue(guid, out count))
                        guids[guid] = ++count;
                    else
                        guids.Add(guid, 1);
                    }
                else if (key.StartsWith("GUID:", StringComparison.OrdinalIgnoreCase))
                    {
                    condTable.Add(key, entry.Value.ToString());
                    }
                }

            // Pass 2: filter out unused GUIDs and replace single used GUIDs with condition
            Dictionary<string, object> objects = new Dictionary<string, object>();
            foreach (DictionaryEntry entry in rsxr)
                {
                string key = entry.Key.ToString();
                if (key.StartsWith("Standard:" + schemaName, StringComparison.OrdinalIgnoreCase))
                    {
                    // Strings are copied as they are. A Guid used by two or more keys stays a
                    // Guid. A Guid used once is replaced by its text (count 1 -> key maps to
                    // "Open"). In that last case condTable must hold the matching "GUID:" entry or
                    // the indexer throws.
                    if (entry.Value is string)
                        objects.Add(key, entry.Value);
                    else if (entry.Value is Guid)
                        {
                        string guid = "GUID:" + entry.Value.ToString();
                        int count = 0;
                        if (guids.TryGetValue(guid, out count))
                            {
                            if (count > 1)
                                objects.Add(key, entry.Value);
                            else
                                objects.Add(key, condTable[guid]);
                            }
                        }
                    }
                else if (key.StartsWith("GUID:", StringComparison.OrdinalIgnoreCase))
                    {
                    // A "GUID:" entry survives only when more than one key still refers to it.
                    // Entries used once were inlined above, and entries no key of this schema uses
                    // are dropped. The initial 1 is overwritten by TryGetValue, which sets 0 on a
                    // miss.
                    int count = 1;
                    if (guids.TryGetValue(key, out count))
                        {
                        if (count > 1)
                            objects.Add(key, entry.Value);
                        }
                    }
                }

            return objects;
            }

        /// <summary>
        /// Figure out which schemas are supplemented in a ResXResourceReader.
        /// </summary>
        /// <param name="rsxr"></param>
        /// <returns></returns>
        internal static Collection<string> GetSupplementalSchemaList(ResXResourceReader rsxr)
            {
            // Collects distinct names between "Standard:" and the first dot; "Standard:Foo.Bar"
            // gives "Foo". Each matching key needs a dot after the prefix, or Substring gets a
            // negative length and throws. Duplicate detection with Contains is case-sensitive and
            // linear.
            Collection<string> supplements = new Collection<string>();
            string standardPrefix = "Standard:";
            int standardPrefixLength = standardPrefix.Length;
            foreach (DictionaryEntry entry in rsxr)
                {
                string key = entry.Key.ToString();
                if (key.StartsWith(standardPrefix, StringComparison.OrdinalIgnoreCase))
                    {
                    int pos = key.IndexOf('.');
                    string standardNameWithOutPrefix = key.Substring(standardPrefixLength, pos - standardPrefixLength);
                    if (!supplements.Contains(standardNameWithOutPrefix))
                        supplements.Add(standardNameWithOutPrefix);
                    }
                }

            return supplements;
            }

        /// <summary>
        /// Uses the first attribute whose class is named AllowDuplicateLocalizedValues (ignoring
        /// case) and returns its bool property propertyName. It returns false when the attribute
        /// list is null, no such attribute exists, or the property is unset.
        /// </summary>
        internal static bool AllowDuplication(IECCustomAttributeContainer container, string propertyName)
            {
            IList<IECInstance> customAttributes = container.GetCustomAttributeList();
            if (null != customAttributes)
                {
                foreach (IECInstance customAttribute in customAttributes)
                    {
                    if (string.Equals(customAttribute.ClassDefinition.Name, "AllowDuplicateLocalizedValues", StringComparison.OrdinalIgnoreCase))
                        return ECInstanceHelper.GetInstanceBoolValue(customAttribute, propertyName, false);
                    }
                }
            return false;
            }
        }

    internal class CustomAttributeLocalizationHelper
        {
        public static bool UseOrignalValueHashAsPartOfKey = true;

        private const string Localizable = "Localizable";
        private const string AllowDuplicateLocalizedValues = "AllowDuplicateLocalizedValues";
        /// <summary>
        /// Separates the container half of a resource key from the attribute-property half.
        /// </summary>
        private const string CAKeySeperator = "@";

        /// <summary>
        /// Passes every property value of every attribute to EnumPropertyValues, with the attribute
        /// itself as root so keys can name its class.
        /// </summary>
        private static void EnumCustomAttributes(IECCustomAttributeContainer container, ref List<ResourceItem> items)
            {
            IList<IECInstance> customattributes = container.GetCustomAttributeList();
            if (null == customattributes) return;

            foreach (IECInstance instance in customattributes)
                {
                foreach (IECPropertyValue value in instance)
                    EnumPropertyValues(value, instance, container, ref items);
                }
            }

        /// <summary>
        /// Recursive walk. A string value whose property is primarily marked Localizable becomes a
        /// ResourceItem, and the walk then descends into ContainedValues (struct and array members)
        /// regardless, so nested Localizable strings are found too.
        /// </summary>
        private static void EnumPropertyValues(IECPropertyValue propertyValue, IECInstance root, IECCustomAttributeContainer container, ref List<ResourceItem> items)
            {
            if (ECTypeHelper.IsString(propertyValue.Type) && propertyValue.Property.IsPrimaryDefined(Localizable))
                {
                ResourceItem item = new ResourceItem();
                item.Key = BuildKey(container, root, propertyValue, false);
                item.Value = propertyValue.StringValue;
                item.AllowDuplicate = propertyValue.Property.IsPrimaryDefined(AllowDuplicateLocalizedValues);
                items.Add(item);
                }

            if (null == propertyValue.ContainedValues) return;

            foreach (IECPropertyValue childValue in propertyValue.ContainedValues)
                EnumPropertyValues(childValue, root, container, ref items);
            }

        /// <summary>
        /// Visits the schema's attributes, then each class's, then those of each property whose
        /// ClassDefinition is that class. A property reached through another class is skipped, so
        /// it is collected once, under its declaring class. The local-property lookup in
        /// ApplyLocalization matches this.
        /// </summary>
        public static IList<ResourceItem> GenerateCAResources(IECSchema schema)
            {
            List<ResourceItem> results = new List<ResourceItem>();

            EnumCustomAttributes(schema, ref results);
            foreach (IECClass ecclass in schema)
                {
                EnumCustomAttributes(ecclass, ref results);
                foreach (IECProperty ecproperty in ecclass)
                    {
                    if (ecproperty.ClassDefinition == ecclass)
                        {
                        EnumCustomAttributes(ecproperty, ref results);
                        }
                    }
                }

            return results;
            }
        public static void ApplyLocalization(IECSchema schema)
            {
            if (null == schema) return;

            IHaveResources shr = schema as IHaveResources;

            if (null == shr || null == shr.ResourceManager) return;

            // createIfNotExists is false and tryParents is true. The current UI culture is used, so
            // a set is returned only if one is already loaded or reachable through fallback.
            ResourceSet set = shr.ResourceManager.GetResourceSet(CultureInfo.CurrentUICulture, false, true);
            if (null == set) return;

            // Each entry is applied on its own; a key that doesn't parse, names another schema, or
            // finds no target is ignored without error.
            foreach (DictionaryEntry entry in set)
                ApplyLocalization(schema, (string)entry.Key, entry.Value.ToString());
            }

        private static void ApplyLocalization(IECSchema schema, string key, string localizedString)
            {
            // Exactly two non-empty parts around "@" are required, so keys with several "@" or an
            // empty side are skipped.
            string[] tokens = key.Split(new string[] { (CAKeySeperator) }, System.StringSplitOptions.RemoveEmptyEntries);
            if (tokens.Length != 2) return;

            string srcSchema, srcClass, srcProperty;
            // Source part: schema only targets the schema, schema:class targets the class, and
            // schema:class:property targets the property.
            if (!ParseSourceKey(tokens[0], out srcSchema, out srcClass, out srcProperty)) return;

            string trgSchema, trgClass, trgAccessString, hash;
            if (!ParseTargetKey(tokens[1], out trgSchema, out trgClass, out trgAccessString, out hash)) return;

            // The schema name must match FullName exactly, including case.
            if (!schema.FullName.Equals(srcSchema)) return;

            if (null == srcClass)
                {
                ApplyLocalization((IECSupplementableCustomAttributeContainer)schema, trgSchema, trgClass, trgAccessString, localizedString, hash);
                return;
                }

            IECClass ecclass = schema.GetClass(srcClass);
            if (null == ecclass) return;

            if (null == srcProperty)
                {
                ApplyLocalization((IECSupplementableCustomAttributeContainer)ecclass, trgSchema, trgClass, trgAccessString, localizedString, hash);
                return;
                }

            IECProperty ecproperty = ecclass.FindLocalProperty(srcProperty);
            if (null == ecproperty) return;

            ApplyLocalization((IECSupplementableCustomAttributeContainer)ecproperty, trgSchema, trgClass, trgAccessString, localizedString, hash);
            }

        private static void ApplyLocalization(IECSupplementableCustomAttributeContainer container, string trgSchema, string trgClass, string trgAccessString, string localizedString, string hash)
            {
            // Takes the first attribute whose class name and schema FullName both equal the target
            // exactly.
            IList<IECInstance> backingCAs = container.GetCustomAttributeList();
            IECInstance instance = null;
            foreach (IECInstance ca in backingCAs)
                {
                if (trgClass.Equals(ca.ClassDefinition.Name) && trgSchema.Equals(ca.ClassDefinition.Schema.FullName))
                    {
                    instance = ca;
                    break;
                    }
                }

            if (null == instance) return;

            // The hash token compares ComputeHash of the current value with the hash saved in the
            // key, so a translation made for older source text is not applied after the source
            // changes. An empty key hash or a null value skips the comparison.
            IECPropertyValue value = instance.GetPropertyValue(trgAccessString);
            if (null == value) return;

            // skip if the hash does not match
            if (!String.IsNullOrEmpty(hash) && !value.IsNull && ComputeHash(value.StringValue) != hash)
                return;

            // On an unsupplemented container, each backing attribute is passed through
            // CopyInstanceUsingSerialization and set as a consolidated attribute. instance is
            // redirected to the copy of the matched attribute, so the write below lands on the
            // consolidated copy.
            if (!container.IsContainerSupplemented())
                {
                foreach (IECInstance ca in backingCAs)
                    {
                    IECInstance copiedInstance = ECInstanceHelper.CopyInstanceUsingSerialization(ca, Collections.ExtendedParameters.Create());
                    container.SetConsolidatedCustomAttribute(copiedInstance);
                    if (ca == instance)
                        instance = copiedInstance;
                    }
                }

            // The value is re-read because instance may now be the copy, and only string-typed
            // values are written.
            value = instance.GetPropertyValue(trgAccessString);
            if (null != value && ECTypeHelper.IsString(value.Type))
                value.StringValue = localizedString;
            }

        /// <summary>
        /// Strips a leading "Standard" plus the one separator after it, then splits on ':'.
        /// "L.01.00:A:Label:1a2b3c4d" gives schema "L.01.00", class "A", access string "Label",
        /// hash "1a2b3c4d". Fewer than three tokens returns false, and tokens after the fourth are
        /// ignored.
        /// </summary>
        private static bool ParseTargetKey(string key, out string ecSchema, out string ecClass, out string ecAccessString, out string ecHash)
            {
            if (null == key)
                throw ThrowingPolicy.Apply(new ECObjectsException("key"));

            if (key.StartsWith("Standard", StringComparison.OrdinalIgnoreCase))
                key = key.Substring("Standard".Length + 1);

            ecSchema = ecClass = ecAccessString = ecHash = null;

            string[] tokens = key.Split(new char[] { (':') }, StringSplitOptions.None);
            if (tokens.Length < 3) return false;

            ecSchema = tokens[0];
            ecClass = tokens[1];
            ecAccessString = tokens[2];

            if (tokens.Length > 3)
                ecHash = tokens[3];

            return true;
            }

        /// <summary>
        /// For a non-null key, Split returns at least one token, so this returns true whenever it
        /// returns; "" yields schema "". "Standard:S.01.00:C" gives schema "S.01.00", class "C",
        /// property null.
        /// </summary>
        private static bool ParseSourceKey(string key, out string ecSchema, out string ecClass, out string ecProperty)
            {
            if (null == key)
                throw ThrowingPolicy.Apply(new ECObjectsException("key"));

            ecSchema = ecClass = ecProperty = null;

            if (key.StartsWith("Standard", StringComparison.OrdinalIgnoreCase))
                key = key.Substring("Standard".Length + 1);

            string[] tokens = key.Split(new char[] { (':') }, StringSplitOptions.None);
            if (tokens.Length < 1) return false;

            ecSchema = tokens[0];

            if (tokens.Length > 1)
                ecClass = tokens[1];

            if (tokens.Length > 2)
                ecProperty = tokens[2];

            return true;
            }

        private static string BuildKey(IECSchema ecSchema)
            {
            return ecSchema.FullName;
            }

        /// <summary>
        /// Dispatches on runtime type: schema -&gt; FullName, class -&gt; "schema:class", property
        /// -&gt; "schema:class:property". Any other container gives null, which string.Format
        /// renders as empty.
        /// </summary>
        private static string BuildKey(IECCustomAttributeContainer ecCustomAttributeContainer)
            {
            IECSchema schema = ecCustomAttributeContainer as IECSchema;
            if (null != schema)
                return BuildKey(schema);

            IECClass ecClass = ecCustomAttributeContainer as IECClass;
            if (null != ecClass)
                return BuildKey(ecClass);

            IECProperty ecProperty = ecCustomAttributeContainer as IECProperty;
            if (null != ecProperty)
                return BuildKey(ecProperty);

            return null;
            }

        private static string BuildKey(IECClass ecClass)
            {
            return string.Format(CultureInfo.InvariantCulture, "{0}:{1}", BuildKey(ecClass.Schema), ecClass.Name);
            }

        private static string BuildKey(IECProperty ecProperty)
            {
            return string.Format(CultureInfo.InvariantCulture, "{0}:{1}", BuildKey(ecProperty.ClassDefinition), ecProperty.Name);
            }

        private static string BuildKey(IECCustomAttributeContainer container, IECInstance attribute, IECPropertyValue propertyValue, bool calcHash)
            {
            if (!ECTypeHelper.IsString(propertyValue.Type))
                throw ThrowingPolicy.Apply(new ECObjectsException("property value must be of string type"));
            string hash = "";
            if (calcHash)
                {
                hash = ":";    // extra : to represent missing backer type
                if (!propertyValue.IsNull)
                    {
                    hash += ComputeHash(propertyValue.StringValue);
                    }
                }
            return string.Format(CultureInfo.InvariantCulture, "{0}:{1}{2}{3}{4}", "Standard", BuildKey(container), CAKeySeperator, BuildKey(attribute, propertyValue), hash);
            }

        private static string BuildKey(IECInstance attribute, IECPropertyValue propertyValue)
            {
            return string.Format(CultureInfo.InvariantCulture, "{0}:{1}", BuildKey(attribute.ClassDefinition), propertyValue.AccessString);
            }

        /// <summary>
        /// One SHA1 instance is shared by every call to ComputeHash.
        /// </summary>
        static SHA1 sha1 = SHA1.Create();

        /// <summary>
        /// computes hash value for the source to be used as part of localization resource as a update detector
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string ComputeHash(string source)
            {
            // Null and empty sources both give "", the same as having no hash.
            if (string.IsNullOrEmpty(source))
                {
                return "";
                }
            // Hashes the UTF-8 bytes and keeps the first four of the 20-byte digest as lowercase
            // hex, giving eight characters; bytes 0x0a 0xff 0x10 0x03 give "0aff1003".
            byte[] hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(source));
            return string.Format(CultureInfo.InvariantCulture, "{0:x2}{1:x2}{2:x2}{3:x2}", hash[0], hash[1], hash[2], hash[3]);
            }
        /// <summary>
        /// Suspends the resource manager for a schema
        /// </summary>
        /// <param name="schema">the schema whose resource manager should be suspended</param>
        /// <returns>a disposable manager. dispose on the returned manager to restore the schema's resource manager</returns>
        public static IDisposable SuspendResourceManager(IECSchema schema)
            {
            // The caller must dispose the result to restore the manager, typically with using
            // (SuspendResourceManager(schema)) { … }.
            return new SuspendResourceManagerScope(schema);
            }

        /// <summary>
        /// Suspends the resource manager for a class
        /// </summary>
        /// <param name="ecclass">the class whose schema's resource manager should be suspended</param>
        /// <returns>a disposable manager. dispose on the returned manager to restore the schema's resource manager</returns>
        public static IDisposable SuspendResourceManager(IECClass ecclass)
            {
            return SuspendResourceManager(ecclass.Schema);
            }

        /// <summary>
        /// Suspends the resource manager for a property
        /// </summary>
        /// <param name="ecproperty">the property whose schema's resource manager should be suspended</param>
        /// <returns>a disposable manager. dispose on the returned manager to restore the schema's resource manager</returns>
        public static IDisposable SuspendResourceManager(IECProperty ecproperty)
            {
            // A property without a class gets a scope over no schema; it changes nothing and still
            // allows one Dispose.
            if (null != ecproperty.ClassDefinition)
                return SuspendResourceManager(ecproperty.ClassDefinition.Schema);
            return new SuspendResourceManagerScope(null);
            }

        /// <summary>
        /// The constructor saves the schema's ResourceManager and sets it to null, and Dispose puts
        /// the saved one back. For a schema that doesn't implement IHaveResources, both fields stay
        /// null and nothing changes.
        /// </summary>
        class SuspendResourceManagerScope : IDisposable
            {
            IHaveResources supportResources = null;
            ResourceManager resourceManager = null;
            bool disposed = false;
            /// Constructor
            public SuspendResourceManagerScope(IECSchema schema)
                {
                supportResources = schema as IHaveResources;
                if (null != supportResources)
                    {
                    resourceManager = supportResources.ResourceManager;
                    supportResources.ResourceManager = null;
                    }
                }

            /// <summary>
            /// restores the resource manager on the managed schema
            /// </summary>
            public void Dispose()
                {
                // A second Dispose throws ObjectDisposedException through ThrowingPolicy.Apply.
                if (disposed)
                    {
                    throw ThrowingPolicy.Apply(new System.ObjectDisposedException("SuspendResourceManager"));
                    }
                // Restores only a manager that was captured. When scopes are nested on one schema,
                // the inner one captures null, so only the outer Dispose brings the manager back.
                if (null != resourceManager && null != supportResources)
                    {
                    supportResources.ResourceManager = resourceManager;
                    }
                disposed = true;
                GC.SuppressFinalize(this);
                }
            }
        }
    }
