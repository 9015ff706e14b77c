using System.Collections.Generic;

namespace Bentley.Entitlement.ApiContracts.PolicyService
{
    /// <summary>
    /// Request data for cosmosdb 
    /// </summary>
    public class CosmosDbRequestData
    {
        /// <summary>
        /// Collection name
        /// </summary>
        public string CollectionName { get; set; }

        /// <summary>
        /// Documents Ids
        /// </summary>
        public List<string> DocumentsIds { get; set; }
    }

    /// <summary>
    /// Request data for cosmosdb upsert operation
    /// </summary>
    public class CosmosDbUpsertRequestData
    {
        /// <summary>
        /// Collection name
        /// </summary>
        public string CollectionName { get; set; }

        /// <summary>
        /// Documents  
        /// </summary>
        public List<object> Documents { get; set; }
    }

}
