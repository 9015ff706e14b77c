using System.Collections.Generic;
using System.Linq;

namespace Bentley.ECSystem
    {
    /// <summary>
    /// Filers out the specified providers.
    /// </summary>
    public class AdvancedProviderFilter : ProviderFilter
        {
        #region Members

        /// <summary>
        /// Holds the caller's collection as passed, not a copy, so later changes to it change what
        /// this filter sees.
        /// </summary>
        internal ICollection<ProviderFilterDescriptor> m_providerDescriptors;

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedProviderFilter" /> class.
        /// </summary>
        /// <param name="inclusive">if set to <c>true</c> results are filtered based only this filter's providerDescriptorCollection values.  If set to <c>false</c>, results
        /// will be filtered out by this filter's providerDescriptorCollection values.</param>
        /// <param name="providerDescriptors">The provider descriptors.</param>
        public AdvancedProviderFilter (bool inclusive, params ProviderFilterDescriptor[] providerDescriptors) : this (inclusive, providerDescriptors as ICollection<ProviderFilterDescriptor>)
            {
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedProviderFilter" /> class.
        /// </summary>
        /// <param name="inclusive">if set to <c>true</c> results are filtered based only this filter's providerDescriptorCollection values.  If set to <c>false</c>, results
        /// will be filtered out by this filter's providerDescriptorCollection values.</param>
        /// <param name="providerDescriptorCollection">The simple provider ids.</param>
        public AdvancedProviderFilter (bool inclusive, ICollection<ProviderFilterDescriptor> providerDescriptorCollection)
            : base (inclusive)
            {
            // A null collection is accepted here but makes Criteria and both IsVisible overloads
            // throw when called.
            m_providerDescriptors = providerDescriptorCollection;
            }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the provider identifiers.
        /// </summary>
        /// <value>The provider identifiers.</value>
        public override ICollection<string> Criteria
            {
            get
                {
                // A new list is built on each read, so callers may modify the result without
                // affecting the filter.
                return m_providerDescriptors.Select (
                    descriptor =>
                    {
                        return descriptor.ProviderId;
                    }).ToList ();
                }
            }

        #endregion

        #region Methods

        /// <summary>
        /// Determines whether the specified string value is visible if it is a provider id..
        /// </summary>
        /// <param name="stringValue">The string value.</param>
        /// <returns>
        ///   <c>true</c> if the specified string value is visible; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsVisible (System.String stringValue)
            {
            // Matches on id only and ignores provider types, so any descriptor with this id
            // counts.
            bool isVisible = m_providerDescriptors.FirstOrDefault (
                descriptor =>
                {
                    return descriptor.ProviderId == stringValue;
                }) != null;

            // Inclusive shows only listed ids; exclusive hides them. With no descriptors,
            // inclusive hides everything and exclusive shows everything.
            return Inclusive ? isVisible : !isVisible;
            }

        #endregion

        #region Implementation Member Methods

        /// <summary>
        /// Filters the specified original collection.
        /// </summary>
        /// <param name="originalCollection">The original collection.</param>
        /// <param name="providerType">The provider type.</param>
        /// <returns></returns>
        public override ICollection<string> Filter (ICollection<string> originalCollection, ProviderTypes providerType)
            {
            if (null == originalCollection)
                return null;

            ICollection<string> filteredResults;
            // An empty input is returned as the same instance rather than a new list; non-empty
            // input always yields a new list.
            if (0 == originalCollection.Count)
                {
                filteredResults = originalCollection;
                }
            else
                {
                filteredResults = new List<string> ();
                foreach (var tempEntry in originalCollection)
                    {
                    // Uses the typed overload, so an entry is kept only per the requested provider
                    // type, not by id alone.
                    if (IsVisible (tempEntry, providerType))
                        filteredResults.Add (tempEntry);
                    }
                }

            return filteredResults;
            }

        #endregion

        /// <summary>
        /// Determines whether the specified provider id is visible.
        /// </summary>
        /// <param name="providerId">The provider id.</param>
        /// <param name="providerType"></param>
        /// <returns>
        ///   <c>true</c> if the specified provider id is visible; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsVisible (string providerId, ProviderTypes providerType)
            {
            bool isVisible = m_providerDescriptors.FirstOrDefault (
                descriptor =>
                {
                    // Both id and at least one shared flag must match. For example, a descriptor
                    // with View | Image matches a query for Presentation but not for Persistence.
                    return descriptor.ProviderId == providerId && 0 < (descriptor.ProviderTypes & providerType);
                }) != null;

            // In exclusive mode a provider is hidden only for the types its descriptor names and
            // stays visible for the others.
            return Inclusive ? isVisible : !isVisible;
            }
        }
    }
