/*
 * Turns category and version strings found in feed items into category codes, region codes and
 * localized display names, and decides from those version strings whether an item should be shown
 * for the running system version. Five lazily built static dictionaries translate between
 * localized resource strings and code names, and one of them maps each old C-numbered category to
 * its newer two-letter code. The parsing overloads split a feed category string into a version
 * marker, a category, an old-style code and region codes. The display helpers then filter on the
 * version and collect the results into caller-owned lists. Version checks compare a parsed
 * four-part number against SystemVersion, which is read once from a native call.
 */
using System;
using System.Collections.Generic;
using Bentley.RSS.Common.Support;
using System.Runtime.InteropServices;

namespace Bentley.RSS.Common
{
    /// <summary>
    /// All members are static, so every caller shares the same maps and cached version number.
    /// </summary>
    public class RssFeedTool
    {
        /// <summary>
        /// Maps localized category display text to the code name, covering both the old C0 to C4
        /// codes and the newer two-letter codes.
        /// </summary>
        private static Dictionary<string, string> s_categoriesMap = null;
        /// <summary>
        /// Reverse of s_categoriesMap: code name to localized display text; ParseOldCategory and
        /// GetCategoryDisplayString read it.
        /// </summary>
        private static Dictionary<string, string> s_categoryCodeMap = null;
        /// <summary>
        /// Localized region text to RegionCode; s_regionCodeMap holds the reverse direction.
        /// </summary>
        private static Dictionary<string, RegionCode> s_regionMap = null;
        private static Dictionary<RegionCode, string> s_regionCodeMap = null;
        /// <summary>
        /// Old category code name to its newer code name, for example "C1" to "RP".
        /// </summary>
        private static Dictionary<string, string> s_old2NewCategoryMap = null;
        /// <summary>
        /// Set only by Initialize; GetCategoryDisplayString uses it to decide whether the maps must
        /// be built before it reads the fields directly.
        /// </summary>
        private static bool s_isInitialized = false;

        /// <summary>
        /// Builds the map on first read. Initialize builds it again from scratch, replacing any map
        /// already built here.
        /// </summary>
        public static Dictionary<string, RegionCode> RegionMap
        {
            get
            {
                if (null == s_regionMap)
                {
                    InitializeRegionMap();
                }
                return s_regionMap;
            }
        }

        public static Dictionary<RegionCode, string> RegionCodeMap
        {
            get
            {
                if (null == s_regionCodeMap)
                {
                    InitializeRegionCodeMap();
                }
                return s_regionCodeMap;
            }
        }

