/*
 * Responses that list machines in use. MachineListResponse carries plain MachineListEntry items,
 * while PractitionerMachineListResponse carries PractitionerLicenseMachineListEntry items, which
 * add practitioner license, source, product and feature details. Both responses use the same wire
 * names, write the status enum by name and leave only the message optional. MachineListCount is
 * its own required value on the wire and is not computed from the list here.
 */
using System;
using System.Runtime.Serialization;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using Newtonsoft.Json.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    [DataContract]
    public class MachineListResponse : IMachineListResponse
    {
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        [DataMember(Name = "status")]
        public MachineListResponseStatus Status { get; set; }

        [JsonProperty("mList", Required = Required.Always)]
        [DataMember(Name = "mList")]
        public List<MachineListEntry> MachineList { get; set; }

        [JsonProperty("mListCnt", Required = Required.Always)]
        [DataMember(Name = "mListCnt")]
        public int MachineListCount { get; set; }

        [JsonProperty("msg", Required = Required.Default)]
        [DataMember(Name = "msg")]
        public string Message { get; set; }

        [JsonProperty("reqID", Required = Required.Always)]
        [DataMember(Name = "reqID")]
        public Guid RequestId { get; set; }
    }

    /// <summary>
    /// Extends the base entry with the practitioner license and product that the usage was counted
    /// against.
    /// </summary>
    public class PractitionerLicenseMachineListEntry : MachineListEntry
    {
        public Guid PractitionerLicenseId { get; set; }

        public SourceType SourceType { get; set; }

        public int ProductId { get; set; }

        public string FeatureString { get; set; }

        public string ProductName { get; set; }

        /// <summary>
        /// Differs from the base comparison: UserName and FeatureString match regardless of case,
        /// ProductId and PractitionerLicenseId must also match, and SourceType and ProductName are
        /// not compared. Example: users "ABC" and "abc" on the same machine, license and product
        /// are equal here but not under the base Equals.
        /// </summary>
        private bool Equals(PractitionerLicenseMachineListEntry other)
        {
            return MachineName == other?.MachineName
                   && string.Equals(UserName, other.UserName, StringComparison.OrdinalIgnoreCase)
                   && ImsId == other.ImsId
                   && BuddiRegion == other.BuddiRegion
                   && ProductId == other.ProductId
                   && PractitionerLicenseId == other.PractitionerLicenseId
                   && string.Equals(FeatureString, other.FeatureString, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Overrides the base override so that comparisons through object reach this wider private
        /// Equals; the runtime type check still keeps base and derived entries unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((PractitionerLicenseMachineListEntry) obj);
        }
    }

    [DataContract]
    public class PractitionerMachineListResponse : IPractitionerMachineListResponse
    {
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        [DataMember(Name = "status")]
        public MachineListResponseStatus Status { get; set; }

        [JsonProperty("mList", Required = Required.Always)]
        [DataMember(Name = "mList")]
        public List<PractitionerLicenseMachineListEntry> MachineList { get; set; }

        [JsonProperty("mListCnt", Required = Required.Always)]
        [DataMember(Name = "mListCnt")]
        public int MachineListCount { get; set; }

        [JsonProperty("msg", Required = Required.Default)]
        [DataMember(Name = "msg")]
        public string Message { get; set; }

        [JsonProperty("reqID", Required = Required.Always)]
        [DataMember(Name = "reqID")]
        public Guid RequestId { get; set; }
    }
}
