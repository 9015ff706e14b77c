/*
 * Collects What's New items by running tag-based global searches and returns them newest first,
 * with each Id rewritten to a type-specific link or identifier. Tags come from the comma-separated
 * Globals.CASessionInformation.WhatsNewTags. For a non-English culture, plain and culture-suffixed
 * tag lists are searched in parallel and merged per content type; for "en", only the plain tags
 * are searched. Sort then orders the result by Date, and a final pass sets Id. Any failure is
 * logged, and the list as built so far is returned.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.Advisor.Entity.YouTubeModel;
using Bentley.Connect.Cloud.Interface;
using Common.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Bentley.Connect.Advisor.Business.DataManagers
{
    using Globals = Bentley.Connect.Advisor.Entity.Globals;
    internal class WhatsNewDataManager
    {
        private static ILog Logger = LogManager.GetLogger(typeof(WhatsNewDataManager));

        /// <summary>
        /// Get WhatsNew  Items
        /// </summary>
        public static List<CommonItem> GetWhatsNewItems()
        {
            List<CommonItem> whatsNewItems = new List<CommonItem>();

            try
            {
                // When What's New is disabled, the method returns an empty list.
                if (Globals.CASessionInformation.IsWhatsNewEnabled)
                {
                    // One engine instance serves both parallel searches below.
                    var engine = new GlobalSearchEngine();

                    // Tags for which we can search in whats new and pull cloud data(elastic search) through searchEngine.process function
                    string[] englishTags = Globals.CASessionInformation.WhatsNewTags.Split(',');

                    // Concatenating language tags *_lang for whats new to pull data (older global search method)
                    string[] finalTagsList = new string[englishTags.Count()];
                    if (englishTags != null && englishTags.Count() > 0)
                    {
                        for (int i = 0; i < englishTags.Count(); i++)
                        {
                            // Each trimmed tag is quoted and stored twice: plain in finalTagsList
                            // and with the culture suffix back in englishTags. With tags "news,
                            // tips" and culture de, finalTagsEnglish becomes "news", "tips" (each
                            // in double quotes) and finalTags becomes "news_de", "tips_de".
                            finalTagsList[i] = "\"" + englishTags[i].Trim() + "\"";
                            englishTags[i] = "\"" + englishTags[i].Trim() + "_" + Globals.CASessionInformation.CurrentCultureInfo + "\"";
                        }
                    }
                    string finalTags = string.Join(", ", englishTags);
                    string finalTagsEnglish = string.Join(", ", finalTagsList);

                    Logger.Info($"whats new tags for english are {Globals.CASessionInformation.WhatsNewTags}");
                    Logger.Info($"whats new tags for Non-English are {finalTags}");

                    // Only the exact value "en", in any letter case, takes the single-search path,
                    // so a culture string such as "en-US" still runs both searches.
                    if (!Globals.CASessionInformation.CurrentCultureInfo.ToLower().Equals("en"))
                    {
                        // the tasks for searching english and Non-English cloud data to pick up top 8 results accordingly.
                        List<Task<List<CommonItem>>> taskList = new List<Task<List<CommonItem>>>();
                        List<CommonItem> commonListItemsNonEnglish = new List<CommonItem>();

                        Logger.Info($"Running t1 for Non-English whats new result");
                        // Each task assigns a captured list. WaitAll below must finish before
                        // those lists are read, or the merge would see the empty initial lists.
                        var t1 = Task.Run(() =>
                        {
                            commonListItemsNonEnglish = engine.ProcessGlobalSearchForWN(finalTags);
                            return commonListItemsNonEnglish;
                        });
                        List<CommonItem> commonListItemsEnglish = new List<CommonItem>();

                        Logger.Info($"Running t2 for English whats new result");
                        var t2 = Task.Run(() =>
                        {
                            commonListItemsEnglish = engine.ProcessGlobalSearchForWN(finalTagsEnglish);
                            return commonListItemsEnglish;
                        });
                        taskList.Add(t1);
                        taskList.Add(t2);

                        var tasks = taskList.ToArray();
                        Task.WaitAll(tasks);

                        //display top 8 results from english and Non-English response
                        var estCloudDataList = new List<ContentType>
                        { ContentType.BentleyDevelopment, ContentType.SsitesDiscourse, ContentType.Events };

                        // Sort the data are display 8 results accordingly.
                        foreach (var type in estCloudDataList)
                        {
                            List<CommonItem> commonItemsCloudNonEnglish = commonListItemsNonEnglish.Where(item => item.Type == type).ToList();
                            List<CommonItem> commonItemsCloudEnglish = commonListItemsEnglish.Where(item => item.Type == type).ToList();

                            // When there are eight or more localized items, all of them are kept
                            // with no cap. Otherwise English items of the same type pad the total
                            // up to eight; for example, 3 localized Events items take at most 5
                            // English Events items.
                            if (commonItemsCloudNonEnglish != null && commonItemsCloudNonEnglish.Count() >= 8)
                            {
                                whatsNewItems.AddRange(commonItemsCloudNonEnglish);
                            }
                            else if (commonItemsCloudNonEnglish != null && commonItemsCloudEnglish != null)
                            {
                                whatsNewItems.AddRange(commonItemsCloudNonEnglish);
                                whatsNewItems.AddRange(commonItemsCloudEnglish.Take(8 - (commonItemsCloudNonEnglish.Count())));
                            }
                            else if (commonItemsCloudNonEnglish == null && commonItemsCloudEnglish != null)
                            {
                                whatsNewItems.AddRange(commonItemsCloudEnglish);
                            }
                        }
                    }
                    else
                    {
                        whatsNewItems = engine.ProcessGlobalSearchForWN(finalTagsEnglish);
                    }

                    // Sort based on descending order of dates
                    whatsNewItems = Sort(false, whatsNewItems, new Func<CommonItem, object>(item => item.Date));

                    //This loop is added for setting link based on type of response form galbal search engine
                    if (whatsNewItems != null && whatsNewItems.Count > 0)
                    {
                        // Id is replaced with the type's own link or identifier. Types not listed
                        // here keep the Id the search gave them.
                        foreach (var item in whatsNewItems)
                        {
                            if (item.Type == ContentType.Learn)
                            {
                                item.Id = (item as LearnItem).CourseID;
                            }
                            else if (item.Type == ContentType.BentleyDevelopment)
                            {
                                item.Id = (item as RSSItem).Link;
                            }
                            else if (item.Type == ContentType.YouTube)
                            {
                                item.Id = (item as YouTubeItem).VideoId;
                            }
                            else if (item.Type == ContentType.Events)
                            {
                                // EventLink is resolved at run time through dynamic, and its
                                // single quotes are escaped with a backslash.
                                item.Id = ((dynamic)item).EventLink.Replace("'", @"\'");
                            }
                            else if (item.Type == ContentType.SsitesDiscourse)
                            {
                                // Backslashes are doubled before quotes are escaped so the added
                                // backslashes are not doubled again: a'b\c becomes a\'b\\c.
                                string escapedLink = (item as RSSItem).Link.Replace(@"\", @"\\");
                                escapedLink = escapedLink.Replace("'", @"\'");
                                item.Id = escapedLink;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, and whatever whatsNewItems holds at that point,
                // possibly a partial list, is returned.
                Logger.Error($"Unable to get WhatsNew items {ex.Message}");
            }
            return whatsNewItems;
        }

        /// <summary>
        /// Method to sort What's New channel items
        /// </summary>
        /// <param name="isAscending">Denotes Sorting order</param>
        /// <param name="commonItems">CommonItems to sort</param>
        /// <param name="function">Denotes property based on which sorting will happen</param>
        /// <returns>Returns Sorted CommonItem list</returns>
        static List<CommonItem> Sort(bool isAscending, List<CommonItem> commonItems, Func<CommonItem, object> function)
        {
            // Returns a fresh empty list for null or empty input. Otherwise it orders by the
            // selector, breaks ties by Date descending and returns a new list.
            if (Equals(commonItems, null) || commonItems.Count == 0)
                return new List<CommonItem>();
            if (isAscending)
            {
                commonItems = commonItems.OrderBy(function).ThenByDescending(item => (item.Date)).ToList();
            }
            else
            {
                commonItems = commonItems.OrderByDescending(function).ThenByDescending(item => (item.Date)).ToList();
            }
            return commonItems;
        }
    }
}
