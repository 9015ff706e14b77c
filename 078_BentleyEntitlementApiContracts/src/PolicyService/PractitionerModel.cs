/*
 * Describes a practitioner license record serialized with protobuf-net. A patch variant adds an
 * initial assigned date.
 */
using System;
using ProtoBuf;

namespace Bentley.Entitlement.ApiContracts.PolicyService
{
    /// <summary>
    /// Protobuf identifies each field by its ProtoMember number, not its name. Renumbering or
    /// reusing a number changes how stored or sent data is read back.
    /// </summary>
    [ProtoContract]
    public class PractitionerModel
    {
        [ProtoMember(1)] public Guid Id { get; set; }
        [ProtoMember(2)] public string UltId { get; set; }
        [ProtoMember(3)] public string CntryId { get; set; }
        [ProtoMember(4)] public string ProductId { get; set; }
        [ProtoMember(5)] public string ProductName { get; set; }
        [ProtoMember(6)] public string Fs { get; set; }
        /// <summary>
        /// SDate and EDate, like the assignable window below, are non-nullable DateTime values, so
        /// an unset date is DateTime.MinValue rather than null.
        /// </summary>
        [ProtoMember(7)] public DateTime SDate { get; set; }
        [ProtoMember(8)] public DateTime EDate { get; set; }
        [ProtoMember(9)] public bool Exp { get; set; }
        [ProtoMember(10)] public string Userid { get; set; }
        [ProtoMember(11)] public bool Assignable { get; set; }
        [ProtoMember(12)] public bool Assigned { get; set; }
        [ProtoMember(13)] public DateTime AssignableStart { get; set; }
        [ProtoMember(14)] public DateTime AssignableEnd { get; set; }
        [ProtoMember(15)] public bool PractitionerCapping { get; set; }
        [ProtoMember(16)] public string Brand { get; set; }
    }

    public class PractitionerPatchModel : PractitionerModel
    {
        /// <summary>
        /// Nullable, so a missing date stays null. It has no ProtoMember number.
        /// </summary>
        public DateTime? InitialAssignedDate { get; set; }
    }
}
