using System;
using System.Runtime.Serialization;

namespace Ixritra.Id.Client.API
{
	/// <summary>
	/// A signed-in session (written from its callers): the access token the clients send, the ID token the user's
	/// details come from, and when it expires.
	/// </summary>
	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class SessionToken : IExtensibleDataObject
	{
		[DataMember(Order = 1)]
		public string AccessToken { get; set; }

		[DataMember(Order = 2)]
		public string TokenType { get; set; }

		[DataMember(Order = 3)]
		public string IdToken { get; set; }

		[DataMember(Order = 4)]
		public DateTime Expiry { get; set; }

		public bool IsExpired => Expiry.ToUniversalTime() <= DateTime.UtcNow;

		public ExtensionDataObject ExtensionData { get; set; }
	}
}
