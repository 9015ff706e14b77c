namespace Bentley.Licensing.LicenseManagement
{
    /// <summary>
    /// Default covers requests that are neither on behalf of someone else nor from a server.
    /// </summary>
    public enum PolicyRequestType
    {
        Default = 0, // Not OnBehalfOf, not server
        OnBehalfOf = 1,
        Server = 2
    }
}
