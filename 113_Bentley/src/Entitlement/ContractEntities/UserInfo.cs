namespace Bentley.Entitlement.ContractEntities;

using Newtonsoft.Json;

/// <summary>
/// User entities
/// </summary>
public class UserInfo : EntitlementInfoBase
{
    /// <summary>
    /// Constuctor - Initialized the Type property to User
    /// </summary>
    public UserInfo()
    {
        // Sets the inherited internal field, not the JSON-mapped TypeS property; the two are
        // separate and can differ after deserialization.
        base.Type="User";
    }
    /// <summary>
    /// Organization Name of the User
    /// </summary>
    [JsonProperty("OrganizationName")]
    public string OrganizationName { get; set; }

    /// <summary>
    /// E-Commerce Email of the User
    /// </summary>
    [JsonProperty("Email")]
    public string Email { get; set; }

    /// <summary>
    /// Country ISO of the SPN Registration
    /// </summary>
    [JsonProperty("CountryISO")]
    public string CountryISO { get; set; }
    
    /// <summary>
    /// Alternate Email of the User
    /// </summary>
    [JsonProperty("AlternateEmail")]
    public string AlternateEmail { get; set; }

    /// <summary>
    /// Organization State of the User
    /// </summary>
    [JsonProperty("State")]
    public string State { get; set; }

    /// <summary>
    /// Organization Identifier of the User
    /// </summary>
    [JsonProperty("OrganizationId")]
    public string OrganizationId { get; set; }
    
    /// <summary>
    /// Job Title of the User
    /// </summary>
    [JsonProperty("JobTitle")]
    public string JobTitle { get; set; }

    /// <summary>
    /// Ultimate Name of the User
    /// </summary>
    [JsonProperty("UltimateName")]
    public string UltimateName { get; set; }
    
    /// <summary>
    /// The ultimate account reference identifier where the user is associated
    /// </summary>
    [JsonProperty("UltimateReferenceId")]
    public string UltimateReferenceId { get; set; }

    /// <summary>
    /// User's type - user or ultimate
    /// </summary>
    [JsonProperty("type_s")]
    public string TypeS { get; set; }

    /// <summary>
    /// First name of the User
    /// </summary>
    [JsonProperty("FirstName")]
    public string FirstName { get; set; }

    /// <summary>
    /// Address line 2 of the user
    /// </summary>
    [JsonProperty("Address2")]
    public string Address2 { get; set; }

    /// <summary>
    /// The SAP ultimate identifier where the user is associated
    /// </summary>
    [JsonProperty("UltimateSAPId")]
    public string UltimateSAPId { get; set; }

    /// <summary>
    /// City of the User
    /// </summary>
    [JsonProperty("City")]
    public string City { get; set; }

    /// <summary>
    /// Address line 1 of the user
    /// </summary>
    [JsonProperty("Address1")]
    public string Address1 { get; set; }

    /// <summary>
    /// The Ultimate identifier where the user is associated
    /// </summary>
    [JsonProperty("UltimateId")]
    public string UltimateId { get; set; }

    /// <summary>
    /// Country ISO where the entitlements are used
    /// </summary>
    [JsonProperty("UsageCountryISO")]
    public string UsageCountryISO { get; set; }
    
    /// <summary>
    /// The User identity
    /// </summary>
    [JsonProperty("UserId")]
    public string UserId { get; set; }

    /// <summary>
    /// Combination of User identity and its organization identifier
    /// </summary>
    [JsonProperty("_id_")]
    public string Id { get; set; }
    
    /// <summary>
    /// The Last login date
    /// </summary>
    [JsonProperty("LastLogin")]
    public string LastLogin { get; set; }

    /// <summary>
    /// The created date
    /// </summary>
    [JsonProperty("CreatedDate")]
    public string CreatedDate { get; set; }

    /// <summary>
    /// Last name of the User 
    /// </summary>
    [JsonProperty("LastName")]
    public string LastName { get; set; }

    /// <summary>
    /// Language of the User
    /// </summary>
    [JsonProperty("LanguageISO")]
    public string LanguageISO { get; set; }

    /// <summary>
    /// Role name(s) of the User
    /// </summary>
    [JsonProperty("RoleName")]
    public string []RoleName { get; set; }
    
    /// <summary>
    /// Role identifier(s) of the User
    /// </summary>
    [JsonProperty("RoleId")]
    public string []RoleId { get; set; }

    /// <summary>
    /// Group name(s) of the User
    /// </summary>
    [JsonProperty("GroupName")]
    public string[] GroupName { get; set; }

    /// <summary>
    /// Federated Group of the User
    /// </summary>
    [JsonProperty("IsFederatedGroup")]
    public bool[] IsFederatedGroup { get; set; }

    /// <summary>
    /// Group identifier(s) of the User
    /// </summary>
    [JsonProperty("GroupId")]
    public string []GroupId { get; set; }

    /// <summary>
    /// Entitlement information version
    /// </summary>
    [JsonProperty("_version_")]
    public long Version { get; set; }
}
