/*
 * Records whether one material id is enabled and when that setting last changed.
 */
using System;

namespace Bentley.Entitlement.ApiContracts.PolicyService
{
    public class iTwinMaterialMappingModel
    {
        public string MaterialId { get; set; }

        public bool Enabled { get; set; }
      
        public DateTime UpdatedDateTime { get; set; }
    }
}
