using System;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using System.Runtime.Remoting.Lifetime;
using Bentley.Exceptions;
using Bentley.Threading;

namespace Bentley.ECSystem.Repository
    {
    /// <summary>
    /// Progress accessor used to indicate progress of a repository open.
    /// </summary>
    public class RepositoryOpenProgressAccessor : Bentley.Collections.NamedValueAccessor<RepositoryOpenProgressAccessor, IProgressControl>
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="RepositoryOpenProgressAccessor"/> class.
        /// </summary>
        public RepositoryOpenProgressAccessor ()
        {
        }
        }
    }
