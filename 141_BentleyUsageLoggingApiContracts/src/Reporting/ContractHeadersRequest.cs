using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <summary>
    /// Represents the contract headers request used by reporting API to retrieve contract header details. 
    /// </summary>
    /// <remarks>For reporting API users will search for organization's contract header with UltimateId or Name or CountryISO.</remarks>
    public class ContractHeadersRequest : SearchRequest
    {
        /// <summary>
        /// Gets the seraching criteria could be org UltimateId or Org name or Country ISO.
        /// </summary>
        public string SearchCriteria { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContractHeadersRequest" /> class.
        /// </summary>
        /// <param name="requestId">The Guid that uniquely identifies the request.</param>
        /// <param name="searchCriteria">Organization's UltimateId or Organization Name or CountryISO </param>
        /// <param name="top">The number of top rows to return for this execution of this query. Optional</param>
        /// <param name="skip">The number of rows to skip for this execution of this query. Optional</param>
        /// <param name="orderBy">The collection of column names to order the return data. Optional</param>
        public ContractHeadersRequest(Guid requestId, string searchCriteria, int? top = null, int? skip = null, IEnumerable<string> orderBy = null) : base(requestId, top, skip, orderBy)
        {
            // The single criteria string may hold an ultimate id, a name or a country code; it is
            // stored without parsing, so the searching side decides which it is.
            SearchCriteria = searchCriteria;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContractHeadersRequest" /> class.
        /// </summary>
        /// <param name="requestId">The Guid that uniquely identifies the request.</param>
        /// <param name="queryString">A collection of key/value pairs previously sent in <see cref="SearchRequest.QueryString" />.</param>
        /// <param name="searchCriteria">Organization's UltimateId or Organization Name or CountryISO </param>
        public ContractHeadersRequest(Guid requestId, IEnumerable<KeyValuePair<string, string>> queryString, string searchCriteria) : base(requestId, queryString)
        {
            // In this constructor the paging comes from the earlier query string through the base
            // class; the criteria is stored as given, null included.
            SearchCriteria = searchCriteria;
        }
    }
}
