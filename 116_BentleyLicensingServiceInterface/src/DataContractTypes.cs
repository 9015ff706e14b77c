/*
 * Defines serializable data types: key/value pairs, proxy settings, status-bearing responses,
 * entitlement and checkout availability records, and contract details. The types only store
 * properties. There are two exceptions: ContractInfo starts with an empty product list, and
 * ContractProductInfo lowercases its feature string when it is set. StartLicenseResponse and
 * ProjectResponse both inherit the Status object from LicenseServiceResponse and add their own
 * nullable usage id. ProjectResponse also carries a Product from the product types, so a change to
 * Product changes this response's shape too.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.Licensing.ServiceInterface.V1
{
    [DataContract]
    public class FeatureUserData
    {
        [DataMember] public String Key { get; set; }
        [DataMember] public String Value { get; set; }
    }


    [DataContract]
    public class ClientAttribute
    {
        [DataMember]
        public String Key { get; set; }

        [DataMember]
        public String Value { get; set; }

        [DataMember]
        public String Metadata { get; set; }
    }


    /// <summary>
    /// Each flag is a bool?, so it can be left null, a state separate from an explicit true or
    /// false.
    /// </summary>
    public class ProxyInfo
    {
        [DataMember]
        public bool? UseProxy { get; set; }

        [DataMember]
        public bool? UseSystemProxy { get; set; }

        [DataMember]
        public String ProxyName { get; set; }

        [DataMember]
        public bool? NeedsAuthentication { get; set; }

        [DataMember]
        public String Username { get; set; }

        [DataMember]
        public String Password { get; set; }

        [DataMember]
        public bool? UseDefaultCredentials { get; set; }
    }


    public class LicenseServiceStatus
    {
        [DataMember]
        public int Code { get; set; }

        [DataMember]
        public String Message { get; set; }
    }


    /// <summary>
    /// Base for every response that reports a status; Status stays null until a caller assigns it,
    /// and derived types add their own fields beside it.
    /// </summary>
    public class LicenseServiceResponse
    {
        [DataMember]
        public LicenseServiceStatus Status { get; set; }
    }


    public class StartLicenseResponse : LicenseServiceResponse
    {
        /// <summary>
        /// Nullable, so a response can carry no usage id at all instead of some default Guid.
        /// </summary>
        [DataMember]
        public Guid? UsageId { get; set; }
    }

    public class ProjectResponse : LicenseServiceResponse
    {
        [DataMember]
        public Guid? UsageId { get; set; }

        [DataMember]
        public Product Product { get; set; }
    }

    public class AvailableCheckoutResponse
    {
        [DataMember]
        public int ProductID { get; set; }

        [DataMember]
        public String FeatureString { get; set; }

        [DataMember]
        public String ProductName { get; set; }

        [DataMember]
        public int MaxQuantity { get; set; }

        [DataMember]
        public int AvailableQuantity { get; set; }

        /// <summary>
        /// Held as a string, not a DateTime, so its format is whatever the sender wrote and a
        /// reader must parse it.
        /// </summary>
        [DataMember]
        public String CheckoutMaxDate { get; set; }

        [DataMember]
        public Guid PractitionerLicenseId { get; set; }

        [DataMember]
        public bool CappedPractitioner  { get; set; }
    }

    public class Entitlement
    {
        /// <summary>
        /// A plain DateTime, so an entitlement always has some expiry value, even when none was
        /// set.
        /// </summary>
        [DataMember]
        public DateTime ExpiresOn { get; set; }

        [DataMember]
        public String FeatureString { get; set; }

        [DataMember]
        public String LicenseStatus { get; set; }

        [DataMember]
        public int ProductId { get; set; }

        [DataMember]
        public String ProductName { get; set; }

        [DataMember]
        public String Version { get; set; }

        [DataMember]
        public int Quantity { get; set; }
    }

    public class ContractInfo
    {
        /// <summary>
        /// Products starts as an empty list so a new contract can be filled with Add without a null
        /// check; assigning the property can still replace it, null included.
        /// </summary>
        public ContractInfo()
        {
            Products = new List<ContractProductInfo>();
        }

        public String Id { get; set; }

        public String UltimateSAPId { get; set; }

        public String UltimateId { get; set; }

        public String Type { get; set; }

        public String UltimateName { get; set; }

        /// <summary>
        /// An array, so one contract can hold several reference ids.
        /// </summary>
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

    public class ContractProductInfo
    {
        /// <summary>
        /// Backing field written only through the FeatureString setter, so it never keeps the
        /// sender's casing.
        /// </summary>
        private String _featureString;

        /// <summary>
        /// The setter lowercases with the invariant culture, so setting "MSTN" reads back "mstn"
        /// and null stays null, whatever the machine's culture.
        /// </summary>
        public String FeatureString { get { return _featureString; } set { _featureString = value?.ToLowerInvariant(); } }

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
