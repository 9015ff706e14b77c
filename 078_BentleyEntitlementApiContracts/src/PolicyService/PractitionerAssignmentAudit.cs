/*
 * Records one change to a practitioner license assignment, keeping the assignment fields as they
 * are after the change and, in the _Before properties, as they were before it, plus when and by
 * whom.
 */
using System;

namespace Bentley.Entitlement.ApiContracts.PolicyService
{
    public class PractitionerAssignmentAudit
    {
        //**reference: see practitionerUserLicenseType table for datatype values
        public string ActionType { get; set; }
        public Int32 SerialId { get; set; }
        public Guid PractitionerLicenseId { get; set; }
        public Guid? IMSGuid { get; set; }
        public string UserEmail { get; set; }
        public DateTime InitialAssignedDate { get; set; }
        public Int32 StatusId { get; set; }
        /// <summary>
        /// Nullable like IMSGuid, so the prior state may have no user id.
        /// </summary>
        public Guid? IMSGuid_Before { get; set; }
        public string UserEmail_Before { get; set; }
        public DateTime InitialAssignedDate_Before { get; set; }
        public Int32 StatusId_Before { get; set; }
        public DateTime AuditDateTime { get; set; }
        public Guid AuditBy { get; set; }
    }
}
