/*
 * Exposes the consumption endpoints of a usage logging HTTP API as typed async methods on top of
 * BaseClient, which supplies authentication, the Logger, JsonContentType and the MakeRequest calls
 * that send each request. Most methods follow the same steps: reject a null argument, serialize it
 * with Json.NET, choose a relative route, send it through MakeRequest, read the body as text and
 * deserialize it. The result pairs the response status code with the deserialized body, so the
 * caller decides what a non-success status means. The Version1 flag is the only state the methods
 * share; it inserts a "v1.0" segment into most routes. Third-party overloads use routes with a
 * "tp" segment.
 */
using Bentley.UsageLogging.ApiContracts.Consumption;
using Common.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web.Http;

namespace Bentley.UsageLogging.Client.Implementation
{
    /// <summary>
    /// A client that can call consumption-related methods to the UsageLoggingApi.
    /// </summary>
    internal class ConsumptionClient : BaseClient, IConsumptionServiceClient
    {
        /// <summary>
        /// Creates the client with logger, buddi key and pre-authenticated token.
        /// </summary>
        /// <param name="buddiKey">The IMS Buddi key.</param>
        /// <param name="options">ULASClient options applied to requests to the API</param>
        /// <param name="token">The token used to authenticate into the UsageLoggingApi.</param>
        /// <param name="logger">Logger implementation.</param>
        public ConsumptionClient(string buddiKey, IUlasClientOptions options, SecurityToken token, ILog logger = null, bool v1 = false) :
            base(buddiKey, options, token, logger)
        {
            // Version1 defaults to false, so unless the caller asks otherwise, routes are built
            // without the "v1.0" segment.
            Version1 = v1;
        }

        /// <summary>
        /// Creates the client with logger, buddi key and authentication data.
        /// </summary>
        /// <param name="buddiKey">The IMS Buddi key.</param>
        /// <param name="options">ULASClient options applied to requests to the API</param>
        /// <param name="authData">AuthData.</param>
        /// <param name="logger">Logger implementation.</param>
        public ConsumptionClient(string buddiKey, IUlasClientOptions options, AuthData authData, ILog logger = null, bool v1 = false) :
            base(buddiKey, options, authData, logger)
        {
            // Differs from the token constructor only in what the base class receives for
            // authentication; route selection starts out the same way.
            Version1 = v1;
        }

        /// <summary>
        /// Read each time a method builds its URL, so a change affects later calls and not requests
        /// already sent. Ping, HardDelete, Lookup and CleanExpiredConsumptionRecords use fixed
        /// routes and ignore this flag.
        /// </summary>
        private bool Version1;
        public void SetVersionV1(bool val)
        {
            // Lets a caller switch route styles after construction without creating a new client,
            // for example to talk to a service that exposes only the versioned routes.
            Version1 = val;
        }

        /// <summary>
        /// Determines if the service is running.
        /// </summary>
        /// <returns>HttpResponseMessage with OK on success.</returns>
        public async Task<HttpResponseMessage> Ping()
        {
            // HEAD carries no body and the route has no version segment, so this call behaves the
            // same whichever route style is selected.
            using (var req = new HttpRequestMessage(HttpMethod.Head, "ping"))
            {
                // The request is disposed when the using block exits, which happens only after the
                // awaited call has completed.
                return await MakeRequest<HttpResponseMessage>(req);
            }
        }

