/*
 * Marks a product as running in production or non-production mode.
 */
namespace Bentley.Licensing.LicenseManagement
{
    public enum ProductMode
    {
        Production = 0,
        NonProduction = 1,
    }
}
