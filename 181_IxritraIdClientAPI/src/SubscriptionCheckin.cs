/*
 * Data contracts for checking in subscriptions: a request lists subscription ids together with the
 * machine id, and the response declares no members, so anything the server sends lands in its
 * ExtensionData.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ixritra.Id.Client.API
{
	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class SubscriptionCheckinRequest : IExtensibleDataObject
	{
		[DataMember(Order = 1)]
		public IEnumerable<SubscriptionCheckinRequestItem> Items { get; set; }

		[DataMember(Order = 2)]
		public string MachineId { get; set; }

		public ExtensionDataObject ExtensionData { get; set; }
	}

	public class SubscriptionCheckinRequestItem
	{
		[DataMember(Order = 1)]
		public int SubscriptionId { get; set; }

		public ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class SubscriptionCheckinResponse : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
