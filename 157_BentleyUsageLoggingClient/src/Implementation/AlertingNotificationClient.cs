/*
 * Sends overage-alert acknowledgements and concurrent-machine lookups to a remote service over
 * HTTP. Each public method builds a relative URL and, for POSTs, a JSON body, wraps them in an
 * HttpRequestMessage and passes it to the inherited MakeRequest, which returns the typed response.
 * The method then logs that response's RequestId and returns it unchanged. Both acknowledge
 * overloads validate the request before any network call, and a failed check is logged and
 * rethrown. The constructors only pass the key, options, credentials and logger through to
 * BaseClient.
 */
namespace Bentley.UsageLogging.Client.Implementation
{
	using Newtonsoft.Json;
	using System;
	using System.Collections.Generic;
	using System.IdentityModel.Tokens;
	using System.Net;
	using System.Net.Http;
	using System.Text;
	using System.Threading.Tasks;
	using Bentley.UsageLogging.ApiContracts;
	using Bentley.UsageLogging.ApiContracts.Alerting;
	using Bentley.UsageLogging.ApiContracts.Common;
	using Common.Logging;

	internal class AlertingNotificationClient : BaseClient, IAlertingNotificationServiceClient
	{
		/// <summary>
		/// Authenticates with a SecurityToken; all request behaviour comes from BaseClient.
		/// </summary>
		public AlertingNotificationClient(string buddiKey, IUlasClientOptions options, SecurityToken token, ILog logger = null) : base(buddiKey, options, token, logger)
		{
		}

		/// <summary>
		/// Same as the token constructor, except that credentials come from an AuthData object.
		/// </summary>
		public AlertingNotificationClient(string buddiKey, IUlasClientOptions options, AuthData authData, ILog logger = null) : base(buddiKey, options, authData, logger)
		{
		}


		/// <summary>
		/// Acknowledges Overage Alert
		/// </summary>
		/// <param name="accessKey">Ultimate access key Base64 encoded"</param>
		/// <param name="request">An acknowledgement request attributes</param>
		/// <param name="remoteSid">not affected by organization split</param>
		/// <returns>An object with requestid and Guid</returns>
		public async Task<AccessKeyResponse<AcknowledgeAlertResponse>> AcknowledgeOverageAlertAsync(string accessKey, AcknowledgeAlertRequest request, string remoteSid = null)
		{
			this.Logger.Debug("Acknowledge overage alert with key");
			// Starts as empty so the variable is assigned on every path; it is only used in the
			// debug log line.
			string data = string.Empty;
			try
			{
				// The null check sits inside the try so that a missing request is logged by the
				// catch and rethrown like any other validation failure.
				if (request == null)
				{
					throw new ArgumentNullException(nameof(AcknowledgeAlertRequest));
				}

				// ProductId, ImsUserId, PolicyFileId and PrincipalId are checked in this order, so
				// the first invalid field is the one reported.
				ArgumentChecker.CheckProductId(request.ProductId);
				ArgumentChecker.CheckIfDefault(request.ImsUserId, $"{nameof(AcknowledgeAlertRequest)}.{nameof(AcknowledgeAlertRequest.ImsUserId)}");
				ArgumentChecker.CheckIfDefault(request.PolicyFileId, $"{nameof(AcknowledgeAlertRequest)}.{nameof(AcknowledgeAlertRequest.PolicyFileId)}");
				ArgumentChecker.CheckGuid_String(request.PrincipalId, $"{nameof(AcknowledgeAlertRequest)}.{nameof(AcknowledgeAlertRequest.PrincipalId)}", true);
				data = JsonConvert.SerializeObject(request);
				this.Logger.Debug($"{nameof(AcknowledgeAlertRequest)} data - '{data}'");
			}
			catch (Exception ex)
			{
				// Catches validation errors as well as serialization errors under one message, and
				// the bare throw rethrows the original exception with its stack trace.
				this.Logger.Error($"Failed to serialize {nameof(AcknowledgeAlertRequest)}: {ex.FormatException()}");
				throw;
			}

			// Substitutes the caller's access key into the path template by plain string
			// replacement.
			var relativeUrl = "overageAlertWithKey/{accessKey}".Replace(ApiParameters.AccessKey, accessKey);

			// The query string is added only when remoteSid is non-null, so an empty string still
			// produces a parameter with an empty value.
			if(remoteSid != null)
			{
				var param = new Dictionary<string, string>
			{
				{ ApiParameters.RemoteSid, remoteSid }
			};

				// FormUrlEncodedContent is used only to build an encoded key=value string, so a
				// remoteSid of "a b" is appended as "a+b".
				string paramString = await new FormUrlEncodedContent(param).ReadAsStringAsync();
				relativeUrl += "?" + paramString;
			}

			// The using block disposes the request and its content once MakeRequest has completed.
			using (var req = new HttpRequestMessage(HttpMethod.Post, relativeUrl))
			{
				// The body is the same JSON that was logged above, serialized again from the same
				// request object.
				req.Content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, JsonContentType);
				var response = await this.MakeRequest<AccessKeyResponse<AcknowledgeAlertResponse>>(req);

				this.Logger.DebugFormat("Finished acknowledge overage alert: requestId = {0}", response.RequestId);
				return response;
			}
		}

