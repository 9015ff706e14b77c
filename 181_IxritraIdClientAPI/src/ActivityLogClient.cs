/*
 * Sends activity and system log entries to the server over the request client from BaseClient.
 * Each method first sets the authentication header from the session token, then passes the request
 * and the token to WrapCallAsync. A single message goes out as a JSON PUT, a list goes out as a
 * gzip-compressed JSON POST to the same path, and system information goes out as a JSON PUT to its
 * own path. A non-success response is logged with its status and body and returned as false rather
 * than thrown.
 */
using log4net;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
	using Ionic.Zlib;
	public class ActivityLogClient : BaseClient, IActivityLogClient
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(ActivityLogClient));

		private readonly string LogSystemInformationUrl = "/api/log/system";
		private readonly string ActivityLogUrl = "/api/activitylog";

		public ActivityLogClient(string uri) : base(uri) { }

		public async Task<bool> LogActivityAsync(SessionToken sessionToken, ActivityLogMessage message)
		{
			SetAuthenticationHeader(sessionToken);
			var response = await WrapCallAsync(sessionToken, () => request.PutAsync(ActivityLogUrl,
				new StringContent(JsonConvert.SerializeObject(message), Encoding.UTF8, Format))).ConfigureAwait(false);

			if (!response.IsSuccessStatusCode)
			{
				var status = response.StatusCode;
				var m = await response.Content.ReadAsStringConfigureAwaitAsync().ConfigureAwait(false);
				log.Error($"ActivityLogClient::LogActivity - {status} - {m} ");
			}

			return response.IsSuccessStatusCode;
		}

		/// <summary>
		/// Sends a batch: the list is serialized to one JSON array, UTF-8 encoded and compressed
		/// into memory before the POST.
		/// </summary>
		public async Task<bool> LogActivityAsync(SessionToken sessionToken, List<ActivityLogMessage> messages)
		{
			SetAuthenticationHeader(sessionToken);
			var input = JsonConvert.SerializeObject(messages);

			var bytesOut = new MemoryStream();
			var bytesIn = new MemoryStream(Encoding.UTF8.GetBytes(input));
			bytesIn.Seek(0, SeekOrigin.Begin);

			// leaveOpen is true so bytesOut stays usable after the gzip stream is disposed;
			// closing it writes the final compressed block into the buffer before the buffer is
			// read.
			using (var stream = new GZipStream(bytesOut, CompressionMode.Compress, true))
			{
				bytesIn.CopyTo(stream);
				stream.Close();
			}

			// Rewinds to the start, because StreamContent reads from the current position and the
			// body would otherwise be empty.
			bytesOut.Seek(0, SeekOrigin.Begin);
			var response = await WrapCallAsync(sessionToken, () => request.PostAsync(ActivityLogUrl,
												new StreamContent(bytesOut))).ConfigureAwait(false);

			if (!response.IsSuccessStatusCode)
			{
				var status = response.StatusCode;
				var m = await response.Content.ReadAsStringConfigureAwaitAsync().ConfigureAwait(false);
				log.Error($"ActivityLogClient::LogActivityBatch - {status} - {m} ");
			}

			return response.IsSuccessStatusCode;
		}

		public async Task<bool> LogSystemInformationAsync(SessionToken sessionToken, LogSystemInformationRequest logEntry)
		{
			SetAuthenticationHeader(sessionToken);
			var response = await WrapCallAsync(sessionToken, () => request.PutAsync(LogSystemInformationUrl,
				new StringContent(JsonConvert.SerializeObject(logEntry), Encoding.UTF8, Format))).ConfigureAwait(false);

			if (!response.IsSuccessStatusCode)
			{
				var status = response.StatusCode;
				var m = await response.Content.ReadAsStringConfigureAwaitAsync().ConfigureAwait(false);
				log.Error($"ActivityLogClient::LogSystemInformation - {status} - {m} ");
			}

			return response.IsSuccessStatusCode;
		}
	}	
}
