using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;

namespace Bentley.ECSystem.Repository
{
    /// <summary>
    /// The ConnectionFormatInfo class describes how to display a repository connection page in a repository manager GUI.
    /// </summary>
    [DataContract]
    public class ConnectionFormatInfo
    {
        /// <summary>
        /// Specifies the predefined locationBrowsing behaviors for a ConnectionFormatInfo object.
        /// </summary>
        public enum LocationBrowsingType
        {
            /// <summary>
            /// Do not display a "Browse..." button next to location field when displaying GUI.
            /// </summary>
            NoBrowseButton  = 0,

            /// <summary>
            /// Display a "Browse..." button next to location field when displaying GUI.  When the button is pressed
            /// display a folder browsing dialog.
            /// </summary>
            BrowseFolders   = 1,

            /// <summary>
            /// Display a "Browse..." button next to location field when displaying GUI.  When the button is pressed
            /// display a file browsing dialog.
            /// </summary>
            BrowseFiles     = 2
        }
    
        /// <summary>
        /// Gets or sets an array of ConnectionFormatFieldInfo objects.  Fields represents a list of fields that this repository type needs.  The user 
        /// will be prompted for a value for each member of this array.
        /// </summary>
        [DataMember(Name = "Fields")]
        private ConnectionFormatFieldInfo[] m_fields;

        /// <summary>
        /// The browsing type and the read-only flag are part of the data contract, so they keep
        /// their values after a round trip.
        /// </summary>
        [DataMember(Name = "LocationBrowsingType")]
        LocationBrowsingType    m_locationBrowsing;
        [DataMember(Name = "IsReadOnly")]
        bool                    m_locationIsReadOnly;

        public ConnectionFormatFieldInfo[] Fields
            {
            // The empty array is created on first read and stored, so later reads return that same
            // instance. The private field itself can still be null, and GetField, Dump and
            // Validate check it directly.
            get
                {
                // Always return a non-NULL field array
                if (m_fields == null)
                    m_fields = new ConnectionFormatFieldInfo[0];

                return m_fields;
                }

            set { m_fields = value; }
            }

        /// <summary>
        /// Gets or sets the suggested location for the repository.
        /// </summary>
        public String Location { get { return m_location; } set { m_location = value; } }

        /// <summary>
        /// Gets or sets a flag that determines whether the user can edit the repository location in the repository manager GUI.  True to 
        /// disable user editing of the repository location, false (the default) otherwise.
        /// </summary>
        public bool LocationIsReadOnly { get { return m_locationIsReadOnly; } set { m_locationIsReadOnly = value; } }

        /// <summary>
        /// Gets or sets the browsing behavior which repository manager GUIs should normally use when editing the repository location.  This should be
        /// one of: NoBrowseButton, BrowseFolders, or BrowseFiles.
        /// </summary>
        public LocationBrowsingType LocationBrowsing { get { return m_locationBrowsing; } set { m_locationBrowsing = value; } }
        
        /// <summary>
        /// Gets and sets how should we filter for file types when allowing the user to browse to files.
        /// </summary>
        public String FileFilter { get { return m_fileFilter; } set { m_fileFilter = value; } }

        /// <summary>
        /// The file filter is a data member; the location is not. When an instance is built by
        /// deserialization, constructors and field initializers do not run, so the location can be
        /// null instead of this default.
        /// </summary>
        [DataMember(Name = "FileFilter")]
        private string m_fileFilter = "*.*";        // default
        private string m_location = string.Empty;        // default

        /// <summary>
        /// Initializes a ConnectionFormatInfo instance.
        /// </summary>
        public ConnectionFormatInfo ()
            {
            }

        /// <summary>
        /// Searches the ConnectionFormatFieldInfo members fields for the field whose ID matches the
        /// ID parameter.
        /// </summary>
        /// <param name="ID">ID of connection format field to be returned.  This value may be NULL.</param>
        /// <returns>Connection format field with the specified ID or NULL if no match is found.</returns>
        public ConnectionFormatFieldInfo GetField (string ID)
            {
            // This checks the field, not the Fields property, so a missing array returns null here
            // without allocating an empty one.
            if (m_fields == null)
                return null;

            foreach (ConnectionFormatFieldInfo field in m_fields)
                {
                if (field != null)
                    {
                    // Entries with a null ID throw a NullReferenceException when Equals is called
                    // on them. A null ID argument never matches, because Equals returns false for
                    // null.
                    if (field.ID.Equals (ID))
                        return field;
                    }
                }

            // Couldn't find field with specified ID
            return null;
            }

        /// <summary>
        /// Dumps the contents of this ConnectionFormatInfo instance to the specified TextWriter.  Useful for circumstances where
        /// you would like to log information for this object.
        /// </summary>
        /// <param name="writer">Text writer to which this should log</param>
        /// <param name="indent">Indendation for this block of data</param>
        public void Dump (TextWriter writer, string indent)
            {
            // A null writer or a missing field array is silently skipped, so nothing is written in
            // either case.
            if (writer == null)
                return;
            if (indent == null)
                indent = "";
            if (m_fields == null)
                return;
            // Each nested level is indented by two more spaces. For example, an indent of "  "
            // gives each field's properties an indent of four spaces.
            string fieldIndent = indent + "  ";
            for (int iField = 0; iField < m_fields.Length; iField++)
                {
                // The index that is printed is the index in the array, so null slots leave gaps in
                // the numbering, for example Field[0] followed by Field[2].
                if (m_fields [iField] != null)
                    {
                    writer.WriteLine (indent + "Field[" + iField + "]");
                    m_fields [iField].Dump (writer, fieldIndent);
                    }
                }
            }

