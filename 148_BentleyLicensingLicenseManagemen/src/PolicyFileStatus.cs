/*
 * Outcome of a checkout policy lookup, as returned by ICheckoutResolver.GetCheckoutStatus.
 */
namespace Bentley.Licensing.LicenseManagement
{
    public enum PolicyFileStatus
    {
        Error = -1,
        Valid = 0,
        Expired = 1,
        NotFound = 2,
        Invalid = 3
    }
}
