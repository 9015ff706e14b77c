/*
 * Stored record of one consumption: the user, Ultimate, product and context it belongs to, its
 * estimated and committed totals and metrics, its time window and a TTL. The JSON id is a string
 * that also serves as the CosmosDB partition key, and ConsumptionId reads and writes that same
 * value as a Guid. Set ConsumptionId, or deserialize an id, before reading ConsumptionId or
 * PartitionKey.
 */
using System;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Consumption
{
    public class ConsumptionLogDto
    {
        [JsonProperty]
        public System.Guid ImsUserId { get; set; }

        [JsonProperty]
        public long UltimateId { get; set; }

        [JsonProperty]
        public string UsageCountryIso { get; set; }

        [JsonProperty]
        public System.Guid ContextId { get; set; }

        [JsonProperty]
        public int ProductId { get; set; }

        [JsonProperty]
        public string ClientId { get; set; }

        [JsonProperty(Required = Required.Default)]
        public string FeatureString { get; set; } = string.Empty;

        [JsonProperty]
        public bool IsDeleted { get; set; }

        [JsonProperty]
        public long Version { get; set; }

        [JsonProperty]
        public System.Guid PolicyFileId { get; set; }

        [JsonProperty]
        public string MachineName { get; set; }

        [JsonProperty]
        public DateTime ExpiresAtZ { get; set; }

        [JsonProperty]
        public float EstimatedValue { get; set; }

        [JsonProperty]
        public float CommittedValue { get; set; }

        [JsonProperty]
        public ReserveConsumptionMetric[] EstimatedMetrics { get; set; }

        [JsonProperty]
        public CommitConsumptionMetric[] CommittedMetrics { get; set; }

        [JsonProperty]
        public DateTime StartTimeZ { get; set; }

        [JsonProperty]
        public DateTime EndTimeZ { get; set; }

        [JsonProperty]
        public DateTime LastModifiedZ { get; set; }

        /// <summary>
        /// TTL in seconds for the consumption record. Set the value to null to avoid CosmosDB cleanup of documents.
        /// Set value to (number of days of data retention) * 86400 + 1. The "+1" is to avoid border cases in CosmosDB cleanup
        /// </summary>
        [JsonProperty(PropertyName = "ttl", NullValueHandling = NullValueHandling.Ignore)]
        public int? ttl { get; set; }

        /// <summary>
        /// The getter runs Guid.Parse(Id), so it throws while Id is still null; the setter rewrites
        /// Id, e.g. a new Guid is stored as its lowercase hyphenated text.
        /// </summary>
        [JsonProperty]
        public Guid ConsumptionId { get { return Guid.Parse(Id); } set { Id = value.ToString(); } }

        /// <summary>
        /// The setter is private, but Json.NET still fills it from the id key because of
        /// JsonProperty; other code changes it only through ConsumptionId.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; private set; }

        /// <summary>
        /// Always mirrors Id; the empty private setter makes an incoming _partitionKey have no
        /// effect, and a null Id drops the key when writing.
        /// </summary>
        [JsonProperty(PropertyName = "_partitionKey", NullValueHandling = NullValueHandling.Ignore)]
        public string PartitionKey
        {
            get
            {
                return Id;
            }

            private set { }
        }
    }
}
