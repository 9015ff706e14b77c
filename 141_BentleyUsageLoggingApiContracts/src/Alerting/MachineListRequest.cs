/*
 * Request for the list of machines using a product, given an ultimate, feature string, language
 * and country, each required on the wire. It defines value equality so that two equal requests can
 * act as the same key in a hash-based collection. A null FeatureString counts as empty in both
 * Equals and GetHashCode.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    [DataContract]
    public class MachineListRequest : IMachineListRequest
    {
        [JsonProperty("ultID", Required = Required.Always)]
        [DataMember(Name = "ultID")]
        public long UltimateId { get; set; }

        [JsonProperty("prdid", Required = Required.Always)]
        [DataMember(Name = "prdid")]
        public int ProductId { get; set; }

        [JsonProperty("fstr", Required = Required.Always)]
        [DataMember(Name = "fstr")]
        public string FeatureString { get; set; }

        [JsonProperty("lng", Required = Required.Always)]
        [DataMember(Name = "lng")]
        public string Language { get; set; }

        [JsonProperty("country", Required = Required.Always)]
        [DataMember(Name = "country")]
        public string CountryIso { get; set; }

        public bool Equals(MachineListRequest other)
        {
            return UltimateId == other?.UltimateId
                && ProductId == other.ProductId
                && (FeatureString ?? string.Empty) == (other.FeatureString ?? string.Empty)
                && Language == other.Language
                && CountryIso == other.CountryIso;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The type check keeps instances of derived types from matching, even when all five
            // fields agree.
            if (obj.GetType() != GetType()) return false;
            return Equals((MachineListRequest) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies by 397 and XORs in the next field, and unchecked allows
                // wrap-around. Null strings hash as empty, so a request with Language null and one
                // with Language empty share a hash although Equals tells them apart.
                var hashCode = UltimateId.GetHashCode();
                hashCode = (hashCode * 397) ^ ProductId.GetHashCode();
                hashCode = (hashCode * 397) ^ (FeatureString ?? string.Empty).GetHashCode();
                hashCode = (hashCode * 397) ^ (Language ?? string.Empty).GetHashCode();
                hashCode = (hashCode * 397) ^ (CountryIso ?? string.Empty).GetHashCode();
                return hashCode;
            }
        }
    }
}
