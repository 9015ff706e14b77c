namespace Bentley.Entitlement.ContractEntities;

using Newtonsoft.Json;

/// <summary>
/// Ultimate info extension
/// </summary>
public class ContractInfo : EntitlementInfoBase
{
    /// <summary>
    /// The ultimate document identifier
    /// </summary>
    [JsonProperty("_id_")]
    public string Id { get; set; }

    /// <summary>
    /// SAP ultimate id
    /// </summary>
    [JsonProperty("UltimateSAPId")]
    public string UltimateSAPId { get; set; }
    
    /// <summary>
    /// The Ultimate identifier
    /// </summary>
    [JsonProperty("UltimateId")]
    public string UltimateId { get; set; }

    /// <summary>
    /// The entitlement type
    /// </summary>
    [JsonProperty("type_s")]
    public string Type { get; set; }

    /// <summary>
    /// The ultimate duns name
    /// </summary>
    [JsonProperty("UltimateName")]
    public string UltimateName { get; set; }

    /// <summary>
    ///  The ultimate reference Ids
    /// </summary>
    [JsonProperty("UltimateReferenceId")]
    public string[] UltimateReferenceId { get; set; }

    /// <summary>
    ///  Valid cloud service ultimate
    /// </summary>
    [JsonProperty("HasCSS")]
    public int HasCSS { get; set; }

    /// <summary>
    ///  On Hold ultimate accounts.
    /// </summary>
    [JsonProperty("OnHold")]
    public int OnHold { get; set; }

    /// <summary>
    /// Ultimate subscription end date
    /// </summary>
    [JsonProperty("SubscriptionEndDate")]
    public string SubscriptionEndDate { get; set; }

    /// <summary>
    /// Ultimate display name
    /// </summary>
    [JsonProperty("DisplayName")]
    public string DisplayName { get; set; }

    /// <summary>
    /// Ultimate hold end date
    /// </summary>
    [JsonProperty("HoldEndDate")]
    public string HoldEndDate { get; set; }

    /// <summary>
    /// Flag to check and update the information if ultimate is Bentley owned or not
    /// </summary>
    [JsonProperty("IsBentley")]
    public int IsBentley { get; set; }

    /// <summary>
    /// Ultimate commercial program
    /// </summary>
    [JsonProperty("CommercialProgram")]
    public string CommercialProgram { get; set; }
    
    /// <summary>
    /// Ultimate licensing mode
    /// </summary>
    [JsonProperty("LicensingMode")]
    public string LicensingMode { get; set; }

    /// <summary>
    /// Ultimate sales OU name
    /// </summary>
    [JsonProperty("SalesOU")]
    public string SalesOU { get; set; }
    
    /// <summary>
    /// Entitlement information version
    /// </summary>
    [JsonProperty("_version_")]
    public long Version { get; set; }

    /// <summary>
    /// Active status of the entitlement.
    /// </summary>
    [JsonProperty("Active")]
    public string Active { get; set; }

    /// <summary>
    /// Whether SAP consider as a live ultimate
    /// </summary>
    [JsonProperty("IsLive")]
    public string IsLive { get; set; }
}
