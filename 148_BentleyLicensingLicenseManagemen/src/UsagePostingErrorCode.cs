/*
 * Result of posting usage: success, failure, or unknown (-1).
 */
namespace Bentley.Licensing.LicenseManagement
{
    public enum UsagePostingErrorCode
    {
        Unknown = -1,
        Success = 0,
        PostingFailed = 1
    }
}
