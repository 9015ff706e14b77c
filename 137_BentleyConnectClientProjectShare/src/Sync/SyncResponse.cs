using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Net.Http;

namespace Bentley.Connect.Client.ProjectShareSync.Sync
{
  /// <summary>
  /// Handel the response of a Project Share REST request
  /// </summary>
  public class SyncResponse : ISyncResponse
  {
    private HttpResponseMessage _response;

    private Action<string> _logAction;

    /// <summary>
    /// Constructor
    /// <param name="response">The Project Share response</param>
    /// </summary>
    public SyncResponse(HttpResponseMessage response, Action<String> logAction)
    {
      _response = response;
      _logAction = logAction;
      if (_response.IsSuccessStatusCode)
      {
        // The constructor only logs the outcome and never throws on a failed status. Callers must
        // check IsSuccess.
        logAction(string.Format("{0} {1} succeeded", response.RequestMessage.Method, response.RequestMessage.RequestUri));
      }
      else
      {
        logAction(string.Format("{0} {1} failed. Reason: {2}", response.RequestMessage.Method, response.RequestMessage.RequestUri, response.ReasonPhrase));
      }
    }

    /// <summary>
    /// Provides back a JSON object from the response's string body
    /// </summary>
    public JObject GetJson()
    {
      // With DateParseHandling.None, date-like strings stay plain strings instead of becoming
      // DateTime values and losing their original format.
      var reader = new JsonTextReader(new StringReader(_response.Content.ReadAsStringAsync().Result)) { DateParseHandling = DateParseHandling.None };
      // The body must be a JSON object. An array or invalid JSON makes JObject.Load throw.
      var result = (JObject.Load(reader));
      // The whole response body is written to the log.
      _logAction(result.ToString());
      return result;
    }

    /// <summary>
    /// Indicates if the response is successful or not
    /// </summary>
    public bool IsSuccess()
    {
      return _response.IsSuccessStatusCode;
    }
  }
}
