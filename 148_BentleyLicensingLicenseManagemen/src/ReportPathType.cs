namespace Bentley.Licensing.LicenseManagement
{
    /// <summary>
    /// The path a usage report takes: the standard heartbeat, straight away (hot), later from the
    /// saved logs (cold), without a policy in client fallback mode, for a usage that was not yet
    /// open, or when resolving a checkout.
    /// </summary>
    public enum ReportPathType
    {
        Standard = 0,
        Hot = 1,
        Cold = 2,
        CFSNoPolicy = 3,
        NotAlreadyOpen = 4,
        ResolveCheckout = 5,
        Checkout = 6
    }
}
