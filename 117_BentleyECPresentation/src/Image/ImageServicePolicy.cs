namespace Bentley.EC.Presentation.Image
{
    using System.Runtime.Serialization;
    using Bentley.ECSystem;

    /// <summary>
    /// Policy that guides client access to the <see cref="ImageService"/>.
    /// </summary>
    /// <remarks>There is no additional assertions to specify on top of those in the base class.</remarks>
    [DataContract]
    public class ImageServicePolicy : ECPolicy
    {
        /// <summary>
        /// A single read-only shared instance, so callers cannot change the default policy.
        /// </summary>
        private static ImageServicePolicy s_defaultPolicy = InitializeImageServicePolicy();

        /// <summary>
        /// Policy assertion names are applied as strings (speed) and by Type (safety).  They are only used with the ECServiceProxyFactory.
        /// </summary>
        [ECPolicyAssertionNames]
#pragma warning disable SA1602 // Enumeration Items must be documented
        public static class PolicyAssertionNames
        {
            static PolicyAssertionNames()
            {
                // Creating an instance makes sure ImageServicePolicy's static fields, including
                // the default policy, are initialized before the assertion names are used.
                new ImageServicePolicy();
            }
        }
#pragma warning restore SA1602 // Enumeration Items must be documented

        /// <summary>
        /// Gets the default policy for the image service.
        /// </summary>
        /// <remarks>This policy is thread-safe.</remarks>
        internal static ImageServicePolicy DefaultPolicy
        {
            get { return s_defaultPolicy; }
        }

        /// <summary>
        /// Constructs a new ImageServicePolicy
        /// </summary>
        public ImageServicePolicy()
            : base()
        {
        }

        /// <summary>
        /// Constructs a new ImageServicePolicy
        /// </summary>
        /// <param name="policyEnforcement">Determines when policy assertions will be validated..</param>
        public ImageServicePolicy(ECPolicyEnforcement policyEnforcement)
            : base(policyEnforcement)
        {
        }

        private static ImageServicePolicy InitializeImageServicePolicy()
        {
            ImageServicePolicy policy = new ImageServicePolicy();
            // Made read-only before it is published through DefaultPolicy.
            policy.SetReadOnly();

            return policy;
        }
    }
}
