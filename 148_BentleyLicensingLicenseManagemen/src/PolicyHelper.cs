/*
 * Answers licensing questions from a single entitlement policy. Each product lookup goes from
 * FindSecurable (product id, feature string, optional version) to FindAcl, which picks that
 * securable's ACL and prefers the one for the policy's user. AllQualifiers chains the ACL's
 * overrides, the securable's overrides and the policy defaults, so GetQualifier and GetPrompt take
 * the first match in that order. GetInt and GetBool parse a qualifier and fall back to a
 * per-setting default. IsValid combines expiry with machine name and SID checks against HostInfo.
 * An instance keeps only the policy it was given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.LicenseManagement.Utils;

namespace Bentley.Licensing.LicenseManagement
{
    /// <summary>
    /// Reads one entitlement policy: what it grants for a product and feature string, and the
    /// qualifiers that steer usage logging, offline use and alerting. A qualifier is looked up on
    /// the product's ACL first, then on its securable, then among the policy's defaults.
    /// </summary>
    public class PolicyHelper : IPolicy
    {
        /// <summary>
        /// Result of HasProductLicense. It is a separate type from the namespace-level
        /// LicenseStatus, which is why GetEvalStatus names that one with its full namespace.
        /// </summary>
        public enum LicenseStatus
        {
            OK,
            NoLicense,
            Denied,
            AccessDenied,
            TrialExpired
        }

        /// <summary>
        /// The name of the qualifier whose value is the usage type. Production is what GetUsageType
        /// returns when no level sets it.
        /// </summary>
        private const string UsageTypeQualifier = "UsageType";
        private const string TrialUsageType = "Trial";
        private const string EvaluationUsageType = "Evaluation";
        /// <summary>
        /// Evaluation and CheckedOut are compared ignoring case, while IsTrial compares with Trial
        /// exactly.
        /// </summary>
        private const string CheckedOutUsageType = "CheckedOut";
        private const string DefaultUsageType = "Production";

        private readonly Policy _policy;

        public PolicyHelper(Policy policy)
        {
            _policy = policy;
        }

        /// <summary>Drops nothing: a helper holds only the policy it was made for.</summary>
        public static void DisposePolicyHelper()
        {
        }

        public bool IsValid()
        {
            // The && chain stops at the first false test, so a null policy never reaches the
            // machine checks. An empty PolicyId also fails.
            return _policy != null && _policy.PolicyId != Guid.Empty && !IsExpired() && ForCurrentMachine() && MachineSignatureValid();
        }

        public bool IsExpired()
        {
            // A null policy counts as expired, and so does an expiry equal to the current instant.
            return _policy == null || _policy.PolicyExpiresOn.ToUniversalTime() <= DateTime.UtcNow;
        }

        /// <summary>A policy requested for no machine in particular holds on any machine.</summary>
        public bool ForCurrentMachine()
        {
            var machine = _policy?.RequestData?.MachineName;
            // Either the session's machine name (the client's name in a remote session) or the
            // physical name is accepted, ignoring case. For example, a policy for WS01 still holds
            // when WS01 connects remotely to host SRV.
            return string.IsNullOrEmpty(machine)
                || machine.Equals(HostInfo.GetMachineName(), StringComparison.OrdinalIgnoreCase)
                || machine.Equals(HostInfo.GetRealMachineName(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A policy bound to a machine carries that machine's SID as its signature; one without a
        /// binding carries none.
        /// </summary>
        public bool MachineSignatureValid()
        {
            var signature = _policy?.MachineSignature;
            // An empty signature passes. Otherwise the signature must equal the SID of the
            // session's machine or of the physical machine, ignoring case.
            return string.IsNullOrEmpty(signature)
                || signature.Equals(HostInfo.GetMachineSID(), StringComparison.OrdinalIgnoreCase)
                || signature.Equals(HostInfo.GetRealMachineSID(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>A full policy answers for every product, not only the ones requested.</summary>
        public bool IsFull()
        {
            // The policy counts as full when there is no request data, no requested-securables
            // list, or an empty one.
            return _policy?.RequestData?.RequestedSecurables == null || _policy.RequestData.RequestedSecurables.Count == 0;
        }

        public List<Tuple<int, string>> GetProducts()
        {
            // A null feature string becomes empty and everything is lowercased before Distinct, so
            // (1001,"ABC") and (1001,"abc") collapse into one (1001,"abc").
            return Securables().Select(s => Tuple.Create(s.ProductId, (s.FeatureString ?? "").ToLowerInvariant())).Distinct().ToList();
        }

        public List<Tuple<int, string>> GetNonProjectProducts()
        {
            // A policy requested for a project lists its products only through GetProjectProducts.
            // Without a project id, they are listed only here.
            return _policy?.RequestData?.ProjectId == null ? GetProducts() : new List<Tuple<int, string>>();
        }

        public List<(int, string, Guid)> GetProjectProducts()
        {
            var projectId = _policy?.RequestData?.ProjectId;
            // Each product is paired with the single project id of the request.
            return projectId == null ? new List<(int, string, Guid)>() : GetProducts().Select(p => (p.Item1, p.Item2, projectId.Value)).ToList();
        }

        public string GetProductName(int productId)
        {
            // Takes the first securable with that id, whatever its feature string. Gives an empty
            // string when there is none or it has no name.
            return Securables().FirstOrDefault(s => s.ProductId == productId)?.ProductName ?? string.Empty;
        }

        public string GetUsageType(int? productId, string features)
        {
            return GetQualifier(UsageTypeQualifier, productId, features) ?? DefaultUsageType;
        }

        /// <summary>
        /// OK when the product's ACL allows it and has not run out; a denied or lapsed ACL, or an
        /// ended trial, refuses; no securable or ACL for the product means no licence.
        /// </summary>
        public LicenseStatus HasProductLicense(int productID, string features, string version, bool skipVersionCheck = false)
        {
            // Skipping the version check passes a null version, which matches a securable of any
            // version.
            var securable = FindSecurable(productID, features, skipVersionCheck ? null : version);
            var acl = securable == null ? null : FindAcl(securable);
            if (acl == null)
                return LicenseStatus.NoLicense;

            switch (acl.AccessKind)
            {
                case AccessKind.Allowed:
                case AccessKind.Grant:
                case AccessKind.Free:
                case AccessKind.Reduced:
                    // An ExpiresOn of default(DateTime) means the grant has no end. A lapsed grant
                    // reads as TrialExpired when the usage type is exactly "Trial", and as
                    // AccessDenied otherwise.
                    if (acl.ExpiresOn != default(DateTime) && acl.ExpiresOn.ToUniversalTime() <= DateTime.UtcNow)
                        return IsTrial(productID, features) ? LicenseStatus.TrialExpired : LicenseStatus.AccessDenied;
                    return LicenseStatus.OK;
                case AccessKind.TrialExpired:
                    return LicenseStatus.TrialExpired;
                case AccessKind.Denied:
                    return LicenseStatus.Denied;
                // Any access kind not listed above licenses nothing.
                default:
                    return LicenseStatus.NoLicense;
            }
        }

        public DateTime? GetTrialExpiration(int productId, string featureString)
        {
            if (!IsTrial(productId, featureString))
                return null;
            // The version is ignored here. The result is null when no securable or ACL is found,
            // and it may be default(DateTime) when the ACL has no end.
            return FindAcl(FindSecurable(productId, featureString, null))?.ExpiresOn;
        }

        public UseAlertingStatus UseAlerting(int? productId, string featureString)
        {
            var value = GetQualifier("UseAlerting", productId, featureString);
            if (value == null)
                return UseAlertingStatus.Disabled;
            // A missing qualifier means Disabled, a value that doesn't parse means Unknown, and
            // parsing ignores case.
            return Enum.TryParse(value, true, out UseAlertingStatus status) ? status : UseAlertingStatus.Unknown;
        }

        /// <summary>
        /// An alert shows for a product whose alerting is on once the policy's alert severity
        /// reaches the product's "AlertThreshold" (1 unless the policy sets it).
        /// </summary>
        public bool IsAlert(int? productId, string featureString, int severity)
        {
            // With "AlertThreshold" set to "3", severity 2 gives false and severity 3 gives true.
            // Alerting must also be Alert.
            return UseAlerting(productId, featureString) == UseAlertingStatus.Alert && severity >= GetInt("AlertThreshold", productId, featureString, 1);
        }

        /// <summary>
        /// Each of these getters reads one qualifier as an integer or bool. The last argument is
        /// used when no level sets it or its text doesn't parse.
        /// </summary>
        public int FrequencyToSend(int? productId, string featureString) => GetInt("FrequencyToSend", productId, featureString, 60);

        public int LogRecordsToSendFT2(int? productId, string featureString) => GetInt("LogRecordsToSendFT2", productId, featureString, 1000);

        public int TimeToKeepUnSentLogs(int? productId, string featureString) => GetInt("TimeToKeepUnSentLogs", productId, featureString, 7);

        public int HeartbeatInterval(int? productId, string featureString) => GetInt("HeartbeatInterval", productId, featureString, 60);

        public int LoginGracePeriod(int? productId, string featureString) => GetInt("LoginGracePeriod", productId, featureString, 0);

        public int OfflineDuration(int? productId, string featureString) => GetInt("OfflineDuration", productId, featureString, 0);

        public bool IsOfflineUsageAllowed(int? productId, string featureString) => GetBool("OfflineUsageAllowed", productId, featureString, false);

        public bool IsMachineLimitExceeded(int? productId, string featureString) => GetBool("MachineLimitExceeded", productId, featureString, false);

        public int MaxLogFileDurationInMinutes(int? productId, string featureString) => GetInt("MaxLogFileDurationInMinutes", productId, featureString, 60);

        public int HotpathRetryAttempts(int? productId, string featureString) => GetInt("HotpathRetryAttempts", productId, featureString, 3);

        /// <summary>
        /// With no product id, FindSecurable returns null, so only the policy's default qualifiers
        /// are consulted. AnonymizeUsage relies on the same fallback.
        /// </summary>
        public int PolicyInterval(int? productId = null, string featureString = null) => GetInt("PolicyInterval", productId, featureString, 1440);

        public bool IsCheckedOut(int? productId, string featureString)
        {
            // The setting counts as checked out either through the usage type or through request
            // data that carries a checkout date.
            return string.Equals(GetUsageType(productId, featureString), CheckedOutUsageType, StringComparison.OrdinalIgnoreCase)
                || _policy?.RequestData is PolicyRequestData request && request.CheckedOutDate.HasValue;
        }

        public bool IsTrial(int? productId, string featureString)
        {
            // Reads the raw qualifier rather than GetUsageType, so an unset usage type is null
            // here and never Trial.
            return string.Equals(GetQualifier(UsageTypeQualifier, productId, featureString), TrialUsageType);
        }

        public bool AnonymizeUsage() => GetBool("AnonymizeUsage", null, null, false);

        public Dictionary<string, string> GetAdditionalULASInfo(int? productId, string featureString)
        {
            // Only qualifiers whose Type is "ULAS" are kept. When a name repeats, the first one in
            // lookup order wins, so an ACL override beats a securable override, which beats a
            // default.
            return AllQualifiers(productId, featureString)
                .Where(q => string.Equals(q.Type, "ULAS", StringComparison.OrdinalIgnoreCase))
                .GroupBy(q => q.Name)
                .ToDictionary(g => g.Key, g => g.First().Value);
        }

        public string GetAccessKindReason(int? productId, string featureString)
        {
            var securable = FindSecurable(productId, featureString, null);
            var acl = securable == null ? null : FindAcl(securable);
            // Gives the access kind's enum name, such as "Denied", or an empty string when no
            // securable or ACL matches.
            return acl == null ? string.Empty : acl.AccessKind.ToString();
        }

        public bool IsPractitionerCapped(int? productId, string featureString) => GetBool("PractitionerCapped", productId, featureString, false);

        public bool IsGlobal(int? productId, string featureString) => GetBool("Global", productId, featureString, false);

        public Guid GetPrincipalId(int productId, string featureString)
        {
            var securable = FindSecurable(productId, featureString, null);
            // Gives Guid.Empty when no securable or ACL matches.
            return (securable == null ? null : FindAcl(securable))?.PrincipalId ?? Guid.Empty;
        }

        /// <summary>
        /// Evaluation when the product's ACL is an evaluation grant that has not ended (its end is
        /// returned), Expired when it has; otherwise the product's other right is handed back in
        /// nonEval and the status says whether it licenses the product.
        /// </summary>
        public EvalStatusResult GetEvalStatus(int productID, string features, string version, out ACL nonEval, bool skipversioncheck = false)
        {
            // An out parameter must be set on every path, including the early NotEntitled return.
            nonEval = null;
            var securable = FindSecurable(productID, features, skipversioncheck ? null : version);
            var acl = securable == null ? null : FindAcl(securable);
            if (acl == null)
                return new EvalStatusResult { Status = Bentley.Licensing.LicenseManagement.LicenseStatus.NotEntitled };

            // Whether the grant is an evaluation is decided by the usage-type qualifier, not by
            // the ACL's access kind. An ExpiresOn at or before now, including default(DateTime),
            // gives Expired.
            if (string.Equals(GetUsageType(productID, features), EvaluationUsageType, StringComparison.OrdinalIgnoreCase))
            {
                var ended = acl.ExpiresOn.ToUniversalTime() <= DateTime.UtcNow;
                return new EvalStatusResult { Status = ended ? Bentley.Licensing.LicenseManagement.LicenseStatus.Expired : Bentley.Licensing.LicenseManagement.LicenseStatus.Evaluation, ExpiresOn = acl.ExpiresOn };
            }

            nonEval = acl;
            // HasProductLicense repeats the lookup with the same version rule. Only its OK maps to
            // Ok, and every other result maps to NotEntitled.
            var licensed = HasProductLicense(productID, features, version, skipversioncheck) == LicenseStatus.OK;
            return new EvalStatusResult { Status = licensed ? Bentley.Licensing.LicenseManagement.LicenseStatus.Ok : Bentley.Licensing.LicenseManagement.LicenseStatus.NotEntitled, ExpiresOn = acl.ExpiresOn };
        }

        public string UseAlertingPrompt(int? productId, string featureString) => GetPrompt("UseAlerting", productId, featureString);

        public string OfflineUsageDeniedPrompt(int? productId, string featureString) => GetPrompt("OfflineUsageAllowed", productId, featureString);

        public string GetPrompt(string name, int? productId, string featureString)
        {
            // A qualifier with the right name but an empty prompt is passed over, so a lower
            // level's prompt can still be shown.
            return AllQualifiers(productId, featureString).FirstOrDefault(q => q.Name == name && !string.IsNullOrEmpty(q.Prompt))?.Prompt ?? string.Empty;
        }

        private IEnumerable<SecurableData> Securables()
        {
            // A null policy or securable list behaves as an empty one.
            return _policy?.SecurableData ?? Enumerable.Empty<SecurableData>();
        }

        /// <summary>Feature strings match without regard to case; a null version matches any.</summary>
        private SecurableData FindSecurable(int? productId, string features, string version)
        {
            if (productId == null)
                return null;
            // Returns the first match in policy order. A null feature string equals an empty one,
            // and an empty version on either side matches any version.
            return Securables().FirstOrDefault(s => s.ProductId == productId
                && string.Equals(s.FeatureString ?? "", features ?? "", StringComparison.OrdinalIgnoreCase)
                && (string.IsNullOrEmpty(version) || string.IsNullOrEmpty(s.Version) || VersionMatches(s.Version, version)));
        }

        /// <summary>A securable version such as "10" or "10.1" covers every build below it.</summary>
        private static bool VersionMatches(string securableVersion, string version)
        {
            // The securable's dot-separated parts must equal the leading parts of the requested
            // version, compared as text. "10.1" matches "10.1.7" but not "10.2" or "10", and "10"
            // does not match "010".
            var wanted = securableVersion.Split('.');
            var actual = version.Split('.');
            for (int i = 0; i < wanted.Length; i++)
            {
                if (i >= actual.Length || wanted[i] != actual[i])
                    return false;
            }
            return true;
        }

        private ACL FindAcl(SecurableData securable)
        {
            if (securable == null || _policy?.ACLs == null)
                return null;
            var acls = _policy.ACLs.Where(a => a.SecurableId == securable.SecurableId).ToList();
            // Prefers the ACL for the user the policy applies to, and otherwise takes the
            // securable's first ACL in policy order.
            return acls.FirstOrDefault(a => a.PrincipalId == _policy.AppliesToUserId) ?? acls.FirstOrDefault();
        }

        private IEnumerable<Qualifier> AllQualifiers(int? productId, string features)
        {
            var securable = FindSecurable(productId, features, null);
            var acl = FindAcl(securable);
            // The order of the Concat calls is the precedence order that every qualifier lookup
            // uses. The sequence is lazy, so each lookup repeats the securable and ACL search.
            return (acl?.QualifierOverrides ?? Enumerable.Empty<ACLQualifierOverrides>()).Cast<Qualifier>()
                .Concat(securable?.QualifierOverrides ?? Enumerable.Empty<ACLQualifierOverrides>())
                .Concat(_policy?.DefaultQualifiers ?? Enumerable.Empty<Qualifier>());
        }

        private string GetQualifier(string name, int? productId, string features)
        {
            // Names are matched case-sensitively. The result is null when no level defines the
            // qualifier.
            return AllQualifiers(productId, features).FirstOrDefault(q => q.Name == name)?.Value;
        }

        private int GetInt(string name, int? productId, string features, int defaultValue)
        {
            // Parses with invariant culture, allowing surrounding whitespace and a leading sign.
            // For example, "90" gives 90, while "1h", an empty value or a missing qualifier give
            // the default.
            return int.TryParse(GetQualifier(name, productId, features), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : defaultValue;
        }

        private bool GetBool(string name, int? productId, string features, bool defaultValue)
        {
            // bool.TryParse accepts "true" or "false" in any case. Any other value, or none, gives
            // the default.
            return bool.TryParse(GetQualifier(name, productId, features), out bool value) ? value : defaultValue;
        }
    }

    /// <summary>Reads each policy through a new PolicyHelper.</summary>
    public class PolicyHelperFactory : IPolicyHelperFactory
    {
        /// <summary>
        /// Each call wraps the given policy in its own helper. Nothing is shared between helpers.
        /// </summary>
        public IPolicy InterpretPolicy(Policy policy)
        {
            return new PolicyHelper(policy);
        }
    }
}
