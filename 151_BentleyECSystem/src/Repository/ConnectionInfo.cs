using System;

namespace Bentley.ECSystem.Repository
{
    /// <summary>
    /// ConnectionInfo describes the connection at run-time.  It consists of an array of ConnectionFieldInfo. 
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public class ConnectionInfo
        {

        /// <summary>
        /// Default constructor
        /// </summary>
        public ConnectionInfo()
            {
            }

        /// <summary>
        /// Creates a connection info instance containing the specified number of field elements.
        /// </summary>
        /// <param name="fieldCount"></param>
        public ConnectionInfo(int fieldCount)
            {
            // The array is created with every slot set to null, and the caller must fill them in.
            // A negative count throws an OverflowException.
            m_fields = new ConnectionFieldInfo[fieldCount];
            }

        /// <summary>
        /// Gets or sets an array of ConnectionFieldInfo objects. This is a list of all of the connection fields for a repository.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Fields")]
        private ConnectionFieldInfo[] m_fields;

        // Property get/set methods
        public ConnectionFieldInfo[] Fields
            {
            // Unlike ConnectionFormatInfo.Fields, this can return null, and
            // ConnectionFormatInfo.Validate treats a null here differently from an empty array.
            get { return m_fields; }
            set { m_fields = value; }
            }

        /// <summary>
        /// Searches the ConnectionFieldInfo members fields for the field whose ID matches the ID parameter.
        /// </summary>
        /// <param name="ID">ID of connection field to be returned.  This value may be NULL.</param>
        /// <returns>Connection format field with the specified ID or NULL if no match is found.</returns>
        public ConnectionFieldInfo GetField(String ID)
            {
            if (m_fields == null)
                return null;

            foreach (ConnectionFieldInfo field in m_fields)
                {
                if (field != null)
                    {
                    // A field with a null ID throws a NullReferenceException when Equals is called
                    // on it. The first entry with a matching ID is returned.
                    if (field.ID.Equals(ID))
                        return field;
                    }
                }

            // Couldn't find field with specified ID
            return null;
            }

        /// <summary>
        /// Searches the ConnectionFieldInfo members fields for the field whose ID matches the ID parameter and returns its value.
        /// </summary>
        /// <param name="ID">ID of connection field to be returned.  This value may be NULL.</param>
        /// <returns>the value of the field with the specified ID or NULL if no match is found.</returns>
        public String GetFieldValue(String ID)
            {
            ConnectionFieldInfo field = GetField(ID);
            if (field == null)
                return null;

            // A null result can mean either that no field was found or that the field's value is
            // null.
            return field.Value;
            }

        /// <summary>
        /// Dumps the contents of this instance to the specified TextWriter.  Useful for circumstances where you
        /// would like to log information for this object.
        /// </summary>
        /// <param name="writer">Text writer to which this should log</param>
        /// <param name="indent">Indendation for this block of data</param>
        public void Dump(System.IO.TextWriter writer, string indent)
            {
            if (writer == null)
                return;
            if (indent == null)
                indent = "";
            if (m_fields == null)
                return;
            string fieldIndent = indent + "  ";
            for (int iField = 0; iField < m_fields.Length; iField++)
                {
                if (m_fields[iField] != null)
                    {
                    writer.WriteLine(indent + "Field[" + iField + "]");
                    // Field values, including credentials, are written as plain text.
                    m_fields[iField].Dump(writer, fieldIndent);
                    }
                }
            }
        }

    /// <summary>
    /// This class describes a single field value in ConnectionInfo.  If a ConnectionInfo instance is used with a 
    /// ConnectionFormatInfo instance, then only the ID will overlap.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public class ConnectionFieldInfo
        {
        /// <summary>
        /// Gets or sets The ID of this field.  When this instance is validater against a ConnectionFormatInfo instance,
        /// the ID will be used to correspond the values to the correct format info field.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "FieldID")]
        private String m_fieldID;

        /// <summary>
        /// Gets or sets The value of this field.  This is the actual value that the user approved or entered.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "FieldValue")]
        private String m_fieldValue;


        /// <summary>
        /// Default constructor.
        /// </summary>
        public ConnectionFieldInfo()
            {
            }

        /// <summary>
        /// 2-arg constructor that initializes attributes.
        /// </summary>
        public ConnectionFieldInfo(string fieldID, string fieldValue)
            {
            m_fieldID = fieldID;
            m_fieldValue = fieldValue;
            }

        /// <summary>
        /// The ID is matched with ConnectionFormatFieldInfo.ID in ConnectionFormatInfo.Validate,
        /// using ordinal == comparison.
        /// </summary>
        public String ID { get { return m_fieldID;  } set { m_fieldID = value; } }
        public String Value { get { return m_fieldValue; } set { m_fieldValue = value; } }

        /// <summary>
        /// Dumps the contents of this instance to the specified TextWriter.  Useful for circumstances where you
        /// would like to log information for this object.
        /// </summary>
        /// <param name="writer">Text writer to which this should log</param>
        /// <param name="indent">Indendation for this block of data</param>
        public void Dump(System.IO.TextWriter writer, string indent)
            {
            if (writer == null)
                return;
            if (indent == null)
                indent = "";
            writer.WriteLine(indent + "ID: " + m_fieldID);
            writer.WriteLine(indent + "Value: " + m_fieldValue);
            }
        }
    }
