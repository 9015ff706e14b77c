/*
 * Data-contract refresh operation with no fields and only a parameterless constructor.
 */
using System.Runtime.Serialization;

namespace Bentley.EC.Persistence.Operations
    {
    [DataContract]
    public class RefreshInstanceOperation : PersistenceOperation
        {
        public RefreshInstanceOperation () { }
        }
    }
