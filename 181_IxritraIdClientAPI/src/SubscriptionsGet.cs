/*
 * Data contracts for listing subscriptions: the request names the products to ask about, and the
 * response returns SubscriptionGet entries with product, organization, expiry dates, type,
 * billing, rights and the checkout durations offered.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ixritra.Id.Client.API
{
	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class SubscriptionGetResponse : IExtensibleDataObject
	{
		[DataMember(Order = 1)]
		public List<SubscriptionGet> Subscriptions { get; set; }

		public ExtensionDataObject ExtensionData { get; set; }		
	}

    [DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
    public class SubscriptionGet : IExtensibleDataObject
    {
        [DataMember(Order = 1)]
        public string ProductName { get; set; }

        [DataMember(Order = 2)]
        public string Id { get; set; }

        [DataMember(Order = 3)]
        public string Name { get; set; }

        [DataMember(Order = 4)]
        public string OrganizationName { get; set; }

        [DataMember(Order = 5)]
        public string OrganizationId { get; set; }

        /// <summary>
        /// Nullable, so a subscription without an expiry date carries null instead of a default
        /// date; MaintenanceExpiry works the same way.
        /// </summary>
        [DataMember(Order = 6)]
        public DateTime? Expiry { get; set; }

        [DataMember(Order = 7)]
        public DateTime? MaintenanceExpiry { get; set; }

        [DataMember(Order = 8)]
        public SubscriptionType Type { get; set; }

        [DataMember(Order = 9)]
        public BillingType Billing { get; set; }
		
        [DataMember(Order = 10)]
        public Dictionary<string, string> Rights { get; set; }

		[DataMember(Order = 11)]
		public List<TimeSpan> AvailableCheckoutDurations { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
    public class SubscriptionGetRequest : IExtensibleDataObject
    {
        [DataMember(Order = 1)]
        public List<string> Products { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Starts with an empty product list, ready for Add.
        /// </summary>
        public SubscriptionGetRequest()
        {
            Products = new List<string>();
        }

        /// <summary>
        /// Stores the given list itself, not a copy, so later changes by the caller show up in the
        /// request; a null argument stays null.
        /// </summary>
        public SubscriptionGetRequest(List<string> products)
        {
            Products = products;
        }
    }
}
