using System;
using System.Collections.Generic;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <summary>
    /// Represents the peak usage request for our reporting API.
    /// </summary>
    /// <remarks>For reporting API users will request peak usage.</remarks>
    public class PeakUsageRequest : SearchRequest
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
        /// Gets the start date for which to retrieve the peak usage.
        /// </summary>
        public DateTime StartDate { get; private set; }

        /// <summary>
        /// Gets the end date for which to retrieve the peak usage.
        /// </summary>
        public DateTime EndDate { get; private set; }

        /// <summary>
        /// Gets the Product Id for which to retrieve the peak usage.
        /// </summary>
        public int? ProductId { get; private set; }

        /// <summary>
        /// Gets the Feature for which to retrieve the peak usage.
        /// </summary>
        public string FeatureString { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PeakUsageRequest" /> class.
        /// </summary>
        /// <param name="requestId">The Guid that uniquely identifies the request.</param>
        /// <param name="ultimateId">The organization Ultimate ID as reported by the client computer. Default value is zero.</param>
        /// <param name="countryIso">The organization Country ISO as reported by the client computer.</param>
        /// <param name="startDate">Start date for the request.</param>
        /// <param name="endDate">End date for the request.</param>
        /// <param name="productId">Product id(Optional).</param>
        /// <param name="featureString">Feature string(optional).</param>
        /// <param name="top">The number of top rows to return for this execution of this query. Optional</param>
        /// <param name="skip">The number of rows to skip for this execution of this query. Optional</param>
        /// <param name="orderBy">The collection of column names to order the return data. Optional</param>
        public PeakUsageRequest(Guid requestId, Int64 ultimateId, string countryIso, DateTime startDate, DateTime endDate, int? productId = null, string featureString = null, int? top = null, int? skip = null, IEnumerable<string> orderBy = null) : base(requestId, top, skip, orderBy)
        {
            // The values are stored without checks; the range is not validated, and a zero
            // ultimate id is not rejected.
            UltimateId = ultimateId;
            CountryISO = countryIso;
            // StartDate and EndDate are DateTime, while the response uses DateTimeOffset for
            // UsageDate, so any change of offset happens elsewhere.
            StartDate = startDate;
            EndDate = endDate;
            // Null ProductId and FeatureString mean no product or feature filter.
            ProductId = productId;
            FeatureString = featureString;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PeakUsageRequest" /> class.
        /// </summary>
        /// <param name="requestId">The Guid that uniquely identifies the request.</param>
        /// <param name="queryString">A collection of key/value pairs previously sent in <see cref="SearchRequest.QueryString" />.</param>
        /// <param name="ultimateId">The organization Ultimate ID as reported by the client computer. Default value is zero.</param>
        /// <param name="countryIso">The organization Country ISO as reported by the client computer.</param>
        /// <param name="startDate">Start date for the request.</param>
        /// <param name="endDate">End date for the request.</param>
        /// <param name="productId">Product id(Optinoal).</param>
        /// <param name="featureString">Feature string(optional).</param>
        public PeakUsageRequest(Guid requestId, IEnumerable<KeyValuePair<string, string>> queryString, Int64 ultimateId, string countryIso, DateTime startDate, DateTime endDate, int? productId = null, string featureString = null) : base(requestId, queryString)
        {
            // This constructor restores paging from the earlier query string through the base
            // class; its filters match the paging constructor.
            UltimateId = ultimateId;
            CountryISO = countryIso;
            StartDate = startDate;
            EndDate = endDate;
            ProductId = productId;
            // A null feature string is stored as is.
            FeatureString = featureString;
        }
    }
}
