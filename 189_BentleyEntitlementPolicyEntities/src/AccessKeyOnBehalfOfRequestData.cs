using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Bentley.Entitlement.PolicyEntities
{
    /// <summary>
    /// AccessKeyOnBehalfOfRequestData
    /// </summary>
    [DataContract]
    public class AccessKeyOnBehalfOfRequestData : OnBehalfOfRequestData
    {
        /// <summary>
        /// AccessKeyOnBehalfOfRequestData
        /// </summary>
        public AccessKeyOnBehalfOfRequestData() { }

        /// <summary>
        /// AccessKeyOnBehalfOfRequestData 
        /// </summary>
        /// <param name="machineSID"></param>
        /// <param name="accessKey"></param>
        /// <param name="accessKeyName"></param>
        /// <param name="onBehalfOfRequestData"></param>
        public AccessKeyOnBehalfOfRequestData(string machineSID, string accessKey, string accessKeyName, OnBehalfOfRequestData onBehalfOfRequestData)
            : base(onBehalfOfRequestData.UserId, onBehalfOfRequestData)
        {
            // The machine and access key fields are set after the base constructor has copied the
            // user and on-behalf-of data. The onBehalfOfRequestData argument is dereferenced in
            // the base call, so it must not be null.
            this.MachineSID = machineSID;
            this.AccessKey = accessKey;
            this.AccessKeyName = accessKeyName;
        }
        /// <summary>
        /// MachineSID if using an AccessKey to register a machine
        /// </summary>
        [DataMember]
        [Required]
        public string MachineSID { get; set; }

        /// <summary>
        /// AccessKey if using an AccessKey to register a machine
        /// </summary>
        [DataMember, Required]
        public string AccessKey { get; set; }

        /// <summary>
        /// AccessKeyName if using an AccessKey to register a machine
        /// </summary>
        [DataMember]
        public string AccessKeyName { get; set; }
    }
}
