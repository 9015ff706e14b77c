/*
 * Runs autocomplete lookups for a search box on a background task. It merges local history results
 * with service results, removes case-insensitive duplicates and hands the list to the box through
 * the WPF dispatcher. Static fields shared by every call hold the latest task and its cancellation
 * source. Each new call cancels the previous source under a lock before it starts its own task.
 * The task checks its token before searching and after merging, so a superseded request only logs
 * instead of updating the box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI.Controls;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// This manager class handles autocomplete requests for the search box, cancelling earlier requests when a new search string comes in.
    /// </summary>
    internal class AutoCompleteMgr
    {
        #region Data Members

        /// <summary>
        /// Latest autocomplete task, used to tell whether an earlier request exists to cancel.
        /// </summary>
        private static Task m_previousSearchReaquest = null;
        /// <summary>
        /// Cancellation source of the newest request, also cancelled by
        /// CancelCurrentSearchAutoCompleteRequest.
        /// </summary>
        private static CancellationTokenSource m_ctSource = null;
        private static object m_searchLock = new object();

        #endregion
        #region Internal Methods
        internal static void HandleIncomingString(string searchStr, SearchTextBox textBox_Search)
        {
            // Serializes callers so that two calls cannot both read and replace m_ctSource between
            // the cancel and the swap.
            lock (m_searchLock)
            {
                try
                {
                    //task for autocomplete
                    var cts = new CancellationTokenSource();

                    //cancel earlier request
                    if (m_previousSearchReaquest != null)
                    {
                        if (m_ctSource != null)
                        {
                            m_ctSource.Cancel();
                        }
                        m_previousSearchReaquest = null;
                    }
                    // The new source is stored before the task starts, so a later keystroke can
                    // cancel this request at any point.
                    m_ctSource = cts;

                    // Passing cts.Token here means a request cancelled before it is scheduled
                    // never runs its body.
                    var searchAutoComplete = Task.Run(async () =>
                    {
                        List<string> searchedItems = new List<string>();
                        try
                        {
                            //cancellation
                            cts.Token.ThrowIfCancellationRequested();

                            // Empty strings and strings shorter than Threshold skip the lookups,
                            // but the empty list is still sent to the box, which clears its
                            // suggestions. For example, with Threshold 3, "ab" sends an empty
                            // list.
                            if (!searchStr.Equals(string.Empty) && searchStr.Length >= textBox_Search.Threshold)
                            {
                                var searchTasks = new List<Task<List<string>>>();
                                //get result from search history DB
                                var localSearch = Task.Run(() => SearchHistoryDatabase.GetSearchResults(searchStr));
                                //get result from service
                                var serviceSearch = Task.Run(() => SearchHistoryDatabase.GetSearchResultsFromService(searchStr));
                                searchTasks.Add(localSearch);
                                searchTasks.Add(serviceSearch);
                                // If either lookup throws, WaitAll throws and the general catch
                                // logs it, so no partial list reaches the box.
                                Task.WaitAll(searchTasks.ToArray());

                                // Local results are added first, so the later case-insensitive
                                // merge keeps the local spelling: local "Bridge" and service
                                // "bridge" give "Bridge".
                                if (localSearch.Status == TaskStatus.RanToCompletion && localSearch.Result != null)
                                {
                                    searchedItems.AddRange(localSearch.Result);
                                }
                                if (serviceSearch.Status == TaskStatus.RanToCompletion && serviceSearch.Result != null)
                                {
                                    searchedItems.AddRange(serviceSearch.Result);
                                }

                                //cancel check
                                cts.Token.ThrowIfCancellationRequested();

                                //remove duplicates ignoring case
                                searchedItems = searchedItems
                                    .GroupBy(item => item, StringComparer.InvariantCultureIgnoreCase)
                                    .Select(x => x.First())
                                    .ToList();

                                //cancel check
                                cts.Token.ThrowIfCancellationRequested();
                            }

                            //update the data on UI thread
                            await System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                //populate data
                                textBox_Search.SetAutoComplete(searchedItems);
                            }));
                        }
                        catch (OperationCanceledException)
                        {
                            // Expected when the user types quickly, so it is logged as info, not
                            // as an error.
                            CALogger.Instance.Info("Earlier search operation was cancelled, as new search string is entered.");
                        }
                        catch (Exception exp)
                        {
                            CALogger.Instance.Error("Error while calculating autocomplete.", exp);
                        }

                    }, cts.Token);

                    //keep track of aotocomplete refrence
                    m_previousSearchReaquest = searchAutoComplete;

                }
                catch (Exception exp)
                {
                    // Covers only failures while setting up the task; errors inside the task are
                    // caught within it.
                    CALogger.Instance.Error("rssReader UpdateAutoComplete", exp);
                }
            }
        }

        /// <summary>
        /// this will cancel the current ongoing search request to be autocompleted.
        /// </summary>
        public static void CancelCurrentSearchAutoCompleteRequest()
        {
            if (m_ctSource != null)
            {
                m_ctSource.Cancel();
            }
        }
        #endregion
    }
}