		/// <summary>
		/// Acknowledges Overage Alert
		/// </summary>
		/// <param name="request">An acknowledgement request attributes"</param>
		/// <returns>An object with requestid and Guid</returns>
		public async Task<AcknowledgeAlertResponse> AcknowledgeOverageAlertAsync(AcknowledgeAlertRequest request)
		{
			this.Logger.Debug("Acknowledge overage alert");
			string data = string.Empty;
			try
			{
				if (request == null)
				{
					throw new ArgumentNullException(nameof(AcknowledgeAlertRequest));
				}

				ArgumentChecker.CheckProductId(request.ProductId);
				ArgumentChecker.CheckIfDefault(request.ImsUserId, $"{nameof(AcknowledgeAlertRequest)}.{nameof(AcknowledgeAlertRequest.ImsUserId)}");
				ArgumentChecker.CheckIfDefault(request.PolicyFileId, $"{nameof(AcknowledgeAlertRequest)}.{nameof(AcknowledgeAlertRequest.PolicyFileId)}");
				ArgumentChecker.CheckGuid_String(request.PrincipalId, $"{nameof(AcknowledgeAlertRequest)}.{nameof(AcknowledgeAlertRequest.PrincipalId)}", true);
				data = JsonConvert.SerializeObject(request);
				this.Logger.Debug($"{nameof(AcknowledgeAlertRequest)} data - '{data}'");
			}
			catch (Exception ex)
			{
				this.Logger.Error($"Failed to serialize {nameof(AcknowledgeAlertRequest)}: {ex.FormatException()}");
				throw;
			}

			// This overload posts to a fixed path with no access key or query string, and it
			// returns the acknowledgement response without the AccessKeyResponse wrapper.
			var relativeUrl = "overageAlert";

			using (var req = new HttpRequestMessage(HttpMethod.Post, relativeUrl))
			{
				req.Content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, JsonContentType);
				var response = await this.MakeRequest<AcknowledgeAlertResponse>(req);

				this.Logger.DebugFormat("Finished acknowledge overage alert: requestId = {0}", response.RequestId);
				return response;
			}
		}

		/// <summary>
		/// Get Machines for ultimate
		/// </summary>
		public async Task<ApiResponseResult<IList<ConcurrentMachineRecordResponse>, ApiResponseStatus>> GetMachinesForUltimate(long ultimateId)
		{
			this.Logger.Debug("Get Machines for ultimate");
			var relativeUrl = "machineSvc/{ultimateId}";
			// The numeric id is turned into text and substituted into the path template.
			relativeUrl = relativeUrl.Replace(ApiParameters.UltimateId, ultimateId.ToString());

			using (var req = new HttpRequestMessage(HttpMethod.Get, relativeUrl))
			{
				var response = await this.MakeRequest<ApiResponseResult<IList<ConcurrentMachineRecordResponse>, ApiResponseStatus>>(req);

				this.Logger.DebugFormat("Finished getting machines for ultimate: requestId = {0}", response.RequestId);
				return response;
			}
		}

		/// <summary>
		/// Like GetMachinesForUltimate, but the result holds only the machines' key strings, not
		/// full records.
		/// </summary>
		public async Task<ApiResponseResult<IEnumerable<string>, ApiResponseStatus>> GetMachineKeysForUltimate(long ultimateId)
		{
			this.Logger.Debug("Get Machine keys for ultimate");
			var relativeUrl = "machineSvc/keys/{ultimateId}";
			relativeUrl = relativeUrl.Replace(ApiParameters.UltimateId, ultimateId.ToString());

			using (var req = new HttpRequestMessage(HttpMethod.Get, relativeUrl))
			{
				var response = await this.MakeRequest<ApiResponseResult<IEnumerable<string>, ApiResponseStatus>>(req);

				this.Logger.DebugFormat("Finished getting machine keys for ultimate: requestId = {0}", response.RequestId);
				return response;
			}
		}
		/// <summary>
		/// Looks up the machine records for a single key by sending a GET request with the key in
		/// the path.
		/// </summary>
		public async Task<ApiResponseResult<ConcurrentMachineRecords, ApiResponseStatus>> GetMachinesByKey(string key)
		{
			this.Logger.Debug("Get Machine list by key");
			var relativeUrl = "machineSvcByKey/{key}";
			// The key is encoded before it is placed into the path.
			relativeUrl = relativeUrl.Replace(ApiParameters.Key, WebUtility.UrlEncode(key));

			// Encoding is applied only to the key, not to the whole relative URL.
			using (var req = new HttpRequestMessage(HttpMethod.Get, relativeUrl))
			{
				var response = await this.MakeRequest<ApiResponseResult<ConcurrentMachineRecords, ApiResponseStatus>>(req);

				this.Logger.DebugFormat("Finished getting machine list by key: requestId = {0}", response.RequestId);
				return response;
			}
		}

		/// <summary>
		/// Sends the keys in a POST body rather than the URL, and the result holds one entry per
		/// key with its machine list.
		/// </summary>
		public async Task<ApiResponseResult<ConcurrentMachineListWithKey[], ApiResponseStatus>> GetMachinesByMultipleKeys(string[] keys)
		{
			this.Logger.Debug("Get Machine list by many keys");
			var relativeUrl = "machineSvcByMultipleKeys";

			using (var req = new HttpRequestMessage(HttpMethod.Post, relativeUrl))
			{
				// Keys are sent as a JSON array, so { "k1", "k2" } becomes ["k1","k2"], and a null
				// array is sent as the literal null.
				req.Content = new StringContent(JsonConvert.SerializeObject(keys), Encoding.UTF8, JsonContentType);
				var response = await this.MakeRequest<ApiResponseResult<ConcurrentMachineListWithKey[], ApiResponseStatus>>(req);

				this.Logger.DebugFormat("Finished getting machine list by key: requestId = {0}", response.RequestId);
				return response;
			}
		}
	}
}
