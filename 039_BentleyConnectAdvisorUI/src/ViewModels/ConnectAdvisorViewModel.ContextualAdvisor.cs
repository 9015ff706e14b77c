/*
 * Turns a search query into highlighted HTML and feeds contextual recommendations into the
 * advisor's contextual tab. SetHighlightFoundText splits a query into quoted phrases and plain
 * terms, then wraps each match in the target text in a highlight span. One
 * DisplayLiveRecommendations overload rebuilds the shared feed reader for the contextual feature
 * from the given items, then refreshes the UI. The other passes comma-separated GUIDs and help
 * topics to the ContextualRecommender singleton and shows a spinner or a no-network page. Work
 * runs on thread-pool tasks, and each UI read or update goes through
 * Application.Current.Dispatcher.
 */
using Bentley.Connect.Advisor.UI.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Windows.Threading;
using System.Text.RegularExpressions;
using System.Resources;
using Bentley.Connect.Advisor.Business.Common;
using Utilities = Bentley.Connect.Advisor.Business.Common.Utilities;
using Bentley.Connect.Advisor.Entity;
using System.Windows.Media.Animation;
using Bentley.Connect.Advisor.Business.ContextualAdvisor;
using System.Diagnostics;
using CommonLoggingInterface = Common.Logging;
using PluginContract;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Bentley.Connect.Advisor.UI.Spinner;
using System.Windows.Forms.Integration;
using Telerik.Windows.Controls;
using Bentley.Connect.Advisor.UI.ConnectAdvisorReader;
using Telerik.Windows.Controls.GridView;
using Newtonsoft.Json;
using System.IO.Compression;
using System.Net.Http;
using Bentley.Connect.Advisor.UI.HtmlProviders;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    public partial class ConnectAdvisorViewModel : ViewModelBase
    {
        #region "Contextual Advisor"

        /// <summary>
        /// Returns the original text with &lt; and &gt; escaped and each search term wrapped in a
        /// highlight span; if no term occurs in it, the text comes back unchanged and unescaped.
        /// </summary>
        private string SetHighlightFoundText(string foundText, string original)
        {
            // Uppercasing lets the quote and separator matching below work whatever case the user
            // typed; the terms stay uppercase until the casing is restored when each match is
            // wrapped.
            foundText = foundText.ToUpper();

            // remove booleans and double quotes from search string
            string[] quoteWordToremove = new string[] { " AND ", " OR ", " NOT ", " & ", " + ", " | ", "\"", " " };

            List<string> toHighlightSearchTermList = new List<string>();

            // extract words which are within double quotes
            MatchCollection matches = Regex.Matches(foundText, "\"([^\"]*)\"");
            // Each quoted phrase becomes one term and is cut out of the query, so its inner words
            // are not split again. For "RED PUMP" AND VALVE, RED PUMP is added and the query
            // becomes " AND VALVE".
            foreach (var item in matches)
            {
                if (!string.IsNullOrEmpty(item.ToString().Trim(new Char[] {'"'})))
                {
                    toHighlightSearchTermList.Add(item.ToString().Trim(new Char[] { '"' }));
                }                
                foundText = foundText.Replace(item.ToString(), "");
            }

            // Continuing the example, " AND VALVE" splits on " AND " into an empty entry, which is
            // dropped, and VALVE, giving the terms RED PUMP and VALVE.
            toHighlightSearchTermList.AddRange(foundText.Split(quoteWordToremove, StringSplitOptions.RemoveEmptyEntries));

            // List.Remove drops only the first entry equal to each trimmed separator.
            foreach (string quoteWord in quoteWordToremove)
            {
                toHighlightSearchTermList.Remove(quoteWord.Trim());
            }

            if (!toHighlightSearchTermList.Any(s => original.IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return original;
            }


            // Escaping before any span is inserted keeps the inserted span tags as the only markup
            // in the result.
            original = original.Replace("<", "&lt;");
            original = original.Replace(">", "&gt;");
            // Longest terms go first, so a phrase is wrapped before a shorter term inside it; that
            // shorter term then falls inside a span and is skipped.
            toHighlightSearchTermList.Sort(delegate (string x, string y)
            {
                return -1 * x.Length.CompareTo(y.Length);
            });


            foreach (string word in toHighlightSearchTermList)
            {
                // The term is escaped the same way as the text so that it still matches after
                // escaping.
                var modifiedWord = word.Replace("<", "&lt;");
                modifiedWord = modifiedWord.Replace(">", "&gt;");
                // this will make sure that we only highlight a case-insensitive search match once and do not
                // highlight a <span> tag which was created for another search term

                int searchStingStartIndex = original.IndexOf(modifiedWord, StringComparison.OrdinalIgnoreCase);

                while (searchStingStartIndex >= 0)
                {
                    string htmlTagToSearch = "<span class=\"highlight\">";
                    string closedHtmlTagToSearch = "</span>";

                    // A match already inside a highlight span, as judged by
                    // Utilities.IsIndexInsideTag, is left alone.
                    if (searchStingStartIndex != -1 && !Utilities.IsIndexInsideTag(original, searchStingStartIndex, htmlTagToSearch, closedHtmlTagToSearch))
                    {
                        string newModifiedSearchedText = original.Substring(0, searchStingStartIndex);
                        newModifiedSearchedText += htmlTagToSearch;
                        newModifiedSearchedText += modifiedWord;
                        newModifiedSearchedText += closedHtmlTagToSearch;
                        newModifiedSearchedText += original.Substring(searchStingStartIndex + modifiedWord.Length);

                        // The wrapped term is the uppercase search form; this swaps every exact
                        // uppercase occurrence for the slice of the text at the match, so the text
                        // keeps its own casing.
                        newModifiedSearchedText = newModifiedSearchedText.Replace(modifiedWord, original.Substring(searchStingStartIndex, modifiedWord.Length));

                        // The search resumes after the new span. For Red pump at index 0, that is
                        // 0 + 8 + 24 + 7 = 39.
                        searchStingStartIndex = newModifiedSearchedText.IndexOf(modifiedWord, (searchStingStartIndex + modifiedWord.Length + htmlTagToSearch.Length + closedHtmlTagToSearch.Length), StringComparison.CurrentCultureIgnoreCase);
                        original = newModifiedSearchedText; //NOt the original text.
                    }
                    //Case when the word is somewhere in a previous search text - ie in the original.
                    else
                    {
                        // Skips past a match that sits inside an existing span.
                        searchStingStartIndex = original.IndexOf(modifiedWord, searchStingStartIndex + modifiedWord.Length, StringComparison.OrdinalIgnoreCase);
                    }
                }
            }
            return original;
        }

        /// <summary>
        /// Runs on a thread-pool task and returns before loading finishes.
        /// </summary>
        public void DisplayLiveRecommendations(List<CommonItem> commonItems)
        {
            var feature = Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_ContextualAdvices;
            Task.Run(() =>
            {
                Logger.Debug("DisplayLiveRecommendations Finished");

                // A fresh reader replaces any earlier one for this feature, so no items from the
                // previous load remain.
                if (CAFeedReaderInstances.Instances.ContainsKey(feature))
                    CAFeedReaderInstances.Instances.Remove(feature);

                CAFeedReaderInstances.Instances.Add(feature, new CAFeedReader());
                // The reader fills its own region, category, language, brand, course-level and
                // item collections from the supplied items.
                CAFeedReaderInstances.Instances[feature].LoadCommonUrlDirectly(commonItems, CAFeedReaderInstances.Instances[feature].RegionCommonItems,
                    CAFeedReaderInstances.Instances[feature].CategoryCommonItems, CAFeedReaderInstances.Instances[feature].LanguageCommonItems,
                    CAFeedReaderInstances.Instances[feature].BrandCommonItems, CAFeedReaderInstances.Instances[feature].CourseLevelCommonItems, 
                    CAFeedReaderInstances.Instances[feature].ItemsCategory, CAFeedReaderInstances.Instances[feature].CommonItemList);


                // UpdateCurrentUI is queued on the UI thread only after the load call returns.
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                {
                    UpdateCurrentUI(feature);
                }));
            });
        }

        #region  new Contextual Channel
        /// <summary>
        /// async void, so callers cannot await it or catch its exceptions.
        /// </summary>
        public async void DisplayLiveRecommendations(string GUIDS, string HelpTopic = null,string keyInCommand=null)
        {
            await Task.Run(() =>
            {
                try
                {
                    // Nothing happens unless the contextual feature is enabled and the session
                    // data allows the contextual channel.
                    if (Globals.CASessionInformation.IsEnabledContextual && Globals.CASessionInformation.SessionComData.ShowContextualChannel)
                    {
                        
                        // This inner task is not awaited, so the try/catch and the exit log around
                        // it do not wait for its work.
                        Task.Run(() =>
                        {
                            // The selected tab item belongs to the UI thread, so its name is read
                            // through a synchronous Invoke.
                            String selectedTabName = Application.Current.Dispatcher.Invoke(() => m_selectedTabItem.Name);
                            if (selectedTabName != SmartAdvisor.UI.Properties.Constants.ContextualTab)
                                return;
                            Logger.Debug("Entering DisplayLiveRecommendations with Guids List as: " + GUIDS);
                            Logger.Debug("Entering DisplayLiveRecommendations with helpids List as: " + HelpTopic);
                            //Trim and remove ,
                            GUIDS = GUIDS.TrimEnd(',');
                            // Trailing commas are trimmed first, so "a,b," yields a and b; an
                            // empty string yields one empty entry.
                            string[] result = GUIDS.Split(',');
                            List<string> guidsList = result.ToList();
                            // A null help topic becomes an empty string, which splits into a list
                            // holding one empty string.
                            HelpTopic = (HelpTopic ?? string.Empty).TrimEnd(',');
                            string[] result2 = HelpTopic.Split(',');
                            List<string> helpTopicList = result2.ToList();
                            ContextualRecommender contextualRecommender = ContextualRecommender.GetInstance();
                            contextualRecommender.HandleIncomingGuids(guidsList, helpTopicList);
                            // The spinner is queued before the network check; on a network
                            // failure, the no-network page is queued after it and replaces it.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ContextualTextToRender = ContextualTabSpinner.GetSpinnerDocument();
                            }));
                            // if network is not available, send error message.
                            if (!Utilities.IsNetworkAvailable(false))
                            {
                                
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    ContextualTextToRender = BaseHtmlProvider.GetNoNetworkDocument();
                                    SendStatusBarMessage(SmartAdvisor.UI.Properties.Resources.Internet_Not_Available);
                                }));
                                return;
                            }

                        });
                    }
                    // Logged whether or not the gate passed, possibly while the inner task is
                    // still running.
                    Logger.Debug("Exiting DisplayLiveRecommendations.");
                }
                catch (Exception ex)
                {
                    Logger.Error("ConnectAdvisorViewModel DisplayLiveRecommendations", ex);
                }

            });
        }
        #endregion
        #endregion
    }
}
