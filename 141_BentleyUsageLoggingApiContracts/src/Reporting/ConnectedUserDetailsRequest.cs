using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;


namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <summary>
    /// Represents the detail for a connected user for our reporting API.
    /// </summary>
    /// <remarks>For reporting API users will request connected user details.</remarks>
    public class ConnectedUserDetailsRequest : SearchRequest
    {
        /// <summary>
        /// Gets the organization Ultimate Id as reported by the client computer that is logging checkouts.
        /// </summary>
        public Int64 UltimateId { get; private set; }

        /// <summary>
        /// Gets the organization country iso as reported by the client computer that is logging checkouts.
        /// </summary>
        public string CountryIso { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectedUserDetailsRequest" /> class.
        /// </summary>
        /// <param name="requestId">The Guid that uniquely identifies the request.</param>
        /// <param name="ultimateId">The organization Ultimate ID as reported by the client computer. Default value is zero.</param>
        /// <param name="countryIso">The organization Country ISO as reported by the client computer.</param>
        /// <param name="top">The number of top rows to return for this execution of this query. Optional</param>
        /// <param name="skip">The number of rows to skip for this execution of this query. Optional</param>
        /// <param name="orderBy">The collection of column names to order the return data. Optional</param>
        public ConnectedUserDetailsRequest(Guid requestId, Int64 ultimateId, string countryIso, int? top = null, int? skip = null, IEnumerable<string> orderBy = null) : base(requestId, top, skip, orderBy)
        {
            // The value is stored as given; nothing here checks that it is positive, so the
            // documented default of zero reaches the query unchanged.
            UltimateId = ultimateId;
            // A null or empty country code is kept as is, so any filtering on it is decided where
            // the query runs.
            CountryIso = countryIso;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectedUserDetailsRequest" /> class.
        /// </summary>
        /// <param name="requestId">The Guid that uniquely identifies the request.</param>
        /// <param name="queryString">A collection of key/value pairs previously sent in <see cref="SearchRequest.QueryString" />.</param>
        /// <param name="ultimateId">The organization Ultimate ID as reported by the client computer. Default value is zero.</param>
        /// <param name="countryIso">The organization Country ISO as reported by the client computer.</param>
        public ConnectedUserDetailsRequest(Guid requestId, IEnumerable<KeyValuePair<string, string>> queryString, Int64 ultimateId, string countryIso) : base(requestId, queryString)
        {
            // The query-string path sets paging through the base class, so only the organisation
            // filters are assigned here, in the same way as the other constructor.
            UltimateId = ultimateId;
            // A null country code is stored unchanged, as in the paging constructor.
            CountryIso = countryIso;
        }
    }
}
