/*
 * Holds only the inherited status, message and request id; VerboseExceptionResponse builds on it.
 */
namespace Bentley.UsageLogging.ApiContracts.Common
{
    public class ExceptionResponse : ApiResponse
    {
    }
}
