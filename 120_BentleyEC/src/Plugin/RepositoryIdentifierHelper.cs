using System;
using System.Collections.Generic;
using System.Linq;

using Bentley.ECSystem.Repository;


namespace Bentley.EC.Plugin
{
    /// <summary>
    /// Theme: Distinctness - this class provides static helpers to determine the distinct/unique indexes
    /// for collections of plugin/repository connections.
    /// </summary>
    public static class RepositoryIdentifierHelper
    {
        /// <summary>
        /// Takes a set of target connections and returns a unique set of connections which are
        /// distinct in terms of repository info.
        /// </summary>
        /// <param name="connections">source connections.</param>
        /// <param name="locationStringComparison">Should the location be compared with a case sensitive comparison</param>
        /// <returns>Distinct set of connection based on location</returns>
        public static IEnumerable<RepositoryIdentifier> GetDistinctRepositories(IEnumerable<RepositoryConnection> connections, StringComparison locationStringComparison = StringComparison.Ordinal)
        {
            // A null input gives null, not an empty sequence; callers must check.
            if (null == connections)
                return null;

            // Plugin ID is ignored here, so the same location served by two plugins counts as one
            // repository.
            var comparer = new RepositoryIdentifierEqualityComparer(comparePluginId: false, locationStringComparison: locationStringComparison);
            // Connections with no identifier are dropped before Distinct. The result is lazy, so
            // it is evaluated again on each enumeration of the source.
            return connections.Select(c => c.RepositoryIdentifier).Where(r => null != r).Distinct(comparer);
        }
    }


    /// <summary>
    /// Provides default equality behavior for IRepositoryIndex objects.
    /// </summary>
    public sealed class RepositoryIdentifierEqualityComparer : IEqualityComparer<RepositoryIdentifier>
    {
        /// <summary>
        /// These defaults apply only until the constructor sets them; every construction path
        /// assigns both fields.
        /// </summary>
        private bool m_includePluginId = true;
        private StringComparison m_locationStringComparison = StringComparison.Ordinal;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="comparePluginId">include ecplugin id in the comparison? (default: true.)</param>
        /// <param name="locationStringComparison">Should this be done with case sensitive comparison?</param>
        public RepositoryIdentifierEqualityComparer(bool comparePluginId = true, StringComparison locationStringComparison = StringComparison.Ordinal)
        {
            m_includePluginId = comparePluginId;
            m_locationStringComparison = locationStringComparison;
        }

        /// <summary>
        /// Provides default behavior for determining if two index objects refer to the same repository.
        /// </summary>
        /// <param name="x">First index to compare</param>
        /// <param name="y">Second index to compare</param>
        /// <returns></returns>
        public bool Equals(RepositoryIdentifier x, RepositoryIdentifier y)
        {
            // There is no null check: a null identifier or Location throws here or in GetHashCode,
            // so callers must filter nulls first, as GetDistinctRepositories does.
            if (m_includePluginId && x.ECPluginID != y.ECPluginID)
                return false;

            // The chosen StringComparison decides, for example, whether "C:\A" and "c:\a" are
            // equal.
            return string.Equals(x.Location, y.Location, m_locationStringComparison);
        }

        /// <summary>
        /// Provides default behavior for produced a unique hashcode for this plugin id instance.
        /// </summary>
        /// <param name="obj">IRepositoryIndex object to hash.</param>
        /// <returns>The hashcode.</returns>
        public int GetHashCode(RepositoryIdentifier obj)
        {
            // Location is hashed with the same StringComparison that Equals uses, so equal
            // locations always hash alike.
            int locationHashCode = GetLocationComparer(m_locationStringComparison).GetHashCode(obj.Location);

            if (!m_includePluginId)
                return locationHashCode;

            // XOR combines the two hashes; the plugin ID takes part only when it also takes part
            // in Equals, which keeps the hash consistent with Equals.
            return obj.ECPluginID.GetHashCode()
                ^ locationHashCode;

        }

        private static StringComparer GetLocationComparer(StringComparison comparison)
        {
            switch (comparison)
            {
                case StringComparison.CurrentCulture: return StringComparer.CurrentCulture;
                case StringComparison.CurrentCultureIgnoreCase: return StringComparer.CurrentCultureIgnoreCase;
                case StringComparison.InvariantCulture: return StringComparer.InvariantCulture;
                case StringComparison.InvariantCultureIgnoreCase: return StringComparer.InvariantCultureIgnoreCase;
                case StringComparison.OrdinalIgnoreCase: return StringComparer.OrdinalIgnoreCase;
                default: return StringComparer.Ordinal;
            }
        }

    }
}
