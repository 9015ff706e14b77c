using System;

namespace Bentley.Licensing.LicenseManagement
{
    /// <summary>
    /// A feature-string securable of a stored policy, kept while the policy is refreshed so that
    /// feature strings the new policy drops can be found.
    /// </summary>
    public class FeatureStringStatus
    {
        public Guid OriginalPolicyId { get; set; }
        public int ProductId { get; set; }
        public string FeatureString { get; set; }
        public Guid SecurableId { get; set; }
        public bool IsTrial { get; set; }
        public int AccessKind { get; set; }
    }
}
