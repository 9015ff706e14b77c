/*
 * Reads, creates, updates and deletes named client settings, and checks reachability with a HEAD
 * ping. Each method builds a relative request path from the setting name and sends it through the
 * inherited MakeRequest helper. The two write methods share the same validation and JSON
 * serialization and differ only in the HTTP verb, PUT versus POST. The ping comes in an async form
 * and in an explicit synchronous interface form that blocks on it.
 */
using System;
using System.IdentityModel.Tokens;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Bentley.UsageLogging.ApiContracts.ClientSettings;
using Bentley.UsageLogging.ApiContracts.Common;
using Common.Logging;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.Client.Implementation
{
    internal class ClientSettingsClient : BaseClient, IClientSettingsServiceClient
    {
        public ClientSettingsClient(string buddiKey, IUlasClientOptions options, SecurityToken token, ILog logger = null) :
            base(buddiKey, options, token, logger)
        {
        }

        public ClientSettingsClient(string buddiKey, IUlasClientOptions options, AuthData authData, ILog logger = null)
            : base(buddiKey, options, authData, logger)
        {
        }

        public async Task<SingleClientSettingResponse> AddOrUpdateClientSettingPut(string settingName,
            EditClientSettingRequest request)
        {
            Logger.Debug($"Inserting new client setting");

            string content;

            // A null request or an empty SettingValue throws before any JSON is built. Only
            // JsonSerializationException is caught, logged and rethrown, so argument errors reach
            // the caller without this log entry.
            try
            {
                
                if (request == null)
                {
                    throw new ArgumentNullException(nameof(request));
                }

                ArgumentChecker.CheckIfNotEmpty(request.SettingValue, "EditClientSettingRequest.SettingValue");

                content = JsonConvert.SerializeObject(request);
            }
            catch (JsonSerializationException)
            {
                Logger.Error($"Failed to serialize {nameof(EditClientSettingRequest)}");
                throw;
            }

            // The setting name alone becomes the relative path, so for "theme" the request goes to
            // "theme".
            var endpoint = "{settingName}"
                .Replace("{settingName}", settingName);

            // The using disposes the request, and with it its string content, only after the
            // awaited response has arrived.
            using (var req = new HttpRequestMessage(HttpMethod.Put, endpoint))
            {
                req.Content = new StringContent(content, Encoding.UTF8, JsonContentType);
                return await MakeRequest<SingleClientSettingResponse>(req);
            }
        }

        public async Task<SingleClientSettingResponse> AddOrUpdateClientSetting(string settingName,
            EditClientSettingRequest request)
        {
            Logger.Debug($"Inserting new client setting");

            string content;

            try
            {
                
                if (request == null)
                {
                    throw new ArgumentNullException(nameof(request));
                }

                ArgumentChecker.CheckIfNotEmpty(request.SettingValue, "EditClientSettingRequest.SettingValue");

                content = JsonConvert.SerializeObject(request);
            }
            catch (JsonSerializationException)
            {
                Logger.Error($"Failed to serialize {nameof(EditClientSettingRequest)}");
                throw;
            }

            var endpoint = "{settingName}"
                .Replace("{settingName}", settingName);

            // Validation, serialization and path building match AddOrUpdateClientSettingPut;
            // sending with POST instead of PUT is the only difference.
            using (var req = new HttpRequestMessage(HttpMethod.Post, endpoint))
            {
                req.Content = new StringContent(content, Encoding.UTF8, JsonContentType);
                return await MakeRequest<SingleClientSettingResponse>(req);
            }
        }

        public async Task<SingleClientSettingResponse> DeleteClientSetting(string settingName)
        {
            Logger.Debug($"Inserting new client setting");

            var endpoint = "{settingName}"
                .Replace("{settingName}", settingName);
            // DELETE sends no body, and it expects the same single-setting response type as the
            // write methods.
            using (var req = new HttpRequestMessage(HttpMethod.Delete, endpoint))
            {
                return await MakeRequest<SingleClientSettingResponse>(req);
            }
        }

        public async Task<ApiResponseResult<System.Collections.Generic.IEnumerable<ClientSettingResult>, ApiResponseStatus>> GetAllClientSettings()
        {
            Logger.Debug($"Getting all client settings");

            // Unlike the other calls, this empty relative path names no setting, so the request
            // asks for the whole list.
            var endpoint = "";
            
            using (var req = new HttpRequestMessage(HttpMethod.Get, endpoint))
            {
                return await MakeRequest<ApiResponseResult<System.Collections.Generic.IEnumerable<ClientSettingResult>, ApiResponseStatus>> (req);
            }
        }

        public async Task<SingleClientSettingResponse> GetClientSetting(string settingName)
        {
            Logger.Debug($"Getting client setting");

            var endpoint = "{settingName}"
                .Replace("{settingName}", settingName);
            using (var req = new HttpRequestMessage(HttpMethod.Get, endpoint))
            {
                return await MakeRequest<SingleClientSettingResponse>(req);
            }
        }
        
        /// <summary>
        /// Callers of the synchronous interface land here. Task.Run runs the async ping on a
        /// thread-pool thread with no captured synchronization context, so blocking on GetResult
        /// does not wait for a continuation that needs this same thread. The result is null
        /// whenever the async ping failed.
        /// </summary>
        HttpResponseMessage IClientSettingsServiceClient.ClientSettingsPing()
        {
            return Task.Run(async () =>
            {
                return await this.ClientSettingsPing();
            }).GetAwaiter().GetResult();
        }
        
        public async Task<HttpResponseMessage> ClientSettingsPing()
        {
            Logger.Debug($"ClientSettings ping");

            // Any exception from building or sending the request is logged and turned into a null
            // result, so callers test for null instead of catching.
            try
            {
                // A HEAD request to "ping" asks for headers only, so the returned message carries
                // a status but no body.
                using (var req = new HttpRequestMessage(HttpMethod.Head, "ping"))
                {
                    return await MakeRequest(req);
                }
            }
            catch (Exception e)
            {
                Logger.ErrorFormat("Ping error: {0}", e.FormatException());
                return null;
            }
        }
    }
}
