/*
 * Records one product trial for a principal, including when it started, when it was last accessed
 * and when it was inserted.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
  [DataContract]
  public class TrialEntitlement
  {
    [DataMember]
    [Required]
    public string id { get; set; }

    /// <summary>
    /// Written to JSON as "_partitionKey" and left out when null. Because it has no DataMember,
    /// data contract serialization skips it.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("_partitionKey", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
    public string PartitionKey { get; set; }

    [DataMember]
    [Required]
    public Guid PrincipalId { get; set; }

    [DataMember]
    [Required]
    public int ProductId { get; set; }

    [DataMember]
    public string Version { get; set; }

    /// <summary>
    /// Required on a nullable Guid fails validation only when the value is null; Guid.Empty still
    /// passes.
    /// </summary>
    [DataMember]
    [Required]
    public Guid? SecurableId { get; set; }

    [DataMember]
    public DateTime TrialStartDateTime { get; set; }

    [DataMember]
    public DateTime LastAccessedDateTime { get; set; }

    [DataMember]
    public DateTime InsertedDateTime { get; set; }
  }
}
