/*
 * Declares the on/off switches that other code queries before taking optional paths. Nine switches
 * are scoped to one ultimate SAP id, five take no argument and apply globally, and one is keyed by
 * an index name. The implementer decides each answer.
 */
namespace Bentley.SES.Core.Abstractions.Interfaces
{
    public interface IFeatureToggle
    {
        bool UseCloudToken(long ultimateSapId);

        bool UseCheckoutRestrictions();

        bool CheckMachineRegistration(long ultimateSapId);

        bool DefaultUltimateMachineRegistrationRequirement();

        bool ItSupportRoleEnabled(long ultimateSapId);

        bool UseMaxFetchOnCosmosReadMapping();

        bool GetLogAPIStageDuration();

        bool ChangeMaxCheckoutDateToYear(long ultimateSapId);

        bool UseCountryProductEntitlementAccessControl(long ultimateSapId);

        bool GetUseCosmosClientV3Toggle();

        bool GetUseSecondarySearchIndex(string indexName);

        /// <summary>
        /// Scoped to both an ultimate and a regional name, so the same ultimate may get different
        /// answers per region.
        /// </summary>
        bool UseEntitlementServerFailSafe(long ultimateSapId, string serverFailSafeRegionalLDName);

        bool UseOEMCheckoutUltimates(long ultimateSapId);

        bool EnableTroubleshootingLogs(long ultimateSapId);

        bool UseGarsaviaSharedLicense(long ultimateSapId);


    }
}
