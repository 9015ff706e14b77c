/*
 * Sorts feed items into groupings for the UI: by language, by category, by region, a
 * title-to-category map, and one observable list kept newest first by date. LoadCommonUrlDirectly
 * walks the input and hands each item to AddCommonItem. That method files the item by language,
 * then picks one of three paths from its category strings: event items, whose "@@@" and "@@"
 * entries build a region label; a single coded category decoded through RssFeedTool; or plain
 * category names filed as they are under the no-region label. Category filing and list insertion
 * go through AddDisplayItem, and region filing goes through the two AddRegionItem overloads. The
 * target dictionaries arrive as arguments, and a null region, category or title dictionary skips
 * that grouping. GetRestrictedString is a separate static helper that turns HTML text into a
 * shortened plain summary.
 */
namespace Bentley.Connect.Advisor.UI
{
    using System;
    using System.Collections.Generic;
    using Bentley.Connect.Advisor.Logging;
    using Bentley.Connect.Advisor.UI.Model;
    public class RssFeedReader
    {
        /// <summary>
        /// Static, so one flag is shared by every instance; none of the loading methods here
        /// consult it.
        /// </summary>
        private static bool _isInited = false;
        /// <summary>
        /// Category display string to the items filed under it, created on first read by
        /// CategoryCommonItems.
        /// </summary>
        private Dictionary<string, List<CommonItem>> _categoryCommonItems;
        /// <summary>
        /// Region display string, or a combined event label, to the items filed under it.
        /// </summary>
        private Dictionary<string, List<CommonItem>> _regionCommonItems;
        /// <summary>
        /// Language string to items, with the NoLanguage resource text as the fallback key.
        /// </summary>
        private Dictionary<string, List<CommonItem>> _languageCommonItems;
        /// <summary>
        /// Item title to the first category display string recorded for that title.
        /// </summary>
        private Dictionary<string, string> _itemsCategory;
        /// <summary>
        /// Backing store for CommonItemList; it is kept newest first only when filled through
        /// AddDisplayItem.
        /// </summary>
        private AsyncObservableCollection<CommonItem> _commonItemList;

