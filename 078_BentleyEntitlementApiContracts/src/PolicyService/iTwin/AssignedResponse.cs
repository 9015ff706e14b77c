/*
 * Wraps a count and a list of iTwin per-project models.
 */
using System.Collections.Generic;

namespace Bentley.Entitlement.ApiContracts.PolicyService.iTwin
{
    public class AssignedResponse
    {
        public int Count { get; set; }
        public List<iTwinByProjectModel> Items { get; set; }
    }
}
