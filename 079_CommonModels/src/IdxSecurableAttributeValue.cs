#region StylecopRules

// ReSharper disable InconsistentNaming

#endregion

using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.Azure.Search;
using ProtoBuf;

namespace CommonModels
{
    /// <summary>
    /// Securable attribute row shaped both as an Azure Search index document, through the field
    /// attributes, and as a protobuf-net contract, through ProtoMember tags 1 to 39.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class IdxSecurableAttributeValue
    {
        /// <summary>
        /// RowId is the index key. The ProtoMember numbers are wire tags, so changing or reusing
        /// one breaks reading data already serialized.
        /// </summary>
        [Key]
        [ProtoMember(1)]
        public string? RowId { get; set; }

        /// <summary>
        /// This is a non-nullable int, so an unset value is 0 rather than null, unlike
        /// CapabilityId.
        /// </summary>
        [IsFilterable]
        [ProtoMember(2)]
        public int SecurableIntId { get; set; }

        [IsFilterable]
        [IsSortable]
        [ProtoMember(3)]
        public string? SecurableId { get; set; }

        [IsFilterable, IsSortable]
        [ProtoMember(4)]
        public string? ProductId { get; set; }

        [IsFilterable, IsSortable]
        [ProtoMember(5)]
        public string? FeatureString { get; set; }

        [IsFilterable]
        [ProtoMember(6)]
        public int? CapabilityId { get; set; }

        /// <summary>
        /// Flags such as IsFeatureString, IsFree and IsVisa are kept as text rather than bool;
        /// InterpretIsFree shows how one of them is read.
        /// </summary>
        [IsFilterable]
        [ProtoMember(7)]
        public string? IsFeatureString { get; set; }

        [IsFilterable]
        [ProtoMember(8)]
        public int? SecurableKindId { get; set; }

        [IsFilterable]
        [ProtoMember(9)]
        public string? Owner { get; set; }

        [IsFilterable]
        [ProtoMember(10)]
        public string? Brand { get; set; }

        [IsFilterable]
        [ProtoMember(11)]
        public string? ELS { get; set; }

        [IsFilterable]
        [ProtoMember(12)]
        public string? ELSStatus { get; set; }

        [IsFilterable]
        [ProtoMember(13)]
        public string? Family { get; set; }

        [IsFilterable]
        [ProtoMember(14)]
        public string? IncludeForBilling { get; set; }

        [IsFilterable]
        [ProtoMember(15)]
        public string? IsBentley { get; set; }

        [IsFilterable]
        [ProtoMember(16)]
        public string? IsEval { get; set; }

        [IsFilterable]
        [ProtoMember(17)]
        public string? IsFree { get; set; }

        [IsFilterable]
        [ProtoMember(18)]
        public string? IsSELECTFree { get; set; }

        [IsFilterable]
        [ProtoMember(19)]
        public string? IsPWPassport { get; set; }

        [IsFilterable]
        [ProtoMember(20)]
        public string? IsSELECTOpenAccess { get; set; }

        [IsFilterable]
        [ProtoMember(21)]
        public string?  IsSubscription { get; set; }

        [IsFilterable]
        [ProtoMember(22)]
        public string? IsVisa { get; set; }

        [IsFilterable]
        [ProtoMember(23)]
        public string? VisaCategory { get; set; }

        [IsFilterable]
        [ProtoMember(24)]
        public string? LicenseStatus { get; set; }

        [IsFilterable]
        [ProtoMember(25)]
        public string? ProductType { get; set; }

        [IsFilterable]
        [ProtoMember(26)]
        public string? ProductLine { get; set; }

        [IsFilterable]
        [ProtoMember(27)]
        public int? ProductLineId { get; set; }

        /// <summary>
        /// Trial period and duration are non-nullable ints, so a missing value cannot be told apart
        /// from 0.
        /// </summary>
        [IsFilterable]
        [ProtoMember(28)]
        public int DefaultTrialPeriod { get; set; }

        [IsFilterable]
        [ProtoMember(29)]
        public int TrialEntitlementDuration { get; set; }

        [IsFilterable]
        [ProtoMember(30)]
        public DateTime? IntroducedOn { get; set; }

        [IsFilterable]
        [ProtoMember(31)]
        public string? Name { get; set; }

        [IsFilterable]
        [ProtoMember(32)]
        public string? Description { get; set; }

        [IsFilterable]
        [ProtoMember(33)]
        public int StatusId { get; set; }

        [IsFilterable]
        [ProtoMember(34)]
        public string? UsesProjectAccounting { get; set; }

        /// <summary>
        /// IsDeleted is a string here, unlike the bool? in IdxDefaultQualifiers, so filters on it
        /// must compare text.
        /// </summary>
        [IsFilterable, IsSortable]
        [ProtoMember(35)]
        public string? IsDeleted { get; set; }

        [IsFilterable, IsSortable]
        [ProtoMember(36)]
        public DateTime? InsertDateTime { get; set; }

        [IsFilterable, IsSortable]
        [ProtoMember(37)]
        public DateTime? UpdateDateTime { get; set; }

        /// <summary>
        /// RequiresMachineRegistration is the one flag held as bool? rather than as text.
        /// </summary>
        [IsFilterable]
        [ProtoMember(38)]
        public bool? RequiresMachineRegistration { get; set; }

        [IsFilterable]
        [ProtoMember(39)]
        public string? PractitionerCapping { get; set; }


        /// <summary>
        /// Reads IsFree through bool.TryParse, which accepts "true" or "false" in any letter case,
        /// with surrounding whitespace allowed. Null, empty, "1" or "yes" fail to parse and give
        /// false, so "TRUE" gives true and "1" gives false. Being a method, it is neither an index
        /// field nor a protobuf member.
        /// </summary>
        public bool InterpretIsFree()
        {
            return bool.TryParse(IsFree, out bool value) && value;
        }
    }
}
