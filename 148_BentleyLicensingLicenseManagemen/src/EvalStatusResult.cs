/*
 * Carries a license status together with the moment it expires.
 */
using System;

namespace Bentley.Licensing.LicenseManagement
{
    public class EvalStatusResult
    {
        public LicenseStatus Status { get; set; }
        public DateTime ExpiresOn { get; set; }
    }
}
