using System;

namespace Bentley.SES.Core.Abstractions.Models
{
    /// <summary>
    /// Identity and location of the calling user as used by entitlement checks.
    /// </summary>
    public class UserInfo
    {
        public Guid UserId { get; set; }


        public Guid UltimateId { get; set; }

        /// <summary>
        /// Organization Id. 
        /// </summary>
        public Guid OrganizationId { get; set; }

        /// <summary>
        /// Ultimate SAP ID
        /// </summary>
        public string UltimateSAPId { get; set; }


        /// <summary>
        /// Country where user is located (obtained from the Dynamics dula) 
        /// </summary>
        public string UsageCountryISO { get; set; }

        /// <summary>
        /// Used by Select Auth to determine if client is authenticated or annonymous. 
        /// </summary>
        public string AuthenticationType { get; set; }

        /// <summary>
        /// Email.
        /// </summary>
        public string Email { get; set; }

    }
}
