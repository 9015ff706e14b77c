namespace Bentley.ECExchange
{
    /// <summary>
    /// Specifies export-related repository pair policy.
    /// </summary>
    public enum RepositoryPairPolicyAssertionSupport
    {
        /// <summary>
        /// Undefined as yet; exchange railroad decides.
        /// </summary>
        NONE = 0,

        /// <summary>
        /// Prefer to use source repository which allows 
        /// existence of heterogeneous instances in one class.
        /// </summary>
        SOURCE = 1,

        /// <summary>
        /// Prefer to use target repository which allows 
        /// existence of heterogeneous instances in one class.
        /// </summary>
        TARGET = 2,

        /// <summary>
        /// Use policy of either repository.
        /// </summary>
        BOTH = 3
    }
}
