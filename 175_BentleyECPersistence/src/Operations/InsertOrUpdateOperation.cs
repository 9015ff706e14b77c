using System.Runtime.Serialization;
using Bentley.Logging;

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// When insert_or_update operation is applied against a particular instance’s persistence, If the instance already exists in the data store,
    /// an update will be performed, otherwise, an insert is performed.
    /// </summary>
    [DataContract]
    public class InsertOrUpdateOperation : PersistenceOperation
        {
        /// <summary>
        /// Same contract name as in InsertOperation and UpdateOperation. It defaults to false.
        /// </summary>
        [DataMember(Name = "InsertOrUpdateRelatedInstances")] bool m_insertOrUpdateRelatedInstances = false;

        /// <summary>
        /// Initializes a new insert_or_update operation.
        /// </summary>
        public InsertOrUpdateOperation () { }

        /// <summary>
        /// Initializes a new insert_or_update operation with the specified parameters.
        /// </summary>
        /// <param name="ignoreIfNotSupported">
        /// Whether to ignore the operation if it is not supported by the underlying resource provider. When false, 
        /// trying to perform a non-supported operation will generate an exception.
        /// </param>
        public InsertOrUpdateOperation (bool ignoreIfNotSupported) : base(ignoreIfNotSupported) { }

        /// <summary>
        /// When this operation is applied against an instance to be inserted, that instance's related instances that
        /// it does not already have will be inserted (if they are new) or updated (if they were pulled from persistence).
        /// </summary>
        public bool InsertOrUpdateRelatedInstances
            {
            // Setting this on the shared PersistenceOperation.InsertOrUpdate instance affects
            // every user of that singleton.
            get { return m_insertOrUpdateRelatedInstances; }
            set { m_insertOrUpdateRelatedInstances = value; }
            }
        }
    }
