/*
 * Wraps a count and a list of iTwin material mappings.
 */
using System.Collections.Generic;

namespace Bentley.Entitlement.ApiContracts.PolicyService.iTwin
{
    public class MaterialMappingResponse
    {
        public int Count { get; set; }
        public List<iTwinMaterialMappingModel> Items { get; set; }
    }
}
