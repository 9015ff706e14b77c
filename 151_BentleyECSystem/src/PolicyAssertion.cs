using System.Runtime.Serialization;

namespace Bentley.ECSystem
    {
    /// <summary>
    /// Base class for an extensible request object that allows it get attributes set on it.
    /// A request is a vehicle for finding out if a provider supports a specific collection of
    /// types and attributes and the results may be used to set values on the object.
    /// </summary>
    [DataContract]
    public class PolicyAssertion
        {
        /// <summary>
        /// Used to indicate if the client supports something. Data contract name is "Supported",
        /// because we expect no serialized file to use more bytes for that name, it is not serialized
        /// in many circumstances, and should just be the most common name anyway.
        /// </summary>
        [DataMember (Name = "Supported")]
        bool m_supported;

        /// <summary>
        /// public constructor
        /// </summary>
        public PolicyAssertion (bool supported)
            {
            m_supported = supported;
            }

        /// <summary>
        /// CTor for serialization
        /// </summary>
        public PolicyAssertion ()
            {
            // Defaults to supported when created for serialization; the DataMember value then
            // replaces it if present.
            m_supported = true;
            }



        /// <summary>
        /// Indicates whether or not the client supports something.
        /// </summary>
        public virtual bool Supported { get { return m_supported;} internal set { m_supported = value;} }
        }
    }
