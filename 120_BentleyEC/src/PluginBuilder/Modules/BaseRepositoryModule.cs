using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Bentley.EC.PluginBuilder.Modules
    {
    /// <summary>
    /// Represents a base repository module derived from RepositoryModule.
    /// </summary>
    /// <seealso cref="RepositoryModule" />
    public abstract class BaseRepositoryModule : RepositoryModule, IAutomaticPolicySupportingModule
        {
        private readonly bool m_suppportsCreation;
        private readonly KnownRepositoryCaching m_knownRepositoryCaching;

        /// <summary>
        /// Filled on first use when caching is global, and shared by every session that uses this
        /// module instance.
        /// </summary>
        private ICollection<RepositoryIdentifier> m_globalKnownRepositories;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseRepositoryModule" /> class.
        /// </summary>
        /// <param name="knownRepositoryCaching">The known repository caching support.</param>
        /// <param name="supportsCreation">if set to <c>true</c> [supports creation].</param>
        protected BaseRepositoryModule (KnownRepositoryCaching knownRepositoryCaching = KnownRepositoryCaching.Global, bool supportsCreation = false)
            {
            m_suppportsCreation = supportsCreation;
            m_knownRepositoryCaching = knownRepositoryCaching;
            }

        /// <summary>
        /// Gets a value indicating whether this instance supports repository creation.
        /// </summary>
        /// <value><c>true</c> if this instance supports repository creation; otherwise, <c>false</c>.</value>
        public bool SupportsCreation
            {
            get
                {
                return m_suppportsCreation;
                }
            }

        /// <summary>
        /// When implemented by a derived class, populates the collection with known repositories for the specified session.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <returns>Known repositories as <see cref="RepositoryIdentifier" /> object.</returns>
        protected abstract IEnumerable<RepositoryIdentifier> DiscoverRepositories (ECSession session, IExtendedParameters extendedParameters);

        /// <summary>
        /// Gets the known repositories for a specific session.
        /// </summary>
        /// <param name="session">The ECSession.</param>
        /// <param name="extendedParameters">The optional extended parameters object</param>
        /// <returns>Known repositories as <see cref="RepositoryIdentifier" /> object.</returns>
        public override ICollection<RepositoryIdentifier> GetKnownRepositories (ECSession session, IExtendedParameters extendedParameters)
            {
            // Without caching, every call runs discovery again and returns a fresh list.
            if (m_knownRepositoryCaching == KnownRepositoryCaching.None)
                return EnumerableToCollection(DiscoverRepositories(session, extendedParameters));

            // Returns a copy, so callers cannot change the cache; later changes are made only
            // through verify and invalidate.
            var cache = GetOrCreateCache(session, extendedParameters);
            lock (cache)
                {
                return new List<RepositoryIdentifier>(cache);
                }
            }

        private ICollection<RepositoryIdentifier> GetOrCreateCache (ECSession session, IExtendedParameters extendedParameters)
            {
            if (m_knownRepositoryCaching == KnownRepositoryCaching.Global)
                return GetOrCreateGlobalRepositoryCache(session, extendedParameters);

            return GetOrCreateSessionRepositoryCache(session, extendedParameters);
            }

        private ICollection<RepositoryIdentifier> GetOrCreateGlobalRepositoryCache (ECSession session, IExtendedParameters extendedParameters)
            {
            // The lock makes sure discovery runs only once, even when calls race.
            lock (this)
                {
                // Global discovery uses the first caller's session and parameters; later callers
                // reuse that result.
                if (m_globalKnownRepositories == null)
                    m_globalKnownRepositories = EnumerableToCollection(DiscoverRepositories(session, extendedParameters));
                }

            // The shared collection is returned outside the lock; changes to it are guarded by
            // locking on the collection itself.
            return m_globalKnownRepositories;
            }

        private ICollection<RepositoryIdentifier> GetOrCreateSessionRepositoryCache (ECSession session, IExtendedParameters extendedParameters)
            {
            lock (session)
                {
                // The plugin id in the key keeps caches from different plugins in one session
                // apart.
                string key = string.Format(CultureInfo.InvariantCulture, "{0}_RepositoryCache", ParentECPlugin.ECPluginId);

                if (!session.Contains(key))
                    {
                    var newValue = EnumerableToCollection(DiscoverRepositories(session, extendedParameters));
                    session.Add(key, newValue);

                    return newValue;
                    }

                // If a different type is stored under this key, the cast yields null.
                return session[key] as ICollection<RepositoryIdentifier>;
                }
            }

        private static ICollection<RepositoryIdentifier> EnumerableToCollection (IEnumerable<RepositoryIdentifier> enumerable)
            {
            // A null discovery result becomes an empty list, so the cache always holds a
            // collection that can be changed.
            if (enumerable == null)
                return new List<RepositoryIdentifier>();

            return enumerable.ToList();
            }

        /// <summary>
        /// Called when a repository has been verified.
        /// </summary>
        /// <param name="session">The ECSession.</param>
        /// <param name="repository">The repository identifier.</param>
        public override void RepositoryVerified (ECSession session, RepositoryIdentifier repository)
            {
            if (m_knownRepositoryCaching == KnownRepositoryCaching.None)
                return;

            // Null parameters are passed; if the cache does not exist yet, discovery runs with no
            // extended parameters.
            var cache = GetOrCreateCache(session, null);
            lock (cache)
                {
                // Repositories are matched by location with an ordinal comparison, so verifying
                // the same location again adds no duplicate.
                var oldRepo = cache.FirstOrDefault(identifier => string.Equals(identifier.Location, repository.Location, System.StringComparison.Ordinal));
                if (oldRepo == null)
                    cache.Add(repository);
                }
            }

        /// <summary>
        /// Called when the verified existence of a repository has been invalidated.
        /// Repositories are invalidated when a repository has been deleted or if a RepositoryException was thrown while attempting to connect to the repository.
        /// </summary>
        /// <param name="session">The ECSession.</param>
        /// <param name="repository">The repository identifier.</param>
        public override void RepositoryInvalidated (ECSession session, RepositoryIdentifier repository)
            {
            if (m_knownRepositoryCaching == KnownRepositoryCaching.None)
                return;

            var cache = GetOrCreateCache(session, null);
            lock (cache)
                {
                // Only the first entry with the same location is removed.
                var oldRepo = cache.FirstOrDefault(identifier => string.Equals(identifier.Location, repository.Location, System.StringComparison.Ordinal));
                if (oldRepo != null)
                    cache.Remove(oldRepo);
                }
            }

        /// <summary>
        /// Called to apply creatable policy handler. Override this to provide a different implementation.
        /// </summary>
        /// <param name="policyModule">The policy module.</param>
        public virtual void ApplyPolicyHandlers (DefaultPolicyModule policyModule)
            {
            // The creatable handler is added only when none exists, so a handler registered
            // earlier is kept.
            if (m_suppportsCreation)
                policyModule.SetPolicyAssertionHandlerIfNotExists<RepositoryConnectionServicePolicy>(RepositoryConnectionServicePolicy.PolicyAssertionNames.Creatable, (module, policy, context) =>
                    {
                    policy.Creatable = new CreatablePolicyAssertion(true);
                    });
            }
        }
    }
