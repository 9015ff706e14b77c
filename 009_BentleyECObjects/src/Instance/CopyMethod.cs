namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Specifies how a value is copied.
    /// </summary>
    public enum CopyMethod
        {
        /// <summary>
        /// The value is copied by assignment.
        /// </summary>
        ByAssignment,
        /// <summary>
        /// The value is copied by duplication.
        /// </summary>
        ByDuplication,
        /// <summary>
        /// The value is copied by serialization.
        /// </summary>
        BySerialization,
        }
    }
