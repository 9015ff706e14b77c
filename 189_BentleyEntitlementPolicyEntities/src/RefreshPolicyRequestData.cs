using Bentley.SelectServer.SES.ApiContracts;
using Bentley.SES.ApiContracts.Core;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    /// <summary>
    /// Enum for RefreshPolicy Request types
    /// </summary>
    public enum RefreshPolicyRequestType
    {
        [EnumMember]
        GetPolicy,
        [EnumMember]
        GetOnBehalfOfPolicy,
        [EnumMember]
        GetPolicyWithAccessKey,
        [EnumMember]
        GetOnBehalfOfPolicyToken,
        [EnumMember]
        GetOnBehalfOfPolicyTokenWithAccessKeyAsync
    }

    /// <summary>
    /// Class that encapsulates request data for Refresh Policy methods
    /// </summary>
    public class RefreshPolicyRequestDataType : RefreshPolicyRequestData
    {
        /// <summary>
        /// request type that tells what kind of request is   
        /// </summary>
        [DataMember]
        [Required]
        public RefreshPolicyRequestType refreshPolicyRequestType;

        public RefreshPolicyRequestDataType(RefreshPolicyRequestData refreshPolicyRequestData) : 
            base(refreshPolicyRequestData.PolicyId, refreshPolicyRequestData.requestData, refreshPolicyRequestData.userData)
        {
            // Derived once at construction; later changes to requestData do not update it.
            refreshPolicyRequestType = GetRefreshPolicyRequestType(refreshPolicyRequestData.requestData);
        }

        /// <summary>
        /// Order matters: access-key checks come first, so a request with both a key and a user
        /// maps to the on-behalf-of access-key type. With neither, the result is GetPolicy.
        /// policyRequestData must not be null.
        /// </summary>
        private RefreshPolicyRequestType GetRefreshPolicyRequestType(PolicyRequestData policyRequestData)
        {
            if (!String.IsNullOrEmpty(policyRequestData.AccessKey) && policyRequestData.UserId != Guid.Empty)
                return RefreshPolicyRequestType.GetOnBehalfOfPolicyTokenWithAccessKeyAsync;

            if (!String.IsNullOrEmpty(policyRequestData.AccessKey) && policyRequestData.UserId == Guid.Empty)
                return RefreshPolicyRequestType.GetPolicyWithAccessKey;

            if (policyRequestData.UserId != Guid.Empty)
                return RefreshPolicyRequestType.GetOnBehalfOfPolicy;

            return RefreshPolicyRequestType.GetPolicy;
        }
    }

    /// <summary>
    /// Class that encapsulates request data for Refresh Policy methods
    /// </summary>
    [DataContract]
    public class RefreshPolicyRequestData
    {    
        /// <summary>
        /// Product Access Token Id
        /// </summary>
        [DataMember]
        [Required]
        public Guid PolicyId { get; set; }
        
        /// <summary>
        /// request data that was used to fetch a PAT
        /// </summary>
        [DataMember]
        [Required]
        public PolicyRequestData requestData;

        /// <summary>
        /// UserInformation information that was used to fetch a PAT
        /// </summary>
        [DataMember]
        [Required]
        public UserData userData;

        public RefreshPolicyRequestData()
        { }

        /// <summary>
        /// Stores the given references as they are; no copy is made.
        /// </summary>
        public RefreshPolicyRequestData( Guid PolicyId, PolicyRequestData requestData, UserData userData)
        {
            this.PolicyId = PolicyId;
            this.requestData = requestData;
            this.userData = userData;
        }
    }

    /// <summary>
    /// Encapsulates success result of Refresh Product Access Token methods.
    /// </summary>
    [DataContract]
    public class RefreshPolicyResponseData
    {
        /// <summary>
        /// Product Access Token Id
        /// </summary>
        [DataMember]
        public Guid PolicyId { get; set; }

        /// <summary>
        /// Encoded JWT that contains token header and body which contains access information for specific user and is signed with Bentley Code Signing Certificate
        /// </summary>
        [DataMember]
        public String PolicyToken { get; set; }
        
        /// <summary>
        /// Exception message returned when refresh policy failed
        /// </summary>
        [DataMember]
        public string ExceptionMessage { get; set; } 
    }
}
