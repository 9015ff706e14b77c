namespace Bentley.ECObjects
    {
    /// <summary>
    /// Kinds of hash that can be computed.
    /// </summary>
    public enum ECHashType
        {
        /// <summary>
        /// Hash for an exact match.
        /// </summary>
        ExactMatchHash = 0,

        /// <summary>
        /// Hash for data compatibility.
        /// </summary>
        DataCompatibleHash = 1
        }
    }
