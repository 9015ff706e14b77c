/*
 * API call status: Success is zero and the failure values are negative.
 */
namespace Bentley.Entitlement.PolicyEntities
{
    public enum ApiResponseStatus
    {
        Success = 0,
        Failure = -1,
        NotFound = -2,
    }
}
