/*
 * Describes a failed central client call and reduces it to one message. GetErrorMessage uses the
 * structured Error message first. Failing that, it joins ErrorReason and ErrorResponse, and it
 * returns "Unknown" when none of them has text.
 */
using System.Net;
using Garsavia.Central.Client.API.DataContracts;

namespace Garsavia.Central.Client.API
{
    public class CentralClientError
    {
        public bool FromException { get; set; }
        public bool WasCancelled { get; set; }
        public string ErrorReason { get; set; }
        public string ErrorResponse { get; set; }
        public CentralClientErrorResponse Error { get; set; }
        public HttpStatusCode HttpStatusCode { get; set; }

        public string GetErrorMessage()
        {
            // A null Error counts as empty here.
            if (!string.IsNullOrEmpty(Error?.message))
            {
                return Error?.message;
            }

            var errorResponse = "";
            if (!string.IsNullOrEmpty(ErrorReason))
            {
                errorResponse += "ErrorReason: " + ErrorReason;
            }
            if (!string.IsNullOrEmpty(ErrorResponse))
            {
                // The newline is added even when no reason was written, so an ErrorResponse of "x"
                // on its own yields "\nErrorResponse: x".
                errorResponse += "\nErrorResponse: " + ErrorResponse;
            }

            if (!string.IsNullOrEmpty(errorResponse))
            {
                return errorResponse;
            }

            return "Unknown";
        }
    }
}
