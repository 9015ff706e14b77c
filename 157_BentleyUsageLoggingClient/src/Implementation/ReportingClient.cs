/*
 * Builds and sends read-only HTTP GET requests for reporting data, plus a HEAD ping. Most data
 * methods follow the same path: validate the arguments, fill a fixed path template with them,
 * optionally add paging and ordering options as a query string, then await the inherited
 * MakeRequest for a typed result, logging before and after. Argument checks run before any request
 * message exists, so rejected input causes no network traffic. Paging options use -1, and orderby
 * uses null, to mean "leave it out". The ping exists both as an async method and as a blocking
 * explicit interface member that waits on it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.IdentityModel.Tokens;
using System.Threading.Tasks;
using Bentley.UsageLogging.ApiContracts.Reporting;
using Common.Logging;
using Bentley.UsageLogging.ApiContracts.Common;

namespace Bentley.UsageLogging.Client.Implementation
    {
    /// <summary>
    /// Implements the internal usage IMS client, this is not meant for public use
    /// instances of this client need to be created with the <see cref="UlasClientV2"/> factory methods
    /// and accessed with <see cref="UlasClientV2.Reporting"/>
    /// </summary>
    internal class ReportingClient : BaseClient, IReportingServiceClient
        {
        /// <summary>
        /// Intialize a new instance of <see cref="ReportingClient"/> with the given settings
        /// </summary>
        /// <param name="buddiKey">Buddi key without Bentley@</param>
        /// <param name="options">Client setup options</param>
        /// <param name="token">JSON Web Token</param>
        /// <param name="logger">Logger instance (optional)</param>
        public ReportingClient(string buddiKey, IUlasClientOptions options, SecurityToken token, ILog logger = null) :
            base(buddiKey, options, token, logger)
            {
            }

        /// <summary>
        /// Intialize a new instance of <see cref="ReportingClient"/> with the given settings
        /// </summary>
        /// <param name="buddiKey">Buddi key without Bentley@</param>
        /// <param name="options">Client setup options</param>
        /// <param name="authData">Authentication data.</param>
        /// <param name="logger">Logger instance (optional)</param>
        public ReportingClient(string buddiKey, IUlasClientOptions options, AuthData authData, ILog logger = null) :
            base(buddiKey, options, authData, logger)
            {
            }

        /// <summary>
        /// Fetches the peak usage product summary for one ultimateId, country and date range; it
        /// takes no query options, so the URL is the filled path alone.
        /// </summary>
        public async Task<ReportingResponse<PeakUsageProductSummaryResponse>> GetPeakUsageProductSummaryAsync(long ultimateId, string countryIso, DateTime startDate, DateTime endDate)
            {
            Logger.Debug($"Getting Peak usage summary data");
            // Validation comes first so a bad argument fails before the URL is built; ultimateId
            // is a long and is not checked.
            try
                {
                // The exception raised for countryIso names the parameter "country", not
                // "countryIso".
                ArgumentChecker.CheckIfNotEmpty(countryIso, "country");
                ArgumentChecker.CheckIfDefault(startDate, nameof(startDate));
                ArgumentChecker.CheckIfDefault(endDate, nameof(endDate));
                
                }
            catch (ArgumentNullException ex)
                {
                Logger.Error($"Argument exception occurred: {ex.FormatException()}");
                // A bare throw rethrows the same exception object with its original stack trace,
                // so callers still receive the checker's exception after it has been logged here.
                throw;
                }


            // Each placeholder is replaced with the raw argument text, with no URL escaping by
            // this method. Dates use the invariant culture and the yyyy-MM-dd pattern, so the time
            // of day and DateTime.Kind are dropped and the path does not change with the thread's
            // culture or calendar.
            var relativeUrl = "peakusageprodsum/{ultimateId}/{countryIso}/{startDate}/{endDate}"
                                    .Replace("{ultimateId}", ultimateId.ToString())
                                    .Replace("{countryIso}", countryIso)
                                    .Replace("{startDate}", startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
                                    .Replace("{endDate}", endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));


            // The request message is disposed when the using block exits, which is only after the
            // awaited MakeRequest call has finished.
            using (var req = new HttpRequestMessage(HttpMethod.Get, relativeUrl))
                {
                var response = await MakeRequest<ReportingResponse<PeakUsageProductSummaryResponse>>(req);
                // The RequestId carried by the result is logged on completion.
                Logger.DebugFormat("Finished getting peak usage summary data: requestId = {0}", response.RequestId);
                return response;
                }

            }

        /// <summary>
        /// Same path shape as the summary call but under peakusage, with optional paging and
        /// ordering; the defaults (-1, -1, null) add no query string at all.
        /// </summary>
        public async Task<ReportingResponse<PeakUsageResponse>> GetPeakUsageDataAsync(long ultimateId, string countryIso, DateTime startDate, DateTime endDate, int top = -1, int skip = -1, string orderby = null)
            {
            Logger.Debug($"Getting Peak usage data");
            try
                {
                ArgumentChecker.CheckIfNotEmpty(countryIso, "country");
                ArgumentChecker.CheckIfDefault(startDate, nameof(startDate));
                ArgumentChecker.CheckIfDefault(endDate, nameof(endDate));
                
                }
            catch (ArgumentNullException ex)
                {
                Logger.Error($"Argument exception occurred: {ex.FormatException()}");
                throw;
                }


            var relativeUrl = "peakusage/{ultimateId}/{countryIso}/{startDate}/{endDate}"
                                    .Replace("{ultimateId}", ultimateId.ToString())
                                    .Replace("{countryIso}", countryIso)
                                    .Replace("{startDate}", startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
                                    .Replace("{endDate}", endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));


            // Collects only the options the caller actually supplied; each key is added at most
            // once, so Add never meets a duplicate key.
            Dictionary<string, string> odataQueryOptions = new Dictionary<string, string>();


            // -1 is the "not given" value; zero and any other negative number are sent as given,
            // so skip = 0 still produces skip=0 in the query.
            if (top != -1)
                {
                odataQueryOptions.Add("top", top.ToString());
                }
            if (skip != -1)
                {
                odataQueryOptions.Add("skip", skip.ToString());
                }
            // Only null leaves orderby out; an empty string is not null and is sent as an empty
            // orderby value.
            if (orderby != null)
                {
                odataQueryOptions.Add("orderby", orderby);
                }
            // With no options the URL gets no "?" at all, so the default call hits the bare path.
            if (odataQueryOptions.Count > 0)
            {
                // FormUrlEncodedContent form-encodes each pair and joins them with "&", so for
                // example top 10 with orderby "name desc" yields top=10&orderby=name+desc. Reading
                // it back as a string gives the query text appended after "?". The keys are sent
                // exactly as written here.
                relativeUrl += "?" +  await new FormUrlEncodedContent(odataQueryOptions).ReadAsStringAsync();
            }


            using (var req = new HttpRequestMessage(HttpMethod.Get, relativeUrl))
                {
                var response = await MakeRequest<ReportingResponse<PeakUsageResponse>>(req);
                Logger.DebugFormat("Finished getting peak usage data: requestId = {0}", response.RequestId);
                return response;
                }

            }


        /// <summary>
        /// Narrows peak usage data to one product by adding productId as a further path segment;
        /// the paging options follow the same -1 and null rules as GetPeakUsageDataAsync.
        /// </summary>
        public async Task<ReportingResponse<PeakUsageResponse>> GetPeakUsageDataByProductAsync(long ultimateId, string countryIso, DateTime startDate, DateTime endDate, int productId, int top = -1, int skip = -1, string orderby = null)
            {
            Logger.Debug($"Getting Peak usage data by product");
            try
                {
                ArgumentChecker.CheckIfNotEmpty(countryIso, "country");
                ArgumentChecker.CheckIfDefault(startDate, nameof(startDate));
                ArgumentChecker.CheckIfDefault(endDate, nameof(endDate));
                // CheckProductId runs after the string and date checks, so with several bad
                // arguments the first failing check decides which exception is raised.
                ArgumentChecker.CheckProductId(productId);

                }
            catch (ArgumentNullException ex)
                {
                Logger.Error($"Argument exception occurred: {ex.FormatException()}");
                throw;
                }


            // productId is written with int.ToString after the dates, producing a path like
            // peakusage/{ultimateId}/{countryIso}/{start}/{end}/{productId}.
            var relativeUrl = "peakusage/{ultimateId}/{countryIso}/{startDate}/{endDate}/{productId}"
                                    .Replace("{ultimateId}", ultimateId.ToString())
                                    .Replace("{countryIso}", countryIso)
                                    .Replace("{startDate}", startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
                                    .Replace("{endDate}", endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
                                    .Replace("{productId}", productId.ToString());


            Dictionary<string, string> odataQueryOptions = new Dictionary<string, string>();

            if (top != -1)
                {
                odataQueryOptions.Add("top", top.ToString());
                }
            if (skip != -1)
                {
                odataQueryOptions.Add("skip", skip.ToString());
                }
            if (orderby != null)
                {
                odataQueryOptions.Add("orderby", orderby);
                }
            if (odataQueryOptions.Count > 0)
                {
                // Appended after the path is complete, so the query always follows the last
                // segment, productId.
                relativeUrl += "?" + await new FormUrlEncodedContent(odataQueryOptions).ReadAsStringAsync();
                }

            using (var req = new HttpRequestMessage(HttpMethod.Get, relativeUrl))
                {
                var response = await MakeRequest<ReportingResponse<PeakUsageResponse>>(req);
                Logger.DebugFormat("Finished getting peak usage data by product: requestId = {0}", response.RequestId);
                return response;
                }

            }

        /// <summary>
        /// Narrows further to one feature of a product: featureString becomes the final path
        /// segment after productId and is checked for being non-empty.
        /// </summary>
        public async Task<ReportingResponse<PeakUsageResponse>> GetPeakUsageDataByFeatureAsync(long ultimateId, string countryIso, DateTime startDate, DateTime endDate, int productId, string featureString, int top = -1, int skip = -1, string orderby = null)
            {
            Logger.Debug($"Getting Peak usage data by feature");
            try
                {
                ArgumentChecker.CheckIfNotEmpty(countryIso, "country");
                ArgumentChecker.CheckIfDefault(startDate, nameof(startDate));
                ArgumentChecker.CheckIfDefault(endDate, nameof(endDate));
                ArgumentChecker.CheckProductId(productId);
                ArgumentChecker.CheckIfNotEmpty(featureString, "featureString");

                }
            catch (ArgumentNullException ex)
                {
                Logger.Error($"Argument exception occurred: {ex.FormatException()}");
                throw;
                }


            // featureString is inserted as given with no escaping, so the caller must supply text
            // that is already valid as a single URL path segment.
            var relativeUrl = "peakusage/{ultimateId}/{countryIso}/{startDate}/{endDate}/{productId}/{featureString}"
                                    .Replace("{ultimateId}", ultimateId.ToString())
                                    .Replace("{countryIso}", countryIso)
                                    .Replace("{startDate}", startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
                                    .Replace("{endDate}", endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
                                    .Replace("{productId}", productId.ToString())
                                    .Replace("{featureString}", featureString);

            Dictionary<string, string> odataQueryOptions = new Dictionary<string, string>();

            if (top != -1)
                {
                odataQueryOptions.Add("top", top.ToString());
                }
            if (skip != -1)
                {
                odataQueryOptions.Add("skip", skip.ToString());
                }
            if (orderby != null)
                {
                odataQueryOptions.Add("orderby", orderby);
                }
            if (odataQueryOptions.Count > 0)
                {
                // Query options are appended only after featureString, so they never end up inside
                // a path segment.
                relativeUrl += "?" + await new FormUrlEncodedContent(odataQueryOptions).ReadAsStringAsync();
                }

            using (var req = new HttpRequestMessage(HttpMethod.Get, relativeUrl))
                {
                var response = await MakeRequest<ReportingResponse<PeakUsageResponse>>(req);
                Logger.DebugFormat("Finished getting peak usage data by feature: requestId = {0}", response.RequestId);
                return response;
                }

            }


        /// <summary>
        /// Hourly counterpart of GetPeakUsageDataAsync: identical checks, path shape and query
        /// rules, but under hourlyusage and returning HourlyUsageResponse data.
        /// </summary>
        public async Task<ReportingResponse<HourlyUsageResponse>> GetHourlyUsageAsync(long ultimateId, string countryIso, DateTime startDate, DateTime endDate, int top = -1, int skip = -1, string orderby = null)
            {
            Logger.Debug($"Getting Hourly usage data");
            try
                {
                ArgumentChecker.CheckIfNotEmpty(countryIso, "country");
                ArgumentChecker.CheckIfDefault(startDate, nameof(startDate));
                ArgumentChecker.CheckIfDefault(endDate, nameof(endDate));
                
                }
            catch (ArgumentNullException ex)
                {
                Logger.Error($"Argument exception occurred: {ex.FormatException()}");
                throw;
                }

            var relativeUrl = "hourlyusage/{ultimateId}/{countryIso}/{startDate}/{endDate}"
                                    .Replace("{ultimateId}", ultimateId.ToString())
                                    .Replace("{countryIso}", countryIso)
                                    .Replace("{startDate}", startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
                                    .Replace("{endDate}", endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));

            // A fresh dictionary per call keeps query options from leaking between requests made
            // on the same client instance.
            Dictionary<string, string> odataQueryOptions = new Dictionary<string, string>();

            if (top != -1)
                {
                odataQueryOptions.Add("top", top.ToString());
                }
            if (skip != -1)
                {
                odataQueryOptions.Add("skip", skip.ToString());
                }
            if (orderby != null)
                {
                odataQueryOptions.Add("orderby", orderby);
                }
            if (odataQueryOptions.Count > 0)
            {
                relativeUrl += "?" +  await new FormUrlEncodedContent(odataQueryOptions).ReadAsStringAsync();
            }


            using (var req = new HttpRequestMessage(HttpMethod.Get, relativeUrl))
                {
                var response = await MakeRequest<ReportingResponse<HourlyUsageResponse>>(req);
                Logger.DebugFormat("Finished getting Hourly usage data: requestId = {0}", response.RequestId);
                return response;
                }
            }
        /// <summary>
        /// Hourly usage for a single product; the path gains a productId segment, and the checks
        /// match GetPeakUsageDataByProductAsync.
        /// </summary>
        public async Task<ReportingResponse<HourlyUsageResponse>> GetHourlyUsageByProductAsync(long ultimateId, string countryIso, DateTime startDate, DateTime endDate, int productId, int top = -1, int skip = -1, string orderby = null)
            {

            Logger.Debug($"Getting Peak usage data by product");
            try
                {
                ArgumentChecker.CheckIfNotEmpty(countryIso, "country");
                ArgumentChecker.CheckIfDefault(startDate, nameof(startDate));
                ArgumentChecker.CheckIfDefault(endDate, nameof(endDate));
                // The productId check applies to hourly queries exactly as it does to peak
                // queries.
                ArgumentChecker.CheckProductId(productId);

                }
            catch (ArgumentNullException ex)
                {
                Logger.Error($"Argument exception occurred: {ex.FormatException()}");
                throw;
                }


            var relativeUrl = "hourlyusage/{ultimateId}/{countryIso}/{startDate}/{endDate}/{productId}"
                                    .Replace("{ultimateId}", ultimateId.ToString())
                                    .Replace("{countryIso}", countryIso)
                                    .Replace("{startDate}", startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
                                    .Replace("{endDate}", endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
                                    .Replace("{productId}", productId.ToString());

            Dictionary<string, string> odataQueryOptions = new Dictionary<string, string>();

            if (top != -1)
                {
                odataQueryOptions.Add("top", top.ToString());
                }
            if (skip != -1)
                {
                odataQueryOptions.Add("skip", skip.ToString());
                }
            if (orderby != null)
                {
                odataQueryOptions.Add("orderby", orderby);
                }
            if (odataQueryOptions.Count > 0)
                {
                relativeUrl += "?" + await new FormUrlEncodedContent(odataQueryOptions).ReadAsStringAsync();
                }

            using (var req = new HttpRequestMessage(HttpMethod.Get, relativeUrl))
                {
                var response = await MakeRequest<ReportingResponse<HourlyUsageResponse>>(req);
                Logger.DebugFormat("Finished getting Hourly usage data by product: requestId = {0}", response.RequestId);
                return response;
                }

            }
        /// <summary>
        /// Hourly usage for one product feature; productId and featureString are the last two path
        /// segments, in that order.
        /// </summary>
        public async Task<ReportingResponse<HourlyUsageResponse>> GetHourlyUsageByFeatureAsync(long ultimateId, string countryIso, DateTime startDate, DateTime endDate, int productId, string featureString, int top = -1, int skip = -1, string orderby = null)
            {
            Logger.Debug($"Getting Peak usage data by feature");
            try
                {
                ArgumentChecker.CheckIfNotEmpty(countryIso, "country");
                ArgumentChecker.CheckIfDefault(startDate, nameof(startDate));
                ArgumentChecker.CheckIfDefault(endDate, nameof(endDate));
                ArgumentChecker.CheckProductId(productId);
                // The featureString check is last, so an invalid productId is reported before an
                // empty featureString.
                ArgumentChecker.CheckIfNotEmpty(featureString, "featureString");

                }
            catch (ArgumentNullException ex)
                {
                Logger.Error($"Argument exception occurred: {ex.FormatException()}");
                throw;
                }


            var relativeUrl = "hourlyusage/{ultimateId}/{countryIso}/{startDate}/{endDate}/{productId}/{featureString}"
                                    .Replace("{ultimateId}", ultimateId.ToString())
                                    .Replace("{countryIso}", countryIso)
                                    .Replace("{startDate}", startDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
                                    .Replace("{endDate}", endDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
                                    .Replace("{productId}", productId.ToString())
                                    .Replace("{featureString}", featureString);

            Dictionary<string, string> odataQueryOptions = new Dictionary<string, string>();

            if (top != -1)
                {
                odataQueryOptions.Add("top", top.ToString());
                }
            if (skip != -1)
                {
                odataQueryOptions.Add("skip", skip.ToString());
                }
            if (orderby != null)
                {
                odataQueryOptions.Add("orderby", orderby);
                }
            if (odataQueryOptions.Count > 0)
                {
                relativeUrl += "?" + await new FormUrlEncodedContent(odataQueryOptions).ReadAsStringAsync();
                }

            using (var req = new HttpRequestMessage(HttpMethod.Get, relativeUrl))
                {
                var response = await MakeRequest<ReportingResponse<HourlyUsageResponse>>(req);
                Logger.DebugFormat("Finished getting Hourly usage data by feature: requestId = {0}", response.RequestId);
                return response;
                }

            }

        /// <summary>
        /// Takes only ultimateId, a long that cannot be null or empty, so there is no validation
        /// block and the method goes straight to building the connectedusers path.
        /// </summary>
        public async Task<ReportingResponse<ConnectedUserSummaryResponse>> GetConnectedUserSummaryAsync(long ultimateId, int top = -1, int skip = -1, string orderby = null)
            {
            Logger.Debug($"Getting Peak usage data by feature");


            // The path has a single segment for the ultimate id, so the URL is
            // connectedusers/{ultimateId} plus any query options.
            var relativeUrl = "connectedusers/{ultimateId}"
                                    .Replace("{ultimateId}", ultimateId.ToString());

            Dictionary<string, string> odataQueryOptions = new Dictionary<string, string>();

            if (top != -1)
                {
                odataQueryOptions.Add("top", top.ToString());
                }
            if (skip != -1)
                {
                odataQueryOptions.Add("skip", skip.ToString());
                }
            if (orderby != null)
                {
                odataQueryOptions.Add("orderby", orderby);
                }
            if (odataQueryOptions.Count > 0)
                {
                relativeUrl += "?" + await new FormUrlEncodedContent(odataQueryOptions).ReadAsStringAsync();
                }

            using (var req = new HttpRequestMessage(HttpMethod.Get, relativeUrl))
                {
                var response = await MakeRequest<ReportingResponse<ConnectedUserSummaryResponse>>(req);
                Logger.DebugFormat("Finished getting Hourly usage data by feature: requestId = {0}", response.RequestId);
                return response;
                }

            }

        /// <summary>
        /// Connected user details for one ultimateId within one country; the non-empty check on
        /// countryIso is its only validation.
        /// </summary>
        public async Task<ReportingResponse<ConnectedUserDetailsResponse>> GetConnectedUserDetailsAsync(long ultimateId, string countryIso, int top = -1, int skip = -1, string orderby = null)
            {
            Logger.Debug($"Getting Peak usage data by feature");

            try
                {
                ArgumentChecker.CheckIfNotEmpty(countryIso, "country");

                }
            catch (ArgumentNullException ex)
                {
                Logger.Error($"Argument exception occurred: {ex.FormatException()}");
                throw;
                }

            // countryIso follows the ultimate id segment, as in the usage paths, and is inserted
            // unescaped.
            var relativeUrl = "connectedusers/{ultimateId}/{countryIso}"
                                    .Replace("{ultimateId}", ultimateId.ToString())
                                    .Replace("{countryIso}", countryIso);

            Dictionary<string, string> odataQueryOptions = new Dictionary<string, string>();

            if (top != -1)
                {
                odataQueryOptions.Add("top", top.ToString());
                }
            if (skip != -1)
                {
                odataQueryOptions.Add("skip", skip.ToString());
                }
            if (orderby != null)
                {
                odataQueryOptions.Add("orderby", orderby);
                }
            if (odataQueryOptions.Count > 0)
                {
                relativeUrl += "?" + await new FormUrlEncodedContent(odataQueryOptions).ReadAsStringAsync();
                }

            using (var req = new HttpRequestMessage(HttpMethod.Get, relativeUrl))
                {
                var response = await MakeRequest<ReportingResponse<ConnectedUserDetailsResponse>>(req);
                Logger.DebugFormat("Finished getting Hourly usage data by feature: requestId = {0}", response.RequestId);
                return response;
                }

            }


        /// <summary>
        /// Searches contract headers by free text placed directly into the path; the non-empty
        /// check on searchCriteria is its only validation.
        /// </summary>
        public async Task<ReportingResponse<ContractHeadersResponse>> GetContractHeadersAsync(string searchCriteria, int top = -1, int skip = -1, string orderby = null)
            {
            Logger.Debug($"Getting matching Ultimate-Company Name pairs");

            try
                {
                ArgumentChecker.CheckIfNotEmpty(searchCriteria, "searchCriteria");

                }
            catch (ArgumentNullException ex)
                {
                Logger.Error($"Argument exception occurred: {ex.FormatException()}");
                throw;
                }

            // searchCriteria is substituted exactly as given, so any characters in it reach the
            // path without being escaped by this method.
            var relativeUrl = "contractheaders/{searchCriteria}"
                                    .Replace("{searchCriteria}", searchCriteria);

            Dictionary<string, string> odataQueryOptions = new Dictionary<string, string>();

            if (top != -1)
                {
                odataQueryOptions.Add("top", top.ToString());
                }
            if (skip != -1)
                {
                odataQueryOptions.Add("skip", skip.ToString());
                }
            if (orderby != null)
                {
                odataQueryOptions.Add("orderby", orderby);
                }
            if (odataQueryOptions.Count > 0)
                {
                relativeUrl += "?" + await new FormUrlEncodedContent(odataQueryOptions).ReadAsStringAsync();
                }

            using (var req = new HttpRequestMessage(HttpMethod.Get, relativeUrl))
                {
                var response = await MakeRequest<ReportingResponse<ContractHeadersResponse>>(req);
                Logger.DebugFormat("Finished getting ContractHeaders: requestId = {0}", response.RequestId);
                return response;
                }

            }

        /// <summary>
        /// Differs from the other list calls: top defaults to 100 and is always sent, there is no
        /// skip or orderby, and the result is an ApiResponseResult of a sequence rather than a
        /// ReportingResponse.
        /// </summary>
        public async Task<ApiResponseResult<IEnumerable<ContractHeadersResponse>, ApiResponseStatus>> GetContractHeadersSuggestAsync(string criteria, int top = 100)
            {
            Logger.Debug($"Getting suggestions for Ultimate-Company Name pairs");

            try
                {
                ArgumentChecker.CheckIfNotEmpty(criteria, "criteria");
                }
            catch (ArgumentNullException ex)
                {
                Logger.Error($"Argument exception occurred: {ex.FormatException()}");
                throw;
                }

            // The criteria text goes under contractheaders/suggest, so it sits one segment deeper
            // than the plain contract header search.
            var relativeUrl = "contractheaders/suggest/{suggestion}"
                                    .Replace("{suggestion}", criteria);

            Dictionary<string, string> odataQueryOptions = new Dictionary<string, string>();
            // Because top is added unconditionally, passing -1 here sends top=-1 rather than
            // omitting the option as the other methods do.
            odataQueryOptions.Add("top", top.ToString());

            // The dictionary always holds top, so "?" is always appended and there is no
            // empty-options branch.
            relativeUrl += "?" + await new FormUrlEncodedContent(odataQueryOptions).ReadAsStringAsync();

            using (var req = new HttpRequestMessage(HttpMethod.Get, relativeUrl))
                {
                var response = await MakeRequest<ApiResponseResult<IEnumerable<ContractHeadersResponse>, ApiResponseStatus>>(req);
                Logger.DebugFormat("Finished getting ContractHeaders Suggestions: requestId = {0}", response.RequestId);
                return response;
                }
            }


        /// <summary>
        /// Rewards lookups have no argument checks; both values go straight into the
        /// usagerewards/userachievements path, and the result is a UsageRewardsResponse of string.
        /// </summary>
        public async Task<UsageRewardsResponse<string>> UserAchievements(int programId, string imsId)
            {
            Logger.Debug($"Get UserAchievements by imsId");

           
            // ToString on a string returns the same string, and a null imsId throws
            // NullReferenceException at that call, before any request message is created.
            var relativeUrl = "usagerewards/userachievements/{programId}/{imsId}"
                                    .Replace("{imsId}", imsId.ToString())
                                    .Replace("{programId}", programId.ToString());
            using (var req = new HttpRequestMessage(HttpMethod.Get, relativeUrl))
                {
                var response = await MakeRequest<UsageRewardsResponse<string>>(req);
                Logger.DebugFormat("Finished getting UserAchievements  by imsId: requestId = {0}", response.RequestId);
                return response;
                }
            }

        /// <summary>
        /// Builds the template and fills it in two separate statements; the URL comes out the same
        /// as if the Replace calls were chained onto the literal.
        /// </summary>
        public async Task<UsageRewardsResponse<UserRankData>> UserRankData(int programId, string imsId)
            {
            Logger.Debug($"Get UserRankData by imsId");


            var relativeUrl = "usagerewards/userrankdata/{programId}/{imsId}";

            // imsId is replaced before programId; both are plain substitutions into the path
            // without escaping.
            relativeUrl = relativeUrl.Replace("{imsId}", imsId.ToString()).Replace("{programId}", programId.ToString());
            using (var req = new HttpRequestMessage(HttpMethod.Get, relativeUrl))
                {
                var response = await MakeRequest<UsageRewardsResponse<UserRankData>>(req);
                Logger.DebugFormat("Finished getting UserRankData by imsId: requestId = {0}", response.RequestId);
                return response;
                }
            }

        /// <summary>
        /// Here ultimateId is a string, unlike the long used by the usage queries, so it is
        /// substituted as text; the result type matches UserRankData's UsageRewardsResponse of
        /// UserRankData.
        /// </summary>
        public async Task<UsageRewardsResponse<UserRankData>> OrgRankings(int programId, string ultimateId)
            {
            Logger.Debug($"Get OrgRankings by ultimateId");


            var relativeUrl = "usagerewards/orgrankings/{programId}/{ultimateId}";

            relativeUrl = relativeUrl.Replace("{ultimateId}", ultimateId.ToString()).Replace("{programId}", programId.ToString());
            using (var req = new HttpRequestMessage(HttpMethod.Get, relativeUrl))
                {
                var response = await MakeRequest<UsageRewardsResponse<UserRankData>>(req);
                Logger.DebugFormat("Finished getting OrgRankings by ultimateId: requestId = {0}", response.RequestId);
                return response;
                }
            }

        /// <summary>
        /// Gets the response of Reporting web service.
        /// </summary>
        /// <returns>HttpResponseMessage</returns>
        HttpResponseMessage IReportingServiceClient.ReportingServicePing()
            {
            // Runs the async ping on a thread-pool thread and blocks until it finishes; that
            // thread has no synchronization context, so the awaits inside don't try to resume on
            // the caller's context while the caller is blocked. GetAwaiter().GetResult() rethrows
            // failures unwrapped rather than inside an AggregateException, though the async ping
            // already turns its own exceptions into null.
            return Task.Run(async () => await ReportingServicePing()).GetAwaiter().GetResult();
            }

        /// <summary>
        /// Sends an HTTP HEAD to the relative path "ping" through the non-generic MakeRequest and
        /// returns the raw HttpResponseMessage, with no typed body.
        /// </summary>
        public async Task<HttpResponseMessage> ReportingServicePing()
            {
            Logger.Debug($"Reporting ping");
            // Every exception, including transport failures, is logged and turned into a null
            // result, so callers check for null instead of catching.
            try
                {
                // Only the request message is disposed on exit; the returned response is not, so
                // disposing it is the caller's job.
                using (var req = new HttpRequestMessage(HttpMethod.Head, "ping"))
                    {
                    var response = await MakeRequest(req);
                    return response;
                    }
                }
            catch (Exception ex)
                {
                Logger.ErrorFormat("Ping error: {0}", ex.FormatException());
                return null;
                }
            }
        }
    }
