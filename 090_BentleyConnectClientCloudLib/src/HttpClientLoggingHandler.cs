/*
 * Traces every outgoing request, including its body, before passing it to the inner handler, and
 * logs WebException details when the send fails. A continuation checks the inner send's outcome: a
 * successful response is passed through unchanged, while failures are logged and then surface from
 * the continuation, so callers still see them.
 */
using Bentley.Select.Shareable;
using Bentley.Select.Shareable.Logging.V1;
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Bentley.Connect.Client.CloudLib
{
    /// <summary>
    /// Http Client Logging Handler for the base library
    /// </summary>
    public class HttpClientLoggingHandler : DelegatingHandler
    {
        public HttpClientLoggingHandler(HttpMessageHandler innerHandler)
            : base(innerHandler)
        {
        }

        /// <summary>
        /// Send Async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            LoggerManager.GetLogger().Trace("Request:");
            var message = request.ToString();
            if(request.Content != null)
            {
                // Blocks the calling thread until the body is read; the body text is appended
                // straight after the request text with no separator.
                message += request.Content.ReadAsStringAsync().Result;
            }
            LoggerManager.GetLogger().Trace(message);
            return base.SendAsync(request, cancellationToken)
                  .ContinueWith(task =>
                  {
                      if (task.IsFaulted && task.Exception != null)
                      {
                          // The predicate returns false for every exception, so none count as
                          // handled and Handle rethrows them in a new AggregateException; the code
                          // below is then never reached.
                          task.Exception.Handle(x =>
                          {
                              // An HttpRequestException is logged only when its innermost
                              // exception is a WebException.
                              if (x is HttpRequestException && x.GetBaseException() is WebException)
                              {
                                  LogWebException((WebException)x.GetBaseException());
                              }
                              if (x is WebException)
                              {
                                  LogWebException((WebException)x);
                              }
                              return false;
                          });
                      }
                      // On success this yields the response; for a cancelled task, reading Result
                      // throws.
                      return task.Result;
                  });
        }

        /// <summary>
        /// Log Web Exception
        /// </summary>
        /// <param name="wex"></param>
        private void LogWebException(WebException wex)
        {
            LoggerManager.GetLogger().Error("webexception: an error occured -  {0}", wex.Status);
            LoggerManager.GetLogger().Trace("webexception:  An error occured  -  {0}", ExceptionHelper.PrintAllExceptions(wex));

            // Response is only an HttpWebResponse when an HTTP reply was received; otherwise just
            // the status and exception chain are logged.
            HttpWebResponse response = wex.Response as HttpWebResponse;
            if (response != null)
            {
                LoggerManager.GetLogger().Error("webexception: HttpWebResponse: -  {0} - {1} : {2}", response.ResponseUri, response.StatusCode, response.StatusDescription);
            }
        }
    }
}
