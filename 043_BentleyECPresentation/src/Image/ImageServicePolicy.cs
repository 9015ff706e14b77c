using Bentley.ECSystem.Repository.ObjectModel;
using System.Runtime.Serialization;
using Bentley.ECSystem;

namespace Bentley.EC.Presentation.Image
{
    /// <summary>
    /// Policy for image services, carrying no settings beyond those of the base policy.
    /// </summary>
    [DataContract]
    public class ImageServicePolicy : ECPolicy
    {
        /// <summary>
        /// The shared default is made read-only once, so the single in-process service can hand it
        /// out without callers changing it.
        /// </summary>
        static ImageServicePolicy s_defaultPolicy = InitializeImageServicePolicy();
        static ImageServicePolicy InitializeImageServicePolicy()
        {
            ImageServicePolicy policy = new ImageServicePolicy();
            policy.SetReadOnly();
            return policy;
        }

        internal static ImageServicePolicy DefaultPolicy
        {
            get { return s_defaultPolicy; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageServicePolicy"/> structure.
        /// </summary>
        public ImageServicePolicy() : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageServicePolicy"/> structure.
        /// </summary>
        /// <param name="policyEnforcement">The enforcement.</param>
        public ImageServicePolicy(ECPolicyEnforcement policyEnforcement) : base(policyEnforcement)
        {
        }

        /// <summary>
        /// Policy assertion names.
        /// </summary>
        [ECPolicyAssertionNames]
        public static class PolicyAssertionNames
        {
            /// <summary>
            /// Creating a policy here forces the policy type's static setup to run before assertion
            /// names are read; the instance itself is discarded.
            /// </summary>
            static PolicyAssertionNames()
            {
                new ImageServicePolicy();
            }
        }
    }
}
