using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens;
using System.Net.Http;
using System.Threading.Tasks;
using Bentley.UsageLogging.ApiContracts.Alerting;
using Bentley.UsageLogging.ApiContracts.Common;
using Common.Logging;

namespace Bentley.UsageLogging.Client.Implementation
{
    /// <summary>
    /// Client of the alerting service's usage queries: realtime usage, available usage and machine lists.
    /// </summary>
    internal class AlertingClient : BaseClient, IAlertingServiceClient
    {
        public AlertingClient(string buddiKey, IUlasClientOptions options, SecurityToken token, ILog logger = null) : base(buddiKey, options, token, logger)
        {
        }

        public AlertingClient(string buddiKey, IUlasClientOptions options, AuthData authData, ILog logger = null) : base(buddiKey, options, authData, logger)
        {
        }

        private async Task<T> Get<T>(string route)
        {
            using (var req = new HttpRequestMessage(HttpMethod.Get, route))
            {
                return await MakeRequest<T>(req);
            }
        }

        /// <summary>
        /// Query parameters in order; null values are left out.
        /// </summary>
        private static string Query(string route, params object[] nameValues)
        {
            for (int i = 0; i < nameValues.Length; i += 2)
                route = NetworkHelper.AddQueryParameter(route, (string)nameValues[i], nameValues[i + 1]);
            return route;
        }

        public Task<RealtimeReportUsageByUltimateCountryResponse> GetRealtimeReportUsageAsync(long ultimateId, string country, bool isGlobal = false)
        {
            ArgumentChecker.CheckIfNotEmpty(country, "country", false);
            return Get<RealtimeReportUsageByUltimateCountryResponse>(Query("realtimeUsage/" + ultimateId + "/" + country, "isGlobal", isGlobal));
        }

        public Task<PractitionerMachineListResponse> GetPractitionerRealtimeReportUsageAsync(long ultimateId, string country)
        {
            ArgumentChecker.CheckIfNotEmpty(country, "country", false);
            return Get<PractitionerMachineListResponse>("realtimeUsage/practitioner/" + ultimateId + "/" + country);
        }

        public Task<ApiResponseResult<List<RealtimeSummaryData>, ApiResponseStatus>> GetRealtimeReportSummaryAsync(int summaryCount)
        {
            return Get<ApiResponseResult<List<RealtimeSummaryData>, ApiResponseStatus>>(Query("realtimeUsage/summary", "summaryCount", summaryCount));
        }

        public Task<AccessKeyResponse<AvailableUsageResponse>> GetAvailableUsageWithKeyAsync(string accessKey, long ultId, int prdId, string hId, string country, string fstr = null, string lng = null, string remoteSid = null, int selMasterId = 0, bool isGlobal = false)
        {
            ArgumentChecker.CheckIfNotEmpty(accessKey, "accessKey", false);
            return Get<AccessKeyResponse<AvailableUsageResponse>>(Query("availableUsageWithKey/" + Uri.EscapeDataString(accessKey),
                "ultId", ultId, "prdId", prdId, "hId", hId, "country", country, "fstr", fstr, "lng", lng, ApiParameters.RemoteSid, remoteSid, "selMasterId", selMasterId, "isGlobal", isGlobal));
        }

        public Task<AvailableUsageResponse> GetAvailableUsageAsync(long ultId, int prdId, string hId, string country, string fstr = null, string lng = null, int selMasterId = 0, Guid? imsId = null, bool isGlobal = false)
        {
            ArgumentChecker.CheckProductId(prdId);
            return Get<AvailableUsageResponse>(Query("availableUsage",
                "ultId", ultId, "prdId", prdId, "hId", hId, "country", country, "fstr", fstr, "lng", lng, "selMasterId", selMasterId, "imsId", imsId, "isGlobal", isGlobal));
        }

        public Task<AvailableUsageByUltimateResponse> GetAvailableUsageAsync(long ultimateId)
        {
            return Get<AvailableUsageByUltimateResponse>("availableUsage/" + ultimateId);
        }

        public Task<AvailableUsageResponse> GetAvailableUsageAsync(Guid practitionerLicenseId, long ultId, int prdId, string hId, string country, string fstr = null, string lng = null, int selMasterId = 0, Guid? imsId = null)
        {
            ArgumentChecker.CheckIfDefault(practitionerLicenseId, "practitionerLicenseId");
            return Get<AvailableUsageResponse>(Query("availableUsage/practitioner/" + practitionerLicenseId,
                "ultId", ultId, "prdId", prdId, "hId", hId, "country", country, "fstr", fstr, "lng", lng, "selMasterId", selMasterId, "imsId", imsId));
        }

        public Task<MachineListResponse> GetMachineListAsync(long ultId, int prdId, string fstr, string country, string lng = null)
        {
            return Get<MachineListResponse>(Query("machineList", "ultId", ultId, "prdId", prdId, "fstr", fstr, "country", country, "lng", lng));
        }

        public Task<MachineListResponse> GetMachineListByUltimateAsync(long ultId)
        {
            return Get<MachineListResponse>("machineList/" + ultId);
        }

        /// <summary>
        /// HEAD "ping"; a failure is logged and gives null.
        /// </summary>
        public HttpResponseMessage AlertingServicePing()
        {
            try
            {
                return Task.Run(async () =>
                {
                    using (var req = new HttpRequestMessage(HttpMethod.Head, "ping"))
                        return await MakeRequest(req);
                }).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                Logger.ErrorFormat("Ping error: {0}", e.FormatException());
                return null;
            }
        }
    }
}