        /// <summary>
        /// Reserves a new consumption record.
        /// </summary>
        /// <param name="reserveEvent">The non-null reservation value.</param>
        /// <returns>The response message indicating success or failure.</returns>
        public async Task<NegotiatedContentResult<ConsumptionResponse>> Reserve(ReserveConsumptionEvent reserveEvent)
        {
            Logger.Debug("Reserving a value of RUs.");

            // The argument is checked before any serialization or network work, so a null event
            // never produces a request.
            if (reserveEvent == null)
            {
                var ex = new ArgumentNullException("reserveEvent", "Non-null value for input argument is required.");
                throw ex;
            }

            // Serialized with Json.NET's default settings, so property names go out as the
            // contract classes declare them.
            var jsonRequest = JsonConvert.SerializeObject(reserveEvent);
            // With Version1 set to true this becomes "consumption/v1.0/reserve", and with it false
            // it becomes "consumption/reserve". The path is relative, so it only works against
            // whatever base address BaseClient configures.
            var url = Version1 ? "consumption/v1.0/reserve" : "consumption/reserve";
            using (var req = new HttpRequestMessage(HttpMethod.Post, url))
            {
                // The body is UTF-8 JSON labelled with the base class's JsonContentType.
                req.Content = new StringContent(jsonRequest, Encoding.UTF8, JsonContentType);
                // The untyped MakeRequest overload is used so that both the status code and the
                // raw body remain available. This method does not check the status before reading
                // the body.
                var responseMessage = await MakeRequest(req);
                // The body is read as text whatever the status, so an error payload is also passed
                // to the deserializer below.
                var txt = await responseMessage.Content.ReadAsStringAsync();
                Logger.DebugFormat("Finished log reservation: TransactionId = {0}", reserveEvent.TransactionId);
                // The status code is copied unchanged into the result, and the body is
                // deserialized into ConsumptionResponse. If the body does not match that shape,
                // the Error callback sees the failure.
                return new NegotiatedContentResult<ConsumptionResponse>(responseMessage.StatusCode, JsonConvert.DeserializeObject<ConsumptionResponse>(txt, new JsonSerializerSettings
                {
                    Error = (sender, args) =>
                    {
                        // The callback only writes the message to the log. Because it never sets
                        // args.ErrorContext.Handled, Json.NET still raises the deserialization
                        // error to the caller after logging it.
                        Logger.Error(args.ErrorContext.Error.Message);
                    }
                }));
            }
        }

        /// <summary>
        /// Reserves a new consumption record.
        /// </summary>
        /// <param name="reserveEvent">The non-null reservation value.</param>
        /// <returns>The response message indicating success or failure.</returns>
        public async Task<NegotiatedContentResult<ConsumptionResponse>> Reserve(ThirdPartyReserveConsumptionEvent reserveEvent)
        {
            // The third-party overload of Reserve follows the same steps. Only the argument type
            // and the route differ.
            Logger.Debug("Reserving a value of RUs.");

            if (reserveEvent == null)
            {
                var ex = new ArgumentNullException("reserveEvent", "Non-null value for input argument is required.");
                throw ex;
            }

            var jsonRequest = JsonConvert.SerializeObject(reserveEvent);
            // The "tp" segment selects the third-party route. For example, with Version1 set it
            // becomes "consumption/v1.0/tp/reserve".
            var url = Version1 ? "consumption/v1.0/tp/reserve" : "consumption/tp/reserve";
            using (var req = new HttpRequestMessage(HttpMethod.Post, url))
            {
                req.Content = new StringContent(jsonRequest, Encoding.UTF8, JsonContentType);
                var responseMessage = await MakeRequest(req);
                var txt = await responseMessage.Content.ReadAsStringAsync();
                // The same "Finished log reservation" message is written for both Reserve
                // overloads, so the log text alone does not show which route was used.
                Logger.DebugFormat("Finished log reservation: TransactionId = {0}", reserveEvent.TransactionId);
                return new NegotiatedContentResult<ConsumptionResponse>(responseMessage.StatusCode, JsonConvert.DeserializeObject<ConsumptionResponse>(txt, new JsonSerializerSettings
                {
                    Error = (sender, args) =>
                    {
                        Logger.Error(args.ErrorContext.Error.Message);
                    }
                }));
            }
        }

