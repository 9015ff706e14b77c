/*
 * Data-contract operation that marks instances for backing-file removal; it holds no fields.
 */
using System.Runtime.Serialization;
using Bentley.Logging;

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// Marks all to-be-removed instances
    /// </summary>
    [DataContract]
    public class RemoveBackingFileOperation : PersistenceOperation
        {
        /// <summary>
        /// Leaves ignoreIfNotSupported at the base default instead of forcing true.
        /// </summary>
        public RemoveBackingFileOperation () { }
        public RemoveBackingFileOperation (bool ignoreIfNotSupported) : base(ignoreIfNotSupported) { }
        }
    }
