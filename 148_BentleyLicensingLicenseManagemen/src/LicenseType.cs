namespace Bentley.Licensing.LicenseManagement
{
    /// <summary>
    /// Numeric values are fixed; reordering would change the meaning of any value already stored or
    /// exchanged.
    /// </summary>
    public enum LicenseType
    {
        Error = -1,
        Unknown = 0,
        Commercial = 1,
        Academic = 2,
        HomeUse = 3,
        NonCommercial = 4,
        Trial = 5,
        Evaluation = 6,
        EvalAndComm = 7,
        Practitioner = 8,
        Student = 9,
        NonProduction = 10,
        CFSPolicy = 11,
        CFSNoPolicy = 12,
        None = Unknown,
        // Newer types, and the older ones that a client without a version is given instead.
        NamedUserTimeLicense = 13,
        NamedUserConnectorLicense = 14,
        CheckoutLicense = 15,
        CheckinReturnedLicense = 16,
        StandAlone = 17,
        NetworkNamedUser = 18,
        DesktopNamedUser = 19,
        CloudConcurrent = 20
    }
}