        /// <summary>
        /// Reserve-then-Commit consumption record.
        /// </summary>
        /// <param name="reserveEvent">The non-null reserve-then-commit value.</param>
        /// <returns>The response message indicating success or failure.</returns>
        public async Task<NegotiatedContentResult<ConsumptionResponse>> Log(ReserveConsumptionEvent reserveEvent)
        {
            // Sends a ReserveConsumptionEvent to the log route in a single request, unlike the
            // separate Reserve and Commit calls.
            Logger.Debug("Reserve-then-Commit");

            if (reserveEvent == null)
            {
                var ex = new ArgumentNullException("reserveEvent", "Non-null value for input argument is required.");
                throw ex;
            }

            var jsonRequest = JsonConvert.SerializeObject(reserveEvent);
            // With Version1 set to false this becomes "consumption/log", and with it true it
            // becomes "consumption/v1.0/log".
            var url = Version1 ? "consumption/v1.0/log" : "consumption/log";
            using (var req = new HttpRequestMessage(HttpMethod.Post, url))
            {
                req.Content = new StringContent(jsonRequest, Encoding.UTF8, JsonContentType);
                var responseMessage = await MakeRequest(req);
                var txt = await responseMessage.Content.ReadAsStringAsync();
                // The success message is written whatever status came back, because the status is
                // never inspected.
                Logger.DebugFormat("Finished log reserve-then-commit: TransactionId = {0}", reserveEvent.TransactionId);
                return new NegotiatedContentResult<ConsumptionResponse>(responseMessage.StatusCode, JsonConvert.DeserializeObject<ConsumptionResponse>(txt, new JsonSerializerSettings
                {
                    Error = (sender, args) =>
                    {
                        Logger.Error(args.ErrorContext.Error.Message);
                    }
                }));
            }
        }

        /// <summary>
        /// Third Party Reserve-then-Commit consumption record.
        /// </summary>
        /// <param name="reserveEvent">The non-null reserve-then-commit value.</param>
        /// <returns>The response message indicating success or failure.</returns>
        public async Task<NegotiatedContentResult<ConsumptionResponse>> Log(ThirdPartyReserveConsumptionEvent reserveEvent)
        {
            // Third-party counterpart of Log. The request and response handling match it step for
            // step.
            Logger.Debug("Third Party Reserve-then-Commit");

            if (reserveEvent == null)
            {
                var ex = new ArgumentNullException("reserveEvent", "Non-null value for input argument is required.");
                throw ex;
            }

            var jsonRequest = JsonConvert.SerializeObject(reserveEvent);
            // Adds the "tp" segment, giving "consumption/tp/log" or "consumption/v1.0/tp/log".
            var url = Version1 ? "consumption/v1.0/tp/log" : "consumption/tp/log";
            using (var req = new HttpRequestMessage(HttpMethod.Post, url))
            {
                req.Content = new StringContent(jsonRequest, Encoding.UTF8, JsonContentType);
                var responseMessage = await MakeRequest(req);
                var txt = await responseMessage.Content.ReadAsStringAsync();
                Logger.DebugFormat("Finished log reserve-then-commit: TransactionId = {0}", reserveEvent.TransactionId);
                return new NegotiatedContentResult<ConsumptionResponse>(responseMessage.StatusCode, JsonConvert.DeserializeObject<ConsumptionResponse>(txt, new JsonSerializerSettings
                {
                    Error = (sender, args) =>
                    {
                        Logger.Error(args.ErrorContext.Error.Message);
                    }
                }));
            }
        }

