namespace Bentley.UsageLogging.ApiContracts.Location
{
    using System.Net.Http;
    using System.Threading.Tasks;

    /// <summary>
    /// A client interface for the usage log Location Service.
    /// </summary>
    public interface ILocationServiceClient
    {
       /// <summary>
       /// Method to retrieve an endpoint to send usage log to
       /// </summary>
       /// <param name="ultId">ult id</param>
       /// <param name="lng">language</param>
       /// <param name="prdId">product id</param>
       /// <param name="clientId">client id (guid)</param>
       /// <returns>LogPostingEndpointResponse</returns>
       Task<LogPostingEndpointResponse> GetUsageLogLocationAsync(long ultId, string lng, int prdId, string clientId);

        /// <summary>
        /// Method to retrieve an endpoint to send feature log to
        /// No need for featureString paramater at the moment, feature logs are stored per ultimate
        /// product id and client id
        /// </summary>
        /// <param name="ultId">ult id</param>
        /// <param name="lng">language</param>
        /// <param name="prdId">product id</param>
        /// <param name="clientId">client id (guid)</param>
        /// <returns>LogPostingEndpointResponse</returns>
        Task<LogPostingEndpointResponse> GetFeatureLogLocationAsync(long ultId, string lng, int prdId, string clientId);

        /// <summary>
        /// Method to retrieve an endpoint container to send multiple SES formatted logs to
        /// </summary>
        /// <param name="ultId">ult id</param>
        /// <param name="lng">language</param>
        /// <param name="prdId">product id</param>
        /// <returns>LogPostingEndpointResponse</returns>
        Task<LogPostingBulkEndpointResponse> GetDeployedSesLogLocationAsync(long ultId, string lng, int prdId);

        /// <summary>
        /// Confirms a usage log posting request to be resolved by location service
        /// </summary>
        /// <param name="request">Confirmation request object</param>
        /// <returns>
        /// ILogPostingConfirmationResponse
        /// </returns>
        Task<LogPostingConfirmationResponse> ConfirmUsageLogPostingAsync(LogPostingConfirmationRequest request);

        /// <summary>
        /// Confirms a feature log posting request to be resolved by location service
        /// </summary>
        /// <param name="request">Confirmation request object</param>
        /// <returns>ILogPostingConfirmationResponse</returns>
        Task<LogPostingConfirmationResponse> ConfirmFeatureLogPostingAsync(LogPostingConfirmationRequest request);

        /// <summary>
        /// LocationService Ping
        /// </summary>
        /// <returns>
        /// Pong in form of string
        /// </returns>
        HttpResponseMessage LocationServicePing();
    }
}
