/*
 * Data-contract operation asking to resume change tracking; carries no fields of its own.
 */
using System.Runtime.Serialization;

namespace Bentley.EC.Persistence.Operations
    {
    [DataContract]
    public class ResumeChangeTrackedOperation : PersistenceOperation
        {
        /// <summary>
        /// Defaults ignoreIfNotSupported to true.
        /// </summary>
        public ResumeChangeTrackedOperation () : base(true) { }
        public ResumeChangeTrackedOperation (bool ignoreIfNotSupported) : base(ignoreIfNotSupported) { }
        }
    }
