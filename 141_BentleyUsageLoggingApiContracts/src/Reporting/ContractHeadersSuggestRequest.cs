using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <summary>
    /// Represents the contract headers suggest request used by reporting API to retrieve contract headers. 
    /// </summary>
    /// <remarks>For reporting API users will get suggestions for organization's contract headers by UltimateId or Name or CountryISO.</remarks>
    public class ContractHeadersSuggestRequest
    {
        /// <summary>
        /// Gets the maximum number of rows to return in next execution of this query.
        /// </summary>
        public int? Top { get; set; }

        /// <summary>
        /// Gets the search criteria: organization's UltimateId or Organization Name or CountryISO.
        /// </summary>
        public string Criteria { get; private set; }

        /// <summary>
        /// Gets the Guid that identifies the request.
        /// </summary>
        public Guid RequestId { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContractHeadersSuggestRequest" /> class.
        /// </summary>
        /// <param name="reqeustId">Guid that uniquely identifies this request.</param>
        /// <param name="criteria">Organization's UltimateId or Organization Name or CountryISO.</param>
        /// <param name="top">The number of top rows to return for this execution of this query. Optional</param>
        public ContractHeadersSuggestRequest(Guid reqeustId, string criteria, int? top = null)
        {
            // This request is not a SearchRequest, so it has no skip or order; Top alone limits
            // the suggestions, and null leaves the limit to the handler.
            Top = top;
            // The criteria is stored as given, without trimming or a null check.
            Criteria = criteria;
            RequestId = reqeustId;
        }
    }
}
