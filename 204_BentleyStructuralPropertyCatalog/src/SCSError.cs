/*
 * Pairs a severity from SCSErrorType with its error code string.
 */
namespace Bentley.Structural.PropertyCatalog.ServerData
{
    public struct SCSError
    {
        public SCSErrorType ErrorType;
        public string ErrorCode;
    }
}
