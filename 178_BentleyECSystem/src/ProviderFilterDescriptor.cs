namespace Bentley.ECSystem
    {
    /// <summary>
    /// Utility class holding information about a provider and what portion of that provider's functionality the application wants to filter.
    /// </summary>
    public class ProviderFilterDescriptor
        {
        // Private constructor to prevent default instantiation.
        private ProviderFilterDescriptor() {}

        /// <summary>
        /// Initializes a new instance of the <see cref="ProviderFilterDescriptor"/> class.
        /// </summary>
        /// <param name="providerId">The provider id.</param>
        /// <param name="typesToFilter">The types of provider functionality to filter for the provider id.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public ProviderFilterDescriptor (string providerId, ProviderTypes typesToFilter)
            {
            // An empty id is rejected along with null, since a descriptor must name a provider to
            // match anything in the filter.
            if (string.IsNullOrEmpty (providerId))
                {
                // The exception goes through the throwing policy, so the policy decides what is
                // actually thrown.
                throw Exceptions.ThrowingPolicy.Apply (new System.ArgumentNullException ("providerId"));
                }

            ProviderId = providerId;
            // Zero is allowed; a descriptor with no types never matches a typed visibility check,
            // because the bitwise test requires an overlapping flag.
            ProviderTypes = typesToFilter;
            }
        /// <summary>
        /// Gets or sets the provider id.
        /// </summary>
        /// <value>The provider id.</value>
        public string ProviderId {get; private set;}
        /// <summary>
        /// Gets or sets the provider types that require filtering.  If <see cref="ProviderTypes"/> of 0 is specified, a given
        /// provider's entire repository should be considered visible.
        /// </summary>
        /// <value>The provider types filter descriptor.</value>
        public ProviderTypes ProviderTypes {get; private set;}

        }
    }
