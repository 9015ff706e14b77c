using System;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Connect.Client.Framework;

namespace Bentley.Connect.Client.ProjectShareSync.Sync
{
  public interface ISyncRequest
  {
    ISyncResponse Get(String query);
    ISyncResponse Post(String query, String json);
    ISyncResponse Delete(String query);
  }

  /// <summary>
  /// Defines a REST request for Project Share. 
  /// Used to handle requests to Project Share.
  /// </summary>
  public class SyncRequest : ISyncRequest
  {
    private string _token;
    private Action<string> _logAction;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="token">The IMS token</param>
    public SyncRequest(string token, Action<String> logAction)
    {
      _token = token;
      _logAction = logAction;
    }

    /// <summary>
    /// A new client is created for every request, and it reads the auth scheme and timeout at that
    /// moment. A change to either setting takes effect on the next call.
    /// </summary>
    private HttpClient GetHttpClient(string token)
    {
      var httpClient = new HttpClient();
      // The header becomes "Token <token>" when SAML is in use and "Bearer <token>" otherwise.
      var authScheme = Manager.GetManager().UseSAML ? "Token" : "Bearer";
      var auth = string.Format("{0} {1}", authScheme, token);
      httpClient.DefaultRequestHeaders.Add("Authorization", auth);
      httpClient.DefaultRequestHeaders.Add("Accept-Language", CultureInfo.CurrentCulture.ToString());
      httpClient.DefaultRequestHeaders.Add("User-Agent", "ProjectWise Share Sync Client");
      // The timeout comes from a setting and defaults to 60 seconds.
      httpClient.Timeout = TimeSpan.FromSeconds(ApplicationSettings.GetIntSetting("SyncRequestTimeoutInSeconds", 60));
      return httpClient;
    }

    /// <summary>
    /// Defines a REST GET request for Project Share
    /// <param name="query">The url for the request</param>
    /// </summary>
    public ISyncResponse Get(String query)
    {
      _logAction(string.Format("GET request: {0}", query));
      try
      {
        // Calling .Result blocks the calling thread, and any failure arrives wrapped in an
        // AggregateException.
        return new SyncResponse(GetHttpClient(_token).GetAsync(query).Result, _logAction);
      }
      catch (AggregateException e)
      {
        foreach(var ie in e.Flatten().InnerExceptions)
        {
          if (ie is TaskCanceledException)
          {
            // When HttpClient times out it raises a TaskCanceledException whose token was never
            // cancelled. That fact is how a timeout is told apart from a real cancellation here.
            if (!((OperationCanceledException)ie).CancellationToken.IsCancellationRequested)
            {
              _logAction("GET request failed due to Timeout");
              // If the timeout its because of server facing issues or large data volumes, 
              // retry will result in the same connection settings - will throw request timedout
            }
            else
            {
              _logAction("GET request failed due to Cancellation Request");
            }
          }
          else
          {
            // Any inner exception other than a cancellation rethrows the original
            // AggregateException at once.
            throw;
          }
        }
        // Timeouts are only logged. The AggregateException still reaches the caller.
        throw;
      }
    }

    /// <summary>
    /// Defines a REST POST request for Project Share
    /// <param name="query">The url for the POST request</param>
    /// <param name="json">The body for the POST request</param>
    /// </summary>
    public ISyncResponse Post(String query, String json)
    {
      _logAction(string.Format("POST request: {0}", query));
      var httpContent = new StringContent(json);
      httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
      // Post and Delete have no timeout handling, so an AggregateException from them goes straight
      // to the caller.
      return new SyncResponse(
        GetHttpClient(_token).PostAsync(query, httpContent).Result, _logAction);
    }

    /// <summary>
    /// Defines a REST DELETE request for Project Share.
    /// <param name="query">The url for the request</param>
    /// </summary>
    public ISyncResponse Delete(String query)
    {
      _logAction(string.Format("DELETE request: {0}", query));
      return new SyncResponse(GetHttpClient(_token).DeleteAsync(query).Result, _logAction);
    }
  }
}
