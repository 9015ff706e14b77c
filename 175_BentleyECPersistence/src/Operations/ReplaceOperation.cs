using System.Runtime.Serialization;
using Bentley.Logging;

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// Marks the target instance as to be replaced with its remapped version after it is committed. This forces an equality check between the 
    /// remote instance and the local instance. If they are not equal, the specified conflict handling operation will be performed.
    /// </summary>
    [DataContract]
    public class ReplaceOperation : PersistenceOperation
        {
        /// <summary>
        /// Initializes a new replace operation.
        /// </summary>
        public ReplaceOperation () { }

        /// <summary>
        /// Initializes a new replace operation with the specified parameters.
        /// </summary>
        /// <param name="ignoreIfNotSupported">
        /// Whether to ignore the operation if it is not supported by the underlying resource provider. When false, 
        /// trying to perform a non-supported operation will generate an exception.
        /// </param>
        public ReplaceOperation (bool ignoreIfNotSupported) : base(ignoreIfNotSupported) { }
        }
    }
