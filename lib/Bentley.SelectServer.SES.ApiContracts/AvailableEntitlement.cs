namespace Bentley.SelectServer.SES.ApiContracts
{
    /// <summary>
    /// An entitlement that can be handed to the client.
    /// </summary>
    public class AvailableEntitlement
    {
    }
}
