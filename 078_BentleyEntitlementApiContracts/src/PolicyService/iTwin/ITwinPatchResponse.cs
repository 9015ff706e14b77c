/*
 * Wraps a count and a list of iTwin per-project patch models.
 */
using System.Collections.Generic;

namespace Bentley.Entitlement.ApiContracts.PolicyService.iTwin
{
    public class ITwinPatchResponse
    {
        public int Count { get; set; }
        public List<ITwinByProjectPatchModel> Items { get; set; }
    }
}
