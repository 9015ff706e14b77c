namespace Bentley.Discovery.Buddi.Client
{
    /// <summary>
    /// Gives the region code that UrlCache uses when a lookup names no region.
    /// </summary>
    public interface IBuddiRegionCodeGetter
    {
        int GetBuddiRegionCode();
    }
}
