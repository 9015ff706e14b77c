using Bentley.Entitlement.ApiContracts.Search;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web.Http;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;

namespace Bentley.Entitlement.Gateway.Client
{
	/// <summary>
	/// Each operation builds a path relative to the service URL and leaves headers, auth and status
	/// checks to BaseClient; paths must not start with "/" or they would replace any path in the
	/// service URL.
	/// </summary>
	internal class AdminQualifierClient : BaseClient, IAdminQualifierController
	{
		#region Constructor
		/// <summary>
		/// Constructor for Admin Qualifier Client
		/// </summary>
		/// <param name="serviceUrl"> Service URL specified at time of invoking Admin Qualifier service operation</param>
		/// <param name="authData">contains Authentication details required to access the service. token authentication type specified at time of invoking Admin Qualifier service operation</param>
		public AdminQualifierClient(string serviceUrl, AuthData authData, Common.Logging.ILog logger = null, string userAgent = "") 
            : base(serviceUrl, authData, logger, userAgent)
        {
        }

        /// <summary>
        /// Constructor for Admin Qualifier Client
        /// </summary>
        /// <param name="serviceUrl"> Service URL specified at time of invoking Admin Qualifier service operation</param>
        /// <param name="token">SAML token</param>
		public AdminQualifierClient(string serviceUrl, System.IdentityModel.Tokens.SecurityToken token, Common.Logging.ILog logger = null, string userAgent = "")
            : base(serviceUrl, token, logger, userAgent)
        {
        }

        #endregion
                   
        #region Implementation

		/// <summary>
		/// Throws FormatException when the input is not valid Base64.
		/// </summary>
		private string Base64Decode(string encodedString)
		{
			var base64EncodedBytes = Convert.FromBase64String(encodedString);
			return Encoding.UTF8.GetString(base64EncodedBytes);
		}

		#region IAdminQualifierController Members

