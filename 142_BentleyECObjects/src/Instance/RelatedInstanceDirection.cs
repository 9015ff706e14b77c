using System;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Direction of a relationship relative to an instance.
    /// </summary>
    [Serializable]
    [Flags]
    public enum RelatedInstanceDirection
        {
        /// <summary>
        /// From source to target.
        /// </summary>
        Forward = 1,

        /// <summary>
        /// From target to source.
        /// </summary>
        Backward = 2
        }
    }