        /// <summary>
        /// Log batch for third party
        /// Process of logging one or multiple requests packaged as one request
        /// </summary>
        /// <param name="reserveEvent">The non-null reserve-then-commit value.</param>
        /// <returns>The response object indicating success or failure.</returns>
        public async Task<NegotiatedContentResult<ThirdPartyConsumptionEventBatchResponse>> LogBatch(ThirdPartyConsumptionEventBatchRequest reserveEvent)
        {
            // Packages the batch request as one JSON body and sends it in a single POST. Any
            // per-entry outcomes come back inside the batch response object.
            Logger.Debug("Third Party batch log");

            if (reserveEvent == null)
            {
                var ex = new ArgumentNullException("reserveEvent", "Non-null value for input argument is required.");
                throw ex;
            }

            var jsonRequest = JsonConvert.SerializeObject(reserveEvent);
            // The batch route exists only in a third-party form, so both of its variants contain
            // "tp".
            var url = Version1 ? "consumption/v1.0/tp/batchConsumptionLog" : "consumption/tp/batchConsumptionLog";
            using (var req = new HttpRequestMessage(HttpMethod.Post, url))
            {
                req.Content = new StringContent(jsonRequest, Encoding.UTF8, JsonContentType);
                var responseMessage = await MakeRequest(req);
                var txt = await responseMessage.Content.ReadAsStringAsync();
                // The batch request is identified by its requestId member rather than a
                // TransactionId, so that is what gets logged.
                Logger.DebugFormat("Finished third party batch log: RequestId = {0}", reserveEvent.requestId);
                // The only method here that deserializes into
                // ThirdPartyConsumptionEventBatchResponse. The same Error callback applies.
                return new NegotiatedContentResult<ThirdPartyConsumptionEventBatchResponse>(responseMessage.StatusCode, JsonConvert.DeserializeObject<ThirdPartyConsumptionEventBatchResponse>(txt, new JsonSerializerSettings
                {
                    Error = (sender, args) =>
                    {
                        Logger.Error(args.ErrorContext.Error.Message);
                    }
                }));
            }
        }
        
        /// <summary>
        /// Extends a reserved consumption log entry to keep it from expiration.
        /// </summary>
        /// <param name="extendEvent">The non-null consumption record.</param>
        /// <returns>The response message indicating success or failure.</returns>
        public async Task<NegotiatedContentResult<ConsumptionResponse>> Extend(ExtendConsumptionEvent extendEvent)
        {
            // Asks the service to extend a reservation's timeout. It uses the same POST, serialize
            // and deserialize steps as Reserve.
            Logger.Debug("Extending job's timeout.");

            if (extendEvent == null)
            {
                var ex = new ArgumentNullException("extendEvent", "Non-null value for input argument is required.");
                throw ex;
            }

            var jsonRequest = JsonConvert.SerializeObject(extendEvent);
            // This gives "consumption/extend", or "consumption/v1.0/extend" when Version1 is set.
            var url = Version1 ? "consumption/v1.0/extend" : "consumption/extend";
            using (var req = new HttpRequestMessage(HttpMethod.Post, url))
            {
                req.Content = new StringContent(jsonRequest, Encoding.UTF8, JsonContentType);
                // Whether the extension was accepted is reported only through the status code and
                // body in the returned result. This method never throws for a non-success status.
                var responseMessage = await MakeRequest(req);
                var txt = await responseMessage.Content.ReadAsStringAsync();
                Logger.DebugFormat("Finished extension: TransactionId = {0}", extendEvent.TransactionId);
                return new NegotiatedContentResult<ConsumptionResponse>(responseMessage.StatusCode, JsonConvert.DeserializeObject<ConsumptionResponse>(txt, new JsonSerializerSettings
                {
                    Error = (sender, args) =>
                    {
                        Logger.Error(args.ErrorContext.Error.Message);
                    }
                }));
            }
        }

        /// <summary>
        /// Deletes a consumption log entry.
        /// </summary>
        /// <param name="deleteEvent">The non-null consumption record.</param>
        /// <returns>The response message indicating success or failure.</returns>
        public async Task<NegotiatedContentResult<ConsumptionResponse>> Delete(DeleteConsumptionEvent deleteEvent)
        {
            // Unlike the methods above, this one uses HTTP DELETE but still sends the event as a
            // JSON body.
            Logger.Debug("Deleting consumption log");

            if (deleteEvent == null)
            {
                var ex = new ArgumentNullException("deleteEvent", "Non-null value for input argument is required.");
                throw ex;
            }

            var jsonRequest = JsonConvert.SerializeObject(deleteEvent);
            var url = Version1 ? "consumption/v1.0/delete" : "consumption/delete";
            // DELETE with content: the route says what kind of operation it is, and the body
            // identifies which record.
            using (var req = new HttpRequestMessage(HttpMethod.Delete, url))
            {
                // The service receives the event's details only through this body, so leaving it
                // out would send a DELETE with nothing to identify the record.
                req.Content = new StringContent(jsonRequest, Encoding.UTF8, JsonContentType);
                var responseMessage = await MakeRequest(req);
                var txt = await responseMessage.Content.ReadAsStringAsync();
                Logger.DebugFormat("Finished delete: TransactionId = {0}", deleteEvent.TransactionId);
                return new NegotiatedContentResult<ConsumptionResponse>(responseMessage.StatusCode, JsonConvert.DeserializeObject<ConsumptionResponse>(txt, new JsonSerializerSettings
                {
                    Error = (sender, args) =>
                    {
                        Logger.Error(args.ErrorContext.Error.Message);
                    }
                }));
            }
        }

