/*
 * Request to set the start, end and initial assigned dates of a practitioner license.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.ApiContracts.PolicyService
{
    public class SetPractitionerDatesRequestData
    {
        /// <summary>
        /// A Guid is never null, so Required is met by any value, Guid.Empty included.
        /// </summary>
        [DataMember, Required]
        public Guid PractitionerLicenseId { get; set; }

        /// <summary>
        /// These DateTime fields are not nullable. When they are omitted they hold
        /// DateTime.MinValue.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime InitialAssignedDate { get; set; }
    }
}
