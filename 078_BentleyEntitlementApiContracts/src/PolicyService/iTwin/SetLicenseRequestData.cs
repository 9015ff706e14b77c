/*
 * Request to set an iTwin license, with an optional project.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.ApiContracts.PolicyService.iTwin
{
    public class SetLicenseRequestData
    {
        [DataMember, Required]
        public Guid iTwinLicenseId { get; set; }

        /// <summary>
        /// Null when no project is given.
        /// </summary>
        public Guid? ProjectId { get; set; }
    }
}
