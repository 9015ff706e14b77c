using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using System.Web.Http;
using Bentley.UsageLogging.ApiContracts.Common;

namespace Bentley.UsageLogging.ApiContracts.ClientSettings
{
    /// <summary>
    /// Zero for success and negative for failure.
    /// </summary>
    public enum ClientSettingResponseStatus
    {
        Success = 0,
        Failure = -1
    }

    /// <summary>
    /// CRUD for named client settings, plus a ping.
    /// </summary>
    public interface IClientSettingsServiceClient
    {
        /// <summary>
        /// Adds a client setting
        /// </summary>
        Task<SingleClientSettingResponse> AddOrUpdateClientSetting(string settingName, EditClientSettingRequest setting);

        /// <summary>
        /// Adds or update a client setting.
        /// </summary>
        Task<SingleClientSettingResponse> AddOrUpdateClientSettingPut(string settingName, EditClientSettingRequest setting);

        /// <summary>
        /// Retrieves all client settings, with optional overlay available
        /// </summary>
        Task<ApiResponseResult<IEnumerable<ClientSettingResult>, ApiResponseStatus>> GetAllClientSettings();

        /// <summary>
        /// Gets a particular client setting
        /// </summary>
        Task<SingleClientSettingResponse> GetClientSetting(string settingName);

        /// <summary>
        /// Deletes a client setting
        /// </summary>
        Task<SingleClientSettingResponse> DeleteClientSetting(string settingName);

        /// <summary>
        /// Test the connection to a specific service host, independent of the proxy host that this client is using.
        /// </summary>
        HttpResponseMessage ClientSettingsPing();
    }


}
