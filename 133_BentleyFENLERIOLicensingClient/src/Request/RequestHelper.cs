/*
 * Posts optional content to a URL with a new HttpClient and returns the response body as text, or
 * null on failure.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Bentley.FENLERIO.Licensing.Client.Request
{
    internal static class RequestHelper
    {
        internal static async Task<string> MakePostRequest(string url, HttpContent content = null)
        {
            using (var httpClient = new HttpClient())
            {
                try
                {
                    var response = await httpClient.PostAsync(url ?? "", content);
                    // A non-success status throws HttpRequestException, which the catch below
                    // turns into a null result.
                    response.EnsureSuccessStatusCode();
                    var responseBody = await response.Content.ReadAsStringAsync();

                    return responseBody;
                }
                catch (HttpRequestException e)
                {
                    Console.WriteLine("Error: " + e.Message);
                }
            }

            return null;
        }
    }
}
