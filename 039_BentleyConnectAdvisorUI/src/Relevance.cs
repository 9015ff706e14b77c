/*
 * Scores a list of search results against a search string and then rescales the scores, changing
 * each item's Relevance in place. InitializeRelevance first reloads the weight table from
 * RelevanceDB into the shared static relevanceDict. GetRelevance then adjusts each item by its
 * exact runtime type, using keyed weights and word counts from its title, description or link.
 * GetNormalizedValue then maps the whole list onto a 1 to 100 scale and adds a small per-type
 * weight to the items at the top. Weights are looked up by exact, case-sensitive key, so every key
 * used here must match a row stored by RelevanceDB.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI.Model;
using Bentley.Connect.Advisor.UI.Model.LearnModel;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// Get the relevance value based on the context of the selected text
    /// </summary>
    static class Relevance
    {
        /// <summary>
        /// dictionary that contain the relevance values from the DataBase.
        /// </summary>
        public static Dictionary<string, double> relevanceDict = new Dictionary<string, double>();

        /// <summary>
        /// Initialize Weighted Score for selected Items.
        /// </summary>
        /// <param name="commonItems">Selected items.</param>
        /// <param name="searchStr">SearchString.</param>
        public static void InitializeRelevance(List<CommonItem> commonItems, string searchStr)
        {
            //read relevance data from the database.
            getData();
            // Scoring has to come after the reload, because both GetRelevance and
            // GetNormalizedValue read relevanceDict and would otherwise use whatever the previous
            // call left there.
            GetRelevance(commonItems, searchStr);
        }

        /// <summary>
        /// Get data from DB
        /// </summary>
        private static void getData()
        {
            try
            {
                // The field is replaced with the dictionary built by RelevanceDB.TryGetValue,
                // which hands back null when its read fails, so after a failed read the field
                // itself can be null.
                RelevanceDB.TryGetValue(out relevanceDict);
            }
            catch (Exception ex)
            {
                Bentley.Connect.Advisor.Logging.CALogger.Instance.Error("Problem while retriving data", ex);
            }
        }

        /// <summary>
        /// Method to count the occurrences of a substring
        /// </summary>
        /// <param name="searchStr">Substring for which occurrences are to be counted</param>
        /// <param name="toSearchstring">Search string in which the search is to be performed</param>
        /// <returns>Count of occurrences</returns>
        private static int countOccurences(string searchStr, string toSearchstring)
        {
            // An empty term scores 0 here, which also keeps the division below from using a zero
            // length.
            if (string.IsNullOrEmpty(searchStr))
                return 0;
            // Counts non-overlapping occurrences by deleting every match and dividing the
            // characters lost by the term length; String.Replace compares ordinally, so the match
            // is case-sensitive. Example: "ab" in "abcab" gives (5 - 1) / 2 = 2.
            return (toSearchstring.Length - toSearchstring.Replace(searchStr, "").Length) / searchStr.Length;
        }

        /// <summary>
        /// Method to count the total occurrences of a search string 
        /// </summary>
        /// <param name="searchStr">Search String</param>
        /// <param name="Title">Title or Description in which the searchString is to be searched</param>
        /// <returns>Total count of searchString occurreneces</returns>
        public static int FindWordCount(string searchStr, string Title)
        {
            int count = 0;
            try
            {
                char[] delimiters = new char[] { ' ' };
                count = 0;
                // Each space-separated part is counted as a substring, so "arc" also counts inside
                // "search". Example: "line arc" against "line and arc arcs" gives 1 + 2 = 3. Runs
                // of spaces yield empty parts, which count 0.
                var parts = searchStr.Split(delimiters);
                foreach (var part in parts)
                {
                    count = count + countOccurences(part, Title);
                }
            }
            catch (Exception ex)
            {
                Bentley.Connect.Advisor.Logging.CALogger.Instance.Error("Problem while calculating word count ", ex);
                // Any failure, such as a null search string or title, scores 0, and callers then
                // skip the matching bonus.
                count = 0;
            }
            return count;
        }

        /// <summary>
        /// Computes a normalized score which is linearly mapped between a min and max value [1...100]
        /// Give a weightage per item type in case the normalized value comes to max.
        /// </summary>
        /// <param name="items">Items</param>
        /// <returns>List of Items with Normalized Relevance value</returns>
        private static List<CommonItem> GetNormalizedValue(List<CommonItem> items)
        {
            try
            {
                double minRelevance = 100d, maxRelevance = 0d, maxScale = 100, minScale = 1;
                // With several items, scores map linearly from [min, max] onto [1, 100]. Example:
                // min 10, max 50, score 30 gives 1 + 20 * 99 / 40 = 50.5. When all scores are
                // equal, every item gets 100. On an empty list, Min throws; the catch below logs
                // it and the list is returned unchanged.
                if (items.Count != 1)
                {
                    minRelevance = items.Min(item => item.Relevance);
                    maxRelevance = items.Max(item => item.Relevance);
                    foreach (var item in items)
                        item.Relevance = (maxRelevance == minRelevance) ? maxScale : minScale + ((item.Relevance - minRelevance) * (maxScale - minScale) / (maxRelevance - minRelevance));
                }
                else
                {
                    // A single item always lands at the top of the scale, whatever its raw score.
                    foreach (var item in items)
                    {
                        item.Relevance = 100;
                    }
                }
                // Items at 100 or more get a per-type weight so that tied top scores differ by
                // source. With the stored rows, Learn adds 0.1, RSS 0.01, CHM 0.001, YouTube
                // 0.0001 and PDF 0.00001, which orders the ties in that sequence. The types are
                // compared exactly, so a subclass gets nothing. A missing key adds 0.
                items.ForEach(delegate (CommonItem item)
                {
                    if (item.Relevance >= 100)
                    {
                        //tackling to keep relevance different
                        if (item.GetType().Equals(typeof(LearnItem)))
                        {
                            double value;
                            relevanceDict.TryGetValue("Learn_Weight", out value);
                            item.Relevance += value;
                        }
                        else if (item.GetType().Equals(typeof(RSSItem)))
                        {
                            double value;
                            relevanceDict.TryGetValue("Comm_Weight", out value);
                            item.Relevance += value;
                        }
                        else if (item.GetType().Equals(typeof(CHMItem)))
                        {
                            double value;
                            relevanceDict.TryGetValue("Chm_Weight", out value);
                            item.Relevance += value;
                        }
                        else if (item.GetType().Equals(typeof(YouTubeItem)))
                        {
                            double value;
                            relevanceDict.TryGetValue("YouTube_weight", out value);
                            item.Relevance += value;
                        }
                        else if (item.GetType().Equals(typeof(PDFItem)))
                        {
                            double value;
                            relevanceDict.TryGetValue("Pdf_weight", out value);
                            item.Relevance += value;

                        }
                    }
                });
            }
            catch (Exception ex)
            {
                Bentley.Connect.Advisor.Logging.CALogger.Instance.Error("Exception while normalizing the relevance", ex);
            }
            // This is the same list instance that was passed in, and its items have already been
            // changed.
            return items;
        }

        /// <summary>
        /// Calculate the total relevance by considering all other contexts along with the dictionary values and get the normalized value.
        /// </summary>
        /// <param name="commonItems"></param>
        /// <param name="searchStr"></param>
        private static void GetRelevance(List<CommonItem> commonItems, string searchStr)
        {
            // Each item is scored on its own. An exception is logged, stops only that item's
            // scoring, and keeps whatever changes were made to it before the failure.
            commonItems.ForEach(delegate (CommonItem item)
            {
                try
                {
                    if (SmartAdvisorInformation.IsDeveloperMode)
                    {
                        CALogger.Instance.Info("Started Calculating Relevance for item type " + item.Type);
                        CALogger.Instance.Info("starting relevance " + item.Relevance);
                    }
                    // Types are matched exactly. An item of any other type keeps its incoming
                    // score, which is still rescaled at the end.
                    if (item.GetType().Equals(typeof(LearnItem)))
                    {
                        LearnItem rInfo = (item as LearnItem);
                        // rInfo is the same object as item, so the incoming score stays as the
                        // base for the multipliers below.
                        item.Relevance = rInfo.Relevance;
                        if (SmartAdvisorInformation.IsDeveloperMode)
                        {
                            CALogger.Instance.Info("Calculating Relevance for LearnItem with course ID :" + rInfo.CourseID);
                        }
                        //give boost to matching productname fromm Learn channel
                        if (int.Parse(rInfo.ProductID) == SmartAdvisorInformation.ProductId)
                        {
                            // A missing key yields 0 here, which would zero the score. int.Parse
                            // throws on a null or non-numeric ProductID, and the catch then skips
                            // the remaining Learn factors and the final scaling.
                            double Value;
                            relevanceDict.TryGetValue("Learn_ProductId", out Value);
                            item.Relevance = item.Relevance * Value;
                            if (SmartAdvisorInformation.IsDeveloperMode)
                            {
                                CALogger.Instance.Info("ProductID match. New relevance : " + item.Relevance);
                            }
                        }

                        // Language, generation and release label are each compared
                        // case-insensitively, and each match multiplies the score by its weight.
                        // With the stored 1.1 values, all four matches multiply the score by about
                        // 1.4641.
                        if ((rInfo.Language != null) && (SmartAdvisorInformation.CurrentCultureInfo != null))
                        {
                            if (rInfo.Language.ToLower() == SmartAdvisorInformation.CurrentCultureInfo.ToLower())
                            {
                                double Value;
                                relevanceDict.TryGetValue("Learn_Language", out Value);
                                item.Relevance *= Value;
                                if (SmartAdvisorInformation.IsDeveloperMode)
                                {
                                    CALogger.Instance.Info("Language Match. New relevance : " + item.Relevance);
                                }
                            }
                        }

                        if ((rInfo.Generation != null) && (SmartAdvisorInformation.Generation != null))
                        {
                            if (rInfo.Generation.ToLower() == SmartAdvisorInformation.Generation.ToLower())
                            {
                                double Value;
                                relevanceDict.TryGetValue("Learn_Generation", out Value);
                                item.Relevance *= Value;
                                if (SmartAdvisorInformation.IsDeveloperMode)
                                {
                                    CALogger.Instance.Info("Generation Match. New relevance : " + item.Relevance);
                                }
                            }
                        }

                        if ((rInfo.ReleaseLabel != null) && (SmartAdvisorInformation.ReleaseLabel != null))
                        {
                            if (rInfo.ReleaseLabel.ToLower() == SmartAdvisorInformation.ReleaseLabel.ToLower())
                            {
                                double Value;
                                relevanceDict.TryGetValue("Learn_ReleseLabel", out Value);
                                item.Relevance *= Value;
                                if (SmartAdvisorInformation.IsDeveloperMode)
                                {
                                    CALogger.Instance.Info("ReleaseLabel Match. New relevance : " + item.Relevance);
                                }
                            }
                        }
                        // Applied last, after every match factor. Example: base 5 with a product
                        // and a language match gives 5 * 1.1 * 1.1 * 10 = 60.5.
                        item.Relevance *= 10;
                    }
                    else if (item.GetType().Equals(typeof(YouTubeItem)))
                    {
                        YouTubeItem ytInfo = (item as YouTubeItem);
                        if (SmartAdvisorInformation.IsDeveloperMode)
                            CALogger.Instance.Info("Calculating Relevance for YouTube with Title:" + ytInfo.Title);
                        // Title bonus is the base weight plus the match count times a multiplier.
                        // Example: "bridge deck" against "Bridge Deck design" counts 2, adding 40
                        // + 2 * 1 = 42 with the stored rows. Note that the key is spelled
                        // "Youtube_Title", exactly as it is stored.
                        if (FindWordCount(searchStr.ToLower(), item.Title.ToLower()) > 0)
                        {
                            double Value, multiplierValue;
                            // Both keys must be present, or no title bonus is added at all.
                            if (relevanceDict.TryGetValue("Youtube_Title", out Value) &&
                                            relevanceDict.TryGetValue("YouTube_multi1_Title", out multiplierValue))
                            {
                                relevanceDict.TryGetValue("Youtube_Title", out Value);
                                relevanceDict.TryGetValue("YouTube_multi1_Title", out multiplierValue);
                                item.Relevance += Value + FindWordCount(searchStr.ToLower(), item.Title.ToLower()) * multiplierValue;
                            }
                        }
                        // Unlike the CHM and RSS branches, the YouTube description count has no
                        // cap. With the stored weights it adds 30 + count * 0.5.
                        if (FindWordCount(searchStr.ToLower(), item.Description.ToLower()) > 0)
                        {
                            double Value, multiplierValue;
                            if (relevanceDict.TryGetValue("YouTube_Description", out Value) &&
                                            relevanceDict.TryGetValue("YouTube_multi2_Description", out multiplierValue))
                            {
                                item.Relevance += Value + FindWordCount(searchStr.ToLower(), item.Description.ToLower()) * multiplierValue;
                            }
                        }
                    }
                    else if (item.GetType().Equals(typeof(PDFItem)))
                    {
                        PDFItem pdfitem = (item as PDFItem);
                        if (SmartAdvisorInformation.IsDeveloperMode)
                            CALogger.Instance.Info("Calculating Relevance for PDF with Title:" + pdfitem.Title);
                        // PDF items use counts already held on the item instead of searching text
                        // here. The title bonus reuses the Chm_Title and Chm_mutli1_Title weights.
                        if (pdfitem.TitleOccurrenceCount > 0)
                        {
                            double Value, multiplierValue;
                            if (relevanceDict.TryGetValue("Chm_Title", out Value) &&
                                            relevanceDict.TryGetValue("Chm_mutli1_Title", out multiplierValue))
                            {
                                item.Relevance += Value + pdfitem.TitleOccurrenceCount * multiplierValue;
                            }
                        }
                        if (pdfitem.PageOccurrenceCount > 0)
                        {
                            double Value, multiplierValue;
                            if (relevanceDict.TryGetValue("Pdf_Description", out Value) &&
                                relevanceDict.TryGetValue("Pdf_muti2_Description", out multiplierValue))
                            {
                                // Example: 3 page occurrences add 50 + 3 * 0.9 = 52.7 with the
                                // stored rows.
                                item.Relevance += Value + pdfitem.PageOccurrenceCount * multiplierValue;
                            }
                        }
                    }
                    else if (item.GetType().Equals(typeof(CHMItem)))
                    {
                        CHMItem chmInfo = (item as CHMItem);
                        if (SmartAdvisorInformation.IsDeveloperMode)
                        {
                            CALogger.Instance.Info("Calculating Relevance for chm with Title:" + chmInfo.Title);
                        }
                        // CHM scoring starts from zero and discards any incoming score, so only
                        // title and description matches count.
                        item.Relevance = 0;
                        if (FindWordCount(searchStr.ToLower(), item.Title.ToLower()) > 0)
                        {
                            double Value, multiplierValue;
                            if (relevanceDict.TryGetValue("Chm_Title", out Value) &&
                                            relevanceDict.TryGetValue("Chm_mutli1_Title", out multiplierValue))
                            {
                                item.Relevance += Value + FindWordCount(searchStr.ToLower(), item.Title.ToLower()) * multiplierValue;
                            }
                        }
                        if (FindWordCount(searchStr.ToLower(), item.Description.ToLower()) > 0)
                        {
                            double Value, multiplierValue;
                            if (relevanceDict.TryGetValue("Chm_Description", out Value) &&
                                            relevanceDict.TryGetValue("Chm_muti2_Description", out multiplierValue))
                            {
                                // The description count is capped at 10. Example: 14 matches add
                                // 20 + 10 * 0.5 = 25, the same as exactly 10 matches.
                                if (FindWordCount(searchStr.ToLower(), item.Description.ToLower()) > 10)
                                {
                                    item.Relevance += Value + 10 * multiplierValue;
                                }
                                else
                                {
                                    item.Relevance += Value + FindWordCount(searchStr.ToLower(), item.Description.ToLower()) * multiplierValue;
                                }
                            }
                        }

                    }
                    else if (item.GetType().Equals(typeof(RSSItem)))
                    {
                        RSSItem rssInfo = (item as RSSItem);
                        if (SmartAdvisorInformation.IsDeveloperMode)
                        {
                            CALogger.Instance.Info("Calculating Relevace for RSSItem with Link:" + rssInfo.Link);
                        }
                        // RSS adds to the incoming score. Both the title and the description bonus
                        // scale by the same Comm_Multiplier weight.
                        if (FindWordCount(searchStr.ToLower(), item.Title.ToLower()) > 0)
                        {
                            double Value, multiplierValue;
                            if (relevanceDict.TryGetValue("Comm_Title", out Value) &&
                                            relevanceDict.TryGetValue("Comm_Multiplier", out multiplierValue))
                            {
                                item.Relevance += Value + FindWordCount(searchStr.ToLower(), item.Title.ToLower()) * multiplierValue;
                            }
                        }
                        if (FindWordCount(searchStr.ToLower(), item.Description.ToLower()) > 0)
                        {
                            double Value, multiplierValue;
                            if (relevanceDict.TryGetValue("Comm_Description", out Value) &&
                                relevanceDict.TryGetValue("Comm_Multiplier", out multiplierValue))
                            {
                                // Same cap of 10 as for CHM. Example: 12 matches add 10 + 10 * 0.5
                                // = 15 with the stored rows.
                                if (FindWordCount(searchStr.ToLower(), item.Description.ToLower()) > 10)
                                {
                                    item.Relevance += Value + 10 * multiplierValue;
                                }
                                else
                                {
                                    item.Relevance += Value + FindWordCount(searchStr.ToLower(), item.Description.ToLower()) * multiplierValue;
                                }
                            }
                        }
                        double link_Value;
                        // The link bonus applies when any space-separated part of BuddiName occurs
                        // in the link. No lowercasing is done here, so this match is
                        // case-sensitive.
                        if (FindWordCount(SmartAdvisorInformation.BuddiName, rssInfo.Link) > 0 && (relevanceDict.TryGetValue(Relevance_Constants.COMM_LINK, out link_Value)))
                        {
                            item.Relevance += link_Value;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Bentley.Connect.Advisor.Logging.CALogger.Instance.Error("Error during relevance calculation. ", ex);
                }

            });
            // Normalization must run once, after every item is scored, because the minimum and
            // maximum are taken over the whole list.
            GetNormalizedValue(commonItems);

        }
    }
}
