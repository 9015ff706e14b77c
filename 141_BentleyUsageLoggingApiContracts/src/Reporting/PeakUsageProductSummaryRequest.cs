using System;
using System.Collections.Generic;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <summary>
    /// Represents the PeakUsageProductSummary request for our reporting API.
    /// </summary>
    /// <remarks>For reporting API users will request PeakUsageProductSummary.</remarks>
    public class PeakUsageProductSummaryRequest : SearchRequest
    {
        /// <summary>
        /// Gets the organization Ultimate Id as reported by the client computer that is logging checkouts.
        /// </summary>
        public Int64 UltimateId { get; private set; }

        /// <summary>
        /// Gets the organization's country iso as reported by the client computer that is logging checkouts.
        /// </summary>
        public string CountryISO { get; private set; }

        /// <summary>
        /// Gets the start date for which to retrieve the PeakUsageProductSummary.
        /// </summary>
        public DateTime StartDate { get; private set; }

        /// <summary>
        /// Gets the end date for which to retrieve the PeakUsageProductSummary.
        /// </summary>
        public DateTime EndDate { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PeakUsageProductSummaryRequest" /> class.
        /// </summary>
        /// <param name="requestId">The Guid that uniquely identifies the request.</param>
        /// <param name="ultimateId">The organization Ultimate ID as reported by the client computer. Default value is zero.</param>
        /// <param name="countryIso">The organization Country ISO as reported by the client computer.</param>
        /// <param name="startDate">Start date for the request.</param>
        /// <param name="endDate">End date for the request.</param>
        /// <param name="top">The number of top rows to return for this execution of this query. Optional</param>
        /// <param name="skip">The number of rows to skip for this execution of this query. Optional</param>
        /// <param name="orderBy">The collection of column names to order the return data. Optional</param>
        public PeakUsageProductSummaryRequest(Guid requestId, Int64 ultimateId, string countryIso, DateTime startDate, DateTime endDate, int? top = null, int? skip = null, IEnumerable<string> orderBy = null) : base(requestId, top, skip, orderBy)
        {
            // The range is stored without checking order or kind, and a zero ultimate id is not
            // rejected.
            UltimateId = ultimateId;
            CountryISO = countryIso;
            // Unlike the peak usage request, this one takes no product or feature filter, since
            // the response groups every product.
            StartDate = startDate;
            EndDate = endDate;
        }
    }
}
