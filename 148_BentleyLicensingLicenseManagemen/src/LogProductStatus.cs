namespace Bentley.Licensing.LicenseManagement
{
    /// <summary>
    /// Product states stored beside LicenseStatus values for alerting; numbered apart from them.
    /// </summary>
    public enum LogProductStatus
    {
        AlertingBlocked = 201,
        Overage = 202,
        AllUsersAreUsingProduct = 203
    }

    /// <summary>How a feature reached the engine; a key-in names it by hand.</summary>
    public enum FeatureParsingType
    {
        keyin = 0
    }
}
