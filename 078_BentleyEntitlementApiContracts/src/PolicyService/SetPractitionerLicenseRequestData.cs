/*
 * Request to assign a practitioner license to a user identified by an IMS Guid or by email.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.ApiContracts.PolicyService
{
    public class SetPractitionerLicenseRequestData
    {
        [DataMember, Required]
        public Guid PractitionerLicenseId { get; set; }

        public Guid? IMSGuid { get; set; }
        public string Email { get; set; }

        public bool IsValidIMSGuid()
        {
            // False for both null and Guid.Empty.
            return IMSGuid != null && IMSGuid != Guid.Empty;
        }

        public string GetValidUserValue()
        {
            // Prefers the Guid. A valid IMSGuid gives its hyphenated string form, while null or
            // Guid.Empty falls back to Email, which may itself be null.
            return IsValidIMSGuid() ? IMSGuid.ToString() : Email;
        }
    }
}
