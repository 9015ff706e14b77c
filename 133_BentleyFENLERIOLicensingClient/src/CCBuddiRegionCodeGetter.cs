/*
 * Adapts CCBuddiRegion.GetCode to IBuddiRegionCodeGetter, and Setup registers a new instance with
 * UrlCache.
 */
using Bentley.Discovery.Buddi.Client;

namespace Bentley.FENLERIO.Licensing.Client
{
    public class CCBuddiRegionCodeGetter : IBuddiRegionCodeGetter
    {
        public int GetBuddiRegionCode()
        {
            // Asks CCBuddiRegion on every call and keeps no copy.
            return CCBuddiRegion.GetCode();
        }

        public static void Setup()
        {
            UrlCache.SetBuddiRegionGetter(new CCBuddiRegionCodeGetter());
        }
    }
}
