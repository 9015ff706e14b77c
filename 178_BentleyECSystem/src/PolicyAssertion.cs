using System.Runtime.Serialization;

namespace Bentley.ECSystem
    {
    #region PolicyAssertion

    /// <summary>
    /// Serialized state is only the Supported flag; Reason is not a DataMember, so it is lost in
    /// data-contract serialization.
    /// </summary>
    [DataContractAttribute]
    public class PolicyAssertion
        {
        /// <summary>
        /// Reason for the supported setting. Usually when not supported.
        /// </summary>
        public const string REASON_PERMISSION = "permission";

        [DataMember (Name = "Supported")] private bool m_supported;

        public PolicyAssertion (bool supported)
            {
            m_supported = supported;
            }

        /// <summary>
        /// With no argument the assertion is supported.
        /// </summary>
        public PolicyAssertion ()
            {
            m_supported = true;
            }

        public virtual bool Supported
            {
            get
                {
                return m_supported;
                }
            // Internal setter, so code outside this assembly can set the flag only through a
            // constructor.
            internal set
                {
                m_supported = value;
                }
            }

        /// <summary>
        /// Reason for the supported setting. Usually when not supported.
        /// </summary>
        public string Reason
            {
            get;
            set;
            }
        }

    #endregion
    }
