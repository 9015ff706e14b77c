using Bentley.ECSystem;

namespace Bentley.EC.Presentation.Content
    {
    /// <summary>
    /// Policy assertion that states whether update is supported.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class SupportsUpdatePolicyAssertion : PolicyAssertion
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="SupportsUpdatePolicyAssertion"/> class.
        /// </summary>
        /// <param name="supported">if set to <c>true</c> [supported].</param>
        public SupportsUpdatePolicyAssertion(bool supported)
            : base(supported)
            {
            }
        }

    /// <summary>
    /// Policy used by the content service client.
    /// </summary>
    public class ContentServicePolicy : ECPolicy
        {
        /// <summary>
        /// Built once when the type initializes and then made read-only, so every caller shares one
        /// immutable default.
        /// </summary>
        private static ContentServicePolicy s_defaultPolicy = InitializeDefaultContentServicePolicy();

        /// <summary>
        /// The default is looser than the standard policy because the content service is read-only,
        /// so no enforcement is applied.
        /// </summary>
        private static ContentServicePolicy InitializeDefaultContentServicePolicy()
            {
            ContentServicePolicy policy = new ContentServicePolicy();

            // The default policy is more loose than the standard policy. The content service is read-only.            
            policy.PolicyEnforcement = ECPolicyEnforcement.None;    // There is no update support.
            // The assertion must be set before SetReadOnly, because changes are expected to be
            // refused after that call.
            policy.SupportsUpdate = new SupportsUpdatePolicyAssertion(false);

            policy.SetReadOnly();
            return policy;
            }

        /// <summary>
        /// Gets the default policy.
        /// </summary>
        /// <value>The default policy.</value>
        internal static ContentServicePolicy DefaultPolicy
            {
            // Callers receive the shared read-only instance, so they should build their own policy
            // when they need different assertions.
            get { return s_defaultPolicy; }
            }

        #region -- Constructor --
        /// <summary>
        /// Overridden. Initializes a new instance of the <see cref="Bentley.EC.Presentation.Content.ContentServicePolicy">
        /// ContentServicePolicy</see> class.
        /// </summary>
        /// <remarks>
        /// All assertions are set to their default settings.
        /// </remarks>
        public ContentServicePolicy()
            : base()
            {
            }

        /// <summary>
        /// Overridden. Initializes a new instance of the <see cref="Bentley.EC.Presentation.Content.ContentServicePolicy">
        /// ContentServicePolicy</see> class.
        /// </summary>
        public ContentServicePolicy(ECPolicyEnforcement policyEnforcement)
            : base(policyEnforcement)
            {
            }

        #endregion -- Constructor --

        #region -- ECPolicyAssertions --

        /// <summary>
        /// Gets or sets a value determining whether or not the client supports the ability to update through
        /// the content service client.  This is <c>false</c> in the default policy.
        /// </summary>
        /// <value>
        ///   The assertion stating whether update is supported.
        /// </value>
        [ECPolicyAssertion]
        public SupportsUpdatePolicyAssertion SupportsUpdate
            {
            // The cast assumes the value stored under this name was set through this property or
            // is a SupportsUpdatePolicyAssertion.
            get { return ((SupportsUpdatePolicyAssertion)this.GetAssertionValue(PolicyAssertionNames.SupportsUpdate)); }
            set { this.SetAssertionValue(PolicyAssertionNames.SupportsUpdate, value); }
            }
        #endregion -- ECPolicyAssertions-

        #region PolicyAssertionNames
        /// <summary>
        /// Contains the names for the policy assertions of this policy.
        /// </summary>
        [ECPolicyAssertionNames]
        public static class PolicyAssertionNames
            {
            /// <summary>
            /// The assertion name that determines whether the policy supports update or not.
            /// </summary>
            public static readonly string SupportsUpdate;

            /// <summary>
            /// The SupportsUpdate field is not assigned in this code; constructing a
            /// ContentServicePolicy is relied on to set it through the ECPolicy base before the
            /// name is read. Removing this constructor would leave the name null.
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Static field constructor ensures all static fields are initialized.")]
            static PolicyAssertionNames()
                {
                //Invoke the ECPolicy object's constructor so that the static fields are initialized.
                new ContentServicePolicy();
                }
            }
        #endregion
    }
    }
