/*
 * Carries the admin email address for practitioner notifications.
 */
namespace Bentley.Entitlement.ApiContracts.PolicyService
{
    public class SendPractitionerNotificationPayload
    {
        public string AdminEmail { get; set; }
    }
}