        /// <summary>
        /// Deletes a consumption log entry.
        /// </summary>
        /// <param name="deleteEvent">The non-null consumption record.</param>
        /// <returns>The response message indicating success or failure.</returns>
        public async Task<NegotiatedContentResult<ConsumptionResponse>> Delete(ThirdPartyDeleteConsumptionEvent deleteEvent)
        {
            // Third-party delete. It uses the same DELETE-with-body pattern on the "tp" route.
            Logger.Debug("Deleting consumption log");

            if (deleteEvent == null)
            {
                var ex = new ArgumentNullException("deleteEvent", "Non-null value for input argument is required.");
                throw ex;
            }

            var jsonRequest = JsonConvert.SerializeObject(deleteEvent);
            // This gives "consumption/tp/delete", or "consumption/v1.0/tp/delete" when Version1 is
            // set.
            var url = Version1 ? "consumption/v1.0/tp/delete" : "consumption/tp/delete";
            using (var req = new HttpRequestMessage(HttpMethod.Delete, url))
            {
                req.Content = new StringContent(jsonRequest, Encoding.UTF8, JsonContentType);
                var responseMessage = await MakeRequest(req);
                var txt = await responseMessage.Content.ReadAsStringAsync();
                Logger.DebugFormat("Finished third party delete: TransactionId = {0}", deleteEvent.TransactionId);
                return new NegotiatedContentResult<ConsumptionResponse>(responseMessage.StatusCode, JsonConvert.DeserializeObject<ConsumptionResponse>(txt, new JsonSerializerSettings
                {
                    Error = (sender, args) =>
                    {
                        Logger.Error(args.ErrorContext.Error.Message);
                    }
                }));
            }
        }

        /// <summary>
        /// Deletes a consumption log entry.
        /// </summary>
        /// <param name="deleteEvent">The non-null consumption record.</param>
        /// <returns>The response message indicating success or failure.</returns>
        public async Task<NegotiatedContentResult<string>> HardDelete(DeleteConsumptionEvent deleteEvent)
        {
            // Takes the same DeleteConsumptionEvent as Delete but targets a different route and
            // returns a string result instead of ConsumptionResponse.
            Logger.Debug("Executing a hard-delete on consumption log");

            if (deleteEvent == null)
            {
                var ex = new ArgumentNullException("deleteEvent", "Non-null value for input argument is required.");
                throw ex;
            }

            var jsonRequest = JsonConvert.SerializeObject(deleteEvent);
            // The route is fixed, so the Version1 flag has no effect on hard deletes.
            using (var req = new HttpRequestMessage(HttpMethod.Delete, "consumption/harddelete"))
            {
                req.Content = new StringContent(jsonRequest, Encoding.UTF8, JsonContentType);
                var responseMessage = await MakeRequest(req);
                var txt = await responseMessage.Content.ReadAsStringAsync();
                Logger.DebugFormat("Finished hard delete: TransactionId = {0}", deleteEvent.TransactionId);
                // The body is deserialized as a plain string, so the response must be a JSON
                // string literal such as "\"done\"". Any other JSON shape goes to the Error
                // callback.
                return new NegotiatedContentResult<string>(responseMessage.StatusCode, JsonConvert.DeserializeObject<string>(txt, new JsonSerializerSettings
                {
                    Error = (sender, args) =>
                    {
                        Logger.Error(args.ErrorContext.Error.Message);
                    }
                }));
            }
        }

