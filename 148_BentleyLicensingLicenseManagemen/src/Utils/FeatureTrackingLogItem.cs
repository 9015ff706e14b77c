/*
 * Builds comma-joined CSV text for feature tracking. GetHeaders gives the header line with its
 * newline. EntryLine and ClientAttrsEntryLine give one row each, without a newline, in the same
 * 17-column order. Both row builders pass their arguments to Line, which formats each value with
 * the invariant culture. The client-attributes row leaves the feature id empty and writes Posting
 * as False.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Bentley.Licensing.LicenseManagement.Utils
{
    /// <summary>
    /// Rows of the feature-tracking CSV: a header, one row per marked feature, and one row
    /// carrying the client attributes (no feature id, not posted).
    /// </summary>
    public static class FeatureTrackingLogItem
    {
        /// <summary>
        /// The order of these headers must match the argument order of both Line calls, or values
        /// land under the wrong header.
        /// </summary>
        private static readonly string[] Headers =
        {
            "UltimateSAPId", "Region", "ProductId", "FeatureString", "Version", "MachineName", "MachineSID", "UserName",
            "UserSID", "ImsId", "ProjectId", "SessionId", "FeatureId", "MarkedTime", "PostingTime", "Posting", "ClientAttributes"
        };

        public static StringBuilder GetHeaders()
        {
            // Only the header line ends with a newline, so the caller adds line breaks between
            // rows.
            return new StringBuilder(string.Join(",", Headers)).AppendLine();
        }

        public static string EntryLine(long ultimateSapId, string region, int productId, string featureString, long version,
            string machineName, string machineSid, string userName, string userSid, Guid imsId, object projectId, Guid sessionId,
            Guid featureId, DateTime markedTime, DateTime postingTime, bool posting, string clientAttributes)
        {
            return Line(ultimateSapId, region, productId, featureString, version, machineName, machineSid, userName, userSid,
                imsId, projectId, sessionId, featureId, markedTime, postingTime, posting, clientAttributes);
        }

        public static string ClientAttrsEntryLine(long ultimateSapId, string region, int productId, string featureString, long version,
            string machineName, string machineSid, string userName, string userSid, Guid imsId, object projectId, Guid sessionId,
            DateTime markedTime, DateTime postingTime, string clientAttributes)
        {
            // An empty string stands in the FeatureId column, and Posting is always False for this
            // row.
            return Line(ultimateSapId, region, productId, featureString, version, machineName, machineSid, userName, userSid,
                imsId, projectId, sessionId, string.Empty, markedTime, postingTime, false, clientAttributes);
        }

        private static string Line(params object[] values)
        {
            // DateTime values are written to the second in "yyyy-MM-dd HH:mm:ss", with no zone
            // marker, so their Kind is lost. Other values go through Convert.ToString: a null
            // becomes an empty field and a bool becomes "True" or "False".
            return string.Join(",", values.Select(v => v is DateTime time
                ? time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
                : Convert.ToString(v, CultureInfo.InvariantCulture)));
        }
    }
}
