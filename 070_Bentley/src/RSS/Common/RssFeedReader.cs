/*
 * A single shared reader loads the subscribed feed outlines and downloads each outline's RSS
 * document. It drops or rewrites items and merges them into one list that is kept newest-first,
 * without duplicates. The richer LoadRSSUrlDirectly overload also sorts items into category and
 * region buckets and records each title's first category. Old-style category codes are translated
 * through RssFeedTool maps, and a substring filter on the query's categories and regions decides
 * which buckets an item joins. Subscribers are notified after each outline is processed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using System.Resources;

namespace Bentley.RSS.Common
{
    public class RssFeedReader : IRssFeedReader
    {
        #region Singleton
        private static RssFeedReader s_reader = null;
        /// <summary>
        /// Created lazily on first access and reused after that; no lock guards the creation.
        /// </summary>
        public static RssFeedReader Instance
        {
            get
            {
                if (s_reader == null)
                {
                    s_reader = new RssFeedReader();
                }

                return s_reader;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised once per subscribed outline with arguments built from the running item list, so
        /// later events include the items from earlier outlines.
        /// </summary>
        public event EventHandler<RSSEventArgs> OnRSSFeedProcessEventHandler;
        #endregion Events

        #region Implementation of IRssFeedReader
        public void InitializeRSS()
        {
            
        }

        public void ProcessRSSFeeds()
        {
            // One list is shared across all outlines, so items from later feeds are merged by date
            // into the earlier ones, and items already present (by Contains) are skipped.
            List<RSSItem> rssItems = new List<RSSItem>();

            SubscribedRSSFeeds subscripbedFeeds = Utilities.DeserializeSubscribedFeeds();

            // With no subscription file or no outlines, the method returns without raising any
            // event.
            if (subscripbedFeeds != null && subscripbedFeeds.Outlines != null && 0 < subscripbedFeeds.Outlines.Count)
            {
                string url = null;
                foreach (Outline outline in subscripbedFeeds.Outlines)
                {
                    url = Utilities.GetOutlineUrl(outline);
                    LoadRSSUrlDirectly(url, outline.Category, outline.Region, rssItems);
                    // Fires even when this outline added nothing, for example when its URL was
                    // empty or its feed failed to deserialize.
                    OnRSSFeedProcessing(new RSSEventArgs(rssItems));
                }
            }
        }

        internal virtual void OnRSSFeedProcessing(RSSEventArgs e)
        {
            // Copying the delegate to a local keeps a handler that unsubscribes between the null
            // check and the call from causing a null invocation.
            EventHandler<RSSEventArgs> handler = OnRSSFeedProcessEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        private void LoadRSSUrlDirectly(string url, string categories, string regions, List<RSSItem> itemList)
        {
            // Passing null for both dictionaries and the title map means only itemList is filled,
            // and old-style items take the plain per-category branch.
            LoadRSSUrlDirectly(url, categories, regions, null, null, null, itemList);
        }

        /// <summary>
        /// The Items in categoryRssItems/regionRssItems should be sorted by their published dates from latest to earliest.
        /// However, the sorting feature is implemented in the add new item function now, rather than in the catagoryRssItems/regionRssItems.
        /// </summary>
        internal void LoadRSSUrlDirectly(string url, string categories, string regions, Dictionary<string, List<RSSItem>> regionRssItems, 
            Dictionary<string, List<RSSItem>> categoryRssItems, Dictionary<string, string> itemsCategory, List<RSSItem> itemList)
        {
            // An empty URL or an unreadable feed adds nothing and leaves the collections
            // untouched.
            if (string.IsNullOrEmpty(url)){ return; }
            
            RSSXML rssXML = Utilities.DeserializeFromUrl(url);
            if (rssXML == null || rssXML.Channel == null)
                return;

            foreach (RSSItem item in rssXML.Channel.Items)
            {
                // Pre_process faq/thread item. Remain the faqs from the same domain. Description link should be changed to current domain.
                int i = url.IndexOf("/rss", StringComparison.InvariantCultureIgnoreCase);
                if (-1 < i)
                {
                    string linkDomain = url.Substring(0, i);
                    if (linkDomain.Length < item.link.Length && item.link.StartsWith(linkDomain, StringComparison.InvariantCultureIgnoreCase))
                    {
                        string relPath = item.link.Substring(linkDomain.Length);
                        string relPathPattern = @"^(/([fbwmic]|(tags))/)";
                        Regex regexPath = new Regex(relPathPattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                        if (!regexPath.IsMatch(relPath))
                        {
                            continue;
                        }
                    }
                }

                // Process the html link tag. Just replace the url with the base "url" argument
                i = item.link.IndexOf('/', 8); //8 is the offset of "http(s)://"
                // When the link has no slash after the scheme, the domain stays empty, so
                // ProcessLinkTag leaves relative description links relative.
                string linkOldDomain = "";
                if (-1 < i)
                {
                    linkOldDomain = item.link.Substring(0, i);
                }
                // The description is rewritten before any category filtering, so later filters
                // only decide where the item goes, not how its text looks.
                item.description = ProcessLinkTag(item.description, linkOldDomain);
                
                // added support for displaying item with no category.
                if (item.Categories.Count < 1)
                {
                    // Uncategorized items skip IsDislayItem and every filter, and go only into
                    // itemList and the title map (with a null category).
                    AddDisplayItem(item, itemsCategory, itemList);
                    continue;
                }
                // If item is not of interest skip to next item
                if (!RssFeedTool.IsDislayItem(item)){ continue; }

                // If categories parameter of the query URL is not empty, process it
                if (!string.IsNullOrEmpty(categories))
                {
                    // Only Categories[0] of an old-style item is decoded into category and region
                    // lists; its other categories are ignored.
                    if (RssFeedTool.IsOldCategory(item))
                    {
                        // The item is old, transfer the Code to the new Code, then process them
                        List<string> catList = new List<string>();
                        List<string> regList = new List<string>();
                        RssFeedTool.GetDisplayRegionAndCategory(item.Categories[0], catList, regList);
                        AddOldCategoryRegionItem(catList, categories, item, categoryRssItems, itemsCategory, itemList, regList, regions, regionRssItems);
                        continue;
                    }
                    // An item matching several filter categories joins each matching bucket but
                    // enters itemList once, because AddDisplayItem checks Contains.
                    foreach (string catDisStr in item.Categories)
                    {
                        if(!categories.Contains(catDisStr))
                        {
                            continue;
                        }
                        AddDisplayItem(catDisStr, item, categoryRssItems, itemsCategory, itemList);
                    }
                }
                else if (regionRssItems != null && categoryRssItems != null && RssFeedTool.IsOldCategory(item))
                {
                    // Query Category would be correspond to the previous holder
                    List<string> catList = new List<string>();
                    List<string> regList = new List<string>();
                    RssFeedTool.GetDisplayRegionAndCategory(item.Categories[0], catList, regList);
                    // Regions are recorded first against the regions filter; the call below then
                    // adds every valid category, because it passes no category filter.
                    AddOldRegionItem(ref regList, ref regions, ref regionRssItems, item);
                    AddOldCategoryItem(catList, item, categoryRssItems, itemsCategory, itemList, regList, regions, regionRssItems);
                    continue;
                }
                else
                {
                    foreach (string catDisStr in item.Categories)
                    {
                        AddDisplayItem(catDisStr, item, categoryRssItems, itemsCategory, itemList);
                    }
                }
            }
        }

        private void AddOldCategoryItem(List<string> categoryList, RSSItem item, 
            Dictionary<string, List<RSSItem>> categoryRssItems, Dictionary<string, string> itemsCategory, List<RSSItem> itemList,
            List<string> regionList, string regions, Dictionary<string, List<RSSItem>> regionRssItems)
        {
            AddOldCategoryRegionItem(categoryList, null, item, categoryRssItems, itemsCategory, itemList, regionList, regions, regionRssItems);
        }

        /// <summary>
        /// Translates decoded old codes to display categories. Codes that parse as Invalid, or
        /// whose old code is missing from CategoryCodeMap, are skipped.
        /// </summary>
        private void AddOldCategoryRegionItem(List<string> categoryList, string categories, RSSItem item,
            Dictionary<string, List<RSSItem>> categoryRssItems, Dictionary<string, string> itemsCategory, List<RSSItem> itemList,
            List<string> regionList, string regions, Dictionary<string, List<RSSItem>> regionRssItems)
        {
            if (categoryList.Count < 1) { return; }
            foreach (string cat in categoryList)
            {
                CategoryCode cc = RssFeedTool.GetCategoryCode(cat);
                if (cc == CategoryCode.Invalid || !RssFeedTool.CategoryCodeMap.ContainsKey(cc.ToString()))
                {
                    continue;
                }
                // An old code without an entry in Old2NewCategoryMap is used unchanged as the new
                // code.
                string newCat = RssFeedTool.Old2NewCategoryMap.ContainsKey(cc.ToString()) ? RssFeedTool.Old2NewCategoryMap[cc.ToString()] : cc.ToString();
                string displayCat = RssFeedTool.CategoryCodeMap[newCat];

                if (!string.IsNullOrEmpty(categories))
                {
                    // With a filter, the item joins a category only if the filter names its
                    // display or new code, and it either has no decoded regions or
                    // AddOldRegionItem accepts at least one. Short-circuiting means regions are
                    // recorded only for categories that pass.
                    if ((categories.Contains(displayCat) || categories.Contains(newCat))
                        && (1 > regionList.Count || AddOldRegionItem(ref regionList, ref regions, ref regionRssItems, item)))

                    {
                        AddDisplayItem(displayCat, item, categoryRssItems, itemsCategory, itemList);
                    }
                }
                else
                {
                    // Without a category filter, every valid category is added, whatever the
                    // regions.
                    AddDisplayItem(displayCat, item, categoryRssItems, itemsCategory, itemList);
                }
            }
        }

        /// <summary>
        /// Returns true when at least one decoded region passes the regions substring filter (or
        /// there is no filter). Example: regions "R1,R3" with decoded R1 and R2 adds R1 only and
        /// returns true. The result is true even when regionRssItems is null or the code is
        /// Invalid, since AddRegionItem then does nothing.
        /// </summary>
        private bool AddOldRegionItem(ref List<string> regionList, ref string regions, ref Dictionary<string, List<RSSItem>> regionRssItems, RSSItem item)
        {
            if (regionList.Count < 1) { return false; }
            bool IsAddRegionItem = false;
            foreach (string reg in regionList)
            {
                RegionCode rc = RssFeedTool.GetRegionCode(reg);
                if (!string.IsNullOrEmpty(regions))
                {
                    if (regions.Contains(rc.ToString()))
                    {
                        AddRegionItem(ref regionRssItems, rc, item);
                        IsAddRegionItem = true;
                    }
                }
                else
                {
                    AddRegionItem(ref regionRssItems, rc, item);
                    IsAddRegionItem = true;
                }
            }
            return IsAddRegionItem;
        }

        private void AddRegionItem(ref Dictionary<string, List<RSSItem>> regionRssItems, RegionCode rcode, RSSItem item)
        {
            // Buckets are keyed by the display name from RegionCodeMap, created on demand, and
            // never hold the same item twice.
            if (regionRssItems != null && RegionCode.Invalid != rcode)
            {
                string newReg = RssFeedTool.RegionCodeMap[rcode];
                if (!regionRssItems.ContainsKey(newReg))
                {
                    regionRssItems.Add(newReg, new List<RSSItem>());
                }
                if (!regionRssItems[newReg].Contains(item))
                {
                    regionRssItems[newReg].Add(item);
                }
            }
        }

        /// <summary>
        /// Fills three targets independently. The category bucket is filled only for a non-empty
        /// category with a dictionary present. The title map keeps the first category seen for each
        /// title, and later ones do not overwrite it. itemList gets a date-ordered insert.
        /// </summary>
        private void AddDisplayItem(string categoryDisplayStr, RSSItem item,
            Dictionary<string, List<RSSItem>> categoryRssItems, Dictionary<string, string> itemsCategory, List<RSSItem> itemList)
        {
            try
            {
                if (!string.IsNullOrEmpty(categoryDisplayStr) && categoryRssItems != null)
                {
                    // Categories
                    if (!categoryRssItems.ContainsKey(categoryDisplayStr))
                    {
                        categoryRssItems.Add(categoryDisplayStr, new List<RSSItem>());
                    }
                    if (!categoryRssItems[categoryDisplayStr].Contains(item))
                    {
                        categoryRssItems[categoryDisplayStr].Add(item);
                    }
                }

                // Categories Reference
                if (itemsCategory != null && !itemsCategory.ContainsKey(item.title))
                {
                    // A null title makes the dictionary throw ArgumentNullException, which the
                    // catch below swallows, so the item is also left out of itemList.
                    itemsCategory.Add(item.title, categoryDisplayStr);
                }

                // All Items
                if (!itemList.Contains(item))
                {
                    AddItemByDateDescending(itemList, item);
                }
            }
            catch (ArgumentException)
            {
                // Ignore Non Standard RSS Feeds.
            }
        }

        private void AddDisplayItem(RSSItem item, Dictionary<string, string> itemsCategory, List<RSSItem> itemList)
        {
            AddDisplayItem(null, item, null, itemsCategory, itemList);
        }

        /// <summary>
        /// Keeps itemList ordered newest-first. Example with dates [10,7,3]: 2 (or an equal 3) is
        /// appended, 12 goes to the front, and 5 goes to BinaryInsert. An empty list simply
        /// receives the item.
        /// </summary>
        private void AddItemByDateDescending(List<RSSItem> itemList, RSSItem item)
        {
            if (1 <= itemList.Count)
            {
                DateTime lasttime = itemList[itemList.Count - 1].pubDate;
                if (lasttime.CompareTo(item.pubDate)< 0)
                {
                    if (0 >= itemList[0].pubDate.CompareTo(item.pubDate))
                    {
                        itemList.Insert(0, item);
                    }
                    else
                    {
                        BinaryInsert(itemList, item);
                    }
                    return;
                }
            }
            itemList.Add(item);
        }

        private void BinaryInsert(List<RSSItem> itemList, RSSItem item)
        {
            // Index 0 is skipped because the caller has already ruled out insertion at the front.
            // Trace for [10,7,3] and item 5: mid 1 (7 is newer) sets left 2; mid 2 (3 is older)
            // sets right 1; the item is inserted at 2, giving [10,7,5,3].
            int left = 1;
            int right = itemList.Count - 1;

            while (left <= right) //This loop's Duration is log(itemList.Count) = mid.
            {
                int mid = (left + right) / 2;
                if (itemList[mid].pubDate == item.pubDate)
                {
                    // An item with an equal date is placed before the matching entry.
                    itemList.Insert(mid, item);
                    return;
                }
                else if (0 > itemList[mid].pubDate.CompareTo(item.pubDate))
                {
                    right = mid - 1;
                }
                else
                {
                    left = mid + 1;
                }
            }
            itemList.Insert(left, item);
        }

        internal static string ProcessLinkTag(string rawString, string domain)
        {
            string pattern = @"(<img src="")(/)";
            string replacement = "$1" + domain + "$2";
            string newString = Regex.Replace(rawString, pattern, replacement, RegexOptions.IgnoreCase);

            pattern = @"(<a )(target=""_blank"" )?(href="")(/)";
            replacement = "$1$2$3" + domain + "$4";
            newString = Regex.Replace(newString, pattern, replacement, RegexOptions.IgnoreCase);

            pattern = @"(<a )(href=""[^#])";
            replacement = "$1target=\"_blank\" $2";
            newString = Regex.Replace(newString, pattern, replacement, RegexOptions.IgnoreCase);

            return newString.Trim();
        }

        /// <summary>
        /// Strips tags, collapses whitespace, then cuts at the first delimiter at or after
        /// restrictedLength and appends "...". Example: "Hello world, again" with length 7 finds
        /// ',' at index 11 and gives "Hello world...".
        /// </summary>
        public static string GetRestrictedString(string rawString, int restrictedLength)
        {
            //Note. Removing the meaning-unknown tags at first, then, remove the description tags.
            string pattern = @"(<[^>]+>)";
            Regex regex = new Regex(pattern);

            //Remove all tag items. Ignore the start tag pairs process.
            string newString = regex.Replace(rawString, " ");

            // After this step the \r and \n delimiters below can no longer occur, so only spaces
            // and punctuation end the cut.
            newString = Regex.Replace(newString, @"\s+", " ", RegexOptions.Multiline);

            if (newString.Length > restrictedLength)
            {
                int index = newString.IndexOfAny(new char[] { ' ', ',', '.', ':', ';', '\r', '\n' }, restrictedLength);
                // When there is no delimiter past the limit, the text is cut exactly at
                // restrictedLength.
                index = (-1 == index) ? restrictedLength : index;
                newString = newString.Substring(0, newString.Length < index ? newString.Length : index) + "...";
            }

            // Trimming happens after truncation, so a leading space left by a removed opening tag
            // still counts toward the length test.
            return newString.Trim();
        }
    }
}
