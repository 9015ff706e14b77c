using Bentley.Collections;
using Bentley.Exceptions;

namespace Bentley.ECSystem.Repository
{
    /// <summary>
    /// Provides named access to a repository connection.
    /// </summary>
    public class RepositoryConnectionAccessor : NamedValueAccessor<RepositoryConnectionAccessor,RepositoryConnection>
    {
        /// <summary>
        /// Initializes a new instance of the RepositoryConnectionAccessor class.
        /// </summary>
        public RepositoryConnectionAccessor()
        {
        }
    }
}
