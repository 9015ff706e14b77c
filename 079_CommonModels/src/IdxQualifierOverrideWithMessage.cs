/*
 * Flattened Azure Search document that pairs a qualifier override with its message and message
 * override. It is marked Serializable but, unlike the protobuf models beside it, has no
 * ProtoContract. Almost every property is filterable, and IsSearchable appears only on string
 * properties, the only kind that full-text search accepts.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.Azure.Search;

namespace CommonModels
{
    [Serializable]
    public class IdxQualifierOverrideWithMessage
    {
        [Key]
        public string? Id { get; set; }

        [IsFilterable]
        [IsSearchable]
        public string? UltimateSAPId { get; set; }

        [IsFilterable]
        [IsSearchable]
        public string? CountryISO { get; set; }

        [IsFilterable]
        [IsSearchable]
        [IsSortable]
        public string? PrincipalId { get; set; }

        [IsFilterable]
        [IsSearchable]
        [IsSortable]
        public string? SecurableId { get; set; }

        [IsFilterable]
        [IsSearchable]
        [IsSortable]
        public string? QualifierId { get; set; }

        [IsFilterable]
        [IsSortable]
        [IsSearchable]
        public string? QualifierName { get; set; }

        [IsFilterable]
        [IsSearchable]
        public string? QualifierValue { get; set; }

        [IsFilterable]
        [IsSearchable]
        public string? QualifierType { get; set; }

        [IsFilterable]
        [IsSortable]
        [IsSearchable]
        public string? OverriddenBy { get; set; }

        [IsFilterable]
        [IsSortable]
        public DateTimeOffset? OverriddenDate { get; set; }

        [IsFilterable]
        [IsSearchable] 
        public string? MessagePrompt { get; set; }

        [IsFilterable]
        [IsSearchable] 
        public string? MessageLocale { get; set; }

        [IsFilterable]
        [IsSearchable]
        [IsSortable]
        public string? MessageOverrideId { get; set; }

        [IsFilterable]
        [IsSearchable]
        public string? MessageOverridePrompt { get; set; }

        [IsFilterable]
        [IsSearchable]
        public string? MessageOverrideLocale { get; set; }

        [IsFilterable]
        [IsSearchable]
        public string? MessageOverriddenBy { get; set; }

        /// <summary>
        /// MessageOverriddenDate carries no attributes, so it is stored and returned but cannot be
        /// filtered or sorted. It is also a DateTime, while OverriddenDate and UpdateDateTime are
        /// DateTimeOffset.
        /// </summary>
        public DateTime? MessageOverriddenDate { get; set; }

        [IsFilterable]
        [IsSortable]
        [IsSearchable]
        public string? OverrideLevel { get; set; }

        [IsFilterable]
        [IsSortable]
        public DateTimeOffset? UpdateDateTime { get; set; }

        /// <summary>
        /// IsDeleted is a nullable bool here, so an unset value stays null rather than reading as
        /// false.
        /// </summary>
        [IsFilterable]
        [IsSortable]
        public bool? IsDeleted { get; set; }




    }
}
