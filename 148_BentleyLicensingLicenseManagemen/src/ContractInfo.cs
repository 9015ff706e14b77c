using System;
using System.Collections.Generic;

namespace Bentley.Licensing.LicenseManagement
{
    /// <summary>
    /// The user's contract (ultimate) as the engine knows it from the stored entitlement policies.
    /// </summary>
    public class ContractInfo
    {
        public ContractInfo()
        {
            Products = new List<ContractProductInfo>();
        }

        public String Id { get; set; }
        public String UltimateSAPId { get; set; }
        public String UltimateId { get; set; }
        public String Type { get; set; }
        public String UltimateName { get; set; }
        public String[] UltimateReferenceId { get; set; }
        public int HasCSS { get; set; }
        public int OnHold { get; set; }
        public String SubscriptionEndDate { get; set; }
        public String DisplayName { get; set; }
        public String HoldEndDate { get; set; }
        public int IsBentley { get; set; }
        public String CommercialProgram { get; set; }
        public String LicensingMode { get; set; }
        public String SalesOU { get; set; }
        public long Version { get; set; }
        public List<ContractProductInfo> Products { get; set; }
    }

    /// <summary>
    /// One product and feature string of the contract, with the access the policy grants to it.
    /// </summary>
    public class ContractProductInfo
    {
        public String FeatureString { get; set; }
        public String CountryISO { get; set; }
        public String UltimateSAPId { get; set; }
        public int Quantity { get; set; }
        public int AccessKind { get; set; }
        public String SAPId { get; set; }
        public int Id { get; set; }
        public String Name { get; set; }
        public String Type { get; set; }
        public int masterProductId { get; set; }
        public String masterProductName { get; set; }
    }
}
