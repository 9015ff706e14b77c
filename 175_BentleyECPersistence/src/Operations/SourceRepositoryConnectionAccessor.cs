using Bentley.ECSystem.Repository;
using Bentley.Collections;
using Bentley.Exceptions;

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// A store for backing repository connections that allows to retrieve connections using their URI names.
    /// </summary>
	public class SourceRepositoryConnectionAccessor : NamedValueAccessor<SourceRepositoryConnectionAccessor, RepositoryConnection>
		{
		/// <summary>
		/// Empty constructor. Connections are looked up by URI name through the NamedValueAccessor
		/// base.
		/// </summary>
		public SourceRepositoryConnectionAccessor ()
            {
			}
		}
    }
