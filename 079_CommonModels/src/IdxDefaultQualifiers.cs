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
    /// Default qualifier row shaped for two consumers: the Microsoft.Azure.Search attributes decide
    /// how each property becomes an index field, and the protobuf-net contract decides its binary
    /// form.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class IdxDefaultQualifiers
    {
        /// <summary>
        /// Key makes Id the index document key. The ProtoMember numbers 1 to 22 are wire tags, so
        /// renumbering or reusing one breaks reading data already serialized.
        /// </summary>
        [Key] [ProtoMember(1)]
        public string? Id { get; set; }

        [IsFilterable]
        [ProtoMember(2)]
        public string? Qualifierintid { get; set; }

        /// <summary>
        /// Only this id, the two type fields, the insert and update times and IsDeleted are
        /// sortable; the other properties can be filtered but not ordered.
        /// </summary>
        [IsFilterable, IsSortable]
        [ProtoMember(3)]
        public string? QualifierId { get; set; }

        /// <summary>
        /// The type is held twice, as the integer QualifierTypeid and as the text QualifierType,
        /// and nothing here keeps the two in step.
        /// </summary>
        [IsFilterable, IsSortable]
        [ProtoMember(4)]
        public int? QualifierTypeid { get; set; }

        [IsFilterable, IsSortable]
        [ProtoMember(5)]
        public string? QualifierType { get; set; }

        [IsFilterable]
        [ProtoMember(6)]
        public int? QualifierAttributeId { get; set; }

        [IsFilterable]
        [ProtoMember(7)]
        public string? QualifierName { get; set; }

        [IsFilterable]
        [ProtoMember(8)]
        public string? QualifierValue { get; set; }

        [IsFilterable]
        [ProtoMember(9)]
        public int? QualifierValueTypeId { get; set; }

        [IsFilterable]
        [ProtoMember(10)]
        public string? QualifierValueType { get; set; }

        [IsFilterable]
        [ProtoMember(11)]
        public string? QualifierDescription { get; set; }

        [IsFilterable]
        [ProtoMember(12)]
        public string? RelType { get; set; }

        [IsFilterable]
        [ProtoMember(13)]
        public string? QualifierMessageId { get; set; }

        [IsFilterable]
        [ProtoMember(14)]
        public string? MessageName { get; set; }

        [IsFilterable]
        [ProtoMember(15)]
        public int? MessageIntId { get; set; }

        [IsFilterable]
        [ProtoMember(16)]
        public string? MessageValue { get; set; }

        [IsFilterable]
        [ProtoMember(17)]
        public string? Locale { get; set; }

        [IsFilterable, IsSortable]
        [ProtoMember(18)]
        public DateTime? InsertDateTime { get; set; }

        [IsFilterable]
        [ProtoMember(19)]
        public string? InsertedBy { get; set; }

        [IsFilterable, IsSortable]
        [ProtoMember(20)]
        public DateTime? UpdateDateTime { get; set; }

        [IsFilterable]
        [ProtoMember(21)]
        public string? UpdatedBy { get; set; }

        /// <summary>
        /// IsDeleted is a nullable bool here, while IdxSecurableAttributeValue, IdxSel and
        /// IdxUltimate keep their IsDeleted as a string.
        /// </summary>
        [IsFilterable, IsSortable]
        [ProtoMember(22)]
        public bool? IsDeleted { get; set; }
    }
}
