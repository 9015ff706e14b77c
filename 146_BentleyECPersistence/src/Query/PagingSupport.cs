using Bentley.Collections;
using Bentley.ECObjects.Instance;

namespace Bentley.EC.Persistence.Query
{
    /// <summary>
    /// Specifies the paging mode for query results
    /// </summary>
    public enum PagingMode
    {
        /// <summary>
        /// Iterate forward in the result set only
        /// </summary>
        ForwardOnly,

        /// <summary>
        /// Randomly access the result set
        /// </summary>
        RandomAccess
    }

    ///<summary>
    ///Interface exposing settings for a query
    ///</summary>
    public interface IReadOnlyQuerySettings
    {
        ///<summary>
        ///Gets the page size
        ///</summary>
        int PageSize { get; }

        /// <summary>
        /// Gets a value indicating how the data access layer should process the query
        /// </summary>
        PagingMode PagingMode { get; }

        /// <summary>
        /// Gets the number of pages to cache for RandomAccess result sets. Last accessed items are 
        /// purged once the cache is filled.
        /// </summary>
        int CachedPageCount { get; }

        ///<summary>
        ///Gets a flag to suppress notification of instance count until absolutely required
        ///</summary>
        ///<remarks> though in general this flag must be honored by all data factories, it is not guaranteed 
        /// that some backing data factories can even return a result with an unknown count since they implicitly 
        /// load all the instances. </remarks>
        bool NoCount { get; }

        /// <summary>
        /// Gets the load modifiers to pass to a persistence subsystem for an IECQuery
        /// </summary>
        LoadModifiers LoadModifiers { get; }

        /// <summary>
        /// Gets the ExtendedParameters which are used to pass extra information to the underlying implementation of an <see cref="IPersistenceProvider"/> during querying.
        /// </summary>
        IExtendedParameters ExtendedParameters { get; }
    }


}
