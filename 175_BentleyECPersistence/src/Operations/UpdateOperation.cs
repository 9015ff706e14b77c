using System.Runtime.Serialization;
using Bentley.Logging;

namespace Bentley.EC.Persistence.Operations
    {
    [DataContract]
    public class UpdateOperation : PersistenceOperation
        {
        /// <summary>
        /// Same contract name as in the insert variants. It defaults to false.
        /// </summary>
        [DataMember(Name = "InsertOrUpdateRelatedInstances")]  bool m_insertOrUpdateRelatedInstances = false;

        /// <summary>
        /// Initializes a new update operation.
        /// </summary>
        public UpdateOperation () { }

        /// <summary>
        /// Initializes a new update operation with the specified parameters.
        /// </summary>
        /// <param name="ignoreIfNotSupported">
        /// Whether to ignore the operation if it is not supported by the underlying resource provider. When false, 
        /// trying to perform a non-supported operation will generate an exception.
        /// </param>
        public UpdateOperation (bool ignoreIfNotSupported) : base(ignoreIfNotSupported) { }

        /// <summary>
        /// When this operation is applied against an instance to be updated, that instance's related instances that
        /// it does not already have will be inserted (if they are new) or updated (if they were pulled from persistence).
        /// </summary>
        public bool InsertOrUpdateRelatedInstances
            {
            // Setting this on the shared PersistenceOperation.Update instance affects every user
            // of that singleton.
            get { return m_insertOrUpdateRelatedInstances; }
            set { m_insertOrUpdateRelatedInstances = value; }
            }
        }
    }
