using Bentley.Collections;

namespace Bentley.EC.Persistence.Query
    {
    /// <summary>
    /// Settings of one query execution: the page size of the returned QueryResults, how the result
    /// set is paged, the load modifiers and the extended parameters passed on to the providers.
    /// A page size of zero takes the pageable container's default; -1 means one page holding all.
    /// </summary>
    public class ECQuerySettings : IReadOnlyQuerySettings
        {
        public ECQuerySettings ()
            : this (0, LoadModifiers.None, null)
            {
            }

        public ECQuerySettings (int pageSize)
            : this (pageSize, LoadModifiers.None, null)
            {
            }

        public ECQuerySettings (int pageSize, LoadModifiers loadModifiers)
            : this (pageSize, loadModifiers, null)
            {
            }

        public ECQuerySettings (int pageSize, IExtendedParameters extendedParameters)
            : this (pageSize, LoadModifiers.None, extendedParameters)
            {
            }

        public ECQuerySettings (int pageSize, LoadModifiers loadModifiers, IExtendedParameters extendedParameters)
            {
            PageSize = pageSize;
            LoadModifiers = loadModifiers;
            ExtendedParameters = extendedParameters;
            PagingMode = PagingMode.ForwardOnly;
            CachedPageCount = -1;
            }

        public int PageSize { get; set; }

        public PagingMode PagingMode { get; set; }

        /// <summary>Pages kept for RandomAccess results; -1 keeps all.</summary>
        public int CachedPageCount { get; set; }

        public bool NoCount { get; set; }

        public LoadModifiers LoadModifiers { get; set; }

        public IExtendedParameters ExtendedParameters { get; set; }
        }
    }
