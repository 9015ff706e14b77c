/*
 * Holds fixed sort-field lists for several search indexes, plus two shared string constants. Each
 * list is a private array exposed only through a getter. Fields are listed in sort priority order,
 * and a " desc" suffix reverses that field's direction.
 */
namespace Bentley.SES.Core.Abstractions.Models
{
    public static class SearchConstants
    {
        /// <summary>
        /// Rows sort by ultimate first, then country descending within it, so for one ultimate "ZZ"
        /// rows come before "US" rows.
        /// </summary>
        private static readonly string[] IdxUltimateOrderBy = { "UltimateSAPId", "CountryISO desc", "ProductId", "PractitionerLicenseId" };
        private static readonly string[] IdxUserSecurableOrderBy = { "Id", "ProductId" };
        private static readonly string[] IdxSecurableAttributeOrderBy = { "SecurableId", "ProductId", "FeatureString", "UpdateDateTime", "InsertDateTime", "IsDeleted" };
        private static readonly string[] IdxDefaultQualifierOrderBy = { "QualifierId", "QualifierTypeid", "QualifierType", "InsertDateTime", "UpdateDateTime", "IsDeleted" };
        private static readonly string[] IdQualifierOverrideWithMessageOrderBy = { "PrincipalId", "SecurableId", "QualifierId", "MessageOverrideId", "IsDeleted" };
        private static readonly string[] IdxSelOrderBy = { "MasterId", "ProductId", "FeatureString", "Priority", "LicenseCriteria", "MasterRequired", "IsDeleted", "UpdateDateTime", "MasterType" };
        public const string LicensingModeNone = "None";
        public const string GlobalCountry = "ZZ";

        /// <summary>
        /// Each getter returns the same shared array instance rather than a copy, so a change made
        /// through it is seen by every later caller.
        /// </summary>
        public static string[] GetIdxUltimateOrderBy() => IdxUltimateOrderBy;

        public static string[] GetIdxUserSecurableOrderBy() => IdxUserSecurableOrderBy;

        public static string[] GetIdxSecurableAttributeOrderBy() => IdxSecurableAttributeOrderBy;

        public static string[] GetDefaultQualifierOrderBy() => IdxDefaultQualifierOrderBy;

        public static string[] GetQualifierOverrideWithMessageOrderBy() => IdQualifierOverrideWithMessageOrderBy;

        public static string[] GetSelOrderBy() => IdxSelOrderBy;
    }
}