        /// <summary>
        /// Validates this connection format against the passed in connection.  This method will throw an exception if the passed
        /// in connection does not match up with this connection format.
        /// </summary>
        /// <param name="format">Format to validate.</param>
        /// <param name="connectionInfo">The connection to validate against</param>
        /// <param name="pluginID">The PluginId for the repository.</param>
        private static void ValidateConnectionFormatFieldInfo (ConnectionFormatFieldInfo format, ConnectionInfo connectionInfo, string pluginID)
            {
            if (format == null)
                return;

            // The caller must make sure connectionInfo.Fields is not null, because the loop below
            // reads its Length without checking it.
            ConnectionFieldInfo connectionField = null;

            // "Find" the field for this format
            for (int iField = 0; iField < connectionInfo.Fields.Length; iField++)
                {
                // The first entry with a matching ID wins. Any later duplicates with the same ID
                // are never checked against this format.
                if (connectionInfo.Fields [iField] != null && format.ID == connectionInfo.Fields [iField].ID)
                    {
                    connectionField = connectionInfo.Fields [iField];
                    break;
                    }
                }

            // Validate the found field
            if (connectionField == null)
                {
                // If its required flag is not set, then this field can be missing from the validated connection
                if (format.IsRequired == false)
                    return;

                string errorMsg = String.Format (System.Globalization.CultureInfo.CurrentCulture, 
                        Bentley.ECSystem.Repository.Resources.LocalizedStrings.GetString ("Field {0} was not found in connection info."),
                        format.ID);
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new InvalidConnectionInfoException (pluginID, errorMsg));
                }
            
            // When custom values are not allowed, the value must be exactly equal, using ordinal
            // == comparison, to one of the allowed values. If Values is null, the foreach throws a
            // NullReferenceException.
            if (format.AllowCustomValue == false)
                {
                // "Find" the connection field value in the formats allowable value list
                bool foundValue = false;
                foreach (string value in format.Values)
                    {
                    if (connectionField.Value == value)
                        {
                        foundValue = true;
                        break;
                        }
                    }

                // Validate
                if (foundValue == false)
                    {
                    // This message is formatted with the invariant culture, while the
                    // missing-field message above uses the current culture.
                    string errorMsg = String.Format (System.Globalization.CultureInfo.InvariantCulture,
                            Bentley.ECSystem.Repository.Resources.LocalizedStrings.GetString ("Connection info field {0}'s value {1} was not in allowable value list."),
                            connectionField.ID, connectionField.Value);
                    throw Bentley.Exceptions.ThrowingPolicy.Apply (new InvalidConnectionInfoException (pluginID, errorMsg));
                    }
                }
            }

        /// <summary>
        /// Validates this instance of a connection format against the passed in connection.
        /// </summary>
        /// <param name="connectionInfo">The connection to validate against</param>
        /// <param name="pluginID">The pluginID for the repository.</param>
        public void Validate (ConnectionInfo connectionInfo, string pluginID)
            {
            // If both arrays are null, the connection passes. If only one of them is null, an
            // ArgumentNullException is thrown.
            if (connectionInfo == null)
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new ArgumentNullException ("connectionInfo"));

            // No fields in the format and info is OK
            if (connectionInfo.Fields == null && m_fields == null)
                return;

            // Can't have fields be null in either place
            if (connectionInfo.Fields == null || m_fields == null)
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new ArgumentNullException 
                        ("connectionInfo", "connectionInfo.Fields contains a null value"));

            // The first pass checks that every required format field is present and, where custom
            // values are not allowed, that its value is one of the allowed values.
            foreach (ConnectionFormatFieldInfo fieldFormat in m_fields)
                {
                ValidateConnectionFormatFieldInfo (fieldFormat, connectionInfo, pluginID);
                }

            // Go through the fields in the connection and make sure they are all represented in the Fields for this connection format

            ConnectionFieldInfo [] fields = connectionInfo.Fields;

            // The second pass rejects any connection field whose ID has no matching format. Null
            // connection entries are skipped.
            foreach (ConnectionFieldInfo field in fields)
                {
                bool fieldFound = false;

                foreach (ConnectionFormatFieldInfo fieldFormat in m_fields)
                    {
                    if (field != null && fieldFormat != null && field.ID == fieldFormat.ID)
                        {
                        fieldFound = true;
                        break;
                        }
                    }

                // This exception is built without the plugin ID, so its ECPluginID is null, unlike
                // the exceptions thrown in the first pass.
                if (fieldFound == false && field != null)
                    {
                    // The message text is built by concatenation and is not looked up in the
                    // localized strings.
                    throw Bentley.Exceptions.ThrowingPolicy.Apply (
                        new InvalidConnectionInfoException ("A field with ID=\"" + field.ID + "\" is not valid for the repository type \"" + pluginID + "\"."));
                    }
                }
            }
        }
}
