namespace Bentley.UsageLogging.ApiContracts.Common
{
    /// <summary>
    /// Regular API response
    /// </summary>
    public class ApiResponse : ApiResponseBase<ApiResponseStatus>
    {
    }
}
