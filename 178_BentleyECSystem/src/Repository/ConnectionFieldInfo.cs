using System.IO;
using System.Runtime.Serialization;

namespace Bentley.ECSystem.Repository
{
    /// <summary>
    /// Holds connection information for a specified repository connection format field.  
    /// This object is created as a result of the connection format being reduced into connection
    /// format field info by a user, for example.
    /// </summary>
    [DataContract]
    public class ConnectionFieldInfo
    {
        /// <summary>
        /// The ID of the field
        /// </summary>
        [DataMember(Name = "FieldID")]
        string m_fieldID;
        /// <summary>
        /// The value of the field.
        /// </summary>
        [DataMember(Name = "FieldValue")]
        string m_fieldValue;

        /// <summary>
        /// Default ctor.
        /// </summary>
        public ConnectionFieldInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionFieldInfo"/> class.
        /// </summary>
        /// <param name="fieldID">ID of the field.</param>
        /// <param name="fieldValue">Value of the field.</param>
        public ConnectionFieldInfo(string fieldID, string fieldValue)
        {
            // Neither argument is checked for null.
            m_fieldID = fieldID;
            m_fieldValue = fieldValue;
        }

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        public string ID
        {
            get { return m_fieldID; }
            set { m_fieldID = value; }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public string Value
        {
            get { return m_fieldValue; }
            set { m_fieldValue = value; }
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

            // The value is written as stored, so a credential field shows in clear text.
            writer.WriteLine(indent + "ID: " + m_fieldID);
            writer.WriteLine(indent + "Value: " + m_fieldValue);
        }
    }
}
