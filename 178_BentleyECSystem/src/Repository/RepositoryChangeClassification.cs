namespace Bentley.ECSystem.Repository
    {
    /// <summary>
    /// Classifies a change made in a repository.
    /// </summary>
    public enum RepositoryChangeClassification
        {
        /// <summary>
        /// A change made directly.
        /// </summary>
        Do = 0,

        /// <summary>
        /// A change made as a consequence of another change.
        /// </summary>
        Dependency = 1
        }
    }
