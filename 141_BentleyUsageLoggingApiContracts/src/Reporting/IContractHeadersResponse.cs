using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <remarks>
    /// Do *NOT* use Newtonsoft.Json in the contracts. 
    /// KnownType TransferObject in the current DataService .Net Client Implementation incompatible with Newtonsoft attributes.
    /// </remarks>
    public interface IContractHeadersResponse
    {
        /// <summary>Ultimate id</summary>
        string UltimateId { get; set; }
        
        /// <summary>Organization name</summary>
        string OrganizationName { get; set; }
    }
}
