/*
 * Lists five access key states as integer-backed enum values.
 */
namespace Bentley.UsageLogging.ApiContracts.Posting
    {
    public enum AccessKeyStatus
        {
        /// <summary>
        /// Valid is first, so it equals zero and any unset value reads as Valid.
        /// </summary>
        Valid,
        NotFound,
        Disabled,
        Expired,
        NotInUltimate
        };
    }
