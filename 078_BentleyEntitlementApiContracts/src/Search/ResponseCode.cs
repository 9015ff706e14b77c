namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// Result code of an entitlement API request: errors are negative, informational codes positive.
    /// </summary>
    public enum ResponseCode
    {
        Failure = -1,
        Success = 0,
        Queued = 1,
        InProgress = 2
    }
}
