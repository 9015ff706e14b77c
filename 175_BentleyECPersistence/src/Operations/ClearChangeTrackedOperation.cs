/*
 * Data-contract operation asking to clear change tracking; carries no fields of its own.
 */
using System.Runtime.Serialization;

namespace Bentley.EC.Persistence.Operations
    {
    [DataContract]
    public class ClearChangeTrackedOperation : PersistenceOperation
        {
        /// <summary>
        /// Defaults ignoreIfNotSupported to true.
        /// </summary>
        public ClearChangeTrackedOperation () : base(true) { }
        public ClearChangeTrackedOperation (bool ignoreIfNotSupported) : base(ignoreIfNotSupported) { }
        }
    }
