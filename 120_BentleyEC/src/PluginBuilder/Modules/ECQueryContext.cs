using Bentley.Collections;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.PluginBuilder.Modules
    {
    /// <summary>
    /// Represents an query context, which carriers all the query-specific data in a query operation.
    /// </summary>
    public sealed class ECQueryContext : IExtendable
        {
        private readonly RepositoryConnection m_connection;
        private readonly ECQuery m_query;
        private readonly ECQuerySettings m_querySettings;

        /// <summary>
        /// Stays null until a setter is requested; the getter helper is passed the field by ref so
        /// it can create the dictionary on demand.
        /// </summary>
        private OptimizedDictionary<object> m_extendedData;

        internal ECQueryContext (RepositoryConnection connection, ECQuery query, ECQuerySettings querySettings)
            {
            m_connection = connection;
            m_query = query;
            m_querySettings = querySettings;
            }

        /// <summary>
        /// Gets the repository connection.
        /// </summary>
        public RepositoryConnection RepositoryConnection
            {
            get
                {
                return m_connection;
                }
            }

        /// <summary>
        /// Gets the load modifiers.
        /// </summary>
        public LoadModifiers LoadModifiers
            {
            get
                {
                return m_querySettings.LoadModifiers;
                }
            }

        /// <summary>
        /// Gets the query.
        /// </summary>
        public ECQuery ECQuery
            {
            get
                {
                return m_query;
                }
            }

        /// <summary>
        /// Gets the query settings.
        /// </summary>
        public ECQuerySettings QuerySettings
            {
            get
                {
                return m_querySettings;
                }
            }

        /// <summary>
        /// Gets the extended parameters object.
        /// </summary>
        public IExtendedParameters ExtendedParameters
            {
            get
                {
                return m_querySettings.ExtendedParameters;
                }
            }

        /// <summary>
        /// Gets the extended data for reading and removing values.
        /// </summary>
        public IReadAndRemoveNamedValues<object> ExtendedData
            {
            get
                {
                // Reads and writes lock on the context itself, so they are serialized with the
                // lazy creation of the dictionary in the setter.
                lock (this)
                    {
                    // Read access does not allocate; while nothing has been set, the helper is
                    // given a null dictionary.
                    return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData);
                    }
                }
            }

        /// <summary>
        /// Gets the extended data for adding and setting values.
        /// </summary>
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
            {
            get
                {
                lock (this)
                    {
                    // Passed by ref so the first request for a setter can create and store the
                    // dictionary in this context.
                    return OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData);
                    }
                }
            }
        }
    }
