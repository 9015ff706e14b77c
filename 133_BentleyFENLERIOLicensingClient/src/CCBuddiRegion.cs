using System;

namespace Bentley.FENLERIO.Licensing.Client
{
    public sealed class CCBuddiRegion
    {
        private static int PROD = 1;
        private static readonly Lazy<CCLicenseClient> s_client = new Lazy<CCLicenseClient>(() => new CCLicenseClient());

        public static bool IsNonProductionCode(int regionCode)
        {
            // Every code other than 1, including zero and negatives, counts as non-production.
            return regionCode != PROD;
        }

        /// <summary>
        /// The region the connection client works in; production when the client can't be asked.
        /// </summary>
        public static int GetCode()
        {
            try
            {
                return s_client.Value.GetBuddiRegion();
            }
            catch (Exception)
            {
                return PROD;
            }
        }
    }
}
