/*
 * Gives lazily cached access to four well-known ECSchemas and answers whether a schema name counts
 * as standard. Each schema property looks its schema up through ECObjects.LocateSchema the first
 * time it is read, stores it in a static field, and throws through ThrowingPolicy if the lookup
 * fails. IsStandardSchema, IsEmbeddedStandardSchema and GetFullSchemaNames all depend on a list
 * taken from the StandardSchemaLocater registered with ECObjects, so that locater must be
 * registered before any of them is first called. SchemaShouldNotBeImported does not use that list;
 * it checks a fixed table and a regular expression instead.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;

namespace Bentley.ECObjects.Standards
    {
    public static class StandardSchemas
        {
        /// <summary>
        /// These constants hold bare schema names with no version; the getters pair each one with
        /// version 1.0 when they look it up.
        /// </summary>
        public const string Bentley_Standard_CustomAttributes_Name = "Bentley_Standard_CustomAttributes";
        public const string Bentley_Standard_Classes_Schema_Name = "Bentley_Standard_Classes";
        public const string Bentley_Common_Classes_Schema_Name = "Bentley_Common_Classes";
        public const string Bentley_ECSchemaMap_Schema_Name = "Bentley_ECSchemaMap";

        /// <summary>
        /// Each field stays null until its getter first succeeds. The getters check and assign
        /// these fields without a lock, so concurrent first reads may each run the lookup.
        /// </summary>
        private static IECSchema s_bentleyStandardCustomAttributesSchema = null;
        private static IECSchema s_bentleyStandardClassesSchema = null;
        private static IECSchema s_bentleyCommonClassesSchema = null;
        private static IECSchema s_bentleyECSchemaMapSchema = null;

        public static IECSchema Bentley_Standard_CustomAttributes
            {
            get
                {
                if (s_bentleyStandardCustomAttributesSchema == null)
                    {
                    // Asks for major version 1 and minor version 0 with SchemaMatchType.Latest;
                    // the two trailing arguments are passed as null.
                    s_bentleyStandardCustomAttributesSchema = ECObjects.LocateSchema(Bentley_Standard_CustomAttributes_Name, 1, 0, SchemaMatchType.Latest, null, null);
                    if (s_bentleyStandardCustomAttributesSchema == null)
                        {
                        // A failed lookup is not cached: the field stays null, so every later read
                        // tries the lookup again and throws again until the schema can be located.
                        throw ThrowingPolicy.Apply(new Bentley.Exceptions.EnvironmentalException("Failed to locate ECSchema \"" + Bentley_Standard_CustomAttributes_Name + "\" which should always be locatable via StandardSchemaLocator. Is it registered?"));
                        }
                    }

                return s_bentleyStandardCustomAttributesSchema;
                }
            }

        public static IECSchema Bentley_Standard_Classes_Schema
            {
            get
                {
                if (s_bentleyStandardClassesSchema == null)
                    {
                    // Follows the same pattern as Bentley_Standard_CustomAttributes: one lookup,
                    // cached on success, and a retry on every read after a failure.
                    s_bentleyStandardClassesSchema = ECObjects.LocateSchema(Bentley_Standard_Classes_Schema_Name, 1, 0, SchemaMatchType.Latest, null, null);
                    if (s_bentleyStandardClassesSchema == null)
                        {
                        throw ThrowingPolicy.Apply(new Bentley.Exceptions.EnvironmentalException("Failed to locate ECSchema \"" + Bentley_Standard_Classes_Schema_Name + "\" which should always be locatable via StandardSchemaLocator. Is it registered?"));
                        }
                    }

                return s_bentleyStandardClassesSchema;
                }
            }

        public static IECSchema Bentley_Common_Classes_Schema
            {
            get
                {
                if (s_bentleyCommonClassesSchema == null)
                    {
                    // Follows the same lazy lookup and throw-on-failure pattern as the other
                    // schema getters.
                    s_bentleyCommonClassesSchema = ECObjects.LocateSchema(Bentley_Common_Classes_Schema_Name, 1, 0, SchemaMatchType.Latest, null, null);
                    if (s_bentleyCommonClassesSchema == null)
                        {
                        throw ThrowingPolicy.Apply(new Bentley.Exceptions.EnvironmentalException("Failed to locate ECSchema \"" + Bentley_Common_Classes_Schema_Name + "\" which should always be locatable via StandardSchemaLocator. Is it registered?"));
                        }
                    }

                return s_bentleyCommonClassesSchema;
                }
            }

        public static IECSchema Bentley_ECSchemaMap
            {
            get
                {
                if (s_bentleyECSchemaMapSchema == null)
                    {
                    // Follows the same lazy lookup and throw-on-failure pattern as the other
                    // schema getters.
                    s_bentleyECSchemaMapSchema = ECObjects.LocateSchema(Bentley_ECSchemaMap_Schema_Name, 1, 0, SchemaMatchType.Latest, null, null);
                    if (s_bentleyECSchemaMapSchema == null)
                        {
                        throw ThrowingPolicy.Apply(new Bentley.Exceptions.EnvironmentalException("Failed to locate ECSchema \"" + Bentley_ECSchemaMap_Schema_Name + "\" which should always be locatable via StandardSchemaLocator. Is it registered?"));
                        }
                    }

                return s_bentleyECSchemaMapSchema;
                }
            }

        private static List<string> s_schemasLocatedByStandardSchemaLocater = null; // List of schemas that the standard schema locater can find.

        private static Dictionary<string, bool> s_standardSchemaNames = null;
        private static object s_standardSchemaNamesLock = new object();
        /// <summary>
        /// Matches on the bare name only, so the version part of a full name does not matter here.
        /// Both the build and the lookup use the default case-sensitive string comparer, and a null
        /// schemaName makes ContainsKey throw. The set is built once, under double-checked locking.
        /// </summary>
        public static bool IsStandardSchema(string schemaName)
            {
            if (null == s_standardSchemaNames)
                {
                    // do this under lock so that s_standardSchemaNames does not get exposed to other threads until initialization is complete.
                lock (s_standardSchemaNamesLock)
                    {
                    if (null == s_standardSchemaNames)
                        {
                        string nameOnly;
                        int readMajor, readMinor;
                        Dictionary<string, bool> names = new Dictionary<string, bool>();
                        foreach (string full in GetFullSchemaNames)
                            {
                            // Any full name that ParseFullSchemaName rejects is skipped. Because
                            // Add throws on a duplicate key, two full names that reduce to the
                            // same bare name would make the build throw.
                            if (ECObjects.ParseFullSchemaName(out nameOnly, out readMajor, out readMinor, full))
                                {
                                names.Add(nameOnly, true);
                                }
                            }
                        s_standardSchemaNames = names;
                        }
                    }
                }
            return s_standardSchemaNames.ContainsKey(schemaName);
            }

        private static Dictionary<string, bool> s_originalStandardSchemaFullNames = null;
        private static object s_originalStandardSchemaFullNamesLock = new object();

        /// <summary>
        /// Only the keys of the table matter here; the bool values are never read by this method. A
        /// name is rejected either on an exact, case-sensitive key match or on a match with
        /// s_unitsSchemaMatcher. A null name makes ContainsKey throw.
        /// </summary>
        public static bool SchemaShouldNotBeImported(string schemaFullName)
            {
            if (s_originalStandardSchemaFullNames == null)
                {
                lock (s_originalStandardSchemaFullNamesLock)
                    {
                    if (s_originalStandardSchemaFullNames == null)
                        {
                        Dictionary<string, bool> fullNames = new Dictionary<string, bool>(12); // 12 => Set this to the number you are going to add below.
                        fullNames.Add("Bentley_Standard_CustomAttributes.01.00", false);
                        fullNames.Add("Bentley_Standard_Classes.01.00", false);
                        fullNames.Add("Bentley_Common_Classes.01.00", false);
                        fullNames.Add("Dimension_Schema.01.00", false);
                        fullNames.Add("iip_mdb_customAttributes.01.00", false);
                        fullNames.Add("KindOfQuantity_Schema.01.00", false);
                        fullNames.Add("rdl_customAttributes.01.00", false);
                        fullNames.Add("SIUnitSystemDefaults.01.00", false);
                        fullNames.Add("Unit_Attributes.01.00", false);
                        fullNames.Add("Units_Schema.01.00", true);
                        fullNames.Add("USCustomaryUnitSystemDefaults.01.00", false);
                        fullNames.Add("EditorCustomAttributes.01.00", false);
                        s_originalStandardSchemaFullNames = fullNames;
                        }
                    }
                }

            // Hardcode matched for "Units_Schema" because it contains both Original and Normalized schemas.
            if (s_originalStandardSchemaFullNames.ContainsKey(schemaFullName) || s_unitsSchemaMatcher.IsMatch(schemaFullName))
                return true;

            return false;
            }

        /// <summary>
        /// The pattern is anchored at the start but not at the end. Both "Units_Schema.01.00" and
        /// "Units_Schema.02.05" match, and so does any text that follows those forms.
        /// "Units_Schema.1.0" does not match, because each version part must have exactly two
        /// digits.
        /// </summary>
        private static System.Text.RegularExpressions.Regex s_unitsSchemaMatcher = new Regex(@"^Units_Schema\.\d\d\.\d\d", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// Returns false for null or empty input before touching the list, so such input never
        /// triggers the locater search. Otherwise it runs an exact, case-sensitive linear search of
        /// the cached full names, which may first build that list and throw if the locater is
        /// missing.
        /// </summary>
        public static bool IsEmbeddedStandardSchema(string schemaFullName)
            {
            if (String.IsNullOrEmpty(schemaFullName))
                {
                return false;
                }

            return GetFullSchemaNames.Contains(schemaFullName);
            }

        /// <summary>
        /// The list is not built under a lock, so concurrent first reads may each build it. The
        /// list object itself is returned, so any change a caller makes to it shows up in later
        /// IsEmbeddedStandardSchema checks. IsStandardSchema reads this list only once, when it
        /// builds its own set.
        /// </summary>
        public static List<string> GetFullSchemaNames
            {
            get
                {
                if (null == s_schemasLocatedByStandardSchemaLocater)
                    {
                    List<string> listOfStandardSchemas;
                    BuildStandardSchemaList(out listOfStandardSchemas);
                    s_schemasLocatedByStandardSchemaLocater = listOfStandardSchemas;
                    }
                return s_schemasLocatedByStandardSchemaLocater;
                }
            }

        /// <summary>
        /// Uses the first registered locater of type StandardSchemaLocater and throws
        /// ProgrammerException if there is none or if the entry is not of that type.
        /// </summary>
        private static void BuildStandardSchemaList(out List<string> listOfStandardSchemas)
            {
            IList<IECSchemaLocater> lst = ECObjects.FindSchemaLocater(typeof(StandardSchemaLocater));
            if (lst.Count < 1)
                {
                throw ThrowingPolicy.Apply(new Bentley.Exceptions.ProgrammerException("The 'StandardSchemaLocater' can not be found"));
                }
            StandardSchemaLocater ssLocater = lst[0] as StandardSchemaLocater;
            if (null == ssLocater)
                {
                throw ThrowingPolicy.Apply(new Bentley.Exceptions.ProgrammerException("The schema locater found when searching for the 'StandardSchemaLocater' is not of the correct type."));
                }
            Dictionary<string, string> standardSchemaList = ssLocater.StandardSchemaNames;
            listOfStandardSchemas = new List<string>(standardSchemaList.Count);
            // Each entry is the key and value of StandardSchemaNames joined by a dot; a key K with
            // value V gives "K.V". IsStandardSchema later splits this string with
            // ParseFullSchemaName, so the result must be a parseable full schema name.
            foreach (KeyValuePair<string, string> kvp in standardSchemaList)
                {
                listOfStandardSchemas.Add(kvp.Key + "." + kvp.Value);
                }
            }

        }
    }