		/// <summary>
		/// Method for getting the request status
		/// </summary>
		/// <param name="requestId">RequestId supplied for searching the request status</param>
		/// <returns>negotiated result with response and json serialized request data</returns>
		public async Task<IHttpActionResult> GetRequestStatus(string requestId)
		{
			// The request id is inserted into the path unescaped, so a value containing "/", "?"
			// or "#" changes which URL is requested.
			string url = (@"qualifier/api/GetRequestStatus/{requestId}").Replace(@"{" + "requestId" + "}", requestId);
			using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, url))
			{
				// Throws GatewayException for any status other than 200 or an empty body, so
				// callers only ever see an OK result here.
				return await MakeNegotiatedRequest<ResponseData>(requestMessage);
			}
		}

		/// <summary>
		/// Pings the entitlement service
		/// </summary>
		/// <returns>response of the ping request</returns>
		public HttpResponseMessage EntitlementServicePing()
		{
			string url = (@"qualifier/api/ping");
			// HEAD only checks reachability; no body is expected or read.
			using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Head, url))
			{
				// Blocks on the task, so calling this from a context with a synchronization
				// context can deadlock; a non-200 status is returned, not thrown.
				return MakeRequest(requestMessage).Result;
			}
		}
		/// <summary>
		/// Qualifier override method for both micro and macro Override
		/// </summary>
		/// <param name="requestData">contain qualifier override object</param>
		/// <returns>negotiated result with response and json serialized request data</returns>
		public async Task<IHttpActionResult> QualifierOverrideV3([FromBody] PrincipalSecurableQualifierUltimateRequestData requestData)
		{
			string url = @"v3.0/qualifier/api/QualifierOverride";
			// Override creation is a POST while deletion uses PUT on the same path, so the method,
			// not the URL, tells the service which action is meant.
			using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Post, url)
			{
				Content = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, JsonContentType)
			})
			{
				return await MakeNegotiatedRequest<ResponseData>(requestMessage);
			}
		}

		/// <summary>
		/// Modifies the message shown when a user cannot access a URL or an application
		/// </summary>
		/// <param name="requestData">contain custom message request object</param>
		/// <returns>negotiated result with response and json serialized request data</returns>
		public async Task<IHttpActionResult> UpdateCustomMessageV3([FromBody] UpdateQualifierUltimateCustomMessages requestData)
		{
			string url = @"v3.0/qualifier/api/UpdateCustomMessage";
			using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Post, url)
			{
				Content = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, JsonContentType)
			})
			{
				return await MakeNegotiatedRequest<ResponseData>(requestMessage);
			}
		}

		/// <summary>
		/// Resets the message when a user cannot access a URL or an application
		/// </summary>
		/// <param name="requestData">contain custom message request object</param>
		/// <returns>negotiated result with response and json serialized request data</returns>
		public async Task<IHttpActionResult> ResetCustomMessageV3([FromBody] ResetQualifierUltimateCustomMessage requestData)
		{
			string url = @"v3.0/qualifier/api/ResetCustomMessage";
			using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Post, url)
			{
				Content = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, JsonContentType)
			})
			{
				return await MakeNegotiatedRequest<ResponseData>(requestMessage);
			}
		}
		/// <summary>
		/// Delete the override for both micro and macro override
		/// </summary>
		/// <param name="requestData">contain qualifier override delete response object</param>
		/// <returns>negotiated result with response and json serialized request data</returns>
		public async Task<IHttpActionResult> DeleteQualifierOverrideV3([FromBody] DeleteQualifierOverrideUltimateRequestData requestData)
		{
			// Same path as QualifierOverrideV3; the PUT method is what makes this a delete.
			string url = @"v3.0/qualifier/api/QualifierOverride";
			using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Put, url)
			{
				Content = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, JsonContentType)
			})
			{
				return await MakeNegotiatedRequest<ResponseData>(requestMessage);
			}
		}

		/// <summary>
		/// Overrides the entitlement for given user and ProjectIds
		/// </summary>
		/// <param name="requestData">contain override request object attributes principalId,List of Productcodes 
		/// with respective entitlementcodes,List of principalType ORG/USER/GROUP and projectsset</param>
		/// <returns>negotiated result with response and json serialized request data</returns>
		public async Task<IHttpActionResult> QualifierOverrideV4([FromBody] PrincipalSecurableQualifierRequestDataV4 requestData)
		{
			// The version prefix selects the V4 contract; the body type must match it or the
			// service will not bind it.
			string url = @"v4.0/qualifier/api/QualifierOverride";
			using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Post, url)
			{
				Content = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, JsonContentType)
			})
			{
				return await MakeNegotiatedRequest<ResponseData>(requestMessage);
			}
		}

		/// <summary>
		/// Action method to Update the Custom Message.
		/// </summary>
		/// <param name="requestData">Request structure containing the Custom Message values.</param>
		/// <returns>Confirmation of the operation would be returned.</returns>
		public async Task<IHttpActionResult> UpdateCustomMessageV4([FromBody] UpdateQualifierCustomMessagesV4 requestData)
		{
			string url = @"v4.0/qualifier/api/UpdateCustomMessage";
			using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Post, url)
			{
				Content = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, JsonContentType)
			})
			{
				return await MakeNegotiatedRequest<ResponseData>(requestMessage);
			}
		}

		/// <summary>
		/// Action method to Reset the Custom Message.
		/// </summary>
		/// <param name="requestData">Request structure containing the Custom Message values.</param>
		/// <returns>Confirmation of the operation would be returned.</returns>
		public async Task<IHttpActionResult> ResetCustomMessageV4([FromBody] ResetQualifierCustomMessageV4 requestData)
		{
			string url = @"v4.0/qualifier/api/ResetCustomMessage";
			using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Post, url)
			{
				Content = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, JsonContentType)
			})
			{
				return await MakeNegotiatedRequest<ResponseData>(requestMessage);
			}
		}

		/// <summary>
		/// Action method to Delete the Override.
		/// </summary>
		/// <param name="requestData">Request structure containing the deleteOverrideRequest values.</param>
		/// <returns>Confirmation of the operation would be returned.</returns>
		public async Task<IHttpActionResult> DeleteQualifierOverrideV4([FromBody] DeleteQualifierOverrideRequestDataV4 requestData)
		{
			// Same path as QualifierOverrideV4; PUT selects the delete action.
			string url = @"v4.0/qualifier/api/QualifierOverride";
			using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Put, url)
			{
				Content = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, JsonContentType)
			})
			{
				return await MakeNegotiatedRequest<ResponseData>(requestMessage);
			}
		}

		#endregion IAdminQualifierController Members
		#endregion
	}
}
