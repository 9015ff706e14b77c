using System;
using System.Collections.Generic;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <summary>
    /// Represents the hourly usage request for our reporting API.
    /// </summary>
    /// <remarks>For reporting API users will request hourly usage.</remarks>
    public class HourlyUsageRequest : SearchRequest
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
        /// Gets the start date for which to retrieve the hourly usage.
        /// </summary>
        public DateTime StartDate { get; private set; }

        /// <summary>
        /// Gets the end date for which to retrieve the hourly usage.
        /// </summary>
        public DateTime EndDate { get; private set; }

        /// <summary>
        /// Gets the Product Id for which to retrieve the hourly usage.
        /// </summary>
        public int? ProductId { get; private set; }

        /// <summary>
        /// Gets the Feature for which to retrieve the hourly usage.
        /// </summary>
        public string FeatureString { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="HourlyUsageRequest" /> class.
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
        public HourlyUsageRequest(Guid requestId, Int64 ultimateId, string countryIso, DateTime startDate, DateTime endDate, int? productId = null, string featureString = null, int? top = null, int? skip = null, IEnumerable<string> orderBy = null) : base(requestId, top, skip, orderBy)
        {
            // StartDate and EndDate are stored without checking that start comes before end, and
            // without any conversion of DateTime kind.
            UltimateId = ultimateId;
            CountryISO = countryIso;
            // An inverted range is passed on as is, so its handling depends on the query that uses
            // these values.
            StartDate = startDate;
            EndDate = endDate;
            // Null ProductId and FeatureString mean no filter was given, as the optional defaults
            // show.
            ProductId = productId;
            FeatureString = featureString;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HourlyUsageRequest" /> class.
        /// </summary>
        /// <param name="requestId">The Guid that uniquely identifies the request.</param>
        /// <param name="queryString">A collection of key/value pairs previously sent in <see cref="SearchRequest.QueryString" />.</param>
        /// <param name="ultimateId">The organization Ultimate ID as reported by the client computer. Default value is zero.</param>
        /// <param name="countryIso">The organization Country ISO as reported by the client computer.</param>
        /// <param name="startDate">Start date for the request.</param>
        /// <param name="endDate">End date for the request.</param>
        /// <param name="productId">Product id(Optinoal).</param>
        /// <param name="featureString">Feature string(optional).</param>
        public HourlyUsageRequest(Guid requestId, IEnumerable<KeyValuePair<string, string>> queryString, Int64 ultimateId, string countryIso, DateTime startDate, DateTime endDate, int? productId = null, string featureString = null) : base(requestId, queryString)
        {
            // This constructor restores paging from the query string through the base class but
            // takes the same filters, so both construction paths must stay in step.
            UltimateId = ultimateId;
            CountryISO = countryIso;
            // As in the other constructor, the date range is not checked here.
            StartDate = startDate;
            EndDate = endDate;
            // Null product and feature remain null.
            ProductId = productId;
            FeatureString = featureString;
        }
    }
}
