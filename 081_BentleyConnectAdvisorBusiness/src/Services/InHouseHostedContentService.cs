/*
 * Reads course and module records from two remote search indexes, "courses" and "modules", and
 * shapes them into response objects for the caller. Each public method builds a query string,
 * passes it to SearchIndex, and deserializes the JSON text that comes back; SearchIndex sends the
 * request through SendRequest, which also adds the API version. SearchIndex logs any failure and
 * returns null instead of throwing, so the public methods treat a null string as "no results".
 * Search results are merged without duplicates by CourseID, and GetOngoingTrainings also reads the
 * user's module transcript from the database to decide which courses count as ongoing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Entity.InHouseHostedContent;
using Bentley.Connect.Advisor.Logging;
using Newtonsoft.Json;

namespace Bentley.Connect.Advisor.Business.Services
{
    public class InHouseHostedContentService
    {
        /// <summary>
        /// Added to the query string of every request by SendRequest, after the caller's own
        /// parameters.
        /// </summary>
        private const string ApiVersionString = "api-version=2014-07-31-Preview";

        /// <summary>
        /// Get course results from course index
        /// </summary>
        /// <returns>List of Courses</returns>
        public static CoursesResponse GetCourses()
        {
            // Stays null when the search returns nothing, so callers must handle a null response.
            CoursesResponse courses = null;
            try
            {
                // Limits courses to the product of the current session; $count=true asks the
                // service to include a total count with the matches.
                var query = "?$filter=ProductID eq '" + CASessionInformation.ProductId + "'&$count=true";
                var searchResult = SearchIndex(query, "courses");
                if (searchResult != null)
                {
                    courses = JsonConvert.DeserializeObject<CoursesResponse>(searchResult);
                    Logger.Info("{count} no of search result found" + courses.count);
                }
                else
                {
                    Logger.Info("search result is null");
                }
            }
            catch (Exception ex)
            {
                Logger.OperationError("InHouseHostedContentService GetCourses : ", ex);
                // Rethrown after logging, so a failure while parsing or reading the result still
                // reaches the caller.
                throw;
            }
            return courses;
        }

        /// <summary>
        /// Get Modules results from modules index for given course
        /// </summary>
        /// <param name="course">course</param>
        /// <returns>List of Modules</returns>
        public static ModulesResponse GetModules(InHouseContentItem course)
        {
            ModulesResponse modules = null;
            try
            {
                // Modules holds a comma-separated list of module ids; each id is trimmed before it
                // goes into the filter.
                var modulesIds = course.Modules.Split(',');
                var query = "?$filter=";
                foreach (var id in modulesIds)
                {
                    // The first clause has no " or " before it, because the query does not yet
                    // contain "ModuleID"; for "M1, M2" the query becomes "?$filter=ModuleID eq
                    // 'M1' or ModuleID eq 'M2'&$count=true".
                    if (query.Contains("ModuleID")) { query += " or "; }
                    query += "ModuleID eq '" + id.Trim() + "'";
                }
                query += "&$count=true";
                var searchResult = SearchIndex(query, "modules");
                if (searchResult != null)
                {
                    modules = JsonConvert.DeserializeObject<ModulesResponse>(searchResult);
                    Logger.Info("{count} no of search result found" + modules.count);
                }
                else
                {
                    Logger.Info("search result is null");
                }
            }
            catch (Exception ex)
            {
                Logger.OperationError("InHouseHostedContentService GetModules : ", ex);
                throw;
            }
            return modules;
        }

        /// <summary>
        ///  Get ongoing course modules
        /// </summary>
        /// <param name="ongoingCourses">Ongoing courses</param>
        /// <returns>ongoinf modules response</returns>
        public static ModulesResponse GetOngoingCourseModules(List<Entity.CommonItem> ongoingCourses)
        {
            ModulesResponse modules = null;
            try
            {
                var ongoingModules = new List<string>();
                // Each item is cast to InHouseContentItem; an item of another type throws, and the
                // exception is logged and rethrown below.
                foreach (InHouseContentItem course in ongoingCourses)
                {
                    // Module ids from all courses go into one list, so an id shared by two courses
                    // appears twice in the filter.
                    ongoingModules.AddRange(course.Modules.Split(',').ToList());
                }

                var query = "?$filter=";
                foreach (var id in ongoingModules)
                {
                    if (query.Contains("ModuleID")) { query += " or "; }
                    query += "ModuleID eq '" + id.Trim() + "'";
                }
                query += "&$count=true";
                var searchResult = SearchIndex(query, "modules");
                if (searchResult != null)
                {
                    modules = JsonConvert.DeserializeObject<ModulesResponse>(searchResult);
                    Logger.Info("{count} no of search result found" + modules.count);
                }
                else
                {
                    Logger.Info("search result is null");
                }
            }
            catch (Exception ex)
            {
                Logger.OperationError("InHouseHostedContentService GetOngoingCourseModules : ", ex);
                throw;
            }
            return modules;
        }

        /// <summary>
        /// Get courses from search index
        /// </summary>
        /// <param name="criteria">search criteria</param>
        /// <returns>course results</returns>
        public static CoursesResponse GetSearchResults(string criteria)
        {
            CoursesResponse courses = null;
            try
            {
                // A null criteria is searched as an empty string; the text is URL-escaped because
                // it is placed straight into the query string.
                var query = "?search=" + Uri.EscapeDataString(criteria ?? string.Empty) + "&$count=true";
                // The first phase searches modules for the text; the ids it finds are then used to
                // look up every course that lists one of those modules.
                var searchResult = SearchIndex(query, "modules");

                if (searchResult != null)
                {
                    var modules = JsonConvert.DeserializeObject<ModulesResponse>(searchResult);
                    var ids = new List<string>();
                    // With no matching modules, the course lookup is skipped and courses stays
                    // null until the direct course search below.
                    if (modules.value.Count > 0)
                    {
                        ids = modules.value.Select(m => m.ModuleID).ToList();
                        var q = "?search=";
                        foreach (var id in ids)
                        {
                            // Clauses are joined with " or ", for example "?search=Modules:'M1' or
                            // Modules:'M2'", so a course matches if it lists any of the found
                            // modules.
                            if (q.Contains("Modules")) { q += " or "; }
                            q += "Modules:'" + id + "'";
                        }
                        q += "&$count=true";
                        var courseSearchResult = SearchIndex(q, "courses");

                        if (courseSearchResult != null)
                        {
                            var modulesCourses = JsonConvert.DeserializeObject<CoursesResponse>(courseSearchResult);
                            // The result is rebuilt instead of using the deserialized count, so
                            // count equals the number of distinct courses kept.
                            courses = new CoursesResponse { count = 0, value = new List<Course>() };
                            foreach (Course course in modulesCourses.value)
                            {
                                // A course can be returned once for each matching module, so
                                // courses already added are skipped by CourseID.
                                if (!courses.value.Exists(x => x.CourseID == course.CourseID))
                                {
                                    courses.value.Add(course);
                                    courses.count += 1;
                                }

                            }
                            Logger.Info("Found modules for search string: " + criteria);
                        }
                        else
                        {
                            Logger.Info("modules search result is null");
                        }
                    }
                }
                else
                {
                    Logger.Info("modules search result is null");
                }

                // The second phase searches courses directly for the same text and merges them in,
                // skipping courses already found through their modules.
                var query1 = "?search=" + Uri.EscapeDataString(criteria ?? string.Empty) + "&$count=true";
                var searchResult1 = SearchIndex(query1, "courses");
                if (searchResult1 != null)
                {
                    var searchedCourses = JsonConvert.DeserializeObject<CoursesResponse>(searchResult1);
                    // Created here only when the module phase gave no courses; if both searches
                    // return null, the method returns null.
                    if (courses == null)
                    {
                        courses = new CoursesResponse { count = 0, value = new List<Course>() };
                    }

                    foreach (Course course in searchedCourses.value)
                    {
                        if (!courses.value.Exists(x => x.CourseID == course.CourseID))
                        {
                            courses.value.Add(course);
                            courses.count += 1;
                        }
                    }
                    Logger.Info("Found courses for search string: " + criteria);
                }
                else
                {
                    Logger.Info("courses search result is null");
                }

            }
            catch (Exception ex)
            {
                Logger.OperationError("InHouseHostedContentService GetSearchResults : ", ex);
                throw;
            }
            return courses;
        }

        /// <summary>
        /// Get ongoin trainings based on course module transcript
        /// </summary>
        /// <returns>result</returns>
        public static CoursesResponse GetOngoingTrainings()
        {
            // Created up front, so the method returns an empty response rather than null when the
            // user has no transcript entries.
            var courses = new CoursesResponse { count = 0, value = new List<Course>() };
            try
            { 
                var inprogressModules = new List<string>();
                var completedModules = new List<string>();
                var userId = ConnectAPI.UserDetails.UserId.ToString();
                // Each entry pairs a module id (Key) with a status string (Value) for the current
                // user.
                var coursemodulesadvisortranscripts = InHouseContentTranscriptDatabase.GetInHouseContentCourseModulesTranscript(userId);
                if (coursemodulesadvisortranscripts != null && coursemodulesadvisortranscripts.Count > 0)
                {
                    // Only the statuses "Inprogress" and "Completed" are used; a module with any
                    // other status is still searched for but counts as neither.
                    inprogressModules = coursemodulesadvisortranscripts.Where(m => m.Value == "Inprogress").Select(m => m.Key).ToList();

                    completedModules = coursemodulesadvisortranscripts.Where(m => m.Value == "Completed").Select(m => m.Key).ToList();

                    var query = "?search=";
                    // Every transcript module goes into one search, so the courses returned
                    // include any course that lists at least one of the user's modules.
                    foreach (var id in coursemodulesadvisortranscripts.Select(m => m.Key).ToList())
                    {
                        if (query.Contains("Modules")) { query += " or "; }
                        query += "Modules:'" + id.Trim() + "'";
                    }
                    query += "&$count=true";

                    var searchResult = SearchIndex(query, "courses");
                    if (searchResult != null)
                    {
                        var inprogressModulesCourses = JsonConvert.DeserializeObject<CoursesResponse>(searchResult);
                        foreach (Course course in inprogressModulesCourses.value)
                        {
                            // Skips a course that has already been added, so each CourseID appears
                            // once.
                            if (!courses.value.Exists(x => x.CourseID == course.CourseID)) {
                                int count = 0;
                                bool ismoduleCompleted = false;
                                // Empty entries are removed and ids are trimmed, so "M1, ,M2"
                                // gives two modules and modules.Count matches the real module
                                // count.
                                var modules = course.Modules.Split(new char[] { ',' },StringSplitOptions.RemoveEmptyEntries).Select(moduleid => moduleid.Trim()).ToList(); 
                                foreach (var moduleId in modules)
                                {
                                    // One in-progress module is enough to include the course, so
                                    // the loop stops there; the flag is named for completion but
                                    // is set by an in-progress match.
                                    if (inprogressModules != null && inprogressModules.Count > 0 && inprogressModules.Exists(id => id.Trim() == moduleId))
                                    {
                                        ismoduleCompleted = true;
                                        break;
                                    }
                                    else if (completedModules != null && completedModules.Count > 0 && completedModules.Exists(id => id == moduleId))
                                    {
                                        count++;
                                    }
                                }

                                // A course is kept if a module is in progress, or if only some of
                                // its modules are completed: with modules A, B, C and only A
                                // completed, count is 1 of 3 and the course is kept; with all
                                // three completed, count equals 3 and it is left out.
                                if (ismoduleCompleted || (count > 0 && count < modules.Count))
                                {
                                    courses.value.Add(course);
                                    courses.count += 1;
                                }
                            }
                        }
                    }
                    else
                    {
                        Logger.Info("No ongoing trainings");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.OperationError("InHouseHostedContentService GetOngoingTrainings : ", ex);
                throw;
            }
            return courses;
        }

        /// <summary>
        ///  To search index
        /// </summary>
        /// <param name="query">query to search</param>
        /// <param name="indexName">index name</param>
        private static string SearchIndex(string query, string indexName)
        {
            // Null is returned for a non-OK status, for no response, and for any exception, so
            // callers cannot tell these cases apart.
            string httpResponse = null;
            try
            {
                string apiBaseUrl = "https://content-index.example";
                string apiKey = "YOUR_SEARCH_API_KEY";
                string Url = apiBaseUrl + "/indexes/" + indexName + "/docs";
                // A new client is created and disposed for each call, so the api-key header added
                // below is set on that client only.
                using (HttpClient httpClient = CreateClient())
                {
                    httpClient.DefaultRequestHeaders.Add("api-key", apiKey);
                    HttpResponseMessage response = SendRequest(httpClient, HttpMethod.Get, Url, query);
                    // Only status 200 is treated as success; any other status leaves httpResponse
                    // null.
                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {
                        // The call waits for the body to be read, so the method returns the full
                        // JSON text.
                        httpResponse = response.Content.ReadAsStringAsync().Result;
                    }
                    else
                    {
                        // For an error status, the response body is read as well, so the service's
                        // error message goes into the log.
                        var error = response != null ? "StatusCode: " + response.StatusCode + " Error: " + response.Content.ReadAsStringAsync().Result : "No response received from azure search service.";
                        Logger.OperationError(error, null);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.OperationError("Error occurred while calling Azure Search API", ex);
                // Exceptions are logged and not rethrown, so a failed request looks like an empty
                // result to the public methods.
                return httpResponse;
            }

            return httpResponse;
        }

        /// <summary>
        /// Create http client
        /// </summary>
        private static HttpClient CreateClient()
        {
            // Returns a client with default settings; SearchIndex owns it and disposes it.
            return new HttpClient();
        }

        /// <summary>
        /// Send request to azure search service
        /// </summary>
        /// <param name="httpClient">http client</param>
        /// <param name="method">http method</param>
        /// <param name="url">url</param>
        /// <param name="query">query</param>
        /// <param name="json">json</param>
        /// <returns>http response</returns>
        private static HttpResponseMessage SendRequest(HttpClient httpClient, HttpMethod method, string url, string query, string json = null)
        {
            // Because query starts with "?", resolving it against url keeps the
            // "/indexes/{name}/docs" path and uses query as the query string.
            Uri uri = new Uri(new Uri(url), query);
            var uriBuilder = new UriBuilder(uri);
            // The "&" is added only when a query is already present, so an empty query gives just
            // the api-version parameter.
            string delimiter = string.IsNullOrWhiteSpace(uriBuilder.Query) ? string.Empty : "&";
            // UriBuilder.Query may begin with "?", which is trimmed so it is not doubled;
            // "?search=x&$count=true" ends as "search=x&$count=true&" followed by
            // ApiVersionString.
            uriBuilder.Query = uriBuilder.Query.TrimStart('?') + delimiter + ApiVersionString;
            var message = new HttpRequestMessage(method, uriBuilder.Uri);
            if (json != null)
            {
                // A body is attached only when json is given; all callers here pass none and send
                // GET requests.
                message.Content = new StringContent(json, Encoding.UTF8, "application/json");
            }

            // Waits for the send to finish and returns the response whatever its status;
            // SearchIndex checks the status.
            return httpClient.SendAsync(message).Result;
        }
    }

}
