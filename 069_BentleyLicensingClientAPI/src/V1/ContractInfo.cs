using System;
using System.Collections.Generic;

namespace Bentley.Licensing.Client.API.V1
{
    /// <summary>
    /// The user's contract as the licensing service reports it (GetUserContractInformation).
    /// Products starts empty and is filled in place by the converter.
    /// </summary>
    public class ContractInfo
    {
        public string Id { get; set; }
        public string UltimateSAPId { get; set; }
        public string UltimateId { get; set; }
        public string Type { get; set; }
        public string UltimateName { get; set; }
        public string[] UltimateReferenceId { get; set; }
        public int HasCSS { get; set; }
        public int OnHold { get; set; }
        public string SubscriptionEndDate { get; set; }
        public string DisplayName { get; set; }
        public string HoldEndDate { get; set; }
        public int IsBentley { get; set; }
        public string CommercialProgram { get; set; }
        public string LicensingMode { get; set; }
        public string SalesOU { get; set; }
        public long Version { get; set; }
        public List<ContractProductInfo> Products { get; } = new List<ContractProductInfo>();
    }

    /// <summary>
    /// One product of a contract.
    /// </summary>
    public class ContractProductInfo
    {
        public string FeatureString { get; set; }
        public string CountryISO { get; set; }
        public string UltimateSAPId { get; set; }
        public int Quantity { get; set; }
        public string SAPId { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public int AccessKind { get; set; }
        public int masterProductId { get; set; }
        public string masterProductName { get; set; }
    }

    /// <summary>
    /// A product that can be checked out from a non-cloud source, with its quantities.
    /// </summary>
    public class AvailableCheckoutResponse
    {
        public int ProductID { get; set; }
        public string FeatureString { get; set; }
        public string ProductName { get; set; }
        public int MaxQuantity { get; set; }
        public int AvailableQuantity { get; set; }
        public string CheckoutMaxDate { get; set; }
        public Guid PractitionerId { get; set; }
        public bool CappedPractitioner { get; set; }
    }
}
