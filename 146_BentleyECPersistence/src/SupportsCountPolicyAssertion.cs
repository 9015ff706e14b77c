/*
 * A policy assertion with no members of its own; the constructor passes the supported flag to the
 * PolicyAssertion base.
 */
using System.Runtime.Serialization;
using Bentley.ECSystem;

namespace Bentley.EC.Persistence
    {
    [DataContract]
    public class SupportsCountPolicyAssertion : PolicyAssertion
        {
        public SupportsCountPolicyAssertion(bool supported) : base(supported)
            {
            }
        }
    }
