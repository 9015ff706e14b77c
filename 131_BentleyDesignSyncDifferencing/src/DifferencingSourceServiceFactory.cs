using Bentley.DesignSync.Interfaces;
using Bentley.EC.Persistence;
using Bentley.ECExchange.Differencing;

namespace Bentley.DesignSync.Differencing
    {
    /// <summary>
    /// Creates a default instance of the differencing source service
    /// </summary>
    public sealed class DifferencingSourceServiceFactory
        {
        /// <summary>
        /// The private constructor keeps this a static-only factory, so it is never instantiated.
        /// </summary>
        private DifferencingSourceServiceFactory ()
            {
            }

        /// <summary>
        /// Creates a new differencing source set with AlwaysRejectedResults equal to null
        /// </summary>
        public static ISourceObjectSet CreateInstance (ChangeSet cs)
            {
            // A null AlwaysRejectedResults is passed through, so the source set starts with no
            // always-rejected results.
            return new SourceChangeSet (cs, null);
            }

        /// <summary>
        /// Creates a new differencing source set with AlwaysRejectedResults
        /// </summary>
        public static ISourceObjectSet CreateInstance (ChangeSet cs, IAlwaysRejectedResults alwaysRejectedResults)
            {
            return new SourceChangeSet (cs, alwaysRejectedResults);
            }

        /// <summary>
        /// Creates a new differencing source set with AlwaysRejectedResults equal to null
        /// </summary>
        public static ISourceObjectSet CreateInstance (ObjectSetComparer objSetComparer)
            {
            // Same as the change set overload, but the source set is built from a set comparison
            // instead of a change set.
            return new SourceObjectSetComparer (objSetComparer, null);
            }

        /// <summary>
        /// Creates a new differencing source set with AlwaysRejectedResults
        /// </summary>
        public static ISourceObjectSet CreateInstance (ObjectSetComparer objSetComparer, IAlwaysRejectedResults alwaysRejectedResults)
            {
            return new SourceObjectSetComparer (objSetComparer, alwaysRejectedResults);
            }
        }
    }
