namespace Bentley.FENLERIO.Licensing.Client
{
    public sealed class CCBuddiRegion
    {
        private static int PROD = 1;

        public static bool IsNonProductionCode(int regionCode)
        {
            // Every code other than 1, including zero and negatives, counts as non-production.
            return regionCode != PROD;
        }
    }
}
