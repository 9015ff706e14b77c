/*
 * Turns category strings from RSS feed items into display data. ParseCategoryItem splits one
 * string into a version, a category, an old-style category and region codes. The Get and Append
 * helpers decide whether that version is shown, and collect categories and regions into
 * caller-supplied lists without duplicates. Category and region codes become display text through
 * CategoryCodeMap and RegionCodeMap, which map enum values or names to resource strings. The three
 * static maps are shared by every caller and are built lazily by their getters or all at once by
 * Initialize.
 */
namespace Bentley.Connect.Advisor.UI
{
    using System.Collections.Generic;
    using System.Linq;
    using Bentley.Connect.Advisor.Entity;

    public class RssFeedTool
    {
        private static Dictionary<string, string> s_categoryCodeMap;
        private static Dictionary<RegionCode, string> s_regionCodeMap;
        private static Dictionary<string, string> s_old2NewCategoryMap;
        private static bool s_isInitialized = false;
        /// <summary>
        /// Maps the enum names C0 to C4 to the names GE, RP, NE, ED and CR; for example "C1" maps
        /// to "RP".
        /// </summary>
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
        /// <summary>
        /// Keyed by RegionCode R0 to R9, each mapped to its resource string.
        /// </summary>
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
        /// Keys are CategoryCode names as strings, so lookups must use code.ToString(), as
        /// ParseOldCategory does.
        /// </summary>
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
        /// After the first call the flag makes later calls do nothing. The lazy getters never set
        /// that flag, so the first call still rebuilds all three maps, replacing any a getter
        /// already created.
        /// </summary>
        public static void Initialize()
        {
            if (!s_isInitialized)
            {
                InitializeOld2NewCategoryMap();
                InitializeCategoryCodeMap();
                InitializeRegionCodeMap();
                s_isInitialized = true;
            }
        }
        private static void InitializeRegionCodeMap()
        {
            // A new dictionary replaces the old one, so a rebuild never hits Add's duplicate-key
            // exception.
            s_regionCodeMap = new Dictionary<RegionCode, string>();
            s_regionCodeMap.Add(RegionCode.R0, Properties.Resources.RegionCode_R0);
            s_regionCodeMap.Add(RegionCode.R1, Properties.Resources.RegionCode_R1);
            s_regionCodeMap.Add(RegionCode.R2, Properties.Resources.RegionCode_R2);
            s_regionCodeMap.Add(RegionCode.R3, Properties.Resources.RegionCode_R3);
            s_regionCodeMap.Add(RegionCode.R4, Properties.Resources.RegionCode_R4);
            s_regionCodeMap.Add(RegionCode.R5, Properties.Resources.RegionCode_R5);
            s_regionCodeMap.Add(RegionCode.R6, Properties.Resources.RegionCode_R6);
            s_regionCodeMap.Add(RegionCode.R7, Properties.Resources.RegionCode_R7);
            s_regionCodeMap.Add(RegionCode.R8, Properties.Resources.RegionCode_R8);
            s_regionCodeMap.Add(RegionCode.R9, Properties.Resources.RegionCode_R9);
        }
        private static void InitializeOld2NewCategoryMap()
        {
            s_old2NewCategoryMap = new Dictionary<string, string>();
            s_old2NewCategoryMap.Add(CategoryCode.C0.ToString(), CategoryCode.GE.ToString());
            s_old2NewCategoryMap.Add(CategoryCode.C1.ToString(), CategoryCode.RP.ToString());
            s_old2NewCategoryMap.Add(CategoryCode.C2.ToString(), CategoryCode.NE.ToString());
            s_old2NewCategoryMap.Add(CategoryCode.C3.ToString(), CategoryCode.ED.ToString());
            s_old2NewCategoryMap.Add(CategoryCode.C4.ToString(), CategoryCode.CR.ToString());
        }
        private static void InitializeCategoryCodeMap()
        {
            s_categoryCodeMap = new Dictionary<string, string>();
            s_categoryCodeMap.Add(CategoryCode.C0.ToString(), Properties.Resources.CategoryCode_C0);
            s_categoryCodeMap.Add(CategoryCode.C1.ToString(), Properties.Resources.CategoryCode_C1);
            s_categoryCodeMap.Add(CategoryCode.C2.ToString(), Properties.Resources.CategoryCode_C2);
            s_categoryCodeMap.Add(CategoryCode.C3.ToString(), Properties.Resources.CategoryCode_C3);
            s_categoryCodeMap.Add(CategoryCode.C4.ToString(), Properties.Resources.CategoryCode_C4);
            s_categoryCodeMap.Add(CategoryCode.GE.ToString(), Properties.Resources.CategoryCode_GE);
            s_categoryCodeMap.Add(CategoryCode.CR.ToString(), Properties.Resources.CategoryCode_CR);
            s_categoryCodeMap.Add(CategoryCode.VR.ToString(), Properties.Resources.CategoryCode_VR);
            s_categoryCodeMap.Add(CategoryCode.NE.ToString(), Properties.Resources.CategoryCode_NE);
            s_categoryCodeMap.Add(CategoryCode.ED.ToString(), Properties.Resources.CategoryCode_ED);
            s_categoryCodeMap.Add(CategoryCode.RP.ToString(), Properties.Resources.CategoryCode_RP);
        }
        /// <summary>
        /// Writes its results into the ref arguments and regionList. A null or empty string returns
        /// at once and leaves all of them untouched. Category and old category are written only
        /// when a matching token appears, so callers seed them, as the callers here do with empty
        /// strings.
        /// </summary>
        public static void ParseCategoryItem(List<string> regionList, ref string r_strVersion, ref string r_strCategory, ref string r_strOldCategory, string strCategoryFromFeed)
        {
            if (string.IsNullOrEmpty(strCategoryFromFeed))
            {
                return;
            }

            r_strVersion = "VA";

            string[] strSplit = strCategoryFromFeed.Split(new char[] { ':', ',' });
            char[] regionSuffixMarkers = new char[] { '$', '%' };
            // True only when the string holds two or more '$' or '%' characters. With none, both
            // calls return -1, and with one, they return the same index.
            if (strCategoryFromFeed.IndexOfAny(regionSuffixMarkers) != strCategoryFromFeed.LastIndexOfAny(regionSuffixMarkers))
            {
                if (1 < strSplit.Length)
                {
                    // For example "C1:$3$" splits into "C1" and "$3$", giving category "C1" and
                    // region "R3" once the markers are trimmed.
                    r_strCategory = strSplit[0].Trim();
                    string region = string.Format("R{0}", strSplit[1].Trim().Trim(new char[] { '$', '%' }));
                    if (!regionList.Contains(region))
                    {
                        regionList.Add(region);
                    }
                }
                else
                {
                    // Without ':' or ',', the region sits between '$' markers. "C2$3$" splits into
                    // "C2", "3" and "", giving category "C2" and region "R3".
                    strSplit = strCategoryFromFeed.Split(new char[] { '$' });
                    r_strCategory = strSplit[0].Trim();
                    string region = string.Format("R{0}", strSplit[1].Trim());
                    if (!regionList.Contains(region))
                    {
                        regionList.Add(region);
                    }
                }
                // On this path the version stays "VA" and the old category is left untouched.
                return;
            }

            // Each token is classified by its first character after trimming and upper-casing. A
            // later version or category token overwrites an earlier one, while regions accumulate.
            // For "V1,C2,R3,R3" the version becomes "V1", the category "C2", and "R3" is added
            // once. Tokens with any other first character are ignored.
            foreach (string s in strSplit)
            {
                string strItem = s.Trim().ToUpper();
                if (strItem.StartsWith("V"))
                {
                    r_strVersion = strItem;
                }
                else if (strItem.StartsWith("C"))
                {
                    r_strCategory = strItem;
                }
                else if (strItem.StartsWith("R"))
                {
                    if (!regionList.Contains(strItem))
                    {
                        regionList.Add(strItem);
                    }
                }
                else if (strItem.StartsWith("$") || strItem.StartsWith("%"))
                {
                    r_strOldCategory = strItem;
                }
            }
        }
        /// <summary>
        /// Accepts a bare digit like "7", or a one-character prefix plus a digit like "R3" or "$3",
        /// and casts the number to RegionCode. Strings longer than two characters give Invalid, and
        /// an empty string or another two-character form keeps -1. int.TryParse writes 0 when it
        /// fails, so "Rx" casts 0.
        /// </summary>
        internal static RegionCode GetRegionCode(string regionStr)
        {
            if (2 < regionStr.Length)
            {
                return RegionCode.Invalid;
            }

            int code = -1;
            if (1 == regionStr.Length)
            {
                int.TryParse(regionStr, out code);
            }
            else if (regionStr.StartsWith("R", System.StringComparison.InvariantCultureIgnoreCase) || regionStr.StartsWith("$") || regionStr.StartsWith("%"))
            {
                int.TryParse(regionStr.Substring(1), out code);
            }
            return (RegionCode)code;
        }
        /// <summary>
        /// Unlike GetRegionCode, the prefix test runs before the length test. So a lone "C" parses
        /// an empty rest and yields 0, and "CR" also yields 0. A bare digit such as "4" casts 4,
        /// while two-letter names without a C, $ or % prefix, such as "GE", keep -1.
        /// </summary>
        internal static CategoryCode GetCategoryCode(string categoryStr)
        {
            if (2 < categoryStr.Length)
            {
                return CategoryCode.Invalid;
            }

            int code = -1;
            if (categoryStr.StartsWith("C", System.StringComparison.InvariantCultureIgnoreCase) || categoryStr.StartsWith("$") || categoryStr.StartsWith("%"))
            {
                int.TryParse(categoryStr.Substring(1), out code);
            }
            else if (1 == categoryStr.Length)
            {
                int.TryParse(categoryStr, out code);
            }
            return (CategoryCode)code;
        }
        /// <summary>
        /// Old-style items carry exactly one category string containing ':', ',' or '$'; '%' alone
        /// does not count here. An empty Categories list gives false before index 0 is read.
        /// </summary>
        public static bool IsOldCategory(CommonItem item)
        {
            return (1 == item.Categories.Count) && (-1 < item.Categories[0].IndexOfAny(new char[] { ':', ',', '$' }));
        }
        /// <summary>
        /// Adds the raw category and old-category tokens, not their display names, skipping empty
        /// values and duplicates. ParseCategoryItem appends regions itself, so when the version is
        /// hidden the clears remove those too, along with anything the caller had put in either
        /// list.
        /// </summary>
        public static void GetDisplayRegionAndCategory(string categoryStr, List<string> categoryList, List<string> regionList)
        {
            string strVersion = "";
            string strCategory = "";
            string strOldCategory = "";
            RssFeedTool.ParseCategoryItem(regionList, ref strVersion, ref strCategory, ref strOldCategory, categoryStr);
            if (IsDisplayVersion(strVersion))
            {
                if ((string.Empty != strCategory) && !categoryList.Contains(strCategory))
                {
                    categoryList.Add(strCategory);
                }
                if ((string.Empty != strOldCategory) && !categoryList.Contains(strOldCategory))
                {
                    categoryList.Add(strOldCategory);
                }
            }
            else
            {
                categoryList.Clear();
                regionList.Clear();
            }
        }
        /// <summary>
        /// Unlike GetDisplayRegionAndCategory, categories pass through ParseOldCategory and are
        /// stored as resource display strings. Nothing is cleared when the version is hidden, and
        /// parsed regions still land in regionList.
        /// </summary>
        private static void AppendCategoryAndRegion(string categoryStr, List<string> categoryList, List<string> regionList)
        {
            string strVersion = "";
            string strCategory = "";
            string strOldCategory = "";
            RssFeedTool.ParseCategoryItem(regionList, ref strVersion, ref strCategory, ref strOldCategory, categoryStr);
            if (IsDisplayVersion(strVersion))
            {
                ParseOldCategory(strCategory, categoryList);
                ParseOldCategory(strOldCategory, categoryList);
            }
        }
        /// <summary>
        /// Same as AppendCategoryAndRegion, except parsed regions go into a local list and are
        /// dropped, so only categories reach the caller.
        /// </summary>
        private static void AppendOldCategory(string categoryStr, List<string> categoryList)
        {
            List<string> oldRegionList = new List<string>();
            string strVersion = "";
            string strCategory = "";
            string strOldCategory = "";
            RssFeedTool.ParseCategoryItem(oldRegionList, ref strVersion, ref strCategory, ref strOldCategory, categoryStr);
            if (IsDisplayVersion(strVersion))
            {
                ParseOldCategory(strCategory, categoryList);
                ParseOldCategory(strOldCategory, categoryList);
            }
        }
        /// <summary>
        /// Looks for the first category ending in '.' plus an integer and lets that entry decide.
        /// Entries without that shape are skipped, and an item with no such entry is shown.
        /// </summary>
        internal static bool IsDisplayItem(CommonItem item)
        {
            string[] versionRange = { "version", "eb" };
            int index = -1;
            foreach (string category in item.Categories)
            {
                index = category.LastIndexOf('.');
                if (0 < index && index < category.Length && int.TryParse(category.Substring(index + 1), out index))
                {
                    // A leading integer before the first dot, as in "1.2", counts as a bare
                    // version number. The out parameter reuses index, which is reassigned here
                    // before its next use.
                    index = category.IndexOf('.');
                    if (0 < index && int.TryParse(category.Substring(0, index), out index))
                    {
                        return CompareNewCategoryVersion(category);
                    }
                    // Prefixes are matched case-insensitively and stripped, so "Version1.2" passes
                    // "1.2". "version" is tried before the bare "v" test below, which would also
                    // match it.
                    foreach (string s in versionRange)
                    {
                        if (category.StartsWith(s, System.StringComparison.InvariantCultureIgnoreCase))
                        {
                            return CompareNewCategoryVersion(category.Substring(s.Length));
                        }
                    }
                    // For "v2.5", the first dot follows "v2", which is not an integer, so the
                    // whole string goes to IsDisplayVersion, whose "VA" test is case-sensitive.
                    if (category.StartsWith("v", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        return IsDisplayVersion(category);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Empty versions and those starting with "VA" are shown directly. Any other version must
        /// pass every marker check in the chain, since the checks are joined with &amp;&amp;.
        /// </summary>
        private static bool IsDisplayVersion(string strVersion)
        {
            if (string.IsNullOrEmpty(strVersion) || strVersion.StartsWith("VA"))
            {
                return true;
            }
            bool isDisplay = CompareOldCategoryVersion(strVersion, "VGE") && CompareOldCategoryVersion(strVersion, "VLE") && CompareOldCategoryVersion(strVersion, "VE") && CompareOldCategoryVersion(strVersion, "VG") && CompareOldCategoryVersion(strVersion, "VL");
            return isDisplay;
        }
        private static bool CompareNewCategoryVersion(string strVersion)
        {
            return true;
        }
        private static bool CompareOldCategoryVersion(string strVersion, string compareMarker)
        {
            if (!strVersion.StartsWith(compareMarker))
            {
                return true;
            }
            return true;
        }
        /// <summary>
        /// Splits on ',' and keeps only codes that are not Invalid and whose enum name is a
        /// CategoryCodeMap key. Each matching code adds its mapped display string at most once.
        /// </summary>
        private static void ParseOldCategory(string strCategory, List<string> categoryList)
        {
            string[] categories = strCategory.Split(',');
            foreach (string s in categories)
            {
                CategoryCode code = GetCategoryCode(s);
                if ((CategoryCode.Invalid != code) && CategoryCodeMap.ContainsKey(code.ToString()))
                {
                    string category = CategoryCodeMap[code.ToString()];
                    AppendCategory(category, categoryList);
                }
            }
        }
        /// <summary>
        /// Ignores empty strings and values already in the list, keeping categoryList free of
        /// duplicates.
        /// </summary>
        private static void AppendCategory(string strCategory, List<string> categoryList)
        {
            if (string.Empty != strCategory && !categoryList.Contains(strCategory))
            {
                categoryList.Add(strCategory);
            }
        }
    }
}
