#region StylecopRules

// ReSharper disable InconsistentNaming

#endregion

using System.ComponentModel.DataAnnotations;
using Microsoft.Azure.Search;

namespace CommonModels
{
    /// <summary>
    /// Index document holding an event payload as text, keyed by Key and filterable only by its
    /// integer Type.
    /// </summary>
    public class IdxMessage
    {
        [Key] public string? Key { get; set; } = null;

        [IsFilterable] public int Type { get; set; }

        public string? EventPayload { get; set; }
    }
}
