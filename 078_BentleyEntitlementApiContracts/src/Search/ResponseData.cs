using Newtonsoft.Json;
using System;
using System.Net;

namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// POCO for ResponseData from Entitlement API
    /// </summary>
    public class ResponseData
    {
        /// <summary>
        /// Default ctor
        /// </summary>
        public ResponseData()
        {

        }

        /// <summary>
        /// Set min properties required for a success or failure
        /// </summary>
        public ResponseData(HttpStatusCode httpStatusCode, Guid requestId, ResponseCode responseCode, string message = null)
        {
            // Guid.Empty is mapped to null so a missing correlation id serialises as null rather
            // than an all-zero Guid.
            RequestId = requestId != Guid.Empty ? requestId : (Guid?)null;
            // Stores the enum's numeric value; negative values are errors and positive ones
            // informational, per the Code property's contract.
            Code = (int)responseCode;
            // Falls back to the enum name, e.g. ResponseCode.Failure gives "Failure". The
            // httpStatusCode argument is not used by this constructor.
            Message = message ?? responseCode.ToString();
            ErrorId = null;
        }

        /// <summary>
        /// Correlation ID used for tracing.
        /// </summary>
        public Guid? RequestId { get; set; }

        /// <summary>
        /// Response code (error codes are negitive, positive numbers are informational).
        /// </summary>
        public int Code { get; set; }

        /// <summary>
        /// Message/summary context for all 
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Unique id for errors for additional tracing.
        /// </summary>
        public Guid? ErrorId { get; set; }
    }

    /// <summary>
    /// ResponseHelper
    /// </summary>
    public static class ResponseHelper
    {
        /// <summary>
        /// Unlike the constructor, a 500 status always replaces the caller's message with the enum
        /// name, so internal error text never reaches the response.
        /// </summary>
        public static ResponseData GetResponse(HttpStatusCode httpStatusCode, Guid requestId, ResponseCode responseCode, string message)
        {
            var returnResponse = new ResponseData();
            returnResponse.RequestId = requestId != Guid.Empty ? requestId : (Guid?)null;
            returnResponse.Code = (int)responseCode;
            if (httpStatusCode == HttpStatusCode.InternalServerError)
            {
                message = responseCode.ToString();
            }
            returnResponse.Message = message;
            returnResponse.ErrorId = null;
            return returnResponse;

        }

        /// <summary>
        /// Gets response code from status id
        /// </summary>
        /// <param name="statusId"></param>
        /// <returns></returns>
        public static ResponseCode GetResponseCode(int statusId)
        {
            // Any status id not matched below, including 44 and unknown values, yields Failure.
            ResponseCode code = ResponseCode.Failure;
            if (statusId == 35)
            {
                code = ResponseCode.Queued;
            }

            // Ids 36 through 42 inclusive all count as InProgress; 35 is Queued and 43 Success.
            // The checks do not overlap, so their order does not matter.
            if (statusId >= 36 && statusId <= 42)
            {
                code = ResponseCode.InProgress;
            }

            if (statusId == 43)
            {
                code = ResponseCode.Success;
            }

            if (statusId == 44)
            {
                code = ResponseCode.Failure;
            }
            return code;
        }
    }
}
