/*
 * Input fields for a machine list query by ultimate, product, feature string and country, plus a
 * language.
 */
namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    public interface IMachineListRequest
    {
        long UltimateId { get; set; }

        int ProductId { get; set; }

        string FeatureString { get; set; }

        string Language { get; set; }

        string CountryIso { get; set; }
    }
}
