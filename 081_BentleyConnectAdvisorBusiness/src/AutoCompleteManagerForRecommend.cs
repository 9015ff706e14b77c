/*
 * Looks up users for a recommendation feature through authenticated HTTP GET calls. SuggestUsers
 * sends the search text to an autocomplete endpoint and returns the matching users, while
 * CheckForEmailsExist sends an email to a check endpoint and returns the first match's email and
 * user id. Both methods get a SAML token, build the request with a new HttpClient inside a
 * background task, map the JSON docs into Doc objects, and then block until that task ends. Errors
 * are logged, plus a service-call log in developer mode, and come back as an empty list.
 */
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Globals;
using Bentley.Connect.Advisor.Business.Security;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.RecommendToOthersModel;
using Bentley.Connect.Client.Framework;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;


namespace Bentley.Connect.Advisor.Business
{
    /// <summary>
    /// AutoCompleteManagerForRecommend
    /// </summary>
    public partial class AutoCompleteManagerForRecommend
    {
        /// <summary>
        /// The s_logger
        /// </summary>
        private static ILog s_logger = LogManager.GetLogger(typeof(AutoCompleteManagerForRecommend));

        /// <summary>
        /// The m_search_lock
        /// </summary>
        private static object m_searchLock = new object();

        /// <summary>
        /// Suggests the Users.
        /// </summary>
        /// <param name="searchStr">The search STR.</param>
        /// <param name="threshold">The threshold.</param>
        /// <returns>The List.</returns>
        public static List<Doc> SuggestUsers(string searchStr, int threshold)
        {
            // Only SuggestUsers takes this static lock, so suggestion requests run one at a time
            // while CheckForEmailsExist runs without it.
            lock (m_searchLock)
            {
                try
                {
                    var searchResults = new List<Doc>();

                    // A null searchStr throws and goes to the general catch; input shorter than
                    // threshold returns the empty list without any network call.
                    if (!searchStr.Equals(String.Empty) && searchStr.Length >= threshold)
                    {
                        // Holds a single task, so the WaitAll below only waits for that one
                        // request.
                        List<Task<ObservableCollection<Doc>>> tasks = new List<Task<ObservableCollection<Doc>>>();

                        string jsonResponse = string.Empty;
                        Task<ObservableCollection<Doc>> taskToGetAutoCompleteOfUsersInGSM = Task.Run(() =>
                        {
                            // The token is requested for the same base URL the request goes to and
                            // is sent with the "SAML " prefix in the Authorization header.
                            string authToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.CC_RecommendToOtherURL);
                            ObservableCollection<Doc> docs = new ObservableCollection<Doc>();
                            // The search text is percent-encoded, so "a b&c" is sent as
                            // "a%20b%26c" and cannot break the query string.
                            var url = Utilities.CC_RecommendToOtherURL + "/api/v1/youtube/getautocompleteinfo?searchstring=" + Uri.EscapeDataString(searchStr);
                            using (HttpClient httpClient = new HttpClient())
                            {

                                httpClient.DefaultRequestHeaders.Add("Authorization", authToken);
                                httpClient.DefaultRequestHeaders.Add("User-Agent", Manager.GetClientUserAgent().ToString());
                                httpClient.DefaultRequestHeaders.Add("Accept-Language", "en");
                                // The setting is read as seconds and converted to milliseconds, so
                                // a value of 30 gives a 30000 ms (30 second) timeout.
                                httpClient.Timeout = new TimeSpan(0, 0, 0, 0, Globals.ConnectAdvisorSettings.TimeoutForWebServicesInSeconds * 1000);
                                // Blocks the task's thread on the result; a timeout or connection
                                // failure throws, faults the task and reaches the catch blocks
                                // through WaitAll.
                                HttpResponseMessage httpResponse = httpClient.GetAsync(url).Result;
                                // A failing status is only logged, and the body is still read and
                                // parsed below.
                                if (!httpResponse.IsSuccessStatusCode)
                                {
                                    s_logger.Error(string.Format("Http Error Response: {0} ({1}) - '{2}'", (int)httpResponse.StatusCode, httpResponse.ReasonPhrase, url));
                                }
                                jsonResponse = httpResponse.Content.ReadAsStringAsync().Result;
                                RootObject roots = JsonConvert.DeserializeObject<RootObject>(jsonResponse);
                                // A null root or null response gives an empty result; a response
                                // whose docs list is null throws at Count, which faults the task.
                                if (roots!=null && roots.response!=null && roots.response.docs.Count>0)
                                {
                                    foreach (var item in roots.response.docs)
                                    {
                                        Doc doc = new Doc();
                                        doc.FirstName= item.FirstName;
                                        doc.LastName = item.LastName;
                                        // Joins the parts with a single space, so first "A" and
                                        // last "B" give "A B", and a null LastName gives "A " with
                                        // a trailing space.
                                        doc.FullName = item.FirstName+ " " + item.LastName;
                                        doc.Email = item.Email;
                                        doc.UserId = item.UserId;
                                        docs.Add(doc);
                                    }
                                }
                                // The service call is written to the service-call log only in
                                // developer mode, and only after parsing has succeeded.
                                if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                                {
                                    ServiceCallsLogger.Log("GET", url, httpResponse, null);
                                }
                            }
                            return docs;
                        });
                        tasks.Add(taskToGetAutoCompleteOfUsersInGSM);

                        Task[] taskArray = tasks.ToArray();
                        // A fault inside the task is rethrown here inside an AggregateException
                        // and handled by the general catch.
                        Task.WaitAll(taskArray);
                        if (taskToGetAutoCompleteOfUsersInGSM.Status == TaskStatus.RanToCompletion && null != taskToGetAutoCompleteOfUsersInGSM.Result)
                        {
                            searchResults.AddRange(taskToGetAutoCompleteOfUsersInGSM.Result);
                        }

                        // Returns every mapped user in the order the service sent them, without
                        // deduplication or a size limit.
                        return searchResults;
                    }

                    return searchResults;
                }
                catch (OperationCanceledException OperationCancelledException)
                {
                    // Cancellation is logged as a warning rather than an error.
                    s_logger.Warn("Earlier search operation was cancelled, as new search string is entered. for Recommend");
                    if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                    {
                        ServiceCallsLogger.Error("Failed in HandleIncomingString: "+ "Earlier search operation was cancelled, as new search string is entered", OperationCancelledException);
                    }
                }
                catch (Exception exception)
                {
                    s_logger.Error("Error while calculating autocomplete. for Recommend", exception);
                    if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                    {
                        ServiceCallsLogger.Error("Failed in HandleIncomingString: " + "Error while calculating autocomplete", exception);
                    }
                }

                // Reached only after a caught exception, so failures look the same to the caller
                // as an empty search.
                return new List<Doc>();
            }

        }

