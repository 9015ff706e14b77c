/*
 * Reports and queries which applications are compliant on a machine. Open and close events do not
 * go to the compliance endpoint. They are packed into a string dictionary, with the lists
 * serialized to JSON, and sent as activity-log messages through an ActivityLogClient built on the
 * same URI. Check, set-as-default and clear call the compliance endpoint directly. Each sets the
 * authentication header from the session token, then runs the HTTP call through WrapCallAsync. A
 * failed response is logged with its status and body. Check returns an Error status on failure,
 * while set-as-default and clear return false.
 */
using Ixritra.Id.Client.API.DataContracts;
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
	public class ComplianceClient : BaseClient, IComplianceClient
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(ComplianceClient));

		/// <summary>
		/// Activity-log operation names. Open and close messages differ in this value and in
		/// whether session parameters are included.
		/// </summary>
		private static readonly string OpenMsg = "BulkOpen";
		private static readonly string CloseMsg = "BulkClose";
		private static readonly string MACHINE_ID_PARAMETER_NAME = "MachineId";
		private static readonly string MACHINE_NAME_PARAMETER_NAME = "MachineName";
		private static readonly string APPLICATIONS_PARAMETER_NAME = "Applications";
		private static readonly string SESSION_PARAMETER_NAME = "SessionParameters";

		/// <summary>
		/// Receives every open and close message; it is created in the constructor with the same
		/// URI as this client.
		/// </summary>
		private IActivityLogClient _activityLogClient;

		private readonly string CLASS = "Compliance";

		private readonly string ComplianceUrl = "/api/compliance";

		/// <summary>
		/// The first placeholder takes the xid identifier and the second the machine id; the machine
		/// id is URL-encoded before it is inserted.
		/// </summary>
		private readonly string DeleteComplianceEntryUrl = "/api/compliance?xidIdentifier={0}&machineId={1}";

		public ComplianceClient(string uri) : base(uri)
		{
			_activityLogClient = new ActivityLogClient(uri);
		}

		public Task<bool> OpenAsync(SessionToken sessionToken, string machineId, string machineName, List<ComplianceApplicationOpen> applications, Dictionary<string, string> sessionParameters)
		{
			// Each key is added once, so Dictionary.Add cannot hit a duplicate key here.
			var parameters = new Dictionary<string, string>();
			parameters.Add(MACHINE_ID_PARAMETER_NAME, machineId);
			parameters.Add(MACHINE_NAME_PARAMETER_NAME, machineName);
			parameters.Add(APPLICATIONS_PARAMETER_NAME, JsonConvert.SerializeObject(applications));
			// Session parameters travel as a single JSON string under one key, because the message
			// carries only string values.
			parameters.Add(SESSION_PARAMETER_NAME, JsonConvert.SerializeObject(sessionParameters));

			// The nulls and the 1 are passed to ActivityLogMessage as given; the timestamp is
			// taken in UTC when the call is made.
			var message = new ActivityLogMessage(CLASS, OpenMsg, null, null, 1, DateTime.UtcNow, parameters);

			return _activityLogClient.LogActivityAsync(sessionToken, message);
		}

		public Task<bool> CloseAsync(SessionToken sessionToken, string machineId, string machineName, List<ComplianceApplicationClose> applications)
		{
			// Same as OpenAsync but with no session parameters entry.
			var parameters = new Dictionary<string, string>();
			parameters.Add(MACHINE_ID_PARAMETER_NAME, machineId);
			parameters.Add(MACHINE_NAME_PARAMETER_NAME, machineName);
			parameters.Add(APPLICATIONS_PARAMETER_NAME, JsonConvert.SerializeObject(applications));

			var message = new ActivityLogMessage(CLASS, CloseMsg, null, null, 1, DateTime.UtcNow, parameters);

			return _activityLogClient.LogActivityAsync(sessionToken, message);
		}

		public async Task<ComplianceMessage> CheckAsync(SessionToken sessionToken, string machineId, string machineName, List<string> applications)
		{
			SetAuthenticationHeader(sessionToken);
			var msg = new ComplianceRequestMessage(applications, machineId, machineName);
			// The request message is serialized to JSON in UTF-8 with the media type in Format and
			// sent with POST.
			var response = await WrapCallAsync(sessionToken, () => request.PostAsync(ComplianceUrl,
				new StringContent(JsonConvert.SerializeObject(msg), Encoding.UTF8, Format))).ConfigureAwait(false);

			if (!response.IsSuccessStatusCode)
			{
				var status = response.StatusCode;
				var message = await response.Content.ReadAsStringConfigureAwaitAsync().ConfigureAwait(false);
				log.Error($"ComplianceClient::Check - {status} - {message} ");
				// Failure is not thrown; the caller gets a message with Error status instead of an
				// exception.
				return new ComplianceMessage(ComplianceStatus.Error);
			}

			// The body is deserialized only after a success status.
			var r = await response.Content.ReadAsConfigureAwaitAsync<ComplianceMessage>().ConfigureAwait(false);
			return r;
		}

		public async Task<bool> SetAsDefaultAsync(SessionToken sessionToken, string machineId, string machineName, List<string> applications)
		{
			SetAuthenticationHeader(sessionToken);
			var msg = new ComplianceRequestMessage(applications, machineId, machineName);
			// Same body as CheckAsync, sent with PUT instead of POST.
			var response = await WrapCallAsync(sessionToken, () => request.PutAsync(ComplianceUrl,
				new StringContent(JsonConvert.SerializeObject(msg), Encoding.UTF8, Format))).ConfigureAwait(false);

			if (!response.IsSuccessStatusCode)
			{
				var status = response.StatusCode;
				var message = await response.Content.ReadAsStringConfigureAwaitAsync().ConfigureAwait(false);
				log.Error($"ComplianceClient::SetAsDefault - {status} - {message} ");
			}

			// Only the success flag is returned; the body is read only when logging a failure.
			return response.IsSuccessStatusCode;
		}

		public async Task<bool> ClearAsync(SessionToken sessionToken, string machineId)
		{
			SetAuthenticationHeader(sessionToken);
			// Trailing '=' characters are removed before escaping, so "abc==" is sent as "abc".
			machineId = machineId.TrimEnd('=');
			// The xid identifier slot gets an empty string, giving a query such as
			// "xidIdentifier=&machineId=abc".
			var response = await WrapCallAsync(sessionToken, () => request.DeleteAsync(string.Format(DeleteComplianceEntryUrl, string.Empty, Uri.EscapeDataString(machineId))));

			if (!response.IsSuccessStatusCode)
			{
				var status = response.StatusCode;
				var message = await response.Content.ReadAsStringConfigureAwaitAsync().ConfigureAwait(false);
				log.Error($"ComplianceClient::Clear - {status} - {message} ");
			}

			return response.IsSuccessStatusCode;
		}
	}
}