        /// <summary>
        /// Setting this from any instance changes it for all instances, because it wraps the static
        /// field.
        /// </summary>
        public static bool IsInitialized
        {
            get
            {
                return _isInited;
            }
            set
            {
                _isInited = value;
            }
        }
        /// <summary>
        /// Each of these getters creates its collection on first read and then keeps returning the
        /// same instance. The loading methods never touch the fields directly, so these collections
        /// fill only when they are passed in as arguments.
        /// </summary>
        internal Dictionary<string, List<CommonItem>> CategoryCommonItems
        {
            get
            {
                if (null == _categoryCommonItems)
                {
                    _categoryCommonItems = new Dictionary<string, List<CommonItem>>();
                }
                return _categoryCommonItems;
            }
        }
        internal Dictionary<string, List<CommonItem>> RegionCommonItems
        {
            get
            {
                if (null == _regionCommonItems)
                {
                    _regionCommonItems = new Dictionary<string, List<CommonItem>>();
                }
                return _regionCommonItems;
            }
        }
        internal Dictionary<string, List<CommonItem>> LanguageCommonItems
        {
            get
            {
                if (null == _languageCommonItems)
                {
                    _languageCommonItems = new Dictionary<string, List<CommonItem>>();
                }
                return _languageCommonItems;
            }
        }
        internal Dictionary<string, string> ItemsCategory
        {
            get
            {
                if (null == _itemsCategory)
                {
                    _itemsCategory = new Dictionary<string, string>();
                }
                return _itemsCategory;
            }
        }
        public AsyncObservableCollection<CommonItem> CommonItemList
        {
            get
            {
                if (null == _commonItemList)
                {
                    _commonItemList = new AsyncObservableCollection<CommonItem>();
                }
                return _commonItemList;
            }
        }
        /// <summary>
        /// Passes null for all four dictionaries, so only commonItemList is filled. Because
        /// regionCommonItems is null, the coded-category path in AddCommonItem is never taken, and
        /// each raw category string goes through the plain path. Language grouping still runs, but
        /// into a dictionary that is not returned.
        /// </summary>
        public void LoadCommonUrlDirectly(List<CommonItem> commonItems, AsyncObservableCollection<CommonItem> commonItemList)
        {
            LoadCommonUrlDirectly(commonItems, null, null, null, null, commonItemList);
        }
        /// <summary>
        /// A null commonItems is a no-op. AddCommonItem catches its own exceptions, so one bad item
        /// does not stop the loop; this outer catch logs anything else and ends the load. Since
        /// each item is inserted by date, input order only affects placement among equal dates.
        /// </summary>
        internal void LoadCommonUrlDirectly(List<CommonItem> commonItems, Dictionary<string, List<CommonItem>> regionCommonItems, Dictionary<string, List<CommonItem>> categoryCommonItems, Dictionary<string, List<CommonItem>> languageCommonItems, Dictionary<string, string> itemsCategory, AsyncObservableCollection<CommonItem> commonItemList)
        {
            try
            {
                using (new CAScopedLogger("LoadCommonUrlDirectly", true))
                {
                    if (null == commonItems)
                    {
                        return;
                    }
                    foreach (CommonItem item in commonItems)
                    {
                        AddCommonItem(item, regionCommonItems, categoryCommonItems, languageCommonItems, itemsCategory, commonItemList);
                    }
                }
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("Loading Common Url directly", e);
            }
        }
        /// <summary>
        /// Language filing happens first and unconditionally, so items later rejected by
        /// IsDisplayItem, or items with no categories, still appear in the language grouping.
        /// </summary>
        internal void AddCommonItem(CommonItem item, Dictionary<string, List<CommonItem>> regionCommonItems, Dictionary<string, List<CommonItem>> categoryCommonItems, Dictionary<string, List<CommonItem>> languageCommonItems, Dictionary<string, string> itemsCategory, AsyncObservableCollection<CommonItem> commonItemList)
        {
            try
            {
                AddLanguageItem(ref languageCommonItems, item);
                // An item with no categories goes under the NoTag category and the NoRegion
                // region, and it is still added to the list.
                if (null == item.Categories || 1 > item.Categories.Count)
                {
                    AddDisplayItem(Properties.Resources.NoTag, item, categoryCommonItems, itemsCategory, commonItemList);
                    AddRegionItem(ref regionCommonItems, Properties.Resources.NoRegion, item);
                    return;
                }
                // Event items skip the IsDisplayItem version filter entirely.
                if (ContentType.Events == item.Type)
                {
                    AddEventsCategoryRegionItem(item, regionCommonItems, categoryCommonItems, itemsCategory, commonItemList);
                }
                else
                {
                    // A non-event item that fails IsDisplayItem is left out of every grouping
                    // except language, which was already filled.
                    if (!RssFeedTool.IsDisplayItem(item))
                    {
                        return;
                    }
                    // The coded form (exactly one category containing ':', ',' or '$') is decoded
                    // only when both region and category dictionaries exist; otherwise the raw
                    // string falls through to the plain path and is filed word for word. Example:
                    // "C1:$3$" is parsed into category "C1" and region "R3".
                    if (null != regionCommonItems && null != categoryCommonItems && RssFeedTool.IsOldCategory(item))
                    {
                        List<string> categoryList = new List<string>();
                        List<string> regionList = new List<string>();
                        if (null != item.Categories && 0 < item.Categories.Count)
                        {
                            RssFeedTool.GetDisplayRegionAndCategory(item.Categories[0], categoryList, regionList);
                        }
                        // Regions are filed first. If GetDisplayRegionAndCategory rejects the
                        // version, it clears both lists: the item then lands under NoRegion, gets
                        // no category, and is not added to the list.
                        AddOldRegionItem(ref regionList, ref regionCommonItems, item);
                        AddOldCategoryRegionItem(categoryList, item, categoryCommonItems, itemsCategory, commonItemList, regionList, regionCommonItems);
                    }
                    else
                    {
                        // Each raw category string is used directly as a display key.
                        foreach (string categoryItem in item.Categories)
                        {
                            AddDisplayItem(categoryItem, item, categoryCommonItems, itemsCategory, commonItemList);
                        }
                        // Plain items carry no region information, so they go under NoRegion.
                        AddRegionItem(ref regionCommonItems, Properties.Resources.NoRegion, item);
                    }
                }
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("Loading Common Item", e);
            }
        }
        private void AddEventsCategoryRegionItem(CommonItem item, Dictionary<string, List<CommonItem>> regionCommonItems, Dictionary<string, List<CommonItem>> categoryCommonItems, Dictionary<string, string> itemsCategory, AsyncObservableCollection<CommonItem> commonItemList)
        {
            string countryRegion = string.Empty;
            if (item is EventItem)
            {
                EventItem eventItem = (EventItem)item;
                countryRegion = eventItem.Country;
            }
            foreach (string categoryItem in item.Categories)
            {
                // The "@@@" test must come before "@@", because every "@@@" entry also starts with
                // "@@". Replace strips every occurrence of the marker, not only the leading one.
                if (categoryItem.StartsWith("@@@"))
                {
                    if (!string.IsNullOrEmpty(countryRegion))
                    {
                        countryRegion += ", ";
                    }
                    countryRegion += categoryItem.Replace("@@@", "");
                }
                else if (categoryItem.StartsWith("@@"))
                {
                    countryRegion += categoryItem.Replace("@@", "");
                }
                else
                {
                    // Only non-marker categories reach AddDisplayItem. An event whose categories
                    // are all region markers is filed by region and language but is never added to
                    // the list.
                    AddDisplayItem(categoryItem, item, categoryCommonItems, itemsCategory, commonItemList);
                }
            }
            // The combined label is a single region key; it is not split back on its commas.
            if (string.IsNullOrEmpty(countryRegion))
            {
                AddRegionItem(ref regionCommonItems, Properties.Resources.NoRegion, item);
            }
            else
            {
                AddRegionItem(ref regionCommonItems, countryRegion, item);
            }
        }
        /// <summary>
        /// Turns each parsed code into a display category. The code's name must be a key of
        /// CategoryCodeMap; it is then replaced by its Old2NewCategoryMap target when one exists,
        /// and that target's display text is the key passed to AddDisplayItem. Example: a code
        /// named C1 becomes RP and is filed under the CategoryCode_RP resource text.
        /// </summary>
        private void AddOldCategoryRegionItem(List<string> categoryList, CommonItem item, Dictionary<string, List<CommonItem>> categoryCommonItems, Dictionary<string, string> itemsCategory, AsyncObservableCollection<CommonItem> commonItemList, List<string> regionList, Dictionary<string, List<CommonItem>> regionCommonItems)
        {
            try
            {
                if (1 > categoryList.Count)
                {
                    return;
                }
                foreach (string categoryItem in categoryList)
                {
                    // GetCategoryCode returns Invalid for strings longer than two characters, so
                    // only one- or two-character codes such as "C1" or "$2" can pass.
                    CategoryCode categoryCode = RssFeedTool.GetCategoryCode(categoryItem);
                    if (CategoryCode.Invalid != categoryCode && RssFeedTool.CategoryCodeMap.ContainsKey(categoryCode.ToString()))
                    {
                        string newCategoryStr = RssFeedTool.Old2NewCategoryMap.ContainsKey(categoryCode.ToString()) ? RssFeedTool.Old2NewCategoryMap[categoryCode.ToString()] : categoryCode.ToString();
                        // This indexer relies on every Old2New target being a key of
                        // CategoryCodeMap, which holds for the five targets RssFeedTool builds.
                        string displayCategoryStr = RssFeedTool.CategoryCodeMap[newCategoryStr];
                        AddDisplayItem(displayCategoryStr, item, categoryCommonItems, itemsCategory, commonItemList);
                    }
                }
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("Adding item with old category and region information", e);
            }
        }
        /// <summary>
        /// Files the item under each parsed region code, or under NoRegion when the parser found
        /// none, and returns whether any region entry was handled. An exception partway through,
        /// such as a code missing from RegionCodeMap, is logged and leaves the item under only the
        /// regions handled before it.
        /// </summary>
        private bool AddOldRegionItem(ref List<string> regionList, ref Dictionary<string, List<CommonItem>> regionCommonItems, CommonItem item)
        {
            bool hasOldRegion = false;
            try
            {
                if (1 > regionList.Count)
                {
                    AddRegionItem(ref regionCommonItems, Properties.Resources.NoRegion, item);
                    return false;
                }
                foreach (string regionItem in regionList)
                {
                    // Region strings look like "R3"; GetRegionCode parses the digit after the
                    // prefix, so "R3" becomes the code with value 3.
                    RegionCode region = RssFeedTool.GetRegionCode(regionItem);
                    AddRegionItem(ref regionCommonItems, region, item);
                    hasOldRegion = true;
                }
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("Adding item with old region information", e);
            }
            return hasOldRegion;
        }
        /// <summary>
        /// Invalid codes are skipped, but any other code must be a key of RegionCodeMap, or the
        /// indexer throws KeyNotFoundException to the caller. The display text, not the code, is
        /// the dictionary key, and an item is listed at most once per key.
        /// </summary>
        private void AddRegionItem(ref Dictionary<string, List<CommonItem>> regionCommonItems, RegionCode rcode, CommonItem item)
        {
            if (null != regionCommonItems && rcode != RegionCode.Invalid)
            {
                string regionDisplay = RssFeedTool.RegionCodeMap[rcode];
                if (!regionCommonItems.ContainsKey(regionDisplay))
                {
                    regionCommonItems.Add(regionDisplay, new List<CommonItem>());
                }
                if (!regionCommonItems[regionDisplay].Contains(item))
                {
                    regionCommonItems[regionDisplay].Add(item);
                }
            }
        }
        /// <summary>
        /// String-keyed counterpart of the overload above, used for NoRegion and for event labels;
        /// null or empty labels are ignored.
        /// </summary>
        private void AddRegionItem(ref Dictionary<string, List<CommonItem>> regionCommonItems, string regionDisplayStr, CommonItem item)
        {
            if (null != regionCommonItems && !string.IsNullOrEmpty(regionDisplayStr))
            {
                if (!regionCommonItems.ContainsKey(regionDisplayStr))
                {
                    regionCommonItems.Add(regionDisplayStr, new List<CommonItem>());
                }
                if (!regionCommonItems[regionDisplayStr].Contains(item))
                {
                    regionCommonItems[regionDisplayStr].Add(item);
                }
            }
        }
        /// <summary>
        /// Files the item under its EventItem Language, or under NoLanguage for non-events and for
        /// events with no language. A null dictionary is replaced through the ref parameter, but
        /// AddCommonItem receives its own dictionary by value, so that new dictionary stays local
        /// to the AddCommonItem call.
        /// </summary>
        private void AddLanguageItem(ref Dictionary<string, List<CommonItem>> languageCommonItems, CommonItem item)
        {
            if (null == languageCommonItems)
            {
                languageCommonItems = new Dictionary<string, List<CommonItem>>();
            }
            string languageStr = Properties.Resources.NoLanguage;
            if (item is EventItem)
            {
                string language = ((EventItem)item).Language;
                if (!string.IsNullOrEmpty(language))
                {
                    languageStr = language;
                }
            }
            if (!languageCommonItems.ContainsKey(languageStr))
            {
                languageCommonItems.Add(languageStr, new List<CommonItem>());
            }
            if (!languageCommonItems[languageStr].Contains(item))
            {
                languageCommonItems[languageStr].Add(item);
            }
        }
        /// <summary>
        /// Performs the three writes shared by the category paths. The category grouping is skipped
        /// for an empty key or a null dictionary. In the title map, the first category recorded for
        /// a title wins. In the list, an item already present by Contains is not inserted twice.
        /// The silent ArgumentException catch covers a null Title reaching ContainsKey; because
        /// that throws before the list step, such an item is filed by category but not added to the
        /// list.
        /// </summary>
        private void AddDisplayItem(string categoryDisplayStr, CommonItem item, Dictionary<string, List<CommonItem>> categoryCommonItems, Dictionary<string, string> itemsCategory, AsyncObservableCollection<CommonItem> commonItemList)
        {
            try
            {
                if (!string.IsNullOrEmpty(categoryDisplayStr) && null != categoryCommonItems)
                {
                    if (!categoryCommonItems.ContainsKey(categoryDisplayStr))
                    {
                        categoryCommonItems.Add(categoryDisplayStr, new List<CommonItem>());
                    }
                    if (!categoryCommonItems[categoryDisplayStr].Contains(item))
                    {
                        categoryCommonItems[categoryDisplayStr].Add(item);
                    }
                }
                if (null != itemsCategory && !itemsCategory.ContainsKey(item.Title))
                {
                    itemsCategory.Add(item.Title, categoryDisplayStr);
                }
                if (!commonItemList.Contains(item))
                {
                    AddItemByDateDescending(commonItemList, item);
                }
            }
            catch (ArgumentException)
            {
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("Adding displaying item", e);
            }
        }
        /// <summary>
        /// Keeps the list newest first without a search in two cases: an item not newer than the
        /// last entry is appended, and one not older than the first is put at the front. Only dates
        /// strictly between those two go to BinaryInsert. Example with dates 10, 8, 5: a new 5 or 3
        /// is appended, 10 or 12 goes to index 0, and 7 goes to BinaryInsert.
        /// </summary>
        private void AddItemByDateDescending(AsyncObservableCollection<CommonItem> commonItemList, CommonItem item)
        {
            if (1 > commonItemList.Count || 0 <= commonItemList[commonItemList.Count - 1].Date.CompareTo(item.Date))
            {
                commonItemList.Add(item);
                return;
            }
            if (0 >= commonItemList[0].Date.CompareTo(item.Date))
            {
                commonItemList.Insert(0, item);
            }
            else
            {
                BinaryInsert(commonItemList, item);
            }
        }
        /// <summary>
        /// Binary search over indices 1 to Count-1 of the descending list; index 0 is left out
        /// because the caller already knows the item is older than the first entry. An equal date
        /// at the middle is an immediate insertion point; an older middle entry moves the search
        /// left and a newer one moves it right. Trace for 10, 8, 5 and new 7: middle 1 holds 8,
        /// which is newer, so low becomes 2; 5 is older, so 7 goes in at 2.
        /// </summary>
        private void BinaryInsert(AsyncObservableCollection<CommonItem> commonItemList, CommonItem item)
        {
            int lowIndex = 1;
            int highIndex = commonItemList.Count - 1;
            // An empty or one-entry list returns without inserting.
            if (lowIndex > highIndex)
            {
                return;
            }
            while (lowIndex < highIndex)
            {
                int middleIndex = (lowIndex + highIndex) / 2;
                if (commonItemList[middleIndex].Date == item.Date)
                {
                    commonItemList.Insert(middleIndex, item);
                    return;
                }
                else if (0 > commonItemList[middleIndex].Date.CompareTo(item.Date))
                {
                    highIndex = middleIndex - 1;
                }
                else
                {
                    lowIndex = middleIndex + 1;
                }
            }
            // lowIndex only becomes middleIndex+1 while middleIndex is below highIndex, so it
            // stays within 1 to Count-1 and this read is in range. After the increment it can
            // equal Count, which Insert treats as an append.
            if (0 < commonItemList[lowIndex].Date.CompareTo(item.Date))
            {
                lowIndex++;
            }
            commonItemList.Insert(lowIndex, item);
        }
        /// <summary>
        /// Makes a plain one-line summary. Every tag becomes a space and whitespace runs, line
        /// breaks included, collapse to one space. Text longer than restrictedLength is cut at the
        /// first space or punctuation mark at or after that position, so no word is split, and
        /// "..." is appended; with no such mark, the cut falls exactly at restrictedLength.
        /// Example: "Hello big world" with limit 7 cuts at the space at index 9 and returns "Hello
        /// big...". Null or empty input returns an empty string.
        /// </summary>
        public static string GetRestrictedString(string rawString, int restrictedLength)
        {
            if (string.IsNullOrEmpty(rawString))
            {
                return string.Empty;
            }
            string removeHtmlTagsRegex = @"(<[^>]+>)";
            System.Text.RegularExpressions.Regex removeHtmlTags = new System.Text.RegularExpressions.Regex(removeHtmlTagsRegex);
            string result = removeHtmlTags.Replace(rawString, " ");
            result = System.Text.RegularExpressions.Regex.Replace(result, @"\s+", " ", System.Text.RegularExpressions.RegexOptions.Multiline);
            if (result.Length > restrictedLength)
            {
                // restrictedLength must not be negative, because IndexOfAny rejects a negative
                // start index; here it is below Length, so any value from zero is in range.
                int index = result.IndexOfAny(new char[] { ' ', ',', '.', ':', ';', '\r', '\n' }, restrictedLength);
                index = -1 == index ? restrictedLength : index;
                result = result.Substring(0, result.Length < index ? result.Length : index) + "...";
            }
            // When the text was cut, the result ends in "...", so Trim can only remove leading
            // space, such as one left by a tag at the very start.
            return result.Trim();
        }
    }
}
