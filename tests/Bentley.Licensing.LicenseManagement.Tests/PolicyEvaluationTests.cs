/*
 * Builds policies in memory with one securable and one access rule, and checks how PolicyHelper
 * turns them into a licence status for a product and version, and into an evaluation status.
 * PolicyWith fixes product 1000, an empty feature string and version "1". Each case therefore
 * varies only the access kind, the rule's expiry, the usage type and the policy's own expiry.
 */
using System;
using System.Collections.Generic;
using Bentley.Entitlement.PolicyEntities;
using Xunit;

namespace Bentley.Licensing.LicenseManagement.Tests
{
    public class PolicyEvaluationTests
    {
        private static Policy PolicyWith(AccessKind access, DateTime aclExpires, string usageType = null, DateTime? policyExpires = null)
        {
            var securable = Guid.NewGuid();
            var user = Guid.NewGuid();
            // A usage type is carried as a UsageType qualifier override on the securable; null
            // leaves no overrides at all.
            var overrides = usageType == null ? null : new List<ACLQualifierOverrides> { new ACLQualifierOverrides { Name = "UsageType", Value = usageType } };
            // The policy itself is valid for 30 days unless policyExpires is given.
            return new Policy(1.0, policyExpires ?? DateTime.UtcNow.AddDays(30))
            {
                PolicyId = Guid.NewGuid(),
                AppliesToUserId = user,
                SecurableData = new List<SecurableData> { new SecurableData { SecurableId = securable, ProductId = 1000, FeatureString = "", Version = "1", QualifierOverrides = overrides } },
                ACLs = new List<ACL> { new ACL { PrincipalId = user, SecurableId = securable, AccessKind = access, ExpiresOn = aclExpires } }
            };
        }

        // What a policy grants a product: allowed while its right lasts; refused when denied,
        // lapsed, ended as a trial, for another product or version, or when the policy has expired.
        [Fact]
        public void PolicyGrantsOnlyLiveRightsForTheProduct()
        {
            var later = DateTime.UtcNow.AddDays(10);
            var earlier = DateTime.UtcNow.AddDays(-1);

            Assert.Equal(PolicyHelper.LicenseStatus.OK, new PolicyHelper(PolicyWith(AccessKind.Allowed, later)).HasProductLicense(1000, "", "1.2.0.0"));
            Assert.Equal(PolicyHelper.LicenseStatus.NoLicense, new PolicyHelper(PolicyWith(AccessKind.Allowed, later)).HasProductLicense(1000, "", "2.0.0.0"));
            Assert.Equal(PolicyHelper.LicenseStatus.NoLicense, new PolicyHelper(PolicyWith(AccessKind.Allowed, later)).HasProductLicense(2000, "", "1.0.0.0"));
            Assert.Equal(PolicyHelper.LicenseStatus.Denied, new PolicyHelper(PolicyWith(AccessKind.Denied, later)).HasProductLicense(1000, "", "1.0.0.0"));
            // An allowed rule past its expiry gives AccessDenied, while the same rule with usage
            // type "Trial" gives TrialExpired.
            Assert.Equal(PolicyHelper.LicenseStatus.AccessDenied, new PolicyHelper(PolicyWith(AccessKind.Allowed, earlier)).HasProductLicense(1000, "", "1.0.0.0"));
            Assert.Equal(PolicyHelper.LicenseStatus.TrialExpired, new PolicyHelper(PolicyWith(AccessKind.Allowed, earlier, "Trial")).HasProductLicense(1000, "", "1.0.0.0"));
            Assert.False(new PolicyHelper(PolicyWith(AccessKind.Allowed, later, policyExpires: earlier)).IsValid());
        }

        // An evaluation counts until its end date and is then expired; a plain right is not one.
        [Fact]
        public void EvaluationRunsUntilItsEnd()
        {
            var end = DateTime.UtcNow.AddDays(5);
            // GetEvalStatus reports Evaluation, with ExpiresOn equal to the rule's own expiry.
            var running = new PolicyHelper(PolicyWith(AccessKind.Grant, end, "Evaluation")).GetEvalStatus(1000, "", "1.0.0.0", out _);
            Assert.Equal(LicenseStatus.Evaluation, running.Status);
            Assert.Equal(end, running.ExpiresOn);

            Assert.Equal(LicenseStatus.Expired, new PolicyHelper(PolicyWith(AccessKind.Grant, DateTime.UtcNow.AddDays(-1), "Evaluation")).GetEvalStatus(1000, "", "1.0.0.0", out _).Status);
            // A plain Allowed rule with no usage type gives Ok and returns the matching right
            // through the out parameter.
            Assert.Equal(LicenseStatus.Ok, new PolicyHelper(PolicyWith(AccessKind.Allowed, end)).GetEvalStatus(1000, "", "1.0.0.0", out var right).Status);
            Assert.NotNull(right);
        }
    }
}
