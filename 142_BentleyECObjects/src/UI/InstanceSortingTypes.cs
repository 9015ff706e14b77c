namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// How instances of a class are sorted, as stored (by number) in the SortingType member of the
    /// instance sorting custom attribute; a missing value reads as 1, natural sorting.
    /// </summary>
    public enum InstanceSortingTypes
        {
        /// <summary>Sorted by the class's instance label property (an unreadable stored value reads as 0).</summary>
        Default = 0,
        /// <summary>Sorted in natural order of their labels ("Item2" before "Item10").</summary>
        NaturalSorting = 1,
        /// <summary>Sorted by the property that the custom attribute names in SortingProperty.</summary>
        Property = 2,
        }

    /// <summary>
    /// The direction instances are sorted in, as stored in the SortingDirection member of the instance
    /// sorting custom attribute; a missing value reads as 0, ascending.
    /// </summary>
    public enum InstanceSortingDirection
        {
        /// <summary>Smallest first.</summary>
        Ascending = 0,
        /// <summary>Largest first.</summary>
        Descending = 1,
        }
    }
