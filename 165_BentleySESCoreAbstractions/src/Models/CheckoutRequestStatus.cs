using System;

namespace Bentley.SES.Core.Abstractions.Models
{
    /// <summary>
    /// Result of a checkout check; defaults give a denied result with no end date and an empty
    /// reason, so unset fields never come back null.
    /// </summary>
    public class CheckoutRequestStatus
    {
        /// <summary>
        /// Indicates whether allow checkout the license from the Entitlement server.
        /// </summary>
        public bool Allowed { get; set; }

        /// <summary>
        /// Provide the last license end date
        /// </summary>
        public DateTime EndDate { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Provide the message from the Entitlement server to the client application
        /// </summary>
        public string ReasonPhrase { get; set; } = string.Empty;
    }
}
