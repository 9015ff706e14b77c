/*
 * Wraps a count and a list of practitioner patch models.
 */
using System.Collections.Generic;

namespace Bentley.Entitlement.ApiContracts.PolicyService
{
    public class PractitionerPatchResponse
    {
        /// <summary>
        /// A plain settable value. Nothing here ties it to Items.Count.
        /// </summary>
        public int Count { get; set; }
        public List<PractitionerPatchModel> Items { get; set; }
    }
}
