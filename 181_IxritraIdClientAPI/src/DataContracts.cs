using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

// The service's messages as the clients and their interfaces name them (written from their callers). Only the
// members that the clients read or set are declared; messages that only an interface names carry none.
namespace Ixritra.Id.Client.API.DataContracts
{
	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class LicenseToken
	{
		/// <summary>The signed licence token (a JWT) as the service returned it.</summary>
		[DataMember(Order = 1)]
		public string Token { get; set; }

		/// <summary>Why no token was got; null when Token is set.</summary>
		[DataMember(Order = 2)]
		public string Error { get; set; }
	}

	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class CentralServers
	{
	}
}

namespace Ixritra.Id.Client.API
{
	/// <summary>One activity-log entry: what happened (class, message), to whom, how often, when, and its details.</summary>
	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class ActivityLogMessage
	{
		[DataMember(Order = 1)]
		public string Class { get; set; }
		[DataMember(Order = 2)]
		public string Message { get; set; }
		[DataMember(Order = 3)]
		public string Email { get; set; }
		[DataMember(Order = 4)]
		public string XidIdentifier { get; set; }
		[DataMember(Order = 5)]
		public int Count { get; set; }
		[DataMember(Order = 6)]
		public DateTime Timestamp { get; set; }
		[DataMember(Order = 7)]
		public Dictionary<string, string> Parameters { get; set; }

		public ActivityLogMessage() { }

		public ActivityLogMessage(string @class, string message, string email, string xidIdentifier, int count, DateTime timestamp, Dictionary<string, string> parameters)
		{
			Class = @class;
			Message = message;
			Email = email;
			XidIdentifier = xidIdentifier;
			Count = count;
			Timestamp = timestamp;
			Parameters = parameters;
		}
	}

	public enum ComplianceStatus
	{
		Compliant,
		NotCompliant,
		Error
	}

	/// <summary>The compliance service's answer for a machine's applications.</summary>
	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class ComplianceMessage
	{
		[DataMember(Order = 1)]
		public ComplianceStatus Status { get; set; }

		public ComplianceMessage() { }

		public ComplianceMessage(ComplianceStatus status)
		{
			Status = status;
		}
	}

	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class ComplianceRequestMessage
	{
		[DataMember(Order = 1)]
		public List<string> Applications { get; set; }
		[DataMember(Order = 2)]
		public string MachineId { get; set; }
		[DataMember(Order = 3)]
		public string MachineName { get; set; }

		public ComplianceRequestMessage(List<string> applications, string machineId, string machineName)
		{
			Applications = applications;
			MachineId = machineId;
			MachineName = machineName;
		}
	}

	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class ComplianceApplicationOpen
	{
		[DataMember(Order = 1)]
		public string Name { get; set; }
	}

	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class ComplianceApplicationClose
	{
		[DataMember(Order = 1)]
		public string Name { get; set; }
	}

	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class AuthorizationResponse
	{
		[DataMember(Order = 1)]
		public bool IsAllowed { get; set; }
		[DataMember(Order = 2)]
		public string Message { get; set; }
	}

	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class ExternalAuthorizationRequest { }

	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class LogSystemInformationRequest { }

	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class MXDepositUser { }

	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class MXDepositUserRoles { }

	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class MXDepositUsers { }

	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class MXDepositUserKey { }

	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class IxritraConnectUpdateMessage { }

	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class NotificationMessages { }

	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class RightsMessage { }

	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class EntitlementMessage { }

	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class SoftwareUpdateMessage { }

	[DataContract(Namespace = "http://schemas.ixritra.com/ixritra/id/api")]
	public class TicketMessage { }

	/// <summary>How a subscription is billed (no caller names a value).</summary>
	public enum BillingType
	{
		Unknown
	}

	/// <summary>
	/// The entitlements client; only its name is used here (LicensesClient logs under it).
	/// </summary>
	public class EntitlementsClient
	{
	}

	/// <summary>
	/// The licence-key client; only its status type is used here (ILicenseKeyClient's answer).
	/// </summary>
	public class LicenseKeyClient
	{
		public enum LicenseStatus
		{
			Unknown,
			Valid,
			Invalid,
			Expired
		}
	}
}
