namespace Bentley.EC.Controls
    {
    /// <summary>How much of the filter syntax a value's text supports.</summary>
    public enum FilterSyntaxType
        {
        /// <summary>Plain comparisons only.</summary>
        Generic,
        /// <summary>Also the string matching operators (like, starts with, wildcards).</summary>
        Comprehensive,
        }

    /// <summary>A type converter that tells which filter syntax its values support.</summary>
    public interface ISupportFilterSyntax
        {
        bool SupportsFilterSyntax (FilterSyntaxType syntaxType);
        }
    }
