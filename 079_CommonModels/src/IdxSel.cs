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
    /// Index row with a protobuf-net contract in which every field is filterable and most are
    /// sortable. The ids, master fields and priority are also facetable, so results can be counted
    /// per value.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class IdxSel
    {
        /// <summary>
        /// RowId is both the document key and filterable. Tags 1 to 10 are protobuf wire numbers
        /// and must keep their values.
        /// </summary>
        [Key][IsFilterable][ProtoMember(1)] public string? RowId { get; set; }
        [IsFilterable, IsSortable, IsFacetable][ProtoMember(2)] public int MasterId { get; set; }
        [IsFilterable, IsSortable, IsFacetable][ProtoMember(3)] public string? ProductId { get; set; }
        [IsFilterable, IsSortable, IsFacetable][ProtoMember(4)] public string? FeatureString { get; set; }
        [IsFilterable, IsSortable][ProtoMember(5)] public string? LicenseCriteria { get; set; }
        [IsFilterable, IsSortable, IsFacetable][ProtoMember(6)] public int MasterRequired { get; set; }
        [IsFilterable, IsSortable][ProtoMember(7)] public string? IsDeleted { get; set; }
        /// <summary>
        /// UpdateDateTime is a non-nullable DateTime, so an unset row carries DateTime.MinValue
        /// instead of null.
        /// </summary>
        [IsFilterable, IsSortable][ProtoMember(8)] public DateTime UpdateDateTime { get; set; }
        [IsFilterable, IsSortable, IsFacetable][ProtoMember(9)] public string? MasterType { get; set; }
        [IsFilterable, IsSortable, IsFacetable][ProtoMember(10)] public int Priority { get; set; }

    }
}
