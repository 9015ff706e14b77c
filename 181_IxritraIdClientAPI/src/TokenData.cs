/*
 * Holds a token endpoint reply; the snake_case property names are also the serialized member
 * names, and expires_in and ext_expires_in are kept as strings, not numbers.
 */
using System.Runtime.Serialization;

namespace Ixritra.Id.Client.API
{
	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class TokenData : IExtensibleDataObject
	{
		[DataMember(Order = 1)]
		public string token_type { get; set; }

		[DataMember(Order = 2)]
		public string expires_in { get; set; }

		[DataMember(Order = 3)]
		public string ext_expires_in { get; set; }

		[DataMember(Order = 4)]
		public string access_token { get; set; }

		public ExtensionDataObject ExtensionData { get; set; }
	}
}
