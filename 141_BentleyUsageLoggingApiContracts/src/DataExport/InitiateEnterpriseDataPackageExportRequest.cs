/*
 * Request to start an enterprise data package export, wrapping the inner request together with a
 * country code and an organization name.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.DataExport
{
    [DataContract]
    public class InitiateEnterpriseDataPackageExportRequest
    {
        /// <summary>
        /// All three keys must be present in incoming JSON, or Json.NET throws during
        /// deserialization.
        /// </summary>
        [DataMember(Name = "edpReq"), JsonProperty("edpReq", Required = Required.Always)]
        public EnterpriseDataPackageExportRequest EnterpriseDataPackageExportRequest { get; set; }

        [DataMember(Name = "country"), JsonProperty("country", Required = Required.Always)]
        public string CountryIso { get; set; }

        [DataMember(Name = "orgName"), JsonProperty("orgName", Required = Required.Always)]
        public string OrgName { get; set; }

    }
}
