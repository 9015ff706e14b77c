/*
 * Pairs a product with its entitlement status and licensing mode, plus a subscription end date
 * that may be absent.
 */
using Bentley.SelectServer.SES.ApiContracts;
using System;

namespace ApiContracts.Search
{
    public class ProductEntitlementStatus
    {
        public EntitlementStatus EntitlementStatus { get; set; }

        public Product Product { get; set; }

        public DateTime? SubscriptionEndDate { get; set; }

        public string LicensingMode { get; set; }
    }
}
