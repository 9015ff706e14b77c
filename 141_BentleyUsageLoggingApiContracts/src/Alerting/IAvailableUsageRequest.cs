/*
 * Input fields for an available-usage query; PractitionerLicenseId is nullable, so a request may
 * carry no practitioner license.
 */
namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    using System;

    public interface IAvailableUsageRequest
    {
        long UltimateId { get; set; }

        int ProductId { get; set; }

        string FeatureString { get; set; }

        string Language { get; set; }

        string HostName { get; set; }

        string CountryIso { get; set; }

        Guid? PractitionerLicenseId { get; set; }
    }
}
