using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <summary>
    /// Represents the connected user summary to retried by reporting API.
    /// </summary>
    /// <remarks>For reporting API users will request connected user details.</remarks>
    public class ConnectedUserSummaryRequest : SearchRequest
    {
        /// <summary>
        /// Gets the organization Ultimate Id as reported by the client computer that is logging checkouts.
        /// </summary>
        public Int64 UltimateId { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectedUserSummaryRequest" /> class.
        /// </summary>
        /// <param name="requestId">The Guid that uniquely identifies the request.</param>
        /// <param name="ultimateId">The organization Ultimate ID as reported by the client computer. Default value is zero.</param>
        /// <param name="top">The number of top rows to return for this execution of this query. Optional</param>
        /// <param name="skip">The number of rows to skip for this execution of this query. Optional</param>
        /// <param name="orderBy">The collection of column names to order the return data. Optional</param>
        public ConnectedUserSummaryRequest(Guid requestId, Int64 ultimateId, int? top = null, int? skip = null, IEnumerable<string> orderBy = null) : base(requestId, top, skip, orderBy)
        {
            // The value is stored as given, with no range check; the documented default of zero
            // passes through unchanged.
            UltimateId = ultimateId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectedUserSummaryRequest" /> class.
        /// </summary>
        /// <param name="requestId">The Guid that uniquely identifies the request.</param>
        /// <param name="queryString">A collection of key/value pairs previously sent in <see cref="SearchRequest.QueryString" />.</param>
        /// <param name="ultimateId">The organization Ultimate ID as reported by the client computer. Default value is zero.</param>
        public ConnectedUserSummaryRequest(Guid requestId, IEnumerable<KeyValuePair<string, string>> queryString, Int64 ultimateId) : base(requestId, queryString)
        {
            // In this constructor, top, skip and order come from the earlier query string through
            // the base class; only the organisation id is set here.
            UltimateId = ultimateId;
        }
    }
}
