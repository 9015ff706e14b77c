/*
 * Data-contract model for one installed product: upgrade code, version string, numeric language,
 * architecture and status. The empty constructor serves deserializers, and the other fills every
 * member.
 */
using System.Runtime.Serialization;

namespace Bentley.Engagement.UpdateService.V1.Models
{

    [DataContract]
    public class InstalledProduct
    {
        [DataMember]
        public string UpgradeCode { get; set; }
        [DataMember]
        public string Version { get; set; }
        [DataMember]
        public int Language { get; set; }
        [DataMember]
        public string Architecture { get; set; }
        [DataMember]
        public ProductStatus Status; 
        

        public InstalledProduct()
        { }

        /// <summary>
        /// Status comes third here, before language and architecture, which differs from the order
        /// the members are declared in.
        /// </summary>
        public InstalledProduct(string upgradeCode, string version, ProductStatus status, int language, string architecture)
        {
            UpgradeCode = upgradeCode;
            Version = version;
            Language = language;
            Architecture = architecture;
            Status = status;
        }

    }
}
