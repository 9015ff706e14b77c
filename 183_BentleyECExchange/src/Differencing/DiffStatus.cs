using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECExchange.Differencing
{
    /// <summary>
    /// XML Document diff type.
    /// </summary>
    public enum DiffStatus
    {
        /// <summary>
        /// Objects are the same.
        /// </summary>
        Equal   = 0,

        /// <summary>
        /// Objects are the same key but have different values. 
        /// </summary>
        Modified,

        /// <summary>
        /// IECInstance 2 is a new instance. 
        /// </summary>
        New,

        /// <summary>
        /// IECInstance 2 is deleted. 
        /// </summary>
        Deleted,

        /// <summary>
        /// IECInstance is non-existing,
        /// </summary>
        NonExisting,
    }
}
