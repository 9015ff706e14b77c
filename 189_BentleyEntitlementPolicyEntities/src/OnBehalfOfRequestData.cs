/*
 * Request data for acting on behalf of another user: every base request field plus a required
 * UserId.
 */
using Bentley.SelectServer.SES.ApiContracts;
using Bentley.SES.ApiContracts.Core;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    [DataContract]
    public class OnBehalfOfRequestData : RequestData
    {
        [DataMember]
        [Required]
        public Guid UserId { get; set; }

        public OnBehalfOfRequestData()
        { }

        /// <summary>
        /// Passes the seven base fields of the given request to the base constructor, then sets
        /// UserId. A null requestData throws before anything is copied.
        /// </summary>
        public OnBehalfOfRequestData(Guid userId, RequestData requestData) :
                base(requestData.AppliesTo, requestData.ClientDateTime, requestData.Locale, requestData.MachineName, requestData.RequestedSecurables, requestData.ProjectId, requestData.ContextId)
        {
            this.UserId = userId;
        }
    }
}
