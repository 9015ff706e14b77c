/*
 * Logs every request sent through the HTTP pipeline (method, URI and body) before passing it to
 * the inner handler, then logs the response body in a continuation on the send task. Start and end
 * markers go to the debug log, and the end marker sits in a finally block so it is written whether
 * the send succeeds or fails. Web exceptions, either bare or wrapped in an HttpRequestException,
 * are logged with their status and any HTTP response details, and then the error is rethrown to
 * the caller.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Http;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Common.Logging;

namespace Bentley.Entitlement.Gateway.Client
{
	internal class HttpClientLoggingHandler : DelegatingHandler
	{
		private static readonly ILog s_logger = LogManager.GetLogger(typeof(HttpClientLoggingHandler));

		internal HttpClientLoggingHandler(HttpMessageHandler innerHandler)
			: base(innerHandler)
		{
		}

		protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			string url = request.RequestUri.ToString();
			s_logger.DebugFormat("Start Request: [{0}]", url);
			StringBuilder sb = new StringBuilder("Request:");
			sb.Append(string.Format("Method {0}, RequestUri {1}", request.Method.ToString(), request.RequestUri));
			if (request.Content != null)
			{
				sb.Append(", Body ");
				// Blocks the calling thread until the request body has been read as a string.
				sb.Append(request.Content.ReadAsStringAsync().Result);
			}
			s_logger.Trace(sb.ToString());

			
			return base.SendAsync(request, cancellationToken)
				.ContinueWith(task =>
				{
					HttpResponseMessage responseMessage = null;
					try
					{
						// If the send faulted, Result throws an AggregateException, which the
						// first catch handles.
						responseMessage = task.Result;
						if (responseMessage.Content != null)
						{
							s_logger.TraceFormat("Response: [{0}]", responseMessage.Content.ReadAsStringAsync().Result);
						}

						return responseMessage;
					}
					catch (AggregateException aex)
					{
						aex.Handle(x =>
						{
							// GetBaseException goes down to the innermost exception, so this
							// catches a web exception wrapped inside an HttpRequestException.
							if (x is HttpRequestException && (x.GetBaseException() is WebException))
							{
								LogWebException((WebException)x.GetBaseException());
							}
							if (x is WebException)
							{
								LogWebException((WebException)x);
							}
							// Returning true marks every inner exception handled, so Handle does not
							// throw and this block only logs.
							return true;
						});
						// Rethrows the first inner exception with its original stack trace, so
						// callers do not receive the aggregate wrapper.
						ExceptionDispatchInfo.Capture(aex.Flatten().InnerException).Throw();
						throw;
					}
					catch (WebException ex)
					{
						LogWebException(ex);
						throw ex;
					}
					finally
					{
						s_logger.DebugFormat("End Request: [{0}]", url);
					}
				});
		}

		private void LogWebException(WebException wex)
		{
			s_logger.ErrorFormat("webexception: an error occured -  {0}", wex.Status);
			s_logger.TraceFormat("webexception:  An error occured  -  {0}", wex.PrintAllExceptions());
			HttpWebResponse errorResponse = wex.Response as HttpWebResponse;
			// When the exception carries no HTTP response, only its status and exception chain are
			// logged.
			if (errorResponse == null) return;
			s_logger.ErrorFormat("webexception: HttpWebResponse: -  {0} - {1} : {2}", errorResponse.ResponseUri, errorResponse.StatusCode, errorResponse.StatusDescription);
			return;
		}
	}
}
