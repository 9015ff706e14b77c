namespace Bentley.Licensing.LicenseManagement
{
    /// <summary>
    /// The numeric values may be compared or stored elsewhere, so keep them fixed.
    /// </summary>
    public enum LicenseStatus
    {
        /// <summary>
        /// Negative marks failure, separate from the 90 and 100 ranges of real states.
        /// </summary>
        Error = -1,
        CheckedOut = 90,
        Evaluation = 91,
        Ok = 101,
        Offline = 102,
        Expired = 105,
        AccessDenied = 106,
        DisabledByLogSend = 107,
        DisabledByPolicy = 108,
        Trial = 109,
        NotEntitled = 110,
        // Entitled is the service's name for Ok; the others are states the service folds or hides.
        Entitled = Ok,
        UpgradeMajor = 111,
        UpgradeMinor = 112,
        Retry = 113,
        FreeOfCharge = 114,
        ProductUsageLimitExceeded = 115,
        ProductUsageLimitReached = 116,
        UnknownError = 117,
        UpgradeRequired = 118,
        ClientUpgradeRequired = 119,
        NotCompatible2 = 120
    }
}
