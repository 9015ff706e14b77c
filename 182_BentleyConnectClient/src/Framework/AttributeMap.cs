using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

/// <summary>
///     This namespace contains the interface logic of CONNECT.  It can be considered Connect's equivalent
///     of the System.Windows.Forms namespace.  It allows top-level executables to interface with the core 
///     utility of the application.
/// </summary>
namespace Bentley.Connect.Client.Framework
{
    /// <summary>
    /// Defines a specific Attribute data, including its Value and Metadata.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://services.example/services/myselect")]
    public class AttributeData
    {
        /// <summary>
        /// Metadata defaults to null.
        /// </summary>
        public AttributeData(string value) : this(value, null) { }

        internal string m_value = null;
        internal string m_metadata = null;

        public AttributeData(string value, string metadata)
        {
            m_value = value;
            m_metadata = metadata;
        }

        /// <summary>
        /// User specified value of the metadata. This value may change during the lifetime of the Connect session
        /// and possibly different values may be transmitted to the SELECT Server during a single Connect session.
        /// </summary>
        public string Value
        {
            get
            {
                return m_value;
            }
        }

        /// <summary>
        /// Optional user specified metadata for this client attribute.
        /// </summary>
        public string Metadata
        {
            get
            {
                return m_metadata;
            }
        }

        /// <summary>
        /// Overriding ToString for debug purposes
        /// </summary>
        /// <returns>A string representing the contents of the instance</returns>
        public override string ToString()
        {
            // With value "A" and metadata "m" this gives "A,m". Null or empty metadata gives the
            // value alone, and a null value with metadata "m" gives ",m".
            string ret = m_value;
            if (!String.IsNullOrEmpty(m_metadata))
                ret = ret + "," + m_metadata;

            return ret;
        }
    } // end of class AttributeData

    /// <summary>
    /// Specifies the mapping of defined ClientAttribute keys to their current values for the lifetime of the Connect client session.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://services.example/services/myselect")]
    public class AttributeMap : Dictionary<ClientAttrKey, AttributeData>
    {
        /// <summary>
        /// Only code in this assembly can create a map. Keys are ClientAttrKey values, and each key
        /// maps to a single AttributeData.
        /// </summary>
        internal AttributeMap() : base() { }
    } // end of class AttributeMap
} // end of namespace Bentley.Connect.Client.Framework
