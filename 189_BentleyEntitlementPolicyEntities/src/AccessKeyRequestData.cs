using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Bentley.Entitlement.PolicyEntities
{
    /// <summary>
    /// AccessKeyRequestData
    /// </summary>
    [DataContract]
    public class AccessKeyRequestData : RequestData
    {
        /// <summary>
        /// Constructure
        /// </summary>
        public AccessKeyRequestData() { }

        /// <summary>
        /// AccessKeyRequestData
        /// </summary>
        /// <param name="machineSID"></param>
        /// <param name="accessKey"></param>
        /// <param name="accessKeyName"></param>
        /// <param name="requestData"></param>
        public AccessKeyRequestData(string machineSID, string accessKey, string accessKeyName, RequestData requestData)
            : base(requestData.AppliesTo, requestData.ClientDateTime, requestData.Locale, requestData.MachineName, requestData.RequestedSecurables, requestData.ProjectId, requestData.ContextId)
        {
            // The base constructor copies every shared request field from requestData, so
            // requestData must not be null. Only the three access key fields are added here.
            this.MachineSID = machineSID;
            this.AccessKey = accessKey;
            this.AccessKeyName = accessKeyName;
        }        

        /// <summary>
        /// MachineSID if using an AccessKey to register a machine
        /// </summary>
        [DataMember, Required]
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
