/*
 * Result codes for importing a policy: -1 for error, 0 for success, and positive values for
 * specific failures.
 */
using System.Collections.Concurrent;

namespace Bentley.Licensing.LicenseManagement
{
    public enum ImportPolicyStatus
    {
        Error = -1,
        Success = 0,
        Expired,
        InvalidMachine,
        InvalidSignature,
        FileNotFound,
    }
}
