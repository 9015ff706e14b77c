using Bentley.Collections;


namespace Bentley.ECSystem.Repository
    {
    /// <summary>
    /// Provides access to IParameterProgressControl in IExtendedParameters.
    /// </summary>
    public class RepositoryOpenProgressAccessor : NamedValueAccessor<RepositoryOpenProgressAccessor, IProgressControl>
        {
        /// <summary>
        /// The accessor class itself serves as the key type under which an IProgressControl is
        /// stored in extended parameters.
        /// </summary>
        public RepositoryOpenProgressAccessor()
            {
            }
        }
    }
