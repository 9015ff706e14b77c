/*
 * Builds autocomplete suggestions for a search box by running two SearchHistoryDatabase lookups in
 * parallel, merging their lists, removing case-insensitive duplicates and keeping at most five
 * entries. All callers share one static lock, so suggestions are computed one request at a time,
 * and any failure is logged and turns into an empty list.
 */
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Entity;
using Common.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Bentley.Connect.Advisor.Business
{
    /// <summary>
    /// Class AutoCompleteManager
    /// </summary>
    public partial class AutoCompleteManager
    {
        /// <summary>
        /// The logger
        /// </summary>
        private static ILog Logger = LogManager.GetLogger(typeof(AutoCompleteManager));
        /// <summary>
        /// The m_search lock
        /// </summary>
        private static object m_searchLock = new object();

        /// <summary>
        /// Suggests the strings.
        /// </summary>
        /// <param name="searchStr">The search string.</param>
        /// <param name="threshold">The threshold.</param>
        /// <returns>The Results.</returns>
        public static List<string> SuggestStrings(string searchStr, int threshold)
        {
            // The static lock serializes every caller, so a second request waits here until the
            // first one's lookups have finished.
            lock (m_searchLock)
            {
                try
                {
                    var searchResults = new List<string>();
                    // A null searchStr throws here and is logged by the general catch; an empty
                    // string or one shorter than threshold skips the lookups and returns the empty
                    // list at the end.
                    if (!searchStr.Equals(String.Empty) && searchStr.Length >= threshold)
                    {
                        List<Task<List<string>>> tasks = new List<Task<List<string>>>();

                        //FETCHING (Parallel) FROM SEARCHHISTORY AND AUTOCOMPLETE API            
                        Task<List<string>> taskToGetSearchHistoryResults = Task.Run(() => { return SearchHistoryDatabase.GetSearchResults(searchStr); });
                        // Both lookups are started on the thread pool before either is awaited, so
                        // they run at the same time.
                        Task<List<string>> taskToGetAutoCompleteSearchResults = Task.Run(() => { return SearchHistoryDatabase.GetSearchResultsFromService(searchStr); });

                        tasks.Add(taskToGetSearchHistoryResults);
                        tasks.Add(taskToGetAutoCompleteSearchResults);

                        Task[] taskArray = tasks.ToArray();
                        // Blocks until both tasks end; a fault in either task is rethrown here
                        // inside an AggregateException and handled by the general catch.
                        Task.WaitAll(taskArray);


                        if (taskToGetSearchHistoryResults.Status == TaskStatus.RanToCompletion && null != taskToGetSearchHistoryResults.Result)
                        {
                            searchResults.AddRange(taskToGetSearchHistoryResults.Result);
                        }
                        if (taskToGetAutoCompleteSearchResults.Status == TaskStatus.RanToCompletion && null != taskToGetAutoCompleteSearchResults.Result)
                        {
                            searchResults.AddRange(taskToGetAutoCompleteSearchResults.Result);
                        }

                        // Keeps the first spelling of each case-insensitive group in order of
                        // first appearance, and history results are added first, so ["Revit",
                        // "revit tips"] plus ["REVIT", "Road"] gives ["Revit", "revit tips",
                        // "Road"].
                        searchResults = searchResults.GroupBy(item => item, StringComparer.InvariantCultureIgnoreCase)
                                                    .Select(x => x.First()).ToList();

                        // Applied after deduplication, so the caller gets up to five distinct
                        // suggestions.
                        searchResults = searchResults.Take(5).ToList();

                        return searchResults;
                    }
                }
                catch (OperationCanceledException)
                {
                    Logger.Warn("Earlier search operation was cancelled, as new search string is entered.");
                }
                catch (Exception exception)
                {
                    Logger.Error("Error while calculating autocomplete.", exception);
                }

                // Reached for short or empty input and after any caught exception.
                return new List<string>();
            }
        }
    }
}
