using System;
using System.IO;
using System.Runtime.Serialization;

namespace Bentley.ECSystem.Repository
{
    /// <summary>
    /// Represents all the information necessary to make a connection to a specific repository if
    /// you are going to make a connection to that repository.  This object is returned by a
    /// session manager to the session so that the session can store this connection information
    /// for re-establishing connections later.
    /// </summary>
    [DataContract]
    public class ConnectionInfo
    {
        /// <summary>
        /// The collection of persistence plugin-specific key/value pairs that need to be passed to the persistence plugin
        /// in order for the plugin to make a proper connection.
        /// </summary>
        [DataMember(Name = "Fields")]
        ConnectionFieldInfo[] m_fields;

        /// <summary>
        /// The field ID used to specify a read-only connection.
        /// </summary>
        public const string ConnectionAccessFieldId = "ConnectionAccess";
        /// <summary>
        /// The value used to indicate a read-only connection.
        /// </summary>
        public const string ConnectionAccessReadOnlyValue = "ReadOnly";

        /// <summary>
        /// Default ctor.
        /// </summary>
        public ConnectionInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ConnectionInfo class with an allocated <see cref="m_fields"/> array.
        /// </summary>
        /// <param name="fieldCount">Size of <see cref="m_fields"/> array.</param>
        public ConnectionInfo(int fieldCount)
        {
            // Slots start null; callers must fill them, and until they do, lookups and validation
            // skip them.
            m_fields = new ConnectionFieldInfo [fieldCount];
        }

        /// <summary>
        /// Gets or sets the collection of field connection info.
        /// </summary>
        public ConnectionFieldInfo[] Fields
        {
            get { return m_fields; }
            set { m_fields = value; }
        }

        /// <summary>
        /// Gets the <see cref="ConnectionFieldInfo"/> for this connection.
        /// </summary>
        /// <param name="ID">ID of the <see cref="ConnectionFieldInfo"/> to get.</param>
        /// <returns></returns>
        public ConnectionFieldInfo GetField (string ID)
        {
            if (m_fields == null)
                return null;

            foreach (ConnectionFieldInfo field in m_fields)
                if (field != null && field.ID.Equals (ID))
                    return field;

            return null;
        }

        /// <summary>
        /// Gets the value for the field with specified ID for this connection.
        /// </summary>
        /// <param name="ID">ID of the <see cref="ConnectionFieldInfo"/> from which to get value.</param>
        /// <returns>Value of field with specified ID, or null if it is not found.</returns>
        public string GetFieldValue (string ID)
        {
            ConnectionFieldInfo field = GetField (ID);
            // Null here means both "no such field" and "field present with a null value".
            if (field == null)
                return null;

            return field.Value;
        }

        /// <summary>
        /// Debug dump.
        /// </summary>
        public void Dump(TextWriter writer, string indent)
        {
            if (null == writer)
                return;

            if (null == indent)
                indent = "";

            if (null == m_fields)
                return;

            string nextindent = indent + "  ";
            for (int i = 0; i < m_fields.Length; i++)
            {
                if (null != m_fields[i])
                {
                    writer.WriteLine(indent + "Field[" + i + "]");
                    m_fields[i].Dump(writer, nextindent);
                }
            }
        }
    }
}