        /// <summary>
        /// Deletes consumption log entries for an ultimateId.
        /// </summary>
        /// <param name="ultimateId">The ultimateId for the records to delete.</param>
        /// <returns>The response message indicating success or failure.</returns>
        public async Task<NegotiatedContentResult<string>> DeleteForUltimate(long ultimateId)
        {
            // Takes a numeric id instead of an event object, so there is no null check and no
            // request body.
            Logger.Debug("Executing a hard-delete by ultimateId on consumption log");

            // The "{ultimateId}" placeholder is a literal part of the template, not C# string
            // interpolation, because the string has no "$" prefix.
            var url = Version1 ? "consumption/v1.0/delete/{ultimateId}" : "consumption/delete/{ultimateId}";
            // The placeholder is replaced with the number's text. For example, ultimateId 42 gives
            // "consumption/delete/42", or "consumption/v1.0/delete/42" when Version1 is set.
            using (var req = new HttpRequestMessage(HttpMethod.Delete, url.Replace("{ultimateId}", ultimateId.ToString())))
            {
                // The request is sent with no content. The id in the path is the only input the
                // service receives.
                var responseMessage = await MakeRequest(req);
                var txt = await responseMessage.Content.ReadAsStringAsync();
                Logger.DebugFormat("Finished hard delete by ultimate: ultimateId = {0}", ultimateId);
                // As with HardDelete, the body is expected to be a JSON string literal.
                return new NegotiatedContentResult<string>(responseMessage.StatusCode, JsonConvert.DeserializeObject<string>(txt, new JsonSerializerSettings
                {
                    Error = (sender, args) =>
                    {
                        Logger.Error(args.ErrorContext.Error.Message);
                    }
                }));
            }
        }

        /// <summary>
        /// Commits a successful job.
        /// </summary>
        /// <param name="commitEvent">A non-null body containining updated metric counters.</param>
        /// <returns>The response message indiccating success or failure.</returns>
        public async Task<NegotiatedContentResult<ConsumptionResponse>> Commit(CommitConsumptionEvent commitEvent)
        {
            // Posts the commit event, which carries the updated metric counters, to the commit
            // route.
            Logger.Debug("Posting a successful job with updated metrics");

            if (commitEvent == null)
            {
                var ex = new ArgumentNullException("commitEvent", "Non-null value for input argument is required.");
                throw ex;
            }

            var jsonRequest = JsonConvert.SerializeObject(commitEvent);
            // This gives "consumption/commit", or "consumption/v1.0/commit" when Version1 is set.
            var url = Version1 ? "consumption/v1.0/commit" : "consumption/commit";
            using (var req = new HttpRequestMessage(HttpMethod.Post, url))
            {
                req.Content = new StringContent(jsonRequest, Encoding.UTF8, JsonContentType);
                var responseMessage = await MakeRequest(req);
                var txt = await responseMessage.Content.ReadAsStringAsync();
                // TransactionId is read from the event that was sent, not from the response, so it
                // is logged even if the body fails to deserialize.
                Logger.DebugFormat("Finished commit: TransactionId = {0}", commitEvent.TransactionId);
                return new NegotiatedContentResult<ConsumptionResponse>(responseMessage.StatusCode, JsonConvert.DeserializeObject<ConsumptionResponse>(txt, new JsonSerializerSettings
                {
                    Error = (sender, args) =>
                    {
                        Logger.Error(args.ErrorContext.Error.Message);
                    }
                }));
            }
        }

