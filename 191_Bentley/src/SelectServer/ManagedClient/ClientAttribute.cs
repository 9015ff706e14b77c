/*
 * Holds one named attribute value with optional metadata.
 */
using System;

namespace Bentley.SelectServer.ManagedClient
    {
    public class ClientAttribute
        {
        private string m_name;
        private string m_value;
        private string m_metadata;

        public String Name
            {
            get { return m_name; }
            set {m_name = value;}
            }
        public String Value
            {
            get { return m_value; }
            set { m_value = value; }
            }
        public String Metadata
            {
            get { return m_metadata; }
            set { m_metadata = value; }
            }

        /// <summary>
        /// Name and value are both required, and a null in either throws CLIENT_BADARG; metadata
        /// may be null and is stored as given.
        /// </summary>
        public ClientAttribute(string name, string value, string metadata)
            {
            if (name == null)
                {
                throw new LicenseClientException(StatusInt.CLIENT_BADARG);
                }

            if (value == null)
                {
                throw new LicenseClientException(StatusInt.CLIENT_BADARG);
                }

            m_name = name;
            m_value = value;
            m_metadata = metadata;
            }
        /// <summary>
        /// Starts with an empty name and value but null metadata, so callers must still check
        /// Metadata for null.
        /// </summary>
        public ClientAttribute()
            {
            m_name = String.Empty;
            m_value = String.Empty;
            m_metadata = null;
            }
        }
    }
