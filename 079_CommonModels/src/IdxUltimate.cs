/*
 * Entitlement index document for Azure Search, with helpers that copy and compare rows.
 * CreateClone builds a new instance by copying each property by hand, and because every property
 * is a string or a nullable value type, the copy shares no mutable state. Equality ignores RowId
 * and most fields: two rows are equal when UltimateCountryId, SecurableId, LicensingMode,
 * LicenseType and PractitionerLicenseId match, with a null LicenseType counting as empty.
 * GetHashCode hashes the same five values in the same way, so hash sets and dictionaries using the
 * default comparer group rows by that identity.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.Azure.Search;

namespace CommonModels
{
    [Serializable]
    public class IdxUltimate : IEquatable<IdxUltimate>
    {
        [Key]
        public string? RowId { get; set; }

        [IsFilterable, IsSortable, IsSearchable]
        public string? UltimateSAPId { get; set; }

        /// <summary>
        /// UltimateCountryId is part of the equality identity but is not filterable, so it can be
        /// sorted and searched on but not used in a filter.
        /// </summary>
        [IsSortable, IsSearchable]
        public string? UltimateCountryId { get; set; }

        [IsFilterable, IsSortable, IsSearchable, IsFacetable]
        public string? CountryISO { get; set; }

        [IsFilterable, IsSearchable]
        public string? PrincipalId { get; set; }

        /// <summary>
        /// SecurableId is also in the equality identity and likewise cannot be used in a filter.
        /// </summary>
        [IsSortable, IsSearchable]
        public string? SecurableId { get; set; }

        [IsFilterable, IsSortable, IsSearchable]
        public string? ProductId { get; set; }

        [IsSortable, IsSearchable, IsFilterable]
        public string? ProductName { get; set; }

        [IsFilterable, IsSearchable]
        public string? FeatureString { get; set; }

        [IsFilterable]
        public int? AccessKind { get; set; }

        [IsFilterable]
        public int? Quantity { get; set; }

        [IsFilterable]
        public int? AccessKindOverride { get; set; }

        [IsFilterable, IsSearchable]
        public string? OverriddenBy { get; set; }

        [IsFilterable]
        public DateTimeOffset? OverriddenDate { get; set; }

        /// <summary>
        /// RelType has no index attributes, so it is stored and returned but cannot be filtered,
        /// sorted or searched. IsLive, IsPassport, IsVisa and IsPwPassport below are the same.
        /// </summary>
        public string? RelType { get; set; }

        [IsSearchable]
        public string? DisplayName { get; set; }

        [IsFilterable, IsFacetable, IsSearchable]
        public string? LicensingMode { get; set; }

        [IsFilterable, IsFacetable]
        public string? LicenseType { get; set; }

        [IsFilterable]
        public int? OnHold { get; set; }

        [IsFilterable]
        public string? HoldEndDate { get; set; }

        /// <summary>
        /// The hold and subscription end dates are also kept as text; GetEndDate reads only
        /// SubscriptionEndDateTime.
        /// </summary>
        [IsFilterable]
        public string? SubscriptionEndDate { get; set; }

        [IsSortable, IsFilterable]
        public DateTimeOffset? SubscriptionEndDateTime { get; set; }

        /// <summary>
        /// This flag is a nullable int here, while the matching flag in IdxSecurableAttributeValue
        /// is a string.
        /// </summary>
        [IsFilterable]
        public int? IsBentley { get; set; }

        [IsFacetable, IsSearchable]
        public string? UltimateName { get; set; }

        [IsSortable]
        public string? UltimateId { get; set; }
        [IsSearchable]
        public string? Active { get; set; }

        public string? IsLive { get; set; }

        public string? IsPassport { get; set; }

        public string? IsVisa { get; set; }

        public string? IsPwPassport { get; set; }

        [IsFilterable, IsSortable] public string? IsDeleted { get; set; }

        [IsFilterable, IsSortable] public DateTimeOffset? UpdateDateTime { get; set; }

        [IsFilterable, IsSortable, IsSearchable, IsFacetable]
        public string? CommercialProgram { get; set; }

        [IsFilterable]
        public int? QuantityOwned { get; set; }

        [IsFilterable, IsSortable, IsSearchable, IsFacetable]
        public string? IsEntitled { get; set; }

        [IsFilterable, IsSortable, IsSearchable, IsFacetable]
        public string? IMSGuid { get; set; }

        [IsFilterable, IsSortable, IsSearchable, IsFacetable]
        public string? PractitionerLicenseId { get; set; }

        [IsFilterable, IsSortable, IsSearchable, IsFacetable]
        public string? UserEmail { get; set; }

        [IsFilterable, IsSortable]
        public DateTimeOffset? StartDate { get; set; }

        [IsFilterable, IsSortable, IsSearchable, IsFacetable]
        public string? LastUpdatedBy { get; set; }

        [IsFilterable, IsSortable, IsSearchable, IsFacetable]
        public string? ContextGroup { get; set; }

        [IsFilterable, IsSortable, IsSearchable, IsFacetable] public string? MaterialDescription { get; set; }

        /// <summary>
        /// Every property must be listed here by hand, and any property left out comes back as null
        /// in the clone. A null argument throws NullReferenceException.
        /// </summary>
        public static IdxUltimate CreateClone(IdxUltimate idxUltimate)
        {
            return new IdxUltimate
            {
                RowId = idxUltimate.RowId,
                UltimateSAPId = idxUltimate.UltimateSAPId,
                UltimateCountryId = idxUltimate.UltimateCountryId,
                CountryISO = idxUltimate.CountryISO,
                PrincipalId = idxUltimate.PrincipalId,
                SecurableId = idxUltimate.SecurableId,
                ProductId = idxUltimate.ProductId,
                ProductName = idxUltimate.ProductName,
                FeatureString = idxUltimate.FeatureString,
                AccessKind = idxUltimate.AccessKind,
                Quantity = idxUltimate.Quantity,
                AccessKindOverride = idxUltimate.AccessKindOverride,
                OverriddenBy = idxUltimate.OverriddenBy,
                OverriddenDate = idxUltimate.OverriddenDate,
                RelType = idxUltimate.RelType,
                DisplayName = idxUltimate.DisplayName,
                LicensingMode = idxUltimate.LicensingMode,
                LicenseType = idxUltimate.LicenseType,
                OnHold = idxUltimate.OnHold,
                HoldEndDate = idxUltimate.HoldEndDate,
                SubscriptionEndDate = idxUltimate.SubscriptionEndDate,
                SubscriptionEndDateTime = idxUltimate.SubscriptionEndDateTime,
                IsBentley = idxUltimate.IsBentley,
                UltimateName = idxUltimate.UltimateName,
                UltimateId = idxUltimate.UltimateId,
                Active = idxUltimate.Active,
                IsLive = idxUltimate.IsLive,
                IsPassport = idxUltimate.IsPassport,
                IsVisa = idxUltimate.IsVisa,
                IsPwPassport = idxUltimate.IsPwPassport,
                IsDeleted = idxUltimate.IsDeleted,
                UpdateDateTime = idxUltimate.UpdateDateTime,
                CommercialProgram = idxUltimate.CommercialProgram,
                QuantityOwned = idxUltimate.QuantityOwned,
                IsEntitled = idxUltimate.IsEntitled,
                IMSGuid = idxUltimate.IMSGuid,
                PractitionerLicenseId = idxUltimate.PractitionerLicenseId,
                UserEmail = idxUltimate.UserEmail,
                StartDate = idxUltimate.StartDate,
                LastUpdatedBy = idxUltimate.LastUpdatedBy,
                ContextGroup = idxUltimate.ContextGroup,
                MaterialDescription = idxUltimate.MaterialDescription
            };
        }

        /// <summary>
        /// Implements IEquatable only: Equals(object) is not overridden, so a call through object
        /// compares references, while generic collections use this method. A null argument gives
        /// false.
        /// </summary>
        public bool Equals(IdxUltimate? idxUltimate)
        {
            if (idxUltimate == null)
            {
                return false;
            }

            // Strings compare ordinally and case-sensitively, so "A" and "a" differ. Only
            // LicenseType maps null to empty, so a null and an empty LicenseType match, while a
            // null and an empty SecurableId do not.
            if (idxUltimate.UltimateCountryId == UltimateCountryId
                && idxUltimate.SecurableId == SecurableId
                && idxUltimate.LicensingMode == LicensingMode
                && (idxUltimate.LicenseType ?? String.Empty) == (LicenseType ?? String.Empty)
                && idxUltimate.PractitionerLicenseId == PractitionerLicenseId)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // The value tuple hashes the same five values with the same null-to-empty step, so
            // rows that Equals treats as equal always get the same hash. A null in the other four
            // fields hashes without error.
            return (UltimateCountryId, SecurableId, LicensingMode, LicenseType ?? String.Empty,PractitionerLicenseId).GetHashCode();
        }
        
    }
}
