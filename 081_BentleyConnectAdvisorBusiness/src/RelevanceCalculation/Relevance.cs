/*
 * Scores a mixed list of search results with named numeric weights held in a static dictionary,
 * then rescales the scores and adds a per-type title bonus. InitializeRelevance must run first: it
 * fills relevanceDict from SELRABEXImplementation or, failing that, from RelevanceDB, and copies
 * the first non-empty load into relevanceDefaultDict. GetRelevance changes each item's Relevance
 * by its exact runtime type and then hands the whole list to GetNormalizedValue. Every weight is
 * read with TryGetValue, so an absent key reads as 0. UpdateRelevanceinLocalDB turns the
 * dictionary into a multi-row VALUES clause and passes it to RelevanceDB with the "Version_no"
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Common.Logging;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.Advisor.Entity.YouTubeModel;
using Bentley.Connect.Advisor.Business.Services;

namespace Bentley.Connect.Advisor.Business.RelevanceCalculation
{
    public static class Relevance
    {
        /// <summary>
        /// Shared by every method here; each catch block logs through it and carries on, so the
        /// failures it catches are not passed to callers.
        /// </summary>
        private static ILog Logger = LogManager.GetLogger(typeof(Relevance));

        /// <summary>
        /// Weight table keyed by names such as "Learn_ProductId" or "Chm_Title". It is static, so
        /// one table serves all calls. Every read uses TryGetValue, so an absent key yields 0 and
        /// no exception.
        /// </summary>
        public static Dictionary<string, double> relevanceDict = new Dictionary<string, double>();
        /// <summary>
        /// Copy of the first non-empty weight table. It is filled only while empty, so later
        /// changes to relevanceDict never reach it.
        /// </summary>
        public static Dictionary<string, double> relevanceDefaultDict = new Dictionary<string, double>();

        /// <summary>
        /// This function is used to getdata from golbal class and stored it into dictionary.
        /// </summary>
        public static void InitializeRelevance()
        {
            // Calling this again does not reload anything, because getData reads a source only
            // while relevanceDict is empty.
            getData();
        }

        /// <summary>
        /// This function is used to getdata from golbal class and stored it into dictionary.
        /// </summary>
        private static void getData()
        {
            try
            {
                // Keeps an already loaded table, so the first source is read only when nothing has
                // been loaded yet.
                if (relevanceDict.Count <= 0)
                {

                    // The out argument replaces the field with the dictionary the call produces,
                    // rather than adding entries to the existing one.
                    SELRABEXImplementation.GetRelevanceList(out relevanceDict);

                }
                // Second source, used only when the first one produced no entries. The local store
                // is initialised before it is read.
                if (relevanceDict.Count <= 0)
                {
                    RelevanceDB.Initialize();
                    RelevanceDB.TryGetValue(out relevanceDict);
                }
                // The copy is made once. Keys come from a dictionary, so Add cannot meet a
                // duplicate here.
                if (relevanceDefaultDict.Count == 0)
                {
                    foreach (KeyValuePair<string, double> entry in relevanceDict)
                    {
                        relevanceDefaultDict.Add(entry.Key, entry.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                // Load failures are only logged, so the tables can stay empty. Scoring then sees
                // every weight as 0.
                Logger.Error("Problem while retriving data", ex);
            }

        }

        /// <summary>
        /// Removes search operators and quotes from the given query
        /// </summary>
        /// <param name="searchstring">Search string</param>
        /// <returns></returns>
        public static string GetChmMappedCriteria(string searchstring)
        {
            // Upper-casing first lets the " AND ", " OR " and " NOT " replacements catch any
            // casing. Example: 'Beam AND "steel" +column' becomes 'BEAM "STEEL" +COLUMN'. " +" and
            // the quotes are then dropped, giving 'BEAM STEELCOLUMN', and finally 'beam
            // steelcolumn'. A null argument throws here.
            searchstring = searchstring.ToUpper().Replace(" &", "");
            searchstring = searchstring.Replace("&", "");
            // Word operators are replaced by one space, so the neighbouring words stay apart. The
            // symbol removals drop the space in front too. An operator at the very start or end
            // has no surrounding spaces and is kept.
            searchstring = searchstring.Replace(" AND ", " ");
            searchstring = searchstring.Replace(" OR ", " ");
            searchstring = searchstring.Replace(" +", "");
            searchstring = searchstring.Replace("+", "");
            searchstring = searchstring.Replace(" |", "");
            searchstring = searchstring.Replace("|", "");
            searchstring = searchstring.Replace(" NOT ", " ");
            searchstring = searchstring.Replace(" and ", " ");
            searchstring = searchstring.Replace(" or ", " ");
            searchstring = searchstring.Replace(" not ", " ");
            searchstring = searchstring.Replace("\"", "");
           
            // The caller always gets the cleaned query in lower case.
            return searchstring.ToLower();
        }

        /// <summary>
        /// To Count Occrrences of searchtring in Attribute String. 
        /// </summary>
        /// <param name="searchStr"></param>
        /// <param name="toSearchstring"></param>
        /// <returns>No. of occurrences in string.</returns>
        private static int countOccurences(string searchStr, string toSearchstring)
        {
            // Each removed match shortens the string by searchStr.Length, so the length difference
            // divided by that length is the number of non-overlapping matches. Example: "ab" in
            // "abxab" gives (5 - 1) / 2 = 2. Matching is on substrings, so "beam" also counts
            // inside "beams". An empty searchStr makes Replace throw.
            int howmany = (toSearchstring.Length - toSearchstring.Replace(searchStr, "").Length) / searchStr.Length;
            return howmany;
        }

        /// <summary>
        /// This function is used to calculate the wordcount for the AttributeString
        /// </summary>
        /// <param name="searchStr"></param>
        /// <param name="Title"></param>
        /// <returns>No. of occurrences of a particular word</returns>
        public static int FindWordCount(string searchStr, string Title)
        {
            try
            {
                // Only the space character separates words, so tabs or punctuation stay inside a
                // word.
                char[] delimiterChars = { ' ' };
                int count = 0;
                // RemoveEmptyEntries drops the empty words that double spaces would produce; an
                // empty word would make countOccurences throw.
                string[] wordarray = searchStr.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
                // The counts of all words are added up. A word repeated in the query counts again.
                // Example: query "steel beam" against title "steel beam beams" gives 1 + 2 = 3.
                foreach (string word in wordarray)
                    count += countOccurences(word, Title);
                return count;
            }
            catch (Exception ex)
            {
                // A null query or Title ends up here, so a missing text counts as no match (0).
                Logger.Error("Problem while calculating word count ", ex);
                return 0;
            }
        }

        /// <summary>
        /// This function will perform the Normalisation on the result of relevance calculation of each result 
        /// </summary>
        /// <param name="items"></param>
        /// <param name="word"></param>
        /// <returns></returns>
        private static List<CommonItem> GetNormalizedValue(List<CommonItem> items, string word)
        {
            
            
                // x0 and x1 receive the lowest and highest incoming scores, and y1..y2 is the
                // target range 1..100.
                double x0 = 100, x1 = 0;
                int y1 = 1; int y2 = 100;
                try
                {
                    // A single result is set to 100. An empty list goes to the else branch, where
                    // Min throws; the catch logs it and the list comes back unchanged.
                    if (items.Count == 1)
                    {
                        foreach (var item in items)
                            item.Relevance = 100;
                    }
                    else
                    {
                        x0 = items.Min(item => item.Relevance);
                        x1 = items.Max(item => item.Relevance);
                        foreach (var item in items)
                        {
                            // Zero scores stay 0, yet a zero still sets x0, so the others are
                            // measured from it. Example: scores 0, 20 and 60 give x0 = 0 and x1 =
                            // 60. 20 becomes 1 + 20·99/60 = 34, 60 becomes 100, and 0 stays 0.
                            if (item.Relevance == 0)
                                continue;
                            // When all scores are equal, x1 - x0 is zero. The ternary avoids that
                            // division and gives every non-zero item 100.
                            item.Relevance = (x1 == x0) ? y2 : y1 + (item.Relevance - x0) * (y2 - y1) / (x1 - x0);
                        }

                    }
                    // The bonus is added after rescaling, so final scores can go above 100. It
                    // applies only when the lower-cased title contains the whole query as one
                    // phrase. An absent weight key adds 0. Type tests use the exact runtime type,
                    // so a subclass gets no bonus. A null Title throws; the catch below then ends
                    // the pass, and the items after it get no bonus.
                    items.ForEach(delegate (CommonItem item)
                    {
                        if (item.GetType().Equals(typeof(LearnItem)))
                        {
                            double learnItemWeight;
                            relevanceDict.TryGetValue("Learn_Weight", out learnItemWeight);
                            item.Relevance += item.Title.ToLower().Contains(word.ToLower()) ? learnItemWeight : 0;
                        }
                        else if (item.GetType().Equals(typeof(RSSItem)))
                        {
                            double communityItemWeight;
                            relevanceDict.TryGetValue("Comm_Weight", out communityItemWeight);
                            item.Relevance += item.Title.ToLower().Contains(word.ToLower()) ? communityItemWeight : 0;
                        }
                        else if (item.GetType().Equals(typeof(CHMItem)))
                        {
                            double cHMItemWeight;
                            relevanceDict.TryGetValue("Chm_Weight", out cHMItemWeight);
                            item.Relevance += item.Title.ToLower().Contains(word.ToLower()) ? cHMItemWeight : 0;
                        }
                        else if (item.GetType().Equals(typeof(SDLItem)))
                        {
                            // SDL items read the "Chm_Weight" key, so they get the same title
                            // bonus as CHM items.
                            double sDLItemWeight;
                            relevanceDict.TryGetValue("Chm_Weight", out sDLItemWeight);
                            item.Relevance += item.Title.ToLower().Contains(word.ToLower()) ? sDLItemWeight : 0;
                        }
                        else if (item.GetType().Equals(typeof(YouTubeItem)))
                        {
                            double youTubeItemWeight;
                            relevanceDict.TryGetValue("YouTube_weight", out youTubeItemWeight);
                            item.Relevance += item.Title.ToLower().Contains(word.ToLower()) ? youTubeItemWeight : 0;
                        }
                        else if (item.GetType().Equals(typeof(PDFItem)))
                        {
                            double pdfItemWeight;
                            relevanceDict.TryGetValue("Pdf_weight", out pdfItemWeight);
                            item.Relevance += item.Title.ToLower().Contains(word.ToLower()) ? pdfItemWeight : 0;
                        }
                    });
                }
                catch (Exception ex)
                {
                    Logger.Error("Exception while normalizing the relevance", ex);
                }
            // Returns the same list instance, changed in place; GetRelevance does not use the
            // return value.
            return items;
        }

        /// <summary>
        /// This function will calculate the Relevance of each reault fetched from database and webservice against, document type, career, Psp,geneartion,language.
        /// </summary>
        /// <param name="commonItems">List of all results fetch from various sources</param>
        /// <param name="searchStr">The given search query</param>
        public static void GetRelevance(List<CommonItem> commonItems, string searchStr)
        {
            // Each item is scored inside its own try, so one failing item keeps the score it had
            // reached and the others still get scored.
            commonItems.ForEach(delegate (CommonItem item)
           {
               try
               {
                   // The trace logging in this method runs only in developer mode and does not
                   // change any score.
                   if(CASessionInformation.IsDeveloperMode)
                   {
                       Logger.Info("Started Calculating Relevance for item type "+item.Type.ToString());
                       Logger.Info("starting relevance "+item.Relevance.ToString());
                   }                   
                   // The branches compare exact runtime types, so an item of any other type,
                   // subclasses included, keeps its incoming Relevance.
                   if (item.GetType().Equals(typeof(LearnItem)))   // calculate the relevance for ConnectedLearning Item
                   {
                       LearnItem conlearning = item as LearnItem;
                       item.Relevance=conlearning.Relevance;
                       if(CASessionInformation.IsDeveloperMode)        
                            Logger.Info("Calculating Relevance for LearnItem with course ID :"+conlearning.CourseID);
                       // Int32.Parse throws on a null or non-numeric ProductID. The per-item catch
                       // then skips all the Learn factors for that item.
                       if (Int32.Parse(conlearning.ProductID) == CASessionInformation.ProductId)
                       {
                           double Learn_ProductId;
                           relevanceDict.TryGetValue("Learn_ProductId", out Learn_ProductId);
                           // Learn factors multiply. If the key is absent, the factor is 0, the
                           // score becomes 0, and GetNormalizedValue then leaves it at 0.
                           item.Relevance = item.Relevance * Learn_ProductId;
                           if(CASessionInformation.IsDeveloperMode)
                                Logger.Info("ProductID match. New relevance : "+item.Relevance.ToString());
                       }

                        // Both values must be non-null, and they are compared without regard to
                        // case.
                        if ((conlearning.Language != null) && (CASessionInformation.CurrentCultureInfo != null) && (conlearning.Language.ToLower() == CASessionInformation.CurrentCultureInfo.ToLower()))
                        {
                            double Learn_Language;
                            relevanceDict.TryGetValue("Learn_Language", out Learn_Language);
                            item.Relevance *= Learn_Language;
                            if(CASessionInformation.IsDeveloperMode)
                                Logger.Info("Language Match. New relevance : " + item.Relevance.ToString());
                        }

                                               
                       if ((conlearning.Generation != null) && (CASessionInformation.Generation != null) && (conlearning.Generation.ToLower() == CASessionInformation.Generation.ToLower()))
                       {
                           double Learn_Generation;
                           relevanceDict.TryGetValue("Learn_Generation", out Learn_Generation);
                           item.Relevance *= Learn_Generation;
                           if(CASessionInformation.IsDeveloperMode)   
                                Logger.Info("Generation Match. New relevance : "+item.Relevance.ToString());
                       }

                       // The item's label only needs to contain the session label. Example:
                       // "Release 4.1" matches session label "release 4".
                       if ((conlearning.ReleaseLabel != null) && (CASessionInformation.ReleaseLabel != null) && (conlearning.ReleaseLabel.ToLower().Contains(CASessionInformation.ReleaseLabel.ToLower())))
                       {
                           double Learn_ReleseLabel;
                           relevanceDict.TryGetValue("Learn_ReleseLabel", out Learn_ReleseLabel);
                           item.Relevance *= Learn_ReleseLabel;
                           if(CASessionInformation.IsDeveloperMode)  
                                Logger.Info("ReleaseLabel Match. New relevance : "+item.Relevance.ToString());
                       }

                       // Learn scores end with a fixed factor of 10. Example: base 2, product
                       // factor 1.5, language factor 1.2 and no other match give 2 × 1.5 × 1.2 ×
                       // 10 = 36.
                       item.Relevance *= 10;
                   }

                   else if (item.GetType().Equals(typeof(YouTubeItem)))
                   {
                       YouTubeItem youTubeResult = item as YouTubeItem;
                       if(CASessionInformation.IsDeveloperMode)
                        Logger.Info("Calculating Relevance for YouTube with Title:" + youTubeResult.Title);
                       //This Condition for check wtherther searchStr has occurrence with Title 
                       if (FindWordCount(searchStr.ToLower(), item.Title.ToLower()) > 0)
                       {
                           double value1, value2;
                           if (relevanceDict.TryGetValue("Youtube_Title", out value1) && relevanceDict.TryGetValue("YouTube_multi1_Title", out value2))
                           {
                               relevanceDict.TryGetValue("Youtube_Title", out value1);
                               relevanceDict.TryGetValue("YouTube_multi1_Title", out value2);
                               item.Relevance = item.Relevance + value1 + (FindWordCount(searchStr.ToLower(), item.Title.ToLower()) * value2);
                           }
                       }

                       //This Condition for check wtherther serachStr has Occurrence with Description
                       if (FindWordCount(searchStr.ToLower(), item.Description.ToLower()) > 0)
                       {
                           double value1, value2;
                           if (relevanceDict.TryGetValue("YouTube_Description", out value1) && relevanceDict.TryGetValue("YouTube_multi2_Description", out value2))
                           {
                               item.Relevance = item.Relevance + value1 + (FindWordCount(searchStr.ToLower(), item.Description.ToLower()) * value2);
                           }
                       }
                   }

                   else if (item.GetType().Equals(typeof(PDFItem)))
                   {
                       try
                       {
                           PDFItem pdfResult = item as PDFItem;
                           if(CASessionInformation.IsDeveloperMode)
                                Logger.Info("Calculating Relevance for PDF with Title:" + pdfResult.Title);
                           // PDF items use their own TitleOccurrenceCount and PageOccurrenceCount
                           // rather than FindWordCount. Their title weights are read from the
                           // "Chm_Title" and "Chm_mutli1_Title" keys.
                           if (pdfResult.TitleOccurrenceCount > 0)
                           {
                               double value1, value2;
                               if (relevanceDict.TryGetValue("Chm_Title", out value1) && relevanceDict.TryGetValue("Chm_mutli1_Title", out value2))
                               {
                                   item.Relevance = item.Relevance + value1 + (pdfResult.TitleOccurrenceCount * value2);
                               }
                           }

                           //This Condition for check whether searchStr has Occurrence with Description
                           if (pdfResult.PageOccurrenceCount > 0)
                           {
                               double value1, value2;
                               if (relevanceDict.TryGetValue("Pdf_Description", out value1) && relevanceDict.TryGetValue("Pdf_muti2_Description", out value2))
                               {
                                   item.Relevance = item.Relevance + value1 + (pdfResult.PageOccurrenceCount * value2);
                               }
                           }
                       }
                       catch (Exception pdfEx)
                       {
                           // A PDF failure is logged only at Debug level, and the item keeps
                           // whatever score it had reached.
                           Logger.Debug("PDF Exception:" + pdfEx.Message);
                       }
                   }

                   else if (item.GetType().Equals(typeof(CHMItem)))
                   {
                       try
                       {
                           CHMItem chmResult = item as CHMItem;
                           if(CASessionInformation.IsDeveloperMode)
                            Logger.Info("Calculating Relevance for chm with Title:" + chmResult.Title);
                           // CHM scoring starts again from 0 and drops the incoming score. A CHM
                           // item with no match therefore stays 0 through normalisation.
                           item.Relevance = 0;
                           //This Condition for check whether searchStr has Occurrence with Title
                           if (FindWordCount(searchStr.ToLower(), item.Title.ToLower()) > 0)
                           {
                               double value1, value2;
                               if (relevanceDict.TryGetValue("Chm_Title", out value1) && relevanceDict.TryGetValue("Chm_mutli1_Title", out value2))
                               {
                                   item.Relevance = item.Relevance + value1 + (FindWordCount(searchStr.ToLower(), item.Title.ToLower()) * value2);
                               }
                               // The phrase multiplier applies only when the title contains the
                               // whole query. When the key is absent, TryGetValue overwrites the
                               // 1.0 default with 0, and the score becomes 0.
                               if (item.Title.ToLower().Contains(searchStr.ToLower()))
                               {
                                   Double ChmMatch = 1.0;
                                   relevanceDict.TryGetValue("Chm_title_exact_match_multiply_factor", out ChmMatch);
                                   item.Relevance *= ChmMatch;
                                   // An exact title match also adds an increment. Example: query
                                   // "beam" with title "Beam" counts 1. With Chm_Title 10 and
                                   // multiplier 5 that gives 15, a factor of 2 makes 30, and an
                                   // increment of 20 makes 50.
                                   if (item.Title.ToLower().Equals(searchStr.ToLower()))
                                   {
                                       Double ChmMatchIncrement = 0;
                                       relevanceDict.TryGetValue("Chm_title_exact_match_increment_factor", out ChmMatchIncrement);
                                       item.Relevance += ChmMatchIncrement;
                                   }
                               }
                           }

                           //This Condition for check whether searchStr has Occurrence with Description
                           if (item.Description != null)
                           {
                               if (FindWordCount(searchStr.ToLower(), item.Description.ToLower()) > 0)
                               {
                                   double value1, value2;

                                   if (relevanceDict.TryGetValue("Chm_Description", out value1) && relevanceDict.TryGetValue("Chm_muti2_Description", out value2))
                                   {
                                       // Description matches count at most 10 times. Example: 14
                                       // matches with multiplier 0.5 add value1 + 5.
                                       if (FindWordCount(searchStr.ToLower(), item.Description.ToLower()) > 10)
                                           item.Relevance = item.Relevance + value1 + (10 * value2);
                                       else
                                           item.Relevance = item.Relevance + value1 + (FindWordCount(searchStr.ToLower(), item.Description.ToLower()) * value2);
                                   }
                               }
                           }
                       }
                       catch (Exception chmEx)
                       {
                           Logger.Debug("CHM Exception:" + chmEx.Message);
                       }
                   }

                   else if (item.GetType().Equals(typeof(SDLItem)))
                   {
                       // SDL items are not matched against the query; their incoming score is only
                       // multiplied by 10.
                       SDLItem sdlResult = item as SDLItem;
                       if(CASessionInformation.IsDeveloperMode)
                            Logger.Info("Calculating Relevance for chm with Title:" + sdlResult.Title);
                       item.Relevance *= 10;
                   }

                   else if (item.GetType().Equals(typeof(RSSItem)))
                   {
                       RSSItem rssResult = item as RSSItem;
                       if(CASessionInformation.IsDeveloperMode)
                        Logger.Info("Calculating Relevance for RSSItem with Link:" + rssResult.Link);
                       //This Condition for check whether searchStr has Occurrence with Title
                       if (FindWordCount(searchStr.ToLower(), item.Title.ToLower()) > 0)
                       {
                           double value1, value2;
                           if (relevanceDict.TryGetValue("Comm_Title", out value1) && relevanceDict.TryGetValue("Comm_Multiplier", out value2))
                           {
                               item.Relevance = item.Relevance + value1 + (FindWordCount(searchStr.ToLower(), item.Title.ToLower()) * value2);
                           }

                       }

                       //This Condition for check whether searchStr has Occurrence with Description
                       if (FindWordCount(searchStr.ToLower(), item.Description.ToLower()) > 0)
                       {
                           double value1, value2;
                           if (relevanceDict.TryGetValue("Comm_Description", out value1) && relevanceDict.TryGetValue("Comm_Multiplier", out value2))
                           {
                               if (FindWordCount(searchStr.ToLower(), item.Description.ToLower()) > 10)
                                   item.Relevance = item.Relevance + value1 + (10 * value2);
                               else
                                   item.Relevance = item.Relevance + value1 + (FindWordCount(searchStr.ToLower(), item.Description.ToLower()) * value2);
                           }
                       }

                       //If Buddi name matches 
                       if (FindWordCount(CASessionInformation.BuddiName, rssResult.Link) > 0)
                       {
                           double value1;
                           if (relevanceDict.TryGetValue("", out value1))
                               item.Relevance += value1;
                       }
                   }
                   else if (item.GetType().Equals(typeof(YammerItem)))
                   {
                       // Only the description of a Yammer item is scored; its title adds nothing.
                       YammerItem yammerResult = item as YammerItem;
                       if(CASessionInformation.IsDeveloperMode)
                            Logger.Info("Calculating Relevance for Yammer with Title:" + yammerResult.Title); ;

                       //This Condition for check whether searchStr has Occurrence with Description
                       if (FindWordCount(searchStr.ToLower(), item.Description.ToLower()) > 0)
                       {
                           double value1, value2;
                           if (relevanceDict.TryGetValue("Yammer_Description", out value1) && relevanceDict.TryGetValue("Yammer_multi2_Description", out value2))
                           {
                               item.Relevance = item.Relevance + value1 + (FindWordCount(searchStr.ToLower(), item.Description.ToLower()) * value2);
                           }
                       }
                   }
                   else if (item.GetType().Equals(typeof(ProjectItem)))
                   {
                       // Project items are scored with the YouTube weight keys, the same as
                       // YouTube results.
                       ProjectItem projectResult = item as ProjectItem;
                       if(CASessionInformation.IsDeveloperMode)
                            Logger.Info("Calculating Relevance for Projects with Title:" + projectResult.Title);
                       //This Condition for check wtherther searchStr has occurrence with Title 
                       if (FindWordCount(searchStr.ToLower(), item.Title.ToLower()) > 0)
                       {
                           double value1, value2;
                           if (relevanceDict.TryGetValue("Youtube_Title", out value1) && relevanceDict.TryGetValue("YouTube_multi1_Title", out value2))
                           {
                               relevanceDict.TryGetValue("Youtube_Title", out value1);
                               relevanceDict.TryGetValue("YouTube_multi1_Title", out value2);
                               item.Relevance = item.Relevance + value1 + (FindWordCount(searchStr.ToLower(), item.Title.ToLower()) * value2);
                           }
                       }

                       //This Condition for check wtherther serachStr has Occurrence with Description
                       if (FindWordCount(searchStr.ToLower(), item.Description.ToLower()) > 0)
                       {
                           double value1, value2;
                           if (relevanceDict.TryGetValue("YouTube_Description", out value1) && relevanceDict.TryGetValue("YouTube_multi2_Description", out value2))
                           {
                               item.Relevance = item.Relevance + value1 + (FindWordCount(searchStr.ToLower(), item.Description.ToLower()) * value2);
                           }
                       }
                   }
                   else if (item.GetType().Equals(typeof(AssetItem)))
                   {
                       // Asset items also use the YouTube weight keys and the same title and
                       // description formula.
                       AssetItem assetResult = item as AssetItem;
                       if(CASessionInformation.IsDeveloperMode)
                            Logger.Info("Calculating Relevance for Assets with Title:" + assetResult.Title);
                       //This Condition for check wtherther searchStr has occurrence with Title 
                       if (FindWordCount(searchStr.ToLower(), item.Title.ToLower()) > 0)
                       {
                           double value1, value2;
                           if (relevanceDict.TryGetValue("Youtube_Title", out value1) && relevanceDict.TryGetValue("YouTube_multi1_Title", out value2))
                           {
                               relevanceDict.TryGetValue("Youtube_Title", out value1);
                               relevanceDict.TryGetValue("YouTube_multi1_Title", out value2);
                               item.Relevance = item.Relevance + value1 + (FindWordCount(searchStr.ToLower(), item.Title.ToLower()) * value2);
                           }
                       }

                       //This Condition for check wtherther serachStr has Occurrence with Description
                       if (FindWordCount(searchStr.ToLower(), item.Description.ToLower()) > 0)
                       {
                           double value1, value2;
                           if (relevanceDict.TryGetValue("YouTube_Description", out value1) && relevanceDict.TryGetValue("YouTube_multi2_Description", out value2))
                           {
                               item.Relevance = item.Relevance + value1 + (FindWordCount(searchStr.ToLower(), item.Description.ToLower()) * value2);
                           }
                       }
                   }

               }

               catch (Exception ex)
               {
                   Logger.Error("Error during relevance calculation. ", ex);
               }
           });
            // Normalisation runs once, after every item is scored. It gets the raw search string,
            // whose whole phrase decides the title bonus.
            GetNormalizedValue(commonItems, searchStr);

        }

        /// <summary>
        /// Builds one INSERT statement from every weight and runs only when a "Version_no" entry
        /// exists; that entry is itself written as a row. The {0}, {1} and {2} placeholders stay
        /// unfilled here and go as text to RelevanceDB.UpdateRelevanceDb.
        /// </summary>
        public static void UpdateRelevanceinLocalDB()
        {
            try {
                if (relevanceDict.Count >= 0)
                {
                    double version;
                    string Query = string.Empty;
                    // This counter counts down over the entries so that only the last row goes
                    // without a trailing comma. Example: two entries give "INSERT INTO {0} ({1},
                    // {2}) VALUES('a',1.5),('b',2)".
                    int remainingrecord = relevanceDict.Count;
                    if (relevanceDict.TryGetValue("Version_no", out version))
                    {
                        Query = "INSERT INTO {0} ({1}, {2}) VALUES";

                        foreach (KeyValuePair<string, double> entry in relevanceDict)
                        {
                            remainingrecord--;
                            // Single quotes in a key are doubled, so the key stays one quoted SQL
                            // string literal.
                            string key = entry.Key.Replace("'", "''");
                            if (remainingrecord > 0)
                            {
                                // InvariantCulture always writes '.' as the decimal separator, so
                                // 1.5 never becomes "1,5", which would add a value to the row.
                                Query += "(\'" + key + "\'," + entry.Value.ToString(CultureInfo.InvariantCulture) + "),";
                            }
                            else
                            {
                                Query += "(\'" + key + "\'," + entry.Value.ToString(CultureInfo.InvariantCulture) + ")";
                            }
                        }
                        // The version goes as its own argument, next to the statement that also
                        // holds it as a row.
                        RelevanceDB.UpdateRelevanceDb(version, Query);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed update is only logged, and the weights in memory stay as they were.
                Logger.Error("Error to Update Relevance in LocalDB from Product setting Service", ex);
            }
        }
    }
}
