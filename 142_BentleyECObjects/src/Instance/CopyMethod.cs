namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Ways of copying a value.
    /// </summary>
    public enum CopyMethod
        {
        /// <summary>
        /// Copy by assignment.
        /// </summary>
        ByAssignment = 0,

        /// <summary>
        /// Copy by duplication.
        /// </summary>
        ByDuplication = 1,

        /// <summary>
        /// Copy by serialization.
        /// </summary>
        BySerialization = 2
        }
    }
