/*
 * Converts between lists of top-level classes, a per-schema dictionary of class names and a
 * compact filter string, and stores or reads that string as a named settings item through the
 * settings manager. Each schema in the string is followed by its class names, and the "*" and
 * "none" markers are handled specially when filters are merged. When several stored items with
 * that name compete, the ambiguity-solving extension keeps the highest level. On a tie, it parses
 * each tied filter, merges the results and formats them into a new item at that level.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.Collections;
using Bentley.Exceptions;

namespace Bentley.EC.Controls.ECBSettings
    {
    public static class TopLevelItemFilterHelper
        {
        public  const string TopLevelItemsFilterECSettingsItemName = "TopLevelItemsFilter";

        public const string TopLevelItemsFilterAllClassesMarker = "*";

        public const string TopLevelItemsFilterNoClassesMarker = "none";

        private  const string TOP_LEVEL_CLASS_FILTER_SCHEMA_CLASS_SEPARATOR = ":";

        private  const string TOP_LEVEL_CLASS_FILTER_CLASS_SEPARATOR = ",";

        private  const string TOP_LEVEL_CLASS_FILTER_SCHEMA_SEPARATOR = ";";

        private  const string TOP_LEVEL_CLASS_FILTER_KEY = "TopLevelClassFilter";

        /// <summary>
        /// Groups classes by schema name in first-seen order and drops repeated class names within
        /// a schema; classes A, B and A again in schema S give S -&gt; [A, B].
        /// </summary>
        static private IDictionary<string /*schema name*/, IList<string>/*class names*/> CreateTopLevelClassFilterDictionary(IList<IECClass> topLevelClasses)
            {
            if (null == topLevelClasses)
                throw ThrowingPolicy.Apply(new ArgumentNullException("topLevelClasses"));

            IDictionary<string /*schema name*/, IList<string>/*class names*/> classFilterDictionary = new Dictionary<string, IList<string>>();
            IList<string> classFilters;
            foreach (IECClass topLevelClass in topLevelClasses)
                {
                if (false == classFilterDictionary.TryGetValue(topLevelClass.Schema.Name, out classFilters))
                    {
                    classFilters = new List<string>();
                    classFilterDictionary[topLevelClass.Schema.Name] = classFilters;
                    }

                if (false == classFilters.Contains(topLevelClass.Name))
                    classFilters.Add(topLevelClass.Name);
                }

            return classFilterDictionary;
            }

        static public string FormatTopLevelClassFilterString(IList<IECClass> topLevelClasses)
            {
            if (null == topLevelClasses)
                throw ThrowingPolicy.Apply(new ArgumentNullException("topLevelClasses"));

            // The classes are grouped first, so the string gets exactly one segment per distinct
            // schema.
            return TopLevelItemFilterHelper.FormatTopLevelClassFilterString(TopLevelItemFilterHelper.CreateTopLevelClassFilterDictionary(topLevelClasses));
            }

        // format "<schema1>:<class1>,<class2>;<schema2>:<class3>,<class4>;...
        static public string FormatTopLevelClassFilterString(IDictionary<string /*schema name*/, IList<string>/*class names*/> topLevelClasses)
            {
            if (null == topLevelClasses)
                throw ThrowingPolicy.Apply(new ArgumentNullException("topLevelClasses"));

            string classFilter = string.Empty;
            IList<string> classFilters;
            // Every schema segment ends with the schema separator, including the last. For
            // example, S1 -> [A, B] and S2 -> [] format as "S1:A,B;S2:none;", and an empty
            // dictionary gives an empty string. Schema order follows the dictionary's key
            // enumeration.
            foreach (string schemaName in topLevelClasses.Keys)
                {
                classFilter += schemaName + TOP_LEVEL_CLASS_FILTER_SCHEMA_CLASS_SEPARATOR;
                classFilters = topLevelClasses[schemaName];
                // A null or empty class list is written as the none marker, so it parses back as a
                // one-element list holding that marker rather than as an empty list.
                if (null == classFilters || classFilters.Count <= 0)
                    {
                    classFilter += TopLevelItemsFilterNoClassesMarker;
                    }
                else
                    {
                    int count = 0;
                    foreach (string className in classFilters)
                        {
                        classFilter += className;
                        // Using the list's count puts separators only between names, so no
                        // trailing comma is written.
                        if (count < classFilters.Count-1)
                            classFilter += TOP_LEVEL_CLASS_FILTER_CLASS_SEPARATOR;
                        count++;
                        }
                    }
                classFilter += TOP_LEVEL_CLASS_FILTER_SCHEMA_SEPARATOR;
                }
            return classFilter;
            }

        // format "<schema1>:<class1>,<class2>;<schema2>:<class3>,<class4>;...
        static public bool TryParseTopLevelClassFilterString(string filterString, out IDictionary<string /*schema name*/, IList<string>/*class names*/> filterDictionary)
            {
            // The out dictionary is always assigned: it is empty for a null or empty string and
            // keeps the schemas already parsed when a later segment fails.
            filterDictionary = new Dictionary<string /*schema name*/, IList<string>/*class names*/>();

            if (string.IsNullOrEmpty(filterString))
                return false;

            // "<schema1>:<class1>,<class2>;<schema2>:<class3>,<class4>;...
            string[] schemaFilters = filterString.Split(TOP_LEVEL_CLASS_FILTER_SCHEMA_SEPARATOR.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            // Empty entries are dropped, so a trailing separator or ";;" adds no schema.
            foreach (string schemaFilter in schemaFilters)
                {
                // "<schema1>:<class1>,<class2>"
                string[] schemaClassTokens = schemaFilter.Split(TOP_LEVEL_CLASS_FILTER_SCHEMA_CLASS_SEPARATOR.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                // A segment with more than one colon, such as "S:A:B", yields three tokens and
                // fails the whole parse.
                if (schemaClassTokens.Length <= 0 || schemaClassTokens.Length > 2)
                    return false;

                string schemaName = schemaClassTokens[0];
                // A segment with no colon, or with nothing after it such as "S:", gives the schema
                // an empty class list.
                string classNames = (schemaClassTokens.Length == 2) ? schemaClassTokens[1] : string.Empty;

                // "class1" or "class1,class2,..."
                string[] classNamesArray = classNames.Split(TOP_LEVEL_CLASS_FILTER_CLASS_SEPARATOR.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                IList<string> classNamesToBeFiltered = new List<string>();
                // If a schema appears twice in the string, only its last segment's classes are
                // kept; class names are neither trimmed nor deduplicated.
                filterDictionary[schemaName] = classNamesToBeFiltered;
                foreach (string className in classNamesArray)
                    classNamesToBeFiltered.Add(className);
                }
            return true;
            }

        static public string GetTopLevelClassFilterFromSettings(IDictionary<string, string> topLevelItemsFilterSettingsItem)
            {
            if (null == topLevelItemsFilterSettingsItem)
                throw ThrowingPolicy.Apply(new ArgumentNullException("topLevelItemsFilterSettingsItem"));
            string topLevelClassesFilter;
            // Returns null when the item has no filter key, which is what
            // CreateTopLevelItemsFilterSettings produces for a null or empty filter.
            if (false == topLevelItemsFilterSettingsItem.TryGetValue(TOP_LEVEL_CLASS_FILTER_KEY, out topLevelClassesFilter))
                return null;
            return topLevelClassesFilter;
            }

        static public bool SaveTopLevelClassFilterToRepository(RepositoryConnection connection, string filter, IExtendedParameters extendedParameters = null)
            {
            // Delegates with a fixed level of 9000.
            return SaveTopLevelClassFilterToRepository(connection, filter, 9000, extendedParameters);
            }

        static public bool SaveTopLevelClassFilterToRepository(RepositoryConnection connection, string filter, int level, IExtendedParameters extendedParameters = null)
            {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            // A null or empty filter still stores an item, but that item has no filter key.
            ECSettingsItem settings = TopLevelItemFilterHelper.CreateTopLevelItemsFilterSettings(filter);
            settings.Level = level;
            return ECSettingsManager.Instance.StoreSettings(connection, settings, extendedParameters);
            }

        static public bool ReadTopLevelClassFilterFromRepository(RepositoryConnection connection, out string filter, IExtendedParameters extendedParameters = null)
            {
            int level;
            return ReadTopLevelClassFilterFromRepository(connection, out filter, out level, extendedParameters);
            }

        static public bool ReadTopLevelClassFilterFromRepository(RepositoryConnection connection, out string filter, out int level, IExtendedParameters extendedParameters = null)
            {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            // Out values are preset, so a failed read leaves an empty filter and level -1.
            filter = string.Empty;
            level = -1;
            ECSettingsItem settings;
            if (false == ECSettingsManager.GetStoredSettings(connection, TopLevelItemsFilterECSettingsItemName, out settings, extendedParameters))
                return false;
            // On success the filter is null if the stored item lacks the filter key.
            filter = TopLevelItemFilterHelper.GetTopLevelClassFilterFromSettings(settings);
            level = settings.Level;
            return true;
            }


        static internal ECSettingsItem CreateTopLevelItemsFilterSettings(string topLevelClassesFilter)
            {
            ECSettingsItem settings = new ECSettingsItem(TopLevelItemFilterHelper.TopLevelItemsFilterECSettingsItemName);
            if (false == string.IsNullOrEmpty(topLevelClassesFilter))
                settings[TOP_LEVEL_CLASS_FILTER_KEY] = topLevelClassesFilter;

            return settings;
            }

        // target = target + source
        static internal void MergeTopLevelClassFilters(IDictionary<string /*schema name*/, IList<string>/*class names*/> source, IDictionary<string /*schema name*/, IList<string>/*class names*/> target)
            {
            if (null == source)
                throw ThrowingPolicy.Apply(new ArgumentNullException("source"));

            if (null == target)
                throw ThrowingPolicy.Apply(new ArgumentNullException("target"));

            IList<string> sourceClassNames;
            IList<string> targetClassNames;
            // Merges one schema at a time with special rules for the markers; existing target
            // lists are changed in place.
            foreach (string schemaName in source.Keys)
                {
                sourceClassNames = source[schemaName];
                if (false == target.ContainsKey(schemaName))
                    {
                    // The source list object itself is placed in the target, so later changes to
                    // this target entry also change the source list.
                    target[schemaName] = sourceClassNames;
                    continue;
                    }
                targetClassNames = target[schemaName];
                // A source holding only the none marker adds nothing.
                if (1 == sourceClassNames.Count && TopLevelItemFilterHelper.TopLevelItemsFilterNoClassesMarker == sourceClassNames[0])
                    continue; // do nothing to the target

                // A target holding only the all marker absorbs any source.
                if (1 == targetClassNames.Count && TopLevelItemFilterHelper.TopLevelItemsFilterAllClassesMarker == targetClassNames[0])
                    continue; // no point going further

                // A source holding only the all marker replaces the target's classes, so target
                // [c, d] and source [*] give [*].
                if (1 == sourceClassNames.Count && TopLevelItemFilterHelper.TopLevelItemsFilterAllClassesMarker == sourceClassNames[0])
                    {
                    targetClassNames.Clear();
                    targetClassNames.Add(TopLevelItemFilterHelper.TopLevelItemsFilterAllClassesMarker);
                    continue;
                    }
                // A target holding only the none marker is emptied first, so the marker does not
                // sit alongside real classes: target [none] and source [a] give [a].
                if (1 == targetClassNames.Count && TopLevelItemFilterHelper.TopLevelItemsFilterNoClassesMarker == targetClassNames[0])
                    targetClassNames.Clear();

                // source: a,b,c,e
                // target: c,d,e
                foreach (string className in sourceClassNames)
                    {
                    // target: c,d,e,a,b
                    if (false == targetClassNames.Contains(className))
                        targetClassNames.Add(className);
                    }
                }
            }
        }

    // highest level wins, equal levels (priorities) are just concatenated together
    internal class TopLevelItemsFilterECSettingsAmbiguitySolvingExtension: IECSettingsAmbiguitySolvingExtension
        {
        #region fields
        /// <summary>
        /// Created on first access through Instance and reused afterwards.
        /// </summary>
        static private TopLevelItemsFilterECSettingsAmbiguitySolvingExtension s_instance;
        #endregion

        #region Cstor, singleton
        private TopLevelItemsFilterECSettingsAmbiguitySolvingExtension()
            {
            }

        static public TopLevelItemsFilterECSettingsAmbiguitySolvingExtension  Instance
            {
            get
                {
                if (null == s_instance)
                    s_instance = new TopLevelItemsFilterECSettingsAmbiguitySolvingExtension();
                return s_instance;
                }
            }
        #endregion
        #region IECSettingsAmbiguitySolvingExtension Members

        public int Priority
            {
            get { return -1000; }
            }

        public bool Solve(RepositoryConnection connection, string settingsItemName, IList<ECSettingsItem> ambiguousSettings, out ECSettingsItem finalSettingsItem, IExtendedParameters extendedParameters)
            { 
            finalSettingsItem = null;

            // Declines items with other names and empty input, leaving finalSettingsItem null.
            if (TopLevelItemFilterHelper.TopLevelItemsFilterECSettingsItemName != settingsItemName || ambiguousSettings.Count <= 0)
                return false;

            // group by level and select the settings with highest level
            IList<ECSettingsItem> highestLevelSettings = new List<ECSettingsItem>();
            int level = int.MinValue;
            foreach (ECSettingsItem setting in ambiguousSettings)
                {
                // A single pass tracks the current maximum level and the items sharing it, and a
                // higher level restarts the group; levels 5, 9000 and 9000 leave two items at
                // 9000.
                if (level < setting.Level)
                    {
                    level = setting.Level;
                    highestLevelSettings.Clear();
                    highestLevelSettings.Add(setting);
                    continue;
                    }
                if (level == setting.Level)
                    highestLevelSettings.Add(setting);
                }

            // A sole winner is returned unchanged, with no parsing or reformatting.
            if (1 == highestLevelSettings.Count)
                {
                finalSettingsItem = highestLevelSettings[0];
                return true;
                }

            // concatenate all settings of equal highest level
            IDictionary<string, IList<string>> concatenatedHighestLevelSettings = new Dictionary<string, IList<string>>();
            foreach (ECSettingsItem setting in highestLevelSettings)
                {
                string topLevelClassFilter = TopLevelItemFilterHelper.GetTopLevelClassFilterFromSettings(setting);
                IDictionary<string, IList<string>> topLevelClasses;
                // Tied items whose filter is missing or malformed are skipped. The first parsed
                // item's lists enter the merged dictionary by reference, which only affects lists
                // this parse created.
                if (true == TopLevelItemFilterHelper.TryParseTopLevelClassFilterString(topLevelClassFilter, out topLevelClasses))
                    TopLevelItemFilterHelper.MergeTopLevelClassFilters(topLevelClasses, concatenatedHighestLevelSettings);
                }
            // If no tied item parsed, the formatted string is empty and the new item carries no
            // filter key.
            string formattedTopLevelClasses = TopLevelItemFilterHelper.FormatTopLevelClassFilterString(concatenatedHighestLevelSettings);
            finalSettingsItem = TopLevelItemFilterHelper.CreateTopLevelItemsFilterSettings(formattedTopLevelClasses);
            // All tied items share this level, so the first one's level is used.
            finalSettingsItem.Level = highestLevelSettings[0].Level;
            return true;
            }
        #endregion
        }
    }