        /// <summary>
        /// Starts as all four fields zero. SystemVersion treats that value as not yet read.
        /// </summary>
        private static VersionNumber s_systemVersion;
        /// <summary>
        /// Fills a VersionNumber by reference from the native library. The second out value is read
        /// into a local and then ignored.
        /// </summary>
        [DllImport("ustation.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void mdlVersion_getVersionNumbers(ref VersionNumber versionNumber, ref int development);
        /// <summary>
        /// Lazily fetched system version that every version check in this class compares feed
        /// versions against.
        /// </summary>
        public static VersionNumber SystemVersion
        {
            get
            {
                // A version whose four fields are all zero is taken as unset, so such a value
                // leads to a fresh native query on every read.
                bool uninitialized = ((0 == s_systemVersion.release) && (0 == s_systemVersion.major)
                                      && (0 == s_systemVersion.minor) && (0 == s_systemVersion.subMinor));

                if (uninitialized)
                {
                    int dev = -1;
                    mdlVersion_getVersionNumbers(ref s_systemVersion, ref dev);
                }

                return s_systemVersion;
            }
            // Lets a caller replace the queried version, for example to test the version filters
            // against a chosen number; any non-zero value stops the native query.
            set
            {
                s_systemVersion = value;
            }
        }

        public static Dictionary<string, string> Old2NewCategoryMap
        {
            get
            {
                if (null == s_old2NewCategoryMap)
                {
                    InitializeOld2NewCategoryMap();
                }
                return s_old2NewCategoryMap;
            }
        }

        public static Dictionary<string, string> CategoryMap
        {
            get
            {
                if (null == s_categoriesMap)
                {
                    InitializeCategoryMap();
                }
                return s_categoriesMap;
            }
        }

        public static Dictionary<string, string> CategoryCodeMap
        {
            get
            {
                if (null == s_categoryCodeMap)
                {
                    InitializeCategoryCodeMap();
                }
                return s_categoryCodeMap;
            }
        }

        /// <summary>
        /// Builds all five maps in one pass and marks the class initialized. Later calls do
        /// nothing, even if the lazy properties had already built some maps.
        /// </summary>
        public static void Initialize()
        {
            if (! s_isInitialized)
            {
                InitializeOld2NewCategoryMap();
                InitializeCategoryMap();
                InitializeCategoryCodeMap();
                InitializeRegionMap();
                InitializeRegionCodeMap();
                s_isInitialized = true;
            }
        }

        /// <summary>
        /// Each localized region string becomes a key, so two resource strings with identical text
        /// would make Dictionary.Add throw ArgumentException.
        /// </summary>
        private static void InitializeRegionMap()
        {
            string RegionCode_R0 = BentleyRSSResourceManager.GetLocalizedString("RegionCode_R0");
            string RegionCode_R1 = BentleyRSSResourceManager.GetLocalizedString("RegionCode_R1");
            string RegionCode_R2 = BentleyRSSResourceManager.GetLocalizedString("RegionCode_R2");
            string RegionCode_R3 = BentleyRSSResourceManager.GetLocalizedString("RegionCode_R3");
            string RegionCode_R4 = BentleyRSSResourceManager.GetLocalizedString("RegionCode_R4");
            string RegionCode_R5 = BentleyRSSResourceManager.GetLocalizedString("RegionCode_R5");
            string RegionCode_R6 = BentleyRSSResourceManager.GetLocalizedString("RegionCode_R6");
            string RegionCode_R7 = BentleyRSSResourceManager.GetLocalizedString("RegionCode_R7");
            string RegionCode_R8 = BentleyRSSResourceManager.GetLocalizedString("RegionCode_R8");
            string RegionCode_R9 = BentleyRSSResourceManager.GetLocalizedString("RegionCode_R9");

            // The ten localized region names R0 to R9 are each paired with the matching RegionCode
            // member.
            s_regionMap = new Dictionary<string, RegionCode>();
            s_regionMap.Add(RegionCode_R0, RegionCode.R0);
            s_regionMap.Add(RegionCode_R1, RegionCode.R1);
            s_regionMap.Add(RegionCode_R2, RegionCode.R2);
            s_regionMap.Add(RegionCode_R3, RegionCode.R3);
            s_regionMap.Add(RegionCode_R4, RegionCode.R4);
            s_regionMap.Add(RegionCode_R5, RegionCode.R5);
            s_regionMap.Add(RegionCode_R6, RegionCode.R6);
            s_regionMap.Add(RegionCode_R7, RegionCode.R7);
            s_regionMap.Add(RegionCode_R8, RegionCode.R8);
            s_regionMap.Add(RegionCode_R9, RegionCode.R9);
        }

        /// <summary>
        /// Same resource lookups as InitializeRegionMap with keys and values swapped; here the keys
        /// are enum values, so duplicate localized text cannot collide.
        /// </summary>
        private static void InitializeRegionCodeMap()
        {
            string RegionCode_R0 = BentleyRSSResourceManager.GetLocalizedString("RegionCode_R0");
            string RegionCode_R1 = BentleyRSSResourceManager.GetLocalizedString("RegionCode_R1");
            string RegionCode_R2 = BentleyRSSResourceManager.GetLocalizedString("RegionCode_R2");
            string RegionCode_R3 = BentleyRSSResourceManager.GetLocalizedString("RegionCode_R3");
            string RegionCode_R4 = BentleyRSSResourceManager.GetLocalizedString("RegionCode_R4");
            string RegionCode_R5 = BentleyRSSResourceManager.GetLocalizedString("RegionCode_R5");
            string RegionCode_R6 = BentleyRSSResourceManager.GetLocalizedString("RegionCode_R6");
            string RegionCode_R7 = BentleyRSSResourceManager.GetLocalizedString("RegionCode_R7");
            string RegionCode_R8 = BentleyRSSResourceManager.GetLocalizedString("RegionCode_R8");
            string RegionCode_R9 = BentleyRSSResourceManager.GetLocalizedString("RegionCode_R9");

            s_regionCodeMap = new Dictionary<RegionCode, string>();
            s_regionCodeMap.Add(RegionCode.R0, RegionCode_R0);
            s_regionCodeMap.Add(RegionCode.R1, RegionCode_R1);
            s_regionCodeMap.Add(RegionCode.R2, RegionCode_R2);
            s_regionCodeMap.Add(RegionCode.R3, RegionCode_R3);
            s_regionCodeMap.Add(RegionCode.R4, RegionCode_R4);
            s_regionCodeMap.Add(RegionCode.R5, RegionCode_R5);
            s_regionCodeMap.Add(RegionCode.R6, RegionCode_R6);
            s_regionCodeMap.Add(RegionCode.R7, RegionCode_R7);
            s_regionCodeMap.Add(RegionCode.R8, RegionCode_R8);
            s_regionCodeMap.Add(RegionCode.R9, RegionCode_R9);
        }

        /// <summary>
        /// Uses enum names rather than localized text, so this map is the same in every language.
        /// VR has no old counterpart.
        /// </summary>
        private static void InitializeOld2NewCategoryMap()
        {
            s_old2NewCategoryMap = new Dictionary<string, string>();
            s_old2NewCategoryMap.Add((CategoryCode.C0).ToString(), (CategoryCode.GE).ToString());
            s_old2NewCategoryMap.Add((CategoryCode.C1).ToString(), (CategoryCode.RP).ToString());
            s_old2NewCategoryMap.Add((CategoryCode.C2).ToString(), (CategoryCode.NE).ToString());
            s_old2NewCategoryMap.Add((CategoryCode.C3).ToString(), (CategoryCode.ED).ToString());
            s_old2NewCategoryMap.Add((CategoryCode.C4).ToString(), (CategoryCode.CR).ToString());
        }

        /// <summary>
        /// Both old and new categories share one dictionary keyed by display text, so an old and a
        /// new category that localize to the same text would throw on Add.
        /// </summary>
        private static void InitializeCategoryMap()
        {
            string CategoryCode_C0 = BentleyRSSResourceManager.GetLocalizedString("CategoryCode_C0");
            string CategoryCode_C1 = BentleyRSSResourceManager.GetLocalizedString("CategoryCode_C1");
            string CategoryCode_C2 = BentleyRSSResourceManager.GetLocalizedString("CategoryCode_C2");
            string CategoryCode_C3 = BentleyRSSResourceManager.GetLocalizedString("CategoryCode_C3");
            string CategoryCode_C4 = BentleyRSSResourceManager.GetLocalizedString("CategoryCode_C4");

            string CategoryCode_GE = BentleyRSSResourceManager.GetLocalizedString("CategoryCode_GE");
            string CategoryCode_CR = BentleyRSSResourceManager.GetLocalizedString("CategoryCode_CR");
            string CategoryCode_VR = BentleyRSSResourceManager.GetLocalizedString("CategoryCode_VR");
            string CategoryCode_NE = BentleyRSSResourceManager.GetLocalizedString("CategoryCode_NE");
            string CategoryCode_ED = BentleyRSSResourceManager.GetLocalizedString("CategoryCode_ED");
            string CategoryCode_RP = BentleyRSSResourceManager.GetLocalizedString("CategoryCode_RP");

            //old categories
            s_categoriesMap = new Dictionary<string, string>();
            // Values are enum names via ToString, so lookups elsewhere must use the same names,
            // such as "C0" or "GE".
            s_categoriesMap.Add(CategoryCode_C0, (CategoryCode.C0).ToString());
            s_categoriesMap.Add(CategoryCode_C1, (CategoryCode.C1).ToString());
            s_categoriesMap.Add(CategoryCode_C2, (CategoryCode.C2).ToString());
            s_categoriesMap.Add(CategoryCode_C3, (CategoryCode.C3).ToString());
            s_categoriesMap.Add(CategoryCode_C4, (CategoryCode.C4).ToString());

            //new categories
            s_categoriesMap.Add(CategoryCode_GE, (CategoryCode.GE).ToString());
            s_categoriesMap.Add(CategoryCode_CR, (CategoryCode.CR).ToString());
            s_categoriesMap.Add(CategoryCode_VR, (CategoryCode.VR).ToString());
            s_categoriesMap.Add(CategoryCode_NE, (CategoryCode.NE).ToString());
            s_categoriesMap.Add(CategoryCode_ED, (CategoryCode.ED).ToString());
            s_categoriesMap.Add(CategoryCode_RP, (CategoryCode.RP).ToString());
        }

        /// <summary>
        /// Code-name keys for all eleven categories; ParseOldCategory tests ContainsKey before
        /// reading, while GetCategoryDisplayString reads without a test.
        /// </summary>
        private static void InitializeCategoryCodeMap()
        {
            string CategoryCode_C0 = BentleyRSSResourceManager.GetLocalizedString("CategoryCode_C0");
            string CategoryCode_C1 = BentleyRSSResourceManager.GetLocalizedString("CategoryCode_C1");
            string CategoryCode_C2 = BentleyRSSResourceManager.GetLocalizedString("CategoryCode_C2");
            string CategoryCode_C3 = BentleyRSSResourceManager.GetLocalizedString("CategoryCode_C3");
            string CategoryCode_C4 = BentleyRSSResourceManager.GetLocalizedString("CategoryCode_C4");

            string CategoryCode_GE = BentleyRSSResourceManager.GetLocalizedString("CategoryCode_GE");
            string CategoryCode_CR = BentleyRSSResourceManager.GetLocalizedString("CategoryCode_CR");
            string CategoryCode_VR = BentleyRSSResourceManager.GetLocalizedString("CategoryCode_VR");
            string CategoryCode_NE = BentleyRSSResourceManager.GetLocalizedString("CategoryCode_NE");
            string CategoryCode_ED = BentleyRSSResourceManager.GetLocalizedString("CategoryCode_ED");
            string CategoryCode_RP = BentleyRSSResourceManager.GetLocalizedString("CategoryCode_RP");

            s_categoryCodeMap = new Dictionary<string, string>();
            s_categoryCodeMap.Add((CategoryCode.C0).ToString(), CategoryCode_C0);
            s_categoryCodeMap.Add((CategoryCode.C1).ToString(), CategoryCode_C1);
            s_categoryCodeMap.Add((CategoryCode.C2).ToString(), CategoryCode_C2);
            s_categoryCodeMap.Add((CategoryCode.C3).ToString(), CategoryCode_C3);
            s_categoryCodeMap.Add((CategoryCode.C4).ToString(), CategoryCode_C4);
            s_categoryCodeMap.Add((CategoryCode.GE).ToString(), CategoryCode_GE);
            s_categoryCodeMap.Add((CategoryCode.CR).ToString(), CategoryCode_CR);
            s_categoryCodeMap.Add((CategoryCode.VR).ToString(), CategoryCode_VR);
            s_categoryCodeMap.Add((CategoryCode.NE).ToString(), CategoryCode_NE);
            s_categoryCodeMap.Add((CategoryCode.ED).ToString(), CategoryCode_ED);
            s_categoryCodeMap.Add((CategoryCode.RP).ToString(), CategoryCode_RP);
        }

        /// <summary>
        /// Maps an old code to its new code first and then looks up the display text, so "C1" goes
        /// to "RP" and returns the localized RP string. A code found in neither map throws
        /// KeyNotFoundException.
        /// </summary>
        public static string GetCategoryDisplayString(string codeStr)
        {
            if (!s_isInitialized)
            {
                Initialize();
            }

            string categoryCode = codeStr;
            // Reads the fields directly instead of the lazy properties, which is why Initialize
            // must have run first.
            if (s_old2NewCategoryMap.ContainsKey(codeStr))
            {
                categoryCode = s_old2NewCategoryMap[codeStr];
            }
            return s_categoryCodeMap[categoryCode];
        }
        /// <summary>
        /// Fills only category and old-category outputs and ignores version and region parts. Each
        /// output is left unchanged when nothing matching is found, so callers preset them to "".
        /// </summary>
        public static void ParseCategoryItem(ref string r_strCategory, ref string r_strOldCategory, string strCategoryFromFeed)
        {
            // Splits on both ':' and ',' so both separators divide the string into items.
            string[] urlArray = strCategoryFromFeed.Split(':', ',');
            // Two different positions mean at least two '$' or '%' characters, which this code
            // treats as the old CATEGORY$REGION form. With none, both are -1; with one, they are
            // equal.
            int pos = strCategoryFromFeed.IndexOfAny(new char[] { '$', '%' });
            int lastPos = strCategoryFromFeed.LastIndexOfAny(new char[] { '$', '%' });
            if (pos != lastPos)//old category format: CATEGORY$REGION
            {
                // With separators the first item is taken whole after trimming, so "C1$3$,C2$4$"
                // gives "C1$3$".
                if (1 < urlArray.Length)
                {
                    r_strCategory = urlArray[0].Trim();
                }
                else
                {
                    // No ':' or ',' present, so the text before the first '$' is the category:
                    // "C1$3$" gives "C1".
                    urlArray = strCategoryFromFeed.Split('$');
                    r_strCategory = urlArray[0].Trim();
                }
                return;
            }
            // Items are not trimmed here, so " C2" starts with a space and matches neither branch.
            // A later matching item overwrites an earlier one.
            foreach (string categoryItem in urlArray)
            {
                string uCategoryCode = categoryItem.ToUpper();
                // Upper-casing lets "c2" match and also stores the category as "C2".
                if (uCategoryCode.StartsWith("C"))
                {
                    r_strCategory = uCategoryCode;
                }
                else if (uCategoryCode.StartsWith("$") || uCategoryCode.StartsWith("%"))
                {
                    r_strOldCategory = uCategoryCode;
                }
            }
        }

        /// <summary>
        /// Like the three-output overload but also records the version marker and adds region codes
        /// to regionList, skipping any already present. The caller owns regionList, and it may grow
        /// even when the caller later rejects the item.
        /// </summary>
        public static void ParseCategoryItem(List<string> regionList, ref string r_strVersion, ref string r_strCategory, ref string r_strOldCategory, string strCategoryFromFeed)
        {
            // Default when the string holds no V item; IsDisplayVersion accepts any value starting
            // with "VA", so an item without a version passes.
            r_strVersion = "VA";
            string[] urlArray = strCategoryFromFeed.Split(':', ',');
            char[] regionSymbols = new char[] { '$', '%' };

            // Same old-format test as the other overload: two or more '$'/'%' characters at
            // different positions.
            if (strCategoryFromFeed.IndexOfAny(regionSymbols) != strCategoryFromFeed.LastIndexOfAny(regionSymbols))//old category format: CATEGORY$REGION
            {
                if ( 1 < urlArray.Length)
                {
                    r_strCategory = urlArray[0].Trim();
                    // The second item with surrounding '$'/'%' removed becomes the region number:
                    // "C1:$3$" gives category "C1" and region "R3".
                    string regionCode = string.Format("R{0}", urlArray[1].Trim().Trim(regionSymbols));
                    if (!regionList.Contains(regionCode))
                        regionList.Add(regionCode);
                }
                else
                {
                    // With no ':' or ',' the text between the first and second '$' is the region,
                    // so "C1$3$" gives "R3". IsOldCategory lets no such text in without a '$'.
                    urlArray = strCategoryFromFeed.Split('$');
                    r_strCategory = urlArray[0].Trim();
                    string regionCode = string.Format("R{0}", urlArray[1].Trim());
                    if (!regionList.Contains(regionCode))
                        regionList.Add(regionCode);
                }
                return;
            }
            // New format: each comma- or colon-separated item is trimmed and classified by its
            // first letter, so "V8.11, C1, R2, R3" gives version "V8.11", category "C1" and
            // regions R2 and R3.
            foreach (string categoryItem in urlArray)
            {
                string uCategoryCode = categoryItem.Trim().ToUpper();
                // Checked before "C" and "R" so that a version item is never taken as a category
                // or region.
                if (uCategoryCode.StartsWith("V"))
                {
                    r_strVersion = uCategoryCode;
                }
                else if (uCategoryCode.StartsWith("C"))
                {
                    r_strCategory = uCategoryCode;
                }
                else if (uCategoryCode.StartsWith("R"))
                {
                    if (!regionList.Contains(uCategoryCode))
                        regionList.Add(uCategoryCode);
                }
                else if (uCategoryCode.StartsWith("$") || uCategoryCode.StartsWith("%"))//old category format
                {
                    r_strOldCategory = uCategoryCode;
                }
            }
        }

        /// <summary>
        /// Accepts a single digit, or a prefix 'R' (any case), '$' or '%' followed by one digit,
        /// and casts the number to RegionCode.
        /// </summary>
        internal static RegionCode GetRegionCode(string regionStr)
        {
            // Anything longer than two characters, such as "R10", is rejected.
            if (2 < regionStr.Length)
            {
                return RegionCode.Invalid;
            }

            int code = -1;
            if (1 == regionStr.Length)
            {
                // int.TryParse sets code to 0 when it fails, so a non-digit single character
                // yields 0, not -1.
                int.TryParse(regionStr, out code);
            }
            else 
            {
                // A two-character string without one of these prefixes, and the empty string, keep
                // code at -1.
                if (regionStr.StartsWith("R", StringComparison.InvariantCultureIgnoreCase) 
                    || regionStr.StartsWith("$") || regionStr.StartsWith("%")
                    )
                    int.TryParse(regionStr.Substring(1), out code);
            }
            // The int is cast without a check, so the result may be a value that RegionCode does
            // not name.
            return (RegionCode)code;
        }
        /// <summary>
        /// Prefix check comes first: "C3" or "$3" parse the second character, a lone "C" parses ""
        /// and gives 0, and two-letter codes such as "GE" keep -1.
        /// </summary>
        internal static CategoryCode GetCategoryCode(string categoryStr)
        {
            if (2 < categoryStr.Length)
            {
                return CategoryCode.Invalid;
            }

            //my condition should be cautious. The cData elements are formatted as follows:
            //CATEGORY$REGION. Here the CATEGORY is C0, C1, C2, C3, NC, GE etc.
            int code = -1;
            // The "C" test ignores case, so "c3" is handled like "C3".
            if (categoryStr.StartsWith("C", StringComparison.InvariantCultureIgnoreCase) 
                || categoryStr.StartsWith("$") || categoryStr.StartsWith("%")
                )
            {
                int.TryParse(categoryStr.Substring(1), out code);
            }
            else if (1 == categoryStr.Length)
            {
                // A single digit such as "3" is parsed directly.
                int.TryParse(categoryStr, out code);
            }

            return (CategoryCode)code;
        }

        /// <summary>
        /// An item counts as old-format only when it has exactly one category string and that
        /// string contains ':', ',' or '$'; '%' alone does not qualify.
        /// </summary>
        public static bool IsOldCategory(RSSItem item)
        {
            if ( 1 != item.Categories.Count )
                return false;

            string catStr = item.Categories[0];
            // IndexOfAny returns -1 when none of the characters is found.
            return (-1 < catStr.IndexOfAny(new char[] { ':', ',', '$' }));
        }

        /// <summary>
        /// Joins the parsed category and old-style code with a comma: "C1" and "$2" give "C1,$2",
        /// one empty part gives just the other, and both empty give "".
        /// </summary>
        public static string GetOldCategory(string categoryStr)
        {
            string strCategory = "";
            string strOldCategory = "";
            ParseCategoryItem(ref strCategory, ref strOldCategory, categoryStr);
            string result = string.Format("{0},{1}", strCategory, strOldCategory);
            return result.Trim(','); // always return something. Trim extra ',' if needed
        }

        /// <summary>
        /// Adds the raw category and old-style codes to categoryList without duplicates when the
        /// item's version marker passes. Region codes are added by the parse before the version
        /// check.
        /// </summary>
        public static void GetDisplayRegionAndCategory(string categoryStr, List<string> categoryList, List<string> regionList)
        {
            //Regions must be nondupicate. A good class should deal with this.
            string strVersion = "";
            string strCategory = "";
            string strOldCategory = "";

            ParseCategoryItem(regionList, ref strVersion, ref strCategory, ref strOldCategory, categoryStr);
            // A rejected version empties both lists, removing entries from earlier calls as well
            // as the regions this parse added.
            if (IsDisplayVersion(strVersion))
            {
                if (string.Empty != strCategory && !categoryList.Contains(strCategory))
                    categoryList.Add(strCategory);

                if (string.Empty != strOldCategory && !categoryList.Contains(strOldCategory))
                    categoryList.Add(strOldCategory);
            }
            else
            {
                categoryList.Clear();
                regionList.Clear();
            }
        }

        /// <summary>
        /// Like GetDisplayRegionAndCategory but stores localized display names through
        /// ParseOldCategory. When the version fails, it leaves both lists as they are, including
        /// the regions just added.
        /// </summary>
        private static void AppendCategoryAndRegion(string categoryStr, List<string> categoryList, List<string> regionList)
        {
            //Regions must be nondupicate. A good class should deal with this.
            string strVersion = "";
            string strCategory = "";
            string strOldCategory = "";
            ParseCategoryItem(regionList, ref strVersion, ref strCategory, ref strOldCategory, categoryStr);

            // Both outputs may be comma lists or empty; ParseOldCategory splits them and drops
            // codes it cannot map.
            if (IsDisplayVersion(strVersion))
            {
                ParseOldCategory(strCategory, categoryList);
                ParseOldCategory(strOldCategory, categoryList);
            }
        }

        /// <summary>
        /// Passes a throwaway region list, so only categories reach the caller.
        /// </summary>
        private static void AppendOldCategory(string categoryStr, List<string> categoryList)
        {
            //Regions must be nondupicate. A good class should deal with this.
            string strVersion = "";
            string strCategory = "";
            string strOldCategory = "";
            ParseCategoryItem(new List<string>(), ref strVersion, ref strCategory, ref strOldCategory, categoryStr);
            if (IsDisplayVersion(strVersion))
            {
                ParseOldCategory(strCategory, categoryList);
                ParseOldCategory(strOldCategory, categoryList);
            }
        }

        /// <summary>
        /// Scans the item's category strings for one that looks like a version number and lets the
        /// first such string decide. Strings ending in ".digits" qualify, and an item with none is
        /// shown.
        /// </summary>
        internal static bool IsDislayItem(RSSItem item)
        {
            //check for valid version string, we dont know how to dealt with something invalid.
            foreach (string catStr in item.Categories)
            {
                // Requires a '.' that is not the first character; the text after the last dot must
                // be an integer.
                int pos = catStr.LastIndexOf('.');
                if (0 < pos && pos < catStr.Length)
                {
                    // TryParse reuses pos as its output, so pos is recomputed on the next line.
                    if (int.TryParse(catStr.Substring(pos + 1), out pos))
                    {
                        // When the part before the first dot is also an integer, the whole string
                        // is a bare version such as "8.11.9" and goes straight to the less-than
                        // comparison.
                        pos = catStr.IndexOf('.');
                        if (0 < pos && (int.TryParse(catStr.Substring(0, pos), out pos)))
                        {
                            return CompareNewCategoryVersion(catStr);
                        }
                        else
                        {
                            // "version8.11" and "eb8.11" are stripped to "8.11" and compared the
                            // same way; prefixes are matched without regard to case.
                            string[] versionPrefix = new string[] { "version", "eb" };
                            foreach (string prefix in versionPrefix)
                            {
                                if (catStr.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    return CompareNewCategoryVersion(catStr.Substring(prefix.Length));
                                }
                            }
                            // Anything else starting with 'v' goes through the marker rules
                            // instead, so "VG8.11" is shown only if the system version is greater
                            // than 8.11.
                            if (catStr.StartsWith("v", StringComparison.InvariantCultureIgnoreCase))
                            {
                                return IsDisplayVersion(catStr);
                            }
                        }
                    }
                }
            }

            // Reached when no category string matched any version rule, for example "C1" or "R2".
            return true;
        }

        /// <summary>
        /// A version passes unless it starts with one of the comparison markers and fails that
        /// comparison; each check whose marker does not start the string returns true.
        /// </summary>
        private static bool IsDisplayVersion(string strVersion)
        {
            // No version at all means no restriction.
            if (string.IsNullOrEmpty(strVersion))
            {
                return true;
            }

            // "VA" and anything starting with it are always shown.
            if (strVersion.StartsWith("VA"))
                return true;

            // A string starting "VGE" also starts with "VG", but that check sees "E..." which
            // fails to parse and so returns true; only the longer marker's result counts. "VLE"
            // and "VL" behave the same way.
            bool result = CompareOldCategoryVersion(strVersion, "VGE") &&
                            CompareOldCategoryVersion( strVersion, "VLE" ) &&
                            CompareOldCategoryVersion( strVersion, "VE" ) &&
                            CompareOldCategoryVersion( strVersion, "VG" ) &&
                            CompareOldCategoryVersion( strVersion, "VL" );
            return result;
        }

        private static VersionCompareMarker CompareVersionNumber(VersionNumber left, VersionNumber right)
        {
            if ((left.release == right.release) && (left.major == right.major)
                && (left.minor == right.minor) && (left.subMinor == right.subMinor))
            {
                return VersionCompareMarker.VE;
            }
            // Each clause requires all earlier fields to be equal before a later field can decide.
            if (( left.release < right.release)
                    || (( left.release == right.release) && ( left.major < right.major ))
                    || (( left.release == right.release) && ( left.major == right.major ) && ( left.minor < right.minor ))
                    || (( left.release == right.release) && ( left.major == right.major ) && ( left.minor == right.minor ) && ( left.subMinor < right.subMinor ))
                    )
            {
                return VersionCompareMarker.VL;
            }
            if (( left.release > right.release )
                    || (( left.release == right.release) && ( left.major > right.major ))
                    || (( left.release == right.release) && ( left.major == right.major ) && ( left.minor > right.minor ))
                    || (( left.release == right.release) && ( left.major == right.major ) && ( left.minor == right.minor ) && (left.subMinor > right.subMinor))
                    )
            {
                return VersionCompareMarker.VG;
            }
            return VersionCompareMarker.VN;
        }

        /// <summary>
        /// Shows the item only if the system version is lower than the given one, or if the text
        /// cannot be parsed.
        /// </summary>
        private static bool CompareNewCategoryVersion(string strVersion)
        {
            //the feed item should be designed for current version and the previous versions.
            return CompareWithMarker(strVersion, "VL");
        }

        /// <summary>
        /// A string that does not start with this marker is not restricted by it; otherwise the
        /// text after the marker is compared, so "VLE8.11" compares "8.11" using "VLE".
        /// </summary>
        private static bool CompareOldCategoryVersion(string strVersion, string compareMarker)
        {
            if (! strVersion.StartsWith(compareMarker))
                return true;

            string verStr = strVersion.Substring(compareMarker.Length);
            return CompareWithMarker(verStr, compareMarker);
        }

        private static bool CompareWithMarker(string vers, string compareMarker)
        {
            // An empty version text places no restriction.
            if (1 > vers.Length)//'' or ' '
                return true;

            VersionNumber ver = new VersionNumber();

            try
            {
                // Fields past the fourth are ignored: "8.11.9.0.5" compares as 8.11.9.0.
                string[] verDigi = vers.Split('.');
                switch (verDigi.Length)
                {
                case 0:
                    {
                        return true;//'' or ' '
                    }
                case 1:
                    {
                        ver.release = UInt16.Parse(verDigi[0]);
                        break;
                    }
                case 2:
                    {
                        ver.release = UInt16.Parse(verDigi[0]);
                        ver.major = UInt16.Parse(verDigi[1]);
                        break;
                    }
                case 3:
                    {
                        ver.release = UInt16.Parse(verDigi[0]);
                        ver.major = UInt16.Parse(verDigi[1]);
                        ver.minor = UInt16.Parse(verDigi[2]);
                        break;
                    }
                case 4:
                // Sharing a label with case 4, so five or more fields still read only the first
                // four.
                default:
                    {
                        ver.release = UInt16.Parse(verDigi[0]);
                        ver.major = UInt16.Parse(verDigi[1]);
                        ver.minor = UInt16.Parse(verDigi[2]);
                        ver.subMinor = UInt16.Parse(verDigi[3]);
                        break;
                    }
                }
            }
            catch (Exception)
            {
                return true;//invalid version string, should be handled in other place.
            }

            // The order matters because "VGE" ends in "E", not "G": "G" and "L" only catch VG and
            // VL, "GE" and "LE" catch the inclusive forms, and "E" is left for VE. A marker ending
            // in none of these returns true.
            if (compareMarker.EndsWith("G"))
            {
                return (VersionCompareMarker.VG == CompareVersionNumber(SystemVersion, ver));
            }
            else if (compareMarker.EndsWith("L"))
            {
                return (VersionCompareMarker.VL == CompareVersionNumber(SystemVersion, ver));
            }
            else if (compareMarker.EndsWith("GE"))
            {
                return ((VersionCompareMarker.VG == CompareVersionNumber(SystemVersion, ver))
                       || (VersionCompareMarker.VE == CompareVersionNumber(SystemVersion, ver)));
            }
            else if (compareMarker.EndsWith("LE"))
            {
                return ((VersionCompareMarker.VL == CompareVersionNumber(SystemVersion, ver))
                        || (VersionCompareMarker.VE == CompareVersionNumber(SystemVersion, ver)));
            }
            else if (compareMarker.EndsWith("E"))
            {
                return (VersionCompareMarker.VE == CompareVersionNumber(SystemVersion, ver));
            }

            return true;
            
        }

        /// <summary>
        /// Splits a comma list such as "C1,$2" and adds the localized name of each code that
        /// GetCategoryCode and CategoryCodeMap recognize, skipping duplicates. An empty string
        /// becomes one empty item that maps to nothing.
        /// </summary>
        private static void ParseOldCategory(string strCategory, List<string> categoryList)
        {
            foreach (string catCode in strCategory.Split(','))
            {
                CategoryCode code = GetCategoryCode(catCode);
                // The numeric code is turned back into its enum name to look up CategoryCodeMap. A
                // number that has no key there, or one that has no enum name, is dropped.
                if (CategoryCode.Invalid != code && CategoryCodeMap.ContainsKey(((CategoryCode)code).ToString()))
                {
                    string category = CategoryCodeMap[((CategoryCode)code).ToString()];
                    AppendCategory(category, categoryList);
                }
            }
        }

        /// <summary>
        /// Adds the text only when it is non-empty and not already in the list, so the list keeps
        /// first-seen order without duplicates.
        /// </summary>
        private static void AppendCategory(string strCategory, List<string> categoryList)
        {
            if (string.Empty != strCategory && !categoryList.Contains(strCategory))
            {
                categoryList.Add(strCategory);
            }
        }

        /// <summary>
        /// Explicit offsets lay out four 16-bit fields at bytes 0, 2, 4 and 6, eight bytes in all.
        /// Its default value, all zero, is what SystemVersion treats as unread.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct VersionNumber
        {
            [FieldOffset(0)]
            public UInt16 release;
            [FieldOffset(2)]
            public UInt16 major;
            [FieldOffset(4)]
            public UInt16 minor;
            [FieldOffset(6)]
            public UInt16 subMinor;
        }
    }
}
