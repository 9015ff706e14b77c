/*
 * Defines the contract for one checkout record, which both Json.NET and DataContract serialization
 * can read and write. Its id is not stored. Each time Id is read, GetKey rebuilds it from
 * UltimateID, CountryISO, ProductID, FeatureString, MachineName, ImsID and ChildProductID, so
 * changing any of these fields changes the key.
 */
using Bentley.UsageLogging.ApiContracts.Common;
using Bentley.UsageLogging.ApiContracts.Posting;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    [Serializable]
    [DataContract]
    public class CheckoutRecord
    {
        /// <summary>
        /// For Document DB this is the primary key
        /// </summary>
        [JsonProperty("id", Required = Required.Default)]
        [DataMember(Name = "id")]
        public string Id
        {
            get
            {
                // Because the key is rebuilt on each read, serializing after an edit writes the
                // updated key.
                return GetKey(this);
            }
            // The setter discards its value, so an id read from JSON or a data contract is ignored
            // and the computed key is used instead.
            private set
            {

            }
        }

        [JsonProperty()]
        [DataMember]
        public string UltimateID { get; set; }

        [JsonProperty()]
        [DataMember]
        public string PrincipalId { get; set; }

        [JsonProperty()]
        [DataMember]
        public int ProductID { get; set; }

        /// <summary>
        /// Required.Default lets JSON omit this field, leaving it 0, and GetKey treats 0 the same
        /// as a value equal to ProductID.
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        [DataMember]
        public int ChildProductID { get; set; }

        [JsonProperty()]
        [DataMember]
        public string CountryISO { get; set; }

        [JsonProperty()]
        [DataMember]
        public string FeatureString { get; set; }

        [JsonProperty()]
        [DataMember]
        public string ImsID { get; set; }

        [JsonProperty()]
        [DataMember]
        public string MachineName { get; set; }

        [JsonProperty()]
        [DataMember]
        public string MachineSID { get; set; }

        [JsonProperty()]
        [DataMember]
        public string UserName { get; set; }

        [JsonProperty()]
        [DataMember]
        public string UserSID { get; set; }

        [JsonProperty()]
        [DataMember]
        public string PolicyFileID { get; set; }

        [JsonProperty()]
        [DataMember]
        public long Version { get; set; }

        [JsonProperty()]
        [DataMember]
        public string ProjectID { get; set; }

        [JsonProperty()]
        [DataMember]
        public string CorrelationID { get; set; }

        [JsonProperty()]
        [DataMember]
        public long LogVersion { get; set; }

        [JsonProperty()]
        [DataMember]
        public string LogSource { get; set; }

        /// <summary>
        /// StringEnumConverter writes the enum member's name instead of its numeric value.
        /// </summary>
        [JsonProperty()]
        [DataMember]
        [JsonConverter(typeof(StringEnumConverter))]
        public UsageType UsageType { get; set; }

        [JsonProperty()]
        [DataMember]
        [JsonConverter(typeof(StringJsonConverter))]
        public string StartTimeZ { get; set; }

        [JsonProperty()]
        [DataMember]
        [JsonConverter(typeof(StringJsonConverter))]
        public string EndTimeZ { get; set; }

        [JsonProperty()]
        [DataMember]
        [JsonConverter(typeof(StringJsonConverter))]
        public string EntryDate { get; set; }

        [JsonProperty()]
        [DataMember]
        public string PartitionId { get; set; }

        [JsonProperty()]
        [DataMember]
        public string _self { get; private set; }

        /// <summary>
        /// Joins the identity fields with "::" separators. A null string field becomes an empty
        /// segment, and a null argument throws.
        /// </summary>
        public static string GetKey(CheckoutRecord me)
        {
            if (me.ChildProductID == me.ProductID || me.ChildProductID == 0)
            {
                return String.Format(@"{0}::{1}::{2}::{3}::{4}::{5}", me.UltimateID, me.CountryISO, me.ProductID, me.FeatureString, me.MachineName, me.ImsID);
            }
            else
            {
                // Any other child id is added as a seventh part, so with ChildProductID 2000 the
                // key above becomes U::US::1000::F::M::I::2000.
                return String.Format(@"{0}::{1}::{2}::{3}::{4}::{5}::{6}", me.UltimateID, me.CountryISO, me.ProductID, me.FeatureString, me.MachineName, me.ImsID, me.ChildProductID);
            }
        }
    }
}
