/*
 * Data contracts for checking out subscriptions: the request names an account, a machine, an
 * expiry time and the subscriptions to check out, and the response returns the resulting
 * entitlement messages.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ixritra.Id.Client.API
{
	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class SubscriptionCheckoutResponse : IExtensibleDataObject
	{
		[DataMember(Order = 1)]
		public List<EntitlementMessage> Checkouts { get; set; }

		public ExtensionDataObject ExtensionData { get; set; }
	}

    [DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
    public class SubscriptionCheckoutRequest : IExtensibleDataObject
    {
		[DataMember(Order = 1)]
		public string AccountId { get; set; }

		[DataMember(Order = 2)]
		public string MachineId { get; set; }

		/// <summary>
		/// Non-nullable, so an unset Expiry is sent as DateTime.MinValue rather than left out.
		/// </summary>
		[DataMember(Order = 3)]
		public DateTime Expiry { get; set; }	

        [DataMember(Order = 4)]
        public List<SubscriptionCheckout> Checkouts { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Starts Checkouts as an empty list, so items can be added at once without a null check.
        /// </summary>
        public SubscriptionCheckoutRequest()
        {
            Checkouts = new List<SubscriptionCheckout>();
        }
    }

    [DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
    public class SubscriptionCheckout : IExtensibleDataObject
    {
        [DataMember(Order = 1)]
        public string SubscriptionId { get; set; }
        [DataMember(Order = 2)]
        public string ProductName { get; set; }
        [DataMember(Order = 3)]
        public string Version { get; set; }
        [DataMember(Order = 4)]
        public SubscriptionType Type { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
