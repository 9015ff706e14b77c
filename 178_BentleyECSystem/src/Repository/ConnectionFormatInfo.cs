using System;
using System.IO;
using System.Resources;
using System.Runtime.Serialization;
using System.Text;
using Bentley.Exceptions;

namespace Bentley.ECSystem.Repository
{
    /// <summary>
    /// Holds information about the format of a connection string for a specific repository type.
    /// </summary>
    [DataContract]
    public class ConnectionFormatInfo
    {
        /// <summary>
        /// All of the fields that the persistence plugin supports for performing a connection to the repository,
        /// expressed in the form of a collection of ConnectionFormatFieldInfo objects.
        /// </summary>
        [DataMember(Name = "Fields")]
        ConnectionFormatFieldInfo[] m_fields;
        /// <summary>
        /// The location "url" for this connection.
        /// </summary>
        string m_location = String.Empty;
        /// <summary>
        /// If true, the location field is considered to be read-only (which may yield a different UI representation to the user).
        /// </summary>
        [DataMember(Name = "IsReadOnly")]
        bool m_locationIsReadOnly;
        /// <summary>
        /// How to display a 'Browse' button next to the location field on a UI.
        /// </summary>
        [DataMember(Name = "LocationBrowsingType")]
        LocationBrowsingType m_locationBrowsing;
        /// <summary>
        /// The file filter used when the Browse dialog opens up.  This is a localized property.
        /// </summary>
        [DataMember(Name = "FileFilter")]
        string m_fileFilter = Resources.LocalizedStrings.GetString("ConnectionFormatInfo_DefaultFileFilter");

        /// <summary>
        /// Gets or sets the verification fields.
        /// </summary>
        public ConnectionFormatFieldInfo[] Fields
        {
            get
            {
                // Lazily replaces null with an empty array, so reading Fields stops Validate from
                // treating a null format as "no fields".
                if (null == m_fields)
                {
                    m_fields = new ConnectionFormatFieldInfo[0];
                }
                return m_fields;
            }
            set { m_fields = value; }
        }

        /// <summary>
        /// Gets or sets the target location.
        /// </summary>
        public string Location
        {
            get { return m_location; }
            set { m_location = value; }
        }

        /// <summary>
        /// Gets or sets whether the location is read only.
        /// </summary>
        public bool LocationIsReadOnly
        {
            get { return m_locationIsReadOnly; }
            set { m_locationIsReadOnly = value; }
        }

        /// <summary>
        /// Gets or sets whether to allow location browsing.
        /// </summary>
        public LocationBrowsingType LocationBrowsing
        {
            get { return m_locationBrowsing; }
            set { m_locationBrowsing = value; }
        }

        /// <summary>
        /// Gets or sets the filter used to browse.
        /// </summary>
        public string FileFilter
        {
            get { return m_fileFilter; }
            set { m_fileFilter = value; }
        }

        /// <summary>
        /// Gets the <see cref="ConnectionFormatFieldInfo"/> for this format.
        /// </summary>
        /// <param name="ID">Format ID to identify the <see cref="ConnectionFormatFieldInfo"/>.</param>
        /// <returns>The corresponding <see cref="ConnectionFormatFieldInfo"/></returns>
        public ConnectionFormatFieldInfo GetField(string ID)
        {
            if (null == m_fields)
                return null;

            // Null entries are skipped, but an entry with a null ID throws NullReferenceException
            // on Equals.
            foreach (ConnectionFormatFieldInfo field in m_fields)
                if (null != field && field.ID.Equals(ID))
                    return field;

            return null;
        }

        /// <summary>
        /// Enumeration of the different button types that can be displayed in a 'Location' UI.
        ///   NoBrowseButton - There should be no browse button
        ///   BrowseFolders - A button should be present which allows folder browsing
        ///   BrowseFiles - A button should be present which allows file browsing
        /// </summary>
        public enum LocationBrowsingType { NoBrowseButton, BrowseFolders, BrowseFiles };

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
            // Indices are those of the raw array, so gaps from null entries stay visible in the
            // output.
            for (int i = 0; i < m_fields.Length; i++)
            {
                if (null != m_fields[i])
                {
                    writer.WriteLine(indent + "Field[" + i + "]");
                    m_fields[i].Dump(writer, nextindent);
                }
            }
        }

