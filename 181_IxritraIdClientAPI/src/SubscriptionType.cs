/*
 * Lists two subscription kinds; as the first member, Named has the value 0.
 */
namespace Ixritra.Id.Client.API
{
    public enum SubscriptionType
    {
        Named,
        Shared,
    }
}
