namespace Bentley.UI.Search
{
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Supplies the items a <see cref="FuzzySearchEngine"/> filters, the text searched for, and receives the
    /// filtered and sorted view.
    /// </summary>
    public interface ISearchDataProvider
    {
        /// <summary>Gets the items to search; a list, so that its default view is a ListCollectionView.</summary>
        IEnumerable SearchCollection { get; }

        /// <summary>Gets or sets the filtered, score-sorted view of <see cref="SearchCollection"/>.</summary>
        ICollectionView FilteredCollection { get; set; }

        /// <summary>Gets the text searched for.</summary>
        string SearchString { get; }
    }

    /// <summary>An item that can be found by a <see cref="FuzzySearchEngine"/>.</summary>
    public interface ISearchItem
    {
        /// <summary>Gets the texts (fields) of the item that are compared with the search text.</summary>
        IEnumerable<string> SearchData { get; }

        /// <summary>Gets or sets the best score of the last search; the view sorts on it.</summary>
        double Score { get; set; }
    }

    /// <summary>A string distance with its acceptance rule and sort order.</summary>
    public interface ISearchAlgorithm
    {
        /// <summary>Computes the distance (or similarity) of two strings.</summary>
        double ComputeDistance(string value1, string value2);

        /// <summary>Decides whether a field with the given score matches the search text.</summary>
        bool ComputeAcceptance(double score, string value1, string value2);

        /// <summary>Picks the best of the scores of an item's fields.</summary>
        double FindBestScore(IEnumerable<double> scores);

        /// <summary>Gets the direction that puts the best scores first.</summary>
        ListSortDirection SortDirection { get; }
    }
}