        /// <summary>
        /// Commits a successful job.
        /// </summary>
        /// <param name="commitEvent">A non-null body containining updated metric counters.</param>
        /// <returns>The response message indiccating success or failure.</returns>
        public async Task<NegotiatedContentResult<ConsumptionResponse>> Commit(ThirdPartyCommitConsumptionEvent commitEvent)
        {
            // Third-party commit. Apart from the argument type, the route and the log text, it is
            // identical to the overload above.
            Logger.Debug("Posting a successful job with updated metrics");

            if (commitEvent == null)
            {
                var ex = new ArgumentNullException("commitEvent", "Non-null value for input argument is required.");
                throw ex;
            }

            var jsonRequest = JsonConvert.SerializeObject(commitEvent);
            // This gives "consumption/tp/commit", or "consumption/v1.0/tp/commit" when Version1 is
            // set.
            var url = Version1 ? "consumption/v1.0/tp/commit" : "consumption/tp/commit";
            using (var req = new HttpRequestMessage(HttpMethod.Post, url))
            {
                req.Content = new StringContent(jsonRequest, Encoding.UTF8, JsonContentType);
                var responseMessage = await MakeRequest(req);
                var txt = await responseMessage.Content.ReadAsStringAsync();
                Logger.DebugFormat("Finished third party commit: TransactionId = {0}", commitEvent.TransactionId);
                return new NegotiatedContentResult<ConsumptionResponse>(responseMessage.StatusCode, JsonConvert.DeserializeObject<ConsumptionResponse>(txt, new JsonSerializerSettings
                {
                    Error = (sender, args) =>
                    {
                        Logger.Error(args.ErrorContext.Error.Message);
                    }
                }));
            }
        }

        /// <summary>
        /// Looks up consumption logs in a time period.
        /// </summary>
        /// <param name="lookupEvent">Properties of the lookup job.</param>
        /// <returns>A negotiated content result with lookup results.</returns>
        public async Task<NegotiatedContentResult<LookupConsumptionResponse>> Lookup(LookupConsumptionEvent lookupEvent)
        {
            // Sends a lookup query and returns matching records as a LookupConsumptionResponse.
            Logger.Debug("Looking up records");

            if (lookupEvent == null)
            {
                // The exception is thrown directly rather than through a local variable, but the
                // effect is the same as in the other methods.
                throw new ArgumentNullException("lookupEvent", "Non-null value for input argument is required.");
            }

            var jsonRequest = JsonConvert.SerializeObject(lookupEvent);
            // Uses PUT with the query as a JSON body on a fixed route, so the Version1 flag does
            // not change where lookups go.
            using (var req = new HttpRequestMessage(HttpMethod.Put, "consumption/lookup"))
            {
                req.Content = new StringContent(jsonRequest, Encoding.UTF8, JsonContentType);
                var responseMessage = await MakeRequest(req);
                var txt = await responseMessage.Content.ReadAsStringAsync();
                Logger.DebugFormat("Finished lookup: TransactionId = {0}", lookupEvent.TransactionId);
                // The lookup result type differs from the other methods' ConsumptionResponse. A
                // body that fails to deserialize goes to the same logging callback.
                return new NegotiatedContentResult<LookupConsumptionResponse>(responseMessage.StatusCode, JsonConvert.DeserializeObject<LookupConsumptionResponse>(txt, new JsonSerializerSettings
                {
                    Error = (sender, args) =>
                    {
                        Logger.Error(args.ErrorContext.Error.Message);
                    }
                }));
            }
        }

        /// <summary>
        /// Cleans expired consumption records.
        /// </summary>
        /// <returns>The response message indicating success or failure.</returns>
        public async Task<Microsoft.AspNetCore.Mvc.IActionResult> CleanExpiredConsumptionRecords()
        {
            // Takes no input and sends no body. It triggers a cleanup on the service side.
            Logger.Debug("Cleaning expired consumption records");

            // The route is fixed, so it is the same whether or not Version1 is set.
            using (var req = new HttpRequestMessage(HttpMethod.Post, "consumption/cleanExpiredConsumptionRecords"))
            {
                // Uses the generic MakeRequest to produce the result directly. Returning that
                // value as Task<IActionResult> compiles only because NegotiatedContentResult<T>
                // can be converted to IActionResult.
                return await MakeRequest<NegotiatedContentResult<Microsoft.AspNetCore.Mvc.IActionResult>>(req);
            }
        }
    }
}
