/*
 * Data-contract operation asking to suspend change tracking; carries no fields of its own.
 */
using System.Runtime.Serialization;

namespace Bentley.EC.Persistence.Operations
    {
    [DataContract]
    public class SuspendChangeTrackedOperation : PersistenceOperation
        {
        /// <summary>
        /// Defaults ignoreIfNotSupported to true.
        /// </summary>
        public SuspendChangeTrackedOperation () : base(true) { }
        public SuspendChangeTrackedOperation (bool ignoreIfNotSupported) : base(ignoreIfNotSupported) { }
        }
    }
