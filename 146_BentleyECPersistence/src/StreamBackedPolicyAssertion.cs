using System.Runtime.Serialization;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// DataContract serialization only carries members marked DataMember; this class declares none
    /// of its own.
    /// </summary>
    [DataContract]
    public class StreamBackedPolicyAssertion : ResourcePolicyAssertion
        {
        /// <inheritdoc/>
        public StreamBackedPolicyAssertion(bool supported) : base(supported)
            {
            }

        /// <summary>
        /// Obsolete. Always returns false indicating that a StreamBacked can only be created with one resource per instance.
        /// </summary>
        public bool MultipleResourcesPerInstance { get { return false; } }
        }
    }
