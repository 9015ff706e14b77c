namespace Bentley.UI.Search
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Data;

    /// <summary>
    /// The fuzzy search engine that performs searching functions for <see cref="ISearchItem"/> objects.
    /// </summary>
    public class FuzzySearchEngine
    {
        private readonly Func<bool, bool, bool> m_aggregateFunc;
        private readonly ISearchDataProvider m_provider;
        private readonly ISearchAlgorithm m_algorithm;
        private readonly SortDescription m_descriptor;
        private bool m_isEnabled;

        /// <summary>
        /// Initializes a new instance of the <see cref="FuzzySearchEngine" /> class
        /// using the provided data provider and using the Jaro-Winkler Algorithm as the default search algorithm.
        /// </summary>
        /// <param name="dataProvider">An ISearchDataProvider object to return search data from.</param>
        public FuzzySearchEngine(ISearchDataProvider dataProvider)
            : this(dataProvider, (b1, b2) => b1 || b2)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FuzzySearchEngine" /> class
        /// using the provided data provider and aggregation function and using the Jaro-Winkler Algorithm as the default search algorithm.
        /// </summary>
        /// <param name="dataProvider">An ISearchDataProvider object to return search data from.</param>
        /// <param name="aggregateFunc">Function to control how results from the fields should be combined to produce a final result.</param>
        public FuzzySearchEngine(ISearchDataProvider dataProvider, Func<bool, bool, bool> aggregateFunc)
            : this(dataProvider, aggregateFunc, new JaroWinklerAlgorithm())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FuzzySearchEngine" /> class
        /// using the provided data provider, aggregation function and search algorithm.
        /// </summary>
        /// <param name="dataProvider">An ISearchDataProvider object to return search data from.</param>
        /// <param name="aggregateFunc">Function to control how results from the fields should be combined to produce a final result.</param>
        /// <param name="algorithm">An object that implements ISearchAlgorithm.</param>
        public FuzzySearchEngine(ISearchDataProvider dataProvider, Func<bool, bool, bool> aggregateFunc, ISearchAlgorithm algorithm)
        {
            if (aggregateFunc == null)
            {
                throw new ArgumentNullException("aggregateFunc");
            }
            if (dataProvider == null)
            {
                throw new ArgumentNullException("dataProvider");
            }
            if (algorithm == null)
            {
                throw new ArgumentNullException("algorithm");
            }

            this.m_algorithm = algorithm;
            this.m_provider = dataProvider;
            this.m_aggregateFunc = aggregateFunc;
            // Sorts on the item's Score property by name. DisableFiltering removes an equal
            // descriptor value again.
            this.m_descriptor = new SortDescription("Score", this.m_algorithm.SortDirection);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the engine should filter values or not.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return m_isEnabled;
            }
            set
            {
                // Repeated assignments are ignored, so the sort descriptor is never added twice.
                if (value == m_isEnabled)
                {
                    return;
                }

                m_isEnabled = value;
                if (m_isEnabled)
                {
                    this.EnableFiltering();
                }
                else
                {
                    this.DisableFiltering();
                }
            }
        }

        /// <summary>
        /// Enables the filtering of returned items from the data provider.
        /// </summary>
        protected virtual void EnableFiltering()
        {
            // SearchCollection must be a list so that its default view is a ListCollectionView;
            // otherwise the cast throws. The default view is shared by every binding to the same
            // collection, so this filter and sort apply to all of them.
            ListCollectionView collectionView = (ListCollectionView)CollectionViewSource.GetDefaultView(this.m_provider.SearchCollection);
            collectionView.Filter = AcceptPredicate;
            collectionView.SortDescriptions.Add(this.m_descriptor);
            this.m_provider.FilteredCollection = collectionView;
        }

        /// <summary>
        /// Disables the filtering of returned items from the data provider.
        /// </summary>
        protected virtual void DisableFiltering()
        {
            // Relies on the FilteredCollection set by EnableFiltering. IsEnabled starts false, so
            // a disable always follows an enable.
            this.m_provider.FilteredCollection.Filter = null;
            this.m_provider.FilteredCollection.SortDescriptions.Remove(this.m_descriptor);
        }

        /// <summary>
        /// Determines how to select which <see cref="ISearchItem"/> objects are to be filtered.
        /// </summary>
        /// <param name="searchTerm">An <see cref="ISearchItem"/> object.</param>
        /// <returns>True if the item should be filtered else false.</returns>
        protected virtual bool AcceptPredicate(object searchTerm)
        {
            // A non-ISearchItem throws at this cast; only a null item is rejected.
            ISearchItem item = (ISearchItem)searchTerm;
            if (item == null)
            {
                return false;
            }

            // An empty search string shows every item with a zero score, so they all tie in the
            // sort.
            if (string.IsNullOrEmpty(this.m_provider.SearchString))
            {
                item.Score = 0.0;
                return true;
            }

            List<double> devList = new List<double>();
            List<bool> choices = new List<bool>();
            double dev;
            // Each field gets one distance and one accept decision.
            foreach (string data in item.SearchData)
            {
                dev = this.m_algorithm.ComputeDistance(data, this.m_provider.SearchString);
                devList.Add(dev);
                choices.Add(this.m_algorithm.ComputeAcceptance(dev, data, this.m_provider.SearchString));
            }

            // Score is stored even for rejected items. With the built-in algorithms, an item with
            // no search data throws here, because Min needs at least one element, as does
            // Aggregate without a seed.
            item.Score = this.m_algorithm.FindBestScore(devList);
            // The default aggregate ORs the field results, so an item passes if any one field is
            // accepted. An AND function would require every field.
            return choices.Aggregate(this.m_aggregateFunc);
        }
    }
}
