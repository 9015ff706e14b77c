// Stand-in for the licence server client's trial and offline day count (more of LicenseClient.cs): there is no
// licence server, so no licence has days left and the call fails (-1).
namespace Bentley.SelectServer.Client
{
    public static partial class LicenseClient
    {
        /// <summary>Days until a trial or offline licence is disabled, and until it must be reassessed: none here.</summary>
        public static int GetDaysUntilDisabled(ref uint daysCount, ref uint reassessmentDaysCount, int productId, string serverName)
        {
            daysCount = 0;
            reassessmentDaysCount = 0;
            return (int)LicenseStatus.Error;
        }
    }
}
