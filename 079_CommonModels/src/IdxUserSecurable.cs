/*
 * Defines one document shape for an Azure Search index that links a principal and its type to a
 * securable item, with its product, country and override details. The attributes on each property
 * tell the search library which index operations that field supports; the class only carries data.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.Azure.Search;
namespace CommonModels
{
    [Serializable]
    public class IdxUserSecurable
    {
        /// <summary>
        /// The Key attribute makes Id the document key, so each indexed record needs a unique,
        /// non-null string Id.
        /// </summary>
        [Key, IsFilterable, IsSortable, IsSearchable]
        public string Id { get; set; }
    
        [IsFilterable, IsSearchable, IsFacetable]
        public string PrincipalId { get; set; }
    
        [IsFilterable, IsSearchable, IsSortable, IsFacetable]
        public string PrincipalType { get; set; }
    
        [IsFilterable, IsSearchable, IsFacetable]
        public string SecurableId { get; set; }
    
        [IsFilterable, IsSearchable, IsFacetable]
        public string UltimateSAPID { get; set; }
    
        [IsFilterable, IsSortable, IsSearchable, IsFacetable]
        public string CountryISO { get; set; }
    
        [IsFilterable, IsSortable, IsSearchable, IsFacetable]
        public string ProductId { get; set; }
    
        [IsFilterable, IsSortable, IsSearchable, IsFacetable]
        public string ProductName { get; set; }
    
        [IsFilterable, IsSearchable, IsFacetable]
        public string FeatureString { get; set; }
    
        /// <summary>
        /// Nullable, so a document can leave the override unset; it is not searchable because
        /// full-text search applies only to string fields.
        /// </summary>
        [IsFilterable, IsFacetable]
        public Int32? AccessKindOverride { get; set; }
    
        [IsFilterable]
        public string UltimateInternalId { get; set; }
    
        [IsFilterable, IsSortable]
        public DateTimeOffset? OverriddenDate { get; set; }
    
        [IsFilterable, IsSortable]
        public string OverriddenBy { get; set; }
    
        [IsSearchable, IsFilterable]
        public string RelType { get; set; }
    
        [IsFilterable, IsFacetable, IsSortable]
        public string Tags { get; set; }
    
        [IsFilterable, IsSortable]
        public DateTimeOffset? UpdateDateTime { get; set; }

        /// <summary>
        /// Nullable, so a missing flag stays unset instead of reading as false.
        /// </summary>
        [IsFilterable, IsSortable]
        public Boolean? IsDeleted { get; set; }
    }
}
