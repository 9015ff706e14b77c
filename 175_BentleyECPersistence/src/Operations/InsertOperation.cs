using System.Runtime.Serialization;
using Bentley.Logging;

namespace Bentley.EC.Persistence.Operations
    {
    [DataContract]
    public class InsertOperation : PersistenceOperation
        {
        /// <summary>
        /// Serialized under a fixed name, so renaming the field does not break the data contract.
        /// It defaults to false, meaning related instances are left untouched.
        /// </summary>
        [DataMember(Name = "InsertOrUpdateRelatedInstances")]  bool m_insertOrUpdateRelatedInstances = false;
        
        /// <summary>
        /// Initializes a new insert operation.
        /// </summary>
        public InsertOperation () { }

        /// <summary>
        /// Initializes a new insert operation with the specified parameters.
        /// </summary>
        /// <param name="ignoreIfNotSupported">
        /// Whether to ignore the operation if it is not supported by the underlying resource provider. When false, 
        /// trying to perform a non-supported operation will generate an exception.
        /// </param>
        public InsertOperation (bool ignoreIfNotSupported) : base(ignoreIfNotSupported) { }

        /// <summary>
        /// When this operation is applied against an instance to be inserted, that instance's related instances that
        /// it does not already have will be inserted (if they are new) or updated (if they were pulled from persistence).
        /// </summary>
        public bool InsertOrUpdateRelatedInstances
            {
            // Setting this on the shared PersistenceOperation.Insert instance affects every user
            // of that singleton.
            get { return m_insertOrUpdateRelatedInstances; }
            set { m_insertOrUpdateRelatedInstances = value; }
            }
        }
    }
