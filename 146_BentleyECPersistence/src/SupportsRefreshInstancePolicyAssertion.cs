/*
 * A policy assertion marked as a data contract that adds nothing to PolicyAssertion beyond
 * forwarding the supported flag it is built with.
 */
using System.Runtime.Serialization;
using Bentley.ECSystem;

namespace Bentley.EC.Persistence
    {
    [DataContract]
    public class SupportsRefreshInstancePolicyAssertion : PolicyAssertion
        {
        /// <inheritdoc/>
        public SupportsRefreshInstancePolicyAssertion(bool supported) : base(supported)
            {
            }
        }
    }