        /// <summary>
        /// Validates a connection info against a single connection format field.  Throws exceptions if the connection info
        /// does not validate against this field.
        /// </summary>
        /// <param name="format">Connection format to check against.</param>
        /// <param name="connectionInfo">Connection information structure to check.</param>
        /// <param name="pluginID">The repository type.</param>
        private static void ValidateConnectionFormatFieldInfo(ConnectionFormatFieldInfo format, ConnectionInfo connectionInfo, string pluginID)
        {
            if (format == null)
                return;

            ConnectionFieldInfo field = null;
            // Takes the first match, so a duplicate ID later in the connection info is never
            // checked against the allow-list.
            for (int i = 0; i < connectionInfo.Fields.Length; i++)
            {
                if (null != connectionInfo.Fields[i] && format.ID == connectionInfo.Fields[i].ID)
                {
                    field = connectionInfo.Fields[i];
                    break;
                }
            }

            if (null == field)
            {
                // If we couldn't find the field, and it's optional, it's ok
                if (false == format.IsRequired)
                    return;

                // The message text itself is the resource key, so a missing resource entry changes
                // what the user sees.
                string message = String.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.LocalizedStrings.GetString("Field {0} was not found in connection info."), format.ID);
                throw ThrowingPolicy.Apply(new InvalidConnectionInfoException(pluginID, message));
            }

            // Need to validate value...check if allowed
            if (format.AllowCustomValue == false)
            {
                bool bValidated = false;
                // An empty Values array with custom values disallowed rejects every value,
                // including null.
                foreach (string val in format.Values)
                {
                    // Ordinal, case-sensitive comparison; "readonly" does not match "ReadOnly".
                    if (field.Value == val)
                    {
                        bValidated = true;
                        break;
                    }
                }
                if (bValidated == false)
                {
                    // Uses invariant culture here but current culture for the missing-field
                    // message, so argument formatting may differ between them.
                    string message = String.Format(System.Globalization.CultureInfo.InvariantCulture, Resources.LocalizedStrings.GetString("Connection info field {0}'s value {1} was not in allowable value list."), field.ID, field.Value);
                    throw ThrowingPolicy.Apply(new InvalidConnectionInfoException(pluginID, message));
                }
            }
        }

        /// <summary>
        /// Validates a connection info against this connection 'format'.  Throws exceptions if the connection info
        /// does not validate against this connection format.  This includes checking to ensure all required fields and
        /// fields whose values are limited to the correct matching values, and that no extra fields are present
        /// which do not exist in the format definition.
        /// </summary>
        /// <param name="connectionInfo">Connection information structure to check.</param>
        /// <param name="pluginID">The repository type.</param>
        public void Validate(ConnectionInfo connectionInfo, string pluginID)
        {
            if (connectionInfo == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connectionInfo"));

            // Both null counts as valid; a connection with fields against a format with none is
            // reported as a null argument rather than as extra fields.
            if (connectionInfo.Fields == null && m_fields == null)
                return;

            if (connectionInfo.Fields == null || m_fields == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connectionInfo", "connectionInfo.Fields contains a null value"));

            // First pass checks the format's side: required fields present and restricted values
            // allowed.
            foreach (ConnectionFormatFieldInfo field in m_fields)
                ValidateConnectionFormatFieldInfo(field, connectionInfo, pluginID);

            bool fieldHasMatch;
            // Second pass checks the connection's side: every non-null field must be declared by
            // the format; null entries in either array are passed over.
            foreach (ConnectionFieldInfo info in connectionInfo.Fields)
            {
                fieldHasMatch = false;
                foreach (ConnectionFormatFieldInfo field in m_fields)
                {
                    if (info != null && field != null && info.ID == field.ID)
                    {
                        fieldHasMatch = true;
                        break;
                    }
                }
                if (!fieldHasMatch && info != null)
                    throw ThrowingPolicy.Apply(new InvalidConnectionInfoException("A field with ID=\"" + info.ID + "\" is not valid for the repository type \"" + pluginID + "\"."));
            }
        }
    }
}
