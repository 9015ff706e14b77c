/*
 * Carries a list of patch operations. A custom JSON patch converter controls how it is serialized.
 */
using System;
using System.Collections.Generic;
using ApiContracts.JsonConverters;
using Newtonsoft.Json;

namespace Bentley.Entitlement.ApiContracts.PolicyService
{
    [JsonConverter(typeof(JsonPatchDocumentConverter))]
    public class PatchPayload
    {
        public List<Operation> Operations { get; private set; }

        /// <summary>
        /// Starts with an empty list, so Operations is never null after construction.
        /// </summary>
        public PatchPayload()
        {
            Operations = new List<Operation>();
        }

        public PatchPayload(List<Operation> operations)
        {
            // Rejects a null list with ArgumentNullException. The passed list is stored as is, not
            // copied.
            Operations = operations ?? throw new ArgumentNullException(nameof(operations));
        }
    }
}
