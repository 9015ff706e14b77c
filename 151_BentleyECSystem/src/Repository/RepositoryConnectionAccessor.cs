using Bentley.Collections;

namespace Bentley.ECSystem.Repository
    {
    /// <summary>
    /// Represents a serializable accessor to get and set named RepositoryConnection into an IExtendedParameters
    /// </summary>
    public class RepositoryConnectionAccessor : NamedValueAccessor<RepositoryConnectionAccessor, RepositoryConnection>
        {
        } // endof class RepositoryConnectionAccessor
    } // endof namespace Bentley.ECSystem.Repository
