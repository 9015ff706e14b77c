/*
 * Declares asynchronous set, get and remove operations for alerting configuration, each overloaded
 * at three scopes: ultimate and country, then adding a product id, then adding a feature string.
 */
namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    using System.Threading.Tasks;

    using Bentley.UsageLogging.ApiContracts.Common;

    public interface IAlertingAdminServiceClient
    {
        /// <summary>
        /// Each narrower overload keeps the ultimate id and country first and only appends
        /// parameters before the configuration.
        /// </summary>
        Task<ApiResponse> SetAlertingConfiguration(long ultimateId, string country, AlertingConfiguration alertingConfig);
        Task<ApiResponse> SetAlertingConfiguration(long ultimateId, string country, int productId, AlertingConfiguration alertingConfig);
        Task<ApiResponse> SetAlertingConfiguration(long ultimateId, string country, int productId, string featureString, AlertingConfiguration alertingConfig);

        /// <summary>
        /// Get wraps the configuration in a result with an ApiResponseStatus, while Set and Remove
        /// return a plain ApiResponse.
        /// </summary>
        Task<ApiResponseResult<AlertingConfiguration, ApiResponseStatus>> GetAlertingConfiguration(long ultimateId, string country);
        Task<ApiResponseResult<AlertingConfiguration, ApiResponseStatus>> GetAlertingConfiguration(long ultimateId, string country, int productId);
        Task<ApiResponseResult<AlertingConfiguration, ApiResponseStatus>> GetAlertingConfiguration(long ultimateId, string country, int productId, string featureString);

        /// <summary>
        /// The Remove overloads are listed narrowest first, the reverse order of Set and Get.
        /// </summary>
        Task<ApiResponse> RemoveAlertingConfiguration(long ultimateId, string country, int productId, string featureString);
        Task<ApiResponse> RemoveAlertingConfiguration(long ultimateId, string country, int productId);
        Task<ApiResponse> RemoveAlertingConfiguration(long ultimateId, string country);
    }
}
