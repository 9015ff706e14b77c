/*
 * Setup input for a cloud token: product keys, a target address, and an expiry duration in days
 * that defaults to 7.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Bentley.Entitlement.PolicyEntities
{
    public class CloudTokenSetupRequestData
    {
        public List<ProductKey> ProductKeys { get; set; }

        public int? TokenExpirationDurationIndays { get; set; } = 7;

        public string AppliesToAddress { get; set; }
    }
}
