namespace Bentley.SelectServer.SES.ApiContracts
{
    /// <summary>
    /// Whether a product is entitled for a user.
    /// </summary>
    public enum EntitlementStatus
    {
    }
}
