/*
 * Thin wrappers that await HttpClient and HttpContent calls with ConfigureAwait(false), so
 * continuations do not need to return to the caller's synchronization context.
 */
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
	internal static class HttpContentExtensions
	{
		public static async Task<HttpResponseMessage> GetConfigureAwaitAsync(this HttpClient httpClient, string requestUri)
		{
			return await httpClient.GetAsync(requestUri).ConfigureAwait(false);
		}

		public static async Task<string> ReadAsStringConfigureAwaitAsync(this HttpContent httpContent)
		{
			return await httpContent.ReadAsStringAsync().ConfigureAwait(false);
		}
		/// <summary>
		/// ReadAsAsync chooses a formatter by the response content type to build T.
		/// </summary>
		public static async Task<T> ReadAsConfigureAwaitAsync<T>(this HttpContent httpContent)
		{
			return await httpContent.ReadAsAsync<T>().ConfigureAwait(false);
		}
	}
}
