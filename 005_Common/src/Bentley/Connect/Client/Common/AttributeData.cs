using System;

namespace Bentley.Connect.Client.Common
{
    /// <summary>
    /// Class attribute data which is value and metadata.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract(Namespace = "http://bentley.com/services/myselect")]
    public class AttributeData
    {
        /// <summary>
        /// AttribiuteData Constructor.
        /// </summary>
        /// <param name="value">Value.</param>
        public AttributeData(string value) : this(value, null) { }

        #region Members

        //Attribute value.
        internal string m_value = null;

        //Matadata.
        internal string m_metadata = null;

        #endregion

        /// <summary>
        /// AttribiuteData Constructor.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="metadata">Metadata.</param>
        public AttributeData(string value, string metadata)
        {
            // Both are stored as given, nulls included; the one-argument constructor leaves
            // metadata null.
            m_value = value;
            m_metadata = metadata;
        }

        /// <summary>
        /// Get value.
        /// </summary>
        public string Value
        {
            get { return m_value; }
        }

        /// <summary>
        /// Get metadata.
        /// </summary>
        public string Metadata
        {
            get { return m_metadata; }
        }

        /// <summary>
        /// Convert this instance into a string format.
        /// </summary>
        /// <returns>string.</returns>
        public override string ToString()
        {
            // Concatenation treats a null value as empty, so a null value with metadata "B" gives
            // ",B", while a null value without metadata returns null.
            string buf = m_value;
            // Null or empty metadata adds no separator, so "A" with "" gives "A", and "A" with "B"
            // gives "A,B".
            if (!string.IsNullOrEmpty(m_metadata))
                buf += ","+m_metadata;
            return buf;
        }
    }
}