        /// <summary>
        /// Checks for emails exist.
        /// </summary>
        /// <param name="email">The email.</param>
        /// <returns>The List.</returns>
        public static List<string> CheckForEmailsExist(string email)
        {
            // The result is empty or holds exactly two entries: index 0 is the email and index 1
            // is the user id of the first match.
            List<string> emaildetails = new List<string>();
            try
            {
                var searchResults = new List<Doc>();
                string jsonResponse = string.Empty;
                Task<ObservableCollection<Doc>> taskToGetAutoCompleteOfUsersInGSM = Task.Run(() =>
                {
                    // Uses a different base URL from SuggestUsers, both for the token and for the
                    // request.
                    string authToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.youtubeProxyServiceRelyingPartyUrl);
                    ObservableCollection<Doc> docs = new ObservableCollection<Doc>();
                    // A null email is sent as an empty query value instead of throwing.
                    var url = Utilities.youtubeProxyServiceRelyingPartyUrl + "/api/v1/youtube/checkemail?email=" + Uri.EscapeDataString(email ?? string.Empty);
                    using (HttpClient httpClient = new HttpClient())
                    {
                        httpClient.DefaultRequestHeaders.Add("Authorization", authToken);
                        httpClient.DefaultRequestHeaders.Add("User-Agent", Manager.GetClientUserAgent().ToString());
                        httpClient.DefaultRequestHeaders.Add("Accept-Language", "en");
                        httpClient.Timeout = new TimeSpan(0, 0, 0, 0, Globals.ConnectAdvisorSettings.TimeoutForWebServicesInSeconds * 1000);
                        HttpResponseMessage httpResponse = httpClient.GetAsync(url).Result;
                        // Unlike SuggestUsers, the status code is not checked or logged, and the
                        // body is parsed whatever the status.
                        jsonResponse = httpResponse.Content.ReadAsStringAsync().Result;
                        RootObject roots = JsonConvert.DeserializeObject<RootObject>(jsonResponse);
                        if (roots!=null && roots.response != null && roots.response.docs.Count > 0)
                        {
                            foreach (var item in roots.response.docs)
                            {
                                Doc doc = new Doc();
                                doc.FirstName = item.FirstName;
                                doc.LastName = item.LastName;
                                doc.FullName = item.FirstName + " " + item.LastName;
                                doc.Email = item.Email;
                                doc.UserId = item.UserId;
                                docs.Add(doc);
                            }
                        }
                        if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                        {
                            ServiceCallsLogger.Log("GET", url, httpResponse, null);
                        }
                    }
                    return docs;
                });
                var taskArrayFstudent = new Task[] { taskToGetAutoCompleteOfUsersInGSM };
                // A fault in the request task is rethrown here and caught by the catch block
                // below.
                Task.WaitAll(taskArrayFstudent);
                if (taskToGetAutoCompleteOfUsersInGSM.Status == TaskStatus.RanToCompletion && null != taskToGetAutoCompleteOfUsersInGSM.Result)
                {
                    searchResults.AddRange(taskToGetAutoCompleteOfUsersInGSM.Result);
                }
                    
                
                // Only the first returned doc is used, even if the service returns several
                // matches.
                if (!(searchResults.Count < 1))
                {
                    emaildetails.Add(searchResults[0].Email
                        );
                    emaildetails.Add(searchResults[0].UserId
                        );
                }
            }
            catch (Exception exception)
            {
                // On any exception the list is returned still empty, because entries are only
                // added after the request has succeeded.
                s_logger.Error("Failed in CheckForEmailsExist in Recommend", exception);
                if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                {
                    ServiceCallsLogger.Error("Failed in CheckForEmailsExist", exception);
                }
            }
            return emaildetails;
        }
    }
}
