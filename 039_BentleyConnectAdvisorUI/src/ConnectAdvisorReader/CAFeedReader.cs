/*
 * Sorts feed items into caller-supplied grouping dictionaries and into a display list kept newest
 * first. LoadCommonUrlDirectly copies the incoming list and hands each item to AddCommonItem.
 * AddCommonItem files every item under a language, brand and course-level key, then routes it by
 * its categories. Items with no categories go under the no-tag and no-region keys. Event-type
 * items take their region from a country string. Old-style categories are translated to new
 * display names, and all other items are filed under each of their own category strings. Every
 * category filing goes through AddDisplayItem, which records the item's first category by title
 * and inserts the item by date. The loaders write only to the dictionaries passed to them, so the
 * lazily created properties are filled only when a caller passes them in; GetRestrictedString is a
 * separate text-shortening helper.
 */
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Common.Logging;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Bentley.Connect.Advisor.UI.ConnectAdvisorReader
{
    /// <summary>
    /// Holds its own lazily created groupings and display list, but no method here fills them
    /// unless a caller passes them as arguments to LoadCommonUrlDirectly.
    /// </summary>
    public class CAFeedReader
    {
        /// <summary>
        /// The log writer variable
        /// </summary>
        private ILog Logger = LogManager.GetLogger(typeof(CAFeedReader));

        /// <summary>
        /// To initialize the instance only one time
        /// </summary>
        private static bool _isInited;

        /// <summary>
        /// A variable to store the last time when service returns all conctents
        /// </summary>
        private DateTime _cachedOnDateTime;

        /// <summary>
        /// A variable to store category,region and brand categorized content
        /// </summary>
        private Dictionary<string, List<CommonItem>> _categoryCommonItems;
        /// <summary>
        /// Each of these maps a display string (region, brand, language or course level) to its
        /// items; the Add helpers check Contains first, so one list does not hold the same item
        /// twice.
        /// </summary>
        private Dictionary<string, List<CommonItem>> _regionCommonItems;
        private Dictionary<string, List<CommonItem>> _brandCommonItems;
        private Dictionary<string, List<CommonItem>> _languageCommonItems;
        private Dictionary<string, List<CommonItem>> _courseLevelCommonItems;

        /// <summary>
        /// A variable to store items category which is used to filter items
        /// </summary>
        private Dictionary<string, string> _itemsCategory;

        #region Properties

        /// <summary>
        /// get or set flag for visual studio designer
        /// </summary>
        public static bool IsInitialized
        {
            get { return _isInited; }
            // Writes the shared static field, so a value set through any instance is seen by all
            // of them.
            set { _isInited = value; }
        }

        /// <summary>
        /// get or set last time of calling servces to read data
        /// </summary>
        public DateTime CachedOnDateTime
        {
            get { return _cachedOnDateTime; }
            set { _cachedOnDateTime = value; }
        }

        /// <summary>
        /// get data dictionaries categorized by category.
        /// </summary>
        public Dictionary<string, List<CommonItem>> CategoryCommonItems
        {
            get
            {
                // Created on first read and the same instance is returned afterwards, so a caller
                // can pass it to LoadCommonUrlDirectly and later read the filled result here.
                if (_categoryCommonItems == null)
                {
                    _categoryCommonItems = new Dictionary<string, List<CommonItem>>();
                }
                return _categoryCommonItems;
            }
        }

        /// <summary>
        /// get data dictionaries categorized by region.
        /// </summary>
        public Dictionary<string, List<CommonItem>> RegionCommonItems
        {
            get
            {
                if (_regionCommonItems == null)
                {
                    _regionCommonItems = new Dictionary<string, List<CommonItem>>();
                }
                return _regionCommonItems;
            }
        }

        internal Dictionary<string, List<CommonItem>> BrandCommonItems
        {
            get
            {
                // Same lazy creation as the other groupings; being internal, it is reachable only
                // from code in this assembly.
                if (_brandCommonItems == null)
                {
                    _brandCommonItems = new Dictionary<string, List<CommonItem>>();
                }
                return _brandCommonItems;
            }
        }

        public Dictionary<string, List<CommonItem>> LanguageCommonItems
        {
            get
            {
                if (_languageCommonItems == null)
                {
                    _languageCommonItems = new Dictionary<string, List<CommonItem>>();
                }
                return _languageCommonItems;
            }
        }

        /// <summary>
        /// Gets the course level common items.
        /// </summary>
        /// <value>
        /// The course level common items.
        /// </value>
        public Dictionary<string, List<CommonItem>> CourseLevelCommonItems
        {
            get
            {
                if (_courseLevelCommonItems == null)
                {
                    _courseLevelCommonItems = new Dictionary<string, List<CommonItem>>();
                }
                return _courseLevelCommonItems;
            }
        }

        public Dictionary<string, string> ItemsCategory
        {
            get
            {
                // Maps an item's Title to the first category string it was filed under by
                // AddDisplayItem.
                if (_itemsCategory == null)
                {
                    _itemsCategory = new Dictionary<string, string>();
                }
                return _itemsCategory;
            }
        }

        private AsyncObservableCollection<CommonItem> _commonItemList;

        public AsyncObservableCollection<CommonItem> CommonItemList
        {
            get
            {
                // Lazily created; when filled through AddDisplayItem its items stay in descending
                // Date order.
                if (_commonItemList == null)
                {
                    _commonItemList = new AsyncObservableCollection<CommonItem>();
                }
                return _commonItemList;
            }
        }

        #endregion Properties

        public void LoadCommonUrlDirectly(List<CommonItem> commonItems, AsyncObservableCollection<CommonItem> commonItemList)
        {
            // Passes null for every grouping dictionary, so only the display list is filled. The
            // language, brand and course-level helpers then create dictionaries through their ref
            // parameters that live only for one AddCommonItem call. Null region and category
            // dictionaries also send old-category items down the plain-category branch.
            LoadCommonUrlDirectly(commonItems, null, null, null, null, null, null, commonItemList);
        }

        public void LoadCommonUrlDirectly(
            List<CommonItem> commonItems,
            Dictionary<string, List<CommonItem>> regionCommonItems,
            Dictionary<string, List<CommonItem>> categoryCommonItems,
            Dictionary<string, List<CommonItem>> languageCommonItems,
            Dictionary<string, List<CommonItem>> brandCommonItems,
            Dictionary<string, List<CommonItem>> courseLevelCommomItems,
            Dictionary<string, string> itemsCategory,
            AsyncObservableCollection<CommonItem> commonItemList)
        {
            try
            {
                // A null list is ignored without logging.
                if (commonItems == null)
                {
                    return;
                }
                // Iterating a copy keeps the loop unaffected by changes made to the caller's list
                // while items are being filed.
                List<CommonItem> allItems = new List<CommonItem>(commonItems);

                foreach (CommonItem item in allItems)
                {
                    AddCommonItem(item, regionCommonItems, categoryCommonItems, languageCommonItems, brandCommonItems, courseLevelCommomItems, itemsCategory, commonItemList);
                }
            }
            catch (Exception e)
            {
                Logger.Error("Loading Common Url directly", e);
            }
        }

        internal void AddCommonItem(
            CommonItem item,
            Dictionary<string, List<CommonItem>> regionCommonItems,
            Dictionary<string, List<CommonItem>> categoryCommonItems,
            Dictionary<string, List<CommonItem>> languageCommonItems,
            Dictionary<string, List<CommonItem>> brandCommonItems,
            Dictionary<string, List<CommonItem>> courseLevelCommonItems,
            Dictionary<string, string> itemsCategory,
            AsyncObservableCollection<CommonItem> commonItemList)
        {
            try
            {
                // Language, brand and course level are recorded for every non-null item before any
                // category test, so items later rejected still appear in those three groupings.
                if (item == null)
                {
                    return;
                }

                // Language
                AddLanguageItem(ref languageCommonItems, item);

                //Brand
                AddBrandItem(ref brandCommonItems, item);

                // courselevel
                AddCourseLevelItem(ref courseLevelCommonItems, item);

                // no category or no region inforamtion
                if (item.Categories == null || item.Categories.Count < 1)
                {
                    // With no categories, the item is shown under the no-tag category and the
                    // no-region key, and no further routing happens.
                    AddDisplayItem(Resources.NoTag, item, categoryCommonItems, itemsCategory, commonItemList);
                    AddRegionItem(ref regionCommonItems, Resources.NoRegion, item);
                    return;
                }

                //for events category is country
                if (item.Type == ContentType.ConnectAdvisorEvents)
                {
                    // Event items read their region from Country and marker categories instead of
                    // the display filter and the old-category translation.
                    AddEventsCategoryRegionItem(item, regionCommonItems, categoryCommonItems, itemsCategory, commonItemList);
                    return;
                }

                // we just filter items for displaying who have production and linktype as follow,extenal
                if (!CAFeedTool.IsDisplayItem(item))
                {
                    // Rejected items keep their language, brand and course-level entries but never
                    // reach categories, regions or the display list.
                    return;
                }

                // if only only old categories(ConnectionCenter), add this item to categories(FN/HKCD_CC/CC...) and regions(NA/EM...)
                if (regionCommonItems != null && categoryCommonItems != null && CAFeedTool.IsOldCategory(item))
                {
                    // Taken only when both region and category dictionaries exist; only the first
                    // category string is decoded into display categories and regions.
                    List<String> categoryList = new List<string>(); ;
                    List<String> regionList = new List<string>();
                    if (item.Categories != null && item.Categories.Count > 0)
                    {
                        CAFeedTool.GetDisplayRegionAndCategory(item.Categories[0], categoryList, regionList);
                    }
                    // Regions are filed first; AddOldCategoryRegionItem may add nothing if no
                    // decoded category is a known code, leaving the item in regions but off the
                    // display list.
                    AddOldRegionItem(ref regionList, ref regionCommonItems, item);
                    AddOldCategoryRegionItem(categoryList, item, categoryCommonItems, itemsCategory, commonItemList, regionList, regionCommonItems);
                }
                // if not, add this item for display
                else
                {
                    // Each raw category string becomes its own key, and on this path the region is
                    // always the no-region key.
                    foreach (string categoryDisplayStr in item.Categories)
                    {
                        AddDisplayItem(categoryDisplayStr, item, categoryCommonItems, itemsCategory, commonItemList);
                    }
                    AddRegionItem(ref regionCommonItems, Resources.NoRegion, item);
                }
            }
            catch (Exception e)
            {
                Logger.Error("Loading Common Item", e);
            }
        }

        private void AddEventsCategoryRegionItem(CommonItem item, Dictionary<string, List<CommonItem>> regionCommonItems, Dictionary<string, List<CommonItem>> categoryCommonItems, Dictionary<string, string> itemsCategory, AsyncObservableCollection<CommonItem> commonItemList)
        {
            try
            {
                // Starts from the Country of EventItem or LiveCoursesItem; other item types start
                // with an empty country.
                string country = string.Empty;

                if (item is EventItem)
                {
                    EventItem i = (EventItem)item;
                    country = i.Country;
                }
                else if (item is LiveCoursesItem)
                {
                    LiveCoursesItem i = (LiveCoursesItem)item;
                    country = i.Country;
                }

                foreach (string singleCategory in item.Categories)
                {
                    // The three-marker test must come first, because a three-marker string also
                    // starts with two markers. Example: Country "India" and categories "@@@Nepal",
                    // "Training" give region "India, Nepal", and "Training" is filed as a display
                    // category.
                    if (singleCategory.StartsWith("@@@"))
                    {
                        if (!string.IsNullOrEmpty(country))
                        {
                            country = country + ", ";
                        }

                        country = country + singleCategory.Replace("@@@", "");
                    }
                    else if (singleCategory.StartsWith("@@"))
                    {
                        // Two-marker text is appended with no separator, so an empty country plus
                        // "@@Online" gives "Online"; Replace strips every marker occurrence, not
                        // only the prefix.
                        country = country + singleCategory.Replace("@@", "");
                    }
                    else
                    {
                        AddDisplayItem(singleCategory, item, categoryCommonItems, itemsCategory, commonItemList);
                    }
                }

                // Falls back to no-region when neither Country nor any marker supplied text. An
                // event whose categories are all markers is filed only under a region and never
                // enters the display list.
                if (string.IsNullOrEmpty(country))
                {
                    AddRegionItem(ref regionCommonItems, Resources.NoRegion, item);
                }
                else
                {
                    AddRegionItem(ref regionCommonItems, country, item);
                }
            }
            catch (Exception e)
            {
                Logger.Error("execute AddEventsCategoryRegionItem () in CAFeedReader.cs", e);
            }
        }

        /// <summary>
        /// add items with old category and old region(primary category and region)
        /// for compatible with
        /// </summary>
        /// <param name="categoryCommonItems"></param>
        /// <param name="categoryList"></param>
        /// <param name="regionList"></param>
        /// <param name="item"></param>
        /// <param name="commonItemList"></param>
        private void AddOldCategoryRegionItem(List<string> categoryList, CommonItem item, Dictionary<string, List<CommonItem>> categoryCommonItems, Dictionary<string, string> itemsCategory, AsyncObservableCollection<CommonItem> commonItemList, List<string> regionList, Dictionary<string, List<CommonItem>> regionCommonItems)
        {
            try
            {
                // An empty list means the first category decoded to no category names, so nothing
                // is shown.
                if (categoryList.Count < 1)
                {
                    return;
                }

                foreach (string categoryDisplayStr in categoryList)
                {
                    CategoryCode categoryCode = CAFeedTool.GetCategoryCode(categoryDisplayStr);
                    // A name counts only if its code is not Invalid and CategoryCodeMap has that
                    // code's name. Old2NewCategoryMap renames it when it has an entry, and the
                    // renamed code's display text is the key used. If the renamed code has no
                    // CategoryCodeMap entry, the indexer throws and the catch ends the loop,
                    // skipping the remaining names.
                    if (CategoryCode.Invalid != categoryCode && CAFeedTool.CategoryCodeMap.ContainsKey(categoryCode.ToString()))
                    {
                        //add to new categroy
                        string newCategory = CAFeedTool.Old2NewCategoryMap.ContainsKey(categoryCode.ToString()) ? CAFeedTool.Old2NewCategoryMap[categoryCode.ToString()] : categoryCode.ToString();
                        string newCategoryDisplayStr = CAFeedTool.CategoryCodeMap[newCategory];
                        AddDisplayItem(newCategoryDisplayStr, item, categoryCommonItems, itemsCategory, commonItemList);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Adding item with old category and region information", e);
            }
        }

        /// <summary>
        /// add items with old region information(primary category and region)
        /// for compatible with
        /// </summary>
        /// <param name="commonItemList"></param>
        /// <param name="item"></param>
        /// <param name="regionList"></param>
        private bool AddOldRegionItem(ref List<string> regionList, ref Dictionary<string, List<CommonItem>> regionCommonItems, CommonItem item)
        {
            // Returns true whenever regionList was non-empty, even if every code was Invalid and
            // no region was added.
            bool isExisting = false;
            try
            {
                if (regionList.Count < 1)
                {
                    // No decoded regions: the item goes under the no-region key instead.
                    AddRegionItem(ref regionCommonItems, Resources.NoRegion, item);
                    return false;
                }

                foreach (string primaryRegion in regionList)
                {
                    RegionCode rcode = CAFeedTool.GetRegionCode(primaryRegion);
                    AddRegionItem(ref regionCommonItems, rcode, item);
                    isExisting = true;
                }
            }
            catch (Exception e)
            {
                Logger.Error("Adding item with old region information", e);
            }
            return isExisting;
        }

        private void AddRegionItem(ref Dictionary<string, List<CommonItem>> regionCommonItems, RegionCode rcode, CommonItem item)
        {
            if (regionCommonItems != null && RegionCode.Invalid != rcode)
            {
                // Invalid codes and a null dictionary are skipped above, so only valid codes reach
                // this RegionCodeMap lookup.
                string regionDisplayStr = CAFeedTool.RegionCodeMap[rcode];
                //add into commonregion items
                if (!regionCommonItems.ContainsKey(regionDisplayStr))
                {
                    regionCommonItems.Add(regionDisplayStr, new List<CommonItem>());
                }
                // Contains uses the list's equality check for CommonItem, so an item already under
                // this region is not added a second time.
                if (!regionCommonItems[regionDisplayStr].Contains(item))
                {
                    regionCommonItems[regionDisplayStr].Add(item);
                }
            }
        }

        private void AddRegionItem(ref Dictionary<string, List<CommonItem>> regionCommonItems, string regionDisplayStr, CommonItem item)
        {
            // Serves the no-region key and the event country strings; an empty string files
            // nothing.
            if (regionCommonItems != null && !string.IsNullOrEmpty(regionDisplayStr))
            {
                //add into commonregion items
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

        // add Language filter
        private void AddLanguageItem(ref Dictionary<string, List<CommonItem>> languageCommonItems, CommonItem item)
        {
            if (languageCommonItems == null)
            {
                // Assigning through ref replaces only AddCommonItem's parameter, not the
                // dictionary variable of LoadCommonUrlDirectly's caller.
                languageCommonItems = new Dictionary<string, List<CommonItem>>();
            }

            // Only EventItem and LiveCoursesItem supply a language; any other item, or one with an
            // empty Language, goes under NoLanguage.
            string languageDisplayStr = Resources.NoLanguage;
            if (item is EventItem)
            {
                string language = ((EventItem)item).Language;
                if (!string.IsNullOrEmpty(language))
                {
                    languageDisplayStr = language;
                }
            }
            else if (item is LiveCoursesItem)
            {
                string language = ((LiveCoursesItem)item).Language;
                if (!string.IsNullOrEmpty(language))
                {
                    languageDisplayStr = language;
                }
            }

            //add into commonregion items
            if (!languageCommonItems.ContainsKey(languageDisplayStr))
            {
                languageCommonItems.Add(languageDisplayStr, new List<CommonItem>());
            }

            if (!languageCommonItems[languageDisplayStr].Contains(item))
            {
                languageCommonItems[languageDisplayStr].Add(item);
            }
        }

        // add brand filter
        private void AddBrandItem(ref Dictionary<string, List<CommonItem>> brandCommonItems, CommonItem item)
        {
            if (brandCommonItems == null)
            {
                brandCommonItems = new Dictionary<string, List<CommonItem>>();
            }

            // As with languages, only EventItem and LiveCoursesItem supply a brand; anything else,
            // or an empty Brand, is filed under NoBrand.
            string brandDisplayStr = Resources.NoBrand;
            if (item is EventItem)
            {
                string brand = ((EventItem)item).Brand;
                if (!string.IsNullOrEmpty(brand))
                {
                    brandDisplayStr = brand;
                }
            }

            if (item is LiveCoursesItem)
            {
                string brand = ((LiveCoursesItem)item).Brand;
                if (!string.IsNullOrEmpty(brand))
                {
                    brandDisplayStr = brand;
                }
            }

            //add into common brand items
            if (!brandCommonItems.ContainsKey(brandDisplayStr))
            {
                brandCommonItems.Add(brandDisplayStr, new List<CommonItem>());
            }

            if (!brandCommonItems[brandDisplayStr].Contains(item))
            {
                brandCommonItems[brandDisplayStr].Add(item);
            }
        }

        /// <summary>
        /// To Add Course Level Item
        /// </summary>
        /// <param name="courseLevelCommonItems"></param>
        /// <param name="item"></param>
        private void AddCourseLevelItem(ref Dictionary<string, List<CommonItem>> courseLevelCommonItems, CommonItem item)
        {
            if (courseLevelCommonItems == null)
            {
                courseLevelCommonItems = new Dictionary<string, List<CommonItem>>();
            }

            // Only LearnItem and SharepointItem carry a course level; other items, or an empty
            // CourseLevel, fall under NoCourse.
            string courseLevelStr = Resources.NoCourse;
            if (item is LearnItem)
            {
                string courseLevel = ((LearnItem)item).CourseLevel;
                if (!string.IsNullOrEmpty(courseLevel))
                {
                    courseLevelStr = courseLevel;
                }
            }
            if (item is SharepointItem)
            {
                string courseLevel = ((SharepointItem)item).CourseLevel;
                if (!string.IsNullOrEmpty(courseLevel))
                {
                    courseLevelStr = courseLevel;
                }
            }

            // For Course Level, there is one course with respect to one complex item, So it will directly binded
            if (!courseLevelCommonItems.ContainsKey(courseLevelStr))
            {
                courseLevelCommonItems.Add(courseLevelStr, new List<CommonItem>());
            }

            //to restoret he distinct items
            if (!courseLevelCommonItems[courseLevelStr].Contains(item))
            {
                courseLevelCommonItems[courseLevelStr].Add(item);
            }
        }

        #region AddDisplayItem

        private void AddDisplayItem(string categoryDisplayStr, CommonItem item, Dictionary<string, List<CommonItem>> categoryCommonItems, Dictionary<String, string> itemsCategory, AsyncObservableCollection<CommonItem> commonItemList)
        {
            try
            {
                // Any non-empty DEBUG_CA environment variable turns on the detailed debug logging;
                // it is read again on every call.
                if (!string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("DEBUG_CA")))
                {
                    if (item != null)
                    {
                        Logger.Debug("Adding displaying item of type :" + item.GetType().ToString());
                        Logger.Debug("item Details:" + item.ToDebugString());
                    }
                    else
                    {
                        Logger.Debug("AddDisplayItem:: CommonItem is NULL");
                        System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace();
                        Logger.Debug("Stack trace is" + st.ToString());
                    }
                }

                if (item == null)
                {
                    Logger.Error("AddDisplayItem:: CommonItem is null");
                    return;
                }
                //add into commonitem items by category
                if (!string.IsNullOrEmpty(categoryDisplayStr) && categoryCommonItems != null)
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

                // different category could have same item
                if (itemsCategory != null && !itemsCategory.ContainsKey(item.Title))
                {
                    // Keyed by Title, so the first category recorded for a title wins, even across
                    // different items with the same Title. A null Title throws
                    // ArgumentNullException, an ArgumentException, so the first catch logs it and
                    // the item never reaches the display list.
                    itemsCategory.Add(item.Title, categoryDisplayStr);
                }
                // commonItemList must not be null: Contains runs on it here before
                // AddItemByDateDescending's own null check, so a null list throws and is logged by
                // the general catch.
                if (!commonItemList.Contains(item))
                {
                    AddItemByDateDescending(commonItemList, item);
                }
            }
            catch (ArgumentException e)
            {
                Logger.Error("execute AddDisplayItem () in CAFeedReader.cs", e);
            }
            catch (Exception e)
            {
                Logger.Error("Adding displaying item", e);
            }
        }

        #endregion AddDisplayItem

        #region BinaryInsert

        private void AddItemByDateDescending(AsyncObservableCollection<CommonItem> commonItemList, CommonItem item)
        {
            try
            {
                if (commonItemList == null)
                {
                    this.Logger.Error("AddItemByDateDescending:: commonItemList item is null");
                    return;
                }

                if (item == null)
                {
                    this.Logger.Error("AddItemByDateDescending:: Common item is null");
                    return;
                }

                // An empty list simply takes the item.
                if (1 > commonItemList.Count)
                {
                    commonItemList.Add(item);
                }
                else if (commonItemList[commonItemList.Count - 1] != null && commonItemList[commonItemList.Count - 1].Date.CompareTo(item.Date) >= 0)
                {
                    // The item is no later than the current last item, so appending keeps
                    // descending order; a tie with the last item goes after it.
                    commonItemList.Add(item);
                }
                else if (0 >= commonItemList[0].Date.CompareTo(item.Date))
                {
                    // The item is at least as late as the first item, so it goes to the front; a
                    // tie with the first item goes before it.
                    commonItemList.Insert(0, item);
                }
                else
                {
                    // Reached only when the first item is strictly later and the last strictly
                    // earlier, so the slot lies between index 1 and Count-1. With one item, one of
                    // the earlier branches always applies.
                    BinaryInsert(commonItemList, item);
                }
            }
            catch (Exception e)
            {
                Logger.Error(" execute method AddItemByDateDescending () in CAFeedReader.cs", e);
            }
        }

        private void BinaryInsert(AsyncObservableCollection<CommonItem> commonItemList, CommonItem item)
        {
            try
            {
                if (item == null)
                {
                    this.Logger.Error("BinaryInsert:: Common item is null");
                    return;
                }

                // The search skips index 0 and the last index because the caller has already ruled
                // them out; low greater than high means the list has fewer than two items.
                int low = 1;
                int high = commonItemList.Count - 1;
                if (low > high)
                {
                    return;
                }
                while (low < high)
                {
                    int middle = (low + high) / 2;
                    if (commonItemList[middle].Date == item.Date)
                    {
                        // An equal date is inserted at middle, placing the new item just before
                        // the existing one with that date.
                        commonItemList.Insert(middle, item);
                        return;
                    }
                    // If middle is earlier than the item, the item belongs at or before middle, so
                    // high moves down; otherwise it belongs after middle.
                    if (0 > commonItemList[middle].Date.CompareTo(item.Date))
                    {
                        high = middle;
                    }
                    else
                    {
                        low = middle + 1;
                    }
                }
                // Example: dates 10, 8, 6, 2 and item 5 give middle 2 (6 is not earlier), low 3,
                // insert at 3; item 9 gives high 2, then high 1, insert at 1.
                commonItemList.Insert(low, item);
            }
            catch (Exception e)
            {
                Logger.Error("execute BinaryInsert () in CAFeedReader.cs", e);
            }
        }

        #endregion BinaryInsert

        /// <summary>
        /// To Get Restricted String
        /// </summary>
        /// <param name="rawString"></param>
        /// <param name="restrictedLength"></param>
        /// <returns></returns>
        public static string GetRestrictedString(string rawString, int restrictedLength)
        {
            // Null or empty input returns an empty string rather than null.
            if (string.IsNullOrEmpty(rawString))
            {
                return string.Empty;
            }

            // replace all "\r\n"(enter key) or space or tab to white space
            string newSummary = Regex.Replace(rawString, "\\s+", " ", RegexOptions.Multiline);
            // restrictedLength must not be negative, since IndexOfAny throws for a negative start
            // index. Example: "Hello world again" with limit 7 finds the space at 11 and returns
            // "Hello world...".
            if (newSummary.Length > restrictedLength)
            {
                // Searches from restrictedLength onward, so the cut happens at the first separator
                // at or after the limit and may exceed it.
                int pos = newSummary.IndexOfAny(new[] { ' ', ',', '.', ':', ';', '\r', '\n' }, restrictedLength);
                // With no separator after the limit, the text is cut exactly at restrictedLength,
                // possibly mid-word.
                pos = (pos == -1) ? restrictedLength : pos;
                newSummary = newSummary.Substring(0, newSummary.Length < pos ? newSummary.Length : pos) + "...";
            }
            // Trimming removes a leading space left by the whitespace collapse and, for
            // untruncated text, a trailing one.
            return newSummary.Trim();
        }
    }
}
