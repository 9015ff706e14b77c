/*
 * Read-only view of one interpreted policy, as produced by IPolicyHelperFactory.InterpretPolicy. A
 * few members judge the policy as a whole: whether it is valid, expired, meant for this machine,
 * signed for it, or full. Most members answer a question for one product id and feature string.
 * These cover license and evaluation status, usage type, trial and checkout state, alerting level
 * and prompts, logging and heartbeat intervals, offline rules and extra usage info. Many of these
 * members take the product id as a nullable int.
 */
using System;
using System.Collections.Generic;
using Bentley.Entitlement.PolicyEntities;

namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    public interface IPolicy
    {
        bool IsValid();

        bool IsExpired();

        bool ForCurrentMachine();
        
        bool MachineSignatureValid();

        bool IsFull();

        /// <summary>
        /// returns a list of products covered by this policy.  the tuple is productId, features
        /// </summary>
        /// <returns></returns>
        List<Tuple<int, string>> GetProducts();
        string GetProductName(Int32 productId);

        string GetUsageType(int? productId, string features);

        /// <summary>
        /// Returns a PolicyHelper.LicenseStatus rather than the LicenseStatus enum of this
        /// namespace. skipVersionCheck defaults to false.
        /// </summary>
        PolicyHelper.LicenseStatus HasProductLicense(Int32 productID, string features, string version, bool skipVersionCheck = false);

        DateTime? GetTrialExpiration(Int32 productId, String featureString);

        /// <summary>
        /// Returns one of the UseAlertingStatus values, from Disabled to NotApplicable.
        /// </summary>
        UseAlertingStatus UseAlerting(Int32? productId, String featureString);

        bool IsAlert(int? productId, string featureString, int severity);

        int FrequencyToSend(int? productId, String featureString);

        int LogRecordsToSendFT2(int? productId, String featureString);

        int TimeToKeepUnSentLogs(int? productId, String featureString);

        int HeartbeatInterval(int? productId, String featureString);

        int LoginGracePeriod(int? productId, String featureString);

        int OfflineDuration(int? productId, String featureString);

        bool IsOfflineUsageAllowed(int? productId, String featureString);

        bool IsMachineLimitExceeded(int? productId, String featureString);

        int MaxLogFileDurationInMinutes(int? productId, String featureString);

        int HotpathRetryAttempts(int? productId, String featureString);

        int PolicyInterval(int? productId, String featureString);

        bool IsCheckedOut(int? productId, String featureString);

        bool IsTrial(int? productId, String featureString);

        bool AnonymizeUsage();

        Dictionary<String, String> GetAdditionalULASInfo(int? productId, String featureString);
        String GetAccessKindReason(int? productId, String featureString);
        bool IsPractitionerCapped(int? productId, String featureString);
        bool IsGlobal(int? productId, String featureString);

        Guid GetPrincipalId(Int32 productId, String featureString);

        /// <summary>
        /// Besides the returned EvalStatusResult, it passes an ACL back through nonEval.
        /// </summary>
        EvalStatusResult GetEvalStatus(Int32 productID, string features, String version,
            out ACL nonEval, bool skipversioncheck = false);

        String UseAlertingPrompt(int? productId, String featureString);

        String OfflineUsageDeniedPrompt(int? productId, String featureString);

        /// <summary>
        /// A general prompt lookup by name. UseAlertingPrompt and OfflineUsageDeniedPrompt are
        /// dedicated lookups for two particular prompts.
        /// </summary>
        String GetPrompt(String name, int? productId, String featureString);
    }
}
