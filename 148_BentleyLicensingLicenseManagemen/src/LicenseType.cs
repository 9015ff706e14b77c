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
        CFSNoPolicy = 12
    }
}
