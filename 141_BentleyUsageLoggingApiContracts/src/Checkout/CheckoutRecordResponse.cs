/*
 * Returns one stored checkout record: who holds it, on which machine, for which product, policy
 * and project, plus timing, logging and metering details. Most keys are the bare property names,
 * so they are PascalCase, whereas the metering flags at the end use camel-case keys. Non-nullable
 * value types such as ProductID, Version and IsSelectServer read as 0 or false when missing.
 */
using System;
using System.Runtime.Serialization;
using Bentley.UsageLogging.ApiContracts.Posting;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    /// <summary>
    /// API response for the checkout record 
    /// </summary>
    [Serializable]
    [DataContract]
    public class CheckoutRecordResponse
    {
        /// <summary>
        /// IsExpired is nullable, so an absent value stays null instead of turning into false.
        /// </summary>
        [DataMember]
        [JsonProperty("IsExpired", Required = Required.Default)]
        public bool? IsExpired { get; set; }

        /// <summary>
        /// With no name given, the key is "UltimateID", unlike the "ultID" key the checkout
        /// requests use for the same kind of value.
        /// </summary>
        [JsonProperty]
        [DataMember]
        public string UltimateID { get; set; }

        [DataMember]
        [JsonProperty("ActivationKey", Required = Required.Default)]
        public string ActivationKey { get; set; }

        [JsonProperty]
        [DataMember]
        public string PrincipalId { get; set; }

        [JsonProperty]
        [DataMember]
        public int ProductID { get; set; }

        /// <summary>
        /// ChildProductID is optional and reads as 0 when absent.
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        [DataMember]
        public int ChildProductID { get; set; }

        [JsonProperty]
        [DataMember]
        public string CountryISO { get; set; }

        [JsonProperty]
        [DataMember]
        public string FeatureString { get; set; }

        [JsonProperty]
        [DataMember]
        public string ImsID { get; set; }

        [JsonProperty]
        [DataMember]
        public string MachineName { get; set; }

        [JsonProperty]
        [DataMember]
        public string MachineSID { get; set; }

        /// <summary>
        /// UserName, UserEmail and UserSID are independent strings, and nothing here requires any
        /// of them to be set.
        /// </summary>
        [JsonProperty]
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        [JsonProperty("UserEmail", Required = Required.Default)]
        public string UserEmail { get; set; }

        [JsonProperty]
        [DataMember]
        public string UserSID { get; set; }

        [JsonProperty]
        [DataMember]
        public string PolicyFileID { get; set; }

        /// <summary>
        /// Version and LogVersion are longs, so values beyond the int range round-trip intact.
        /// </summary>
        [JsonProperty]
        [DataMember]
        public long Version { get; set; }

        [JsonProperty]
        [DataMember]
        public string ProjectID { get; set; }

        [JsonProperty]
        [DataMember]
        public string CorrelationID { get; set; }

        [JsonProperty]
        [DataMember]
        public long LogVersion { get; set; }

        [JsonProperty]
        [DataMember]
        public string LogSource { get; set; }

        /// <summary>
        /// In CheckoutRequestBase the usage type travels as a string. Here it is the UsageType enum
        /// itself, converted to and from its member name.
        /// </summary>
        [JsonProperty]
        [DataMember]
        [JsonConverter(typeof(StringEnumConverter))] // Required for Regression of other clients (Checkout Service plugin for VS etc.)
        public UsageType UsageType { get; set; }

        /// <summary>
        /// StartTimeZ, EndTimeZ and EntryDate are strings, so the serializers never check their
        /// date format.
        /// </summary>
        [JsonProperty]
        [DataMember]
        public string StartTimeZ { get; set; }

        [JsonProperty]
        [DataMember]
        public string EndTimeZ { get; set; }

        [JsonProperty]
        [DataMember]
        public string EntryDate { get; set; }

        [JsonProperty]
        [DataMember]
        public string PartitionId { get; set; }

        /// <summary>
        /// IsSelectServer is a plain bool, so a missing value reads as false.
        /// </summary>
        [DataMember]
        [JsonProperty("IsSelectServer", Required = Required.Default)]
        public bool IsSelectServer { get; set; }

        // Practitioner License ID
        [DataMember]
        [JsonProperty("practitionerLicenseId", Required = Required.Default)]
        public Guid? PractitionerLicenseId { get; set; }

        // Is Capped for given Practitioner License ID
        [DataMember]
        [JsonProperty("cappedPractitioner", Required = Required.Default)]
        public bool CappedPractitioner { get; set; }

        // Is Global usage
        [DataMember]
        [JsonProperty("isGlobal", Required = Required.Default)]
        public bool IsGlobal { get; set; }
    }
}
