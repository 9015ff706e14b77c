/*
 * Declares a data-contract policy assertion that adds no members and forwards its supported flag
 * to the PolicyAssertion base constructor.
 */
using System.Runtime.Serialization;
using Bentley.ECSystem;

namespace Bentley.EC.Persistence
    {
    [DataContract]
    public class SupportsBatchExecutionControllerPolicyAssertion : PolicyAssertion
        {
        /// <inheritdoc/>
        public SupportsBatchExecutionControllerPolicyAssertion(bool supported) : base(supported)
            {
            }
        }
    }
