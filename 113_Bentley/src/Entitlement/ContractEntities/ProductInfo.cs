namespace Bentley.Entitlement.ContractEntities;

using Newtonsoft.Json;

/// <summary>
/// Product information extension
/// </summary>
public class ProductInfo
{
    /// <summary>
    /// The accesskey with its attribute properties
    /// </summary>
    public string FeatureString { get; set; }

    /// <summary>
    /// CountryISO identifier
    /// </summary>
    public string CountryISO { get; set; }

    /// <summary>
    /// SAP ultimate id 
    /// </summary>
    public string UltimateSAPId { get; set; }

    /// <summary>
    /// The product quantity
    /// </summary>
    public int Quantity { get; set; }

    /// <summary>
    /// SAP product id
    /// </summary>
    [JsonProperty("_id_")]
    public string SAPId { get; set; }

    /// <summary>
    /// Ptype product id.
    /// </summary>
    [JsonProperty("ProductId")]
    public int Id { get; set; }

    /// <summary>
    ///  The product name
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// The product Type
    /// </summary>
    [JsonProperty("type_s")]
    public string Type { get; set; }

    /// <summary>
    /// The product locale
    /// </summary>
    [JsonProperty("Locale")]
    public string Locale { get; set; }
    
    /// <summary>
    /// The product access kind
    /// </summary>
    [JsonProperty("AccessKind")]
    public string AccessKind { get; set; }
    
    /// <summary>
    /// The product name
    /// </summary>
    [JsonProperty("ProductName")]
    public string ProductName { get; set; }

    /// <summary>
    /// The principal identifier
    /// </summary>
    [JsonProperty("PrincipalId")]
    public string PrincipalId { get; set; }

    /// <summary>
    /// The attribute identifier
    /// </summary>
    [JsonProperty("AttributeId")]
    public string AttributeId { get; set; }

    /// <summary>
    /// The securable identifier
    /// </summary>
    [JsonProperty("SecurableId")]
    public string SecurableId { get; set; }

    /// <summary>
    /// The attribute name associated with the qualifier
    /// </summary>
    [JsonProperty("QualifierAttributeName")]
    public string QualifierAttributeName { get; set; }

    /// <summary>
    /// The qualifier identifier
    /// </summary>
    [JsonProperty("QualifierId")]
    public string QualifierId { get; set; }

    /// <summary>
    /// The attribute value associated with the qualifier
    /// </summary>
    [JsonProperty("QualifierAttributeValue")]
    public string QualifierAttributeValue { get; set; }

    /// <summary>
    /// The message name
    /// </summary>
    [JsonProperty("MessageName")]
    public string MessageName { get; set; }

    /// <summary>
    /// The ultimate name
    /// </summary>
    [JsonProperty("UltimateName")]
    public string UltimateName { get; set; }

    /// <summary>
    /// The message value
    /// </summary>
    [JsonProperty("MessageValue")]
    public string MessageValue { get; set; }

    /// <summary>
    /// The access identifier
    /// </summary>
    [JsonProperty("AccessId")]
    public string AccessId { get; set; }

    /// <summary>
    /// The qualifier attribute identifier
    /// </summary>
    [JsonProperty("QualifierAttributeId")]
    public string QualifierAttributeId { get; set; }

    /// <summary>
    /// Whether the product is considered active
    /// </summary>
    [JsonProperty("IsLive")]
    public string IsLive { get; set; }

    /// <summary>
    /// Value to override for the qualifier
    /// </summary>
    [JsonProperty("OverrideValue")]
    public string OverrideValue { get; set; }

    /// <summary>
    /// Name of the qualifier
    /// </summary>
    [JsonProperty("QualifierName")]
    public string QualifierName { get; set; }

    /// <summary>
    /// The ultimate CountryId Identifier
    /// </summary>
    [JsonProperty("UltimateCountryId")]
    public string UltimateCountryId { get; set; }

    /// <summary>
    /// The message identifier
    /// </summary>
    [JsonProperty("MessageId")]
    public string MessageId { get; set; }

    /// <summary>
    /// Flag for visa validation
    /// </summary>
    [JsonProperty("IsVisa")]
    public string IsVisa { get; set; }

    /// <summary>
    /// Flag for passport validation
    /// </summary>
    [JsonProperty("IsPassport")]
    public string IsPassport { get; set; }

    /// <summary>
    /// Flag for PW passport validation
    /// </summary>
    [JsonProperty("IsPWPassport")]
    public string IsPWPassport { get; set; }

    /// <summary>
    /// Flag for free product validation
    /// </summary>
    [JsonProperty("IsFree")]
    public string IsFree { get; set; }

    /// <summary>
    /// The product type
    /// </summary>
    [JsonProperty("ProductType")]
    public string ProductType { get; set; }
}
